/*
 * A grid view with a fixed flat look. Initialize creates the pens and brush used for header
 * drawing, applies UpdateStyle's row, selection and group-panel colors, and hooks custom header
 * drawing. The drawing objects are disposed when the view's Disposed event fires. Each header is
 * first painted by the default painter and then overdrawn with edge lines and, for a sorted
 * column, a hand-drawn triangle over the sort glyph. The DPI scale is read from the first header's
 * Graphics and used to size that triangle.
 */
#region

using System;
using System.Drawing;
using System.Linq;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Paint;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

#endregion

namespace Melnotro.Controls.GridView
{
    [System.ComponentModel.ToolboxItem(true)]
    public class ExGridView : DevExpress.XtraGrid.Views.Grid.GridView
    {
        private Pen penBack;
        private Pen penLight;
        private Pen penWhiteArrow;
        private Pen penGrayArrow;
        private SolidBrush brushArrow;

        public ExGridView()
            : this(null)
        {
        }

        /// <summary>
        /// A value of -1 means the scale has not been measured yet. The first header paint sets it
        /// to DpiX / 96, so 144 DPI gives 1.5. DrawArrow runs only from that same handler, after
        /// the value is set.
        /// </summary>
        private float dpiScaleIndex = -1;

        public ExGridView(DevExpress.XtraGrid.GridControl grid)
            : base(grid)
        {
            Initialize();
        }

        protected void Initialize()
        {
            // The header panel color is read once here, so a later change to
            // Appearance.HeaderPanel.BackColor does not reach this pen.
            this.penBack = new Pen(this.Appearance.HeaderPanel.BackColor, 1);
            this.penLight = new Pen(Color.FromKnownColor(KnownColor.ControlLightLight));
            this.penWhiteArrow = new Pen(Color.White);
            this.penGrayArrow = new Pen(Color.FromArgb(160, 160, 160));
            this.brushArrow = new SolidBrush(Color.FromArgb(240, 240, 240));

            // UpdateStyle runs before the header handler is attached. It restyles only the columns
            // that already exist at this point.
            UpdateStyle();
            
            this.CustomDrawColumnHeader += this.HandleCustomDrawColumnHeader;
            this.Disposed += this.HandleDisposed;
        }

        private void HandleDisposed(object sender, EventArgs e)
        {
            this.penBack.Dispose();
            this.penLight.Dispose();
            this.penWhiteArrow.Dispose();
            this.penGrayArrow.Dispose();
            this.brushArrow.Dispose();
        }

        protected override string ViewName
        {
            get
            {
        		// Must match the registrator's ViewName so that the grid maps this view to its
        		// layout-info factory.
        		return "ExGridView";
            }
        }

        /// <summary>
        /// Can be called again after columns are added. A column added after a call keeps its own
        /// header colors until the next call.
        /// </summary>
        public void UpdateStyle()
        {
            BorderStyle = BorderStyles.NoBorder;

            LookAndFeel.Style = LookAndFeelStyle.Flat;
            LookAndFeel.UseDefaultLookAndFeel = false;

            Appearance.Row.BackColor = System.Drawing.SystemColors.Window;
            Appearance.Row.BackColor2 = System.Drawing.SystemColors.Window;

            // Focused and selected rows share one fill and one text color, so at the row level a
            // focused row looks the same as a selected one.
            Appearance.FocusedRow.BackColor = Color.FromArgb(51, 153, 255);
            Appearance.FocusedRow.BackColor2 = Color.FromArgb(51, 153, 255);
            Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.Window;

            Appearance.SelectedRow.BackColor = Color.FromArgb(51, 153, 255);
            Appearance.SelectedRow.BackColor2 = Color.FromArgb(51, 153, 255);
            Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.Window;

            // These colors apply to selected rows while the grid does not have focus.
            Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.ButtonFace;
            Appearance.HideSelectionRow.BackColor2 = System.Drawing.SystemColors.ButtonFace;
            Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.WindowText;

            // The group panel takes the shared border color as its background, with
            // control-colored text. The Use flags make these values override the look and feel.
            Appearance.GroupPanel.BackColor = Style.DefaultBorderColor;
            Appearance.GroupPanel.BackColor2 = Style.DefaultBorderColor;
            Appearance.GroupPanel.ForeColor = System.Drawing.SystemColors.Control;
            Appearance.GroupPanel.Options.UseBackColor = true;
            Appearance.GroupPanel.Options.UseForeColor = true;

            OptionsSelection.EnableAppearanceFocusedRow = true;
            // The focused cell gets no separate highlight, so the focused row shows one solid
            // color across all its cells.
            OptionsSelection.EnableAppearanceFocusedCell = false;

            OptionsView.ColumnHeaderAutoHeight = DefaultBoolean.False;

            foreach (var col in Columns.OfType<GridColumn>())
            {
                UpdateColumnStyle(col);
            }
        }

