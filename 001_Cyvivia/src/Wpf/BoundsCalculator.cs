/*
 * Works out rectangles for WPF elements without a layout pass. GetLocalBounds measures one element
 * from its own data: geometry, end points, point list or explicit size, with a Measure call as the
 * last resort. GetPlacedBounds then moves that box into the parent canvas through the render
 * transform and Canvas.Left/Top. GetBounds and GetOldBounds union the placed boxes of a canvas's
 * children, and nested canvases recurse back through GetBounds.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

/// <summary>
/// Extents of elements that are built but not laid out, worked out from their geometry, size,
/// canvas position and render transform.
/// </summary>
internal static class BoundsCalculator
{
    private static readonly Size InfiniteSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

    /// <summary>
    /// The children's extent in the canvas's coordinates; (0,0,0,0) for an empty canvas.
    /// </summary>
    public static Rect GetBounds(Canvas canvas)
    {
        Rect bounds = Rect.Empty;
        foreach (UIElement child in canvas.Children)
            bounds.Union(GetPlacedBounds(child, true));

        // Union with Rect.Empty leaves the other rectangle unchanged, so collapsed or empty
        // children add nothing; when nothing was added the result is the zero rectangle, not
        // Rect.Empty.
        return bounds.IsEmpty ? new Rect() : bounds;
    }

    /// <summary>
    /// As GetBounds, but render transforms are left out.
    /// </summary>
    public static Rect GetOldBounds(Canvas canvas)
    {
        Rect bounds = Rect.Empty;
        foreach (UIElement child in canvas.Children)
            bounds.Union(GetPlacedBounds(child, false));

        return bounds.IsEmpty ? new Rect() : bounds;
    }

    /// <summary>
    /// The element's extent in its own coordinates.
    /// </summary>
    public static Rect GetElementBounds(FrameworkElement element)
    {
        return GetLocalBounds(element);
    }

    public static Rect GetPointsBounds(PointCollection points)
    {
        Rect bounds = Rect.Empty;
        foreach (Point point in points)
            bounds.Union(point);

        return bounds;
    }

    private static Rect GetPlacedBounds(UIElement element, bool useTransform)
    {
        // Only Collapsed is skipped; a Hidden element still counts, since it keeps its space.
        if (element.Visibility == Visibility.Collapsed)
            return Rect.Empty;

        Rect bounds = GetLocalBounds(element);
        if (bounds.IsEmpty)
            return bounds;

        // TransformBounds gives the axis-aligned box of the transformed rectangle, so a 10x10 box
        // rotated 45 degrees grows to about 14.1 on each side.
        if (useTransform && element.RenderTransform != null && !element.RenderTransform.Value.IsIdentity)
            bounds = element.RenderTransform.TransformBounds(bounds);

        double left = Canvas.GetLeft(element);
        double top = Canvas.GetTop(element);
        // Unset Canvas.Left/Top read as NaN and count as 0, so a line from (0,0) to (10,20) with
        // Left 5 and no Top ends up as (5,0,10,20).
        bounds.Offset(double.IsNaN(left) ? 0 : left, double.IsNaN(top) ? 0 : top);
        return bounds;
    }

    private static Rect GetLocalBounds(UIElement element)
    {
        if (element is Canvas)
        {
            Rect content = GetBounds((Canvas)element);
            // An empty canvas is skipped rather than counted as a zero rectangle at its origin.
            return ((Canvas)element).Children.Count == 0 ? Rect.Empty : content;
        }

        if (element is Path)
        {
            var path = (Path)element;
            if (path.Data == null)
                return Rect.Empty;

            // With a stroke, the pen's width widens the box; otherwise only the geometry's own
            // bounds count.
            return path.Stroke != null && path.StrokeThickness > 0 ? path.Data.GetRenderBounds(new Pen(path.Stroke, path.StrokeThickness)) : path.Data.Bounds;
        }

        if (element is Line)
        {
            var line = (Line)element;
            return new Rect(new Point(line.X1, line.Y1), new Point(line.X2, line.Y2));
        }

        if (element is Polyline)
            return GetPointsBounds(((Polyline)element).Points);

        if (element is Polygon)
            return GetPointsBounds(((Polygon)element).Points);

        var frameworkElement = element as FrameworkElement;
        if (frameworkElement != null && !double.IsNaN(frameworkElement.Width) && !double.IsNaN(frameworkElement.Height))
            return new Rect(0, 0, frameworkElement.Width, frameworkElement.Height);

        // Measuring with unlimited space gives the size the element asks for, placed at its own
        // origin.
        element.Measure(InfiniteSize);
        return new Rect(element.DesiredSize);
    }
}
