/*
 * Paints a caption strip. Its Text is drawn in bold, on one line and vertically centered inside
 * the padding, over a solid background, with a one-pixel separator line along the bottom. The
 * font, pen and background brush are created in OnPaint when first needed, kept for later paints,
 * and disposed in Dispose. A change of text forces an immediate repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Melnotro.Controls
{
    [ToolboxItem(true)]
    public class HeaderControl : Control
    {
        private const int LineThickness = 1;
        private readonly Color lineColor = Color.FromArgb(226, 228, 231);
        private Font fontCache;
        private Pen penCache;
        private Brush brushCache;

        public HeaderControl()
        {
            // The background-erase step is skipped because OnPaint fills the whole client area
            // itself.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            BackColor = System.Drawing.Color.FromArgb(240, 242, 245);
            ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            Padding = new Padding(5, 4, 5, 5);
            Size = new System.Drawing.Size(100, 20);
        }

        /// <summary>
        /// The caches are set to null after disposal, so a paint that arrives later would build
        /// them again instead of using disposed objects.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (fontCache != null)
                {
                    fontCache.Dispose();
                    fontCache = null;
                }
                if (penCache != null)
                {
                    penCache.Dispose();
                    penCache = null;
                }
                if (brushCache != null)
                {
                    brushCache.Dispose();
                    brushCache = null;
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Refresh invalidates the control and repaints it at once, not at the next idle paint.
            Refresh();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // The font cache is built on the first paint from the Font current at that moment, so
            // a later Font change does not update it; the brush is built again when BackColor
            // changes.
            if (fontCache == null)
            {
                fontCache = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
            }
            if (penCache == null)
            {
                penCache = new Pen(lineColor, LineThickness);
            }
            // The cast holds because brushCache is only ever given a SolidBrush. A mismatched
            // color disposes the old brush before replacing it.
            if (brushCache == null || ((SolidBrush)brushCache).Color != BackColor)
            {
                brushCache?.Dispose();
                brushCache = new SolidBrush(BackColor);
            }

            e.Graphics.FillRectangle(brushCache, ClientRectangle);

            Rectangle bounds = ClientRectangle;
            var padding = Padding;
            // With the default 100x20 size and padding (5,4,5,5), the text rectangle is
            // (5,4,90,11).
            var textBounds = new Rectangle(bounds.Left + padding.Left, bounds.Top + padding.Top,
                bounds.Width - padding.Horizontal, bounds.Height - padding.Vertical);

            // BackColor is passed as the text background so the glyph area matches the filled
            // strip.
            TextRenderer.DrawText(e.Graphics, Text, fontCache, textBounds, ForeColor, BackColor, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);

            // Bottom is exclusive, so the last visible row is Bottom - 1. For a height of 20, the
            // line is drawn at y = 19.
            int y = bounds.Bottom - LineThickness;
            e.Graphics.DrawLine(penCache, bounds.Left, y, bounds.Right, y);
        }
    }
}