        protected void UpdateColumnStyle(GridColumn column)
        {
            column.AppearanceHeader.BackColor = System.Drawing.SystemColors.Control;
            column.AppearanceHeader.BackColor2 = System.Drawing.SystemColors.Control;
            column.AppearanceHeader.BorderColor = System.Drawing.SystemColors.Window;
        }

        private void HandleCustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            // A null column stands for header space that is not tied to any column. Returning
            // without setting Handled leaves that space to the default painter.
            if (e.Column == null) return;

            if (dpiScaleIndex < 0)
            {
                this.dpiScaleIndex = e.Graphics.DpiX / 96;
            }

            // The standard header is painted first and then overdrawn. Setting Handled at the end
            // stops the grid from painting it a second time over these lines.
            e.DefaultDraw();

            var bounds = e.Bounds;

            this.DrawColumnBackgroundBorders(e, bounds);


            // Finds the sort-glyph element among the header's inner elements. Its bounds show
            // where the custom arrow goes, and there is no such element when the header shows no
            // glyph.
            DrawElementInfo info = e.Info.InnerElements.Cast<DrawElementInfo>().FirstOrDefault(item => item.ElementPainter is SortedShapeObjectPainter);
            if (info != null)
                DrawArrow(e.Graphics, info.ElementInfo.Bounds, e.Column.SortOrder);
            e.Handled = true;
        }

            /// <summary>
            /// Uses penBack to draw over the default edges along the left and top, one pixel in,
            /// and over the right edge. It adds short stubs at the top-left and bottom-left
            /// corners. A light pixel at the top-right and a border-colored vertical line form the
            /// separator between columns. For bounds (0,0,100,20), that separator runs at x = 99
            /// from y = 2 to y = 17.
            /// </summary>
            private void DrawColumnBackgroundBorders(ColumnHeaderCustomDrawEventArgs e, Rectangle bounds)
            {
                e.Graphics.DrawLine(this.penBack, new Point(bounds.Left + 1, bounds.Top + 1), new Point(bounds.Left + 1, bounds.Bottom - 2));
                e.Graphics.DrawLine(this.penBack, new Point(bounds.Left + 1, bounds.Top + 1), new Point(bounds.Right - 2, bounds.Top + 1));
                e.Graphics.DrawLine(this.penBack, new Point(bounds.Right - 1, bounds.Top), new Point(bounds.Right - 1, bounds.Bottom - 2));
                e.Graphics.DrawLine(this.penBack, new Point(bounds.Left, bounds.Top + 1), new Point(bounds.Left + 1, bounds.Top + 1));
                e.Graphics.DrawLine(this.penBack, new Point(bounds.Left, bounds.Bottom - 2), new Point(bounds.Left + 1, bounds.Bottom - 2));
                e.Graphics.DrawLine(this.penLight, new Point(bounds.Right - 1, bounds.Top), new Point(bounds.Right - 2, bounds.Top));
                e.Graphics.DrawLine(Style.DefaultBorderPen, new Point(bounds.Right - 1, bounds.Top + 2), new Point(bounds.Right - 1, bounds.Bottom - 3));
            }

        /// <summary>
        /// The glyph height and width are scaled by the DPI factor. For r = (80,5,8,4) at 1.5,
        /// height = 6 and width = 8 * 1.5 - 1 = 11, and x moves left to 69, so (69,5,11,6) is
        /// filled. At a scale of 1, width = 7 and x stays at 80. The original glyph rectangle is
        /// always filled too, which erases the default glyph under the triangle.
        /// </summary>
        private void DrawArrow(Graphics g, Rectangle r, ColumnSortOrder sortOrder)
        {
            if (sortOrder == DevExpress.Data.ColumnSortOrder.None) return;

            var x = r.X;
            var y = r.Y;
            var height = (int)(r.Height * this.dpiScaleIndex);
            var width = (int)((r.Width * this.dpiScaleIndex) - 1);

            if (this.dpiScaleIndex > 1)
                x = x - width;

            if (this.dpiScaleIndex > 1)
                g.FillRectangle(brushArrow, new Rectangle(x, r.Y, width, height));

            g.FillRectangle(brushArrow, r);

            switch (sortOrder)
            {
                case DevExpress.Data.ColumnSortOrder.Ascending:
                    // Ascending: the apex is at the top center. The right side and the base are
                    // drawn white and the left side gray.
                    g.DrawLine(this.penWhiteArrow, x + width / 2, y, x + width, y + height);
                    g.DrawLine(this.penWhiteArrow, x, y + height, x + width, y + height);
                    g.DrawLine(this.penGrayArrow, x, y + height, x + width / 2, y);
                    break;
                case DevExpress.Data.ColumnSortOrder.Descending:
                    // Descending: the apex is at the bottom center. The top edge and the left side
                    // are drawn gray and the right side white.
                    g.DrawLine(this.penWhiteArrow, x + width / 2, y + height, x + width, y);
                    g.DrawLine(this.penGrayArrow, x, y, x + width, y);
                    g.DrawLine(this.penGrayArrow, x, y, x + width / 2, y + height);
                    break;
            }
        }

    }
}
