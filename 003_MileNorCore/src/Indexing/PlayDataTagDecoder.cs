/*
 * Decides whether a tag carries JSON play data, and flattens such a value into a case-insensitive
 * map of its top-level scalar fields. Both methods first pass the value through
 * JsonTagHelper.TagToJson, so detection and parsing see the same text. AsposePlayFileReader uses
 * IsJsonBlob to keep blobs out of raw tags and Decode to fill PlayDataFields.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using MileNor.Core.Helpers;

namespace MileNor.Core.Indexing
{
    /// <summary>
    /// Recognizes and decodes tag values that carry play data as JSON.
    /// </summary>
    public static class PlayDataTagDecoder
    {
        /// <summary>
        /// A key in this list marks the value as a blob whatever the value holds, even when it is
        /// empty.
        /// </summary>
        private static readonly HashSet<string> JsonTagKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "PlayData", "LantatraPlayData", "HudlIqPlayData", "User.PlayInfo", "VideoInfo", "ScoutPlayData"
        };

        /// <summary>True when the tag value is (or its key implies) a JSON play-data blob.</summary>
        public static bool IsJsonBlob(string key, string value)
        {
            if (!string.IsNullOrEmpty(key) && JsonTagKeys.Contains(key))
            {
                return true;
            }
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            // Without a listed key, the value counts as JSON only when its converted text starts
            // with a brace or bracket after any leading whitespace.
            string normalized = JsonTagHelper.TagToJson(value).TrimStart();
            return normalized.StartsWith("{") || normalized.StartsWith("[");
        }

        /// <summary>Reads the top-level scalar properties of a play-data JSON tag into key/value fields; nested objects and arrays are skipped.</summary>
        public static Dictionary<string, string> Decode(string tagValue)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(tagValue))
            {
                return fields;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(JsonTagHelper.TagToJson(tagValue)))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        return fields;
                    }
                    foreach (JsonProperty property in doc.RootElement.EnumerateObject())
                    {
                        // Names are compared case-insensitively, so for {"Down":3,"down":4} only
                        // Down = "3" is kept.
                        if (string.IsNullOrEmpty(property.Name) || fields.ContainsKey(property.Name))
                        {
                            continue;
                        }
                        string text = ToText(property.Value);
                        if (text != null)
                        {
                            fields[property.Name] = text;
                        }
                    }
                }
            }
            catch (JsonException)
            {
                // Any JSON error discards the fields already read, so a malformed value yields an
                // empty map rather than a partial one.
                fields.Clear();
            }
            return fields;
        }

        private static string ToText(JsonElement value)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.String:
                    return value.GetString();
                case JsonValueKind.Number:
                    // Raw text keeps a number's written form, so 1.50 stays "1.50". Null, objects
                    // and arrays return null and are skipped.
                    return value.GetRawText();
                case JsonValueKind.True:
                    return "true";
                case JsonValueKind.False:
                    return "false";
                default:
                    return null;
            }
        }
    }
}
