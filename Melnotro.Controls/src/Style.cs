/*
 * Static helpers that switch a control tree between two looks: a flat, XP-themed default and a
 * named DevExpress skin. Init picks the global mode. Init(string) stores the skin name that
 * ApplySkin later gives each control and registers the skin assembly, so it must run before
 * ApplySkin. ApplyDefaultStyle and ApplySkin both recurse through a control and every descendant,
 * setting look and feel plus appearance for each type. The static constructor registers the tab
 * paint style that the default look refers to. The shared border color and pen are also used by
 * the grid control and grid view painting.
 */
#region

using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Melnotro.Controls.Interfaces;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.UserSkins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Registrator;

#endregion

namespace Melnotro.Controls
{
    public static class Style
    {
        public static readonly Color DefaultBorderColor = SystemColors.ControlDark;
        /// <summary>
        /// This single pen is shared by every caller that draws borders, so callers must not
        /// dispose it.
        /// </summary>
        public static readonly Pen DefaultBorderPen = new Pen(new SolidBrush(DefaultBorderColor), 1.0f);
        /// <summary>
        /// Set only by Init(string) and read by ApplySkin for each skinned control.
        /// </summary>
        public static string SkinName { get; private set; }

        /// <summary>
        /// Registers the "Melnotro" tab view once, so the PaintStyleName set in ApplyDefaultStyle resolves.
        /// </summary>
        static Style()
        {
            PaintStyleCollection.DefaultPaintStyles.Add(new TabControl.MelnotroTabControlRegistrator());
        }

        public static void Init()
        {
            // Default mode: the global look and feel follows the XP theme and form skinning is
            // turned off.
            UserLookAndFeel.Default.UseWindowsXPTheme = true;
            SkinManager.DisableFormSkins();
        }

        public static void Init(string skinName)
        {
            SkinName = skinName;
            UserLookAndFeel.Default.SkinName = skinName;
            UserLookAndFeel.Default.UseWindowsXPTheme = false;
            // Registers the skins in the assembly that holds MelnotroSkins, so skinName can name
            // one of them.
            SkinManager.Default.RegisterAssembly(typeof(MelnotroSkins).Assembly);
        }

        private static IDictionary GetCustomProperties(object o)
        {
            PropertyInfo propInfo = o.GetType().GetProperty("CustomProperties",
                BindingFlags.NonPublic | BindingFlags.Instance);
            return propInfo.GetValue(o, null) as IDictionary;
        }

        /// <summary>
        /// The type checks are independent ifs, not else-ifs, so a control that matches several
        /// types gets each matching block.
        /// </summary>
        public static void ApplyDefaultStyle(Control control)
        {
            if (control is ISupportLookAndFeel)
            {
                ISupportLookAndFeel c = control as ISupportLookAndFeel;
                c.LookAndFeel.Style = LookAndFeelStyle.Flat;
                c.LookAndFeel.UseDefaultLookAndFeel = false;
                c.LookAndFeel.UseWindowsXPTheme = true;
                c.LookAndFeel.SkinName = "";
            }

            // "Melnotro" refers to the tab view registered by MelnotroTabControlRegistrator.
            if (control is XtraTabControl)
            {
                (control as XtraTabControl).PaintStyleName = "Melnotro";
                (control as XtraTabControl).BorderStyle = BorderStyles.NoBorder;
            }

            if (control is SimpleButton)
            {
                (control as SimpleButton).ShowFocusRectangle = DefaultBoolean.False;
            }

            if (control is DevExpress.XtraEditors.CheckEdit)
            {
                (control as DevExpress.XtraEditors.CheckEdit).Properties.AllowFocused = false;
            }

            if (control is UserControl)
            {
                (control as UserControl).BackColor = SystemColors.Control;
                (control as UserControl).ForeColor = SystemColors.ControlText;
            }

            if (control is GridControl)
            {
                (control as GridControl).SwitchPaintStyle("MixedXP");
                DevExpress.XtraGrid.Views.Grid.GridView view = ((control as GridControl).MainView as DevExpress.XtraGrid.Views.Grid.GridView);
                if (view != null)
                    view.PaintStyleName = "MixedXP";
            }

            // The control collection is enumerated as object here, hence the type test before
            // recursing.
            foreach (var c in control.Controls)
            {
                if (c is Control)
                    ApplyDefaultStyle(c as Control);
            }
        }

