/*
 * Wraps an ExTreeList in a user control that replaces the tree's own vertical scroll bar with a
 * separate VScrollBar and draws a one-pixel border. The tree and the bar are kept in step both
 * ways. Scrolling the bar sets the tree's top visible node index. The tree's top-index change,
 * resizes and every tree paint call RefreshScroll, which shows or hides the bar, places the tree
 * beside it and sets the bar's range. Most public members pass straight through to the inner tree,
 * so callers and the designer can treat the wrapper as the tree itself, while EnableCustomDraw
 * hooks the border painting and DisableCustomDraw removes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;
using Melnotro.Controls.Interfaces;
using Point = System.Drawing.Point;

namespace Melnotro.Controls.Tree
{
    public partial class ExTreeListControl : XtraUserControl, ISupportInitialize, IMelnotroCustomControl
    {
        public ExTreeListControl()
        {            
            // Must run first: it creates exTreeList and vScrollBar, which every following line
            // uses.
            InitializeComponent();

            // Both directions of the scroll sync are wired here. Tree top-row changes update the
            // bar, bar scrolling moves the tree, and resizing recomputes the bar's visibility and
            // range.
            exTreeList.TopVisibleNodeIndexChanged += TreeListTopVisibleNodeIndexChanged;
            vScrollBar.Scroll += VScrollBarScroll;
            Resize += ExTreeListControlResize;
            // The tree's built-in vertical bar is switched off so the external bar is the only one
            // shown.
            exTreeList.VertScrollVisibility = ScrollVisibility.Never;

            // Subscribes the two border paint handlers. Calling it again without DisableCustomDraw
            // in between would add each handler a second time and draw the border twice.
            EnableCustomDraw();

            DoubleBuffered = true;
        }

        /// <summary>
        /// Draws the outer border. Width and height are reduced by one because DrawRectangle covers
        /// one pixel past its size. For a 729 by 355 client area the outline runs from 0,0 to
        /// 728,354, the last visible pixels.
        /// </summary>
        private void ExTreeListControlPaint(object sender, PaintEventArgs e)
        {
            var gbounds = new System.Drawing.Rectangle(0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            e.Graphics.DrawRectangle(Style.DefaultBorderPen, gbounds);
        }
        
        public void RefreshCell(TreeListNode node, TreeListColumn column)
        {
            TreeList.RefreshCell(node, column);
        }

        public ExTreeList TreeList
        {
            get { return exTreeList; }
        }

        /// <summary>
        /// Runtime state only, so it is hidden from the property grid and never written into
        /// designer code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TreeListNode FocusedNode
        {
            get { return TreeList.FocusedNode; }
            set { TreeList.FocusedNode = value; }
        }
        
        /// <summary>
        /// Hides Control.PointToClient so that screen points are converted relative to the inner
        /// tree, which is the coordinate space CalcHitInfo below expects.
        /// </summary>
        public new Point PointToClient(Point point)
        {
            return TreeList.PointToClient(point);
        }

        public string EmptyText
        {
            get { return TreeList.EmptyText; }
            set { TreeList.EmptyText = value; }
        }

        /// <summary>
        /// Forwarded so that drops are accepted by the inner tree; the wrapper's own base AllowDrop
        /// stays unchanged.
        /// </summary>
        public override bool AllowDrop
        {
            get { return TreeList.AllowDrop; }
            set { TreeList.AllowDrop = value; }
        }

        /// <summary>
        /// The attributes on these pass-through properties repeat the inner tree's, so designer and
        /// layout serialization store and restore the tree's settings through the wrapper.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(BorderStyles.Default)]
        [XtraSerializableProperty]
        public BorderStyles BorderStyle
        {
            get { return TreeList.BorderStyle; }
            set { TreeList.BorderStyle = value; }
        }

        [Category("Appearance")]
        [XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [XtraSerializablePropertyId(1)]
        public TreeListAppearanceCollection Appearance
        {
            get { return TreeList.Appearance; }
        }

        [Category("Appearance")]
        [DefaultValue(-1)]
        [Localizable(true)]
        [XtraSerializableProperty]
        public int ColumnPanelRowHeight
        {
            get { return TreeList.ColumnPanelRowHeight; }
            set { TreeList.ColumnPanelRowHeight = value; }
        }

        [Browsable(true)]
        [XtraSerializableProperty(true, true, true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TreeListColumnCollection Columns
        {
            get { return TreeList.Columns; }
        }

        [Category("Behavior")]
        [DefaultValue(TreeListDragNodesMode.None)]
        public TreeListDragNodesMode DragNodesMode
        {
            get { return TreeList.DragNodesMode; }
            set { TreeList.DragNodesMode = value; }
        }

        public Action EmptyAction
        {
            get { return TreeList.EmptyAction; }
            set { TreeList.EmptyAction = value; }
        }

        public Font EmptyActionFont
        {
            get { return TreeList.EmptyActionFont; }
            set { TreeList.EmptyActionFont = value; }
        }

        public string EmptyActionText
        {
            get { return TreeList.EmptyActionText; }
            set { TreeList.EmptyActionText = value; }
        }

        public Color EmptyColor
        {
            get { return TreeList.EmptyColor; }
            set { TreeList.EmptyColor = value; }
        }

        public Color EmptyTextColor
        {
            get { return TreeList.EmptyTextColor; }
            set { TreeList.EmptyTextColor = value; }
        }

        public Font EmptyTextFont
        {
            get { return TreeList.EmptyTextFont; }
            set { TreeList.EmptyTextFont = value; }
        }
        
        [Category("Options")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public OptionsLayoutTreeList OptionsLayout
        {
            get { return TreeList.OptionsLayout; }
        }

        [Category("Options")]
        [XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TreeListOptionsMenu OptionsMenu
        {
            get { return TreeList.OptionsMenu; }
        }

        [Category("Options")]
        [XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TreeListOptionsSelection OptionsSelection
        {
            get { return TreeList.OptionsSelection; }
        }

        [Category("Options")]
        [XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TreeListOptionsView OptionsView
        {
            get { return TreeList.OptionsView; }
        }

        [Category("Options")]
        [XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TreeListOptionsBehavior OptionsBehavior
        {
            get { return TreeList.OptionsBehavior; }
        }

        [Category("Options")]
        [XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TreeListOptionsCustomization OptionsCustomization
        {
            get { return TreeList.OptionsCustomization; }
        }

        /// <summary>
        /// The converter is named by a string, so it is resolved only when a designer asks for it
        /// and needs no compile-time reference. DefaultValue keeps the value ParentID out of
        /// generated code.
        /// </summary>
        [Category("Data")]
        [TypeConverter("DevExpress.XtraTreeList.Design.TypeConverters.FieldNameTypeConverter, DevExpress.XtraTreeList.v14.2.Design")]
        [DefaultValue("ParentID")]
        [XtraSerializableProperty]
        public string ParentFieldName
        {
            get { return TreeList.ParentFieldName; }
            set { TreeList.ParentFieldName = value; }
        }

        [Category("Appearance")]
        [DefaultValue(ShowButtonModeEnum.ShowForFocusedCell)]
        [XtraSerializableProperty]
        [Localizable(true)]
        public ShowButtonModeEnum ShowButtonMode
        {
            get { return TreeList.ShowButtonMode; }
            set { TreeList.ShowButtonMode = value; }
        }

        [Category("Appearance")]
        [DefaultValue(LineStyle.Dot)]
        [XtraSerializableProperty]
        public LineStyle TreeLineStyle
        {
            get { return TreeList.TreeLineStyle; }
            set { TreeList.TreeLineStyle = value; }
        }

        /// <summary>
        /// Hides Control.Font: reading or setting it touches only the inner tree's font, and the
        /// wrapper's own font stays as it was.
        /// </summary>
        public new Font Font
        {
            get { return TreeList.Font; }
            set { TreeList.Font = value; }
        }
        
        [Category("Data")]
        [TypeConverter("DevExpress.XtraTreeList.Design.TypeConverters.FieldNameTypeConverter, DevExpress.XtraTreeList.v14.2.Design")]
        [DefaultValue("ID")]
        [XtraSerializableProperty]
        public string KeyFieldName
        {
            get { return TreeList.KeyFieldName; }
            set { TreeList.KeyFieldName = value; }
        }

        public void ClearNodes()
        {
            exTreeList.ClearNodes();
        }

        public void ClearFocusedColumn()
        {
            exTreeList.ClearFocusedColumn();
        }

        /// <summary>
        /// Each call must be paired with EndUpdate, because the tree does not redraw while an
        /// update is open.
        /// </summary>
        public void BeginUpdate()
        {
            exTreeList.BeginUpdate();
        }

        public void EndUpdate()
        {
            exTreeList.EndUpdate();
        }

        public TreeListMultiSelection Selection
        {
            get { return exTreeList.Selection; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DevExpress.Utils.Design.InheritableCollection]
        [Browsable(false)]
        public RepositoryItemCollection RepositoryItems
        {
            get { return TreeList.RepositoryItems; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [TypeConverter(typeof(DevExpress.Utils.Design.ImageCollectionImagesConverter))]
        public object SelectImageList
        {
            get { return TreeList.SelectImageList; }
            set { TreeList.SelectImageList = value; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [TypeConverter(typeof(DevExpress.Utils.Design.ImageCollectionImagesConverter))]
        public object StateImageList
        {
            get { return TreeList.StateImageList; }
            set { TreeList.StateImageList = value; }
        }

        public void UpdateStyle()
        {
            TreeList.UpdateStyle();
        }

        /// <summary>
        /// Resizing changes how many rows fit, so the bar's visibility and range are recomputed.
        /// </summary>
        private void ExTreeListControlResize(object sender, EventArgs e)
        {
            RefreshScroll();
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("DevExpress.XtraTreeList.Design.NodesEditor, DevExpress.XtraTreeList.v14.2.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Data")]
        public TreeListNodes Nodes
        {
            get { return TreeList.Nodes; }
        }

        /// <summary>
        /// Draws on the tree's surface, using the wrapper's client size. While the bar is shown,
        /// the right edge is left out because the bar occupies that side. Otherwise a full
        /// rectangle is drawn.
        /// </summary>
        private void ExTreeListPaint(object sender, PaintEventArgs e)
        {
            if (vScrollBar.Visible)
            {
                e.Graphics.DrawLine(Style.DefaultBorderPen, new Point(0, 0), new Point(0, ClientSize.Height - 1));
                e.Graphics.DrawLine(Style.DefaultBorderPen, new Point(0, 0), new Point(ClientSize.Width - 1, 0));
                e.Graphics.DrawLine(Style.DefaultBorderPen, new Point(0, ClientSize.Height - 1), new Point(ClientSize.Width - 1, ClientSize.Height - 1));
            }
            else
            {
                var gbounds = new System.Drawing.Rectangle(0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                e.Graphics.DrawRectangle(Style.DefaultBorderPen, gbounds);
            }
            
           
            // Recomputing after each paint keeps the bar matched to the node count when nodes
            // expand, collapse or are added, none of which is handled by an event here.
            RefreshScroll();
        }

        /// <summary>
        /// Keeps the bar in step when the tree changes its top row by itself; the range is brought
        /// up to date first, as nodes may have been added since the last paint.
        /// </summary>
        private void TreeListTopVisibleNodeIndexChanged(object sender, EventArgs e)
        {
            RefreshScroll();
            vScrollBar.Value = exTreeList.TopVisibleNodeIndex;
        }

        /// <summary>
        /// Moves the tree so that the bar's position becomes its top visible node index. The
        /// opposite direction is handled by TreeListTopVisibleNodeIndexChanged.
        /// </summary>
        private void VScrollBarScroll(object sender, ScrollEventArgs e)
        {
            exTreeList.TopVisibleNodeIndex = e.NewValue;
        }

        /// <summary>
        /// Decides whether the external bar is needed by comparing the nodes that can currently be
        /// shown with the rows that fit. When the bar is needed, it is undocked and placed inside
        /// the one-pixel border: its left edge is Width minus its own width minus 1, its top is 1
        /// and its height is Height minus 2. The tree is then narrowed to end where the bar begins.
        /// </summary>
        private void RefreshScroll()
        {
            var totalCount = exTreeList.VisibleNodesCount;
            var visibleCount = exTreeList.ViewInfo.VisibleRowCount;
         
            // Equal counts need no bar, because every node already fits.
            if (totalCount > visibleCount)
            {
                vScrollBar.Show();
                vScrollBar.Dock = DockStyle.None;
                vScrollBar.Left = Width - vScrollBar.Width - 1;
                vScrollBar.Top = 1;
                vScrollBar.Height = Height - 2;
                exTreeList.Width = Width - vScrollBar.Width - 1;

                // The range is set only once a non-zero row height is known. Until then, the
                // previous range is kept until a later call.
                if (exTreeList.ViewInfo.RowHeight != 0)
                {
                    // Worked numbers: 50 nodes with 20 rows fitting give Maximum 49 and
                    // LargeChange 20. The thumb then stops at 49 − 20 + 1 = 30, and top index 30
                    // shows nodes 30 to 49 as the last page.
                    vScrollBar.Maximum = totalCount - 1;
                    vScrollBar.LargeChange = visibleCount;
                    vScrollBar.SmallChange = 1;
                }
            }
            else
            {
                // The tree takes the full width again. The bar is only hidden and keeps Dock None
                // from when it was last shown.
                vScrollBar.Hide();
                exTreeList.Width = Width;
            }
        }

        /// <summary>
        /// Expects a point in the inner tree's client coordinates, such as one returned by
        /// PointToClient above.
        /// </summary>
        public TreeListHitInfo CalcHitInfo(Point point)
        { 
            return exTreeList.CalcHitInfo(point);
        }
    }
}
