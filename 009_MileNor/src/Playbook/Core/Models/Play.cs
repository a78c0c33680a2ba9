using System;
using System.Collections.Generic;
using System.Data;
using System.Text.Json.Serialization;
using MileNor.Core;

namespace MileNor.Playbook.Core.Models
{
    public class Play
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("playFieldValues")]
        public Dictionary<string, string> PlayFieldValues { get; set; }

        [JsonPropertyName("originalOrder")] 
        public int OriginalOrder { get; set; }

        /// <summary>
        /// Represents the snap clips associated with the play
        /// </summary>
        [JsonPropertyName("clips")]
        public List<Clip> Clips { get; set; }

        /// <summary>
        /// Build a DataTable for a given set of plays.
        /// </summary>
        public static DataTable ToDataTable(
            IEnumerable<Play> plays,
            MileNor.Core.Models.Settings.JALRITECColumnSet columnSet,
            List<MileNor.Core.Models.GridIndicator> indicators = null)
        {
            // Column order is indicator columns, then column-set columns, then the hidden
            // "jalritec.play" column. combined holds the first two groups in table order, so vals[i]
            // fills column i.
            var table = new DataTable();

            // combine indicator columns first (if any) then data columns
            var combined = new List<(string ColumnName, Type ColType)>();

            if (indicators != null)
            {
                foreach (var ind in indicators)
                {
                    // An indicator whose column name already exists is skipped without a message;
                    // the first indicator with that name keeps the column.
                    if (table.Columns.Contains(ind.ColumnName)) continue;
                    var t = ind.DataType;
                    var col = table.Columns.Add(ind.ColumnName, t);
                    col.Caption = ind.Caption;
                    combined.Add((ind.ColumnName, t));
                }
            }

            foreach (var col in columnSet.Columns)
            {
                // Names clash across both groups: a column-set entry that repeats an indicator
                // column or an earlier entry is skipped, and the first one keeps the column.
                if (table.Columns.Contains(col.TemplateName))
                {
                    ServiceRegistry.MessageService.HandleInformation(
                        $"Duplicate column '{col.TemplateName}' in column set '{columnSet.Name}' ignored.", null, true);
                    continue; // skip duplicates
                }

                var t = col.GetSystemType();
                var dc = table.Columns.Add(col.TemplateName, t);
                dc.Caption = col.Name;
                combined.Add((col.TemplateName, t));
            }

            // Add a hidden/non-visible column to hold the Play object reference
            var playCol = new DataColumn("jalritec.play", typeof(object));
            // This column must come after the data columns. The value array has only
            // combined.Count items, so Rows.Add leaves this last column at its default until it is
            // set below. ToPlay and ToPlays find the column by this name.
            table.Columns.Add(playCol);

            foreach (var p in plays)
            {
                var vals = new object[combined.Count];
                for (int i = 0; i < combined.Count; i++)
                {
                    var cName = combined[i].ColumnName;
                    var colType = combined[i].ColType;
                    string s = null;
                    // A null PlayFieldValues makes every data column DBNull for this play.
                    if (p.PlayFieldValues != null)
                        p.PlayFieldValues.TryGetValue(cName, out s);

                    // A value that is missing, null or empty becomes DBNull rather than "", so
                    // typed columns never receive a string.
                    if (string.IsNullOrEmpty(s))
                    {
                        vals[i] = System.DBNull.Value;
                    }
                    else
                    {
                        try
                        {
                            // Numbers and dates parse with the invariant culture, so "1.5" reads
                            // as 1.5 in any locale. bool.Parse accepts only "true" or "false" in
                            // any case. A value like "abc" or "3000000000" in an int column
                            // becomes DBNull instead of failing the whole table.
                            if (colType == typeof(int)) vals[i] = int.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                            else if (colType == typeof(double)) vals[i] = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                            else if (colType == typeof(bool)) vals[i] = bool.Parse(s);
                            else if (colType == typeof(System.DateTime)) vals[i] = System.DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                            else vals[i] = s;
                        }
                        catch
                        {
                            vals[i] = System.DBNull.Value; // fallback for parse errors
                        }
                    }
                }

                // The Play reference is stored so that a selected grid row can be mapped back to
                // its play.
                var row = table.Rows.Add(vals);
                // set hidden play object
                row["jalritec.play"] = p;
            }

            return table;
        }
        
        /// <summary>
        /// Build a DataTable for a given list of plays, but only includes the provided columns.
        /// </summary>
        public static DataTable ToDataTable(
            IEnumerable<Play> plays,
            List<MileNor.Core.Models.Settings.JALRITECColumnSet.JALRITECColumn> columns,
            DataRow[] rows,
            bool exportFieldName)
        {
            // This export overload adds no indicator columns and no "jalritec.play" column, so ToPlay
            // and ToPlays return nothing for its rows.
            var table = new DataTable();
            var combined = new List<(string ColumnName, Type ColType)>();

            foreach (var col in columns)
            {
                if (table.Columns.Contains(col.TemplateName)) continue;
                var t = col.GetSystemType();
                var dc = table.Columns.Add(col.TemplateName, t);
                // The caption is the display name when exportFieldName is true, otherwise the
                // template name.
                dc.Caption = exportFieldName ? col.Name : col.TemplateName;
                combined.Add((col.TemplateName, t));
            }

            foreach (var p in plays)
            {
                var vals = new object[combined.Count];
                for (int i = 0; i < combined.Count; i++)
                {
                    var cName = combined[i].ColumnName;
                    var colType = combined[i].ColType;
                    string s = null;
                    if (p.PlayFieldValues != null)
                        p.PlayFieldValues.TryGetValue(cName, out s);

                    if (string.IsNullOrEmpty(s))
                    {
                        vals[i] = System.DBNull.Value;
                    }
                    else
                    {
                        try
                        {
                            if (colType == typeof(int)) vals[i] = int.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                            else if (colType == typeof(double)) vals[i] = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                            else if (colType == typeof(bool)) vals[i] = bool.Parse(s);
                            else if (colType == typeof(System.DateTime)) vals[i] = System.DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                            else vals[i] = s;
                        }
                        catch
                        {
                            vals[i] = System.DBNull.Value; // fallback for parse errors
                        }
                    }
                }

                var row = table.Rows.Add(vals);
            }

            return table;
        }
        
        /// <summary>
        /// Given a list of datarow object, return the corresponding plays.
        /// </summary>
        /// <param name="rows">Data Rows</param>
        public static IEnumerable<Play> ToPlays(DataRow[] rows)
        {
            // The column index is read from the first row's table and reused for every row, so all
            // rows must have "jalritec.play" at the same position. A null or empty array, or a table
            // without that column, yields nothing. Null rows and cells that do not hold a Play are
            // skipped. As an iterator, none of this runs until enumeration.
            if (rows == null || rows.Length == 0) yield break;
            var firstTable = rows[0]?.Table;
            if (firstTable == null) yield break;
            int playColIndex = firstTable.Columns.IndexOf("jalritec.play");
            if (playColIndex < 0) yield break;

            for (int i = 0; i < rows.Length; i++)
            {
                var row = rows[i];
                if (row == null) continue;
                var val = row[playColIndex];
                if (val is Play p) yield return p;
            }
        }
        
        /// <summary>
        /// Returns null for a null row, for a table without "jalritec.play", or for a cell that does not
        /// hold a Play.
        /// </summary>
        public static Play ToPlay(DataRow row)
        {
            if (row == null) return null;
            var table = row.Table;
            if (table == null) return null;
            int playColIndex = table.Columns.IndexOf("jalritec.play");
            if (playColIndex < 0) return null;
            var val = row[playColIndex];
            if (val is Play p) return p;
            return null;
        }
        
    }
    
    public class Clip
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }
        
        [JsonPropertyName("angle")] 
        public string Angle { get; set; }
        
        [JsonPropertyName("angleId")]
        public string AngleId { get; set; }

        [JsonPropertyName("isCutup")]
        public bool IsCutup { get; set; }
        
        [JsonPropertyName("frameStart")]
        public int FrameStart { get; set; }
        
        [JsonPropertyName("frameEnd")]
        public int FrameEnd { get; set; }
        
        [JsonPropertyName("url")]
        public string Url { get; set; }
        
        [JsonPropertyName("duration")] 
        public double Duration { get; set; }
        
        [JsonPropertyName("snapTime")]
        public int SnapTime { get; set; }
        
        [JsonPropertyName("snapConfidence")] 
        public double SnapConfidence { get; set; }
        
        [JsonPropertyName("mediaTime")] 
        public System.DateTime MediaTime { get; set; }

    }
}
