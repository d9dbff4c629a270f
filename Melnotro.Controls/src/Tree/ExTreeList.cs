/*
 * A DevExpress TreeList subclass that takes over parts of its own drawing and shows a placeholder
 * text, with an optional clickable action line, while the tree has no nodes. The constructor
 * creates the GDI+ brushes, pens and centered StringFormat, wires the click and mouse-move
 * handlers, and calls EnableCustomDraw to attach the drawing handlers; DisableCustomDraw detaches
 * them and resets appearances. The empty-area handler paints the placeholder and stores the action
 * rectangle, which the mouse handlers later read for hit testing and cursor changes. Node buttons
 * and sort arrows are scaled by a DPI factor that is computed once from the control's Graphics.
 * Window messages can be intercepted through the OnWndMessage event before the base control sees
 * them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Handler;
using Melnotro.Controls.Interfaces;

namespace Melnotro.Controls.Tree
{
    [ToolboxItem(true)]
    public class ExTreeList : TreeList, IMelnotroCustomControl
    {
        #region Nested Type: TreeListHandlerCustom

        /// <summary>
        /// Input handler installed through the CreateHandler override, so the tree routes its state
        /// handling through this class.
        /// </summary>
        public class TreeListHandlerCustom : TreeListHandler
        {
            public TreeListHandlerCustom(TreeList treeList) : base(treeList) {}

            /// <summary>
            /// Each time the handler creates a control state, the anchor node kept in StateData is
            /// set to null first, so the new state starts without the anchor left by the previous
            /// one.
            /// </summary>
            protected override TreeListControlState CreateState(TreeListState state)
            {
                StateData.AnchorNode = null;
                return base.CreateState(state);
            }
        }

        #endregion

        #region OnWndMessageDelegate delegate

        /// <summary>
        /// Returning true marks the message as handled, and WndProc then skips the base processing;
        /// m is passed by ref, so a handler can also change the message.
        /// </summary>
        public delegate bool OnWndMessageDelegate(ref Message m);

        #endregion

        /// <summary>
        /// Vertical gap in pixels between the placeholder text and the action line; node button
        /// drawing also subtracts it from the button size when the DPI scale is above 1.5.
        /// </summary>
        private const int EmptyTextPadding = 6;
        /// <summary>
        /// Node button edge length at 96 DPI, multiplied by the DPI scale when drawn.
        /// </summary>
        private const int DefaultNodeButtonSize = 9;

        private Brush emptyBrush;
        private string emptyText = string.Empty;
        private Color emptyColor = Color.White;

        private Brush emptyTextBrush;
        private Color emptyTextColor = Color.FromArgb(0x60, 0x60, 0x60);
        private Brush blueBrush;
        private Brush nodeButtonBrush;
        private Brush nodeButtonSignBrush;
        private Pen nodeButtonPen;
        private Pen nodeButtonSignPen;
        private Pen penWhite;
        private Pen penGray;
        private Font emptyActionFont;
        private Font emptyTextFont;
        private StringFormat centeredText;
        private string emptyActionText = string.Empty;
        /// <summary>
        /// Both rectangles are written during painting and read by the mouse handlers;
        /// emptyActionRect is in client coordinates and keeps its last painted value until the next
        /// empty-tree paint.
        /// </summary>
        private Rectangle emptyTextRect;
        private Rectangle emptyActionRect;
        private bool drawSingleBorder = true;
        private IContainer components;

        #region Events

        public event OnWndMessageDelegate OnWndMessage;

        #endregion

        public ExTreeList()
        {
            // Both fonts hold the Font object current at construction; assigning a new Font to the
            // control later does not change them.
            emptyActionFont = Font;
            emptyTextFont = Font;
            emptyBrush = new SolidBrush(emptyColor);
            emptyTextBrush = new SolidBrush(emptyTextColor);
            blueBrush = new SolidBrush(Color.Blue);
            nodeButtonBrush = new SolidBrush(Color.FromArgb(0x6D, 0x6D, 0x6D));
            nodeButtonSignBrush = new SolidBrush(Color.Black);
            nodeButtonPen = new Pen(nodeButtonBrush, 1f);
            nodeButtonSignPen = new Pen(nodeButtonSignBrush);
            penWhite = new Pen(Color.White);
            penGray = new Pen(Color.FromArgb(0xA0, 0xA0, 0xA0));
            centeredText = new StringFormat
                           {
                               Alignment = StringAlignment.Center,
                               FormatFlags =
                                   StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit |
                                   StringFormatFlags.NoClip
                           };
            // Click carries no coordinates, so OnMouseClick reads the screen position from
            // Cursor.Position instead.
            Click += OnMouseClick;
            MouseMove += OnMouseMove;
            // The brushes, pens and StringFormat are released from the Disposed event rather than
            // from the Dispose override.
            Disposed += ExTreeList_Disposed;
            // Custom drawing is on by default; callers opt out with DisableCustomDraw.
            EnableCustomDraw();
        }

        private void ExTreeList_CustomDrawNodeIndicator(object sender, CustomDrawNodeIndicatorEventArgs e)
        {
            // DO Nothing
            e.Handled = true;
        }

        /// <summary>
        /// Fonts are not disposed here; by default they reference the control's own Font.
        /// </summary>
        private void ExTreeList_Disposed(object sender, EventArgs e)
        {
            emptyBrush.Dispose();
            emptyTextBrush.Dispose();
            blueBrush.Dispose();
            nodeButtonBrush.Dispose();
            nodeButtonSignBrush.Dispose();
            nodeButtonPen.Dispose();
            nodeButtonSignPen.Dispose();
            centeredText.Dispose();
            penWhite.Dispose();
            penGray.Dispose();
        }

        /// <summary>
        /// At scale 1.0 with a 1px pen, the button is 9 - 1 = 8 pixels square and centered in
        /// e.Bounds, for example at X + 4 in 16-pixel-wide bounds. Inflate by -2 shrinks it to a
        /// 4x4 inner box. A horizontal line through its middle draws the minus, and a collapsed
        /// node also gets a vertical line, which makes a plus.
        /// </summary>
        private void ExTreeList_DrawNodeButton(object sender, CustomDrawNodeButtonEventArgs e)
        {
            float dpiScaleIndex = GetDpiScaleIndex();

            float nodeButtonSize = dpiScaleIndex * DefaultNodeButtonSize;
            float nodeButtonHeight = dpiScaleIndex * DefaultNodeButtonSize;

            float nodeButtonPenWidth = dpiScaleIndex > 1.5 ? EmptyTextPadding : nodeButtonPen.Width;

            var width = (int)(nodeButtonSize - nodeButtonPenWidth);
            var height = (int)(nodeButtonHeight - nodeButtonPenWidth);

            Rectangle nodeRect = new Rectangle(e.Bounds.X + (e.Bounds.Width - width) / 2,
                                               e.Bounds.Y + (e.Bounds.Height - height) / 2, width,
                                               height);
            e.Graphics.DrawRectangle(nodeButtonPen, nodeRect);
            nodeRect = Rectangle.Inflate(nodeRect, (int) -nodeButtonPen.Width * 2, (int) -nodeButtonPen.Width * 2);
            var p1 = new Point(nodeRect.X, nodeRect.Y + nodeRect.Height / 2);
            var p2 = new Point(nodeRect.X + nodeRect.Width, p1.Y);
            e.Graphics.DrawLine(nodeButtonSignPen, p1, p2);
            if (!e.Expanded)
            {
                var p3 = new Point(nodeRect.X + nodeRect.Width / 2, nodeRect.Y);
                var p4 = new Point(p3.X, nodeRect.Y + nodeRect.Height);
                e.Graphics.DrawLine(nodeButtonSignPen, p3, p4);
            }
            e.Handled = true;
        }

        private void TreeListCustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
        {
            // Only real column headers are custom-drawn; the default drawing runs first and the
            // arrow is painted over its sort shape area.
            if (e.Column != null)
            {
                e.DefaultDraw();
                DrawArrow(e.Graphics, e.SortShapeRect, e.Column.SortOrder);
                e.Handled = true;
            }
        }

        /// <summary>
        /// GetDpiScaleIndex is called so that the cached field is set; the sizes below read that
        /// field. For an 8x8 r at scale 1.5, height is 12 and width is 11, and x moves 11 pixels
        /// left. The shifted box and r are both filled light gray, painting over what the default
        /// drawing put there. Ascending draws a triangle with its apex at the top center, and
        /// Descending draws one with its apex at the bottom. Any other order leaves only the fill.
        /// </summary>
        private void DrawArrow(Graphics g, Rectangle r, SortOrder sortOrder)
        {
            GetDpiScaleIndex();
            int x = r.X;
            int y = r.Y;
            int height = (int) (r.Height * dpiScaleIndex);
            int width = (int) (r.Width * dpiScaleIndex - 1);

            if (dpiScaleIndex > 1f)
            {
                x -= width;
            }
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(240, 240, 240)))
            {
                if (dpiScaleIndex > 1f)
                {
                    g.FillRectangle(brush, new Rectangle(x, r.Y, width, height));
                }
                g.FillRectangle(brush, r);
            }
            switch (sortOrder)
            {
                case SortOrder.Ascending:
                    g.DrawLine(penWhite, x + width / 2, y, x + width, y + height);
                    g.DrawLine(penWhite, x, y + height, x + width, y + height);
                    g.DrawLine(penGray, x, y + height, x + width / 2, y);
                    break;
                case SortOrder.Descending:
                    g.DrawLine(penWhite, x + width / 2, y + height, x + width, y);
                    g.DrawLine(penGray, x, y, x + width, y);
                    g.DrawLine(penGray, x, y, x + width / 2, y + height);
                    break;
            }
        }

        public void UpdateStyle()
        {
        }

        protected void UpdateColumnStyle(TreeListColumn column)
        {
        }

        private void ColumnsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Only added columns are passed on; removals and refreshes are ignored.
            if (e.Action == CollectionChangeAction.Add && e.Element is TreeListColumn)
            {
                UpdateColumnStyle(e.Element as TreeListColumn);
            }
        }

        /// <summary>
        /// Runs after the base painting. Width and height are reduced by 1 because DrawRectangle
        /// covers one pixel beyond the given size, which keeps the border inside the client area.
        /// </summary>
        private void ExTreeListPaint(object sender, PaintEventArgs e)
        {
            if (drawSingleBorder)
            {
                var rect = new Rectangle(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
                e.Graphics.DrawRectangle(Style.DefaultBorderPen, rect);
            }
        }

        public bool DrawSingleBorder
        {
            // The setter does not invalidate, so a change shows on the next repaint.
            get { return drawSingleBorder; }
            set { drawSingleBorder = value; }
        }

        public string EmptyText
        {
            get { return emptyText; }
            // A null or empty value turns off both the placeholder and the action click.
            set
            {
                emptyText = value;
                Invalidate();
            }
        }

        public Color EmptyColor
        {
            get { return emptyColor; }
            set
            {
                emptyColor = value;
                if (emptyBrush != null)
                {
                    emptyBrush.Dispose();
                }
                emptyBrush = new SolidBrush(value);
                Invalidate();
            }
        }

        public Color EmptyTextColor
        {
            get { return emptyTextColor; }
            set
            {
                emptyTextColor = value;
                if (emptyTextBrush != null)
                {
                    emptyTextBrush.Dispose();
                }
                emptyTextBrush = new SolidBrush(value);
                Invalidate();
            }
        }

        /// <summary>
        /// Invoked by OnMouseClick when a click lands inside the action rectangle; when null, a
        /// click does nothing.
        /// </summary>
        public Action EmptyAction { get; set; }

        public string EmptyActionText
        {
            get { return emptyActionText; }
            set
            {
                emptyActionText = value;
                Invalidate();
            }
        }

        public Font EmptyTextFont
        {
            get { return emptyTextFont; }
            // This setter and the EmptyActionFont setter do not invalidate; the new font is used
            // on the next paint.
            set { emptyTextFont = value; }
        }

        public Font EmptyActionFont
        {
            get { return emptyActionFont; }
            set { emptyActionFont = value; }
        }

        #region Overrides

        protected override void WndProc(ref Message m)
        {
            // Every message reaches the event handlers before the base control. With several
            // subscribers, the delegate call returns only the last subscriber's result.
            if (OnWndMessage != null && OnWndMessage(ref m))
            {
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// The placeholder is drawn only when emptyText is set and the tree has no nodes; otherwise
        /// e.Handled stays false and the default drawing runs. For bounds 200 high and text 13
        /// high, the text row is at y = 93 and spans the control's full Width. The action row is at
        /// (200 - 13) / 2 + 13 + 6 = 112, with x centered on its measured width.
        /// </summary>
        private void DoDrawEmptyArea(object sender, CustomDrawEmptyAreaEventArgs e)
        {
            if (!string.IsNullOrEmpty(emptyText))
            {
                if (AllNodesCount == 0)
                {
                    e.Graphics.FillRectangle(emptyBrush, e.Bounds);
                    SizeF sizeMeasureString = e.Graphics.MeasureString(emptyText, emptyTextFont);
                    emptyTextRect = new Rectangle(0, (int) ((e.Bounds.Height - sizeMeasureString.Height)/2),
                                                                     Width, (int) sizeMeasureString.Height);
                    e.Graphics.DrawString(emptyText, emptyTextFont, emptyTextBrush, emptyTextRect, centeredText);
                    if (!string.IsNullOrEmpty(emptyActionText))
                    {
                        sizeMeasureString = e.Graphics.MeasureString(emptyActionText, emptyActionFont);

                        emptyActionRect = new Rectangle(
                            new Point((int) (e.Bounds.Width - sizeMeasureString.Width)/2,
                                      (int) (e.Bounds.Height - sizeMeasureString.Height)/2 +
                                      emptyTextRect.Height + EmptyTextPadding), sizeMeasureString.ToSize());

                        var emptyActionTextRect = new Rectangle(0, emptyActionRect.Y, Width, emptyActionRect.Height);

                        // The hover test uses the measured action rectangle, not the full-width
                        // rectangle the text is drawn in. The blue color appears only after a
                        // repaint, which OnMouseMove triggers when the cursor changes.
                        var brush = !emptyActionRect.Contains(PointToClient(Cursor.Position))
                                        ? emptyTextBrush
                                        : blueBrush;
                        e.Graphics.DrawString(emptyActionText, emptyActionFont, brush, emptyActionTextRect, centeredText);
                    }
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// The same text and empty-tree checks as in painting keep a rectangle stored by an earlier
        /// paint from being clicked while the placeholder is hidden. The stored client rectangle is
        /// converted to screen coordinates to match Cursor.Position.
        /// </summary>
        private void OnMouseClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(emptyText) && !string.IsNullOrEmpty(EmptyActionText))
            {
                if (AllNodesCount == 0)
                {
                    if (RectangleToScreen(emptyActionRect).Contains(Cursor.Position))
                    {
                        if (EmptyAction != null)
                        {
                            EmptyAction.Invoke();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the hand cursor over the action rectangle and the default cursor everywhere else.
        /// Invalidate runs only when the cursor actually changes, so the action color is repainted
        /// on entering and leaving rather than on every move.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!string.IsNullOrEmpty(emptyText) && !string.IsNullOrEmpty(EmptyActionText))
            {
                if (AllNodesCount == 0)
                {
                    if (emptyActionRect.Contains(e.Location))
                    {
                        if (Cursor != Cursors.Hand)
                        {
                            Cursor = Cursors.Hand;
                            Invalidate();
                        }
                    }
                    else
                    {
                        MakeDefaultCursor();
                    }
                }
                else
                {
                    MakeDefaultCursor();
                }
            }
            else
            {
                MakeDefaultCursor();
            }
        }

        /// <summary>
        /// Also repaints when leaving the action line, so the hover color returns to the normal
        /// text color.
        /// </summary>
        private void MakeDefaultCursor()
        {
            if (Cursor != Cursors.Default)
            {
                Cursor = Cursors.Default;
                Invalidate();
            }
        }

        protected override TreeListHandler CreateHandler()
        {
            return new TreeListHandlerCustom(this);
        }

        #endregion

        #region HighDPI

        /// <summary>
        /// -1 marks the value as not yet computed; the first GetDpiScaleIndex call sets it.
        /// </summary>
        private float dpiScaleIndex = -1;

        /// <summary>
        /// DpiX is divided by 96, the 100% baseline: 96 DPI gives 1.0 and 144 DPI gives 1.5.
        /// </summary>
        private float GetDpiScaleIndex()
        {
            // calculate the dpi index a single time per control
            if (dpiScaleIndex < 0)
            {
                using (var graphics = CreateGraphics())
                    dpiScaleIndex = (graphics.DpiX / 96.0f);
            }
            return dpiScaleIndex;
        }

        #endregion

        /// <summary>
        /// Removes the handlers that EnableCustomDraw adds and resets the cell, header and control
        /// appearances to their defaults.
        /// </summary>
        public void DisableCustomDraw()
        {
            CustomDrawEmptyArea -= DoDrawEmptyArea;
            Paint -= ExTreeListPaint;
            CustomDrawNodeButton -= ExTreeList_DrawNodeButton;
            CustomDrawColumnHeader -= TreeListCustomDrawColumnHeader;
            Columns.CollectionChanged -= ColumnsCollectionChanged;
            foreach (TreeListColumn column in Columns)
            {
                column.AppearanceCell.Reset();
                column.AppearanceHeader.Reset();
            }
            Appearance.Reset();
        }

        /// <summary>
        /// Adds handlers without checking whether they are already attached, so calling it again
        /// while enabled runs each handler twice.
        /// </summary>
        public void EnableCustomDraw()
        {
            CustomDrawEmptyArea += DoDrawEmptyArea;
            Paint += ExTreeListPaint;
            CustomDrawNodeButton += ExTreeList_DrawNodeButton;
            CustomDrawColumnHeader += TreeListCustomDrawColumnHeader;
            Columns.CollectionChanged += ColumnsCollectionChanged;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose; the drawing
            // resources are released separately by ExTreeList_Disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
