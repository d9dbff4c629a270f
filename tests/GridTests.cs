/*
 * Checks how ExGridControl builds and paints its main view by rendering small two-row grids to
 * bitmaps, then reading back pixels and the header infos the view drew. Grid builds the control
 * with a sort or filter choice, Render attaches a header hook and draws it, and each test inspects
 * what came out. The hook must be attached before DrawToBitmap, or the list stays empty.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using Melnotro.Controls;
using Melnotro.Controls.Grid;
using Melnotro.Controls.GridView;
using Xunit;

namespace Tests
{
    public class GridTests
    {
        /// <summary>
        /// Row type bound as the data source; its two properties back the Name and Qty columns by
        /// field name.
        /// </summary>
        private class Part
        {
            public string Name { get; set; }
            public int Qty { get; set; }
        }

        /// <summary>
        /// A grid with a Name column (sorted as given) and a Qty column (filtered when filter is set).
        /// </summary>
        private static ExGridControl Grid(ColumnSortOrder sort, object filter)
        {
            // The two rows are given out of name order, b then a, with Qty 1 and 2, so sorting and
            // a filter on Qty 2 both have something to act on.
            var grid = new ExGridControl { Size = new Size(300, 120), DataSource = new[] { new Part { Name = "b", Qty = 1 }, new Part { Name = "a", Qty = 2 } } };
            var view = (GridView)grid.MainView;
            view.Columns.Add(new GridColumn { FieldName = "Name", Caption = "Name", VisibleIndex = 0, SortOrder = sort });
            // A null filter leaves the column unfiltered; any other value becomes its filter, as
            // Grid(ColumnSortOrder.None, 2) does for the filter-button test.
            view.Columns.Add(new GridColumn { FieldName = "Qty", Caption = "Qty", VisibleIndex = 1, FilterInfo = filter == null ? null : new ColumnFilterInfo(filter) });
            return grid;
        }

        /// <summary>
        /// Draws the grid and collects the header infos its view drew (after ExGridView's own handler).
        /// </summary>
        private static Bitmap Render(ExGridControl grid, List<GridColumnInfoArgs> headers)
        {
            ((GridView)grid.MainView).CustomDrawColumnHeader += (sender, e) => headers.Add(e.Info);
            var bitmap = new Bitmap(grid.Width, grid.Height);
            // Drawing the whole control raises CustomDrawColumnHeader for each header painted,
            // filling the caller's list in drawing order.
            grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
            return bitmap;
        }

        [Fact]
        public void MainViewIsAnExGridViewInFlatLookWithBorderedControl()
        {
            var grid = Grid(ColumnSortOrder.None, null);
            var view = Assert.IsType<ExGridView>(grid.MainView);
            Assert.Equal("ExGridViewInfo", view.ViewInfo.GetType().Name);
            // Only the main view is the extended type; a view created by name is still a plain
            // GridView.
            Assert.IsType<GridView>(grid.CreateView("GridView"));
            Assert.Equal(LookAndFeelStyle.Flat, view.LookAndFeel.Style);
            Assert.Equal(BorderStyles.NoBorder, view.BorderStyle);

            var bitmap = Render(grid, new List<GridColumnInfoArgs>());
            // One pixel near the right edge, two font heights plus 9 pixels down, must have this
            // exact colour in the flat look.
            Assert.Equal(Color.FromArgb(51, 153, 255).ToArgb(), bitmap.GetPixel(290, grid.Font.Height * 2 + 9).ToArgb());
            // The view itself is set to NoBorder, yet the left edge and the bottom-right corner of
            // the 300 by 120 control still carry the default border colour, so the border comes
            // from the control.
            Assert.Equal(Style.DefaultBorderColor.ToArgb(), bitmap.GetPixel(0, 100).ToArgb());
            Assert.Equal(Style.DefaultBorderColor.ToArgb(), bitmap.GetPixel(299, 119).ToArgb());
        }

        [Theory]
        [InlineData(ColumnSortOrder.Ascending, 240)]
        [InlineData(ColumnSortOrder.Descending, 160)]
        public void SortedHeaderGetsArrowOverItsGlyphAndSeparator(ColumnSortOrder order, int topLeft)
        {
            var headers = new List<GridColumnInfoArgs>();
            var bitmap = Render(Grid(order, null), headers);
            // headers[0] is the first header drawn, the sorted Name column; Single requires
            // exactly one sort-shape element in it.
            var glyph = headers[0].InnerElements.Single(i => i.ElementPainter is SortedShapeObjectPainter).ElementInfo.Bounds;
            Assert.Equal(Color.FromArgb(240, 240, 240).ToArgb(), bitmap.GetPixel(glyph.X + 3, glyph.Y + 4).ToArgb());
            // The pixel one right of the glyph's top-left corner tells the direction apart: 240
            // grey for ascending, 160 for descending. The pixel at (3, 4) inside the glyph is 240
            // for both.
            Assert.Equal(Color.FromArgb(topLeft, topLeft, topLeft).ToArgb(), bitmap.GetPixel(glyph.X + 1, glyph.Y).ToArgb());
            var bounds = headers[0].Bounds;
            // The middle of the header's right-most pixel column must be the border colour, the
            // separator drawn beside the arrow.
            Assert.Equal(Style.DefaultBorderColor.ToArgb(), bitmap.GetPixel(bounds.Right - 1, bounds.Y + bounds.Height / 2).ToArgb());
        }

        [Fact]
        public void EveryColumnShowsItsFilterButtonAndAFilteredOneIsHot()
        {
            var headers = new List<GridColumnInfoArgs>();
            Render(Grid(ColumnSortOrder.None, 2), headers);
            var buttons = headers.Select(h => h.InnerElements.Single(i => i.ElementInfo is GridFilterButtonInfoArgs)).ToList();
            // Every button is visible, has bounds and reports Filtered, even on the Name column,
            // which has no filter.
            Assert.All(buttons, b => Assert.True(b.Visible && ((GridFilterButtonInfoArgs)b.ElementInfo).Filtered && !b.ElementInfo.Bounds.IsEmpty));
            // Only the state tells them apart: Normal for Name, Hot for the Qty column filtered on
            // 2.
            Assert.Equal(new[] { ObjectState.Normal, ObjectState.Hot }, buttons.Select(b => b.ElementInfo.State).ToArray());
        }
    }
}
