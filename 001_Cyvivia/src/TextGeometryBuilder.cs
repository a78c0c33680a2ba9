/*
 * Turns a string into outline geometry for a chosen font and wraps it in a Path shape. Settings
 * start at Arial Black, bold, 72, a black stroke of thickness 1, transparent fill, left alignment
 * and origin (0, 0); the font and layout settings are read only when BuildGeometry runs.
 * CreatePath uses whatever geometry was last built, so BuildGeometry, or a read of Geometry, must
 * come first or the Path gets no data.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

/// <summary>
/// This code creates a Path object containing text data. It
/// allow manipulation of the typeface, size, and other basic properties.
/// </summary>
internal class TextGeometryBuilder
{
    /// <summary>
    /// Holds the formatted text from the last BuildGeometry call.
    /// </summary>
    private FormattedText _formattedText;
    private Brush _fill;
    private FontFamily _fontFamily;
    private double _fontSize;
    private FontStretch _fontStretch;
    private FontStyle _fontStyle;
    private FontWeight _fontWeight;
    private bool _showHighlight;
    private Brush _stroke;
    private double _strokeThickness;
    private string _text;
    private Geometry _geometry;
    private Geometry _highlightGeometry;
    private TextAlignment _alignment;
    private Point _origin;
    private TextDecorationCollection _textDecorations;

    public Point Origin
    {
        get { return _origin; }
        set { _origin = value; }
    }

    public TextDecorationCollection TextDecorations
    {
        get { return _textDecorations; }
        set { _textDecorations = value; }
    }

    public TextGeometryBuilder(string text)
    {
        _fontFamily = new FontFamily("Arial Black");
        _fontStretch = FontStretches.Normal;
        _fontWeight = FontWeights.Bold;
        _fontStyle = FontStyles.Normal;
        _fontSize = 72;
        _text = text;
        _stroke = Brushes.Black;
        _strokeThickness = 1;
        _fill = Brushes.Transparent;
        _alignment = TextAlignment.Left;
        _origin = new Point(0, 0);
    }

    public void BuildGeometry()
    {
        Typeface typeface = new Typeface
            (
                _fontFamily,
                _fontStyle,
                _fontWeight,
                _fontStretch
            );
        // The brush passed here does not reach the Path, whose fill and stroke come from this
        // builder's settings in CreatePath.
        _formattedText = new FormattedText
            (
                _text,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                typeface,
                _fontSize,
                Brushes.Black
            );
        _formattedText.TextAlignment = _alignment;
        // FormattedText lays out from the top-left of its first line, so moving up by Baseline
        // puts the baseline on Origin.Y, e.g. origin (10, 100) with baseline 65 starts the text at
        // (10, 35).
        Point startPoint = new Point(_origin.X, _origin.Y - _formattedText.Baseline);
        // Decorations are set before BuildGeometry so their lines become part of the outline.
        if (_textDecorations != null)
        {
            _formattedText.SetTextDecorations(_textDecorations);
        }
        _geometry = _formattedText.BuildGeometry(startPoint);
        if (_showHighlight)
        {
            _highlightGeometry = _formattedText.BuildHighlightGeometry(startPoint);
        }
    }

    /// <summary>
    /// Each call makes a new Path that refers to the current geometry and brush objects.
    /// </summary>
    public System.Windows.Shapes.Path CreatePath()
    {
        return new System.Windows.Shapes.Path
            {
                Data = _geometry,
                Fill = _fill,
                StrokeThickness = _strokeThickness,
                Stroke = _stroke
            };
    }

    public TextAlignment Alignment
    {
        get { return _alignment; }
        set { _alignment = value; }
    }

    public Brush Fill
    {
        get { return _fill; }
        set { _fill = value; }
    }

    public FontFamily FontFamily
    {
        get { return _fontFamily; }
        set { _fontFamily = value; }
    }

    public double FontSize
    {
        get { return _fontSize; }
        set { _fontSize = value; }
    }

    public FontStretch FontStretch
    {
        get { return _fontStretch; }
        set { _fontStretch = value; }
    }

    public FontStyle FontStyle
    {
        get { return _fontStyle; }
        set { _fontStyle = value; }
    }

    public FontWeight FontWeight
    {
        get { return _fontWeight; }
        set { _fontWeight = value; }
    }

    public bool ShowHighlight
    {
        get { return _showHighlight; }
        set { _showHighlight = value; }
    }

    public Brush Stroke
    {
        get { return _stroke; }
        set { _stroke = value; }
    }

    public double StrokeThickness
    {
        get { return _strokeThickness; }
        set { _strokeThickness = value; }
    }

    public string Text
    {
        get { return _text; }
        set { _text = value; }
    }

    public Geometry Geometry
    {
        // Every read rebuilds from the current settings, so a geometry assigned through the setter
        // is replaced on the next read.
        get
        {
            BuildGeometry();
            return _geometry;
        }
        set { _geometry = value; }
    }
}
