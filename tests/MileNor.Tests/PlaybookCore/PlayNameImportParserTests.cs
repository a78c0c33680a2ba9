/*
 * Checks how PlayNameImportParser.Parse reads a DataTable of spreadsheet cells. When there is a
 * header row, Parse picks the play-name column from it, turns the other header cells into field
 * names and drops rows whose name is blank. When there is no header, it picks a column by how
 * varied its text is. The Letter tests check how a zero-based column index becomes a column
 * letter.
 */
using System.Data;
using MileNor.Playbook.Core.Helpers;
using Xunit;

namespace MileNor.Tests.PlaybookCore
{
    public class PlayNameImportParserTests
    {
        /// <summary>
        /// Builds an untyped sheet with columns c0, c1 and so on, so the parser can only find a
        /// header among the rows. The column count comes from the first row, so at least one row is
        /// needed.
        /// </summary>
        private static DataTable Table(params object[][] rows)
        {
            var table = new DataTable();
            // Each column is typed object so that nulls, ints and strings can sit in the same
            // column.
            for (var i = 0; i < rows[0].Length; i++) table.Columns.Add("c" + i, typeof(object));
            foreach (var row in rows) table.Rows.Add(row);
            return table;
        }

        [Fact]
        public void HeaderRowNamesThePlayColumnAndOtherColumnsBecomeFields()
        {
            var result = PlayNameImportParser.Parse(Table(
                new object[] { null, null, null },
                new object[] { "No.", "Formation", "Play Name" },
                new object[] { 1, "Trips", "Sail  Acey" },
                new object[] { 2, "Deuce", "" },
                new object[] { 3, "Ace", "Wheel" }));

            Assert.True(result.HasHeader);
            // NameColumn is zero-based: "Play Name" is the third cell.
            Assert.Equal(2, result.NameColumn);
            Assert.Equal(2, result.Rows.Count);
            // The double space in the cell collapses to one space in QueryText.
            Assert.Equal("Sail Acey", result.Rows[0].QueryText);
            Assert.Equal("Trips", result.Rows[0].Fields["Formation"]);
            // Ids skip the blank-name row; source rows count the blank row above the table.
            Assert.Equal(new[] { 1, 2 }, new[] { result.Rows[0].Id, result.Rows[1].Id });
            // SourceRow is the one-based table position: "Trips" is at index 2, so 3, and "Ace" is
            // at index 4, so 5.
            Assert.Equal(new[] { 3, 5 }, new[] { result.Rows[0].SourceRow, result.Rows[1].SourceRow });
        }

        [Fact]
        public void WithoutHeaderTheMostVariedTextColumnIsThePlayName()
        {
            var result = PlayNameImportParser.Parse(Table(
                new object[] { "Run", "Power", 1 },
                new object[] { "Run", "Counter", 2 },
                new object[] { "Pass", "Sail", 3 }));

            Assert.False(result.HasHeader);
            // Column 0 has two distinct texts, Run and Pass, column 1 has three, and column 2
            // holds numbers, so column 1 wins.
            Assert.Equal(1, result.NameColumn);
            Assert.Equal(3, result.Rows.Count);
        }

        [Fact]
        public void ColumnLettersFollowExcel()
        {
            Assert.Equal("A", PlayNameImportParser.Letter(0));
            Assert.Equal("Z", PlayNameImportParser.Letter(25));
            // Index 26 is one past Z, so it carries into two letters.
            Assert.Equal("AA", PlayNameImportParser.Letter(26));
        }
    }
}
