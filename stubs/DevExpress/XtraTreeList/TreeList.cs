// Stand-in for DevExpress.XtraTreeList.TreeList (DevExpress WinForms is not to be had here): a plain control that
// draws a header row and the rows of the nodes reachable through expanded parents, from TopVisibleNodeIndex on,
// raising the custom-draw events for headers, node buttons and the empty area before drawing its own default.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    public enum ScrollVisibility { Never, Always, Auto }
    public enum TreeListDragNodesMode { None, Standard, Advanced }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedCell, ShowForFocusedRow }
    public enum LineStyle { None, Solid, Dot }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum TreeListState { Regular, NodePressed }
    public enum HitInfoType { None, Column, Button, Cell }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();

        public void Reset()
        {
            FocusedRow.Reset();
            HideSelectionRow.Reset();
            Row.Reset();
            SelectedRow.Reset();
        }
    }

    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public class TreeListOptionsView
    {
        public DefaultBoolean ColumnHeaderAutoHeight { get; set; } = DefaultBoolean.Default;
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
    }

    public class OptionsLayoutTreeList
    {
    }

    public class TreeListOptionsMenu
    {
    }

    public class TreeListOptionsBehavior
    {
    }

    public class TreeListOptionsCustomization
    {
    }

    public class TreeListMultiSelection : ReadOnlyCollectionBase
    {
        internal bool Contains(TreeListNode node)
        {
            return InnerList.Contains(node);
        }

        internal void Clear()
        {
            InnerList.Clear();
        }

        /// <summary>
        /// Makes the node the only selected one, or with add toggles it in the selection.
        /// </summary>
        internal void Set(TreeListNode node, bool add)
        {
            if (!add)
                InnerList.Clear();
            if (InnerList.Contains(node))
                InnerList.Remove(node);
            else
                InnerList.Add(node);
        }
    }

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; set; }
        public TreeListColumn Column { get; set; }
        public HitInfoType HitInfoType { get; set; }
    }

    public class CustomDrawColumnHeaderEventArgs : CustomDrawEventArgs
    {
        public CustomDrawColumnHeaderEventArgs(Graphics graphics, Rectangle bounds, TreeListColumn column, Rectangle sortShapeRect, Action defaultDraw)
            : base(graphics, bounds, defaultDraw)
        {
            Column = column;
            SortShapeRect = sortShapeRect;
        }

        public TreeListColumn Column { get; private set; }
        public Rectangle SortShapeRect { get; private set; }
    }

    public class CustomDrawNodeButtonEventArgs : CustomDrawEventArgs
    {
        public CustomDrawNodeButtonEventArgs(Graphics graphics, Rectangle bounds, bool expanded, Action defaultDraw)
            : base(graphics, bounds, defaultDraw)
        {
            Expanded = expanded;
        }

        public bool Expanded { get; private set; }
    }

    public class CustomDrawEmptyAreaEventArgs : CustomDrawEventArgs
    {
        public CustomDrawEmptyAreaEventArgs(Graphics graphics, Rectangle bounds, Action defaultDraw)
            : base(graphics, bounds, defaultDraw)
        {
        }
    }

    public class CustomDrawNodeIndicatorEventArgs : CustomDrawEventArgs
    {
        public CustomDrawNodeIndicatorEventArgs(Graphics graphics, Rectangle bounds, Action defaultDraw)
            : base(graphics, bounds, defaultDraw)
        {
        }
    }

    public delegate void CustomDrawColumnHeaderEventHandler(object sender, CustomDrawColumnHeaderEventArgs e);
    public delegate void CustomDrawNodeButtonEventHandler(object sender, CustomDrawNodeButtonEventArgs e);
    public delegate void CustomDrawEmptyAreaEventHandler(object sender, CustomDrawEmptyAreaEventArgs e);

    public class TreeList : Control, ISupportInitialize, ISupportLookAndFeel
    {
        private const int Indent = 18;
        private readonly System.Windows.Forms.VScrollBar scrollBar = new System.Windows.Forms.VScrollBar { Dock = DockStyle.Right, Visible = false };
        private readonly HeaderObjectPainter headerPainter = new HeaderObjectPainter();
        private readonly TreeListHandler handler;
        private TreeListNode focusedNode;
        private int topVisibleNodeIndex;
        private int lockUpdate;

        public TreeList()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            LookAndFeel = new UserLookAndFeel();
            Appearance = new TreeListAppearanceCollection();
            Columns = new TreeListColumnCollection();
            Columns.CollectionChanged += (sender, e) => LayoutChanged();
            Nodes = new TreeListNodes(this, null);
            Selection = new TreeListMultiSelection();
            ViewInfo = new TreeListViewInfo(this);
            OptionsSelection = new TreeListOptionsSelection();
            OptionsView = new TreeListOptionsView();
            OptionsLayout = new OptionsLayoutTreeList();
            OptionsMenu = new TreeListOptionsMenu();
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsCustomization = new TreeListOptionsCustomization();
            RepositoryItems = new RepositoryItemCollection();
            BorderStyle = BorderStyles.Default;
            ColumnPanelRowHeight = -1;
            ParentFieldName = "ParentID";
            KeyFieldName = "ID";
            ShowButtonMode = ShowButtonModeEnum.ShowForFocusedCell;
            TreeLineStyle = LineStyle.Dot;
            VertScrollVisibility = ScrollVisibility.Auto;
            handler = CreateHandler();
            scrollBar.Scroll += (sender, e) => TopVisibleNodeIndex = e.NewValue;
            Controls.Add(scrollBar);
        }

        public event CustomDrawColumnHeaderEventHandler CustomDrawColumnHeader;
        public event CustomDrawNodeButtonEventHandler CustomDrawNodeButton;
        public event CustomDrawEmptyAreaEventHandler CustomDrawEmptyArea;
        public event EventHandler TopVisibleNodeIndexChanged;

        public UserLookAndFeel LookAndFeel { get; private set; }
        public TreeListAppearanceCollection Appearance { get; private set; }
        public TreeListColumnCollection Columns { get; private set; }
        public TreeListNodes Nodes { get; private set; }
        public TreeListMultiSelection Selection { get; private set; }
        public TreeListViewInfo ViewInfo { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }
        public OptionsLayoutTreeList OptionsLayout { get; private set; }
        public TreeListOptionsMenu OptionsMenu { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsCustomization OptionsCustomization { get; private set; }
        /// <summary>
        /// RepositoryItems, DragNodesMode, ShowButtonMode, TreeLineStyle, KeyFieldName and
        /// ParentFieldName are only stored in this stub: no cell editors, node dragging, tree lines
        /// or data binding follow from them, as they do in DevExpress.
        /// </summary>
        public RepositoryItemCollection RepositoryItems { get; private set; }
        public BorderStyles BorderStyle { get; set; }
        public int ColumnPanelRowHeight { get; set; }
        public TreeListDragNodesMode DragNodesMode { get; set; }
        public string ParentFieldName { get; set; }
        public string KeyFieldName { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public LineStyle TreeLineStyle { get; set; }
        public object SelectImageList { get; set; }
        public object StateImageList { get; set; }
        public TreeListColumn FocusedColumn { get; set; }

        /// <summary>
        /// Whether the tree's own vertical bar shows: always, never, or when not all visible nodes fit.
        /// </summary>
        public ScrollVisibility VertScrollVisibility { get; set; }

        /// <summary>
        /// Setting it raises no FocusedNodeChanged event, which DevExpress raises whenever the
        /// focused node changes.
        /// </summary>
        public TreeListNode FocusedNode
        {
            get { return focusedNode; }
            set
            {
                focusedNode = value;
                Invalidate();
            }
        }

        public int AllNodesCount
        {
            get { return CountNodes(Nodes); }
        }

        /// <summary>
        /// The nodes reachable through expanded parents.
        /// </summary>
        public int VisibleNodesCount
        {
            get { return GetVisibleNodes().Count; }
        }

        /// <summary>
        /// The index, among the visible nodes, of the node on the first row; kept so that the rows stay filled.
        /// </summary>
        public int TopVisibleNodeIndex
        {
            get { return topVisibleNodeIndex; }
            set
            {
                int top = Math.Max(0, Math.Min(value, VisibleNodesCount - ViewInfo.VisibleRowCount));
                if (top == topVisibleNodeIndex)
                    return;
                topVisibleNodeIndex = top;
                Invalidate();
                if (TopVisibleNodeIndexChanged != null)
                    TopVisibleNodeIndexChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds a node under parentNode (a root node when null); nodeData holds its values in column order.
        /// </summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode(this, nodeData as object[] ?? new[] { nodeData });
            (parentNode == null ? Nodes : parentNode.Nodes).Add(node);
            return node;
        }

        public void ClearNodes()
        {
            Nodes.Clear();
            Selection.Clear();
            FocusedNode = null;
            TopVisibleNodeIndex = 0;
        }

        public void ClearFocusedColumn()
        {
            FocusedColumn = null;
        }

        public void BeginUpdate()
        {
            lockUpdate++;
        }

        public void EndUpdate()
        {
            lockUpdate--;
            LayoutChanged();
        }

        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            EndUpdate();
        }

        public void RefreshCell(TreeListNode node, TreeListColumn column)
        {
            int row = GetVisibleNodes().IndexOf(node) - topVisibleNodeIndex;
            var cell = GetColumnBounds().FirstOrDefault(c => c.Key == column).Value;
            if (row >= 0)
                Invalidate(new Rectangle(cell.X, ViewInfo.ColumnPanelHeight + row * ViewInfo.RowHeight, cell.Width, ViewInfo.RowHeight));
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            var columns = GetColumnBounds();
            var hit = new TreeListHitInfo { Column = columns.FirstOrDefault(c => c.Value.Left <= point.X && point.X < c.Value.Right).Key };
            if (hit.Column == null || point.Y < 0)
                return hit;
            if (point.Y < ViewInfo.ColumnPanelHeight)
            {
                hit.HitInfoType = HitInfoType.Column;
                return hit;
            }
            var nodes = GetVisibleNodes();
            int index = topVisibleNodeIndex + (point.Y - ViewInfo.ColumnPanelHeight) / ViewInfo.RowHeight;
            if (index >= nodes.Count)
                return hit;
            hit.Node = nodes[index];
            int buttonX = columns[0].Value.X + hit.Node.Level * Indent;
            hit.HitInfoType = hit.Node.HasChildren && point.X >= buttonX && point.X < buttonX + Indent ? HitInfoType.Button : HitInfoType.Cell;
            return hit;
        }

        protected virtual TreeListHandler CreateHandler()
        {
            return new TreeListHandler(this);
        }

        internal void LayoutChanged()
        {
            if (lockUpdate == 0)
                Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            handler.MouseDown(e.Location);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            handler.SetState(TreeListState.Regular);
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            TopVisibleNodeIndex -= Math.Sign(e.Delta) * SystemInformation.MouseWheelScrollLines;
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Header row, then the rows from the top node, then the area below the last row (the whole client area
        /// when there are no nodes), then the border; Paint handlers run last.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            TopVisibleNodeIndex = topVisibleNodeIndex;
            var nodes = GetVisibleNodes();
            int rowCount = ViewInfo.VisibleRowCount;
            scrollBar.Visible = VertScrollVisibility == ScrollVisibility.Always
                || VertScrollVisibility == ScrollVisibility.Auto && nodes.Count > rowCount;
            scrollBar.Maximum = Math.Max(0, nodes.Count - 1);
            scrollBar.LargeChange = Math.Max(1, rowCount);
            scrollBar.Value = Math.Min(topVisibleNodeIndex, scrollBar.Maximum);

            var g = e.Graphics;
            var columns = GetColumnBounds();
            foreach (var column in columns)
                DrawHeader(g, column.Key, column.Value);
            int y = ViewInfo.ColumnPanelHeight;
            for (int i = topVisibleNodeIndex; i < nodes.Count && y < ClientSize.Height; i++, y += ViewInfo.RowHeight)
                DrawRow(g, nodes[i], y, columns);

            var empty = nodes.Count == 0 ? ClientRectangle : Rectangle.FromLTRB(0, y, ContentWidth, ClientSize.Height);
            if (empty.Height > 0)
            {
                var area = Rectangle.FromLTRB(empty.Left, Math.Max(empty.Top, ViewInfo.ColumnPanelHeight), empty.Right, empty.Bottom);
                var args = new CustomDrawEmptyAreaEventArgs(g, empty, () => Fill(g, Appearance.Row.GetBackColor(SystemColors.Window), area));
                if (CustomDrawEmptyArea != null)
                    CustomDrawEmptyArea(this, args);
                if (!args.Handled)
                    args.DefaultDraw();
            }
            if (BorderStyle != BorderStyles.NoBorder)
                g.DrawRectangle(SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            base.OnPaint(e);
        }

        private int ContentWidth
        {
            get { return ClientSize.Width - (scrollBar.Visible ? scrollBar.Width : 0); }
        }

        /// <summary>
        /// The visible columns in VisibleIndex order, sharing the width equally.
        /// </summary>
        private List<KeyValuePair<TreeListColumn, Rectangle>> GetColumnBounds()
        {
            var columns = Columns.Cast<TreeListColumn>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            var bounds = new List<KeyValuePair<TreeListColumn, Rectangle>>();
            for (int i = 0; i < columns.Count; i++)
            {
                int left = ContentWidth * i / columns.Count;
                bounds.Add(new KeyValuePair<TreeListColumn, Rectangle>(columns[i],
                    new Rectangle(left, 0, ContentWidth * (i + 1) / columns.Count - left, ViewInfo.ColumnPanelHeight)));
            }
            return bounds;
        }

        /// <summary>
        /// Roots and the children of expanded nodes, depth first, each level ordered by the first sorted column.
        /// </summary>
        private List<TreeListNode> GetVisibleNodes()
        {
            var sort = Columns.Cast<TreeListColumn>().FirstOrDefault(c => c.SortOrder != SortOrder.None);
            var list = new List<TreeListNode>();
            AddVisibleNodes(Nodes, sort, list);
            return list;
        }

        private static void AddVisibleNodes(IEnumerable<TreeListNode> nodes, TreeListColumn sort, List<TreeListNode> list)
        {
            if (sort != null)
                nodes = sort.SortOrder == SortOrder.Ascending
                    ? nodes.OrderBy(n => n.GetValue(sort), Comparer<object>.Default)
                    : nodes.OrderByDescending(n => n.GetValue(sort), Comparer<object>.Default);
            foreach (var node in nodes)
            {
                list.Add(node);
                if (node.Expanded)
                    AddVisibleNodes(node.Nodes, sort, list);
            }
        }

        private static int CountNodes(TreeListNodes nodes)
        {
            return nodes.Count + nodes.Sum(n => CountNodes(n.Nodes));
        }

        private static void Fill(Graphics g, Color color, Rectangle bounds)
        {
            using (var brush = new SolidBrush(color))
                g.FillRectangle(brush, bounds);
        }

        private void DrawHeader(Graphics g, TreeListColumn column, Rectangle bounds)
        {
            var info = new HeaderObjectInfoArgs { Graphics = g, Bounds = bounds, Caption = column.Caption, Appearance = column.AppearanceHeader };
            info.InnerElements.Add(new DrawElementInfo(new SortedShapeObjectPainter(),
                new SortedShapeObjectInfoArgs { Ascending = column.SortOrder == SortOrder.Ascending }, column.SortOrder != SortOrder.None));
            headerPainter.CalcObjectBounds(info);
            var args = new CustomDrawColumnHeaderEventArgs(g, bounds, column, info.InnerElements[0].ElementInfo.Bounds,
                () => headerPainter.DrawObject(info));
            if (CustomDrawColumnHeader != null)
                CustomDrawColumnHeader(this, args);
            if (!args.Handled)
                args.DefaultDraw();
        }

        /// <summary>
        /// The focused node takes the FocusedRow appearance, other selected ones SelectedRow, the rest Row; the
        /// first column is indented by the node's level and holds the node button when the node has children.
        /// </summary>
        private void DrawRow(Graphics g, TreeListNode node, int y, List<KeyValuePair<TreeListColumn, Rectangle>> columns)
        {
            int height = ViewInfo.RowHeight;
            var appearance = node == focusedNode ? Appearance.FocusedRow : Selection.Contains(node) ? Appearance.SelectedRow : Appearance.Row;
            Fill(g, appearance.GetBackColor(SystemColors.Window), new Rectangle(0, y, ContentWidth, height));
            for (int i = 0; i < columns.Count; i++)
            {
                var cell = new Rectangle(columns[i].Value.X, y, columns[i].Value.Width, height);
                if (i == 0)
                {
                    var button = new Rectangle(cell.X + node.Level * Indent, y, Indent, height);
                    if (node.HasChildren)
                    {
                        var args = new CustomDrawNodeButtonEventArgs(g, button, node.Expanded, () => DrawNodeButton(g, button, node.Expanded));
                        if (CustomDrawNodeButton != null)
                            CustomDrawNodeButton(this, args);
                        if (!args.Handled)
                            args.DefaultDraw();
                    }
                    cell = Rectangle.FromLTRB(button.Right, y, cell.Right, cell.Bottom);
                }
                TextRenderer.DrawText(g, Convert.ToString(node.GetValue(columns[i].Key)), Font, cell,
                    appearance.GetForeColor(SystemColors.WindowText),
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
        }

        /// <summary>
        /// A small triangle pointing right when collapsed and down when expanded.
        /// </summary>
        private static void DrawNodeButton(Graphics g, Rectangle bounds, bool expanded)
        {
            int cx = bounds.X + bounds.Width / 2, cy = bounds.Y + bounds.Height / 2;
            g.FillPolygon(SystemBrushes.ControlDarkDark, expanded
                ? new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) }
                : new[] { new Point(cx - 2, cy - 4), new Point(cx - 2, cy + 4), new Point(cx + 2, cy) });
        }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>
    /// The row and header heights from the tree's font, and how many whole rows fit below the header.
    /// </summary>
    public class TreeListViewInfo
    {
        private readonly TreeList treeList;

        public TreeListViewInfo(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public int RowHeight
        {
            get { return treeList.Font.Height + 5; }
        }

        internal int ColumnPanelHeight
        {
            get { return treeList.ColumnPanelRowHeight > 0 ? treeList.ColumnPanelRowHeight : treeList.Font.Height + 6; }
        }

        public int VisibleRowCount
        {
            get { return Math.Max(0, (treeList.ClientSize.Height - ColumnPanelHeight) / RowHeight); }
        }
    }
}

namespace DevExpress.XtraTreeList.Menu
{
    /// <summary>
    /// The tree list's context menu; the code only names the namespace.
    /// </summary>
    public class TreeListMenu
    {
    }
}
