using ClosedXML.Excel;
using MileNor.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace MileNor.Core.Services
{
    /// <summary>
    /// Writes one sheet per table. Sheet names are kept to at most 31 characters, with the
    /// characters in "unsupported" replaced. The captions of each passed DataTable are renamed in
    /// place before writing.
    /// </summary>
    public class ExportDataTableService : IExportDataTableService
    {
        // characters that can't be used in excel sheet names
        private static char[] unsupported = { ':', '\\', '/', '?', '*', '[', ']' };

        /// <summary>
        /// The caller's table is modified by DedupColumns, so duplicate captions stay renamed after
        /// this returns.
        /// </summary>
        void IExportDataTableService.WriteDataTable(string path, string name, DataTable dataTable)
        {
            // make sure we don't have duplicate titles
            DedupColumns(dataTable);

            using (XLWorkbook wb = new XLWorkbook())
            {
                // if the name is null or empty, call it "JALRITEC No Name"
                string sheetname = Clean(name);

                var sheet = wb.Worksheets.Add(sheetname);
                var table = sheet.Cell(1, 1).InsertTable(dataTable);

                // disable styling on JALRITEC exports
                table.Theme = XLTableTheme.None;

                // auto width columns
                sheet.Columns().AdjustToContents();

                // save the excel file
                wb.SaveAs(path);
            }
        }

        void IExportDataTableService.WriteDataTables(string path, IEnumerable<ExportSheet> sheets)
        {
            if (sheets == null) throw new ArgumentNullException(nameof(sheets));

            using (XLWorkbook wb = new XLWorkbook())
            {
                // track used names case-insensitively to avoid duplicates (Excel rejects them)
                var usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                foreach (var item in sheets)
                {
                    // Null entries and entries without a table are skipped silently. If every
                    // entry is skipped, the zero-sheet guard below still produces a workbook.
                    if (item == null || item.Table == null) continue;

                    // make sure we don't have duplicate column titles within this table
                    DedupColumns(item.Table);

                    // null/empty names, invalid chars, and duplicate-of-other-sheets are all handled here:
                    //  - Clean replaces null/empty with "JALRITEC No Name"
                    //  - Clean substitutes any illegal Excel sheet-name chars with '_'
                    //  - UniqueSheetName appends " (2)", " (3)" on case-insensitive collisions,
                    //    truncating the base name as needed so total length stays within 31 chars
                    string sheetName = UniqueSheetName(Clean(item.SheetName), usedNames);
                    // This must be recorded before the next iteration so later sheets with the
                    // same cleaned name get a suffix.
                    usedNames.Add(sheetName);

                    var sheet = wb.Worksheets.Add(sheetName);
                    var table = sheet.Cell(1, 1).InsertTable(item.Table);

                    // disable styling on JALRITEC exports
                    table.Theme = XLTableTheme.None;

                    // auto width columns
                    sheet.Columns().AdjustToContents();
                }

                // guard against zero worksheets (Excel rejects empty workbooks)
                if (wb.Worksheets.Count == 0)
                {
                    // This runs only when no sheet was added, so "Sheet1" cannot collide with a
                    // used name.
                    wb.Worksheets.Add("Sheet1");
                }

                // save the excel file
                wb.SaveAs(path);
            }
        }

        // ---------------------------------------------------------------------
        // Helpers
        // ---------------------------------------------------------------------

        // renames duplicate column captions to "<name> (1)", "<name> (2)" etc.
        private static void DedupColumns(DataTable dataTable)
        {
            var columns = dataTable.Columns.Cast<DataColumn>();

            // Grouping is case-insensitive, and every member of a duplicate group gets numbered,
            // including the first. For example, captions Name, name, Id become "Name (1)", "name
            // (2)", Id.
            var duplicates = columns.GroupBy(x => x.Caption.ToLower())
                .Where(c => c.Count() > 1)
                .ToDictionary(k => k.Key, v => v.Count());

            if (duplicates.Count > 0)
            {
                var found = new Dictionary<string, int>();

                foreach (DataColumn col in dataTable.Columns)
                {
                    string original = col.Caption;
                    string key = col.Caption.ToLower();

                    if (duplicates.ContainsKey(key))
                    {
                        if (!found.ContainsKey(key))
                        {
                            found.Add(key, 0);
                        }

                        // Numbering starts at 1 for each duplicate group, in column order.
                        int cur = found[key] + 1;
                        col.Caption = $"{original} ({cur})";
                        found[key] = cur;
                    }
                }
            }
        }

        // returns a sheet name guaranteed unique within the workbook (case-insensitive),
        // applying " (2)", " (3)"... suffixes with the base name truncated so total length <= 31.
        private static string UniqueSheetName(string cleaned, HashSet<string> usedNames)
        {
            // The first use of a name keeps it unchanged. Suffixes start at " (2)" for the second
            // use.
            if (!usedNames.Contains(cleaned)) return cleaned;

            for (int n = 2; n < int.MaxValue; n++)
            {
                string suffix = $" ({n})";
                // For example, " (2)" is 4 characters, leaving 27 for the base. A 31-character
                // name becomes its first 27 characters plus " (2)". At n = 10 the suffix is 5
                // characters and the base is cut to 26.
                int maxBase = 31 - suffix.Length;
                string baseName = cleaned.Length > maxBase ? cleaned.Substring(0, maxBase) : cleaned;
                string candidate = baseName + suffix;

                if (!usedNames.Contains(candidate)) return candidate;
            }

            return cleaned; // should be unreachable, but fail safe
        }

        // strips characters Excel disallows in sheet names and truncates to 31 chars.
        // null/empty name becomes "JALRITEC No Name".
        private static string Clean(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "JALRITEC No Name";
            }

            StringBuilder sb = new StringBuilder();
            // Truncation happens before substitution. Each character is replaced one-for-one, so
            // the result stays at 31 characters or fewer.
            string namesub = name.Substring(0, Math.Min(name.Length, 31));

            foreach (char c in namesub)
            {
                if (unsupported.Contains(c))
                {
                    sb.Append('_');
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }
    }
}
