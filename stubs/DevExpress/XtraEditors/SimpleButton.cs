// Stand-in for DevExpress.XtraEditors.SimpleButton and its view info (DevExpress WinForms is not to be
// had here): a button that paints its face from its appearance in the state its view info settles.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Control, ISupportLookAndFeel
    {
        private BaseStyleControlViewInfo viewInfo;
        private bool hot;
        private bool pressed;

        public SimpleButton()
        {
            Appearance = new AppearanceObject();
            // Never read when painting in this stub, while DevExpress draws its buttons by the
            // look and feel's skin or style.
            LookAndFeel = new UserLookAndFeel();
            ButtonStyle = BorderStyles.Default;
            ShowFocusRectangle = DefaultBoolean.Default;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Size = new Size(75, 23);
        }

        public AppearanceObject Appearance { get; private set; }
        public UserLookAndFeel LookAndFeel { get; private set; }
        public BorderStyles ButtonStyle { get; set; }
        public DefaultBoolean ShowFocusRectangle { get; set; }

        public bool AllowFocus
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }

        protected virtual BaseStyleControlViewInfo CreateViewInfo()
        {
            return new SimpleButtonViewInfo(this);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (viewInfo == null)
            {
                viewInfo = CreateViewInfo();
            }
            var state = viewInfo.CalcState(pressed ? ObjectState.Pressed : hot ? ObjectState.Hot : ObjectState.Normal);
            var shown = Tuple.Create(Appearance.BackColor, Appearance.BackColor2, Appearance.ForeColor);
            var back = Appearance.GetBackColor(SystemColors.Control);
            var back2 = Appearance.BackColor2.IsEmpty ? back : Appearance.BackColor2;
            var text = ClientRectangle;
            if (state == ObjectState.Hot)
            {
                back = ControlPaint.Light(back);
                back2 = ControlPaint.Light(back2);
            }
            else if (state == ObjectState.Pressed)
            {
                back = ControlPaint.Dark(back, 0.1f);
                back2 = ControlPaint.Dark(back2, 0.1f);
                text.Offset(1, 1);
            }
            if (Width > 0 && Height > 0)
            {
                using (var brush = new LinearGradientBrush(ClientRectangle, back, back2, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }
            }
            TextRenderer.DrawText(e.Graphics, Text, Appearance.GetFont(Font), text, Appearance.GetForeColor(ForeColor),
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            // Every button style other than NoBorder gets the same one-pixel rectangle here;
            // DevExpress draws each style, and each skin, differently.
            if (ButtonStyle != BorderStyles.NoBorder)
            {
                using (var pen = new Pen(Appearance.GetBorderColor(SystemColors.ControlDark)))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
            if (Focused && ShowFocusRectangle != DefaultBoolean.False)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(ClientRectangle, -3, -3));
            }
            base.OnPaint(e);
            // Like DevExpress, a button whose appearance changed (here by a Paint handler) is painted again.
            if (!shown.Equals(Tuple.Create(Appearance.BackColor, Appearance.BackColor2, Appearance.ForeColor)))
            {
                Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hot = true;
            base.OnMouseEnter(e);
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hot = false;
            base.OnMouseLeave(e);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = e.Button == MouseButtons.Left;
            base.OnMouseDown(e);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            base.OnMouseUp(e);
            Invalidate();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    public abstract class BaseStyleControlViewInfo
    {
        /// <summary>
        /// The state the control paints in when the mouse puts it in the given one.
        /// </summary>
        public abstract ObjectState CalcState(ObjectState state);
    }

    public class SimpleButtonViewInfo : BaseStyleControlViewInfo
    {
        /// <summary>
        /// The owner is ignored in this stub, while the DevExpress view info keeps its control and
        /// works the state out from it.
        /// </summary>
        public SimpleButtonViewInfo(SimpleButton owner)
        {
        }

        public override ObjectState CalcState(ObjectState state)
        {
            return CalcButtonState(new EditorButtonObjectInfoArgs(), state);
        }

        /// <summary>
        /// Hands back the mouse state unchanged in this stub, so a disabled button still paints as
        /// Hot or Pressed.
        /// </summary>
        protected virtual ObjectState CalcButtonState(EditorButtonObjectInfoArgs buttonInfo, ObjectState state)
        {
            return state;
        }
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>
    /// The button being worked out; it carries nothing that its callers read.
    /// </summary>
    public class EditorButtonObjectInfoArgs
    {
    }
}
