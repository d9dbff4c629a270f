// Stand-in for what DevExpress' grid and tree list columns have in common (DevExpress WinForms is not
// to be had here): a column shown at its VisibleIndex (-1 hides it), and the collection that tells of
// each column added, removed or moved.
using System.Collections;
using System.ComponentModel;

namespace DevExpress.Utils
{
    public abstract class VisibleIndexColumn
    {
        private int visibleIndex = -1;

        internal ColumnCollection Collection { get; set; }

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

    public abstract class ColumnCollection : CollectionBase
    {
        public event CollectionChangeEventHandler CollectionChanged;

        protected override void OnInsertComplete(int index, object value)
        {
            ((VisibleIndexColumn)value).Collection = this;
            OnChanged(CollectionChangeAction.Add, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((VisibleIndexColumn)value).Collection = null;
            OnChanged(CollectionChangeAction.Remove, value);
        }

        internal void OnChanged(CollectionChangeAction action, object element)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new CollectionChangeEventArgs(action, element));
        }
    }
}
