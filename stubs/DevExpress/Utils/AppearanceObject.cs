// Stand-in for DevExpress.Utils' appearance types (DevExpress WinForms is not to be had here):
// the colours, border colour and font a control paints with, each marked as used once it is set.
using System.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseFont { get; set; }

        public void Reset()
        {
            UseBackColor = UseForeColor = UseBorderColor = UseFont = false;
        }
    }

    public class AppearanceObject
    {
        private Color backColor = Color.Empty;
        private Color backColor2 = Color.Empty;
        private Color foreColor = Color.Empty;
        private Color borderColor = Color.Empty;
        private Font font;

        public AppearanceObject()
        {
            Options = new AppearanceOptions();
        }

        public AppearanceOptions Options { get; private set; }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Options.UseBackColor = true; }
        }

        public Color BackColor2
        {
            get { return backColor2; }
            set { backColor2 = value; }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; Options.UseForeColor = true; }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Options.UseBorderColor = true; }
        }

        public Font Font
        {
            get { return font; }
            set { font = value; Options.UseFont = true; }
        }

        /// <summary>
        /// The colour in use: this appearance's when it has one set, else the given fallback.
        /// </summary>
        public Color GetBackColor(Color fallback)
        {
            return Options.UseBackColor && !backColor.IsEmpty ? backColor : fallback;
        }

        public Color GetForeColor(Color fallback)
        {
            return Options.UseForeColor && !foreColor.IsEmpty ? foreColor : fallback;
        }

        public Color GetBorderColor(Color fallback)
        {
            return Options.UseBorderColor && !borderColor.IsEmpty ? borderColor : fallback;
        }

        public Font GetFont(Font fallback)
        {
            return Options.UseFont && font != null ? font : fallback;
        }

        public void Reset()
        {
            backColor = backColor2 = foreColor = borderColor = Color.Empty;
            font = null;
            Options.Reset();
        }
    }
}
