/*
 * Builds an AdvancedDataGridView over a DataSet table named by Constants.PlayDataTableName with
 * one Formation column. It then checks the frequency sort and CleanFilterAndSort through the
 * BindingSource's view.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zuby;
using Zuby.ADGV;

namespace MileNor.Tests.Zuby
{
    public class AdvancedDataGridViewTests
    {
        static AdvancedDataGridView Grid(BindingSource binding, params string[] formations)
        {
            var dataSet = new DataSet();
            var table = dataSet.Tables.Add(Constants.PlayDataTableName);
            table.Columns.Add("Formation", typeof(string));
            foreach (var formation in formations)
                table.Rows.Add(formation);
            binding.DataSource = dataSet;
            binding.DataMember = Constants.PlayDataTableName;
            // AutoGenerateColumns is off, so the grid has only the Formation column added below.
            var grid = new AdvancedDataGridView { AutoGenerateColumns = false, FilterAndSortEnabled = true, DataSource = binding };
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Formation", Name = "Formation" });
            return grid;
        }

        [Fact]
        public void ApplyFrequencyData_LetsASavedMostFrequentSortOrderRowsByCount()
        {
            var binding = new BindingSource();
            // The counts are Trips 3, Ace 2 and Empty 1.
            var grid = Grid(binding, "Trips", "Ace", "Empty", "Ace", "Trips", "Trips");

            // As the panels reload: frequency data first, then the saved sort goes back on (on the
            // view itself: Mono's BindingSource.Sort takes no bracketed names).
            grid.ApplyFrequencyData();
            var view = (DataView)binding.List;
            view.Sort = string.Format(Constants.MostFrequentSortFormat, "Formation");

            var rows = view.Cast<DataRowView>().ToList();
            Assert.Equal(new[] { "Trips", "Trips", "Trips", "Ace", "Ace", "Empty" }, rows.Select(r => (string)r["Formation"]));
            // ApplyFrequencyData is expected to add a count.Formation column holding how often
            // each row's value occurs, and the saved sort orders rows by it from highest to
            // lowest.
            Assert.Equal(new[] { 3, 3, 3, 2, 2, 1 }, rows.Select(r => (int)r["count.Formation"]));
        }

        [Fact]
        public void CleanFilterAndSort_ShowsAllRowsInLoadOrder()
        {
            var binding = new BindingSource();
            var grid = Grid(binding, "Trips", "Ace", "Empty");
            binding.Sort = "Formation ASC";
            binding.Filter = "[Formation] <> 'Ace'";

            // The ascending sort alone would give Ace, Empty, Trips, and the filter hides Ace;
            // after cleaning, all three rows are back in the order they were added.
            grid.CleanFilterAndSort();

            Assert.Equal(new[] { "Trips", "Ace", "Empty" }, binding.List.Cast<DataRowView>().Select(r => (string)r["Formation"]));
        }
    }
}
