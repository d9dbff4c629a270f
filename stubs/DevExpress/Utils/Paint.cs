// Stand-in for DevExpress.Utils.Paint (DevExpress WinForms is not to be had here): the code only names the
// namespace, so it holds one empty type.
namespace DevExpress.Utils.Paint
{
    public class XPaint
    {
    }
}
