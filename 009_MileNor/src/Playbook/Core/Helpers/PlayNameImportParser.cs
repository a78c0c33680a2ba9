using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using MileNor.Core.Indexing;
using MileNor.Playbook.Core.Models;

namespace MileNor.Playbook.Core.Helpers
{
    /// <summary>
    /// Reads play-name input tables - a whole workbook, or one pasted from Excel.
    ///
    /// Nothing here assumes a column's identity or position: it finds a header row
    /// when there is one, and it treats every other column as play DATA.  Those
    /// columns never vanish - they come through as the play's Fields and are
    /// offered as match terms.
    /// </summary>
    public static class PlayNameImportParser
    {
        /// <summary>How many characters of a sample cell to show in the
        /// play-name-column chooser.</summary>
        private const int ChoiceSampleChars = 30;

        private static readonly Regex Whitespace = new Regex(@"\s+", RegexOptions.Compiled);

        /// <summary>Header words that mean "this column names the play".</summary>
        private static readonly string[] NameHeaders =
            { "play", "playname", "name", "call", "playcall", "concept", "title", "playtitle" };

        /// <summary>Reads the table into one match row per row that has a play name.</summary>
        public static PlayNameImportResult Parse(DataTable raw, int? nameColumnOverride = null)
        {
            // An empty result is returned with only DetectedLayout set, so callers get no rows and
            // no column choices when the table is null or every row is blank.
            var result = new PlayNameImportResult();

            int leadingBlankRows;
            var cells = ToCells(raw, out leadingBlankRows);
            if (cells.Count == 0)
            {
                result.DetectedLayout = "The file has no rows.";
                return result;
            }

            // Width comes from the widest row, and Cell returns blank past a row's end. Ragged
            // rows therefore read as blank cells rather than throwing.
            var width = cells.Max(r => r.Length);
            var headerText = cells[0].Select(HeaderKey).ToArray();
            // HeaderKey keeps only lowercase letters, so "Play Name" and "PLAY-NAME" both match
            // "playname". A first row with any numeric cell is treated as data, even if it
            // contains a name word.
            result.HasHeader = headerText.Any(k => NameHeaders.Contains(k))
                               && !cells[0].Any(IsNumber);
            var first = result.HasHeader ? 1 : 0;

            // An override outside 0..width-1 is ignored, and the column is detected as if none had
            // been given.
            if (nameColumnOverride.HasValue && nameColumnOverride.Value >= 0 && nameColumnOverride.Value < width)
                result.NameColumn = nameColumnOverride.Value;
            else if (result.HasHeader)
                result.NameColumn = HeaderNameColumn(cells, headerText);
            else
                result.NameColumn = MostDistinctTextColumn(cells, width);

            // --- Field values: every column other than the play name is DATA ---
            var headerValue = new string[width];
            for (var col = 0; col < width; col++)
                headerValue[col] = result.HasHeader ? Cell(cells[0], col) : string.Empty;

            var keys = FieldKeys(headerValue);          // unique per column, in order
            var columnsWithValues = new HashSet<int>();

            // Ids count only the rows kept, so they run 1, 2, 3… with no gaps where name cells
            // were blank.
            var rowId = 0;
            for (var r = first; r < cells.Count; r++)
            {
                var text = Cell(cells[r], result.NameColumn);
                if (text.Length == 0) continue;         // nothing to match in this row

                var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (var col = 0; col < width; col++)
                {
                    if (col == result.NameColumn) continue;
                    var value = Cell(cells[r], col);
                    if (value.Length == 0) continue;
                    fields[keys[col]] = value;
                    columnsWithValues.Add(col);
                }

                result.Rows.Add(new PlayMatchRow
                {
                    Id = ++rowId,
                    SourceRow = r + 1 + leadingBlankRows,
                    QueryText = text,
                    Fields = fields,
                    QueryVariants = Variants(cells[r], result.NameColumn, text, width)
                });
            }

            for (var col = 0; col < width; col++)
            {
                var sample = headerValue[col].Length > 0 ? headerValue[col] : Sample(cells, col, first);
                result.ColumnChoices.Add(new KeyValuePair<int, string>(
                    col, sample.Length > 0 ? Letter(col) + ": " + sample : Letter(col)));
            }

            // Counts only the columns that gave a value to at least one kept row. Columns that are
            // wholly blank are not reported as play data.
            result.DetectedLayout = Describe(result, headerValue, columnsWithValues.Count);
            return result;
        }

