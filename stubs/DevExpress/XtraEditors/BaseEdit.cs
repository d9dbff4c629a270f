// Stand-in for DevExpress.XtraEditors' editors (DevExpress WinForms is not to be had here): plain
// WinForms controls that keep their Properties and paint their border from them.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public abstract class BaseEdit : Control, ISupportLookAndFeel
    {
        private readonly RepositoryItem properties;

        protected BaseEdit(RepositoryItem properties)
        {
            this.properties = properties;
            // The look and feel is kept but never read in this stub, while DevExpress paints its
            // editors by the look and feel's skin or style.
            LookAndFeel = new UserLookAndFeel();
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            properties.PropertiesChanged += (sender, e) => OnPropertiesChanged();
        }

        public RepositoryItem Properties
        {
            get { return properties; }
        }

        public UserLookAndFeel LookAndFeel { get; private set; }

        protected virtual void OnPropertiesChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// The appearance for the editor's state: disabled, read-only, or the plain one.
        /// </summary>
        protected Color StateBackColor
        {
            get
            {
                var color = Properties.Appearance.GetBackColor(SystemColors.Window);
                if (!Enabled)
                {
                    return Properties.AppearanceDisabled.GetBackColor(SystemColors.Control);
                }
                return Properties.ReadOnly ? Properties.AppearanceReadOnly.GetBackColor(color) : color;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Every border style other than NoBorder draws the same one-pixel rectangle here;
            // DevExpress paints each border style, and each skin, in its own way.
            if (Properties.BorderStyle == BorderStyles.NoBorder)
            {
                return;
            }
            using (var pen = new Pen(Properties.Appearance.GetBorderColor(SystemColors.ControlDark)))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }
    }

    /// <summary>
    /// A single-line text box inside the editor's one-pixel border.
    /// </summary>
    public class TextEdit : BaseEdit
    {
        private readonly TextBox textBox = new TextBox();

        public TextEdit() : this(new RepositoryItemTextEdit())
        {
        }

        protected TextEdit(RepositoryItemTextEdit properties) : base(properties)
        {
            textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox.Location = new Point(3, 3);
            textBox.TextChanged += (sender, e) => OnTextChanged(e);
            Controls.Add(textBox);
            Size = new Size(100, 20);
            OnPropertiesChanged();
        }

        public new RepositoryItemTextEdit Properties
        {
            get { return (RepositoryItemTextEdit)base.Properties; }
        }

        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        public bool ReadOnly
        {
            get { return Properties.ReadOnly; }
            set { Properties.ReadOnly = value; }
        }

        protected override void OnPropertiesChanged()
        {
            textBox.PasswordChar = Properties.PasswordChar;
            textBox.ReadOnly = Properties.ReadOnly;
            textBox.BackColor = StateBackColor;
            textBox.ForeColor = Properties.Appearance.GetForeColor(SystemColors.WindowText);
            BackColor = textBox.BackColor;
            base.OnPropertiesChanged();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            OnPropertiesChanged();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            textBox.Width = Math.Max(0, Width - 6);
        }
    }

    /// <summary>
    /// A label that paints its text with its appearance's font and colour, sized to fit it.
    /// </summary>
    public class LabelControl : Control
    {
        public LabelControl()
        {
            Appearance = new DevExpress.Utils.AppearanceObject();
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;
            AutoSize = true;
        }

        public DevExpress.Utils.AppearanceObject Appearance { get; private set; }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return TextRenderer.MeasureText(Text, Appearance.GetFont(Font));
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Appearance.GetFont(Font), ClientRectangle,
                Appearance.GetForeColor(ForeColor), TextFormatFlags.Left | TextFormatFlags.Top);
        }
    }

    /// <summary>
    /// A user control with a look and feel of its own.
    /// </summary>
    public class XtraUserControl : UserControl, ISupportLookAndFeel
    {
        public XtraUserControl()
        {
            LookAndFeel = new UserLookAndFeel();
        }

        public UserLookAndFeel LookAndFeel { get; private set; }
    }

    /// <summary>
    /// A plain WinForms scroll bar in this stub, unlike the DevExpress one, which is painted by its
    /// look and feel.
    /// </summary>
    public class VScrollBar : System.Windows.Forms.VScrollBar
    {
    }
}
