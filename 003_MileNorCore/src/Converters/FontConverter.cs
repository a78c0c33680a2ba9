/*
 * Stores a System.Drawing.Font as the single string "family|size|style", such as "Arial|12|Bold".
 * Read splits on the separator and rebuilds the font, substituting the Segoe UI family if the
 * named family can't be created. Any other malformed value becomes a 24-point bold Segoe UI font.
 */
using System;
using System.Drawing;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MileNor.Core.Converters
{
    public class FontConverter : JsonConverter<Font>
    {
        private const char Separator = '|';

        public override Font Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string value = reader.GetString();

            if (!string.IsNullOrEmpty(value))
            {
                // A family name that contains '|' splits into more than three tokens, so it fails
                // the length check and gets the default font.
                string[] tokens = value.Split(Separator);
                if (tokens.Length == 3 &&
                    float.TryParse(tokens[1], out var size) &&
                    Enum.TryParse(tokens[2], out FontStyle style))
                {
                    try
                    {
                        var fontFamily = new FontFamily(tokens[0]);
                        return new Font(fontFamily, size, style);
                    }
                    catch
                    {
                        // Return a default font if the FontFamily creation fails.
                        return new Font(new FontFamily("Segoe UI"), size, style);
                    }
                }
            }

            // Return a default font if the value is not valid.
            return new Font(new FontFamily("Segoe UI"), 24, FontStyle.Bold);
        }

        public override void Write(Utf8JsonWriter writer, Font value, JsonSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            var sb = new StringBuilder();
            sb.Append(value.FontFamily.Name);
            sb.Append(Separator);
            sb.Append(value.Size);
            sb.Append(Separator);
            // Style is written by its enum name, so combined flags come out as "Bold, Italic",
            // which Enum.TryParse in Read parses back to the same flags.
            sb.Append(value.Style);

            writer.WriteStringValue(sb.ToString());
        }
    }
}
