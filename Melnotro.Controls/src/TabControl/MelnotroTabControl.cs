/*
 * Defines the "Melnotro" tab paint style: a Windows XP tab view whose page client area is four
 * pixels larger on each side. The registrator maps that name to this view info.
 */
#region

using System.Drawing;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Registrator;
using DevExpress.XtraTab.ViewInfo;

#endregion

namespace Melnotro.Controls.TabControl
{
    public class MelnotroTabControlRegistrator : WindowsXPViewInfoRegistrator
    {
        public override string ViewName
        {
            get { return "Melnotro"; }
        }

        public override BaseTabControlViewInfo CreateViewInfo(IXtraTab tabControl)
        {
            return new MelnotroTabViewInfo(tabControl);
        }
    }

    public class MelnotroTabViewInfo : WindowsXPTabControlViewInfo
    {
        public MelnotroTabViewInfo(IXtraTab tabControl) : base(tabControl)
        {
        }

        protected override Rectangle CalcPageClientBounds()
        {
            Rectangle rect = base.CalcPageClientBounds();
            // For base bounds (10,30,200,100), the result is (6,26,208,108).
            return new Rectangle(rect.X - 4, rect.Y - 4, rect.Width + 8, rect.Height + 8);
        }
    }

}