        /// <summary>Excel column letters, A, B ... Z, AA - for messages and the picker.</summary>
        public static string Letter(int index)
        {
            var letters = string.Empty;
            // This is bijective base 26. Index 0 gives "A", 25 gives "Z", and 26 gives n = 27,
            // which yields "AA". A negative index gives "".
            for (var n = index + 1; n > 0; n = (n - 1) / 26)
                letters = (char)('A' + (n - 1) % 26) + letters;
            return letters;
        }

        private static string Describe(PlayNameImportResult result, string[] headers, int otherCount)
        {
            var name = "column " + Letter(result.NameColumn);
            if (headers[result.NameColumn].Length > 0)
                name += " (" + headers[result.NameColumn] + ")";

            var parts = new List<string> { "play names in " + name };
            if (!result.HasHeader) parts.Add("no header row");
            parts.Add(otherCount == 0 ? "no other columns"
                       : otherCount == 1 ? "1 other column kept as play data"
                       : otherCount + " other columns kept as play data");
            return "Detected: " + string.Join(", ", parts) + ".";
        }

        /// <summary>
        /// The ways a messy play name appears: "BIG CHANGE Brackets Sail & Acey",
        /// "INSIDE WHEEL Blue BIG CHANGE @ Ocean Face Wheel - Red Face Wheel".
        /// Each variant is given to the search on its own.  Text columns around the
        /// name (numbers and short cells skipped) build the variants:
        ///   name, nearest column before + name, all columns before + name,
        ///   columns before + name + columns after, and any column holding the name.
        /// Null when there is nothing to add - one query means one query.
        /// </summary>
        internal static List<string> Variants(string[] row, int nameColumn, string name, int width)
        {
            var before = new List<string>();
            var after = new List<string>();
            var inName = new List<string>();
            for (var col = 0; col < width; col++)
            {
                if (col == nameColumn) continue;
                var value = Cell(row, col);
                // Cells of two characters or fewer and numeric cells never enter a variant.
                if (value.Length <= 2 || IsNumber(value)) continue;
                // A column that already contains the name's words is kept out of before/after, so
                // the name is not repeated inside one variant.
                if (HoldsWords(value, name)) inName.Add(value);
                else (col < nameColumn ? before : after).Add(value);
            }

            var variants = new List<string> { name };
            void Add(string variant)
            {
                // Duplicates are dropped case-insensitively, and the bare name always stays first.
                if (!variants.Contains(variant, StringComparer.OrdinalIgnoreCase)) variants.Add(variant);
            }
            // Nearest column before + name.
            if (before.Count > 1) Add(before[before.Count - 1] + " " + name);
            // All columns before + name.
            if (before.Count > 0) Add(string.Join(" ", before) + " " + name);
            // Columns before + name + columns after.
            if (after.Count > 0) Add(string.Join(" ", before.Concat(new[] { name }).Concat(after)));
            // A column that holds the name's words is a query in its own right.
            foreach (var other in inName) Add(other);

            // Returns null, not a one-item list, when nothing beyond the name was built.
            return variants.Count > 1 ? variants : null;
        }

        private static bool HoldsWords(string text, string name)
        {
            var needle = PlayTokenizer.NormalizeName(name);
            // A name that normalizes to nothing is never found in other text.
            if (needle.Length == 0) return false;
            // Padding with spaces makes this a whole-word match. "Sail" is found in "Big Sail
            // Acey" but not in "Sailor".
            return (" " + PlayTokenizer.NormalizeName(text) + " ").Contains(" " + needle + " ");
        }

        // --- columns as data ---------------------------------------------------

