// Stand-in for DevExpress.XtraGrid's views, view infos and header painting (DevExpress WinForms is not to be had
// here): a plain grid view with a header row and one row per DataSource item; each header gets a sort glyph and
// a filter button as inner elements and can be drawn by a CustomDrawColumnHeader handler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        private BaseViewInfo viewInfo;

        protected BaseView()
        {
            LookAndFeel = new UserLookAndFeel();
            BorderStyle = BorderStyles.Default;
        }

        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        public UserLookAndFeel LookAndFeel { get; private set; }
        public BorderStyles BorderStyle { get; set; }
        public string PaintStyleName { get; set; }

        protected internal abstract string ViewName { get; }

        /// <summary>
        /// Made by the grid's registrator for this view's ViewName.
        /// </summary>
        public BaseViewInfo ViewInfo
        {
            get { return viewInfo ?? (viewInfo = GridControl.AvailableViews[ViewName].CreateViewInfo(this)); }
        }

        internal abstract void Draw(Graphics g, Rectangle bounds);
        internal abstract void MouseDown(Point point);

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    public abstract class BaseViewInfo
    {
        protected BaseViewInfo(BaseView view)
        {
            View = view;
        }

        public BaseView View { get; private set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject GroupPanel { get; } = new AppearanceObject();
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public class GridOptionsView
    {
        public DefaultBoolean ColumnHeaderAutoHeight { get; set; } = DefaultBoolean.Default;
    }

    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    public class ColumnHeaderCustomDrawEventArgs : CustomDrawEventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(Graphics graphics, GridColumnInfoArgs info, Action defaultDraw)
            : base(graphics, info.Bounds, defaultDraw)
        {
            Info = info;
        }

        public GridColumnInfoArgs Info { get; private set; }

        public GridColumn Column
        {
            get { return Info.Column; }
        }
    }

    /// <summary>
    /// Rows are the DataSource items that pass every column's filter, in the first sorted column's order; the
    /// focused row takes the FocusedRow appearance (SelectedRow when that is switched off), the others Row.
    /// </summary>
    public class GridView : Base.BaseView
    {
        public GridView()
            : this(null)
        {
        }

        public GridView(GridControl grid)
        {
            GridControl = grid;
            Appearance = new GridViewAppearances();
            Columns = new GridColumnCollection();
            Columns.CollectionChanged += (sender, e) => { if (GridControl != null) GridControl.Invalidate(); };
            OptionsSelection = new GridOptionsSelection();
            OptionsView = new GridOptionsView();
        }

        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;

        public GridViewAppearances Appearance { get; private set; }
        public GridColumnCollection Columns { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public int FocusedRowHandle { get; set; }

        protected internal override string ViewName
        {
            get { return "GridView"; }
        }

        private int RowHeight
        {
            get { return GridControl.Font.Height + 6; }
        }

        internal List<object> GetRows()
        {
            // Only an IEnumerable gives rows here, so a DataTable, which is an IListSource but not
            // enumerable, shows no rows; DevExpress binds through IListSource as well.
            var rows = (GridControl.DataSource as IEnumerable ?? new object[0]).Cast<object>();
            foreach (GridColumn column in Columns)
            {
                var col = column;
                // A filter here keeps only the rows whose cell equals its Value; DevExpress
                // filters by a criteria expression that can also compare ranges, match text and
                // join conditions.
                if (col.FilterInfo != null)
                    rows = rows.Where(row => Equals(GetValue(row, col), col.FilterInfo.Value));
            }
            // Only the first sorted column in Columns order is used here; DevExpress sorts by
            // every sorted column in SortIndex order.
            var sort = Columns.Cast<GridColumn>().FirstOrDefault(c => c.SortOrder != ColumnSortOrder.None);
            if (sort != null)
                rows = sort.SortOrder == ColumnSortOrder.Ascending
                    ? rows.OrderBy(row => GetValue(row, sort), Comparer<object>.Default)
                    : rows.OrderByDescending(row => GetValue(row, sort), Comparer<object>.Default);
            return rows.ToList();
        }

        private static object GetValue(object row, GridColumn column)
        {
            var property = TypeDescriptor.GetProperties(row)[column.FieldName];
            return property == null ? null : property.GetValue(row);
        }

        internal override void Draw(Graphics g, Rectangle bounds)
        {
            var viewInfo = (GridViewInfo)ViewInfo;
            var headers = viewInfo.CalcColumnInfos(new Rectangle(bounds.X, bounds.Y, bounds.Width, RowHeight));
            foreach (var ci in headers)
            {
                ci.Graphics = g;
                var header = ci;
                var e = new ColumnHeaderCustomDrawEventArgs(g, ci, () => viewInfo.Painter.ElementsPainter.Column.DrawObject(header));
                if (CustomDrawColumnHeader != null)
                    CustomDrawColumnHeader(this, e);
                if (!e.Handled)
                    e.DefaultDraw();
            }

            var rows = GetRows();
            int y = bounds.Y + RowHeight;
            // Rows past the bottom of the bounds are simply not drawn, because this stub has no
            // scrolling, unlike the DevExpress grid view, which scrolls its rows.
            for (int i = 0; i < rows.Count && y < bounds.Bottom; i++, y += RowHeight)
            {
                var appearance = i != FocusedRowHandle ? Appearance.Row
                    : OptionsSelection.EnableAppearanceFocusedRow ? Appearance.FocusedRow : Appearance.SelectedRow;
                using (var back = new SolidBrush(appearance.GetBackColor(SystemColors.Window)))
                    g.FillRectangle(back, bounds.X, y, bounds.Width, RowHeight);
                foreach (var ci in headers)
                {
                    var cell = new Rectangle(ci.Bounds.X + 3, y, ci.Bounds.Width - 6, RowHeight);
                    TextRenderer.DrawText(g, Convert.ToString(GetValue(rows[i], ci.Column)), GridControl.Font, cell,
                        appearance.GetForeColor(SystemColors.WindowText),
                        TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                }
                g.DrawLine(SystemPens.ControlLight, bounds.X, y + RowHeight - 1, bounds.Right, y + RowHeight - 1);
            }
            if (BorderStyle != BorderStyles.NoBorder)
                g.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
        }

        /// <summary>
        /// A press on a row focuses it.
        /// </summary>
        internal override void MouseDown(Point point)
        {
            int row = (point.Y - RowHeight) / RowHeight;
            // A press on the header row does nothing in this stub, whereas DevExpress sorts by a
            // clicked column header by default.
            if (point.Y >= RowHeight && row < GetRows().Count)
            {
                FocusedRowHandle = row;
                GridControl.Invalidate();
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>
    /// Lays out the header cells of the visible columns, in VisibleIndex order, across the header row.
    /// </summary>
    public class GridViewInfo : BaseViewInfo
    {
        public GridViewInfo(GridView view)
            : base(view)
        {
            Painter = new GridPainter();
        }

        public GridPainter Painter { get; private set; }

        internal List<GridColumnInfoArgs> CalcColumnInfos(Rectangle header)
        {
            var columns = ((GridView)View).Columns.Cast<GridColumn>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            var infos = new List<GridColumnInfoArgs>();
            for (int i = 0; i < columns.Count; i++)
            {
                var column = columns[i];
                // Each visible column gets an equal share of the header width here: 300 pixels
                // across 4 columns gives lefts 0, 75, 150 and 225, each 75 wide. DevExpress sizes
                // each column from its own Width instead.
                int left = header.X + header.Width * i / columns.Count;
                int right = header.X + header.Width * (i + 1) / columns.Count;
                var ci = new GridColumnInfoArgs
                {
                    Column = column,
                    Caption = column.Caption,
                    Appearance = column.AppearanceHeader,
                    Bounds = new Rectangle(left, header.Y, right - left, header.Height)
                };
                bool filtered = column.FilterInfo != null;
                ci.InnerElements.Add(new DrawElementInfo(new GridFilterButtonPainter(), new GridFilterButtonInfoArgs { Filtered = filtered }, filtered));
                ci.InnerElements.Add(new DrawElementInfo(new SortedShapeObjectPainter(),
                    new SortedShapeObjectInfoArgs { Ascending = column.SortOrder == ColumnSortOrder.Ascending },
                    column.SortOrder != ColumnSortOrder.None));
                Painter.ElementsPainter.Column.CalcObjectBounds(ci);
                CalcColumnInfoState(ci);
                infos.Add(ci);
            }
            return infos;
        }

        /// <summary>
        /// Adjusts a header's inner elements once they are laid out; the plain view keeps them as they are.
        /// </summary>
        protected virtual void CalcColumnInfoState(GridColumnInfoArgs ci)
        {
        }
    }
}

namespace DevExpress.XtraGrid.Drawing
{
    public class GridColumnInfoArgs : HeaderObjectInfoArgs
    {
        public GridColumn Column { get; set; }
    }

    public class GridFilterButtonInfoArgs : ObjectInfoArgs
    {
        public bool Filtered { get; set; }
    }

    /// <summary>
    /// A framed down arrow; a Hot button is filled in the highlight colour.
    /// </summary>
    public class GridFilterButtonPainter : ObjectPainter
    {
        public override Size CalcObjectMinSize(ObjectInfoArgs e)
        {
            return new Size(13, 13);
        }

        public override void DrawObject(ObjectInfoArgs e)
        {
            var r = e.Bounds;
            bool hot = e.State == ObjectState.Hot;
            if (hot)
                e.Graphics.FillRectangle(SystemBrushes.Highlight, r);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
            int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            e.Graphics.FillPolygon(hot ? SystemBrushes.HighlightText : SystemBrushes.ControlText,
                new[] { new Point(cx - 3, cy - 1), new Point(cx + 4, cy - 1), new Point(cx, cy + 3) });
        }
    }

    public class GridPainter
    {
        public GridElementsPainter ElementsPainter { get; } = new GridElementsPainter();
    }

    public class GridElementsPainter
    {
        public HeaderObjectPainter Column { get; } = new HeaderObjectPainter();
    }
}
