using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

internal enum Unit
{
    Unknown = 0,
    Number = 1,
    Percentage = 2,
    Em = 3,
    Ex = 4,
    Px = 5,
    Cm = 6,
    Mm = 7,
    In = 8,
    Pt = 9,
    Pc = 10
}

/// <summary>
/// The viewport side a percentage length is taken of; Other uses the diagonal.
/// </summary>
internal enum LengthUsage
{
    Horizontal = 0,
    Vertical = 1,
    Other = 2
}

/// <summary>
/// Attribute: the length is read from the element's attribute of the given name.
/// </summary>
internal enum LengthDirection
{
    Attribute = 0
}

/// <summary>
/// Values of the unit enumerations (gradientUnits, patternUnits, clipPathUnits).
/// </summary>
internal static class CoordinateUnits
{
    public const ushort UserSpaceOnUse = 1;
    public const ushort ObjectBoundingBox = 2;
}

/// <summary>
/// Values of lengthAdjust.
/// </summary>
internal enum LengthAdjustType
{
    Spacing = 0,
    SpacingAndGlyphs = 1
}

internal enum AspectAlignment
{
    None = 0,
    XMinYMin,
    XMidYMin,
    XMaxYMin,
    XMinYMid,
    XMidYMid,
    XMaxYMid,
    XMinYMax,
    XMidYMax,
    XMaxYMax
}

internal enum AspectMeetOrSlice
{
    Meet = 0,
    Slice = 1
}

/// <summary>
/// The xml:space setting that text layout follows.
/// </summary>
internal interface TextWhitespaceSettings
{
    string XmlSpace { get; }
}

/// <summary>
/// A length such as "12", "50%", "2.5cm" or "1.2em". Value is in user units (px at 96 dpi);
/// percentages are taken of the nearest enclosing svg viewport, or stay as given where there is none.
/// </summary>
internal class SvgLength
{
    private static readonly Regex LengthRegex = new Regex(@"^\s*([+-]?(?:\d+\.?\d*|\.\d+)(?:[eE][+-]?\d+)?)\s*(px|pt|pc|cm|mm|in|em|ex|%)?", RegexOptions.Compiled);

    private readonly SvgElementBase _element;
    private readonly string _propertyName;
    private readonly LengthUsage _usage;

    /// <summary>
    /// Parses text; when it is not a length, defaultText is parsed instead and IsSet stays false.
    /// </summary>
    public SvgLength(SvgElementBase element, string propertyName, LengthUsage usage, string text, string defaultText = null)
    {
        _element = element;
        _propertyName = propertyName;
        _usage = usage;

        IsSet = Parse(text);
        if (!IsSet && defaultText != null)
            Parse(defaultText);
    }

    public SvgLength(SvgElementBase element, string propertyName, LengthDirection direction, LengthUsage usage, string defaultText)
        : this(element, propertyName, usage, element != null && element.HasAttribute(propertyName) ? element.GetAttribute(propertyName) : null, defaultText)
    {
    }

    public bool IsSet { get; private set; }

    public Unit UnitType { get; private set; }

    public double ValueInSpecifiedUnits { get; private set; }

    public double Value
    {
        get { return ToUserUnits(ValueInSpecifiedUnits, UnitType); }
    }

    /// <summary>
    /// The length in an absolute unit; 50mm in Cm gives 5.
    /// </summary>
    public double ValueInUnit(Unit unit)
    {
        double value = Value;
        switch (unit)
        {
            case Unit.Cm: return value * 2.54 / 96;
            case Unit.Mm: return value * 25.4 / 96;
            case Unit.In: return value / 96;
            case Unit.Pt: return value * 72 / 96;
            case Unit.Pc: return value * 6 / 96;
            default: return value;
        }
    }

    private bool Parse(string text)
    {
        if (string.IsNullOrEmpty(text))
            return false;

        Match match = LengthRegex.Match(text);
        if (!match.Success)
            return false;

        ValueInSpecifiedUnits = double.Parse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        UnitType = ParseUnit(match.Groups[2].Value);
        return true;
    }