        /// <summary>
        /// One key per column: the header text where there is one, otherwise
        /// "Column C".  De-duplicated, because two columns with the same header
        /// would otherwise merge their values into one field.
        /// </summary>
        private static string[] FieldKeys(string[] headers)
        {
            var keys = new string[headers.Length];
            var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (var col = 0; col < headers.Length; col++)
            {
                var key = headers[col].Length > 0 ? headers[col] : "Column " + Letter(col);
                // Keys are compared case-insensitively, like the Fields dictionary. For example,
                // "Formation" in B and "formation" in D become "Formation" and "formation (D)".
                if (!used.Add(key))            // a header already claims this key
                {
                    key = key + " (" + Letter(col) + ")";
                    used.Add(key);
                }
                keys[col] = key;
            }
            return keys;
        }

        // --- locating the play-name column -------------------------------------

        /// <summary>
        /// By header word, in the order of the name headers.  A column whose data
        /// cells are mostly numbers is passed over; when every candidate is, the
        /// first header match wins.
        /// </summary>
        private static int HeaderNameColumn(List<string[]> cells, string[] headers)
        {
            // Candidates are ordered by the NameHeaders list, not by column position, so a "play"
            // column beats a "name" column to its left. Only called when HasHeader is true, so at
            // least one candidate exists.
            var candidates = NameHeaders.SelectMany(h => Enumerable.Range(0, headers.Length).Where(i => headers[i] == h)).Distinct().ToList();
            foreach (var header in candidates)
            {
                var values = cells.Skip(1).Select(r => Cell(r, header)).Where(v => v.Length > 0).ToList();
                // Strictly more than half of the non-blank data cells must be text. A column with
                // no data cells is passed over.
                if (values.Count > 0 && values.Count(v => !IsNumber(v)) * 2 > values.Count)
                    return header;
            }
            return candidates[0];
        }

        private static int MostDistinctTextColumn(List<string[]> cells, int width)
        {
            var best = 0;
            var bestDistinct = -1;
            for (var col = 0; col < width; col++)
            {
                // Row 0 is counted too, which is right here because this runs only when there is
                // no header. Ties keep the leftmost column because the comparison is strict.
                var distinct = cells.Select(r => Cell(r, col)).Where(v => v.Length > 0 && !IsNumber(v)).Distinct(StringComparer.OrdinalIgnoreCase).Count();
                if (distinct > bestDistinct) { best = col; bestDistinct = distinct; }
            }
            return best;
        }

        /// <summary>The first non-blank cell in a column, trimmed for the choice list.</summary>
        private static string Sample(List<string[]> cells, int column, int firstDataRow)
        {
            var value = cells.Skip(firstDataRow).Select(r => Cell(r, column)).FirstOrDefault(v => v.Length > 0) ?? string.Empty;
            // Samples longer than 30 characters are cut to 30 and end with "…".
            return value.Length > ChoiceSampleChars ? value.Substring(0, ChoiceSampleChars) + "…" : value;
        }

        private static bool IsNumber(string value)
        {
            double number;
            // Invariant culture with NumberStyles.Any accepts forms such as "12", "3.5", "1,200"
            // and "(4)", whatever the machine's locale.
            return value.Length > 0 && double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number);
        }

        // --- reading the table into strings ------------------------------------

        private static List<string[]> ToCells(DataTable raw, out int leadingBlankRows)
        {
            var cells = new List<string[]>();
            leadingBlankRows = 0;
            if (raw == null) return cells;

            // Runs of whitespace, including line breaks inside a cell, collapse to one space and
            // are trimmed. "  Sail\n& Acey " becomes "Sail & Acey".
            foreach (DataRow row in raw.Rows)
                cells.Add(row.ItemArray.Select(v => v == null || v == DBNull.Value
                    ? string.Empty
                    : Whitespace.Replace(Convert.ToString(v, CultureInfo.InvariantCulture), " ").Trim()).ToArray());

            // Blank rows above the table are dropped and counted, so source rows
            // still point at the sheet row.
            while (cells.Count > 0 && cells[0].All(c => c.Length == 0))
            {
                cells.RemoveAt(0);
                leadingBlankRows++;
            }
            return cells;
        }

        /// <summary>
        /// Out-of-range indexes, including -1, read as blank instead of throwing.
        /// </summary>
        private static string Cell(string[] row, int index) => index >= 0 && index < row.Length ? row[index] : string.Empty;

        private static string HeaderKey(string header)
            => new string((header ?? string.Empty).ToLowerInvariant().Where(char.IsLetter).ToArray());
    }
}
