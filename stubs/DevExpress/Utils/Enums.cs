// Stand-in for DevExpress enumerations (DevExpress WinForms is not to be had here).
namespace DevExpress.Utils.Drawing
{
    [System.Flags]
    public enum ObjectState
    {
        Normal = 0,
        Hot = 1,
        Pressed = 2,
        Disabled = 4,
        Selected = 8
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        NoBorder,
        Simple,
        Flat,
        HotFlat,
        UltraFlat,
        Style3D,
        Office2003,
        Default
    }
}
