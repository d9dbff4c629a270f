// Stand-in for DevExpress.Utils.Drawing (DevExpress WinForms is not to be had here): the info that says where
// and in what state an element is drawn, and the plain painters for column headers and their sort glyphs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Drawing
{
    public class GraphicsInfoArgs
    {
        public Graphics Graphics { get; set; }
        public Rectangle Bounds { get; set; }
    }

    public class ObjectInfoArgs : GraphicsInfoArgs
    {
        public ObjectState State { get; set; }
    }

    /// <summary>
    /// An element drawn inside another one (a header's sort glyph or filter button).
    /// </summary>
    public class DrawElementInfo
    {
        public DrawElementInfo(ObjectPainter painter, ObjectInfoArgs info, bool visible)
        {
            ElementPainter = painter;
            ElementInfo = info;
            Visible = visible;
        }

        public ObjectPainter ElementPainter { get; private set; }
        public ObjectInfoArgs ElementInfo { get; private set; }
        public bool Visible { get; set; }
    }

    public abstract class ObjectPainter
    {
        public virtual Size CalcObjectMinSize(ObjectInfoArgs e)
        {
            return Size.Empty;
        }

        public abstract void DrawObject(ObjectInfoArgs e);
    }

    /// <summary>
    /// What a handler is given to draw; DefaultDraw draws the control's own look.
    /// </summary>
    public class CustomDrawEventArgs : EventArgs
    {
        private readonly Action defaultDraw;

        public CustomDrawEventArgs(Graphics graphics, Rectangle bounds, Action defaultDraw)
        {
            Graphics = graphics;
            Bounds = bounds;
            this.defaultDraw = defaultDraw;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public bool Handled { get; set; }

        public void DefaultDraw()
        {
            defaultDraw();
        }
    }

    public class SortedShapeObjectInfoArgs : ObjectInfoArgs
    {
        public bool Ascending { get; set; }
    }

    /// <summary>
    /// An 8x8 triangle, apex up when ascending, apex down when descending.
    /// </summary>
    public class SortedShapeObjectPainter : ObjectPainter
    {
        public override Size CalcObjectMinSize(ObjectInfoArgs e)
        {
            return new Size(8, 8);
        }

        public override void DrawObject(ObjectInfoArgs e)
        {
            var r = e.Bounds;
            bool up = ((SortedShapeObjectInfoArgs)e).Ascending;
            var apex = new Point(r.X + r.Width / 2, up ? r.Top : r.Bottom);
            int baseY = up ? r.Bottom : r.Top;
            e.Graphics.FillPolygon(SystemBrushes.ControlDark, new[] { apex, new Point(r.Left, baseY), new Point(r.Right, baseY) });
        }
    }

    public class HeaderObjectInfoArgs : ObjectInfoArgs
    {
        public HeaderObjectInfoArgs()
        {
            InnerElements = new List<DrawElementInfo>();
        }

        public string Caption { get; set; }
        public AppearanceObject Appearance { get; set; }
        public List<DrawElementInfo> InnerElements { get; private set; }
    }

    /// <summary>
    /// A header cell: its back colour, a one-pixel border, the caption and the visible inner elements, which are
    /// laid out from the right edge inwards.
    /// </summary>
    public class HeaderObjectPainter : ObjectPainter
    {
        public void CalcObjectBounds(HeaderObjectInfoArgs e)
        {
            int right = e.Bounds.Right - 4;
            foreach (var info in e.InnerElements)
            {
                var size = info.Visible ? info.ElementPainter.CalcObjectMinSize(info.ElementInfo) : Size.Empty;
                right -= size.Width;
                info.ElementInfo.Bounds = info.Visible
                    ? new Rectangle(right, e.Bounds.Y + (e.Bounds.Height - size.Height) / 2, size.Width, size.Height)
                    : Rectangle.Empty;
                right -= info.Visible ? 2 : 0;
            }
        }

        public override void DrawObject(ObjectInfoArgs e)
        {
            var header = (HeaderObjectInfoArgs)e;
            var g = e.Graphics;
            var r = e.Bounds;
            using (var back = new SolidBrush(header.Appearance.GetBackColor(SystemColors.Control)))
            using (var border = new Pen(header.Appearance.GetBorderColor(SystemColors.ControlDark)))
            {
                g.FillRectangle(back, r);
                g.DrawRectangle(border, r.X, r.Y, r.Width - 1, r.Height - 1);
            }
            int textRight = r.Right;
            foreach (var info in header.InnerElements)
            {
                if (!info.Visible)
                    continue;
                textRight = System.Math.Min(textRight, info.ElementInfo.Bounds.Left);
                info.ElementInfo.Graphics = g;
                info.ElementPainter.DrawObject(info.ElementInfo);
            }
            TextRenderer.DrawText(g, header.Caption, header.Appearance.GetFont(Control.DefaultFont),
                Rectangle.FromLTRB(r.X + 3, r.Y, textRight - 2, r.Bottom), header.Appearance.GetForeColor(SystemColors.ControlText),
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
        }
    }
}
