// Stand-in for DevExpress.XtraTreeList.Nodes (DevExpress WinForms is not to be had here): a tree list's nodes,
// each holding one value per column and its own child nodes.
using System.Collections.ObjectModel;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly object[] values;
        private bool expanded;

        internal TreeListNode(TreeList treeList, object[] values)
        {
            TreeList = treeList;
            this.values = values;
            Nodes = new TreeListNodes(treeList, this);
        }

        public TreeList TreeList { get; private set; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Nodes { get; private set; }

        public bool HasChildren
        {
            get { return Nodes.Count > 0; }
        }

        public int Level
        {
            get { return ParentNode == null ? 0 : ParentNode.Level + 1; }
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                expanded = value;
                TreeList.LayoutChanged();
            }
        }

        /// <summary>
        /// The value at the column's place in the tree's Columns.
        /// </summary>
        public object GetValue(TreeListColumn column)
        {
            int index = TreeList.Columns.IndexOf(column);
            return index >= 0 && index < values.Length ? values[index] : null;
        }
    }

    public class TreeListNodes : Collection<TreeListNode>
    {
        private readonly TreeList treeList;
        private readonly TreeListNode parent;

        internal TreeListNodes(TreeList treeList, TreeListNode parent)
        {
            this.treeList = treeList;
            this.parent = parent;
        }

        /// <summary>
        /// Only insertion and clearing redraw the tree here; removing a node does not, and it keeps
        /// its ParentNode, while in DevExpress removing a node deletes it and updates the tree.
        /// </summary>
        protected override void InsertItem(int index, TreeListNode item)
        {
            item.ParentNode = parent;
            base.InsertItem(index, item);
            treeList.LayoutChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            treeList.LayoutChanged();
        }
    }
}
