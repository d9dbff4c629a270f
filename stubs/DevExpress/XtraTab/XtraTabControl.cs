// Stand-in for DevExpress.XtraTab (DevExpress WinForms is not to be had here): a tab control with a strip
// of page headers whose pages go where the view info of its registered paint style puts them.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.Registrator;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public interface IXtraTab
    {
        Rectangle ClientRectangle { get; }
        Font Font { get; }
    }

    public class XtraTabPage : Panel
    {
    }

    public class XtraTabPageCollection : Collection<XtraTabPage>
    {
        private readonly XtraTabControl owner;

        internal XtraTabPageCollection(XtraTabControl owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Only insertion is handled, so removing or clearing pages leaves them among the control's
        /// Controls; in DevExpress, taking a page out of TabPages also takes it off the tab
        /// control.
        /// </summary>
        protected override void InsertItem(int index, XtraTabPage item)
        {
            base.InsertItem(index, item);
            owner.Controls.Add(item);
            owner.LayoutPages();
        }
    }

    public class XtraTabControl : Control, IXtraTab, ISupportLookAndFeel
    {
        private string paintStyleName = "Default";
        private BorderStyles borderStyle = BorderStyles.Default;
        private BaseTabControlViewInfo viewInfo;
        private XtraTabPage selectedTabPage;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            Appearance = new AppearanceObject();
            AppearancePage = new AppearanceObject();
            LookAndFeel = new UserLookAndFeel();
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Size = new Size(300, 200);
        }

        public XtraTabPageCollection TabPages { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public AppearanceObject AppearancePage { get; private set; }
        public UserLookAndFeel LookAndFeel { get; private set; }

        public string PaintStyleName
        {
            get { return paintStyleName; }
            set { paintStyleName = value; viewInfo = null; LayoutPages(); }
        }

        public BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; Invalidate(); }
        }

        /// <summary>
        /// Setting it raises no SelectedPageChanging or SelectedPageChanged event, which DevExpress
        /// raises whenever the selected page changes.
        /// </summary>
        public XtraTabPage SelectedTabPage
        {
            get { return selectedTabPage ?? TabPages.FirstOrDefault(); }
            set { selectedTabPage = value; LayoutPages(); }
        }

        /// <summary>
        /// The view info of the registrator that PaintStyleName names (or of the first one registered).
        /// </summary>
        public BaseTabControlViewInfo ViewInfo
        {
            get { return viewInfo ?? (viewInfo = PaintStyleCollection.DefaultPaintStyles[paintStyleName].CreateViewInfo(this)); }
        }

        internal void LayoutPages()
        {
            foreach (var page in TabPages)
            {
                page.Bounds = ViewInfo.PageClientBounds;
                page.Visible = page == SelectedTabPage;
            }
            Invalidate();
        }

        private Rectangle HeaderBounds(int index)
        {
            var x = 0;
            for (var i = 0; ; i++)
            {
                var width = TextRenderer.MeasureText(TabPages[i].Text, Font).Width + 16;
                if (i == index)
                {
                    return new Rectangle(x, 0, width, ViewInfo.HeaderHeight);
                }
                x += width;
            }
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutPages();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            for (var i = 0; i < TabPages.Count; i++)
            {
                if (HeaderBounds(i).Contains(e.Location))
                {
                    SelectedTabPage = TabPages[i];
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(Appearance.GetBorderColor(SystemColors.ControlDark)))
            {
                var body = ViewInfo.PageBounds;
                if (borderStyle != BorderStyles.NoBorder)
                {
                    e.Graphics.DrawRectangle(pen, body.X, body.Y, body.Width - 1, body.Height - 1);
                }
                for (var i = 0; i < TabPages.Count; i++)
                {
                    var header = HeaderBounds(i);
                    var active = TabPages[i] == SelectedTabPage;
                    using (var brush = new SolidBrush(active ? AppearancePage.GetBackColor(SystemColors.Window) : Appearance.GetBackColor(BackColor)))
                    {
                        e.Graphics.FillRectangle(brush, header);
                    }
                    e.Graphics.DrawRectangle(pen, header.X, header.Y, header.Width - 1, header.Height - 1);
                    TextRenderer.DrawText(e.Graphics, TabPages[i].Text, Font, header, Appearance.GetForeColor(ForeColor));
                }
            }
        }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>
    /// Lays a tab control out: the header strip along its top, the page area below it.
    /// </summary>
    public abstract class BaseTabControlViewInfo
    {
        protected BaseTabControlViewInfo(IXtraTab tabControl)
        {
            TabControl = tabControl;
        }

        public IXtraTab TabControl { get; private set; }

        public int HeaderHeight
        {
            get { return TabControl.Font.Height + 8; }
        }

        public Rectangle PageBounds
        {
            get
            {
                var r = TabControl.ClientRectangle;
                return new Rectangle(r.X, r.Y + HeaderHeight, r.Width, r.Height - HeaderHeight);
            }
        }

        /// <summary>
        /// Where the pages go.
        /// </summary>
        public Rectangle PageClientBounds
        {
            get { return CalcPageClientBounds(); }
        }

        protected abstract Rectangle CalcPageClientBounds();
    }

    public class WindowsXPTabControlViewInfo : BaseTabControlViewInfo
    {
        public WindowsXPTabControlViewInfo(IXtraTab tabControl) : base(tabControl)
        {
        }

        /// <summary>
        /// The page area less the XP page frame and margin, 4 pixels a side.
        /// </summary>
        protected override Rectangle CalcPageClientBounds()
        {
            return Rectangle.Inflate(PageBounds, -4, -4);
        }
    }
}

namespace DevExpress.XtraTab.Registrator
{
    public abstract class BaseViewInfoRegistrator
    {
        public abstract string ViewName { get; }

        public abstract BaseTabControlViewInfo CreateViewInfo(IXtraTab tabControl);
    }

    public class WindowsXPViewInfoRegistrator : BaseViewInfoRegistrator
    {
        public override string ViewName
        {
            get { return "WindowsXP"; }
        }

        public override BaseTabControlViewInfo CreateViewInfo(IXtraTab tabControl)
        {
            return new WindowsXPTabControlViewInfo(tabControl);
        }
    }

    /// <summary>
    /// The paint styles tab controls can name, each served by its registrator.
    /// </summary>
    public class PaintStyleCollection : Collection<BaseViewInfoRegistrator>
    {
        /// <summary>
        /// Only the WindowsXP style is registered in this stub, so every PaintStyleName, "Default"
        /// included, gets the WindowsXP view info; DevExpress registers several paint styles by
        /// name.
        /// </summary>
        public static readonly PaintStyleCollection DefaultPaintStyles = new PaintStyleCollection { new WindowsXPViewInfoRegistrator() };

        /// <summary>
        /// The registrator serving the name, or the first one when none does.
        /// </summary>
        public BaseViewInfoRegistrator this[string viewName]
        {
            get { return this.FirstOrDefault(r => r.ViewName == viewName) ?? this[0]; }
        }
    }
}
