/*
 * Bakes matrices into the points of WPF geometry, shapes and panels instead of leaving them as
 * render transforms. GeometryTransformer rewrites a geometry segment by segment, flattening arcs
 * first when the matrix is not a similarity. ShapeTransformer copies one shape, keeping its kind
 * where it can and otherwise falling back to a path built by GetGeometry and GeometryTransformer.
 * PanelTransformer walks a panel's children, composes each child's placement from
 * GroupOptimizer.GetPlacement with the given matrix, and hands the result to ShapeTransformer or,
 * for nested panels, back to itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

/// <summary>
/// Bakes a transform into a geometry's points. Arcs stay arcs under rotation, uniform scale and
/// translation; under any other transform their figures are flattened into lines first.
/// </summary>
internal static class GeometryTransformer
{
    public static Geometry Transform(Transform transform, Geometry geometry)
    {
        // The geometry's own Transform is folded in first and the given transform after it,
        // because WPF matrices act on row vectors, so matrix * transform.Value means "own
        // transform, then the given one".
        PathGeometry source = PathGeometry.CreateFromGeometry(geometry);
        Matrix matrix = source.Transform != null ? source.Transform.Value : Matrix.Identity;
        if (transform != null)
            matrix = matrix * transform.Value;

        // Cleared because its effect now lives in the points; keeping it would apply it twice.
        source.Transform = null;
        double scale;
        // An arc's radii can only be scaled by one factor, so arcs are exact only under a
        // similarity; under skew or uneven scale every figure is flattened into line segments
        // before transforming.
        bool isSimilarity = IsSimilarity(matrix, out scale);
        if (!isSimilarity && HasArcs(source))
            source = source.GetFlattenedPathGeometry();

        var result = new PathGeometry { FillRule = source.FillRule };
        foreach (PathFigure figure in source.Figures)
        {
            // Closed and filled flags are carried over; only the start point moves.
            var transformed = new PathFigure { StartPoint = matrix.Transform(figure.StartPoint), IsClosed = figure.IsClosed, IsFilled = figure.IsFilled };
            foreach (PathSegment segment in figure.Segments)
                transformed.Segments.Add(TransformSegment(segment, matrix, scale));

            result.Figures.Add(transformed);
        }

        return result;
    }

    private static bool IsSimilarity(Matrix m, out double scale)
    {
        // Similar when both rows have equal length and are at right angles, within 1e-9; scale is
        // the square root of the absolute determinant. Example: a quarter turn scaled by 2 has M11
        // 0, M12 2, M21 -2, M22 0, so both rows have squared length 4, their dot product is 0, and
        // scale is sqrt(4) = 2.
        scale = Math.Sqrt(Math.Abs(m.M11 * m.M22 - m.M12 * m.M21));
        return Math.Abs(m.M11 * m.M11 + m.M12 * m.M12 - (m.M21 * m.M21 + m.M22 * m.M22)) < 1e-9 && Math.Abs(m.M11 * m.M21 + m.M12 * m.M22) < 1e-9;
    }

    private static bool HasArcs(PathGeometry geometry)
    {
        foreach (PathFigure figure in geometry.Figures)
        {
            foreach (PathSegment segment in figure.Segments)
            {
                if (segment is ArcSegment)
                    return true;
            }
        }

        return false;
    }

    internal static PointCollection TransformPoints(PointCollection points, Matrix m)
    {
        var result = new PointCollection(points.Count);
        foreach (Point point in points)
            result.Add(m.Transform(point));

        return result;
    }

    /// <summary>
    /// Each segment is rebuilt with its points passed through the matrix; a segment that matches
    /// none of the first six kinds is cast as an ArcSegment.
    /// </summary>
    private static PathSegment TransformSegment(PathSegment segment, Matrix m, double scale)
    {
        PathSegment result;
        if (segment is LineSegment)
            result = new LineSegment { Point = m.Transform(((LineSegment)segment).Point) };
        else if (segment is PolyLineSegment)
            result = new PolyLineSegment { Points = TransformPoints(((PolyLineSegment)segment).Points, m) };
        else if (segment is BezierSegment)
        {
            var bezier = (BezierSegment)segment;
            result = new BezierSegment { Point1 = m.Transform(bezier.Point1), Point2 = m.Transform(bezier.Point2), Point3 = m.Transform(bezier.Point3) };
        }
        else if (segment is PolyBezierSegment)
            result = new PolyBezierSegment { Points = TransformPoints(((PolyBezierSegment)segment).Points, m) };
        else if (segment is QuadraticBezierSegment)
        {
            var quadratic = (QuadraticBezierSegment)segment;
            result = new QuadraticBezierSegment { Point1 = m.Transform(quadratic.Point1), Point2 = m.Transform(quadratic.Point2) };
        }
        else if (segment is PolyQuadraticBezierSegment)
            result = new PolyQuadraticBezierSegment { Points = TransformPoints(((PolyQuadraticBezierSegment)segment).Points, m) };
        else
        {
            var arc = (ArcSegment)segment;
            // A negative determinant means the matrix mirrors, which turns clockwise arcs
            // counterclockwise, so the sweep is flipped. The rotation added is the matrix's own
            // angle, atan2(M12, M11) in degrees: for a quarter turn M11 is 0 and M12 is 1, giving
            // 90.
            bool mirrored = m.M11 * m.M22 - m.M12 * m.M21 < 0;
            result = new ArcSegment
            {
                Point = m.Transform(arc.Point),
                Size = new Size(arc.Size.Width * scale, arc.Size.Height * scale),
                RotationAngle = arc.RotationAngle + Math.Atan2(m.M12, m.M11) * 180 / Math.PI,
                IsLargeArc = arc.IsLargeArc,
                SweepDirection = mirrored ? (arc.SweepDirection == SweepDirection.Clockwise ? SweepDirection.Counterclockwise : SweepDirection.Clockwise) : arc.SweepDirection
            };
        }

        // Stroke and smooth-join flags are per segment, so they are copied onto each new segment.
        result.IsStroked = segment.IsStroked;
        result.IsSmoothJoin = segment.IsSmoothJoin;
        return result;
    }
}

/// <summary>
/// Searches depth first through nested transform groups and returns the first ScaleTransform found;
/// a MatrixTransform that scales is not recognized and gives null.
/// </summary>
internal static class ScaleTransformFinder
{
    /// <summary>
    /// The transform itself when it is a scale, else the first scale inside a group, else null.
    /// </summary>
    public static ScaleTransform TryGetScaleTransform(Transform transform)
    {
        if (transform is ScaleTransform)
            return (ScaleTransform)transform;

        var group = transform as TransformGroup;
        if (group != null)
        {
            foreach (Transform child in group.Children)
            {
                ScaleTransform scale = TryGetScaleTransform(child);
                if (scale != null)
                    return scale;
            }
        }

        return null;
    }
}

/// <summary>
/// A copy of a shape with a transform applied to its points rather than set as its RenderTransform.
/// Lines, polylines, polygons, rectangles and ellipses keep their kind; other shapes become paths.
/// </summary>
internal class ShapeTransformer
{
    /// <summary>
    /// The source shape is only read; Transform always builds a new shape.
    /// </summary>
    private readonly Shape _shape;

    public ShapeTransformer(Shape shape)
    {
        _shape = shape;
    }

    public Shape Transform(Transform transformation)
    {
        Matrix m = transformation != null ? transformation.Value : Matrix.Identity;
        Shape result;
        double left = Canvas.GetLeft(_shape);
        double top = Canvas.GetTop(_shape);

        // The new rectangle or ellipse is the bounding box of the transformed 0,0,width,height
        // box, added to the shape's Left and Top (0 when unset). Example: a 10 by 4 shape under a
        // quarter turn maps its corners to (0,0), (0,10), (-4,0), (-4,10), giving a 4 by 10 box at
        // X -4, so Left moves 4 to the left.
        if (_shape is Rectangle || _shape is Ellipse)
        {
            // Rectangles and ellipses stay what they are: they take the box that the transform
            // makes of their bounds, so quarter turns and mirrors keep them exact.
            Rect box = new MatrixTransform(m).TransformBounds(new Rect(0, 0, Size(_shape.Width), Size(_shape.Height)));
            var rectangle = _shape as Rectangle;
            result = rectangle != null
                ? new Rectangle { RadiusX = rectangle.RadiusX * Math.Abs(m.M11), RadiusY = rectangle.RadiusY * Math.Abs(m.M22) }
                : new Ellipse();
            result.Width = box.Width;
            result.Height = box.Height;
            left = (double.IsNaN(left) ? 0 : left) + box.X;
            top = (double.IsNaN(top) ? 0 : top) + box.Y;
        }
        else if (_shape is Line)
        {
            // Lines, polylines and polygons take the matrix in their points and keep their
            // Canvas.Left and Top unchanged, so the position is applied after the matrix.
            var line = (Line)_shape;
            Point start = m.Transform(new Point(line.X1, line.Y1));
            Point end = m.Transform(new Point(line.X2, line.Y2));
            result = new Line { X1 = start.X, Y1 = start.Y, X2 = end.X, Y2 = end.Y };
        }
        else if (_shape is Polyline)
            result = new Polyline { Points = GeometryTransformer.TransformPoints(((Polyline)_shape).Points, m), FillRule = ((Polyline)_shape).FillRule };
        else if (_shape is Polygon)
            result = new Polygon { Points = GeometryTransformer.TransformPoints(((Polygon)_shape).Points, m), FillRule = ((Polygon)_shape).FillRule };
        else
            result = new Path { Data = GeometryTransformer.Transform(new MatrixTransform(m), GetGeometry(_shape)) };

        // Fill, stroke, opacity and visibility are carried over; RenderTransform is not, so the
        // copy draws with the matrix in its points only.
        result.Fill = _shape.Fill;
        result.Stroke = _shape.Stroke;
        result.StrokeThickness = _shape.StrokeThickness;
        result.StrokeDashArray = _shape.StrokeDashArray;
        result.StrokeDashOffset = _shape.StrokeDashOffset;
        result.StrokeStartLineCap = _shape.StrokeStartLineCap;
        result.StrokeEndLineCap = _shape.StrokeEndLineCap;
        result.StrokeDashCap = _shape.StrokeDashCap;
        result.StrokeLineJoin = _shape.StrokeLineJoin;
        result.StrokeMiterLimit = _shape.StrokeMiterLimit;
        result.Opacity = _shape.Opacity;
        result.Visibility = _shape.Visibility;
        Canvas.SetLeft(result, left);
        Canvas.SetTop(result, top);
        return result;
    }

    /// <summary>
    /// The shape's outline in its own coordinates.
    /// </summary>
    internal static Geometry GetGeometry(Shape shape)
    {
        // A path with no Data gives an empty geometry rather than null.
        if (shape is Path)
            return ((Path)shape).Data ?? Geometry.Empty;

        if (shape is Rectangle)
        {
            var rectangle = (Rectangle)shape;
            return new RectangleGeometry(new Rect(0, 0, Size(rectangle.Width), Size(rectangle.Height)), rectangle.RadiusX, rectangle.RadiusY);
        }

        if (shape is Ellipse)
            return new EllipseGeometry(new Rect(0, 0, Size(shape.Width), Size(shape.Height)));

        if (shape is Line)
        {
            var line = (Line)shape;
            return new LineGeometry(new Point(line.X1, line.Y1), new Point(line.X2, line.Y2));
        }

        // Polylines give an open figure and polygons a closed one, each as a start point plus line
        // segments; any other shape kind, or one with no points, gives an empty geometry.
        PointCollection points = shape is Polyline ? ((Polyline)shape).Points : shape is Polygon ? ((Polygon)shape).Points : null;
        if (points == null || points.Count == 0)
            return Geometry.Empty;

        var figure = new PathFigure { StartPoint = points[0], IsClosed = shape is Polygon, IsFilled = true };
        for (int i = 1; i < points.Count; i++)
            figure.Segments.Add(new LineSegment(points[i], true));

        return new PathGeometry(new[] { figure });
    }

    /// <summary>
    /// An unset (NaN) width or height counts as 0.
    /// </summary>
    private static double Size(double value)
    {
        return double.IsNaN(value) ? 0 : value;
    }
}

/// <summary>
/// A copy of a panel whose children carry their position, render transform and the given
/// transform in their points, so the panel keeps its own size.
/// </summary>
internal class PanelTransformer
{
    /// <summary>
    /// The source panel and its children are only read; the copy gets new children.
    /// </summary>
    private readonly Panel _panel;

    public PanelTransformer(Panel panel)
    {
        _panel = panel;
    }

    public object Transform(Transform transformation)
    {
        // The copy is made through the panel type's parameterless constructor. Its size,
        // background, opacity, visibility and Left/Top are copied, but its own render transform is
        // not.
        var result = (Panel)Activator.CreateInstance(_panel.GetType());
        result.Width = _panel.Width;
        result.Height = _panel.Height;
        result.Background = _panel.Background;
        result.Opacity = _panel.Opacity;
        result.Visibility = _panel.Visibility;
        Canvas.SetLeft(result, Canvas.GetLeft(_panel));
        Canvas.SetTop(result, Canvas.GetTop(_panel));

        Matrix m = transformation != null ? transformation.Value : Matrix.Identity;
        // The clip is in the panel's coordinates, so it takes the same matrix as the children.
        if (_panel.Clip != null)
            result.Clip = GeometryTransformer.Transform(new MatrixTransform(m), _panel.Clip);

        foreach (UIElement child in _panel.Children)
        {
            // The child keeps its Canvas.Left/Top, so the matrix given to it takes that shift off
            // again: its placement, then the transform, then back by its position.
            double left = Canvas.GetLeft(child);
            // Example: a child at Left 5 with no render transform under a shift of 10 right gets
            // placement shift 5, then shift 15 after the matrix, then shift 10 after taking its
            // Left back off; with its Left of 5 kept, it lands at 15.
            double top = Canvas.GetTop(child);
            Matrix childMatrix = GroupOptimizer.GetPlacement(child) * m;
            childMatrix.Translate(double.IsNaN(left) ? 0 : -left, double.IsNaN(top) ? 0 : -top);
            var childTransform = new MatrixTransform(childMatrix);

            UIElement transformed;
            // Shapes and panels are rebuilt through their transformers; any other element is
            // copied by a XamlWriter and XamlReader round trip and takes the matrix as its render
            // transform, turned about its corner.
            if (child is Shape)
                transformed = new ShapeTransformer((Shape)child).Transform(childTransform);
            else if (child is Panel)
                transformed = (UIElement)new PanelTransformer((Panel)child).Transform(childTransform);
            else
            {
                transformed = (UIElement)System.Windows.Markup.XamlReader.Parse(System.Windows.Markup.XamlWriter.Save(child));
                transformed.RenderTransformOrigin = new Point(0, 0);
                transformed.RenderTransform = childTransform;
            }

            result.Children.Add(transformed);
        }

        return result;
    }
}

internal static class ClipContainerCheck
{
    /// <summary>
    /// An element placed with Canvas.Left/Top needs a wrapping canvas for an SVG transform, since
    /// WPF would turn it about the element's own corner instead of the user-space origin.
    /// </summary>
    public static bool RequiresContainer(FrameworkElement element)
    {
        // Only a set, nonzero Left or Top needs a container; a Left of 0 with Top unset gives
        // false.
        double left = Canvas.GetLeft(element);
        double top = Canvas.GetTop(element);
        return (!double.IsNaN(left) && left != 0) || (!double.IsNaN(top) && top != 0);
    }

    /// <summary>
    /// The canvas's own Canvas.Left and Canvas.Top (0 when unset): the offset by which the reader
    /// shifted the drawing's origin.
    /// </summary>
    public static void GetCanvasOriginalWidth(Canvas canvas, out double originalWidth, out double originalHeight)
    {
        originalWidth = Canvas.GetLeft(canvas);
        originalHeight = Canvas.GetTop(canvas);
        if (double.IsNaN(originalWidth))
            originalWidth = 0;

        if (double.IsNaN(originalHeight))
            originalHeight = 0;
    }
}
