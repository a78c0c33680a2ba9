/*
 * Describes a set of typed columns built from a spreadsheet or delimited text file, and reads such
 * files into DataTables. GenerateColumnSetFromFile reads the first worksheet or the whole csv/tab
 * file and treats the first row as headers. For each column it infers a type from the non-blank
 * values and keeps the sorted distinct values as options. ReadFileToDataTable reads the same
 * formats into rows; it can start from CreateEmptyDataTableFromColumnSet so the set's columns keep
 * their declared types while unknown headers get inferred ones, and every cell passes through
 * ConvertStringToType. Period columns' options expand into ordered combination labels, and whole
 * sets can be cloned or saved to and loaded from JSON.
 */
using ClosedXML.Excel;
using CsvHelper;
using Humanizer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace MileNor.Core.Models.Settings
{
    public class JALRITECColumnSet
    {
        /// <summary>
        /// Each value maps to a DataTable type in MapJALRITECColumnTypeToSystemType: Number to
        /// double, Date to DateTime, Boolean to bool and Text to string.
        /// </summary>
        public enum JALRITECColumnTypes { Text, Number, Date, Boolean }

        public class JALRITECColumn
        {
            public string Name { get; set; }
            public string TemplateName { get; set; }
            public JALRITECColumnTypes ColumnType { get; set; }
            /// <summary>
            /// The set's filters match only the exact strings "Period" and "Header", so a column
            /// left at "Play", or spelled with other casing, belongs to neither list.
            /// </summary>
            public string LayoutType { get; set; } = "Play";
            public BindingList<JALRITECColumnOption> Options { get; set; } = new BindingList<JALRITECColumnOption>();
            /// <summary>
            /// The copy's options are new objects holding the same Value, so editing the copy's
            /// option list leaves this column's list untouched.
            /// </summary>
            public JALRITECColumn Clone()
            {
                return new JALRITECColumn()
                {
                    ColumnType = this.ColumnType,
                    Name = this.Name,
                    TemplateName = this.TemplateName,
                    LayoutType = this.LayoutType,
                    Options = new BindingList<JALRITECColumnOption>(this.Options.Select(o => new JALRITECColumnOption() { Value = o.Value }).ToList()),
                };
            }

            public Type GetSystemType()
            {
                return MapJALRITECColumnTypeToSystemType(this.ColumnType);
            }

            /// <summary>
            /// Lowercased TemplateName, or lowercased Name when TemplateName is null or empty;
            /// gives null when both are missing.
            /// </summary>
            public string TemplateItemName => string.IsNullOrEmpty(TemplateName) ? Name?.ToLower() : TemplateName.ToLower();

            public override string ToString()
            {
                // Returns Name alone when there is no template; the Period property joins columns
                // using this text.
                if (string.IsNullOrEmpty(this.TemplateName))
                {
                    return this.Name;
                }
                else
                {
                    return $"{this.Name} ({this.TemplateName})";
                }
            }

            /// <summary>
            /// Mirrors the outer MapJALRITECColumnTypeToSystemType. The two must stay in step, or
            /// GetSystemType will disagree with the DataTable column types.
            /// </summary>
            private static Type MapJALRITECColumnTypeToSystemType(JALRITECColumnTypes columnType)
            {
                switch (columnType)
                {
                    case JALRITECColumnTypes.Number:
                        return typeof(double);
                    case JALRITECColumnTypes.Date:
                        return typeof(DateTime);
                    case JALRITECColumnTypes.Boolean:
                        return typeof(bool);
                    default:
                        return typeof(string);
                }
            }
        }

        // Angle master list value
        public class JALRITECAngle
        {
            public string Id { get; set; }
            public string Value { get; set; }
        }


        public class JALRITECColumnOption
        {
            public string Value { get; set; }
        }

        /// <summary>
        /// Pairs a display name with a file name under a folder; FilePath joins them with
        /// Path.Combine, which throws if Path or Filename is null.
        /// </summary>
        public class AutoNames
        {
            public string Path { get; private set; }
            public string Name { get; private set; }
            public string Filename { get; private set; }
            public string FilePath => System.IO.Path.Combine(Path, Filename);

            /// <summary>
            /// Uses the name as the file name too, so path "out" and name "Q1" give a FilePath of
            /// "Q1" inside "out".
            /// </summary>
            public AutoNames(string path, string name) : this(path, name, name)
            {
            }

            public AutoNames(string path, string name, string filename)
            {
                this.Path = path;
                this.Name = name;

                this.Filename = filename;
            }
        }

        public string Name { get; set; }
        /// <summary>
        /// Joins every column through JALRITECColumn.ToString, not only the Period columns. For example,
        /// columns Quarter and Down (DN) give "Quarter - Down (DN)".
        /// </summary>
        public string Period
        {
            get
            {
                if (Columns != null && Columns.Count > 0)
                {
                    return string.Join(" - ", Columns);
                }
                return "Not Defined";
            }
        }
        /// <summary>
        /// The order of this list sets the DataTable column order and the order in which
        /// GetOrderedValues combines Period options.
        /// </summary>
        public BindingList<JALRITECColumn> Columns { get; set; } = new BindingList<JALRITECColumn>();
        public BindingList<JALRITECAngle> Angles { get; set; } = new BindingList<JALRITECAngle>();
        public AutoNameSettings AutoNameSettings { get; set; } = new AutoNameSettings();

        /// <summary>
        /// Both lists are rebuilt from Columns on each read, so adding to or removing from them
        /// does not change Columns.
        /// </summary>
        public List<JALRITECColumn> PeriodColumns => Columns.Where(c => c.LayoutType == "Period").ToList();
        public List<JALRITECColumn> HeaderColumns => Columns.Where(c => c.LayoutType == "Header").ToList();


        public List<string> PeriodColumnNames => Columns.Where(c => c.LayoutType == "Period").Select(c => c.Name).ToList();
        public List<string> HeaderColumnNames => Columns.Where(c => c.LayoutType == "Header").Select(c => c.Name).ToList();


        /// <summary>
        /// Builds the cross product of the Period columns' option values, keeping column order and
        /// option order. Period columns with options [1, 2] and [A, B, C] give 1 - A, 1 - B, 1 - C,
        /// 2 - A, 2 - B, 2 - C, so the count is the product of the option counts. With no Period
        /// columns, or any with null options, the result is empty.
        /// </summary>
        public List<string> GetOrderedValues()
        {
            var cols = this.Columns.Where(c => c.LayoutType == "Period").ToList();

            if (cols.Count == 0)
                return new List<string>();

            // Build list of value-source lists in the column order
            var valueSets = cols.Select(c => c.Options?.Select(o => o?.Value ?? string.Empty).ToList()).ToList();

            // If any set is empty -> there are no combinations
            if (valueSets.Any(l => l == null || l.Count == 0))
                return new List<string>();

            // Start with a single layer containing empty string
            var layer = new List<string> { "" };

            // Each pass extends every earlier partial label by every value of the current column,
            // so earlier columns vary slowest.
            foreach (var values in valueSets)
            {
                // Values is never empty here, so the capacity equals the exact size of the next
                // layer.
                var next = new List<string>(layer.Count * Math.Max(1, values.Count));

                foreach (var prev in layer)
                {
                    foreach (var val in values)
                    {
                        // Build combined value with leading " - " for subsequent columns
                        if (string.IsNullOrEmpty(prev))
                            next.Add(val);
                        else
                            next.Add(prev + " - " + val);
                    }
                }

                layer = next;
            }

            return layer;
            
        }

        /// <summary>
        /// Returns a separate set: columns, angles, folder rules, sort rules and sort rule columns
        /// are all rebuilt as new objects with the same property values. A null AutoNameSettings,
        /// Rules or SortRules in the source becomes a new empty instance in the copy.
        /// </summary>
        public JALRITECColumnSet Clone()
        {
            var clone = new JALRITECColumnSet() { Name = this.Name };

            // Deep clone of columns
            clone.Columns = new BindingList<JALRITECColumn>(this.Columns.Select(c => c.Clone()).ToList());

            // Deep clone of angles
            clone.Angles = new BindingList<JALRITECAngle>(this.Angles.Select(a => new JALRITECAngle { Id = a.Id, Value = a.Value }).ToList());

            // Clone of autoname settings
            clone.AutoNameSettings = this.AutoNameSettings?.Clone() ?? new AutoNameSettings();

            // Clone folder rules
            clone.Rules = this.Rules?.Select(r => new FolderRule
            {
                Id = r.Id,
                Type = r.Type,
                Order = r.Order,
                Enabled = r.Enabled,
                Name = r.Name,
                DownDistanceConfig = r.DownDistanceConfig,
                FieldPositionConfig = r.FieldPositionConfig,
                ColumnConfig = r.ColumnConfig,
                GamesConfig = r.GamesConfig,
                FilterConfig = r.FilterConfig,
                SortRuleId = r.SortRuleId
            }).ToList() ?? new List<FolderRule>();

            // Clone sort rules
            clone.SortRules = this.SortRules?.Select(s => new SortRule
            {
                Id = s.Id,
                Name = s.Name,
                Columns = s.Columns?.Select(c => new SortRuleColumn
                {
                    ColumnName = c.ColumnName,
                    SortOrder = c.SortOrder,
                    Count = c.Count,
                    Percentage = c.Percentage
                }).ToList() ?? new List<SortRuleColumn>()
            }).ToList() ?? new List<SortRule>();

            return clone;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Names the set after the file. It reads the first worksheet for .xlsx, comma-separated
        /// text for .csv, and tab-separated text for any other extension. The first row supplies
        /// column names. Each column's options are its distinct non-blank values, sorted by the
        /// inferred type: a column holding 10, 2, 2 becomes Number with options 2, 10.
        /// </summary>
        public static JALRITECColumnSet GenerateColumnSetFromFile(string filePath)
        {
            // The extension is lowercased so .XLSX and .CSV choose the same branches as their
            // lowercase forms.
            var ext = System.IO.Path.GetExtension(filePath).ToLower();

            var colSet = new JALRITECColumnSet() { Name = System.IO.Path.GetFileNameWithoutExtension(filePath) };

            if (ext == ".xlsx")
            {
                using (var workbook = new XLWorkbook(filePath))
                {
                    var ws = workbook.Worksheet(1);
                    var rows = ws.RowsUsed().ToList();
                    // A sheet with no used rows gives a named set with no columns.
                    if (rows.Count == 0) return colSet;

                    // Header cells run from column 1 to the last used cell of the first used row,
                    // so a blank header cell inside that range still gives a column, with an empty
                    // name.
                    var headers = rows[0].Cells(1, rows[0].LastCellUsed().Address.ColumnNumber).Select(c => c.GetString()).ToList();

                    for (int colIdx = 1; colIdx <= headers.Count; colIdx++)
                    {
                        // Blank cells are dropped before type inference and option gathering, so a
                        // column of only blanks ends up Text with no options.
                        var values = rows.Skip(1)
                            .Select(r => r.Cell(colIdx).Value)
                            .Where(v => !v.IsBlank)
                            .ToList();

                        // Distinct works on the string form of each cell, so equal-looking values
                        // from different cells collapse into one option.
                        var uniqueValues = values.Select(v => v.ToString()).Distinct().ToList();
                        var col = new JALRITECColumn
                        {
                            Name = headers[colIdx - 1],
                            ColumnType = InferColumnTypeFromXL(values)
                        };

                        // Sorting parses the strings again by the inferred type, so numbers and
                        // dates are ordered by value.
                        uniqueValues = SortUniqueValues(uniqueValues, col.ColumnType);

                        col.Options = new BindingList<JALRITECColumnOption>(uniqueValues.Select(s => new JALRITECColumnOption { Value = s }).ToList());
                        colSet.Columns.Add(col);
                    }
                }
            }
            else
            {
                // Any extension other than .csv is read as tab-separated.
                var delimiter = ext == ".csv" ? "," : "\t";
                using (var reader = new StreamReader(filePath))
                using (var csv = new CsvReader(reader, new CsvHelper.Configuration.CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = delimiter }))
                {
                    // Read and ReadHeader consume the first record as the header; GetRecords then
                    // maps each later row to a dynamic object keyed by header name.
                    csv.Read();
                    csv.ReadHeader();
                    var headers = csv.HeaderRecord.ToList();
                    var records = csv.GetRecords<dynamic>().ToList();

                    // Gather distinct values per column (as strings)
                    var valuesByColumn = new Dictionary<string, HashSet<string>>();
                    foreach (var header in headers) valuesByColumn[header] = new HashSet<string>();

                    foreach (var rec in records)
                    {
                        // Each dynamic record is enumerated as name/value pairs. Null and
                        // whitespace-only values are not collected, and the HashSet keeps one copy
                        // of each repeated string.
                        var dict = (IDictionary<string, object>)rec;
                        foreach (var kv in dict)
                        {
                            var raw = kv.Value?.ToString();
                            if (!string.IsNullOrWhiteSpace(raw))
                            {
                                valuesByColumn[kv.Key].Add(raw);
                            }
                        }
                    }

                    // Convert each HashSet<string> -> List of typed JALRITECColumnOption
                    foreach (var header in headers)
                    {
                        // HashSet order carries no meaning; SortUniqueValues below sets the final
                        // option order.
                        var uniqueValues = valuesByColumn[header].ToList();
                        var col = new JALRITECColumn
                        {
                            Name = header,
                            ColumnType = InferColumnTypeFromText(uniqueValues)
                        };

                        uniqueValues = SortUniqueValues(uniqueValues, col.ColumnType);

                        col.Options = new BindingList<JALRITECColumnOption>(uniqueValues.Select(s => new JALRITECColumnOption { Value = s }).ToList());

                        colSet.Columns.Add(col);
                    }
                }
            }
            return colSet;
        }

        /// <summary>
        /// Number and Date values are ordered by their parsed value, so 9 sorts before 10. Text and
        /// Boolean use ordinary string ordering, which puts False before True.
        /// </summary>
        private static List<string> SortUniqueValues(List<string> values, JALRITECColumnTypes columnType)
        {
            switch (columnType)
            {
                case JALRITECColumnTypes.Number:
                    return values.OrderBy(v => double.Parse(v, NumberStyles.Any, CultureInfo.InvariantCulture)).ToList();

                case JALRITECColumnTypes.Date:
                    return values.OrderBy(v => DateTime.Parse(v, CultureInfo.InvariantCulture)).ToList();

                default:
                    // Alphabetical order by default for text
                    return values.OrderBy(v => v).ToList();
            }
        }

        /// <summary>
        /// Maps a type only when every non-blank cell shares one Excel data type. All numbers give
        /// Number, while a mix of numbers and text, or of numbers and dates, gives Text. DateTime
        /// and TimeSpan cells both count as Date, and empty input gives Text.
        /// </summary>
        private static JALRITECColumnTypes InferColumnTypeFromXL(List<XLCellValue> values)
        {
            if (values.Count == 0) return JALRITECColumnTypes.Text;

            // Collect distinct XLDataTypes actually present
            var distinctTypes = values.Select(v => v.Type).Distinct().ToList();

            // If more than one data type, fall back to Text
            if (distinctTypes.Count == 1)
            {
                switch (distinctTypes[0])
                {
                    case XLDataType.Boolean:
                        return JALRITECColumnTypes.Boolean;
                    case XLDataType.Number:
                        return JALRITECColumnTypes.Number;
                    case XLDataType.DateTime:
                    case XLDataType.TimeSpan:
                        return JALRITECColumnTypes.Date;
                    default:
                        return JALRITECColumnTypes.Text;
                }
            }

            return JALRITECColumnTypes.Text;
        }


        /// <summary>
        /// Checks run in the order Number, Date, Boolean, and each needs every value to parse. So a
        /// column of 1 and 0 is Number, not Boolean, while true and false reach Boolean.
        /// NumberStyles.Any also accepts thousands separators, so "1,200" counts as a number.
        /// </summary>
        private static JALRITECColumnTypes InferColumnTypeFromText(List<string> values)
        {
            if (values.Count == 0) return JALRITECColumnTypes.Text;

            // Number?
            if (values.All(v => double.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out _))) return JALRITECColumnTypes.Number;

            // Date?
            if (values.All(v => DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out _))) return JALRITECColumnTypes.Date;

            // Bool?
            if (values.All(v => bool.TryParse(v, out _))) return JALRITECColumnTypes.Boolean;

            return JALRITECColumnTypes.Text;
        }

        /// <summary>
        /// Public: read the first sheet of an xlsx, csv or txt file into a DataTable.
        /// Headers in row 1 become column names.
        /// </summary>
        public static DataTable ReadFileToDataTable(string filePath, JALRITECColumnSet columnSet = null)
        {
            var ext = System.IO.Path.GetExtension(filePath).ToLower();
            var dt = new DataTable();

            // With a set, its columns come first in its order and keep their declared types. A
            // file header that matches one of them, by DataTable name lookup, fills that column
            // instead of adding a new one.
            if (columnSet != null)
            {
                dt = CreateEmptyDataTableFromColumnSet(columnSet);
            }

            if (ext == ".xlsx")
            {
                using (var workbook = new XLWorkbook(filePath))
                {
                    var ws = workbook.Worksheet(1);
                    var rows = ws.RowsUsed().ToList();
                    // With no used rows the table is returned as it is: holding the set's empty
                    // columns, or no columns.
                    if (rows.Count == 0) return dt;

                    var headerRow = rows[0];
                    var headers = headerRow.Cells(1, headerRow.LastCellUsed().Address.ColumnNumber).Select(c => c.GetString()).ToList();

                    if (columnSet == null)
                    {
                        // Without a set every column is added as string, so cell values keep their
                        // text form.
                        foreach (var h in headers)
                        {
                            dt.Columns.Add(h);
                        }
                    }
                    else
                    {
                        // create columns for any headers not present in the colSet
                        for (int i = 0; i < headers.Count; i++)
                        {
                            var header = headers[i];
                            if (dt.Columns.Contains(header)) continue;

                            // infer type from the non-empty values of the column
                            var values = rows.Skip(1).Select(r => r.Cell(i + 1).Value).Where(v => !v.IsBlank).ToList();
                            // The type comes from the Excel types of the non-blank cells below the
                            // header, the same way GenerateColumnSetFromFile infers it.
                            var inferred = InferColumnTypeFromXL(values);
                            var systemType = MapJALRITECColumnTypeToSystemType(inferred);
                            dt.Columns.Add(header, systemType);
                        }
                    }

                    // Only process actual data rows (skip header)
                    foreach (var r in rows.Skip(1))
                    {
                        // Each used row after the header becomes a DataRow; set columns with no
                        // matching header are left at their default value.
                        var dataRow = dt.NewRow();
                        for (int i = 1; i <= headers.Count; i++)
                        {
                            var header = headers[i - 1];
                            if (!dt.Columns.Contains(header)) continue;

                            var cell = r.Cell(i);
                            // Cells are read as text and then parsed by the column's type, so an
                            // Excel number reaches a double column through its string form.
                            var raw = cell.IsEmpty() ? string.Empty : cell.GetString();

                            var targetType = dt.Columns[header].DataType;
                            var converted = ConvertStringToType(raw, targetType);
                            dataRow[header] = converted ?? DBNull.Value;
                        }
                        dt.Rows.Add(dataRow);
                    }
                }
            }
            else
            {
                // csv or tsv
                var delimiter = ext == ".csv" ? "," : "\t";
                using (var reader = new StreamReader(filePath))
                using (var csv = new CsvReader(reader, new CsvHelper.Configuration.CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = delimiter }))
                {
                    // An empty file returns the table before any header is read.
                    if (!csv.Read()) return dt;
                    csv.ReadHeader();
                    var headers = csv.HeaderRecord.ToList();

                    // First read all rows into memory
                    var allRows = new List<string[]>();
                    // All rows are buffered first, because inferring the type of an unknown header
                    // needs every value in its column before that column can be added.
                    while (csv.Read())
                    {
                        // Each row holds exactly one field per header; field i is taken from
                        // position i of the record.
                        var rowData = new string[headers.Count];
                        for (int i = 0; i < headers.Count; i++)
                            rowData[i] = csv.GetField(i);
                        allRows.Add(rowData);
                    }

                    // add columns upfront using colSet if provided
                    if (columnSet == null)
                    {
                        foreach (var h in headers)
                        {
                            dt.Columns.Add(h);
                        }
                    }
                    else
                    {
                        // create columns for any headers not present in the colSet, using inference from non-empty values
                        for (int i = 0; i < headers.Count; i++)
                        {
                            var header = headers[i];
                            if (dt.Columns.Contains(header)) continue;

                            // Only non-whitespace strings feed inference, the same values
                            // GenerateColumnSetFromFile collects for options.
                            var values = allRows.Select(r => r[i]).Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
                            var inferred = InferColumnTypeFromText(values);
                            var systemType = MapJALRITECColumnTypeToSystemType(inferred);
                            dt.Columns.Add(header, systemType);
                        }
                    }

                    // Parse into datatable using pre-created columns
                    foreach (var rowData in allRows)
                    {
                        var dataRow = dt.NewRow();
                        for (int i = 0; i < headers.Count; i++)
                        {
                            var header = headers[i];
                            if (!dt.Columns.Contains(header)) continue;

                            var raw = rowData[i];
                            var targetType = dt.Columns[header].DataType;
                            var converted = ConvertStringToType(raw, targetType);
                            dataRow[header] = converted ?? DBNull.Value;
                        }
                        dt.Rows.Add(dataRow);
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Returns a value of the target type or, when no parse succeeds, the raw string. For int,
        /// "42" gives 42, and "2.7" fails the int parse, parses as a double and is converted to 3.
        /// For bool, "true" gives true, and "0" gives false through the integer fallback.
        /// </summary>
        private static object ConvertStringToType(string raw, Type targetType)
        {
            // Null or empty input always becomes DBNull. Whitespace-only input is kept for text
            // columns and becomes DBNull for all other types.
            if (string.IsNullOrEmpty(raw)) return DBNull.Value;

            try
            {
                if (targetType == typeof(string)) return raw;
                if (string.IsNullOrWhiteSpace(raw)) return DBNull.Value;
                if (targetType == typeof(int)) { if (int.TryParse(raw, NumberStyles.Any, CultureInfo.InvariantCulture, out int i)) return i; if (double.TryParse(raw, NumberStyles.Any, CultureInfo.InvariantCulture, out double d)) return Convert.ChangeType(d, targetType, CultureInfo.InvariantCulture); }
                if (targetType == typeof(double)) { if (double.TryParse(raw, NumberStyles.Any, CultureInfo.InvariantCulture, out double d)) return d; }
                if (targetType == typeof(float)) { if (float.TryParse(raw, NumberStyles.Any, CultureInfo.InvariantCulture, out float f)) return f; }
                if (targetType == typeof(decimal)) { if (decimal.TryParse(raw, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal dec)) return dec; }
                if (targetType == typeof(bool)) { if (bool.TryParse(raw, out bool b)) return b; if (int.TryParse(raw, out int ii)) return ii != 0; }
                if (targetType == typeof(DateTime)) { if (DateTime.TryParse(raw, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt)) return dt; }
            }
            catch
            {
                // ignore and fall back to raw string
            }
            // Reached when no branch parsed the input or the type is none of those listed; a Guid
            // column, for example, gets the string back.
            return raw;
        }

        /// <summary>
        /// Create an empty DataTable that represents the provided JALRITECColumnSet columns.
        /// The DataTable column order mirrors the colSet columns ordering and uses the JALRITEC column types.
        /// </summary>
        public static DataTable CreateEmptyDataTableFromColumnSet(JALRITECColumnSet set)
        {
            var dt = new DataTable();
            // A null set, null Columns or an empty column list each give a table with no columns.
            if (set == null || set.Columns == null || set.Columns.Count == 0) return dt;

            foreach (var col in set.Columns)
            {
                var systemType = MapJALRITECColumnTypeToSystemType(col.ColumnType);
                try
                {
                    // Columns.Add throws when the table already holds the name, as with two
                    // columns named Down. The catch then adds the second one as Down_1, counting
                    // up until it finds a free name.
                    dt.Columns.Add(col.Name, systemType);
                }
                catch
                {
                    // Name collision or invalid characters: generate a safe unique name
                    var baseName = col.Name ?? "Column";
                    var suffix = 1;
                    var candidate = baseName;
                    while (dt.Columns.Contains(candidate))
                    {
                        candidate = baseName + "_" + (suffix++).ToString();
                    }
                    // The fallback column is always string, whatever type was declared for it.
                    dt.Columns.Add(candidate, typeof(string));
                }
            }

            return dt;
        }

        /// <summary>
        /// Text and any value outside the enum both map to string.
        /// </summary>
        private static Type MapJALRITECColumnTypeToSystemType(JALRITECColumnTypes columnType)
        {
            switch (columnType)
            {
                case JALRITECColumnTypes.Number:
                    return typeof(double);
                case JALRITECColumnTypes.Date:
                    return typeof(DateTime);
                case JALRITECColumnTypes.Boolean:
                    return typeof(bool);
                case JALRITECColumnTypes.Text:
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// Maps each named column to its TemplateName, which may be null. Columns with no name are
        /// skipped, and when names repeat the first column wins.
        /// </summary>
        public Dictionary<string, string> ToDictionary()
        {
            var dict = new Dictionary<string, string>();
            foreach (var column in Columns)
            {
                if (column == null || string.IsNullOrEmpty(column.Name)) continue;
                if (dict.ContainsKey(column.Name)) continue;

                dict.Add(column.Name, column.TemplateName);
            }
            return dict;
        }

        /// <summary>
        /// Writes the public properties with System.Text.Json defaults, so computed get-only ones
        /// such as Period and PeriodColumns are written too; an existing file is overwritten.
        /// </summary>
        public void ExportToFile(string fileName)
        {
            var jsonString = JsonSerializer.Serialize(this);
            File.WriteAllText(fileName, jsonString);
        }

        /// <summary>
        /// Computed get-only properties found in the JSON are ignored on reading, while settable
        /// lists in the JSON replace the initializer defaults.
        /// </summary>
        public static JALRITECColumnSet ImportFromFile(string fileName)
        {
            string jsonString = File.ReadAllText(fileName);
            return JsonSerializer.Deserialize<JALRITECColumnSet>(jsonString);
        }

        /// <summary>
        /// Generate auto name and filename using the top-level AutoNameSettings and the provided id.
        /// </summary>
        public AutoNames GenerateAutoNames(string path, Dictionary<string, string> data, string fileId)
        {
            // Both names are built from the same data by AutoNameSettings, and only the file name
            // also receives fileId; a null AutoNameSettings makes this call throw.
            return new AutoNames(path, this.AutoNameSettings.GenerateName(data), this.AutoNameSettings.GenerateFilename(data, fileId));
        }


        /// <summary>
        /// Saved by ExportToFile along with the rest of the set.
        /// </summary>
        public List<FolderRule> Rules { get; set; } = new List<FolderRule>();
        public List<SortRule> SortRules { get; set; } = new List<SortRule>();
    }
}
