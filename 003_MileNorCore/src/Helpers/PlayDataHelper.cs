using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using CsvHelper;
using CsvHelper.Configuration;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Reads a play data file into a table of text cells: the first sheet of a workbook, or a CSV
    /// (comma) or text (tab) file. With useHeaderRow the first row names the columns; without it
    /// every row is data and the columns are named Column1, Column2 and so on.
    /// </summary>
    public static class PlayDataHelper
    {
        public static DataTable ExcelToDataTable(string fileName, bool useHeaderRow)
        {
            var rows = new List<string[]>();
            using (var workbook = new XLWorkbook(fileName))
            {
                var range = workbook.Worksheet(1).RangeUsed();
                if (range != null)
                {
                    // Cells are read across the used range, so blank cells inside it stay in place.
                    foreach (var row in range.Rows())
                    {
                        rows.Add(row.Cells().Select(c => c.GetFormattedString()).ToArray());
                    }
                }
            }
            return ToDataTable(rows, useHeaderRow);
        }

        public static DataTable CsvToDataTable(string fileName, bool useHeaderRow)
        {
            var rows = new List<string[]>();
            var delimiter = Path.GetExtension(fileName).ToLowerInvariant() == ".csv" ? "," : "\t";
            var configuration = new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = delimiter, HasHeaderRecord = false };
            using (var reader = new StreamReader(fileName))
            using (var parser = new CsvParser(reader, configuration))
            {
                while (parser.Read())
                {
                    rows.Add(parser.Record);
                }
            }
            return ToDataTable(rows, useHeaderRow);
        }

        private static DataTable ToDataTable(List<string[]> rows, bool useHeaderRow)
        {
            var table = new DataTable();
            var width = rows.Count == 0 ? 0 : rows.Max(r => r.Length);
            for (int i = 0; i < width; i++)
            {
                var header = useHeaderRow && i < rows[0].Length ? rows[0][i] : null;
                // A blank or repeated header falls back to the column's position name.
                table.Columns.Add(string.IsNullOrWhiteSpace(header) || table.Columns.Contains(header) ? "Column" + (i + 1) : header);
            }
            foreach (var row in rows.Skip(useHeaderRow ? 1 : 0))
            {
                table.Rows.Add(row.Cast<object>().ToArray());
            }
            return table;
        }
    }
}
