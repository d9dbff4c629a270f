/*
 * Supplies the "ExGridView" kind to the grid. The registrator pairs that name with a factory for
 * the view and a factory for its layout info. After the base computes each column header's state,
 * the layout info makes every filter button visible and drawn as filtered. Buttons on columns that
 * really carry a filter are marked hot so they still stand apart. The header's element bounds are
 * then computed again.
 */
#region

using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

#endregion

namespace Melnotro.Controls.Grid
{
    internal class ExGridViewInfo : GridViewInfo
    {
        public ExGridViewInfo(DevExpress.XtraGrid.Views.Grid.GridView view)
            : base(view)
        {
        }

        protected override void CalcColumnInfoState(GridColumnInfoArgs ci)
        {
            base.CalcColumnInfoState(ci);
            // disable transparent state
            foreach (DrawElementInfo info in ci.InnerElements)
            {
                var filterArg = info.ElementInfo as GridFilterButtonInfoArgs;
                if (filterArg == null)
                    continue;

                // The real filter state is read before it is overwritten, because it is the only
                // way to tell a truly filtered column from one that only looks filtered.
                bool wasFiltered = filterArg.Filtered;
                filterArg.Filtered = true;
                info.Visible = true;

                if (wasFiltered)
                    info.ElementInfo.State = ObjectState.Hot;
                // Bounds are recomputed after visibility changes, so the header leaves room for
                // the now-visible button.
                Painter.ElementsPainter.Column.CalcObjectBounds(ci);
            }
        }
    }

    public class ExGridViewInfoRegistrator : GridInfoRegistrator
    {
        public override string ViewName
        {
            get
            {
                return "ExGridView";
            }
        }

        public override BaseView CreateView(GridControl grid)
        {
            return new GridView.ExGridView(grid);
        }

        public override BaseViewInfo CreateViewInfo(BaseView view)
        {
            return new ExGridViewInfo(view as DevExpress.XtraGrid.Views.Grid.GridView);
        }
    }
}
