using MileNor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Represents a set of tag plays, containing the tag name, column names, column mappings, table data and tag play JSON.
    /// </summary>
    public class TagPlayData
    {
        public string TagName { get; set; }
  
        public List<string> Data { get; set; } = new List<string>();
        
        public List<string> HeaderColumnNames { get; set; } = new List<string>();

        public List<string> PeriodColumnNames { get; set; } = new List<string>();

        /// <summary>
        /// Column name mappings: key = original name from template data, value = mapped name to use for binding.
        /// </summary>
        public Dictionary<string, string> ColumnMappings { get; set; } = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );

        public DataTable Table { get; set; }

        /// <summary>
        /// Returns the tag play JSON at the selected index, with column names remapped if any mappings exist.
        /// </summary>
        public bool TryGetPlayData( int idx, out string json )
        {
            // A null Data or an index out of range returns false with a null json instead of
            // throwing.
            if ( Data is not null && idx >= 0 && idx < Data.Count )
            {
                json = Data[idx];
                // With no mappings, the stored string is returned unchanged and never
                // round-tripped through JSON.
                if ( ColumnMappings is not null && ColumnMappings.Count > 0 )
                {
                    // Entries are stored in tag form. They are converted to JSON, renamed, then
                    // converted back.
                    var tempJson = JsonTagHelper.TagToJson( json );
                    var original = JsonSerializer.Deserialize<Dictionary<string, object>>( tempJson );
                    // Keys that differ only by case collide here. The first one seen is kept.
                    var remapped = new Dictionary<string, object>( StringComparer.OrdinalIgnoreCase );
                    foreach ( var kvp in original )
                    {
                        // An empty mapped value keeps the original key. For example,
                        // {"Qty":"Quantity"} turns {"qty":5,"Name":"x"} into
                        // {"Quantity":5,"Name":"x"} when the default case-insensitive dictionary
                        // is in use.
                        string newKey = ColumnMappings.ContainsKey( kvp.Key ) && !string.IsNullOrEmpty( ColumnMappings[kvp.Key] )
                                        ? ColumnMappings[kvp.Key]
                                        : kvp.Key;

                        // Skip empty keys, and silently skip duplicates (first mapping wins)
                        if ( string.IsNullOrEmpty( newKey ) || remapped.ContainsKey( newKey ) )
                            continue;

                        remapped.Add( newKey, kvp.Value );
                    }

                    // Values deserialise as JsonElement, so they are written back as the same
                    // JSON.
                    tempJson = JsonSerializer.Serialize( remapped );
                    json = JsonTagHelper.JsonToTag( tempJson );
                }
                return true;
            }
            else
            {
                json = null;
                return false;
            }
        }
    }
}
