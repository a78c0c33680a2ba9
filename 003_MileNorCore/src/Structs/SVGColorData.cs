/*
 * Immutable description of an SVG fill, serialized to JSON by SvgColorDataConverter. Type records
 * which constructor built it. SingleColor sets only Name and HexColor and leaves the coordinates
 * and Stops null. Gradient leaves HexColor null and always has a non-null Stops list. Readers
 * should check Type before using either set of fields.
 */
using System.Collections.Generic;
using DevExpress.Utils.Svg;
using MileNor.Core.Enums;
using System.Text.Json.Serialization;

namespace MileNor.Core.Structs
{
    /// <summary>
    /// The properties are get-only and there is no parameterless constructor, so reading and
    /// writing JSON depends on this converter.
    /// </summary>
    [JsonConverter(typeof(SvgColorDataConverter))]
    public class SvgColorData
    {
        public string Name { get; }
        public ColorType Type { get; }
        public string HexColor { get; }              // For solid color fills
        public SvgCoordinateUnits GradientUnits { get; }
        public SvgGradientSpreadMethod SpreadMethod { get; }
        public SvgUnit StartX { get; }
        public SvgUnit StartY { get; }
        public SvgUnit EndX { get; }
        public List<GradientStopData> Stops { get; }

        public SvgUnit EndY { get; }

        // Constructor for solid color fill
        public SvgColorData(string name, string hexColor)
        {
            Name = name;
            Type = ColorType.SingleColor;
            HexColor = hexColor;
            GradientUnits = default(SvgCoordinateUnits);
            // A solid fill still reports Pad as its spread method.
            SpreadMethod = SvgGradientSpreadMethod.Pad;
            StartX = null;
            StartY = null;
            EndX = null;
            EndY = null;
            Stops = null;
        }

        // Constructor for gradient
        public SvgColorData(
            string name,
            SvgCoordinateUnits gradientUnits,
            SvgGradientSpreadMethod spreadMethod,
            SvgUnit startX,
            SvgUnit startY,
            SvgUnit endX,
            SvgUnit endY,
            List<GradientStopData> stops)
        {
            Name = name;
            Type = ColorType.Gradient;
            HexColor = null;
            GradientUnits = gradientUnits;
            SpreadMethod = spreadMethod;
            StartX = startX;
            StartY = startY;
            EndX = endX;
            EndY = endY;
            // A null stop list becomes an empty one, so gradient code can enumerate Stops without
            // a null check.
            Stops = stops ?? new List<GradientStopData>();
        }
    }
}
