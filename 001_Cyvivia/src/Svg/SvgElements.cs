/*
 * Typed element classes that SvgDocument.CreateElement builds for SVG element names.
 * SvgElementBase resolves references (Href, then GetReferenceId, then the document's id table),
 * caches one style store per element and provides length and aspect-ratio helpers.
 * StyledSvgElement adds style lookup and attribute inheritance, and SvgTransformable adds the
 * transform. The shape, text, marker and image classes build a new SvgLength, SvgAnimated or
 * GraphicsPath from the current attribute text on every read, so an attribute change shows up at
 * once, but repeated reads repeat the parsing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

/// <summary>
/// Base of every element of an SvgDocument.
/// </summary>
internal class SvgElementBase : XmlElement
{
    /// <summary>
    /// Created by the first GetStyle call and cleared by InvalidateStyle.
    /// </summary>
    private ElementStyle _style;

    public SvgElementBase(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public XmlNodeList Children
    {
        get { return ChildNodes; }
    }

    public string ElementName
    {
        get { return LocalName; }
    }

    /// <summary>
    /// The id attribute, or "" when there is none.
    /// </summary>
    public string Id
    {
        get { return GetAttribute("id"); }
    }

    public XmlAttributeCollection SvgAttributes
    {
        get { return Attributes; }
    }

    public virtual bool CanHaveTitle
    {
        get { return false; }
    }

    public SvgDocument OwnerSvgDocument
    {
        get { return (SvgDocument)OwnerDocument; }
    }

    /// <summary>
    /// The pseudoElement argument is not used; every caller gets the same per-element store.
    /// </summary>
    public IResourceStore GetStyle(string pseudoElement)
    {
        if (_style == null)
            _style = new ElementStyle(this);

        return _style;
    }

    /// <summary>
    /// Forgets the parsed declarations of this element and its descendants.
    /// </summary>
    public void InvalidateStyle()
    {
        _style = null;
        // The recursion follows only SvgElementBase children, so text nodes and foreign-namespace
        // elements are skipped together with everything below them.
        foreach (XmlNode child in ChildNodes)
        {
            var element = child as SvgElementBase;
            if (element != null)
                element.InvalidateStyle();
        }
    }

    /// <summary>
    /// The id in a reference: "#a", "url(#a)" and "url('#a')" all give "a".
    /// </summary>
    public string GetReferenceId(string reference)
    {
        if (reference == null)
            return null;

        string id = reference.Trim();
        // For "url( '#a' )" the outer trim keeps the form, the inner part becomes "'#a'", the
        // quote trim leaves "#a", and the result is "a". A bare "a" without "#" also gives "a".
        if (id.StartsWith("url(") && id.EndsWith(")"))
            id = id.Substring(4, id.Length - 5).Trim();

        id = id.Trim('\'', '"');
        return id.StartsWith("#") ? id.Substring(1) : id;
    }

    /// <summary>
    /// xlink:href, or a plain href as SVG 2 writes it.
    /// </summary>
    public string Href
    {
        get
        {
            // GetAttribute gives "" when an attribute is missing, so the plain href is the
            // fallback. With neither present, the result is "", and ReferencedElement then finds
            // nothing.
            string href = GetAttribute("href", SvgDocument.XLinkNamespace);
            return href != "" ? href : GetAttribute("href");
        }
    }

    public XmlNode ReferencedElement
    {
        // A missing href, or one whose id is not in the table, gives null.
        get { return OwnerSvgDocument.GetReferencedElement(GetReferenceId(Href)); }
    }

    /// <summary>
    /// defaultText is passed on to SvgLength. Most callers keep "0", the root's width and height
    /// pass "100%", and marker sizes pass "3".
    /// </summary>
    protected SvgAnimated<SvgLength> Length(string name, LengthUsage usage, string defaultText = "0")
    {
        return new SvgAnimated<SvgLength>(new SvgLength(this, name, LengthDirection.Attribute, usage, defaultText));
    }

    protected SvgAnimated<AspectRatio> AspectRatioAttribute
    {
        // preserveAspectRatio is parsed again on every read.
        get { return new SvgAnimated<AspectRatio>(AspectRatio.Parse(GetAttribute("preserveAspectRatio"))); }
    }

    /// <summary>
    /// The element children only, as a fixed list, so nodes can be moved while walking it.
    /// </summary>
    protected XmlNodeList ElementChildren
    {
        get
        {
            var nodes = new List<XmlNode>();
            foreach (XmlNode child in ChildNodes)
            {
                if (child is XmlElement)
                    nodes.Add(child);
            }

            // SvgNodeList wraps the snapshot, so later changes to ChildNodes do not change what
            // the caller walks.
            return new SvgNodeList(nodes);
        }
    }
}

/// <summary>
/// An XmlNodeList over a fixed List of nodes, used for snapshots of children.
/// </summary>
internal class SvgNodeList : XmlNodeList
{
    private readonly List<XmlNode> _nodes;

    public SvgNodeList(List<XmlNode> nodes)
    {
        _nodes = nodes;
    }

    public override int Count
    {
        get { return _nodes.Count; }
    }

    public override XmlNode Item(int index)
    {
        // An index out of range gives null, as XmlNodeList.Item does, and does not throw.
        return index >= 0 && index < _nodes.Count ? _nodes[index] : null;
    }

    public override System.Collections.IEnumerator GetEnumerator()
    {
        return _nodes.GetEnumerator();
    }
}

/// <summary>
/// An element with presentation properties (fill, stroke, font...).
/// </summary>
internal class StyledSvgElement : SvgElementBase
{
    public StyledSvgElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public override bool CanHaveTitle
    {
        get { return true; }
    }

    public string GetStyleValue(string name)
    {
        // An unset property comes back as "", which callers such as PaintContext.CreateBrush and
        // GetBaselineShift treat as the default.
        return GetStyle("").GetValue(name);
    }

    /// <summary>
    /// The attribute from this element or the nearest ancestor that has it.
    /// </summary>
    public string GetInheritedAttribute(string name, string defaultValue)
    {
        // The walk stops at the document node, the first parent that is not an element. An
        // attribute that is present but empty is returned as "" and does not fall back to the
        // default.
        for (XmlNode node = this; node is XmlElement; node = node.ParentNode)
        {
            if (((XmlElement)node).HasAttribute(name))
                return ((XmlElement)node).GetAttribute(name);
        }

        return defaultValue;
    }
}

/// <summary>
/// An element that may carry a transform attribute.
/// </summary>
internal class SvgTransformable : StyledSvgElement
{
    public SvgTransformable(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgAnimated<TransformElement> Transform
    {
        // The transform text is parsed again on every read.
        get { return new SvgAnimated<TransformElement>(new TransformElement(GetAttribute("transform"))); }
    }
}

internal class SvgGroupElement : SvgTransformable
{
    public SvgGroupElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }
}

internal class SvgSwitchElement : SvgTransformable
{
    public SvgSwitchElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }
}

internal class SvgRootElement : StyledSvgElement
{
    public SvgRootElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgAnimated<SvgLength> X { get { return Length("x", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Y { get { return Length("y", LengthUsage.Vertical); } }
    /// <summary>
    /// Width and height default to "100%" when the attribute is missing.
    /// </summary>
    public SvgAnimated<SvgLength> Width { get { return Length("width", LengthUsage.Horizontal, "100%"); } }
    public SvgAnimated<SvgLength> Height { get { return Length("height", LengthUsage.Vertical, "100%"); } }
    public SvgAnimated<AspectRatio> PreserveAspectRatio { get { return AspectRatioAttribute; } }

    /// <summary>
    /// The size that percentages inside this element refer to: the viewBox size, else width and height.
    /// </summary>
    public void GetViewportSize(out double width, out double height)
    {
        // A viewBox counts only with exactly four numbers: viewBox="0 0 200 100" gives 200 × 100
        // whatever width and height say. Otherwise the width and height lengths are used.
        var viewBox = new SvgNumberList(GetAttribute("viewBox"));
        if (viewBox.NumberOfItems == 4)
        {
            width = viewBox.GetItem(2).Value;
            height = viewBox.GetItem(3).Value;
            return;
        }

        width = Width.BaseVal.Value;
        height = Height.BaseVal.Value;
    }
}

internal class SvgUseElement : SvgTransformable
{
    public SvgUseElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgAnimated<SvgLength> X { get { return Length("x", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Y { get { return Length("y", LengthUsage.Vertical); } }
    /// <summary>
    /// Unlike the root element, a use element's width and height default to "0".
    /// </summary>
    public SvgAnimated<SvgLength> Width { get { return Length("width", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Height { get { return Length("height", LengthUsage.Vertical); } }
}

/// <summary>
/// A symbol: content drawn only through use elements, scaled from its viewBox into the use size.
/// </summary>
internal class SvgTextBlockElement : StyledSvgElement
{
    public SvgTextBlockElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgAnimated<AspectRatio> PreserveAspectRatio { get { return AspectRatioAttribute; } }
}

internal class SvgClipPath : SvgTransformable
{
    public SvgClipPath(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgEnumeration ClipPathUnits
    {
        // clipPathUnits defaults to userSpaceOnUse when the attribute is missing or is not
        // recognised.
        get { return SvgEnumeration.ParseUnits(GetAttribute("clipPathUnits"), CoordinateUnits.UserSpaceOnUse); }
    }
}

internal class SvgTitleElement : SvgElementBase
{
    public SvgTitleElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }
}

internal class SvgDescriptionElement : SvgElementBase
{
    public SvgDescriptionElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }
}

internal class SvgRectangleElement : SvgTransformable
{
    public SvgRectangleElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgAnimated<SvgLength> X { get { return Length("x", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Y { get { return Length("y", LengthUsage.Vertical); } }
    public SvgAnimated<SvgLength> Width { get { return Length("width", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Height { get { return Length("height", LengthUsage.Vertical); } }
    public SvgAnimated<SvgLength> Rx { get { return Length("rx", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Ry { get { return Length("ry", LengthUsage.Vertical); } }
}

internal class SvgCircleElement : SvgTransformable
{
    public SvgCircleElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgAnimated<SvgLength> Cx { get { return Length("cx", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Cy { get { return Length("cy", LengthUsage.Vertical); } }
    public SvgAnimated<SvgLength> R { get { return Length("r", LengthUsage.Other); } }
}

internal class SvgEllipseElement : SvgTransformable
{
    public SvgEllipseElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgAnimated<SvgLength> Cx { get { return Length("cx", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Cy { get { return Length("cy", LengthUsage.Vertical); } }
    public SvgAnimated<SvgLength> Rx { get { return Length("rx", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Ry { get { return Length("ry", LengthUsage.Vertical); } }
}

internal class SvgLineElement : SvgTransformable
{
    public SvgLineElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgAnimated<SvgLength> X1 { get { return Length("x1", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Y1 { get { return Length("y1", LengthUsage.Vertical); } }
    public SvgAnimated<SvgLength> X2 { get { return Length("x2", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Y2 { get { return Length("y2", LengthUsage.Vertical); } }
}

internal class SvgPolygonElement : SvgTransformable
{
    public SvgPolygonElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }
}

/// <summary>
/// An element drawn from an outline that GetGraphicsPath builds.
/// </summary>
internal abstract class SvgGeometryPath : SvgTransformable
{
    protected SvgGeometryPath(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public abstract GraphicsPath GetGraphicsPath();
}

/// <summary>
/// An element that can carry start and end markers at its outline's points.
/// </summary>
internal abstract class SvgMarkedElement : SvgGeometryPath
{
    protected SvgMarkedElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    /// <summary>
    /// A new path is built on every read, and each angle call reads this again.
    /// GraphicsPath.PathPoints includes Bezier control points, so indexes count those too.
    /// </summary>
    public PointF[] MarkerPoints
    {
        get { return GetGraphicsPath().PathPoints; }
    }

    /// <summary>
    /// Direction in degrees from the first point towards the point at index.
    /// </summary>
    public double GetStartAngle(int index)
    {
        PointF[] points = MarkerPoints;
        // An index past the end is clamped to the last point. For points (0,0) and (10,10),
        // GetStartAngle(1) gives atan2(10,10) = 45°.
        return Angle(points[0], points[Math.Min(index, points.Length - 1)]);
    }

    /// <summary>
    /// Direction in degrees of the last step into the point at index.
    /// </summary>
    public double GetEndAngle(int index)
    {
        PointF[] points = MarkerPoints;
        // Index 0 compares the first point with itself, and atan2(0,0) gives 0°.
        return Angle(points[Math.Max(index - 1, 0)], points[index]);
    }

    private static double Angle(PointF from, PointF to)
    {
        // Math.Atan2 gives -180° to 180°, measured in the path's own axes.
        return Math.Atan2(to.Y - from.Y, to.X - from.X) * 180 / Math.PI;
    }
}

internal class SvgPathElement : SvgMarkedElement
{
    public SvgPathElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public GraphicsPath PathData
    {
        get { return GetGraphicsPath(); }
    }

    public override GraphicsPath GetGraphicsPath()
    {
        GraphicsPath path = PathDataParser.Parse(GetAttribute("d"));
        // "evenodd" maps to Alternate. Any other value, unset included, gives Winding, which is
        // SVG's nonzero rule.
        path.FillMode = GetStyleValue("fill-rule") == "evenodd" ? FillMode.Alternate : FillMode.Winding;
        return path;
    }
}

internal class SvgPolylineElement : SvgMarkedElement
{
    public SvgPolylineElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public override GraphicsPath GetGraphicsPath()
    {
        var numbers = new SvgNumberList(GetAttribute("points"));
        var points = new List<PointF>();
        // Numbers are taken in pairs, and an odd trailing number is dropped: "0,0 10,0 10" gives
        // two points.
        for (int i = 0; i + 1 < numbers.NumberOfItems; i += 2)
            points.Add(new PointF((float)numbers.GetItem(i).Value, (float)numbers.GetItem(i + 1).Value));

        var path = new GraphicsPath();
        // With fewer than two points the path stays empty.
        if (points.Count > 1)
            path.AddLines(points.ToArray());

        return path;
    }
}

internal class SvgImageElement : SvgTransformable
{
    public SvgImageElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgAnimated<SvgLength> X { get { return Length("x", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Y { get { return Length("y", LengthUsage.Vertical); } }
    public SvgAnimated<SvgLength> Width { get { return Length("width", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> Height { get { return Length("height", LengthUsage.Vertical); } }
    public SvgAnimated<AspectRatio> PreserveAspectRatio { get { return AspectRatioAttribute; } }
}

/// <summary>
/// A foreignObject; Visio puts an embedded image into its v:foreignData child's v:data attribute.
/// </summary>
internal class SvgVisioImage : SvgImageElement
{
    /// <summary>
    /// Inherits the image element's x, y, width, height and preserveAspectRatio; only the image
    /// source differs.
    /// </summary>
    public SvgVisioImage(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public string ImageData
    {
        get
        {
            // Only direct children are searched, matched by local name whatever their prefix. The
            // first data attribute of the first foreignData wins, and null means there is none.
            foreach (XmlNode child in ChildNodes)
            {
                var element = child as XmlElement;
                if (element != null && element.LocalName == "foreignData")
                {
                    foreach (XmlAttribute attribute in element.Attributes)
                    {
                        if (attribute.LocalName == "data")
                            return attribute.Value;
                    }
                }
            }

            return null;
        }
    }
}

/// <summary>
/// Base of text and tspan: the positioning attributes and baseline-shift.
/// </summary>
internal class ScalableTextElement : SvgTransformable
{
    public ScalableTextElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    /// <summary>
    /// These four return a plain SvgLength built from the current attribute text, not an
    /// SvgAnimated wrapper like TextLength.
    /// </summary>
    public SvgLength X { get { return new SvgLength(this, "x", LengthUsage.Horizontal, GetAttribute("x")); } }
    public SvgLength Y { get { return new SvgLength(this, "y", LengthUsage.Vertical, GetAttribute("y")); } }
    public SvgLength Dx { get { return new SvgLength(this, "dx", LengthUsage.Horizontal, GetAttribute("dx")); } }
    public SvgLength Dy { get { return new SvgLength(this, "dy", LengthUsage.Vertical, GetAttribute("dy")); } }
    public SvgAnimated<SvgLength> TextLength { get { return Length("textLength", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgNumberList> Rotate { get { return new SvgAnimated<SvgNumberList>(new SvgNumberList(GetAttribute("rotate"))); } }

    public LengthAdjustType LengthAdjust
    {
        // Any value other than "spacingAndGlyphs", including a missing attribute, gives Spacing.
        get { return GetAttribute("lengthAdjust") == "spacingAndGlyphs" ? LengthAdjustType.SpacingAndGlyphs : LengthAdjustType.Spacing; }
    }

    /// <summary>
    /// How far baseline-shift raises the text: super and sub move by a third of the font size,
    /// a percentage is of the font size, and a length is used as it is.
    /// </summary>
    public double GetBaselineShift(double fontSize)
    {
        string shift = GetStyleValue("baseline-shift");
        switch (shift)
        {
            // With a font size of 12: unset or "baseline" gives 0, "super" gives 4 and "sub" gives
            // -4.
            case "":
            case "baseline":
                return 0;
            case "super":
                return fontSize / 3;
            case "sub":
                return -fontSize / 3;
        }

        var length = new SvgLength(this, "baseline-shift", LengthUsage.Vertical, shift);
        // When SvgLength reports the value as not set, the shift is 0.
        if (!length.IsSet)
            return 0;

        // A percentage is taken of the font size, not of the viewport: "50%" with a font size of
        // 12 gives 6.
        return length.UnitType == Unit.Percentage ? fontSize * length.ValueInSpecifiedUnits / 100 : length.Value;
    }
}

internal class SvgTextElement : ScalableTextElement, TextWhitespaceSettings
{
    public SvgTextElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    /// <summary>
    /// The xml:space value in force ("default" or "preserve").
    /// </summary>
    public string SpaceHandling
    {
        // xml:space is matched by qualified name on this element, then on each ancestor; when no
        // element has it, the value is "default".
        get { return GetInheritedAttribute("xml:space", "default"); }
    }

    /// <summary>
    /// The explicit implementation gives TextWhitespaceSettings users the same inherited value as
    /// SpaceHandling.
    /// </summary>
    string TextWhitespaceSettings.XmlSpace
    {
        get { return SpaceHandling; }
    }

    /// <summary>
    /// Whether the text laid out so far ends with a space, so that the next run does not add another.
    /// </summary>
    public bool EndsWithSpace { get; set; }
}

/// <summary>
/// A text run nested in a text element (tspan).
/// </summary>
internal class SvgTextContainer : ScalableTextElement
{
    public SvgTextContainer(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }
}

internal class SvgTSpanElement : SvgTextContainer
{
    public SvgTSpanElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }
}

/// <summary>
/// A textPath: text laid along the path that it references.
/// </summary>
internal class SvgTextSpan : StyledSvgElement
{
    public SvgTextSpan(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public SvgLength StartOffset
    {
        // startOffset defaults to "0" when the attribute is missing.
        get { return new SvgLength(this, "startOffset", LengthUsage.Other, GetAttribute("startOffset"), "0"); }
    }
}

internal class SvgMarkerElement : StyledSvgElement
{
    public SvgMarkerElement(string prefix, string localName, string namespaceURI, XmlDocument document)
        : base(prefix, localName, namespaceURI, document)
    {
    }

    public XmlNodeList MarkerChildren { get { return ElementChildren; } }
    /// <summary>
    /// Both marker sizes default to "3".
    /// </summary>
    public SvgAnimated<SvgLength> MarkerWidth { get { return Length("markerWidth", LengthUsage.Horizontal, "3"); } }
    public SvgAnimated<SvgLength> MarkerHeight { get { return Length("markerHeight", LengthUsage.Vertical, "3"); } }
    public SvgAnimated<SvgLength> RefX { get { return Length("refX", LengthUsage.Horizontal); } }
    public SvgAnimated<SvgLength> RefY { get { return Length("refY", LengthUsage.Vertical); } }

    /// <summary>
    /// strokeWidth gives 2 (the default), userSpaceOnUse 1.
    /// </summary>
    public SvgEnumeration MarkerUnits
    {
        // Any value other than "userSpaceOnUse", including a missing or misspelt one, gives 2.
        get { return new SvgEnumeration((ushort)(GetAttribute("markerUnits") == "userSpaceOnUse" ? 1 : 2)); }
    }

    public SvgAnimated<SvgRect> ViewBox
    {
        get
        {
            var numbers = new SvgNumberList(GetAttribute("viewBox"));
            // A viewBox without exactly four numbers gives a wrapper around null, so callers need
            // to check BaseVal before using it.
            if (numbers.NumberOfItems != 4)
                return new SvgAnimated<SvgRect>(null);

            return new SvgAnimated<SvgRect>(new SvgRect { X = numbers.GetItem(0).Value, Y = numbers.GetItem(1).Value, Width = numbers.GetItem(2).Value, Height = numbers.GetItem(3).Value });
        }
    }
}
