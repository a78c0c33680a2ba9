/*
 * Parses an SVG file into typed nodes, because XmlDocument's factory overrides build the SVG
 * classes while it reads. Each Load path sets or keeps BaseUrl and lets XmlDocument parse.
 * OnLoaded then rebuilds the id table, drops the cached style sheet, detects the writing program
 * and, if anyone listens, reports the reading stage complete. Id lookups through
 * GetReferencedElement and ReferencedElement depend on OnLoaded having run: before any load the
 * table is null and each lookup gives null.
 */
using System.Collections;
using System.IO;
using System.Xml;
using Cyvivia;

/// <summary>
/// An SVG file read with System.Xml. Each element becomes the SvgElementBase subclass that its name
/// selects, text becomes SvgCharData and whitespace SvgWhitespace, so the reader can walk typed nodes.
/// </summary>
internal class SvgDocument : XmlDocument
{
    /// <summary>
    /// Elements in this namespace, or in no namespace, get the typed classes in CreateElement; all
    /// others stay plain XmlElement.
    /// </summary>
    public const string SvgNamespace = "http://www.w3.org/2000/svg";
    public const string XLinkNamespace = "http://www.w3.org/1999/xlink";

    private Hashtable _idElements;
    private StyleSheet _styleSheet;

    public SvgDocument()
    {
        // Whitespace runs are kept because text layout decides itself how to collapse them.
        PreserveWhitespace = true;
        // DTDs and entities named by the file are never fetched.
        XmlResolver = null;
    }

    /// <summary>
    /// This must be set before a load for OnLoaded to report completion of the reading stage.
    /// </summary>
    public ProgressTracker ProgressTracker { get; set; }

    public ReaderSvg.SvgCreators SvgCreator { get; private set; }

    /// <summary>
    /// The document's own address, used to resolve relative image references.
    /// </summary>
    public string BaseUrl { get; private set; }

    public SvgElementBase RootElement
    {
        get { return DocumentElement as SvgElementBase; }
    }

    /// <summary>
    /// Elements by id, filled after each load; the first element with an id wins.
    /// </summary>
    public Hashtable IdElements
    {
        get { return _idElements; }
    }

    /// <summary>
    /// Built on first use. OnLoaded clears it, so that after a reload a new sheet is built over the
    /// new content.
    /// </summary>
    internal StyleSheet StyleSheet
    {
        get
        {
            if (_styleSheet == null)
                _styleSheet = new StyleSheet(this);

            return _styleSheet;
        }
    }

    public override void Load(string filename)
    {
        BaseUrl = filename;
        base.Load(filename);
        OnLoaded();
    }

    /// <summary>
    /// This overload leaves BaseUrl as it was: null if nothing set it, else the address of an
    /// earlier load.
    /// </summary>
    public override void Load(Stream inStream)
    {
        base.Load(inStream);
        OnLoaded();
    }

    /// <summary>
    /// Used for streams that still have an address, so relative image references can be resolved
    /// against url.
    /// </summary>
    public void LoadStream(Stream stream, string url)
    {
        BaseUrl = url;
        base.Load(stream);
        OnLoaded();
    }

    public XmlNode GetReferencedElement(string id)
    {
        // An empty id, or a lookup before any load, gives null.
        if (string.IsNullOrEmpty(id) || _idElements == null)
            return null;

        // A missing key makes the Hashtable return null, so unknown ids also give null.
        return _idElements[id] as XmlNode;
    }

