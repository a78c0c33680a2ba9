using DevExpress.XtraEditors;
using MileNor.Core.Models.Settings;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.PlayEditor.Controls
{
    /// <summary>
    /// The Layout tab of the play data page: one line per play row, with the play's name and its
    /// period (the values of the column set's Period columns), grouped in the order of the column
    /// set's periods. The row of the selected slide is highlighted.
    /// </summary>
    public class PeriodDataGridControl : XtraUserControl
    {
        private readonly DataGridView _grid = new DataGridView();
        private readonly SimpleButton _refresh = new SimpleButton();

        /// <summary>
        /// Table row index of each grid line, to find the selected slide's line.
        /// </summary>
        private List<int> _rowIndexes = new List<int>();

        /// <summary>
        /// Raised by the Refresh button, for the page to hand in the current play data.
        /// </summary>
        public event EventHandler RefreshRequested;

        public PeriodDataGridControl()
        {
            _refresh.Text = "Refresh";
            _refresh.Dock = DockStyle.Top;
            _refresh.Click += (s, e) => RefreshRequested?.Invoke(this, EventArgs.Empty);

            _grid.Dock = DockStyle.Fill;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            _grid.RowHeadersVisible = false;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.AutoGenerateColumns = false;
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PeriodData.Period), HeaderText = "Period", Width = 160 });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PeriodData.Name), HeaderText = "Play", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });

            Controls.Add(_grid);
            Controls.Add(_refresh);
        }

        /// <summary>
        /// Shows the table's rows by period. A row's name is made of its Play columns and its period
        /// of its Period columns joined as the column set joins them ("1 - Run"); periods follow the
        /// column set's option order, unknown ones last.
        /// </summary>
        public void SetPlayData(DataTable table, JALRITECColumnSet columnSet, int selectedIndex)
        {
            var lines = new List<KeyValuePair<int, PeriodData>>();

            if (table != null && columnSet != null)
            {
                var periodColumns = columnSet.PeriodColumnNames.Where(table.Columns.Contains).ToList();
                var playColumns = columnSet.Columns.Where(c => c.LayoutType == "Play" && table.Columns.Contains(c.Name)).Select(c => c.Name).ToList();

                for (var i = 0; i < table.Rows.Count; i++)
                {
                    var row = table.Rows[i];
                    lines.Add(new KeyValuePair<int, PeriodData>(i, new PeriodData
                    {
                        Name = Join(row, playColumns, " "),
                        Period = Join(row, periodColumns, " - ")
                    }));
                }

                var order = columnSet.GetOrderedValues();
                lines = lines
                    .OrderBy(l => { var at = order.FindIndex(o => string.Equals(o.Trim(), l.Value.Period, StringComparison.OrdinalIgnoreCase)); return at < 0 ? int.MaxValue : at; })
                    .ToList();
            }

            _rowIndexes = lines.Select(l => l.Key).ToList();
            _grid.DataSource = lines.Select(l => l.Value).ToList();
            SetSelectedIndex(selectedIndex);
        }

        /// <summary>
        /// Highlights the line of the table row with this (zero-based) index; -1 clears it.
        /// </summary>
        public void SetSelectedIndex(int index)
        {
            _grid.ClearSelection();
            var line = _rowIndexes.IndexOf(index);
            if (line >= 0 && line < _grid.Rows.Count)
            {
                _grid.Rows[line].Selected = true;
                _grid.FirstDisplayedScrollingRowIndex = line;
            }
        }

        private static string Join(DataRow row, IEnumerable<string> columns, string separator)
        {
            return string.Join(separator, columns.Select(c => Convert.ToString(row[c])?.Trim()).Where(v => !string.IsNullOrEmpty(v)));
        }
    }
}
