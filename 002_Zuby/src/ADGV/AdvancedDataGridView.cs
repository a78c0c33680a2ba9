using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zuby.Properties;

namespace Zuby.ADGV
{
	/// <summary>
	/// A DataGridView whose column headers carry a glyph that opens a sort and filter menu. Sorts and
	/// filters go to the BindingSource the grid is bound to, so they apply to the bound DataTable's view.
	/// </summary>
	public class AdvancedDataGridView : DataGridView
	{
		private const int GlyphWidth = 20;

		/// <summary>
		/// Checked values per filtered column (by data property name); a column missing here is not filtered.
		/// </summary>
		private readonly Dictionary<string, HashSet<string>> _filters = new Dictionary<string, HashSet<string>>();

		/// <summary>
		/// When false the headers show no glyph and open no menu.
		/// </summary>
		public bool FilterAndSortEnabled { get; set; }

		private BindingSource Binding => DataSource as BindingSource;

		private DataTable Table => Binding?.DataSource is DataSet dataSet
			? dataSet.Tables[Constants.PlayDataTableName]
			: Binding?.DataSource as DataTable;

		/// <summary>
		/// Removes every filter and sort.
		/// </summary>
		public void CleanFilterAndSort()
		{
			_filters.Clear();
			if (Binding != null)
			{
				Binding.Filter = string.Empty;
				Binding.Sort = string.Empty;
			}
			InvalidateHeaders();
		}

