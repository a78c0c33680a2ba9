/*
 * Converts DataTable contents to and from dictionary and JSON shapes, with one object per row
 * keyed by column name. The export methods walk Rows and Columns directly. FromJson goes the other
 * way: it replaces the table's rows with an array of JSON objects and adds any missing columns
 * with a type guessed from the data. The private helpers form a pipeline for that import.
 * JsonElementToString flattens each JSON value to text, InferClrTypeFromSamples picks a column
 * type from those texts, and ConvertStringToType parses each text into the column's type, falling
 * back to the raw string.
 */
using Humanizer;
using Humanizer.Localisation;
using MileNor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.Json;
using System.Timers;

namespace System.Data
{
    public static class DataTableExtensions
    {
        public static List<Dictionary<string, object>> ToDictionaryList(this DataTable dataTable)
        {
            var result = new List<Dictionary<string, object>>();

            foreach (DataRow row in dataTable.Rows)
            {
                var dict = new Dictionary<string, object>();
                foreach (DataColumn col in dataTable.Columns)
                {
                    // Null fields come through as DBNull.Value rather than null, because the
                    // DataRow indexer returns DBNull for them.
                    dict[col.ColumnName] = row[col] ?? null;
                }
                result.Add(dict);
            }

            return result;
        }

        /// <summary>
        /// Converts a DataTable to a list of JSON strings, one per row.
        /// Each JSON string represents a row.
        /// </summary>
        /// <param name="dataTable"></param>
        /// <returns></returns>
        public static List<string> ToJsonList(this DataTable dataTable)
        {
            // Rows are shaped as in ToDictionaryList, except that null fields become null, as in
            // ToJson. Each returned string is what
            // JsonTagHelper.JsonToTag makes of that row's JSON.
            var options = new JsonSerializerOptions { WriteIndented = false };
            var result = new List<string>();

            foreach (DataRow row in dataTable.Rows)
            {
                var dict = new Dictionary<string, object>();
                foreach (DataColumn col in dataTable.Columns)
                {
                    // IsNull maps DBNull to a real null, so the serializer writes JSON null for
                    // empty fields.
                    dict[col.ColumnName] = row.IsNull(col) ? null : row[col];
                }

                var json = JsonSerializer.Serialize(dict, options);

                json = JsonTagHelper.JsonToTag(json);

                result.Add(json);
            }

            return result;
        }

        /// <summary>
        /// Converts the DataTable into a JSON string.
        /// </summary>        
        public static string ToJson(this DataTable dataTable)
        {
            // Rows are shaped as in ToJsonList, but they are gathered into one list and serialized
            // once.
            var rows = new List<Dictionary<string, object>>();

            foreach (DataRow row in dataTable.Rows)
            {
                var dict = new Dictionary<string, object>();
                foreach (DataColumn col in dataTable.Columns)
                {
                    dict[col.ColumnName] = row.IsNull(col) ? null : row[col];
                }
                rows.Add(dict);
            }

            var options = new JsonSerializerOptions { WriteIndented = false };
            // Produces one compact array. For example, a table with columns Id and Name and two
            // rows gives [{"Id":1,"Name":"a"},{"Id":2,"Name":"b"}], and an empty table gives [].
            return System.Text.Json.JsonSerializer.Serialize(rows, options);
        }

        /// <summary>
        /// Populates this DataTable from a JSON string.
        /// Expects an array of objects: [ { "colA": 1, "colB": "x" }, ... ]
        /// </summary>
        /// <param name="dataTable">Target DataTable</param>
        /// <param name="json">JSON string containing data</param>        
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public static DataTable FromJson(this DataTable dataTable, string json)
        {
            // Null or blank input leaves the table untouched, existing rows included; only parsed
            // input clears them.
            if (string.IsNullOrWhiteSpace(json))
                return dataTable;

            // Normalize to a List<Dictionary<string, JsonElement>>
            List<Dictionary<string, JsonElement>> rows;
            try
            {
                // The top level must be an array of objects. Anything else, such as a single
                // object, makes Deserialize throw, and that error is rethrown below as
                // ArgumentException wrapping the original.
                rows = System.Text.Json.JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(json);
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Invalid JSON for DataTable deserialization.", ex);
            }

            // Clear existing table data (the schema is kept; missing columns are added below)
            dataTable.Rows.Clear();

            // A literal null or [] still leaves the table emptied of rows.
            if (rows == null || rows.Count == 0)
                return dataTable;

            // Gather all keys from all rows to ensure all columns exist
            var allKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Keys are collected case-insensitively, so "id" and "Id" in different rows yield one
            // entry, spelled as first seen.
            foreach (var r in rows)
            {
                foreach (var k in r.Keys)
                    allKeys.Add(k);
            }

            // Create missing columns with a basic type inference
            foreach (var key in allKeys)
            {
                if (!dataTable.Columns.Contains(key))
                {
                    // Inspect samples to guess type
                    var samples = new List<string>();
                    foreach (var r in rows)
                    {
                        // Only non-null, non-blank values count as samples, so a new column whose
                        // values are all null or blank stays string.
                        if (r.TryGetValue(key, out var je) && je.ValueKind != JsonValueKind.Null && je.ValueKind != JsonValueKind.Undefined)
                        {
                            var s = JsonElementToString(je);
                            if (!string.IsNullOrWhiteSpace(s)) samples.Add(s);
                        }
                    }

                    Type inferredType = typeof(string);
                    if (samples.Count > 0)
                    {
                        inferredType = InferClrTypeFromSamples(samples);
                    }

                    // Columns are added only for keys missing from the table. Existing columns
                    // keep their type, and incoming values are converted to it.
                    dataTable.Columns.Add(key, inferredType);
                }
            }

            // Fill rows
            foreach (var rowDict in rows)
            {
                var dataRow = dataTable.NewRow();

                // For each actual DataColumn, pick matching JSON name (case-insensitive)
                foreach (DataColumn col in dataTable.Columns)
                {
                    // The exact-case lookup comes first, because the deserialized dictionaries
                    // compare keys case-sensitively.
                    if (rowDict.TryGetValue(col.ColumnName, out JsonElement je) && je.ValueKind != JsonValueKind.Null && je.ValueKind != JsonValueKind.Undefined)
                    {
                        string raw = JsonElementToString(je);

                        object converted = ConvertStringToType(raw, col.DataType);

                        dataRow[col.ColumnName] = converted ?? DBNull.Value;
                    }
                    else
                    {
                        // JSON key might differ in case from column name; try a case-insensitive search
                        var found = rowDict.FirstOrDefault(kvp => string.Equals(kvp.Key, col.ColumnName, StringComparison.OrdinalIgnoreCase));
                        // FirstOrDefault returns a default pair with a null key when nothing
                        // matches, which the IsNullOrEmpty check catches. A matching key that
                        // holds null also ends up as DBNull.
                        if (!string.IsNullOrEmpty(found.Key) && found.Value.ValueKind != JsonValueKind.Null && found.Value.ValueKind != JsonValueKind.Undefined)
                        {
                            var raw = JsonElementToString(found.Value);
                            var converted = ConvertStringToType(raw, col.DataType);
                            dataRow[col.ColumnName] = converted ?? DBNull.Value;
                        }
                        else
                        {
                            // Columns absent from this row's object, or present with null, are
                            // stored as DBNull.
                            dataRow[col.ColumnName] = DBNull.Value;
                        }
                    }
                }

                dataTable.Rows.Add(dataRow);
            }

            return dataTable;
        }

