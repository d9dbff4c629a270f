// Stand-in for DevExpress.XtraGrid.Columns (DevExpress WinForms is not to be had here): a grid view's columns,
// each read from its FieldName, shown at its VisibleIndex (-1 hides it), optionally sorted and filtered.
using DevExpress.Data;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn : VisibleIndexColumn
    {
        public GridColumn()
        {
            AppearanceHeader = new AppearanceObject();
        }

        public string FieldName { get; set; }
        public string Caption { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
        public ColumnFilterInfo FilterInfo { get; set; }
        public AppearanceObject AppearanceHeader { get; private set; }
    }

    /// <summary>
    /// A filter that keeps the rows whose cell in the column equals Value.
    /// </summary>
    public class ColumnFilterInfo
    {
        public ColumnFilterInfo(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public class GridColumnCollection : ColumnCollection
    {
        public int Add(GridColumn column)
        {
            return List.Add(column);
        }
    }
}