    private static Unit ParseUnit(string unit)
    {
        switch (unit)
        {
            case "": return Unit.Number;
            case "px": return Unit.Px;
            case "pt": return Unit.Pt;
            case "pc": return Unit.Pc;
            case "cm": return Unit.Cm;
            case "mm": return Unit.Mm;
            case "in": return Unit.In;
            case "em": return Unit.Em;
            case "ex": return Unit.Ex;
            case "%": return Unit.Percentage;
            default: return Unit.Unknown;
        }
    }

    private double ToUserUnits(double value, Unit unit)
    {
        switch (unit)
        {
            case Unit.Pt: return value * 96 / 72;
            case Unit.Pc: return value * 16;
            case Unit.Cm: return value * 96 / 2.54;
            case Unit.Mm: return value * 96 / 25.4;
            case Unit.In: return value * 96;
            case Unit.Em: return value * GetFontSize();
            case Unit.Ex: return value * GetFontSize() / 2;
            case Unit.Percentage: return GetPercentageValue(value);
            default: return value;
        }
    }

    /// <summary>
    /// For font-size itself the parent's size is the reference.
    /// </summary>
    private double GetFontSize()
    {
        object reference = _propertyName == "font-size" && _element != null ? _element.ParentNode : _element;
        return FontFamilyResolver.GetFontSize(reference);
    }

    private double GetPercentageValue(double percent)
    {
        SvgRootElement viewport = null;
        for (var node = _element != null ? _element.ParentNode : null; node != null && viewport == null; node = node.ParentNode)
            viewport = node as SvgRootElement;

        if (viewport == null)
            return percent;

        double width, height;
        viewport.GetViewportSize(out width, out height);

        switch (_usage)
        {
            case LengthUsage.Horizontal: return percent * width / 100;
            case LengthUsage.Vertical: return percent * height / 100;
            default: return percent * Math.Sqrt((width * width + height * height) / 2) / 100;
        }
    }
}

/// <summary>
/// An attribute value with its base and animated value; animation is not run, so both are the same.
/// </summary>
internal class SvgAnimated<T>
{
    public SvgAnimated(T value)
    {
        BaseVal = value;
    }

    public T BaseVal { get; private set; }

    public T AnimVal
    {
        get { return BaseVal; }
    }
}

/// <summary>
/// An enumerated attribute, such as gradientUnits, as its numeric value.
/// </summary>
internal class SvgEnumeration
{
    public SvgEnumeration(ushort value)
    {
        EnumValue = value;
    }

    public ushort EnumValue { get; private set; }

    /// <summary>
    /// userSpaceOnUse gives 1, objectBoundingBox 2; a missing or other value gives defaultValue.
    /// </summary>
    public static SvgEnumeration ParseUnits(string text, ushort defaultValue)
    {
        if (text == "userSpaceOnUse")
            return new SvgEnumeration(CoordinateUnits.UserSpaceOnUse);

        if (text == "objectBoundingBox")
            return new SvgEnumeration(CoordinateUnits.ObjectBoundingBox);

        return new SvgEnumeration(defaultValue);
    }
}

internal class SvgRect
{
    public double X;
    public double Y;
    public double Width;
    public double Height;
}

internal class SvgNumber
{
    public double Value;
}

/// <summary>
/// A list of numbers separated by whitespace and/or commas; text that is not a number ends it.
/// </summary>
internal class SvgNumberList
{
    private static readonly Regex NumberRegex = new Regex(@"[+-]?(?:\d+\.?\d*|\.\d+)(?:[eE][+-]?\d+)?", RegexOptions.Compiled);

    private readonly List<SvgNumber> _items = new List<SvgNumber>();

    public SvgNumberList(string text)
    {
        if (string.IsNullOrEmpty(text))
            return;

        foreach (Match match in NumberRegex.Matches(text))
            _items.Add(new SvgNumber { Value = double.Parse(match.Value, NumberStyles.Float, CultureInfo.InvariantCulture) });
    }

    public int NumberOfItems
    {
        get { return _items.Count; }
    }

    /// <summary>
    /// Throws for an index past the list, as the viewBox reader expects for a short viewBox.
    /// </summary>
    public SvgNumber GetItem(int index)
    {
        return _items[index];
    }
}

/// <summary>
/// The four numbers of a viewBox attribute.
/// </summary>
internal class ViewBoxParser : SvgNumberList
{
    public ViewBoxParser(string text) : base(text)
    {
    }
}

