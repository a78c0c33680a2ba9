using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

/// <summary>
/// Simplifies the canvas tree that the reader builds. A canvas that goes away hands its position,
/// transform, opacity and visibility down to its children; canvases with a clip are kept.
/// </summary>
internal static class GroupOptimizer
{
    /// <summary>
    /// Moves the content of every nested canvas up into the viewbox's canvas, so that it holds the
    /// drawn elements directly.
    /// </summary>
    public static void Flatten(Viewbox viewbox, Dictionary<string, object> namedObjects)
    {
        var root = viewbox != null ? viewbox.Child as Canvas : null;
        if (root != null)
            FlattenChildren(root, namedObjects);
    }

    /// <summary>
    /// Removes empty canvases and unwraps canvases that hold one element and have no name.
    /// </summary>
    public static void OptimizeGroups(Viewbox viewbox, Dictionary<string, object> namedObjects)
    {
        var root = viewbox != null ? viewbox.Child as Canvas : null;
        if (root != null)
            OptimizeChildren(root, namedObjects);
    }

    /// <summary>
    /// Replaces shapes that have a render transform by copies with the transform in their points.
    /// </summary>
    public static void TransformShapes(Canvas canvas)
    {
        for (int i = 0; i < canvas.Children.Count; i++)
        {
            UIElement child = canvas.Children[i];
            if (child is Canvas)
            {
                TransformShapes((Canvas)child);
            }
            else if (child is Shape && child.RenderTransform != null && !child.RenderTransform.Value.IsIdentity)
            {
                Shape transformed = new ShapeTransformer((Shape)child).Transform(new MatrixTransform(GetRenderMatrix(child)));
                canvas.Children.RemoveAt(i);
                canvas.Children.Insert(i, transformed);
            }
        }
    }

    /// <summary>
    /// The matrix that places an element in its parent: its render transform (about its
    /// RenderTransformOrigin) followed by its Canvas.Left/Top offset.
    /// </summary>
    internal static Matrix GetPlacement(UIElement element)
    {
        Matrix matrix = GetRenderMatrix(element);
        double left = Canvas.GetLeft(element);
        double top = Canvas.GetTop(element);
        matrix.Translate(double.IsNaN(left) ? 0 : left, double.IsNaN(top) ? 0 : top);
        return matrix;
    }

    private static Matrix GetRenderMatrix(UIElement element)
    {
        if (element.RenderTransform == null || element.RenderTransform.Value.IsIdentity)
            return Matrix.Identity;

        Matrix matrix = element.RenderTransform.Value;
        var frameworkElement = element as FrameworkElement;
        Point origin = element.RenderTransformOrigin;
        if (frameworkElement != null && (origin.X != 0 || origin.Y != 0) && !double.IsNaN(frameworkElement.Width) && !double.IsNaN(frameworkElement.Height))
        {
            var center = new Point(origin.X * frameworkElement.Width, origin.Y * frameworkElement.Height);
            var about = new Matrix();
            about.Translate(-center.X, -center.Y);
            about.Append(matrix);
            about.Translate(center.X, center.Y);
            return about;
        }

        return matrix;
    }

    private static void FlattenChildren(Canvas canvas, Dictionary<string, object> namedObjects)
    {
        for (int i = 0; i < canvas.Children.Count; i++)
        {
            var child = canvas.Children[i] as Canvas;
            if (child == null || child.Clip != null)
                continue;

            FlattenChildren(child, namedObjects);
            canvas.Children.RemoveAt(i);
            int inserted = MoveChildrenUp(child, canvas, i);
            Forget(child, namedObjects);
            i += inserted - 1;
        }
    }

    private static void OptimizeChildren(Canvas canvas, Dictionary<string, object> namedObjects)
    {
        for (int i = 0; i < canvas.Children.Count; i++)
        {
            var child = canvas.Children[i] as Canvas;
            if (child == null)
                continue;

            OptimizeChildren(child, namedObjects);
            if (child.Children.Count == 0 && child.Background == null)
            {
                canvas.Children.RemoveAt(i);
                Forget(child, namedObjects);
                i--;
            }
            else if (child.Children.Count == 1 && child.Clip == null && !IsNamed(child, namedObjects))
            {
                canvas.Children.RemoveAt(i);
                MoveChildrenUp(child, canvas, i);
            }
        }
    }

    /// <summary>
    /// Moves the group's children into parent at index, composing their placement with the group's.
    /// </summary>
    private static int MoveChildrenUp(Canvas group, Canvas parent, int index)
    {
        Matrix groupPlacement = GetPlacement(group);
        UIElement[] children = group.Children.Cast<UIElement>().ToArray();
        group.Children.Clear();

        foreach (UIElement child in children)
        {
            Matrix placement = GetPlacement(child) * groupPlacement;
            // Elements placed by Canvas.Left/Top (rectangles, ellipses, text, images) keep a plain
            // shift there; elements drawn at absolute coordinates (paths, lines) keep it in their
            // render transform.
            bool placedByPosition = !double.IsNaN(Canvas.GetLeft(child)) || !double.IsNaN(Canvas.GetTop(child));
            if (placedByPosition && placement.M11 == 1 && placement.M12 == 0 && placement.M21 == 0 && placement.M22 == 1)
            {
                child.RenderTransform = Transform.Identity;
                Canvas.SetLeft(child, placement.OffsetX);
                Canvas.SetTop(child, placement.OffsetY);
            }
            else
            {
                child.RenderTransformOrigin = new Point(0, 0);
                child.RenderTransform = new MatrixTransform(placement);
                child.ClearValue(Canvas.LeftProperty);
                child.ClearValue(Canvas.TopProperty);
            }

            child.Opacity *= group.Opacity;
            if (group.Visibility != Visibility.Visible)
                child.Visibility = group.Visibility;

            parent.Children.Insert(index++, child);
        }

        return children.Length;
    }

    private static bool IsNamed(object element, Dictionary<string, object> namedObjects)
    {
        return namedObjects != null && namedObjects.ContainsValue(element);
    }

    private static void Forget(object element, Dictionary<string, object> namedObjects)
    {
        if (namedObjects == null)
            return;

        foreach (string name in namedObjects.Where(pair => pair.Value == element).Select(pair => pair.Key).ToList())
            namedObjects.Remove(name);
    }
}
