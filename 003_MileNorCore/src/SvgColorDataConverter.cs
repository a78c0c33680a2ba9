/*
 * Reads and writes an SVG colour, either a single colour or a gradient, as one flat JSON object.
 * Write always emits every property, whatever the colour type. Read accepts the properties in any
 * order and skips unknown ones, then uses Type to pick which constructor gets the collected
 * values. Enum, unit and stop values go through JsonSerializer with the caller's options, so both
 * sides need matching options (for example for enums as strings) for a round trip to work.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using DevExpress.Utils.Svg;
using MileNor.Core.Structs;
using MileNor.Core.Enums;

public class SvgColorDataConverter : JsonConverter<SvgColorData>
{
    public override SvgColorData Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartObject)
            throw new JsonException("Expected StartObject token");

        string name = null;
        // Defaults apply when a property is absent: an object with no Type is read as a single
        // colour, and a gradient with no SpreadMethod uses Pad.
        ColorType colorType = ColorType.SingleColor;
        string hexColor = null;
        SvgCoordinateUnits gradientUnits = default(SvgCoordinateUnits);
        SvgGradientSpreadMethod spreadMethod = SvgGradientSpreadMethod.Pad;
        SvgUnit startX = null, startY = null, endX = null, endY = null;
        List<GradientStopData> stops = null;

        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
                break;

            if (reader.TokenType != JsonTokenType.PropertyName)
                throw new JsonException("Expected PropertyName token");

            string propertyName = reader.GetString();
            // Moves from the property name onto its value token. Each case below must consume
            // exactly that value, so the next loop pass lands on a property name or the closing
            // brace.
            reader.Read();

            switch (propertyName)
            {
                case "Name":
                    name = reader.GetString();
                    break;
                case "Type":
                    // Deserialize with a ref reader consumes the whole value, nested objects or
                    // arrays included, and leaves the reader on its last token.
                    colorType = JsonSerializer.Deserialize<ColorType>(ref reader, options);
                    break;
                case "HexColor":
                    hexColor = reader.GetString();
                    break;
                case "GradientUnits":
                    gradientUnits = JsonSerializer.Deserialize<SvgCoordinateUnits>(ref reader, options);
                    break;
                case "SpreadMethod":
                    spreadMethod = JsonSerializer.Deserialize<SvgGradientSpreadMethod>(ref reader, options);
                    break;
                case "StartX":
                    startX = JsonSerializer.Deserialize<SvgUnit>(ref reader, options);
                    break;
                case "StartY":
                    startY = JsonSerializer.Deserialize<SvgUnit>(ref reader, options);
                    break;
                case "EndX":
                    endX = JsonSerializer.Deserialize<SvgUnit>(ref reader, options);
                    break;
                case "EndY":
                    endY = JsonSerializer.Deserialize<SvgUnit>(ref reader, options);
                    break;
                case "Stops":
                    stops = JsonSerializer.Deserialize<List<GradientStopData>>(ref reader, options);
                    break;
                default:
                    // Skip passes over the complete value of an unrecognised property, so extra
                    // fields do not break reading.
                    reader.Skip();
                    break;
            }
        }

        // Name is the only required field; a missing or empty name fails the whole read even if
        // the colour data is complete.
        if (string.IsNullOrEmpty(name))
            throw new JsonException("Name is required");

        // Only the fields that matter for the chosen type are passed on. HexColor is dropped for
        // gradients, and the gradient fields are dropped for single colours. Any other ColorType
        // value is rejected.
        if (colorType == ColorType.SingleColor)
            return new SvgColorData(name, hexColor);
        else if (colorType == ColorType.Gradient)
            return new SvgColorData(name, gradientUnits, spreadMethod, startX, startY, endX, endY, stops);
        else
            throw new JsonException("Invalid ColorType");
    }

    public override void Write(Utf8JsonWriter writer, SvgColorData value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();

        writer.WriteString("Name", value.Name);
        writer.WritePropertyName("Type");
        JsonSerializer.Serialize(writer, value.Type, options);

        // Written even for gradients; Read then ignores it for that type.
        writer.WriteString("HexColor", value.HexColor);

        writer.WritePropertyName("GradientUnits");
        JsonSerializer.Serialize(writer, value.GradientUnits, options);

        writer.WritePropertyName("SpreadMethod");
        JsonSerializer.Serialize(writer, value.SpreadMethod, options);

        writer.WritePropertyName("StartX");
        JsonSerializer.Serialize(writer, value.StartX, options);

        writer.WritePropertyName("StartY");
        JsonSerializer.Serialize(writer, value.StartY, options);

        writer.WritePropertyName("EndX");
        JsonSerializer.Serialize(writer, value.EndX, options);

        writer.WritePropertyName("EndY");
        JsonSerializer.Serialize(writer, value.EndY, options);

        writer.WritePropertyName("Stops");
        JsonSerializer.Serialize(writer, value.Stops, options);

        writer.WriteEndObject();
    }
}