		/// <summary>
		/// Fills a "count.{column}" column for each bound column, holding how many rows share the row's
		/// value, so the most and least frequent sorts can order by it.
		/// </summary>
		public void ApplyFrequencyData()
		{
			var table = Table;
			if (table == null)
				return;
			foreach (var name in Columns.Cast<DataGridViewColumn>().Select(c => c.DataPropertyName).Where(table.Columns.Contains).ToList())
			{
				var countName = string.Format(Constants.CountColumnFormat, name);
				var countColumn = table.Columns[countName] ?? table.Columns.Add(countName, typeof(int));
				var counts = table.Rows.Cast<DataRow>().GroupBy(r => Convert.ToString(r[name])).ToDictionary(g => g.Key, g => g.Count());
				foreach (DataRow row in table.Rows)
					row[countColumn] = counts[Convert.ToString(row[name])];
			}
		}

		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnColumnHeaderMouseClick(e);
			if (!FilterAndSortEnabled || e.Button != MouseButtons.Left || e.ColumnIndex < 0 || e.X < Columns[e.ColumnIndex].Width - GlyphWidth)
				return;
			var bounds = GetCellDisplayRectangle(e.ColumnIndex, -1, false);
			HeaderMenu(Columns[e.ColumnIndex]).Show(this, new Point(bounds.Right - GlyphWidth, bounds.Bottom));
		}

		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			base.OnCellPainting(e);
			if (e.Handled || !FilterAndSortEnabled || e.RowIndex != -1 || e.ColumnIndex < 0)
				return;
			e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
			var glyph = HeaderGlyph(Columns[e.ColumnIndex].DataPropertyName);
			e.Graphics.DrawImage(glyph, e.CellBounds.Right - GlyphWidth + (GlyphWidth - glyph.Width) / 2, e.CellBounds.Top + (e.CellBounds.Height - glyph.Height) / 2);
			e.Handled = true;
		}

		/// <summary>
		/// Builds the header menu of a column: the four sorts, the clearing items and one checked item per value.
		/// </summary>
		private ContextMenuStrip HeaderMenu(DataGridViewColumn column)
		{
			var name = column.DataPropertyName;
			SyncFilters();
			var type = Table?.Columns[name]?.DataType ?? typeof(string);
			bool isBool = type == typeof(bool);
			bool isNumber = type.IsPrimitive && !isBool || type == typeof(decimal);
			var menu = new ContextMenuStrip();
			menu.Items.Add(SortItem("SortAscending", "Sort ascending", isBool ? Resources.MenuStrip_OrderASCbool : isNumber ? Resources.MenuStrip_OrderASCnum : Resources.MenuStrip_OrderASCtxt, Constants.AscendingSortFormat, name));
			menu.Items.Add(SortItem("SortDescending", "Sort descending", isBool ? Resources.MenuStrip_OrderDESCbool : isNumber ? Resources.MenuStrip_OrderDESCnum : Resources.MenuStrip_OrderDESCtxt, Constants.DescendingSortFormat, name));
			menu.Items.Add(SortItem("MostFrequent", "Most frequent first", Resources.MenuStrip_OrderMF, Constants.MostFrequentSortFormat, name));
			menu.Items.Add(SortItem("LeastFrequent", "Least frequent first", Resources.MenuStrip_OrderLF, Constants.LeastFrequentSortFormat, name));
			menu.Items.Add(new ToolStripMenuItem("Clear sort", null, (s, e) => { Binding.Sort = string.Empty; InvalidateHeaders(); }) { Name = "ClearSort" });
			menu.Items.Add(new ToolStripSeparator());
			menu.Items.Add(new ToolStripMenuItem("Clear filter", null, (s, e) => { _filters.Remove(name); ApplyFilters(); }) { Name = "ClearFilter" });

			var values = Table?.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[name])).Distinct().OrderBy(v => v).ToList() ?? new List<string>();
			_filters.TryGetValue(name, out var checkedValues);
			var valueItems = values.Select(v => new ToolStripMenuItem(v.Length == 0 ? "(Blanks)" : v) { Name = "Value:" + v, Tag = v, CheckOnClick = true, Checked = checkedValues == null || checkedValues.Contains(v) }).ToList();
			foreach (var item in valueItems)
			{
				item.CheckedChanged += (s, e) =>
				{
					var selected = new HashSet<string>(valueItems.Where(i => i.Checked).Select(i => (string)i.Tag));
					if (selected.Count == valueItems.Count)
						_filters.Remove(name);
					else
						_filters[name] = selected;
					ApplyFilters();
				};
				menu.Items.Add(item);
			}
			return menu;
		}

		private ToolStripMenuItem SortItem(string itemName, string text, Image image, string format, string column)
		{
			return new ToolStripMenuItem(text, image, (s, e) =>
			{
				if (format == Constants.MostFrequentSortFormat || format == Constants.LeastFrequentSortFormat)
					ApplyFrequencyData();
				Binding.Sort = string.Format(format, column);
				InvalidateHeaders();
			}) { Name = itemName };
		}

		private string FilterExpression => string.Join(" AND ", _filters.Select(f =>
			$"ISNULL(CONVERT([{f.Key}], 'System.String'), '') IN ({string.Join(", ", f.Value.Select(v => "'" + v.Replace("'", "''") + "'").DefaultIfEmpty("NULL"))})"));

		private void ApplyFilters()
		{
			Binding.Filter = FilterExpression;
			InvalidateHeaders();
		}

		/// <summary>
		/// Forgets the menu's filters when the binding's filter was changed from outside the grid.
		/// </summary>
		private void SyncFilters()
		{
			if ((Binding?.Filter ?? string.Empty) != FilterExpression)
				_filters.Clear();
		}

		private Bitmap HeaderGlyph(string name)
		{
			var sort = Binding?.Sort ?? string.Empty;
			bool filtered = (Binding?.Filter ?? string.Empty).Contains($"[{name}]");
			if (sort == string.Format(Constants.AscendingSortFormat, name) || sort == string.Format(Constants.LeastFrequentSortFormat, name))
				return filtered ? Resources.ColumnHeader_FilteredAndOrderedASC : Resources.ColumnHeader_OrderedASC;
			if (sort == string.Format(Constants.DescendingSortFormat, name) || sort == string.Format(Constants.MostFrequentSortFormat, name))
				return filtered ? Resources.ColumnHeader_FilteredAndOrderedDESC : Resources.ColumnHeader_OrderedDESC;
			return filtered ? Resources.ColumnHeader_Filtered : Resources.ColumnHeader_UnFiltered;
		}

		private void InvalidateHeaders()
		{
			if (IsHandleCreated)
				Invalidate(new Rectangle(0, 0, Width, ColumnHeadersHeight));
		}
	}
}
