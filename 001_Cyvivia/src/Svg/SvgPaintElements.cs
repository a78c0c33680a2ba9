/*
 * Models SVG gradient, stop and pattern paint elements, and parses CSS colour text for them.
 * Gradient properties and stops come from a walk along a chain of referenced gradients.
 * Coordinates are read as strings from that walk and turned into lengths, with percentages
 * rescaled to fractions. StopColorReader joins SvgColor.TryParse and SvgColor.WithOpacity so that
 * a stop's colour and its opacity property become one ARGB colour.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// Base of linear and radial gradients. Attributes and stops that a gradient leaves out are taken
/// from the gradient its href names.
/// </summary>
internal class GradientElement : StyledSvgElement
{
    public GradientElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgEnumeration GradientUnits
    {
        // The unit text is looked up along the reference chain, so a gradient without
        // gradientUnits uses the units of a gradient it references.
        get { return SvgEnumeration.ParseUnits(GetGradientAttribute("gradientUnits"), CoordinateUnits.ObjectBoundingBox); }
    }

    public SvgAnimated<TransformElement> GradientTransform
    {
        get { return new SvgAnimated<TransformElement>(new TransformElement(GetGradientAttribute("gradientTransform"))); }
    }

    /// <summary>
    /// pad gives 0, reflect 1, repeat 2.
    /// </summary>
    public SvgEnumeration SpreadMethod
    {
        get
        {
            string spread = GetGradientAttribute("spreadMethod");
            // Any other text gives 0, including "" when no gradient in the chain sets
            // spreadMethod.
            return new SvgEnumeration((ushort)(spread == "reflect" ? 1 : spread == "repeat" ? 2 : 0));
        }
    }

    public XmlNodeList Stops
    {
        get
        {
            // The first gradient in the chain with at least one StopElement child supplies every
            // stop; stops are never merged across gradients.
            for (GradientElement gradient = this; gradient != null; gradient = gradient.ReferencedGradient)
            {
                var stops = new List<XmlNode>();
                foreach (XmlNode child in gradient.ChildNodes)
                {
                    if (child is StopElement)
                        stops.Add(child);
                }

                if (stops.Count > 0)
                    return new SvgNodeList(stops);
            }

            // Reached when no gradient in the chain has a stop child, so callers get an empty
            // list, not null.
            return new SvgNodeList(new List<XmlNode>());
        }
    }

    private GradientElement ReferencedGradient
    {
        get
        {
            var gradient = ReferencedElement as GradientElement;
            // A referent that is not a gradient becomes null through the cast, and a gradient
            // naming itself also gives null, so both end a walk.
            return gradient != this ? gradient : null;
        }
    }

    protected string GetGradientAttribute(string name)
    {
        // Add returns false for a gradient already seen, so a cycle such as A to B to A ends the
        // walk and the result is "".
        var visited = new HashSet<GradientElement>();
        for (GradientElement gradient = this; gradient != null && visited.Add(gradient); gradient = gradient.ReferencedGradient)
        {
            // Presence decides, not content: an attribute that is present but empty ends the
            // search and returns "".
            if (gradient.HasAttribute(name))
                return gradient.GetAttribute(name);
        }

        // Callers treat "" as unset and use their own defaults.
        return "";
    }

    /// <summary>
    /// A coordinate: percentages become fractions ("50%" gives 0.5), other lengths user units.
    /// </summary>
    protected SvgAnimated<SvgLength> Coordinate(string name, LengthUsage usage, string defaultText)
    {
        // When the chain has no such attribute, text is "" and SvgLength falls back to
        // defaultText.
        string text = GetGradientAttribute(name);
        var length = new SvgLength(this, name, usage, text, defaultText);
        // For "50%", ValueInSpecifiedUnits is 50, so the length is rebuilt from "0.5". The
        // invariant culture keeps the decimal point as "." whatever the current locale is.
        if (length.UnitType == Unit.Percentage)
            length = new SvgLength(this, name, usage, (length.ValueInSpecifiedUnits / 100).ToString(CultureInfo.InvariantCulture));

        return new SvgAnimated<SvgLength>(length);
    }
}

internal class LinearGradientElement : GradientElement
{
    public LinearGradientElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    /// <summary>
    /// With the defaults the vector runs from (0, 0) to (1, 0), a horizontal sweep across the box.
    /// </summary>
    public SvgAnimated<SvgLength> X1 { get { return Coordinate("x1", LengthUsage.Horizontal, "0%"); } }
    public SvgAnimated<SvgLength> Y1 { get { return Coordinate("y1", LengthUsage.Vertical, "0%"); } }
    public SvgAnimated<SvgLength> X2 { get { return Coordinate("x2", LengthUsage.Horizontal, "100%"); } }
    public SvgAnimated<SvgLength> Y2 { get { return Coordinate("y2", LengthUsage.Vertical, "0%"); } }
}

internal class RadialGradientElement : GradientElement
{
    public RadialGradientElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgAnimated<SvgLength> Cx { get { return Coordinate("cx", LengthUsage.Horizontal, "50%"); } }
    public SvgAnimated<SvgLength> Cy { get { return Coordinate("cy", LengthUsage.Vertical, "50%"); } }
    /// <summary>
    /// The radius uses LengthUsage.Other because it belongs to neither the horizontal nor the
    /// vertical axis.
    /// </summary>
    public SvgAnimated<SvgLength> R { get { return Coordinate("r", LengthUsage.Other, "50%"); } }

    /// <summary>
    /// The focus defaults to the centre.
    /// </summary>
    public SvgAnimated<SvgLength> Fx { get { return GetGradientAttribute("fx") != "" ? Coordinate("fx", LengthUsage.Horizontal, "50%") : Cx; } }
    /// <summary>
    /// Each focus coordinate falls back on its own, so fx without fy gives a focus at (fx, cy).
    /// </summary>
    public SvgAnimated<SvgLength> Fy { get { return GetGradientAttribute("fy") != "" ? Coordinate("fy", LengthUsage.Vertical, "50%") : Cy; } }
}

internal class StopElement : StyledSvgElement
{
    public StopElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    /// <summary>
    /// The offset in percent: "0.3" and "30%" both give 30.
    /// </summary>
    public double Offset
    {
        get
        {
            var offset = new SvgLength(this, "offset", LengthUsage.Other, GetAttribute("offset"), "0");
            // The result is not clamped. A missing offset takes the default "0" and gives 0.
            return offset.UnitType == Unit.Percentage ? offset.ValueInSpecifiedUnits : offset.ValueInSpecifiedUnits * 100;
        }
    }
}

/// <summary>
/// The colour of a gradient stop, with stop-opacity as its alpha.
/// </summary>
internal class StopColorReader
{
    public StopColorReader(StopElement stop, string property)
    {
        System.Drawing.Color color;
        // A missing or unparsable colour becomes opaque black.
        if (!SvgColor.TryParse(stop.GetStyleValue(property), stop, out color))
            color = System.Drawing.Color.Black;

        // The opacity property name is derived from the colour property name, so "stop-color"
        // reads "stop-opacity".
        Color = SvgColor.WithOpacity(color, stop.GetStyleValue(property.Replace("color", "opacity")));
    }

    public System.Drawing.Color Color { get; private set; }
}

internal class PatternElement : StyledSvgElement
{
    public PatternElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    /// <summary>
    /// Unlike gradient attributes, pattern attributes are read only from this element and never
    /// from a referenced one.
    /// </summary>
    public SvgEnumeration PatternUnits { get { return SvgEnumeration.ParseUnits(GetAttribute("patternUnits"), CoordinateUnits.ObjectBoundingBox); } }
    public SvgEnumeration PatternContentUnits { get { return SvgEnumeration.ParseUnits(GetAttribute("patternContentUnits"), CoordinateUnits.UserSpaceOnUse); } }
    public SvgAnimated<TransformElement> PatternTransform { get { return new SvgAnimated<TransformElement>(new TransformElement(GetAttribute("patternTransform"))); } }
    public SvgAnimated<SvgLength> X { get { return Length("x", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Y { get { return Length("y", LengthUsage.Vertical); } }
    public SvgAnimated<SvgLength> Width { get { return Length("width", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Height { get { return Length("height", LengthUsage.Vertical); } }
    public XmlNodeList PatternChildren { get { return ElementChildren; } }
}

/// <summary>
/// CSS colours: #rgb, #rrggbb, rgb(r, g, b) with numbers or percentages, named colours and
/// currentColor.
/// </summary>
internal static class SvgColor
{
    public static bool TryParse(string text, StyledSvgElement element, out System.Drawing.Color color)
    {
        // On every failure path, color stays Empty.
        color = System.Drawing.Color.Empty;
        if (string.IsNullOrEmpty(text))
            return false;

        text = text.Trim();
        // The recursive call passes a null element, so a "color" value of currentColor fails
        // instead of recursing again.
        if (text == "currentColor")
            return element != null && TryParse(element.GetStyleValue("color"), null, out color);

        try
        {
            if (text.StartsWith("#"))
            {
                string hex = text.Substring(1);
                if (hex.Length == 3)
                    hex = new string(new[] { hex[0], hex[0], hex[1], hex[1], hex[2], hex[2] });

                // Any other digit count, such as four or eight, is rejected.
                if (hex.Length != 6)
                    return false;

                // A non-hex digit makes int.Parse throw FormatException, which the catch below
                // turns into false.
                color = System.Drawing.Color.FromArgb(int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber), int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber), int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber));
                return true;
            }

            if (text.StartsWith("rgb(") && text.EndsWith(")"))
            {
                // For "rgb(10, 20, 30)", the substring drops "rgb(" and ")" and leaves three
                // comma-separated parts.
                string[] parts = text.Substring(4, text.Length - 5).Split(',');
                if (parts.Length != 3)
                    return false;

                var channels = new int[3];
                for (int i = 0; i < 3; i++)
                {
                    string part = parts[i].Trim();
                    // A percentage scales to the 0–255 range: "50%" gives 127.5, which Math.Round
                    // makes 128. Out-of-range values clamp, so "300" gives 255 and "-5" gives 0.
                    double value = part.EndsWith("%")
                        ? double.Parse(part.TrimEnd('%'), CultureInfo.InvariantCulture) * 255 / 100
                        : double.Parse(part, CultureInfo.InvariantCulture);
                    channels[i] = (int)Math.Round(Math.Max(0, Math.Min(255, value)));
                }

                color = System.Drawing.Color.FromArgb(channels[0], channels[1], channels[2]);
                return true;
            }

            if (text == "transparent")
            {
                color = System.Drawing.Color.Transparent;
                return true;
            }

            // IsKnownColor is the success test, so a name that FromName does not recognise returns
            // false.
            color = System.Drawing.Color.FromName(text);
            return color.IsKnownColor;
        }
        catch (FormatException)
        {
            return false;
        }
    }

    /// <summary>
    /// Multiplies the colour's alpha by an opacity text such as "0.5"; empty text keeps it.
    /// </summary>
    public static System.Drawing.Color WithOpacity(System.Drawing.Color color, string opacityText)
    {
        double opacity;
        // Text that is not a number also leaves the colour unchanged.
        if (string.IsNullOrEmpty(opacityText) || !double.TryParse(opacityText, NumberStyles.Float, CultureInfo.InvariantCulture, out opacity))
            return color;

        opacity = Math.Max(0, Math.Min(1, opacity));
        // With alpha 255 and "0.5", the new alpha is 255 × 0.5 = 127.5, rounded to 128. Because of
        // the clamp, "2" keeps the full alpha.
        return System.Drawing.Color.FromArgb((int)Math.Round(color.A * opacity), color);
    }
}
