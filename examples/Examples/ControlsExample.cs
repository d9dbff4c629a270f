/*
 * Builds one window showing Melnotro's header, buttons, a grid, a tree and tab pages holding an
 * empty tree, then styles it and runs it as the application's message loop. Style.Init is called
 * before any control is created, and Style.ApplyDefaultStyle only once every control sits in the
 * window. The grid's columns button hands the live column collection and a registry path to
 * ColumnSettings.CustomSettings. Run returns 0 only after the window is closed.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Columns;
using Melnotro.Controls;
using Melnotro.Controls.Button;
using Melnotro.Controls.ColumnSettings;
using Melnotro.Controls.Grid;
using Melnotro.Controls.Tree;

namespace Examples
{
    /// <summary>
    /// Shows Melnotro.Controls' controls in one window styled by Style.
    /// </summary>
    public static class ControlsExample
    {
        /// <summary>
        /// Registry path under the current user that goes to ColumnSettings.CustomSettings with the
        /// grid's columns.
        /// </summary>
        private const string ColumnsKey = @"HKEY_CURRENT_USER\Software\Melnotro\Examples\GridColumns";

        public static int Run(string[] args)
        {
            Style.Init();
            var window = new Form { Text = "Melnotro controls", ClientSize = new Size(640, 480) };

            var header = new HeaderControl { Text = "Melnotro controls", Dock = DockStyle.Top };
            var headerButton = new ExHeaderSimpleButton { Text = "Header button", Bounds = new Rectangle(8, 28, 120, 24) };
            var exButton = new ExSimpleButton { Text = "Ex button", Bounds = new Rectangle(136, 28, 120, 24) };
            var toggle = new SimpleButton { Text = "Disable Ex button", Bounds = new Rectangle(264, 28, 140, 24) };
            // The caption tracks the new state: after one click the Ex button is disabled and this
            // button reads "Enable Ex button", and after a second click it reads "Disable Ex
            // button" again.
            toggle.Click += (sender, e) =>
            {
                exButton.Enabled = !exButton.Enabled;
                toggle.Text = (exButton.Enabled ? "Disable" : "Enable") + " Ex button";
            };

            var grid = new ExGridControl { Bounds = new Rectangle(8, 60, 308, 200) };
            // The cast throws InvalidCastException if the main view is not a GridView.
            var gridView = (GridView)grid.MainView;
            foreach (var caption in new[] { "Name", "Size", "Modified" })
            {
                // VisibleIndex takes the count before the add, so Name, Size and Modified show at
                // 0, 1 and 2; only Name is sorted ascending, and only Modified is filtered, on
                // 2024.
                gridView.Columns.Add(new GridColumn { FieldName = caption, Caption = caption, VisibleIndex = gridView.Columns.Count,
                    SortOrder = caption == "Name" ? DevExpress.Data.ColumnSortOrder.Ascending : DevExpress.Data.ColumnSortOrder.None,
                    FilterInfo = caption == "Modified" ? new ColumnFilterInfo(2024) : null });
            }
            // Rows sorted by Name; the filter on Modified keeps the 2024 ones.
            grid.DataSource = new[]
            {
                new { Name = "report.doc", Size = 120, Modified = 2024 }, new { Name = "budget.xls", Size = 48, Modified = 2024 },
                new { Name = "old.txt", Size = 3, Modified = 2019 }, new { Name = "notes.txt", Size = 7, Modified = 2024 },
                new { Name = "logo.png", Size = 96, Modified = 2024 }
            };
            var columns = new SimpleButton { Text = "Grid columns...", Bounds = new Rectangle(412, 28, 120, 24) };
            columns.Click += (sender, e) => ColumnSettings.CustomSettings(gridView.Columns, ColumnsKey);

            var tree = new ExTreeListControl { Bounds = new Rectangle(324, 60, 308, 200) };
            foreach (var caption in new[] { "Folder", "Items" })
            {
                // Folder shows at 0 and Items at 1.
                tree.TreeList.Columns.Add(new TreeListColumn { Caption = caption, VisibleIndex = tree.TreeList.Columns.Count });
            }
            // More rows than fit, so the control's scroll bar shows; every third folder has sub-folders.
            for (int i = 1; i <= 12; i++)
            {
                // The node values fill the columns in order; Items is i * 3, so Folder 12 shows
                // 36.
                var folder = tree.TreeList.AppendNode(new object[] { "Folder " + i, i * 3 }, null);
                // The test i % 3 == 1 is part of the loop condition, so folders 1, 4, 7 and 10
                // each get three sub-folders, and for the rest the body never runs.
                for (int j = 1; i % 3 == 1 && j <= 3; j++)
                    tree.TreeList.AppendNode(new object[] { "Sub-folder " + i + "." + j, j }, folder);
            }

            var tabs = new XtraTabControl { Bounds = new Rectangle(8, 268, 624, 204) };
            foreach (var text in new[] { "First page", "Second page" })
            {
                var page = new XtraTabPage { Text = text };
                page.Controls.Add(new LabelControl { Text = text, Location = new Point(8, 8), Size = new Size(200, 20) });
                tabs.TabPages.Add(page);
            }

            var emptyTree = new ExTreeListControl { Bounds = new Rectangle(216, 8, 300, 150), EmptyText = "No folders yet", EmptyActionText = "Add a folder" };
            emptyTree.TreeList.Columns.Add(new TreeListColumn { Caption = "Folder", VisibleIndex = 0 });
            // The action appends a root "New folder" node to this same tree.
            emptyTree.EmptyAction = () => emptyTree.TreeList.AppendNode(new object[] { "New folder" }, null);
            // Its bounds are relative to the first tab page, which alone holds it.
            tabs.TabPages[0].Controls.Add(emptyTree);

            // emptyTree is not listed; it reaches the window through tabs.
            window.Controls.AddRange(new Control[] { header, headerButton, exButton, toggle, columns, grid, tree, tabs });
            Style.ApplyDefaultStyle(window);
            // Blocks until the window closes.
            Application.Run(window);
            return 0;
        }
    }
}