        public static void ApplySkin(Control control)
        {
            Skin commonSkin = CommonSkins.GetSkin(UserLookAndFeel.Default);
            Skin editorsSkin = EditorsSkins.GetSkin(UserLookAndFeel.Default);
            GridSkins.GetSkin(UserLookAndFeel.Default);

            // Controls that draw themselves are told to stop, so the skin painter takes over their
            // drawing.
            if (control is IMelnotroCustomControl)
            {
                (control as IMelnotroCustomControl).DisableCustomDraw();
            }
            if (control is ISupportLookAndFeel)
            {
                ISupportLookAndFeel c = control as ISupportLookAndFeel;
                c.LookAndFeel.Style = LookAndFeelStyle.Skin;
                c.LookAndFeel.UseDefaultLookAndFeel = false;
                c.LookAndFeel.UseWindowsXPTheme = false;
                c.LookAndFeel.SkinName = SkinName;
            }

            if (control is UserControl)
            {
                (control as UserControl).BackColor = commonSkin.Colors[CommonColors.Control];
                (control as UserControl).ForeColor = commonSkin.Colors[CommonColors.ControlText];
            }

            // Resetting the tab appearances drops colors set earlier, which would otherwise
            // override the skin.
            if (control is XtraTabControl)
            {
                (control as XtraTabControl).PaintStyleName = "Skin";
                (control as XtraTabControl).Appearance.Reset();
                (control as XtraTabControl).AppearancePage.Reset();
            }

            // Each edit state (normal, disabled, read-only) takes its background from the matching
            // skin color.
            if (control is TextEdit)
            {
                TextEdit te = control as TextEdit;
                // Edit state
                Color editColor = editorsSkin[EditorsSkins.SkinTextBox].Color.BackColor;
                te.Properties.Appearance.BackColor = editColor;
                // Disabled state
                Color disabledColor = commonSkin.Colors[CommonColors.DisabledControl];
                te.Properties.AppearanceDisabled.BackColor = disabledColor;
                // Readonly state
                Color readonlyColor = commonSkin.Colors[CommonColors.ReadOnly];
                te.Properties.AppearanceReadOnly.BackColor = readonlyColor;
            }

            if (control is GridControl)
            {
                DevExpress.XtraGrid.Views.Grid.GridView gridView = ((control as GridControl).MainView as DevExpress.XtraGrid.Views.Grid.GridView);
                if (gridView != null)
                {
                    // Only the background is changed. The row text color set earlier, for example
                    // by ExGridView.UpdateStyle, stays as it was.
                    gridView.Appearance.FocusedRow.BackColor = commonSkin.Colors[CommonColors.Highlight];
                    gridView.Appearance.SelectedRow.BackColor = commonSkin.Colors[CommonColors.Highlight];
                }
            }

            foreach (var c in control.Controls)
            {
                if (c is Control)
                    ApplySkin(c as Control);
            }
        }

        /// <summary>
        /// Recursion stops at editors: a BaseEdit gets a simple border, but its own children are
        /// not visited. Other controls are searched only when they have children.
        /// </summary>
        public static void ApplyToControls(Control controlsOwner)
        {
            foreach (Control ctrl in controlsOwner.Controls)
            {
                if (ctrl is BaseEdit)
                {
                    (ctrl as BaseEdit).Properties.BorderStyle = BorderStyles.Simple;
                    (ctrl as BaseEdit).Properties.Appearance.BorderColor = DefaultBorderColor;
                }
                else if (ctrl.Controls.Count > 0)
                    ApplyToControls(ctrl);
            }
        }

        /// <summary>
        /// Matches the PaintEventHandler signature, so it can be attached to any control's Paint
        /// event. A sender that is not a Control draws nothing. The rectangle is shrunk by one so
        /// the right and bottom edges stay inside the control.
        /// </summary>
        public static void DrawGrayBorder(object sender, PaintEventArgs e)
        {
            if (sender is Control)
            {
                Rectangle rect = (sender as Control).ClientRectangle;
                Rectangle borderRect = new Rectangle(0, 0, rect.Width - 1, rect.Height - 1);
                e.Graphics.DrawRectangle(DefaultBorderPen, borderRect);
            }
        }
    }
}