/// <summary>
/// The a..f values of a 2D affine matrix, mapping (x, y) to (a x + c y + e, b x + d y + f).
/// </summary>
internal class TransformMatrix
{
    public double A = 1, B, C, D = 1, E, F;

    /// <summary>
    /// This matrix applied after other: the product this × other in SVG order.
    /// </summary>
    public TransformMatrix Multiply(TransformMatrix other)
    {
        return new TransformMatrix
        {
            A = A * other.A + C * other.B,
            B = B * other.A + D * other.B,
            C = A * other.C + C * other.D,
            D = B * other.C + D * other.D,
            E = A * other.E + C * other.F + E,
            F = B * other.E + D * other.F + F
        };
    }
}

/// <summary>
/// A transform attribute ("translate(10,20) rotate(45)") consolidated into one matrix.
/// </summary>
internal class TransformElement
{
    private static readonly Regex FunctionRegex = new Regex(@"(matrix|translate|scale|rotate|skewX|skewY)\s*\(([^)]*)\)", RegexOptions.Compiled);

    public TransformElement(string text)
    {
        Matrix = new TransformMatrix();
        if (string.IsNullOrEmpty(text))
            return;

        foreach (Match match in FunctionRegex.Matches(text))
        {
            var list = new SvgNumberList(match.Groups[2].Value);
            var values = new double[list.NumberOfItems];
            for (int i = 0; i < values.Length; i++)
                values[i] = list.GetItem(i).Value;

            Matrix = Matrix.Multiply(CreateMatrix(match.Groups[1].Value, values));
        }
    }

    public TransformMatrix Matrix { get; private set; }

    public bool IsIdentity
    {
        get { return Matrix.A == 1 && Matrix.B == 0 && Matrix.C == 0 && Matrix.D == 1 && Matrix.E == 0 && Matrix.F == 0; }
    }

    private static TransformMatrix CreateMatrix(string name, double[] v)
    {
        double Get(int index, double defaultValue) => index < v.Length ? v[index] : defaultValue;

        switch (name)
        {
            case "matrix":
                return new TransformMatrix { A = Get(0, 1), B = Get(1, 0), C = Get(2, 0), D = Get(3, 1), E = Get(4, 0), F = Get(5, 0) };
            case "translate":
                return new TransformMatrix { E = Get(0, 0), F = Get(1, 0) };
            case "scale":
                return new TransformMatrix { A = Get(0, 1), D = Get(1, Get(0, 1)) };
            case "rotate":
            {
                double angle = Get(0, 0) * Math.PI / 180;
                double cx = Get(1, 0), cy = Get(2, 0);
                var rotation = new TransformMatrix { A = Math.Cos(angle), B = Math.Sin(angle), C = -Math.Sin(angle), D = Math.Cos(angle) };
                // rotate(a, cx, cy) turns about (cx, cy): translate there, rotate, translate back.
                return new TransformMatrix { E = cx, F = cy }.Multiply(rotation).Multiply(new TransformMatrix { E = -cx, F = -cy });
            }
            case "skewX":
                return new TransformMatrix { C = Math.Tan(Get(0, 0) * Math.PI / 180) };
            default:
                return new TransformMatrix { B = Math.Tan(Get(0, 0) * Math.PI / 180) };
        }
    }
}

/// <summary>
/// A preserveAspectRatio value such as "xMidYMid meet"; the default is xMidYMid meet.
/// </summary>
internal class AspectRatio
{
    public AspectAlignment Align { get; private set; }

    public AspectMeetOrSlice MeetOrSlice { get; private set; }

    public static AspectRatio Parse(string text)
    {
        var result = new AspectRatio { Align = AspectAlignment.XMidYMid, MeetOrSlice = AspectMeetOrSlice.Meet };
        if (string.IsNullOrEmpty(text))
            return result;

        foreach (string part in text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (part == "slice")
                result.MeetOrSlice = AspectMeetOrSlice.Slice;
            else if (part == "meet")
                result.MeetOrSlice = AspectMeetOrSlice.Meet;
            else if (part == "none")
                result.Align = AspectAlignment.None;
            else
            {
                AspectAlignment align;
                if (Enum.TryParse(part, true, out align))
                    result.Align = align;
            }
        }

        return result;
    }
}
