/*
 * Checks ExTreeList and ExTreeListControl painting and behaviour by rendering them to bitmaps,
 * reading private layout fields by reflection and calling protected handlers directly. Tree gives
 * a tree a size, one column and a number of root nodes; Render draws any control; Invoke calls a
 * protected Control method such as OnClick. The tests cover the empty-list text and its action,
 * node buttons, sort arrows, borders, the window-message hook and the control's own scroll bar.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Melnotro.Controls;
using Melnotro.Controls.Tree;
using Xunit;

namespace Tests
{
    public class TreeTests
    {
        /// <summary>
        /// A subclass whose only purpose is to reach the protected WndProc from a test.
        /// </summary>
        private class WndTree : ExTreeList
        {
            public void Send(int msg)
            {
                // Both message parameters are zero, so handlers see only the message number.
                var m = Message.Create(Handle, msg, IntPtr.Zero, IntPtr.Zero);
                WndProc(ref m);
            }
        }

        /// <summary>
        /// Generic so the caller gets back its own subclass, such as WndTree, with the column and
        /// nodes added.
        /// </summary>
        private static T Tree<T>(T tree, int nodes) where T : ExTreeList
        {
            tree.Size = new Size(200, 150);
            tree.Columns.Add(new TreeListColumn { Caption = "Part", VisibleIndex = 0 });
            for (int i = 0; i < nodes; i++)
                tree.AppendNode(new object[] { "part " + i }, null);
            return tree;
        }

        private static Bitmap Render(Control control)
        {
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        private static void Invoke(Control control, string method, EventArgs args)
        {
            // Looks the method up on Control itself, so it must be a non-public instance method of
            // Control taking one argument; an unknown name yields null and the Invoke call then
            // throws.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void EmptyTextIsCentredAndItsActionIsBlueUnderTheMouseAndRunsOnClick(bool over)
        {
            // The tree sits on a shown form so that it has a window handle and screen coordinates
            // for PointToScreen and Cursor.Position.
            using (var form = new Form { Size = new Size(300, 250) })
            {
                var tree = Tree(new ExTreeList { EmptyText = "No parts", EmptyActionText = "Add one" }, 0);
                int runs = 0;
                tree.EmptyAction = () => runs++;
                form.Controls.Add(tree);
                form.Show();
                var bitmap = Render(tree);
                var text = (Rectangle)typeof(ExTreeList).GetField("emptyTextRect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree);
                // Collects the x of every pixel darker than 0.7 brightness on the text's middle
                // row.
                var ink = Enumerable.Range(0, tree.Width).Where(x => bitmap.GetPixel(x, text.Y + text.Height / 2).GetBrightness() < 0.7).ToList();
                // For centred text, the first and last inked x sum to the width. On a 200-pixel
                // tree, ink from 60 to 140 gives 0, and up to 4 pixels either way is allowed.
                Assert.InRange(ink.Min() + ink.Max() - tree.Width, -4, 4);

                var action = (Rectangle)typeof(ExTreeList).GetField("emptyActionRect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree);
                var point = over ? new Point(action.X + action.Width / 2, action.Y + action.Height / 2) : new Point(5, 5);
                // Moves the real mouse pointer, either to the centre of the action text or to a
                // corner away from it, before painting again.
                Cursor.Position = tree.PointToScreen(point);
                bitmap = Render(tree);
                Assert.Equal(over, Enumerable.Range(action.X, action.Width).Any(x => bitmap.GetPixel(x, point.Y).ToArgb() == Color.Blue.ToArgb()));
                // The move and the click go straight to the protected handlers, so the hand cursor
                // and the single run of the action depend only on where the point falls.
                Invoke(tree, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
                Assert.Equal(over ? Cursors.Hand : Cursors.Default, tree.Cursor);
                Invoke(tree, "OnClick", EventArgs.Empty);
                Assert.Equal(over ? 1 : 0, runs);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WithNodesRowsAreDrawnWithOwnNodeButtonsShowingPlusOrMinus(bool expanded)
        {
            var tree = Tree(new ExTreeList { EmptyText = "No parts" }, 1);
            var node = tree.Nodes[0];
            tree.AppendNode(new object[] { "child" }, node);
            node.Expanded = expanded;
            var bounds = Rectangle.Empty;
            tree.CustomDrawNodeButton += (sender, e) => bounds = e.Bounds;
            var bitmap = Render(tree);
            // With nodes present, no empty-text area is laid out.
            Assert.Equal(Rectangle.Empty, typeof(ExTreeList).GetField("emptyTextRect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree));
            // An 8 by 8 box centred in the last button bounds the event reported; only the root
            // has a child, so this is the root's button.
            var box = new Point(bounds.X + (bounds.Width - 8) / 2, bounds.Y + (bounds.Height - 8) / 2);
            // The box's left edge, halfway down, is its frame colour; three pixels in is the black
            // horizontal bar.
            Assert.Equal(Color.FromArgb(0x6D, 0x6D, 0x6D).ToArgb(), bitmap.GetPixel(box.X, box.Y + 4).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(box.X + 3, box.Y + 4).ToArgb());
            // One pixel above the middle and one right of the bar's start, the vertical bar is
            // black when collapsed, making a plus. When expanded it is window colour, making a
            // minus.
            Assert.Equal((expanded ? SystemColors.Window : Color.Black).ToArgb(), bitmap.GetPixel(box.X + 4, box.Y + 3).ToArgb());
        }

        [Theory]
        [InlineData(SortOrder.Ascending, 240)]
        [InlineData(SortOrder.Descending, 160)]
        public void SortedHeaderGetsItsArrow(SortOrder order, int topLeft)
        {
            var tree = Tree(new ExTreeList(), 1);
            tree.Columns.Cast<TreeListColumn>().Single().SortOrder = order;
            var shape = Rectangle.Empty;
            // SortShapeRect from the header event locates the arrow; the two pixel checks match
            // the grid's arrow, 240 or 160 by direction.
            tree.CustomDrawColumnHeader += (sender, e) => shape = e.SortShapeRect;
            var bitmap = Render(tree);
            Assert.Equal(Color.FromArgb(240, 240, 240).ToArgb(), bitmap.GetPixel(shape.X + 3, shape.Y + 4).ToArgb());
            Assert.Equal(Color.FromArgb(topLeft, topLeft, topLeft).ToArgb(), bitmap.GetPixel(shape.X + 1, shape.Y).ToArgb());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DrawsItsSingleBorderWhenAsked(bool single)
        {
            var tree = Tree(new ExTreeList { BorderStyle = BorderStyles.NoBorder, DrawSingleBorder = single }, 0);
            // BorderStyle is NoBorder, so a border-colour pixel on the left edge can only come
            // from DrawSingleBorder.
            Assert.Equal(single, Render(tree).GetPixel(0, 100).ToArgb() == Style.DefaultBorderColor.ToArgb());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnWndMessageSeesEachMessageAndCanSwallowIt(bool swallow)
        {
            const int ButtonDown = 0x201;
            var tree = Tree(new WndTree(), 0);
            int seen = 0, downs = 0;
            // The handler counts ButtonDown messages and returns true, swallowing the message,
            // only when swallow is set. ++seen > 0 is always true once reached, so it does not
            // change the result.
            tree.OnWndMessage += (ref Message m) => m.Msg == ButtonDown && ++seen > 0 && swallow;
            tree.MouseDown += (sender, e) => downs++;
            tree.Send(ButtonDown);
            Assert.Equal(1, seen);
            // A swallowed message never reaches normal handling, so MouseDown is not raised.
            Assert.Equal(swallow ? 0 : 1, downs);
        }

        [Fact]
        public void ControlScrollBarShowsWhenRowsDoNotFitAndFollowsTheTree()
        {
            var control = new ExTreeListControl { Size = new Size(300, 200) };
            var tree = control.TreeList;
            control.Columns.Add(new TreeListColumn { Caption = "Part", VisibleIndex = 0 });
            for (int i = 0; i < 30; i++)
                tree.AppendNode(new object[] { i }, null);
            // Rendering lays the tree out so that its visible row count and the bar are brought up
            // to date.
            Render(tree);
            var bar = control.Controls.OfType<DevExpress.XtraEditors.VScrollBar>().Single();
            // The tree's own scroll bar stays hidden; the control's DevExpress bar is shown
            // instead.
            Assert.False(tree.Controls.OfType<ScrollBar>().Single().Visible);
            Assert.True(bar.Visible);
            // Maximum is the last node index, 29 for 30 nodes, and a page equals the number of
            // visible rows.
            Assert.Equal(29, bar.Maximum);
            Assert.Equal(tree.ViewInfo.VisibleRowCount, bar.LargeChange);
            // The tree narrows by the bar's width plus one pixel to make room for it.
            Assert.Equal(300 - bar.Width - 1, tree.Width);

            // OnScroll is protected, so it is called by reflection to act as a thumb drag to 7.
            typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(bar, new object[] { new ScrollEventArgs(ScrollEventType.ThumbPosition, 7) });
            Assert.Equal(7, tree.TopVisibleNodeIndex);
            // Syncing runs both ways: moving the tree's top row moves the bar.
            tree.TopVisibleNodeIndex = 12;
            Assert.Equal(12, bar.Value);
            for (int i = 30; i < 60; i++)
                tree.AppendNode(new object[] { i }, null);
            tree.TopVisibleNodeIndex = 40;
            // After 30 more nodes, the maximum follows to 59 and the value to 40.
            Assert.Equal((40, 59), (bar.Value, bar.Maximum));

            // With a single node left, all rows fit, so the bar hides and the tree takes the full
            // 300 pixels again.
            control.ClearNodes();
            tree.AppendNode(new object[] { 1 }, null);
            Render(tree);
            Assert.False(bar.Visible);
            Assert.Equal(300, tree.Width);
        }

        [Fact]
        public void ControlBordersFollowCustomDrawAndApplySkinSwitchesThemOff()
        {
            var control = new ExTreeListControl { Size = new Size(300, 200) };
            // Renders the control and its inner tree and checks that both show the border colour
            // on their left edge at (0, 100).
            Func<bool> borders = () => new[] { control, (Control)control.TreeList }
                .All(c => Render(c).GetPixel(0, 100).ToArgb() == Style.DefaultBorderColor.ToArgb());
            Assert.True(borders());
            control.DisableCustomDraw();
            Assert.False(borders());
            control.EnableCustomDraw();
            Assert.True(borders());
            // ApplySkin turns the custom borders off just as DisableCustomDraw does.
            Style.ApplySkin(control);
            Assert.False(borders());
        }
    }
}