    public override XmlElement CreateElement(string prefix, string localName, string namespaceURI)
    {
        // Accepting "" lets unnamespaced SVG files get the typed classes too.
        if (namespaceURI != SvgNamespace && namespaceURI != "")
            return base.CreateElement(prefix, localName, namespaceURI);

        switch (localName)
        {
            case "svg": return new SvgRootElement(prefix, localName, namespaceURI, this);
            case "g": return new SvgGroupElement(prefix, localName, namespaceURI, this);
            // The link element gets only the transformable base, with no class of its own.
            case "a": return new SvgTransformable(prefix, localName, namespaceURI, this);
            case "switch": return new SvgSwitchElement(prefix, localName, namespaceURI, this);
            case "use": return new SvgUseElement(prefix, localName, namespaceURI, this);
            // symbol maps to SvgTextBlockElement and foreignObject to SvgVisioImage; other code
            // depends on these types, not on the names.
            case "symbol": return new SvgTextBlockElement(prefix, localName, namespaceURI, this);
            case "clipPath": return new SvgClipPath(prefix, localName, namespaceURI, this);
            case "path": return new SvgPathElement(prefix, localName, namespaceURI, this);
            case "rect": return new SvgRectangleElement(prefix, localName, namespaceURI, this);
            case "circle": return new SvgCircleElement(prefix, localName, namespaceURI, this);
            case "ellipse": return new SvgEllipseElement(prefix, localName, namespaceURI, this);
            case "line": return new SvgLineElement(prefix, localName, namespaceURI, this);
            case "polyline": return new SvgPolylineElement(prefix, localName, namespaceURI, this);
            case "polygon": return new SvgPolygonElement(prefix, localName, namespaceURI, this);
            case "text": return new SvgTextElement(prefix, localName, namespaceURI, this);
            case "tspan": return new SvgTSpanElement(prefix, localName, namespaceURI, this);
            case "textPath": return new SvgTextSpan(prefix, localName, namespaceURI, this);
            case "image": return new SvgImageElement(prefix, localName, namespaceURI, this);
            case "foreignObject": return new SvgVisioImage(prefix, localName, namespaceURI, this);
            case "title": return new SvgTitleElement(prefix, localName, namespaceURI, this);
            case "desc": return new SvgDescriptionElement(prefix, localName, namespaceURI, this);
            case "marker": return new SvgMarkerElement(prefix, localName, namespaceURI, this);
            case "linearGradient": return new LinearGradientElement(prefix, localName, namespaceURI, this);
            case "radialGradient": return new RadialGradientElement(prefix, localName, namespaceURI, this);
            case "stop": return new StopElement(prefix, localName, namespaceURI, this);
            case "pattern": return new PatternElement(prefix, localName, namespaceURI, this);
            // SVG names not listed here still get StyledSvgElement, so style lookups work on every
            // SVG element.
            default: return new StyledSvgElement(prefix, localName, namespaceURI, this);
        }
    }

    /// <summary>
    /// This override and CreateWhitespace make the parser build SvgCharData and SvgWhitespace nodes
    /// in place of the plain ones.
    /// </summary>
    public override XmlText CreateTextNode(string text)
    {
        return new SvgCharData(text, this);
    }

    public override XmlWhitespace CreateWhitespace(string text)
    {
        return new SvgWhitespace(text, this);
    }

    private void OnLoaded()
    {
        _styleSheet = null;
        _idElements = new Hashtable();
        // The XPath returns elements in document order, so for a duplicated id the first element
        // is kept and later ones are ignored; elements of any namespace are included.
        foreach (XmlNode node in SelectNodes("//*[@id]"))
        {
            string id = ((XmlElement)node).GetAttribute("id");
            if (!_idElements.ContainsKey(id))
                _idElements.Add(id, node);
        }

        SvgCreator = DetectCreator();

        // Reports 100% of the reading stage only while a ProgressChanged handler is attached.
        if (ProgressTracker != null && ProgressTracker.IsEnabled)
            ProgressTracker.CompleteStage(ReaderSvg.ReadingFileStage);
    }

    /// <summary>
    /// The program that wrote the file, told by its namespaces or its generator comment.
    /// </summary>
    private ReaderSvg.SvgCreators DetectCreator()
    {
        if (DocumentElement == null)
            return ReaderSvg.SvgCreators.Unknown;

        foreach (XmlAttribute attribute in DocumentElement.Attributes)
        {
            // Namespace declarations on the root count as attributes, so an xmlns pointing at
            // Visio's namespace marks the file. The first matching attribute wins, and root
            // attributes outrank comments.
            if (attribute.Value.StartsWith("http://schemas.microsoft.com/visio"))
                return ReaderSvg.SvgCreators.Visio;

            if (attribute.Value == "http://www.inkscape.org/namespaces/inkscape")
                return ReaderSvg.SvgCreators.Inkscape;
        }

        // Only comments directly under the document node (before or after the root) are checked,
        // not comments inside elements.
        foreach (XmlNode node in ChildNodes)
        {
            if (node is XmlComment)
            {
                if (node.Value.Contains("Adobe Illustrator"))
                    return ReaderSvg.SvgCreators.AdobeIllustrator;

                if (node.Value.Contains("Corel"))
                    return ReaderSvg.SvgCreators.CorelDraw;
            }
        }

        return ReaderSvg.SvgCreators.Unknown;
    }
}

/// <summary>
/// A run of text in an SVG document.
/// </summary>
internal class SvgCharData : XmlText
{
    public SvgCharData(string text, XmlDocument document) : base(text, document)
    {
    }
}

/// <summary>
/// A whitespace-only run between or inside SVG elements.
/// </summary>
internal class SvgWhitespace : XmlWhitespace
{
    public SvgWhitespace(string text, XmlDocument document) : base(text, document)
    {
    }
}
