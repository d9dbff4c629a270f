using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Melnotro.Controls.ColumnSettings
{
	/// <summary>
	/// Lists the columns' captions in visible order, each checked while visible; the user moves the
	/// selected column up or down and closes with OK or Cancel.
	/// </summary>
	public class DialogColumnSettings : Form
	{
		private readonly CheckedListBox listColumns = new CheckedListBox();

		public DialogColumnSettings()
		{
			Text = "Columns";
			ClientSize = new Size(320, 300);
			MinimumSize = new Size(240, 200);
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			listColumns.SetBounds(8, 8, 216, 284);
			listColumns.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			listColumns.CheckOnClick = true;
			listColumns.DisplayMember = "Caption";
			Controls.Add(listColumns);

			var buttonOk = AddButton("OK", 238, AnchorStyles.Bottom, DialogResult.OK);
			var buttonCancel = AddButton("Cancel", 268, AnchorStyles.Bottom, DialogResult.Cancel);
			AddButton("Up", 8, AnchorStyles.Top, DialogResult.None).Click += (sender, e) => MoveSelected(-1);
			AddButton("Down", 38, AnchorStyles.Top, DialogResult.None).Click += (sender, e) => MoveSelected(1);
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
		}

		private System.Windows.Forms.Button AddButton(string text, int top, AnchorStyles anchor, DialogResult result)
		{
			var button = new System.Windows.Forms.Button { Text = text, DialogResult = result, Anchor = anchor | AnchorStyles.Right };
			button.SetBounds(232, top, 80, 24);
			Controls.Add(button);
			return button;
		}

		private void MoveSelected(int step)
		{
			var index = listColumns.SelectedIndex;
			if (index < 0 || index + step < 0 || index + step >= listColumns.Items.Count)
				return;
			var item = listColumns.Items[index];
			var isChecked = listColumns.GetItemChecked(index);
			listColumns.Items.RemoveAt(index);
			listColumns.Items.Insert(index + step, item);
			listColumns.SetItemChecked(index + step, isChecked);
			listColumns.SelectedIndex = index + step;
		}

		/// <summary>
		/// Lists the visible columns by VisibleIndex, then the hidden ones in their own order.
		/// </summary>
		public void Set_State(List<ColumnPresenter> columns)
		{
			listColumns.Items.Clear();
			foreach (var column in columns.OrderBy(c => c.Visible ? c.VisibleIndex : int.MaxValue))
				listColumns.Items.Add(column, column.Visible);
		}

		/// <summary>
		/// Checked columns are numbered from 0 in the dialog's order and made visible; the others get -1.
		/// </summary>
		public void Get_State(List<ColumnPresenter> columns)
		{
			var items = listColumns.Items.Cast<ColumnPresenter>().ToList();
			var shown = items.Where((column, index) => listColumns.GetItemChecked(index)).ToList();
			foreach (var column in columns)
			{
				column.Visible = shown.Contains(column);
				column.VisibleIndex = shown.IndexOf(column);
			}
		}
	}
}
