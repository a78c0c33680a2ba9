/*
 * Maps System.Drawing.Color to and from JSON as one 32-bit ARGB integer. Write emits it as a
 * number, and Read accepts it either as a JSON number or as a numeric string. Read falls back to
 * Color.Black for null or for a value it can't parse.
 */
using System;
using System.Drawing;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MileNor.Core.Converters
{
    public class ColorConverter : JsonConverter<Color>
    {
        public override Color Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Handle null token
            if (reader.TokenType == JsonTokenType.Null)
            {
                return Color.Black;
            }

            // Handle number token
            if (reader.TokenType == JsonTokenType.Number && reader.TryGetInt32(out var argb))
            {
                return Color.FromArgb(argb);
            }

            // Handle string token
            string value = reader.GetString();
            if (!string.IsNullOrEmpty(value) && int.TryParse(value, out argb))
            {
                return Color.FromArgb(argb);
            }

            // Default to black if deserialization fails
            return Color.Black;
        }

        public override void Write(Utf8JsonWriter writer, Color value, JsonSerializerOptions options)
        {
            // ToArgb packs alpha, red, green and blue into one int, so opaque white is written as
            // -1 and FromArgb in Read turns -1 back into the same ARGB value.
            writer.WriteNumberValue(value.ToArgb());
        }
    }
}
