using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MileNor.Core.Converters
{
    /// <summary>
    /// Custom JsonConverter for SizeF, supporting:
    ///  - String format: "width,height"
    ///  - Array format: [ width, height ]
    /// </summary>
    public class SizeFConverter : JsonConverter<SizeF>
    {
        /// <summary>
        /// Write uses InvariantCulture, so its decimal point is always '.' and never collides with
        /// this comma.
        /// </summary>
        private readonly char[] Separator = [','];

        /// <summary>
        /// Reads a SizeF from JSON, supporting both string and array formats.
        /// </summary>
        /// <param name="reader">The UTF8 JSON reader.</param>
        /// <param name="typeToConvert">The type to convert.</param>
        /// <param name="options">Serializer options.</param>
        /// <returns>The deserialized SizeF value.</returns>
        public override SizeF Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Null, blank and malformed input all return SizeF.Empty, which cannot be told apart
            // from a real 0×0 size.
            if (reader.TokenType == JsonTokenType.Null)
            {
                return SizeF.Empty;
            }

            // Case 1: Simple string - "width,height"
            if (reader.TokenType == JsonTokenType.String)
            {
                string value = reader.GetString();

                if (string.IsNullOrWhiteSpace(value))
                {
                    return SizeF.Empty;
                }

                // RemoveEmptyEntries lets "3,,4" still yield two parts. A value like "3,4,5"
                // yields three parts and falls back to Empty.
                string[] parts = value.Split(Separator, StringSplitOptions.RemoveEmptyEntries);

                // For example, "10.5, 20" gives width 10.5 and height 20. Parsing is
                // culture-invariant, so "10,5" is read as two numbers.
                if (parts.Length == 2 &&
                    float.TryParse(parts[0]?.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float width) &&
                    float.TryParse(parts[1]?.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float height))
                {
                    return new SizeF(width, height);
                }

                // Fallback to empty on parse failure
            }
            // Case 2: Array format - [ width, height ]
            else if (reader.TokenType == JsonTokenType.StartArray)
            {
                // Move to first element
                reader.Read();

                // Exactly two numbers are accepted. A third element fails the EndArray check and
                // returns Empty.
                if (reader.TryGetSingle(out float w) &&
                    reader.Read() &&
                    reader.TryGetSingle(out float h) &&
                    reader.Read() && reader.TokenType == JsonTokenType.EndArray)
                {
                    return new SizeF(w, h);
                }
            }
            // Any other token type - return empty
            return SizeF.Empty;
        }

        /// <summary>
        /// Writes a SizeF as a simple string "width,height".
        /// </summary>
        /// <param name="writer">The UTF8 JSON writer.</param>
        /// <param name="value">The SizeF value to serialize.</param>
        /// <param name="options">Serializer options.</param>
        public override void Write(
            Utf8JsonWriter writer,
            SizeF value,
            JsonSerializerOptions options)
        {
            // For example, a size of 10.5 by 20 is written as "10.5,20", which the string branch
            // of Read parses back.
            writer.WriteStringValue(string.Format(
                CultureInfo.InvariantCulture,
                "{0},{1}",
                value.Width,
                value.Height));
        }
    }
}
