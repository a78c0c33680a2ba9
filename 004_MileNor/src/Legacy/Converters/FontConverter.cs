using System;
using System.Drawing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MileNor.Legacy.Converters
{
    /// <summary>
    /// Writes System.Drawing.Font to JSON as an object with Name, Size and Style,
    /// and reads it from that object or from a pipe-delimited string: Name|Size|Style.
    /// </summary>
    internal class FontConverter : JsonConverter<Font>
    {
        private readonly char seperator = '|';

        private const string Prop_Name = "Name";
        private const string Prop_Size = "Size";
        private const string Prop_Style = "Style";

        public override void WriteJson(JsonWriter writer, Font value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            // Style is stored as its flag value, so Bold plus Italic is written as 3.
            var fontObject = new JObject
            {
                [Prop_Name] = value.Name,
                [Prop_Size] = value.Size,
                [Prop_Style] = (int)value.Style
            };

            fontObject.WriteTo(writer);
        }

        public override Font ReadJson(JsonReader reader, Type objectType, Font existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            try
            {
                // Handle case where the value is the object WriteJson writes
                if (reader.TokenType == JsonToken.StartObject)
                {
                    var fontObject = JObject.Load(reader);
                    var objectFamily = new FontFamily((string)fontObject[Prop_Name]);
                    return new Font(objectFamily, (float)fontObject[Prop_Size], (FontStyle)(int)fontObject[Prop_Style]);
                }

                // Handle case where the value is a string
                string fontDefinition = reader.Value as string;
                if (!string.IsNullOrEmpty(fontDefinition))
                {
                    string[] parts = fontDefinition.Split(seperator);
                    // Exactly three parts are required, so a name containing '|' gets the default
                    // font.
                    if (parts.Length == 3)
                    {
                        float size;
                        FontStyle style;

                        // The size is parsed with the current culture, so "10.5" and "10,5" read
                        // differently by machine; style accepts names ("Bold, Italic") or numbers
                        // ("3").
                        if (float.TryParse(parts[1], out size) && Enum.TryParse(parts[2], out style))
                        {
                            // An unknown family name throws here and ends in the default font.
                            var fontFamily = new FontFamily(parts[0]);
                            return new Font(fontFamily, size, style);
                        }
                    }
                }
            }
            catch
            {
                // Silently fall back to SystemFonts.DefaultFont on any error
            }

            // Null, empty, unreadable or other non-string tokens end here.
            return SystemFonts.DefaultFont;
        }
    }
}
