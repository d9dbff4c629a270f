using System;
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
	/// Компонент, расширяющий стандартный SimpleButton
	/// </summary>
	public class ExSimpleButton : SimpleButton
	{
		// Костыль, потому что нельзя перерегрузить обраотчик события Enabled.
		// Можно перерегрузить метод OnEnabledChanged, но он вызывается форсированно при конструировании формы
		private Color foreColorBackup;
		#region Properties
		
		/// <summary>
		/// Цвет кнопки, когда она неактивна
		/// </summary>
		protected Color DisabledColor { get; set; }

		/// <summary>
		/// Цвет текста кнопки
		/// </summary>
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set
			{
				//Запоминаем
				base.ForeColor = value;
				// A value equal to DisabledColor is not stored, so setting the gray on disable
				// does not overwrite the color restored on enable.
				if (value != this.DisabledColor)
				{
					foreColorBackup = value;
				}
			}
		}

		#endregion

		#region Overriden

		/// <summary>
		/// On enable the remembered text color is restored; on disable the text turns
		/// DisabledColor.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			if (Enabled)
			{
				ForeColor = foreColorBackup;
			}
			else
			{
				//Серый
				ForeColor = DisabledColor;
			}
		}

		#endregion

		#region Constructors

		public ExSimpleButton()
		{
			InitializeComponent();

			DisabledColor = ColorTranslator.FromHtml("#A0A0A0");
		}

		public ExSimpleButton(IContainer container)
		{
			// The button is added to the given container so the container disposes it along with
			// its other components.
			container.Add(this);

			InitializeComponent();

			DisabledColor = ColorTranslator.FromHtml("#A0A0A0");
		}

		#endregion

		#region Overriden

		protected override BaseStyleControlViewInfo CreateViewInfo()
		{
			return new ExSimpleButtonViewInfo(this);
		}

		#endregion

		#region IDispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#endregion

		#endregion
	}

    /// <summary>
    /// Every state is reported as Normal, so the button looks the same on hover and press.
    /// </summary>
    internal class ExSimpleButtonViewInfo : SimpleButtonViewInfo
    {
		//Конструктор
		public ExSimpleButtonViewInfo(SimpleButton owner) : base(owner) { }

		//Переопределенные методы

		protected override ObjectState CalcButtonState(EditorButtonObjectInfoArgs buttonInfo, ObjectState state)
		{
			//Делает кнопку плоской и блёклой при наведении
			return ObjectState.Normal;
		}
    }
}
