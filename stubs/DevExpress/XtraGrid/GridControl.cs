// Stand-in for DevExpress.XtraGrid.GridControl and its view registry (DevExpress WinForms is not to be had
// here): a control that shows its main view's rows for the items of its DataSource.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        private BaseView mainView;
        private object dataSource;

        public GridControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            ViewCollection = new List<BaseView>();
            AvailableViews = new InfoCollection();
            RegisterAvailableViewsCore(AvailableViews);
            MainView = CreateDefaultView();
        }

        /// <summary>
        /// The registrators of the views this grid can make, by their ViewName.
        /// </summary>
        public InfoCollection AvailableViews { get; private set; }

        public List<BaseView> ViewCollection { get; private set; }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (value != null)
                    value.GridControl = this;
                Invalidate();
            }
        }

        /// <summary>
        /// A list of objects, one row each.
        /// </summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Invalidate();
            }
        }

        protected virtual void RegisterAvailableViewsCore(InfoCollection collection)
        {
            collection.Add(new GridInfoRegistrator());
        }

        protected virtual BaseView CreateDefaultView()
        {
            return CreateView("GridView");
        }

        public BaseView CreateView(string viewName)
        {
            return AvailableViews[viewName].CreateView(this);
        }

        public void SwitchPaintStyle(string paintStyleName)
        {
            MainView.PaintStyleName = paintStyleName;
        }

        /// <summary>
        /// The view is drawn first, so Paint handlers draw over it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (MainView != null)
                MainView.Draw(e.Graphics, ClientRectangle);
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (MainView != null)
                MainView.MouseDown(e.Location);
            base.OnMouseDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && MainView != null)
                MainView.Dispose();
            base.Dispose(disposing);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraGrid.Registrator
{
    /// <summary>
    /// Makes the view of one ViewName and that view's view info.
    /// </summary>
    public abstract class BaseInfoRegistrator
    {
        public abstract string ViewName { get; }
        public abstract BaseView CreateView(GridControl grid);
        public abstract BaseViewInfo CreateViewInfo(BaseView view);
    }

    public class GridInfoRegistrator : BaseInfoRegistrator
    {
        public override string ViewName
        {
            get { return "GridView"; }
        }

        public override BaseView CreateView(GridControl grid)
        {
            return new GridView(grid);
        }

        public override BaseViewInfo CreateViewInfo(BaseView view)
        {
            return new GridViewInfo((GridView)view);
        }
    }

    public class InfoCollection : CollectionBase
    {
        public void Add(BaseInfoRegistrator registrator)
        {
            List.Add(registrator);
        }

        /// <summary>
        /// The registrator added last for the name, or null.
        /// </summary>
        public BaseInfoRegistrator this[string viewName]
        {
            get { return InnerList.Cast<BaseInfoRegistrator>().LastOrDefault(r => r.ViewName == viewName); }
        }
    }
}

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>
    /// The grid view's context menu; the code only names the namespace.
    /// </summary>
    public class GridViewMenu
    {
    }
}
