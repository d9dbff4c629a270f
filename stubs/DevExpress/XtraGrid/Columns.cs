// Stand-in for DevExpress.XtraGrid.Columns (DevExpress WinForms is not to be had here): a grid view's columns,
// each read from its FieldName, shown at its VisibleIndex (-1 hides it), optionally sorted and filtered.
using System.Collections;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private int visibleIndex = -1;

        public GridColumn()
        {
            AppearanceHeader = new AppearanceObject();
        }

        internal GridColumnCollection Collection { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
        public ColumnFilterInfo FilterInfo { get; set; }
        public AppearanceObject AppearanceHeader { get; private set; }

        public bool Visible
        {
            get { return visibleIndex >= 0; }
        }

        public int VisibleIndex
        {
            get { return visibleIndex; }
            set
            {
                visibleIndex = value;
                if (Collection != null)
                    Collection.OnChanged(CollectionChangeAction.Refresh, this);
            }
        }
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

    public class GridColumnCollection : CollectionBase
    {
        public event CollectionChangeEventHandler CollectionChanged;

        public int Add(GridColumn column)
        {
            return List.Add(column);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((GridColumn)value).Collection = this;
            OnChanged(CollectionChangeAction.Add, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((GridColumn)value).Collection = null;
            OnChanged(CollectionChangeAction.Remove, value);
        }

        internal void OnChanged(CollectionChangeAction action, object element)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new CollectionChangeEventArgs(action, element));
        }
    }
}
