using System;
using System.Drawing;
using Newtonsoft.Json;

namespace MileNor.Legacy.Converters
{
    /// <summary>
    /// Writes System.Drawing.Color to JSON as an HTML color string and reads it back from an HTML color string or an integer (ARGB).
    /// </summary>
    internal class ColorConverter : JsonConverter<Color>
    {
        /// <summary>
        /// Named colors are written by name ("Red"), others as "#RRGGBB"; alpha is not kept.
        /// </summary>
        public override void WriteJson(JsonWriter writer, Color value, JsonSerializer serializer)
        {
            try
            {
                // Write the color as an HTML color string
                string htmlColor = ColorTranslator.ToHtml(value);
                writer.WriteValue(htmlColor);
            }
            catch
            {
                // Fallback to Color.Black on any error
                writer.WriteValue(Color.Black.Name);
            }
        }

        public override Color ReadJson(JsonReader reader, Type objectType, Color existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            try
            {
                if (reader.Value != null)
                {
                    string htmlColor = reader.Value.ToString();
                    if (!string.IsNullOrEmpty(htmlColor))
                    {
                        int value;
                        // Whole-number text is read as ARGB; any other text is read as an HTML
                        // color string, and unreadable text returns Color.Black.
                        if (int.TryParse(htmlColor, out value))
                        {
                            // The integer packs alpha in the high byte: -16777216 (0xFF000000)
                            // gives opaque black.
                            return Color.FromArgb(value);
                        }
                        return ColorTranslator.FromHtml(htmlColor);
                    }
                }
            }
            catch
            {
                // Silently fall back to Color.Black on any parsing error
            }

            return Color.Black;
        }
    }
}
