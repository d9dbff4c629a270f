/*
 * Hosts DevExpress grid views and makes "ExGridView" the default view kind.
 * RegisterAvailableViewsCore adds the registrator for that name next to the built-in ones, and
 * CreateDefaultView then asks CreateView for it by name, so both must use the same name. On every
 * paint, a one-pixel border is drawn around the client area with the shared style pen.
 */
#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;

#endregion

namespace Melnotro.Controls.Grid
{
    [ToolboxItem(true)]
    public class ExGridControl : GridControl
    {
        private IContainer components;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

        public ExGridControl()
        {
            Paint += ExGridControl_Paint;
        }

        protected override BaseView CreateDefaultView()
        {
            return CreateView("ExGridView");
        }

        protected override void RegisterAvailableViewsCore(InfoCollection collection)
        {
            base.RegisterAvailableViewsCore(collection);
            collection.Add(new ExGridViewInfoRegistrator());
        }

        private void ExGridControl_Paint(object sender, PaintEventArgs e)
        {
            // DrawRectangle covers width + 1 by height + 1 pixels, so the size is shrunk by one to
            // keep the right and bottom edges inside the control. For a 200x100 client area, the
            // outline runs from 0 to 199 and from 0 to 99.
            var myRect = new Rectangle(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
            e.Graphics.DrawRectangle(Style.DefaultBorderPen, myRect);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((ISupportInitialize)gridView1).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            gridView1.GridControl = this;
            gridView1.Name = "gridView1";
            MainView = gridView1;
            ViewCollection.AddRange(new BaseView[] { gridView1 });
            ((ISupportInitialize)gridView1).EndInit();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }
    }
}
