/*
 * Turns a two-line comma-separated text into a dictionary whose keys ignore letter case. The first
 * non-blank line gives the keys and the second gives the values, matched by column position. Any
 * later lines are ignored.
 */
using System;
using System.Collections.Generic;

namespace MileNor.Core.Helpers
{
    public static class CSVDictionaryHelper
    {
        private static readonly string[] newLine = new string[] { "\n" };
        private static readonly string[] comma = new string[] { "," };

        public static Dictionary<string, string> ToDictionary(string csvData)
        {
            var metadataDictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!string.IsNullOrEmpty(csvData))
            {
                // Splitting on "\n" with empty entries removed skips blank lines. With fewer than
                // two non-blank lines the result is an empty dictionary.
                var lines = csvData.Split(newLine, StringSplitOptions.RemoveEmptyEntries);
                if (lines.Length > 1)
                {
                    string[] keys = lines[0].Split(comma, StringSplitOptions.None);
                    string[] values = lines[1].Split(comma, StringSplitOptions.None);
                    // Fields are split on plain commas, with no quote handling. For example,
                    // "Name,Team\nSmith," gives Name=Smith and Team=null. Empty keys are skipped,
                    // and a key repeated in any letter case makes Add throw.
                    for (var i = 0; i < keys.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(keys[i]))
                        {
                            var val = i < values.Length ? values[i] : null;
                            if (string.IsNullOrWhiteSpace(val))
                                val = null;
                            metadataDictionary.Add(keys[i], val);
                        }
                    }
                }
            }
            return metadataDictionary;
        }
    }
}
