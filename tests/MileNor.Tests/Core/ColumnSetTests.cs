using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using MileNor.Core.Models.Settings;
using Xunit;

namespace MileNor.Tests.Core
{
    public class ColumnSetTests
    {
        // A play data file whose number column has a blank (spaces only) cell loads with that
        // cell empty, read with the column set made from the same file.
        [Fact]
        public void WhitespaceCellOfANumberColumnLoadsEmpty()
        {
            var csv = Path.Combine(Path.GetTempPath(), "milenor-cs-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(csv, "Play,Yards\nTrips,5\nBlast, \n");
            try
            {
                var columnSet = JALRITECColumnSet.GenerateColumnSetFromFile(csv);
                var table = JALRITECColumnSet.ReadFileToDataTable(csv, columnSet);

                Assert.Equal(5.0, table.Rows[0]["Yards"]);
                Assert.Equal(DBNull.Value, table.Rows[1]["Yards"]);
            }
            finally { File.Delete(csv); }
        }

        // A sheet with a blank header cell between filled ones: each later header keeps its own
        // column's values and type.
        [Fact]
        public void BlankHeaderCellKeepsLaterColumnsInPlace()
        {
            var xlsx = Path.Combine(Path.GetTempPath(), "milenor-cs-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (var book = new XLWorkbook())
            {
                var sheet = book.Worksheets.Add("Plays");
                sheet.Cell(1, 1).Value = "Play";
                sheet.Cell(1, 3).Value = "Yards";
                sheet.Cell(2, 1).Value = "Trips";
                sheet.Cell(2, 2).Value = "note";
                sheet.Cell(2, 3).Value = 5;
                book.SaveAs(xlsx);
            }
            try
            {
                var yards = JALRITECColumnSet.GenerateColumnSetFromFile(xlsx).Columns.Single(c => c.Name == "Yards");
                Assert.Equal(JALRITECColumnSet.JALRITECColumnTypes.Number, yards.ColumnType);
                Assert.Equal(new[] { "5" }, yards.Options.Select(o => o.Value));

                Assert.Equal("5", JALRITECColumnSet.ReadFileToDataTable(xlsx).Rows[0]["Yards"]);
            }
            finally { File.Delete(xlsx); }
        }

        // A column set is edited on a clone: edits of the clone's rules and sort rules do not
        // reach the saved original.
        [Fact]
        public void CloneKeepsRuleEditsApart()
        {
            var original = new JALRITECColumnSet { Name = "Offense" };
            original.Rules.Add(new FolderRule { Id = "r1", Name = "Games", Type = FolderRuleType.Games });
            original.SortRules.Add(new SortRule { Id = "s1", Name = "By down", Columns = new List<SortRuleColumn> { new SortRuleColumn { ColumnName = "DN" } } });

            var clone = original.Clone();
            clone.Rules[0].Name = "Renamed";
            clone.SortRules[0].Columns[0].ColumnName = "DIST";
            clone.Rules.Add(new FolderRule { Id = "r2" });

            Assert.Equal("Games", original.Rules[0].Name);
            Assert.Equal("DN", original.SortRules[0].Columns[0].ColumnName);
            Assert.Single(original.Rules);
        }
    }
}
