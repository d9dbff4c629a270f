/*
 * A header button that draws its own thin rounded border and switches between two fixed colour
 * sets as the pointer enters and leaves. The mouse handlers only choose the target colours. The
 * Paint handler copies those colours into Appearance and draws the border with them, so a change
 * shows on the next repaint. The custom view info reports every button state as Normal, so the
 * base painter draws no hover or pressed look and only the colour sets change.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace Melnotro.Controls.Button
{
	/// <summary>
	/// Кнопка заголовка модуля
	/// </summary>
	public class ExHeaderSimpleButton : SimpleButton
	{
		#region Static

		/// <summary>
		/// Colours used while the pointer is over the button; each has an inactive counterpart
		/// below, and UpdateColors swaps the whole set at once.
		/// </summary>
		private readonly static Color ActiveBorderLineColor = Color.FromArgb(0xCC, 0xCC, 0xCC);
		private readonly static Color ActiveBorderArcColor = Color.FromArgb(0xBA, 0xBA, 0xBA);
		private readonly static Color ActiveBackColor = Color.FromArgb(0xF8, 0xF8, 0xF8);
		private readonly static Color ActiveForeColor = Color.FromArgb(0x44, 0x44, 0x44);

		private readonly static Color InactiveBorderLineColor = Color.FromArgb(0xD6, 0xD6, 0xD6);
		private readonly static Color InactiveBorderArcColor = Color.FromArgb(0xC4, 0xC4, 0xC4);
		private readonly static Color InactiveBackColor = Color.FromArgb(0xF5, 0xF5, 0xF5);
		private readonly static Color InactiveForeColor = Color.FromArgb(0x6F, 0x6F, 0x6F);
		#endregion

		#region Private fields
		private IContainer components;

		/// <summary>
		/// Target colours start with the inactive set; Handle_Paint reads them, so they hold
		/// whatever the last mouse event chose.
		/// </summary>
		private Color targetBorderLineColor = InactiveBorderLineColor;
		private Color targetBorderArcColor = InactiveBorderArcColor;
		private Color targetBackColor = InactiveBackColor;
		private Color targetForeColor = InactiveForeColor;

		#endregion
		public ExHeaderSimpleButton()
		{
			InitializeComponent();

			// With focus disabled, clicking the button does not take focus away from other
			// controls.
			AllowFocus = false;
			ButtonStyle = BorderStyles.Style3D;
			Appearance.BorderColor = Color.Transparent;

			MouseLeave += HandleMouseLeave;
			MouseEnter += HandleMouseEnter;
			Paint += Handle_Paint;

			// Appearance is filled here so it already holds the inactive colours before the first
			// Paint runs.
			UpdateColors(isActiveState: false);
			UpdateAppearance();
		}

		protected override BaseStyleControlViewInfo CreateViewInfo()
		{
			return new ExHeaderSimpleButtonViewInfo(this);
		}

		private void UpdateColors(bool isActiveState)
		{
			if (isActiveState)
			{
				targetBorderLineColor = ActiveBorderLineColor;
				targetBorderArcColor = ActiveBorderArcColor;
				targetBackColor = ActiveBackColor;
				targetForeColor = ActiveForeColor;
			}
			else
			{
				targetBorderLineColor = InactiveBorderLineColor;
				targetBorderArcColor = InactiveBorderArcColor;
				targetBackColor = InactiveBackColor;
				targetForeColor = InactiveForeColor;
			}
		}

		private void UpdateAppearance()
		{
			Appearance.BackColor = targetBackColor;
			// BackColor2 mirrors BackColor so any two-colour fill comes out as one flat colour.
			Appearance.BackColor2 = Appearance.BackColor;
			Appearance.ForeColor = targetForeColor;
		}

		#region

		/// <summary>
		/// Enter and leave only change the target fields; Appearance is updated later, in
		/// Handle_Paint.
		/// </summary>
		private void HandleMouseEnter(object sender, System.EventArgs e)
		{
			UpdateColors(isActiveState: true);
		}

		private void HandleMouseLeave(object sender, System.EventArgs e)
		{
			UpdateColors(isActiveState: false);
		}

		private void Handle_Paint(object sender, PaintEventArgs e)
		{
			UpdateAppearance();
			using (var penLine = new Pen(targetBorderLineColor, 1))
			{
				using (var penArc = new Pen(targetBorderArcColor, 1))
				{
					var g = e.Graphics;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

					// Radius 1 gives each corner a 2x2 arc box, so the border is a one-pixel
					// rectangle with slightly rounded corners around the control's full size.
					DrawRoundRect(g, penLine, penArc, 0, 0, Width, Height, 1);
				}
			}
		}
		#endregion

		/// <summary>
		/// Draws a closed path of four lines and four corner arcs with penLine, then draws the four
		/// arcs again with penArc so the corners take the second colour. Example: width 100, height
		/// 30, pen width 1 and radius 1 give a path from (0,0) to (99,29), with a 2x2 arc at each
		/// corner.
		/// </summary>
		public void DrawRoundRect(Graphics graphics, Pen penLine, Pen penArc,
			float x, float y, float width, float height, float radius)
		{
			// Shrinking by the pen width keeps the right and bottom edges inside the bounds; a
			// 1-pixel line at x = 100 on a 100-wide control would fall outside the client area.
			width -= penLine.Width;
			height -= penLine.Width;

			var gp = new System.Drawing.Drawing2D.GraphicsPath();
			gp.AddLine(x + radius, y, x + width - (radius * 2), y);
			// GDI+ measures angles clockwise from the x-axis, so 270 is the top-right corner, 0
			// bottom-right, 90 bottom-left and 180 top-left, which follows the clockwise order of
			// the lines.
			gp.AddArc(x + width - (radius * 2), y, radius * 2, radius * 2, 270, 90);
			gp.AddLine(x + width, y + radius, x + width, y + height - (radius * 2));
			gp.AddArc(x + width - (radius * 2), y + height - (radius * 2), radius * 2, radius * 2, 0, 90);
			gp.AddLine(x + width - (radius * 2), y + height, x + radius, y + height);
			gp.AddArc(x, y + height - (radius * 2), radius * 2, radius * 2, 90, 90);
			gp.AddLine(x, y + height - (radius * 2), x, y + radius);
			gp.AddArc(x, y, radius * 2, radius * 2, 180, 90);
			gp.CloseFigure();
			graphics.DrawPath(penLine, gp);
			graphics.DrawArc(penArc, x + width - (radius * 2), y, radius * 2, radius * 2, 270, 90);
			graphics.DrawArc(penArc, x + width - (radius * 2), y + height - (radius * 2), radius * 2, radius * 2, 0, 90);
			graphics.DrawArc(penArc, x, y + height - (radius * 2), radius * 2, radius * 2, 90, 90);
			graphics.DrawArc(penArc, x, y, radius * 2, radius * 2, 180, 90);
			gp.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
		}
	}

	internal class ExHeaderSimpleButtonViewInfo : SimpleButtonViewInfo
	{
		public ExHeaderSimpleButtonViewInfo(SimpleButton owner) : base(owner) { }

		protected override ObjectState CalcButtonState(EditorButtonObjectInfoArgs buttonInfo, ObjectState state)
		{
			// Every state, including hover and pressed, reaches the painter as Normal, so the
			// button keeps one base look.
			return ObjectState.Normal;
		}
	}
}
