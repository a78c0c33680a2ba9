/*
 * Turns a Viewbox's canvas tree into a DrawingImage. ConvertCanvas walks the top-level children,
 * and AddElement recurses through nested canvases, wrapping every non-shape in a DrawingGroup that
 * carries its opacity, clip and placement. AddShape instead bakes the placement into the shape's
 * geometry. Each drawing made from an element listed in ObjectNames is recorded in
 * ConvertedObjectNames, so ObjectNames must be set before converting. After the drawing is built,
 * Convert can collect its brushes into ResourceDictionary; ResourceNames and that dictionary are
 * never cleared, so repeated calls keep adding to them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Cyvivia.Common.ReaderSvg;

/// <summary>
/// Turns the shape tree into one drawing: canvases become drawing groups and shapes, text and
/// images become drawings with their placement baked in.
/// </summary>
internal class GeometryConverter
{
    public GeometryConverter() : this(new GeometrySettings())
    {
    }

    public GeometryConverter(GeometrySettings settings)
    {
        Settings = settings;
        ResourceDictionary = new ResourceDictionary();
        ResourceNames = new Dictionary<object, string>();
        // NamedObjects and ObjectNames stay null until the caller sets them; Remember copes with a
        // null ObjectNames.
        ConvertedObjectNames = new Dictionary<object, string>();
    }

    public event ProgressChangedEventHandler ProgressChanged;

    public GeometrySettings Settings { get; set; }

    public Dictionary<string, object> NamedObjects { get; set; }

    /// <summary>
    /// Names of the shapes being converted.
    /// </summary>
    public Dictionary<object, string> ObjectNames { get; set; }

    /// <summary>
    /// Names carried over to the drawings made from named shapes.
    /// </summary>
    public Dictionary<object, string> ConvertedObjectNames { get; private set; }

    /// <summary>
    /// Brushes shared by the drawings, up to Settings.ResourcesCountLimit, keyed "Brush0", "Brush1"...
    /// </summary>
    public ResourceDictionary ResourceDictionary { get; private set; }

    public Dictionary<object, string> ResourceNames { get; private set; }

    /// <summary>
    /// With keepSize the image gets the viewbox's width and height.
    /// </summary>
    public Image Convert(Viewbox viewbox, bool keepSize)
    {
        var image = new Image { Stretch = viewbox.Stretch };
        var canvas = viewbox.Child as Canvas;
        // A viewbox whose child is not a Canvas yields an empty image.
        image.Source = new DrawingImage(canvas != null ? ConvertCanvas(canvas) : new DrawingGroup());

        if (keepSize)
        {
            image.Width = viewbox.Width;
            image.Height = viewbox.Height;
        }

        // Resources are gathered only after the whole drawing exists; a limit of zero or less
        // turns this off.
        if (Settings.ResourcesCountLimit > 0)
            AddResources(((DrawingImage)image.Source).Drawing);

        return image;
    }

    public DrawingGroup ConvertCanvas(Canvas canvas)
    {
        var group = new DrawingGroup();
        int index = 0;
        foreach (UIElement child in canvas.Children)
        {
            AddElement(child, group);

            index++;
            ProgressChangedEventHandler handler = ProgressChanged;
            if (handler != null)
                handler(this, new ProgressChangedEventArgs(index * 100 / canvas.Children.Count, null));
        }

        return group;
    }

    /// <summary>
    /// Adds the shape as a GeometryDrawing whose geometry already holds the shape's position and
    /// render transform.
    /// </summary>
    public void AddShape(Shape shape, DrawingGroup group)
    {
        Geometry geometry = ShapeTransformer.GetGeometry(shape);
        Matrix placement = GroupOptimizer.GetPlacement(shape);
        // The placement is folded into the geometry itself, so the drawing needs no Transform of
        // its own.
        if (!placement.IsIdentity)
            geometry = GeometryTransformer.Transform(new MatrixTransform(placement), geometry);

        if (Settings.ConvertToStreamGeometry)
            geometry = ToStreamGeometry(geometry);

        Pen pen = null;
        // There is no pen without a visible stroke, matching how BoundsCalculator decides whether
        // a stroke widens a path.
        if (shape.Stroke != null && shape.StrokeThickness > 0)
        {
            pen = new Pen(shape.Stroke, shape.StrokeThickness)
            {
                StartLineCap = shape.StrokeStartLineCap,
                EndLineCap = shape.StrokeEndLineCap,
                DashCap = shape.StrokeDashCap,
                LineJoin = shape.StrokeLineJoin,
                MiterLimit = shape.StrokeMiterLimit
            };

            if (shape.StrokeDashArray != null && shape.StrokeDashArray.Count > 0)
                pen.DashStyle = new DashStyle(shape.StrokeDashArray, shape.StrokeDashOffset);
        }

        Drawing drawing = new GeometryDrawing(shape.Fill, pen, geometry);
        // GeometryDrawing has no opacity, so a partly transparent shape is wrapped in a group, and
        // the name is then recorded for that wrapper.
        if (shape.Opacity != 1)
            drawing = new DrawingGroup { Opacity = shape.Opacity, Children = { drawing } };

        Remember(shape, drawing);
        group.Children.Add(drawing);
    }

    private void AddElement(UIElement element, DrawingGroup group)
    {
        // Hidden elements are skipped along with Collapsed ones.
        if (element.Visibility != Visibility.Visible)
            return;

        if (element is Shape)
        {
            AddShape((Shape)element, group);
            return;
        }

        // Children drawn into this group are placed by its transform, so their own placements stay
        // relative to this element.
        var placed = new DrawingGroup { Opacity = element.Opacity, ClipGeometry = element.Clip };
        Matrix placement = GroupOptimizer.GetPlacement(element);
        if (!placement.IsIdentity)
            placed.Transform = new MatrixTransform(placement);

        if (element is Canvas)
        {
            foreach (UIElement child in ((Canvas)element).Children)
                AddElement(child, placed);
        }
        else if (element is TextBlock)
        {
            var textBlock = (TextBlock)element;
            var text = new FormattedText(textBlock.Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                                         new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                                         textBlock.FontSize, textBlock.Foreground);
            // Text becomes outlines at (0,0) laid out with the current culture, filled with the
            // foreground brush and drawn with no pen.
            placed.Children.Add(new GeometryDrawing(textBlock.Foreground, null, text.BuildGeometry(new Point(0, 0))));
        }
        else if (element is Image && ((Image)element).Source != null)
        {
            var image = (Image)element;
            // An unset Width or Height falls back to the image source's own size.
            placed.Children.Add(new ImageDrawing(image.Source, new Rect(0, 0, double.IsNaN(image.Width) ? image.Source.Width : image.Width, double.IsNaN(image.Height) ? image.Source.Height : image.Height)));
        }

        // Any other element type still adds its empty group, so it keeps its place and can carry a
        // name.
        Remember(element, placed);
        group.Children.Add(placed);
    }

    private void Remember(object element, Drawing drawing)
    {
        string name;
        if (ObjectNames != null && ObjectNames.TryGetValue(element, out name))
            ConvertedObjectNames[drawing] = name;
    }

    private static Geometry ToStreamGeometry(Geometry geometry)
    {
        var pathGeometry = PathGeometry.CreateFromGeometry(geometry);
        // Geometry.Parse on path markup yields a StreamGeometry; the invariant culture keeps the
        // numbers in the markup readable whatever the current culture is.
        return Geometry.Parse(pathGeometry.ToString(CultureInfo.InvariantCulture));
    }

    private void AddResources(Drawing drawing)
    {
        var group = drawing as DrawingGroup;
        if (group != null)
        {
            foreach (Drawing child in group.Children)
                AddResources(child);

            return;
        }

        var geometryDrawing = drawing as GeometryDrawing;
        // Each brush object is registered once, and only until the limit is reached.
        if (geometryDrawing == null || geometryDrawing.Brush == null || ResourceNames.ContainsKey(geometryDrawing.Brush) || ResourceNames.Count >= Settings.ResourcesCountLimit)
            return;

        // Keys follow the count in first-seen order: brushes X, X, Y give Brush0 for X and Brush1
        // for Y.
        string key = "Brush" + ResourceNames.Count;
        ResourceNames[geometryDrawing.Brush] = key;
        ResourceDictionary[key] = geometryDrawing.Brush;
    }
}
