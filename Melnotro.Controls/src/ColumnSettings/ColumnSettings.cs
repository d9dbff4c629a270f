/*
 * Shows a column-settings dialog for a grid or tree-list column collection and applies the display
 * order the user picks. Column data travels as ColumnPresenter objects: they are filled from the
 * columns, passed to the dialog with Set_State, and read back with Get_State after OK. Their
 * VisibleIndex values are then written to the original columns. The dialog's position and size are
 * read from a registry key before it is shown and written back after OK, under the four constant
 * names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Columns;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Melnotro.Controls.ColumnSettings
{
	/// <summary>
	/// Carries one column's display state to and from the dialog; Column keeps the original column
	/// so results can be written back to it.
	/// </summary>
	public class ColumnPresenter
	{
		public bool Visible { get; set; }
		public string Caption { get; set; }
		public int VisibleIndex { get; set; }
		public object Column { get; set; }
	}

	public static class ColumnSettings
	{
		// CONST for registry
		public const string CTop = "Top";
		public const string CLeft = "Left";
		public const string CHeight = "Height";
		public const string CWidth = "Width";

		/// <summary>
		/// Returns only those of the four values that exist and are not -1. An empty key name gives
		/// an empty dictionary.
		/// </summary>
		private static Dictionary<string, int> GetDefaultsForColumnsSettingsDialog(string regKeyName)
		{
			var resDict = new Dictionary<string, int>();
			if (!string.IsNullOrEmpty(regKeyName))
			{
				var list = new List<string> { CTop, CLeft, CHeight, CWidth };
				foreach (var item in list)
				{
					// Registry.GetValue returns null when the key is absent, and the -1 default
					// when the key exists but the name does not.
					var value = Registry.GetValue(regKeyName, item, -1);
					if (value != null && (int)value != -1)
					{
						resDict.Add(item, (int)value);
					}
				}
			}
			return resDict;
		}

		public static bool CustomSettings(CollectionBase argColumnsCollection, string argRegKeyName)
		{
			// Only grid and tree-list collections are accepted, because the loop below reads only
			// those two column types.
			if (argColumnsCollection == null || !(argColumnsCollection is GridColumnCollection) && !(argColumnsCollection is TreeListColumnCollection))
			{
				throw new Exception("Сolumns Collection is not initialized or has wrong type!");
			}

			var dlg = new DialogColumnSettings();

			var resDict = GetDefaultsForColumnsSettingsDialog(argRegKeyName);
			int top, left, height, width;
			if (resDict != null && resDict.Count > 0)
			{
				// Position is applied only when both Top and Left are stored; otherwise the dialog
				// centres on its parent. Height and Width are applied independently.
				if (resDict.TryGetValue(CTop, out top) && resDict.TryGetValue(CLeft, out left))
				{
					dlg.StartPosition = FormStartPosition.Manual;
					dlg.Top = top;
					dlg.Left = left;
				}
				else dlg.StartPosition = FormStartPosition.CenterParent;

				if (resDict.TryGetValue(CHeight, out height))
				{
					dlg.Height = height;
				}

				if (resDict.TryGetValue(CWidth, out width))
				{
					dlg.Width = width;
				}
			}

			var list = new List<ColumnPresenter>(argColumnsCollection.Capacity);
			foreach (var colObj in argColumnsCollection)
			{
				var column = new ColumnPresenter();
				if (colObj is GridColumn)
				{
					var gridColumn = colObj as GridColumn;
					column.Visible = gridColumn.Visible;
					column.Caption = gridColumn.Caption;
					column.VisibleIndex = gridColumn.VisibleIndex;
					column.Column = gridColumn;
				}
				if (colObj is TreeListColumn)
				{
					var treeListColumn = colObj as TreeListColumn;
					var caption = treeListColumn.Caption;
					// A tree-list column with no caption falls back to its customization caption.
					// If both are empty, the presenter keeps its defaults with a null Column, and
					// the write-back loop skips it.
					if (string.IsNullOrEmpty(caption))
					{
						caption = treeListColumn.CustomizationCaption;
					}
					if (!string.IsNullOrEmpty(caption))
					{
						column.Visible = treeListColumn.Visible;
						column.Caption = caption;
						column.VisibleIndex = treeListColumn.VisibleIndex;
						column.Column = treeListColumn;
					}
				}

				list.Add(column);
			}

			dlg.Set_State(list);

			bool res;
			// res is true only for OK; any other result leaves the columns and the registry
			// unchanged.
			if (res = dlg.ShowDialog() == DialogResult.OK)
			{
				dlg.Get_State(list);
				foreach (var item in list)
				{
					if (item.Column is GridColumn)
					{
						var gridColumn = item.Column as GridColumn;
						// Only VisibleIndex is copied back to the column.
						gridColumn.VisibleIndex = item.VisibleIndex;
					}
					else if (item.Column is TreeListColumn)
					{
						var treeListColumn = item.Column as TreeListColumn;
						treeListColumn.VisibleIndex = item.VisibleIndex;
					}

					// With a key name, the dialog bounds are written to the registry under the same
					// names they are read back with on the next call.
					if (resDict == null)
						resDict = new Dictionary<string, int>();
					// The dictionary is rebuilt from the dialog's final bounds, replacing the
					// values read at the start.
					resDict.Clear();
					resDict.Add(CTop, dlg.Top);
					resDict.Add(CLeft, dlg.Left);
					resDict.Add(CHeight, dlg.Height);
					resDict.Add(CWidth, dlg.Width);

					if (!string.IsNullOrEmpty(argRegKeyName))
						foreach (var kv in resDict)
						{
							Registry.SetValue(argRegKeyName, kv.Key, kv.Value);
						}
				}
			}

			// The dialog is disposed whether or not the user confirmed; res keeps the outcome.
			dlg.Dispose();
			return res;
		}
	}
}
