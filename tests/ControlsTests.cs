/*
 * Checks the Melnotro control and styling code by rendering controls to bitmaps and comparing
 * pixel colours, by calling protected mouse handlers through reflection, and by reading
 * look-and-feel and border properties after the Style calls. The column-settings tests work a
 * dialog that stays open while ColumnSettings.CustomSettings runs. They reach it from an
 * Application.Idle handler, then check the returned bool, the columns' visible indexes and the
 * bounds kept in the registry. xUnit builds a new instance of the class for each test, so each
 * test gets its own registry key, removed again in Dispose. Style.Init changes
 * UserLookAndFeel.Default and SkinManager settings, which are process-wide and stay in effect for
 * tests that run after it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Columns;
using Melnotro.Controls;
using Melnotro.Controls.Button;
using Melnotro.Controls.ColumnSettings;
using Melnotro.Controls.Tree;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class ControlsTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so repeated or parallel runs do not
        /// share a key under the current user's Software branch.
        /// </summary>
        private readonly string subKey = @"Software\MelnotroTests-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Registry.SetValue and GetValue take a full path that starts with the hive name, whereas
        /// subKey alone is relative to Registry.CurrentUser, as Dispose uses it.
        /// </summary>
        private string Key
        {
            get { return @"HKEY_CURRENT_USER\" + subKey; }
        }

        public void Dispose()
        {
            // With throwOnMissingSubKey false this passes quietly for the tests that never write
            // to the key.
            Registry.CurrentUser.DeleteSubKeyTree(subKey, false);
        }

        /// <summary>
        /// DrawToBitmap paints the control without showing it; the bitmap has the control's own
        /// size, so every x and y given to Pixel must lie below Width and Height or GetPixel
        /// throws.
        /// </summary>
        private static Bitmap Render(Control control)
        {
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        /// <summary>
        /// Renders afresh on each call, so the sample reflects any property or mouse change made
        /// since; ToArgb is compared because Color equality also weighs whether a colour is named,
        /// so a named colour would not equal the same value read back from a bitmap.
        /// </summary>
        private static int Pixel(Control control, int x, int y)
        {
            return Render(control).GetPixel(x, y).ToArgb();
        }

        /// <summary>
        /// GetMethod on Control finds the base declaration, and Invoke dispatches it virtually to
        /// the control's override, so the control reacts as to a real event; OnMouseDown gets a
        /// single left click at (5, 5), every other handler EventArgs.Empty.
        /// </summary>
        private static void Mouse(Control control, string handler)
        {
            var args = handler == "OnMouseDown" ? new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) : EventArgs.Empty;
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
        }

        /// <summary>
        /// Counts pixels whose HSL brightness is below 0.5 as a rough measure of dark text; index i
        /// maps to x = i % Width and y = i / Width, so on a bitmap 100 wide i = 250 is the pixel
        /// (50, 2).
        /// </summary>
        private static int Ink(Control control)
        {
            var bitmap = Render(control);
            return Enumerable.Range(0, bitmap.Width * bitmap.Height).Count(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width).GetBrightness() < 0.5);
        }

        [Fact]
        public void HeaderPaintsBoldCaptionOnItsBackColourAboveItsLine()
        {
            var header = new HeaderControl { Text = "Caption", Size = new Size(100, 20) };
            // (98, 2) lies at the right end, clear of the caption text, so it shows the back
            // colour; the bottom row y = 19 is expected to carry the line colour.
            Assert.Equal(Color.FromArgb(240, 242, 245).ToArgb(), Pixel(header, 98, 2));
            Assert.Equal(Color.FromArgb(226, 228, 231).ToArgb(), Pixel(header, 50, 19));
            var bold = new HeaderControl { Text = "Caption", Size = new Size(100, 20), Font = new Font(header.Font, FontStyle.Bold) };
            // Equal ink for a regular and a bold Font means the caption is expected to come out
            // bold whatever the Font's style.
            Assert.True(Ink(header) > 0);
            Assert.Equal(Ink(bold), Ink(header));

            var counting = new CountingHeader();
            using (var form = new Form())
            {
                form.Controls.Add(counting);
                // Showing the form and pumping messages lets the first paints happen before the
                // count is read.
                form.Show();
                Application.DoEvents();
                var paints = counting.Paints;
                counting.Text = "Other";
                // No messages are pumped after the Text change, so this expects the header to
                // repaint at once rather than only invalidate.
                Assert.Equal(paints + 1, counting.Paints);
            }
        }

        private class CountingHeader : HeaderControl
        {
            public int Paints;

            protected override void OnPaint(PaintEventArgs e)
            {
                Paints++;
                base.OnPaint(e);
            }
        }

        [Fact]
        public void ExSimpleButtonGraysItsTextWhileDisabled()
        {
            var button = new ExSimpleButton { ForeColor = Color.Navy };
            // Disabling is expected to force a fixed gray and re-enabling to bring back the colour
            // set before, so the button has to keep Navy aside while disabled.
            button.Enabled = false;
            Assert.Equal(ColorTranslator.FromHtml("#A0A0A0"), button.ForeColor);
            button.Enabled = true;
            Assert.Equal(Color.Navy, button.ForeColor);
        }

        [Fact]
        public void ExSimpleButtonShowsNoHotOrPressedFace()
        {
            var button = new ExSimpleButton();
            // A face pixel sampled at rest is expected to stay the same after the mouse enters and
            // after a press, so neither a hot nor a pressed look is drawn.
            var normal = Pixel(button, 30, 5);
            Mouse(button, "OnMouseEnter");
            Assert.Equal(normal, Pixel(button, 30, 5));
            Mouse(button, "OnMouseDown");
            Assert.Equal(normal, Pixel(button, 30, 5));
        }

        [Fact]
        public void HeaderButtonPaintsActiveColoursOnlyWhileMouseIsOver()
        {
            var button = new ExHeaderSimpleButton { Size = new Size(100, 30) };
            // At rest the centre is F5F5F5 and the top edge D6D6D6; after enter and press the
            // bottom row y = 29 turns CCCCCC, the centre F8F8F8 and the text 444444, and leaving
            // restores the border, checked at the right edge x = 99, and the centre fill.
            Assert.Equal(Color.FromArgb(0xF5, 0xF5, 0xF5).ToArgb(), Pixel(button, 50, 15));
            Assert.Equal(Color.FromArgb(0xD6, 0xD6, 0xD6).ToArgb(), Pixel(button, 50, 0));
            Mouse(button, "OnMouseEnter");
            Mouse(button, "OnMouseDown");
            Assert.Equal(Color.FromArgb(0xCC, 0xCC, 0xCC).ToArgb(), Pixel(button, 50, 29));
            Assert.Equal(Color.FromArgb(0xF8, 0xF8, 0xF8).ToArgb(), Pixel(button, 50, 15));
            Assert.Equal(Color.FromArgb(0x44, 0x44, 0x44), button.Appearance.ForeColor);
            Mouse(button, "OnMouseLeave");
            Assert.Equal(Color.FromArgb(0xD6, 0xD6, 0xD6).ToArgb(), Pixel(button, 99, 15));
            Assert.Equal(Color.FromArgb(0xF5, 0xF5, 0xF5).ToArgb(), Pixel(button, 50, 15));
        }

        [Fact]
        public void InitSetsTheLookAndRegistersTheSkinAssembly()
        {
            // Without a skin name Init is expected to use the XP theme and keep form skins off;
            // with one it switches the default look to that skin and registers Style's assembly
            // with SkinManager.
            Style.Init();
            Assert.True(UserLookAndFeel.Default.UseWindowsXPTheme);
            Assert.False(SkinManager.AllowFormSkins);
            Style.Init("Melnotro Skin");
            Assert.Equal("Melnotro Skin", UserLookAndFeel.Default.SkinName);
            Assert.False(UserLookAndFeel.Default.UseWindowsXPTheme);
            Assert.Contains(typeof(Style).Assembly, SkinManager.Default.RegisteredAssemblies);
        }

        [Fact]
        public void DefaultStyleGoesDownTheWholeTree()
        {
            var tab = new XtraTabControl();
            var button = new SimpleButton();
            var check = new CheckEdit();
            var user = new XtraUserControl { BackColor = Color.Red };
            user.Controls.AddRange(new Control[] { tab, button, check });
            var panel = new Panel();
            panel.Controls.Add(user);
            // Applied to the outer Panel, the style is expected to reach the XtraUserControl and
            // all three children inside it; the tuple compares style, UseDefaultLookAndFeel,
            // UseWindowsXPTheme and SkinName of each in one assertion, and the red back colour is
            // expected back at SystemColors.Control.
            Style.ApplyDefaultStyle(panel);
            foreach (var look in new[] { user.LookAndFeel, tab.LookAndFeel, button.LookAndFeel, check.LookAndFeel })
                Assert.Equal((LookAndFeelStyle.Flat, false, true, ""), (look.Style, look.UseDefaultLookAndFeel, look.UseWindowsXPTheme, look.SkinName));
            Assert.Equal(("Melnotro", BorderStyles.NoBorder), (tab.PaintStyleName, tab.BorderStyle));
            Assert.Equal(DefaultBoolean.False, button.ShowFocusRectangle);
            Assert.False(check.Properties.AllowFocused);
            Assert.Equal(SystemColors.Control, user.BackColor);
        }

        [Fact]
        public void MelnotroTabStyleWidensThePageAreaByFourASide()
        {
            var tab = new XtraTabControl { PaintStyleName = "WindowsXP" };
            var page = new XtraTabPage();
            tab.TabPages.Add(page);
            // Bounds are taken under the WindowsXP paint style; Rectangle.Inflate(plain, 4, 4)
            // moves x and y back by 4 and adds 8 to width and height, so each side is expected to
            // grow by 4 under the Melnotro style.
            var plain = page.Bounds;
            Style.ApplyDefaultStyle(tab);
            Assert.Equal(Rectangle.Inflate(plain, 4, 4), page.Bounds);
        }

        [Fact]
        public void SkinGivesTheSkinLookAndColoursAndStopsCustomDrawing()
        {
            Style.Init("Melnotro Skin");
            var edit = new TextEdit();
            var tab = new XtraTabControl();
            tab.Appearance.BackColor = Color.Red;
            var tree = new ExTreeListControl { Size = new Size(50, 40), BackColor = Color.White };
            var user = new XtraUserControl();
            user.Controls.AddRange(new Control[] { edit, tab, tree });
            // Before ApplySkin the tree's top-left pixel is the custom border colour; afterwards
            // it is expected to differ, so the skin stops that custom border drawing.
            Assert.Equal(Style.DefaultBorderColor.ToArgb(), Pixel(tree, 0, 0));
            Style.ApplySkin(user);
            var look = edit.LookAndFeel;
            Assert.Equal((LookAndFeelStyle.Skin, false, false, "Melnotro Skin"), (look.Style, look.UseDefaultLookAndFeel, look.UseWindowsXPTheme, look.SkinName));
            // Red was set on the tab's appearance; after ApplySkin UseBackColor is expected off so
            // the skin's colour shows, and editors get Window as normal and Control as read-only
            // back colour.
            Assert.Equal(("Skin", false), (tab.PaintStyleName, tab.Appearance.Options.UseBackColor));
            Assert.Equal(SystemColors.Window, edit.Properties.Appearance.BackColor);
            Assert.Equal(SystemColors.Control, edit.Properties.AppearanceReadOnly.BackColor);
            Assert.Equal(SystemColors.Control, user.BackColor);
            Assert.NotEqual(Style.DefaultBorderColor.ToArgb(), Pixel(tree, 0, 0));
        }

        [Fact]
        public void ApplyToControlsBordersEditorsButNotInsideThem()
        {
            var outer = new TextEdit();
            var inner = new TextEdit();
            outer.Controls.Add(inner);
            var deep = new TextEdit();
            var box = new Panel();
            box.Controls.Add(deep);
            var panel = new Panel();
            panel.Controls.AddRange(new Control[] { outer, box });
            // outer is an editor with an editor inside it and deep sits in a plain Panel; the
            // expected result is that the walk descends through plain containers to deep but not
            // into outer, so inner keeps its Default border.
            Style.ApplyToControls(panel);
            Assert.Equal(BorderStyles.Simple, outer.Properties.BorderStyle);
            Assert.Equal((BorderStyles.Simple, Style.DefaultBorderColor), (deep.Properties.BorderStyle, deep.Properties.Appearance.BorderColor));
            Assert.Equal(BorderStyles.Default, inner.Properties.BorderStyle);
        }

        [Fact]
        public void DrawGrayBorderOutlinesTheClientArea()
        {
            var panel = new Panel { Size = new Size(40, 30), BackColor = Color.White };
            // DrawGrayBorder has the PaintEventHandler signature; the bottom-right pixel (39, 29)
            // is expected in the border colour while the centre stays white.
            panel.Paint += Style.DrawGrayBorder;
            Assert.Equal(Style.DefaultBorderColor.ToArgb(), Pixel(panel, 39, 29));
            Assert.Equal(Color.White.ToArgb(), Pixel(panel, 20, 15));
        }

        private static CollectionBase Columns(bool grid)
        {
            var gridColumns = new GridColumnCollection();
            var treeColumns = new TreeListColumnCollection();
            // Visible indexes 1, -1 and 0 make A second, B hidden and C first; grid columns carry
            // the text in Caption and tree columns in CustomizationCaption, and returning
            // CollectionBase lets each test run for both kinds alike.
            foreach (var (caption, index) in new[] { ("A", 1), ("B", -1), ("C", 0) })
            {
                if (grid)
                    gridColumns.Add(new GridColumn { Caption = caption, VisibleIndex = index });
                else
                    treeColumns.Add(new TreeListColumn { CustomizationCaption = caption, VisibleIndex = index });
            }
            return grid ? gridColumns : (CollectionBase)treeColumns;
        }

        private static string Indexes(CollectionBase columns)
        {
            // The two column types share no type that declares VisibleIndex, so it is read by
            // reflection; output follows collection order, so the starting state reads "1,-1,0".
            return string.Join(",", columns.Cast<object>().Select(c => c.GetType().GetProperty("VisibleIndex").GetValue(c)));
        }

        /// <summary>
        /// Runs CustomSettings, working its dialog with act once the dialog shows.
        /// </summary>
        private bool Customize(CollectionBase columns, Action<DialogColumnSettings, CheckedListBox> act, string key = null)
        {
            // The handler removes itself before calling act, so Idle events that keep coming while
            // act clicks and the dialog closes do not run act again; on Idle events before the
            // dialog opens it just returns and waits.
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<DialogColumnSettings>().FirstOrDefault();
                if (dialog == null)
                    return;
                Application.Idle -= idle;
                act(dialog, dialog.Controls.OfType<CheckedListBox>().Single());
            };
            Application.Idle += idle;
            // null picks this test's key, while an empty string is passed on unchanged for the
            // case with no key.
            return ColumnSettings.CustomSettings(columns, key ?? Key);
        }

        private static void Click(Form dialog, string text)
        {
            // Written in full because Melnotro.Controls.Button is also in scope as a namespace;
            // Single throws when no button, or more than one, carries exactly that text.
            dialog.Controls.OfType<System.Windows.Forms.Button>().Single(b => b.Text == text).PerformClick();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ColumnSettingsOkAppliesOrderAndStoresBounds(bool grid)
        {
            // Stored bounds Top 100, Left 120, Height 300 and Width 350 are expected to open the
            // dialog at Rectangle(120, 100, 350, 300), x taken from Left and y from Top.
            foreach (var (name, value) in new[] { ("Top", 100), ("Left", 120), ("Height", 300), ("Width", 350) })
                Registry.SetValue(Key, name, value);
            var columns = Columns(grid);
            var opened = Rectangle.Empty;
            var captions = "";
            Assert.True(Customize(columns, (dialog, list) =>
            {
                opened = dialog.Bounds;
                // The list is expected to hold visible columns by index and then hidden ones: C
                // (0), A (1), B (-1).
                captions = string.Join(",", list.Items.Cast<ColumnPresenter>().Select(p => p.Caption));
                // Unchecking C, checking B and moving B up gives the list C, B, A with B and A
                // checked; OK then numbers the checked items in list order, B 0 and A 1, and hides
                // C, which in collection order A, B, C reads "1,0,-1".
                list.SetItemChecked(0, false);
                list.SetItemChecked(2, true);
                list.SelectedIndex = 2;
                Click(dialog, "Up");
                // New bounds 130, 110, 360, 310 are expected back in the registry as Top 110, Left
                // 130, Height 310, Width 360.
                dialog.SetBounds(130, 110, 360, 310);
                Click(dialog, "OK");
            }));
            Assert.Equal((new Rectangle(120, 100, 350, 300), "C,A,B"), (opened, captions));
            Assert.Equal("1,0,-1", Indexes(columns));
            Assert.Equal(new object[] { 110, 130, 310, 360 }, new[] { "Top", "Left", "Height", "Width" }.Select(n => Registry.GetValue(Key, n, null)));

            // Without a key the bounds are neither read nor stored, and OK still applies the order.
            Assert.True(Customize(columns, (dialog, list) =>
            {
                // The list now opens as B, A, C; moving A up gives A, B, C with C still unchecked,
                // so A becomes 0, B 1 and C stays -1.
                list.SelectedIndex = 1;
                Click(dialog, "Up");
                Click(dialog, "OK");
            }, string.Empty));
            Assert.Equal("0,1,-1", Indexes(columns));
        }

        [Fact]
        public void ColumnSettingsCancelChangesNothingAndOtherCollectionsThrow()
        {
            // Only Left is stored, so the dialog is expected to ignore the partial bounds and
            // centre on its parent.
            Registry.SetValue(Key, "Left", 120);
            var columns = Columns(true);
            var start = FormStartPosition.Manual;
            Assert.False(Customize(columns, (dialog, list) =>
            {
                start = dialog.StartPosition;
                list.SetItemChecked(0, false);
                Click(dialog, "Cancel");
            }));
            Assert.Equal(FormStartPosition.CenterParent, start);
            // Cancel returns false and leaves the indexes as they started even though an item was
            // unchecked, and no bounds are written, as the absent Top value shows.
            Assert.Equal("1,-1,0", Indexes(columns));
            Assert.Null(Registry.GetValue(Key, "Top", null));
            // A RepositoryItemCollection holds neither grid nor tree columns; Assert.Throws
            // matches the exact type, so a subclass of Exception would fail this check.
            Assert.Throws<Exception>(() => ColumnSettings.CustomSettings(new RepositoryItemCollection(), Key));
        }
    }
}
