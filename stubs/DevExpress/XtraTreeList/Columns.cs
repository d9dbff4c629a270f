// Stand-in for DevExpress.XtraTreeList.Columns (DevExpress WinForms is not to be had here): a tree list's
// columns, shown at their VisibleIndex (-1 hides one); a node's values are read by the column's place here.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn : VisibleIndexColumn
    {
        public TreeListColumn()
        {
            AppearanceCell = new AppearanceObject();
            AppearanceHeader = new AppearanceObject();
        }

        public string Caption { get; set; }
        public string CustomizationCaption { get; set; }
        public SortOrder SortOrder { get; set; }
        public AppearanceObject AppearanceCell { get; private set; }
        public AppearanceObject AppearanceHeader { get; private set; }
    }

    public class TreeListColumnCollection : ColumnCollection
    {
        public int Add(TreeListColumn column)
        {
            return List.Add(column);
        }

        public int IndexOf(TreeListColumn column)
        {
            return List.IndexOf(column);
        }
    }
}