        // Helper: convert JsonElement to a string representation preserving JSON literal formatting
        private static string JsonElementToString(JsonElement je)
        {
            try
            {
                switch (je.ValueKind)
                {
                    case JsonValueKind.String:
                        return je.GetString();
                    case JsonValueKind.Number:                        
                        // Numbers keep their literal text, so 12.50 stays "12.50" rather than
                        // being reformatted through a double.
                        return je.GetRawText();
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        return je.GetRawText();
                    case JsonValueKind.Null:
                    case JsonValueKind.Undefined:
                        return null;
                    default:                        
                        // Objects and arrays come back as raw JSON text, so they land in string
                        // columns as JSON.
                        return je.GetRawText();
                }
            }
            catch
            {
                // Reached only if a getter above throws.
                return je.ToString();
            }
        }

        // Helper: infer CLR type from sample strings
        private static Type InferClrTypeFromSamples(List<string> samples)
        {
            if (samples == null || samples.Count == 0) return typeof(string);
            
            // Order matters here. Any set of all-numeric samples becomes double, so whole numbers
            // such as "1" and "0" never reach the bool test. NumberStyles.Any also accepts "1,000"
            // as 1000.
            if (samples.All(s => double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out _)))
                return typeof(double);

            if (samples.All(s => DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out _)))
                return typeof(DateTime);

            // Reached only by samples that are not all numbers or all dates. For example,
            // ["true","0"] gives bool, while ["true","yes"] gives string.
            if (samples.All(s => bool.TryParse(s, out _) || int.TryParse(s, out _)))
                return typeof(bool);
            
            return typeof(string);
        }

        // Helper: convert raw string to the target DataColumn type
        private static object ConvertStringToType(string raw, Type targetType)
        {
            // Empty text becomes DBNull in every column type, strings included.
            if (string.IsNullOrEmpty(raw)) return DBNull.Value;

            try
            {
                if (targetType == typeof(string)) return raw;

                if (targetType == typeof(int))
                {
                    if (int.TryParse(raw, NumberStyles.Any, CultureInfo.InvariantCulture, out var i)) return i;
                    // A fractional value for an int column is rounded by Convert.ChangeType, so
                    // "12.7" becomes 13. A value beyond the int range throws, is caught, and the
                    // raw string is returned.
                    if (double.TryParse(raw, NumberStyles.Any, CultureInfo.InvariantCulture, out var d)) return Convert.ChangeType(d, targetType, CultureInfo.InvariantCulture);
                }

                if (targetType == typeof(double))
                {
                    if (double.TryParse(raw, NumberStyles.Any, CultureInfo.InvariantCulture, out var d)) return d;
                }

                if (targetType == typeof(float))
                {
                    if (float.TryParse(raw, NumberStyles.Any, CultureInfo.InvariantCulture, out var f)) return f;
                }

                if (targetType == typeof(decimal))
                {
                    if (decimal.TryParse(raw, NumberStyles.Any, CultureInfo.InvariantCulture, out var m)) return m;
                }

                if (targetType == typeof(bool))
                {
                    if (bool.TryParse(raw, out var b)) return b;
                    // Besides "true" and "false" in any case, integer text maps to bool by being
                    // non-zero: "0" is false and "5" is true.
                    if (int.TryParse(raw, out var iB)) return iB != 0;
                }

                if (targetType == typeof(DateTime))
                {
                    if (DateTime.TryParse(raw, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dt)) return dt;
                }                              
            }
            catch
            {
                //no worries
            }
            
            // Reached when parsing fails or the target type is not handled here (such as long or
            // Guid); the caller then assigns the string itself to the column.
            return raw;
        }
    }
}
