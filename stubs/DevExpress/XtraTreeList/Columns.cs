// Stand-in for DevExpress.XtraTreeList.Columns (DevExpress WinForms is not to be had here): a tree list's
// columns, shown at their VisibleIndex (-1 hides one); a node's values are read by the column's place here.
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        private int visibleIndex = -1;

        public TreeListColumn()
        {
            AppearanceCell = new AppearanceObject();
            AppearanceHeader = new AppearanceObject();
        }

        internal TreeListColumnCollection Collection { get; set; }
        public string Caption { get; set; }
        public string CustomizationCaption { get; set; }
        public SortOrder SortOrder { get; set; }
        public AppearanceObject AppearanceCell { get; private set; }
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

    public class TreeListColumnCollection : CollectionBase
    {
        public event CollectionChangeEventHandler CollectionChanged;

        public int Add(TreeListColumn column)
        {
            return List.Add(column);
        }

        public int IndexOf(TreeListColumn column)
        {
            return List.IndexOf(column);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((TreeListColumn)value).Collection = this;
            OnChanged(CollectionChangeAction.Add, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((TreeListColumn)value).Collection = null;
            OnChanged(CollectionChangeAction.Remove, value);
        }

        internal void OnChanged(CollectionChangeAction action, object element)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new CollectionChangeEventArgs(action, element));
        }
    }
}
