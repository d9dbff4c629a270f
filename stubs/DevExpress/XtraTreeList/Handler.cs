// Stand-in for DevExpress.XtraTreeList.Handler (DevExpress WinForms is not to be had here): the tree list's
// mouse handler, which makes a new state object whenever the tree's state changes.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Handler
{
    public class TreeListStateData
    {
        public TreeListNode AnchorNode { get; set; }
    }

    public class TreeListControlState
    {
        public TreeListControlState(TreeListState state)
        {
            State = state;
        }

        public TreeListState State { get; private set; }
    }

    public class TreeListHandler
    {
        private readonly TreeList treeList;
        private TreeListControlState controlState = new TreeListControlState(TreeListState.Regular);

        public TreeListHandler(TreeList treeList)
        {
            this.treeList = treeList;
            StateData = new TreeListStateData();
        }

        public TreeListStateData StateData { get; private set; }

        protected virtual TreeListControlState CreateState(TreeListState state)
        {
            return new TreeListControlState(state);
        }

        internal void SetState(TreeListState state)
        {
            if (controlState.State != state)
                controlState = CreateState(state);
        }

        /// <summary>
        /// A press on a node button expands or collapses the node; on a row it focuses and selects the node
        /// (with Control held, toggles it in the selection).
        /// </summary>
        internal void MouseDown(Point point)
        {
            var hit = treeList.CalcHitInfo(point);
            SetState(hit.Node != null ? TreeListState.NodePressed : TreeListState.Regular);
            if (hit.HitInfoType == HitInfoType.Button)
            {
                hit.Node.Expanded = !hit.Node.Expanded;
            }
            else if (hit.Node != null)
            {
                treeList.Selection.Set(hit.Node, (Control.ModifierKeys & Keys.Control) != 0);
                treeList.FocusedColumn = hit.Column;
                treeList.FocusedNode = hit.Node;
            }
        }
    }
}
