/*
 * Turns WPF shapes and paths from a drawing into typed geometry objects. GeometryFactory is the
 * entry point: it hands Path elements to GeometryFromPathFactory, which reads the path data as a
 * PathGeometry, works out transformed bounds and end points, and runs EvaluateType. EvaluateType
 * is a fixed order of shape tests on the first figure that picks which geometry class to build.
 * Other element kinds map straight to a class by their type. Line-with-block paths are split into
 * two geometries, an end block and the line leading to it. The protected helpers serve subclasses:
 * TransformShape and the Get*Transform methods break a render transform into scale, rotation and
 * offset, while GetPathSegments and GetPathPoints turn a path into point lists by keeping straight
 * parts and sampling curves along their length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using Cyvivia.Utility.ReaderSvg;

using MileNor.Core;
using MileNor.Core.PlayParser;
namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;

/// <summary>
/// Provides common base class for other types of XAML geometry in MileNor. 
/// </summary>
public abstract class XamlGeometry
{
    /// <summary>
    /// The default stroke and fill colors.
    /// </summary>
    protected static readonly Color DefaultStrokeColor = System.Windows.Media.Colors.Black;
    /// <summary>
    /// White fill pairs with the black stroke. DefaultBrush below is built from this fill color and
    /// DefaultShadeBrush from the stroke color, and both brush objects are created once and shared
    /// by every instance.
    /// </summary>
    protected static readonly Color DefaultFillColor = System.Windows.Media.Colors.White;

    /// <summary>
    /// The default brush.
    /// </summary>
    protected static readonly Brush DefaultBrush = new SolidColorBrush(DefaultFillColor);

    /// <summary>
    /// The shade brush.
    /// </summary>
    protected static readonly Brush DefaultShadeBrush = new SolidColorBrush(DefaultStrokeColor);

    /// <summary>
    /// The circular segments.
    /// </summary>
    protected static readonly double CircularSegments = 40.0;

    /// <summary>
    /// Initializes a new instance of the <see cref="XamlGeometry"/> class.
    /// </summary>
    /// <param name="uiElement">
    /// The UI element.
    /// </param>
    protected XamlGeometry(UIElement uiElement)
    {
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    public Rect Bounds { get; protected set; }

    /// <summary>
    /// Gets the center.
    /// </summary>
    public Point Center { get; protected set; }

    /// <summary>
    /// Gets a value indicating whether the geometry can be seen.
    /// </summary>
    public bool IsVisible { get; protected set; }

    /// <summary>
    /// Gets the shape type.
    /// </summary>
    public ShapeType ShapeType { get; protected set; }

    /// <summary>
    /// Gets the path points.
    /// </summary>
    /// <param name="geometry">
    /// The path to use.
    /// </param>
    /// <param name="transform">
    /// The transform to apply before calculating.
    /// </param>
    /// <param name="pointCount">
    /// The points you want back.
    /// </param>
    /// <returns>
    /// The collection of points.
    /// </returns>
    protected IEnumerable<Point> GetPathPoints(PathGeometry geometry, Transform transform, int? pointCount = null)
    {
        var pathPoints = new List<Point>();

        // A new geometry over the same figures carries the transform, so the length estimate and
        // the sampling below work in transformed coordinates, while the caller's geometry keeps
        // its own Transform.
        var modifiedGeometry = new PathGeometry(geometry.Figures, geometry.FillRule, transform);

        // Without a requested count, the sample count is twice the estimated length, about two
        // samples per unit. For example, a flattened length of 50 gives 100 samples. The count is
        // a double here, so a length of 12.3 gives 24.6 and an increment of about 0.0407.
        var estimatedCount = pointCount.HasValue ? pointCount.Value : (2 * this.EstimatedLength(modifiedGeometry));

        // A zero or negative count, including the 0 estimate of an empty geometry, returns an
        // empty list.
        if (estimatedCount > 0)
        {
            var increment = 1.0 / estimatedCount;

            // Fractions run from 0 up to but not including 1.0, so the far end of the path is not
            // sampled. With 100 samples, the last requested fraction is about 0.99.
            for (var i = 0.0; i < 1.0; i += increment)
            {
                modifiedGeometry.GetPointAtFractionLength(i, out var point, out _);
                pathPoints.Add(point);
            }
        }

        return pathPoints;
    }

    /// <summary>
    /// The get path segments.
    /// </summary>
    /// <param name="geometry">
    /// The geometry.
    /// </param>
    /// <param name="transform">
    /// The transform.
    /// </param>
    /// <returns>
    /// The collection of path segments.
    /// </returns>
    protected IEnumerable<PathSegment> GetPathSegments(PathGeometry geometry, Transform transform)
    {
        var segments = new List<PathSegment>();

        // The transform is attached to the new geometry, but its Figures still hold the raw
        // points, so each point read directly below is transformed by hand unless the transform is
        // null.
        var flattenedGeometry = new PathGeometry(geometry.Figures, geometry.FillRule, transform);
        var defaultTransform = transform == null;

        foreach (var figure in flattenedGeometry.Figures)
        {
            // Each figure starts its own chain from its start point, so consecutive segments never
            // join across figures.
            var start = defaultTransform ? figure.StartPoint : transform.Transform(figure.StartPoint);

            foreach (var segment in figure.Segments)
            {
                // A single line becomes a two-point segment, and its end becomes the start of the
                // next segment in the same figure.
                if (segment is LineSegment)
                {
                    var line = segment as LineSegment;
                    var endLine = defaultTransform ? line.Point : transform.Transform(line.Point);
                    segments.Add(new PathSegment { Points = new List<Point> { start, endLine } });
                    start = endLine;
                    continue;
                }

                if (segment is PolyLineSegment)
                {
                    var polyLine = segment as PolyLineSegment;

                    // Polylines of more than 10 points stay as one multi-point segment led by the
                    // current start. Shorter ones are split into two-point segments, so a 4-point
                    // polyline from S yields S-p1, p1-p2, p2-p3 and p3-p4, with the start moving
                    // along each time.
                    if (polyLine.Points.Count > 10)
                    {
                        var polyLinePoints = new List<Point> { start };
                        
                        if (defaultTransform)
                        {
                            polyLinePoints.AddRange(polyLine.Points);
                        }
                        else
                        {
                            polyLinePoints.AddRange(polyLine.Points.Select(x => transform.Transform(x)));
                        }

                        segments.Add(new PathSegment { Points = polyLinePoints });
                        continue;
                    }
                    else
                    {
                        foreach (var pt in polyLine.Points)
                        {
                            var end = defaultTransform ? pt : transform.Transform(pt);
                            segments.Add(new PathSegment { Points = new List<Point> { start, end } });
                            start = end;
                        }

                        continue;
                    }
                }

                // A cubic Bezier whose points pass IsBezierALine is kept as one straight piece
                // from the current start to its transformed Point3, instead of being sampled.
                if (segment is BezierSegment bezier && this.IsBezierALine(segment))
                {
                    var last = defaultTransform ? bezier.Point3 : transform.Transform(bezier.Point3);
                    segments.Add(new PathSegment { Points = new List<Point> { start, last } });
                    start = last;
                    continue;
                }

                // Any other segment is sampled with 298 points from a geometry that holds only
                // this segment.
                var segmentIndex = figure.Segments.IndexOf(segment);
                // The sampling start is the untransformed end of the previous segment. GetEndPoint
                // finds it on a figure made of the segments before this one, and for the first
                // segment it is the figure start.
                var segmentStart = segmentIndex == 0 ? figure.StartPoint : GetEndPoint(new PathFigure(figure.StartPoint, figure.Segments.Take(segmentIndex), false));
                // This segment alone is placed in a new open figure, so fractions of length
                // measured by GetPathPoints refer only to it.
                var segmentGeometry = new PathGeometry(new[] { new PathFigure(segmentStart, new[] { segment }, false) });
                var bezierPoints = new List<Point> { start };
                // GetPathPoints applies the transform itself, and the current start goes in front,
                // so each sampled segment holds 299 points.
                bezierPoints.AddRange(this.GetPathPoints(segmentGeometry, transform, 298));

                segments.Add(new PathSegment { Points = new List<Point>(bezierPoints) });
                // The next segment starts at the last sampled point; since sampling stops short of
                // fraction 1.0, this is near but not exactly the segment end.
                start = bezierPoints.Last();
            }
        }

        return segments;
    }

    /// <summary>
    /// Only the two control points and the end point are compared, not the segment's start. All
    /// three on one vertical line (X values similar) or one horizontal line (Y values similar)
    /// count as a line: Point1 (5,0), Point2 (5,3), Point3 (5,9) passes on X. The cast requires the
    /// caller to pass a BezierSegment.
    /// </summary>
    private bool IsBezierALine(System.Windows.Media.PathSegment segment)
    {
        var bezier = segment as BezierSegment;
        if (bezier.Point1.X.IsSimilar(bezier.Point2.X) && bezier.Point1.X.IsSimilar(bezier.Point3.X))
        {
            return true;
        }

        return bezier.Point1.Y.IsSimilar(bezier.Point2.Y) && bezier.Point1.Y.IsSimilar(bezier.Point3.Y);
    }

    /// <summary>
    /// The estimated length.
    /// </summary>
    /// <param name="geometry">
    /// The geometry to get length from.
    /// </param>
    /// <returns>
    /// The length as a double.
    /// </returns>
    private double EstimatedLength(PathGeometry geometry)
    {
        var length = 0.0;
        // Flattening replaces curves by straight pieces, so summing the lengths of the line and
        // polyline pieces approximates the full length of the curved path.
        var flattenedGeometry = geometry.GetFlattenedPathGeometry();
        foreach (var figure in flattenedGeometry.Figures)
        {
            // Each figure restarts at its own start point, so gaps between figures add nothing.
            // Example: start (0,0) with polyline points (3,4) and (3,10) gives 5 + 6 = 11, and
            // GetPathPoints would then take 22 samples.
            var previousPoint = figure.StartPoint;
            foreach (var segment in figure.Segments)
            {
                if (segment is LineSegment)
                {
                    var line = segment as LineSegment;
                    var offSet = previousPoint - line.Point;
                    length += Math.Abs(offSet.Length);
                    previousPoint = line.Point;
                    continue;
                }

                if (segment is PolyLineSegment)
                {
                    var polyLine = segment as PolyLineSegment;
                    foreach (var pt in polyLine.Points)
                    {
                        var offSet = previousPoint - pt;
                        length += Math.Abs(offSet.Length);
                        previousPoint = pt;
                    }
                }
            }
        }

        return length;
    }

    #region factory methods

    /// <summary>
    /// Creates the geometries for a UI element.
    /// </summary>
    /// <param name="uiElement">
    /// The UI element.
    /// </param>
    /// <returns>
    /// The collection of geometries.
    /// </returns>
    public static IEnumerable<XamlGeometry> GeometryFactory(UIElement uiElement)
    {
        var geometries = new List<XamlGeometry>();

        // Paths return at once with whatever the path factory builds, which is one geometry or,
        // for the split line-with-block kinds, two. Every other element kind adds exactly one
        // geometry to the list.
        if (uiElement is Path)
        {
            return GeometryFromPathFactory(uiElement as Path);
        }

        if (uiElement is Line)
        {
            var line = uiElement as Line;
            // The line goes through TrueTransform.Transform together with its own RenderTransform.
            // The result, cast back to Line, supplies the two end points, so the element's
            // original X1 to Y2 are not read directly.
            var trueLine = TrueTransform.Transform(line, line.RenderTransform) as Line;
            geometries.Add(new XamlGeometrySingleLine(trueLine, new Point(trueLine.X1, trueLine.Y1), new Point(trueLine.X2, trueLine.Y2)));
        }
        else if (uiElement is Ellipse)
        {
            var shape = uiElement as Shape;
            // A gradient fill takes precedence over the ellipse's proportions, so a
            // gradient-filled circle becomes a shaded semicircle geometry.
            if (shape.Fill is GradientBrush)
            {
                geometries.Add(new XamlGeometryShadeSemiCircle(uiElement));
            }
            else
            {
                var boundingBox = BoundingBoxFromUIElement(uiElement);
                // Width and Height must match exactly. Unset values read as NaN, which never
                // compares equal, so such an element is built as an ellipse.
                if (boundingBox.Height == boundingBox.Width)
                {
                    geometries.Add(new XamlGeometryCircle(uiElement));
                }
                else
                {
                    geometries.Add(new XamlGeometryEllipse(uiElement));
                }
            }
        }
        else if (uiElement is Rectangle)
        {
            geometries.Add(
                       new XamlGeometryRectangle(uiElement));
        }
        else if (uiElement is TextBlock)
        {
            geometries.Add(
                       new XamlGeometryTextBlock(uiElement));
        }
        else if (uiElement is Canvas)
        {
            geometries.Add(
                       new XamlGeometryCanvas(uiElement));
        }
        else
        {
            // Any other element type gets an undefined geometry rather than being dropped, so the
            // returned list is never empty.
            geometries.Add(new XamlGeometryUndefined(uiElement));
        }

        return geometries;
    }

    #endregion

    #region static methods

    /// <summary>
    /// The transform shape.
    /// </summary>
    /// <param name="shape">
    /// The shape.
    /// </param>
    /// <returns>
    /// UIElement that has been transformed if needed.
    /// </returns>
    protected static Shape TransformShape(Shape shape)
    {
        // The same reference is replaced step by step, and each TrueTransform.Transform result
        // feeds the next call. A shape without a RenderTransform is returned as passed in.
        var uiElement = shape;

        if (uiElement.RenderTransform != null)
        {
            // The box is read before any transform is applied, so most offset corrections below
            // use the original Canvas position and size.
            var boundingBox = BoundingBoxFromUIElement(uiElement);
            // The RenderTransform is split into a scale, a rotation about the origin and the
            // matrix offsets. The branches below choose a handling from the signs of the two
            // scales and the rotation angle.
            var scaleTransform = GetScaleTransform(uiElement.RenderTransform, new Point());
            var rotateTransform = GetRotateTransform(uiElement.RenderTransform, new Point());
            var translateTransform = GetTranslateTransform(uiElement.RenderTransform);

            // Only signs of +1 and -1 are handled. A scale whose sign is 0 matches no branch, and
            // the shape comes back unchanged.
            if (Math.Sign(scaleTransform.ScaleX) == 1)
            {
                if (Math.Sign(scaleTransform.ScaleY) == 1)
                {
                    // With positive scales and a +90 degree turn, scale and rotation are applied,
                    // and the offset is then moved left by the original width. For offset X 100
                    // and width 20, the applied translate is (80, Y).
                    if (rotateTransform.Angle.IsSimilar(90))
                    {
                            uiElement = TrueTransform.Transform(uiElement, scaleTransform);
                            uiElement = TrueTransform.Transform(uiElement, rotateTransform);

                            var newX = translateTransform.X - boundingBox.Width;
                            var newTranslateTransform = new TranslateTransform(newX, translateTransform.Y);
                            uiElement = TrueTransform.Transform(uiElement, newTranslateTransform);
                    }
                    else if(rotateTransform.Angle.IsSimilar(-90))
                    {
                        uiElement = TrueTransform.Transform(uiElement, scaleTransform);
                        uiElement = TrueTransform.Transform(uiElement, rotateTransform);

                        var newX = translateTransform.X;
                        // For -90 degrees, the Y offset is instead raised by the height: offset Y
                        // 50 and height 30 give a translate of (X, 20).
                        var newY = translateTransform.Y - boundingBox.Height;
                        var newTranslateTransform = new TranslateTransform(newX, newY);
                        uiElement = TrueTransform.Transform(uiElement, newTranslateTransform);
                    }
                    else
                    {
                        // Other angles with positive scales pass the whole RenderTransform in one
                        // step instead of the split parts.
                        uiElement = TrueTransform.Transform(uiElement,uiElement.RenderTransform);
                    }
                }
                else if (Math.Sign(scaleTransform.ScaleY) == -1)
                {
                    uiElement = TrueTransform.Transform(uiElement, scaleTransform);
                    uiElement = TrueTransform.Transform(uiElement, rotateTransform);

                    var newX = translateTransform.X;
                    // With Y mirrored, the Y offset is corrected by the height and twice the top.
                    // For offset Y 100, top 10 and height 30, that gives 100 - 30 + 20 = 90. The
                    // angle is not checked here, so any rotation takes this path.
                    var newY = translateTransform.Y - boundingBox.Height + (2 * boundingBox.Y);
                    var newTranslateTransform = new TranslateTransform(newX, newY);

                    uiElement = TrueTransform.Transform(uiElement, newTranslateTransform);
                }
            }
            else if(Math.Sign(scaleTransform.ScaleX) == -1)
            {
                if (Math.Sign(scaleTransform.ScaleY) == 1)
                {
                    if (rotateTransform.Angle.IsSimilar(-90))
                    {
                        // Here the original offset is applied first. The correction is computed
                        // from the box read after all three steps, not from the box read at the
                        // start.
                        uiElement = TrueTransform.Transform(uiElement, translateTransform);
                        uiElement = TrueTransform.Transform(uiElement, scaleTransform);
                        uiElement = TrueTransform.Transform(uiElement, rotateTransform);

                        var postTransformBoundingBox = BoundingBoxFromUIElement(uiElement);
                        // Only X is corrected, by minus twice the new left, so a left of -15 gives
                        // a translate of (30, 0).
                        var newX = (-2 * postTransformBoundingBox.X);
                        var newTranslateTransform = new TranslateTransform(newX, 0);
                        uiElement = TrueTransform.Transform(uiElement, newTranslateTransform);
                    }
                    else if (rotateTransform.Angle.IsSimilar(90))
                    {
                        uiElement = TrueTransform.Transform(uiElement, translateTransform);
                        uiElement = TrueTransform.Transform(uiElement, scaleTransform);
                        uiElement = TrueTransform.Transform(uiElement, rotateTransform);

                        var postTransformBoundingBox = BoundingBoxFromUIElement(uiElement);
                        // For +90 degrees, both axes are corrected from the new box: left 5, width
                        // 20 and height 40 give a translate of (-30, -40).
                        var newX = (postTransformBoundingBox.X * -2)-postTransformBoundingBox.Width;
                        var newY = -postTransformBoundingBox.Height;

                        var newTranslateTransform = new TranslateTransform(newX, newY);
                        uiElement = TrueTransform.Transform(uiElement, newTranslateTransform);
                    }
                    else if (rotateTransform.Angle.IsSimilar(-180,3))
                    {
                        uiElement = TrueTransform.Transform(uiElement, scaleTransform);
                        uiElement = TrueTransform.Transform(uiElement, rotateTransform);
                        // For a turn near -180 degrees (IsSimilar with a second argument of 3)
                        // with X mirrored, only X is corrected, by the original width and twice
                        // the original left. Offset X 100, left 10 and width 20 give 100 - 20 + 20
                        // = 100.
                        var newX = translateTransform.X - boundingBox.Width + (2 * boundingBox.X);
                        var newTranslateTransform = new TranslateTransform(newX, translateTransform.Y);
                        uiElement = TrueTransform.Transform(uiElement, newTranslateTransform);
                    }
                    else
                    {
                        uiElement = TrueTransform.Transform(uiElement, uiElement.RenderTransform);
                    }
                }
                else if (Math.Sign(scaleTransform.ScaleY) == -1)
                {
                    if (rotateTransform.Angle.IsSimilar(180,3))
                    {
                        uiElement = TrueTransform.Transform(
                                                        uiElement,
                                                        scaleTransform);
                        uiElement = TrueTransform.Transform(
                                                        uiElement,
                                                        rotateTransform);

                        // With both axes mirrored and a turn near 180 degrees, each axis gets the
                        // same kind of correction. Offset (100, 50) with box (10, 5, 20, 30) gives
                        // a translate of (100, 30).
                        var newX = translateTransform.X - boundingBox.Width + (2 * boundingBox.X);
                        var newY = translateTransform.Y - boundingBox.Height + (2 * boundingBox.Y);
                        var newTranslateTransform = new TranslateTransform(newX, newY);

                        uiElement = TrueTransform.Transform(uiElement, newTranslateTransform);
                    }
                    else
                    {
                        uiElement = TrueTransform.Transform(uiElement, uiElement.RenderTransform);
                    }
                }
            }

        }

        return uiElement;
    }

    /// <summary>
    /// The get translate transform.
    /// </summary>
    /// <param name="transform">
    /// The transform.
    /// </param>
    /// <returns>
    /// Get the translate transform.
    /// </returns>
    protected static TranslateTransform GetTranslateTransform(Transform transform)
    {
        // Takes the offsets of the full matrix, so they include any shift caused by scaling or
        // rotating about a center. ScaleTransform(-1, 1, 10, 0) has OffsetX 20 and yields a
        // translate of (20, 0).
        return new TranslateTransform(transform.Value.OffsetX, transform.Value.OffsetY);
    }

    /// <summary>
    /// The get rotate transform.
    /// </summary>
    /// <param name="transform">
    /// The transform.
    /// </param>
    /// <param name="center">
    /// The center.
    /// </param>
    /// <returns>
    /// The rotate transform.
    /// </returns>
    protected static RotateTransform GetRotateTransform(Transform transform, Point center)
    {
        // The angle comes from M11 and M12 of the matrix with the sign of M11, which
        // GetScaleTransform puts into ScaleX, taken out, so a half turn or a mirror is not counted
        // in both; it is named sin but holds the angle in radians.
        var sin = Math.Atan2(Math.Sign(transform.Value.M11) * transform.Value.M12, Math.Abs(transform.Value.M11));
        // Converts radians to degrees. A plain 30 degree rotation has M11 about 0.866 and M12 0.5,
        // giving atan2(0.5, 0.866), which is 30 degrees. A plain X mirror (M11 -1, M12 0) gives 0,
        // leaving the mirror to ScaleX.
        var angle = (sin * 180) / Math.PI;

        // The center is only stored on the RotateTransform; TransformShape passes the origin.
        return new RotateTransform(angle, center.X, center.Y);
    }

    /// <summary>
    /// The get scale transform.
    /// </summary>
    /// <param name="transform">
    /// The transform.
    /// </param>
    /// <param name="center">
    /// The center.
    /// </param>
    /// <returns>
    /// The scale transform.
    /// </returns>
    protected static ScaleTransform GetScaleTransform(Transform transform, Point center)
    {
        // Each scale is the length of one matrix column, (M11, M21) for X and (M12, M22) for Y,
        // given the sign of the diagonal entry. ScaleTransform(2, -3) has M11 2 and M22 -3, giving
        // ScaleX 2 and ScaleY -3. A pure rotation gives lengths of 1.
        var scaleX = Math.Sign(transform.Value.M11)
                     * Math.Sqrt(
                         Math.Pow(transform.Value.M11, 2)
                         + Math.Pow(transform.Value.M21, 2));

        var scaleY = Math.Sign(transform.Value.M22)
                     * Math.Sqrt(
                         Math.Pow(transform.Value.M12, 2)
                         + Math.Pow(transform.Value.M22, 2));

        return new ScaleTransform(scaleX, scaleY, center.X, center.Y);
    }

    /// <summary>
    /// The bounding box from UI element.
    /// </summary>
    /// <param name="uiElement">
    /// The UI element.
    /// </param>
    /// <returns>
    /// The bounding box.
    /// </returns>
    protected static Rect BoundingBoxFromUIElement(UIElement uiElement)
    {
        // Position comes from the Canvas.Top and Canvas.Left attached values and size from the
        // Width and Height properties, not from layout results.
        var top = (double)uiElement.GetValue(Canvas.TopProperty);
        var left = (double)uiElement.GetValue(Canvas.LeftProperty);
        var width = (double)uiElement.GetValue(FrameworkElement.WidthProperty);
        var height = (double)uiElement.GetValue(FrameworkElement.HeightProperty);

        // double.Equals, unlike ==, returns true for NaN against NaN, which lets this test catch
        // an element never placed on a Canvas. Width and Height are left as read, so an unset size
        // stays NaN.
        if (top.Equals(double.NaN))
        {
            top = 0.0;
        }

        if (left.Equals(double.NaN))
        {
            left = 0.0;
        }

        return new Rect(left, top, width, height);
    }

    /// <summary>
    /// The center from bounds.
    /// </summary>
    /// <param name="boundingBox">
    /// The bounding box.
    /// </param>
    /// <returns>
    /// The center point of the bounding box.
    /// </returns>
    protected static Point CenterFromBounds(Rect boundingBox)
    {
        // Midpoint of the box: a Rect at (0, 0) sized 10 by 20 gives (5, 10).
        var x = (boundingBox.Left + boundingBox.Right) / 2;
        var y = (boundingBox.Top + boundingBox.Bottom) / 2;

        return new Point(x, y);
    }

    /// <summary>
    /// The is brush visible.
    /// </summary>
    /// <param name="brush">
    /// The brush.
    /// </param>
    /// <returns>
    /// The visibility as bool.
    /// </returns>
    protected static bool IsBrushVisible(Brush brush)
    {
        // Null brushes and brushes at opacity 0 are invisible. A solid brush is visible unless its
        // color equals opaque white exactly, so #80FFFFFF still counts as visible. Any other brush
        // kind, such as a gradient, is visible whatever its colors.
        if (brush != null && brush.Opacity != 0)
        {
            if (brush is SolidColorBrush)
            {
                return (brush as SolidColorBrush).Color != Colors.White;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The geometry from path factory.
    /// </summary>
    /// <param name="path">
    /// The path.
    /// </param>
    /// <returns>
    /// The collection of geometry.
    /// </returns>
    private static IEnumerable<XamlGeometry> GeometryFromPathFactory(Path path)
    {
        var geometries = new List<XamlGeometry>();

        // Path data of any geometry kind is converted into figures and segments, so all later
        // tests read a single representation.
        var pathGeometry = PathGeometry.CreateFromGeometry(path.Data);
        // This sets the origin on the caller's Path object itself, and that same object is handed
        // on to the geometries built below.
        path.RenderTransformOrigin = new Point(0.5, 0.5);

        Rect bounds;

        if (path.RenderTransform != null)
        {
            // Only the TopLeft and BottomRight corners are mapped, and Rect orders them, so a flip
            // still gives a positive size. Bounds (0, 0, 10, 20) under ScaleTransform(-1, 1)
            // become x -10, y 0, width 10, height 20.
            var geoBounds = pathGeometry.Bounds;
            var topLeft = path.RenderTransform.Value.Transform(geoBounds.TopLeft);
            var bottomRight = path.RenderTransform.Value.Transform(geoBounds.BottomRight);

            bounds = new Rect(topLeft, bottomRight);
        }
        else
        {
            bounds = new Rect(pathGeometry.Bounds.TopLeft, pathGeometry.Bounds.BottomRight);
        }

        // Start comes from the first figure and end from the final segment of the last figure.
        // Both need at least one figure, and GetEndPoint needs the last figure to hold a segment.
        var startFigure = pathGeometry.Figures.FirstOrDefault();
        var endFigure = pathGeometry.Figures.LastOrDefault();
        var start = startFigure.StartPoint;
        var end = GetEndPoint(endFigure);
        // The ends are mapped by the same matrix as the bounds, so all three agree in coordinates.
        if (path.RenderTransform != null)
        {
            start = path.RenderTransform.Value.Transform(start);
            end = path.RenderTransform.Value.Transform(end);
        }

        var type = EvaluateType(pathGeometry.Figures, bounds, path.Fill);

        switch (type)
        {
            // Line and SingleLine build the same class and differ only in the last constructor
            // argument.
            case ElementType.Line:
                geometries.Add(
                           new XamlGeometryPolyLine(path, bounds, start, end, false));
                break;

            case ElementType.SingleLine:
                geometries.Add(
                           new XamlGeometryPolyLine(path, bounds, start, end, true));
                break;

            case ElementType.LineWithBlock:
                // The split methods receive the raw geometry and the render transform and return
                // both pieces they build.
                geometries.AddRange(SplitLineWithBlock(pathGeometry, path.RenderTransform, path.Stroke));
                break;

            case ElementType.LANTATRALineWithBlock:
                geometries.AddRange(SplitLANTATRALineWithBlock(pathGeometry, path.RenderTransform, path.Stroke));
                break;

            case ElementType.Circle:
                geometries.Add(
                           new XamlGeometryCirclePath(path, bounds));
                break;

            case ElementType.LineEndArrow:
                geometries.Add(
                           new XamlGeometryLineEnd(path, bounds, start, end, LineEndType.Arrow));
                break;

            case ElementType.LineEndRound:
                {
                    geometries.Add(
                                   new XamlGeometryLineEnd(path, bounds, start, end, LineEndType.Round));
                    break;
                }

            case ElementType.Ellipse:
                geometries.Add(
                           new XamlGeometryEllipsePath(path, bounds));
                break;

            case ElementType.SemiCircle:
                geometries.Add(
                           new XamlGeometryShadeSemiCirclePath(path, bounds));
                break;

            case ElementType.RectanglePath:
                {
                    geometries.Add(
                                   new XamlGeometryRectanglePath(path, bounds));
                    break;
                }

            default:
                geometries.Add(new XamlGeometryUndefined(path));
                break;
        }

        return geometries;
    }

    /// <summary>
    /// Splits a first figure whose last polyline ends in a short two-point stroke into a block end
    /// and the line leading to it. Only the first figure is used. Example: final points (10,0),
    /// (10,-2), (10,2) give a block from (10,-2) to (10,2) and a line ending at (10,0), the block's
    /// middle.
    /// </summary>
    private static IEnumerable<XamlGeometry> SplitLineWithBlock(PathGeometry geometry, Transform renderTransform, Brush stroke)
    {
        var newGeometry = new List<XamlGeometry>();
        var mainFigure = geometry.Figures.FirstOrDefault();
        var lastSegment = mainFigure.Segments.LastOrDefault();
        // Any other shape returns an empty list. EvaluateType only picks this split after
        // IsLineWithBlock has checked the same conditions on the same figure.
        if (lastSegment != null && lastSegment is PolyLineSegment)
        {
            var pls = lastSegment as PolyLineSegment;
            if (pls.Points.Count > 2)
            {
                // endLineStart is the final point and endLineEnd the one before it. The block
                // figure starts at endLineEnd and draws to endLineStart.
                var endLineStart = pls.Points[pls.Points.Count - 1];
                var endLineEnd = pls.Points[pls.Points.Count - 2];
                var endLinePreviousPoint = pls.Points[pls.Points.Count - 3];

                //create header
                var endLineSegment = new PolyLineSegment
                {
                    IsSmoothJoin = pls.IsSmoothJoin,
                    IsStroked = pls.IsStroked,
                    Points = new PointCollection(new[] { endLineStart })
                };

                var endLineFigure = new PathFigure(
                                                   endLineEnd,
                                                   new System.Windows.Media.PathSegment[] { endLineSegment },
                                                   false);

                // A missing transform becomes Identity so that the points below can always be
                // mapped.
                if (renderTransform == null)
                {
                    renderTransform = Transform.Identity;
                }

                // The block path holds the transform object itself, while the line path built
                // further down gets a clone.
                var endLinePath = new Path
                {
                    Data = new PathGeometry(new[] { endLineFigure }),
                    Stroke = stroke,
                    RenderTransform = renderTransform
                };

                // The block's two mapped ends also span its bounds rectangle.
                var endPoint = renderTransform.Value.Transform(endLineStart);
                var endPreviousPoint = renderTransform.Value.Transform(endLineEnd);

                newGeometry.Add(
                                new XamlGeometryLineEnd(
                                    endLinePath,
                                    new Rect(endPoint, endPreviousPoint),
                                    endPoint,
                                    endPreviousPoint,
                                    LineEndType.Block));

                //create line
                var lineSegment = new PolyLineSegment
                                      {
                                          IsSmoothJoin = pls.IsSmoothJoin,
                                          IsStroked = pls.IsStroked,
                                          Points = new PointCollection(
                                              pls.Points.Take(pls.Points.Count - 2))
                                      };

                // The line keeps every earlier segment of the first figure and, from the last
                // polyline, all points but the final two. It therefore ends at the third-to-last
                // point, near the block's middle. The figure is left open.
                var mainFigureGeo = new PathFigure(
                                                   mainFigure.StartPoint,
                                                   mainFigure.Segments.Take(mainFigure.Segments.Count - 1).Concat(new System.Windows.Media.PathSegment[] { lineSegment }),
                                                   false);
                
                // endLinePath is reused to hold the line's path.
                endLinePath = new Path
                {
                    Data = new PathGeometry(new[] { mainFigureGeo }),
                    Stroke = stroke,
                    RenderTransform = renderTransform.Clone()
                };

                var lineBox = endLinePath.Data.Bounds;
                // Despite their names, the two corner values are mapped through the render
                // transform, as the bounds are in GeometryFromPathFactory.
                var untransformedTopLeft = renderTransform.Value.Transform(lineBox.TopLeft);
                var untransformedBottomRight = renderTransform.Value.Transform(lineBox.BottomRight);

                
                var startPoint = mainFigureGeo.StartPoint;
                var endPreviousLinePoint = endLinePreviousPoint;
                // The line's start and its end at the block's middle are mapped the same way
                // before being passed on.
                startPoint = renderTransform.Value.Transform(startPoint);
                endPreviousLinePoint = renderTransform.Value.Transform(endPreviousLinePoint);

                newGeometry.Add(
                                new XamlGeometryPolyLine(
                                    endLinePath,
                                    new Rect(untransformedTopLeft, untransformedBottomRight),
                                    startPoint,
                                    endPreviousLinePoint,
                                    false));

                return newGeometry;
            }
        }

        return newGeometry;
    }

    /// <summary>
    /// Handles the four-point ending accepted by IsLANTATRALineWithBlock: points p0 to p3 with p3
    /// back near p0. The block runs from p2 to p1, and the last polyline is cut to p0 alone, so the
    /// line ends where the block is attached and p3 is dropped. Example: p0 (10,0), p1 (12,3), p2
    /// (8,3), p3 (10,0) give a block from (8,3) to (12,3) and a line ending at (10,0).
    /// </summary>
    private static IEnumerable<XamlGeometry> SplitLANTATRALineWithBlock(PathGeometry geometry, Transform renderTransform, Brush stroke)
    {
        var newGeometry = new List<XamlGeometry>();
        var mainFigure = geometry.Figures.FirstOrDefault();
        var lastSegment = mainFigure.Segments.LastOrDefault();
        if (lastSegment != null && lastSegment is PolyLineSegment)
        {
            var pls = lastSegment as PolyLineSegment;
            // Any other shape returns an empty list. EvaluateType only picks this split after the
            // four-point check has passed on the same figure.
            if (pls.Points.Count == 4)
            {
                var endLineStart = pls.Points[1];
                var endLineEnd = pls.Points[2];
                var endLinePreviousPoint = pls.Points[0];

                //create header
                var endLineSegment = new PolyLineSegment
                {
                    IsSmoothJoin = pls.IsSmoothJoin,
                    IsStroked = pls.IsStroked,
                    Points = new PointCollection(new[] { endLineStart })
                };

                var endLineFigure = new PathFigure(
                                                   endLineEnd,
                                                   new System.Windows.Media.PathSegment[] { endLineSegment },
                                                   false);

                // A missing transform becomes Identity so that the block and line points can
                // always be mapped.
                if (renderTransform == null)
                {
                    renderTransform = Transform.Identity;
                }

                var endLinePath = new Path
                {
                    Data = new PathGeometry(new[] { endLineFigure }),
                    Stroke = stroke,
                    RenderTransform = renderTransform
                };

                var endPoint = renderTransform.Value.Transform(endLineStart);
                var endPreviousPoint = renderTransform.Value.Transform(endLineEnd);

                newGeometry.Add(
                                new XamlGeometryLineEnd(
                                    endLinePath,
                                    new Rect(endPoint, endPreviousPoint),
                                    endPoint,
                                    endPreviousPoint,
                                    LineEndType.Block));

                //create line
                var lineSegment = new PolyLineSegment
                {
                    IsSmoothJoin = pls.IsSmoothJoin,
                    IsStroked = pls.IsStroked,
                    Points = new PointCollection(
                        new List<Point> { endLinePreviousPoint })
                };

                // All earlier segments of the first figure are kept, followed by a one-point
                // polyline to p0.
                var mainFigureGeo = new PathFigure(
                                                   mainFigure.StartPoint,
                                                   mainFigure.Segments.Take(mainFigure.Segments.Count - 1).Concat(new System.Windows.Media.PathSegment[] { lineSegment }),
                                                   false);

                endLinePath = new Path
                {
                    Data = new PathGeometry(new[] { mainFigureGeo }),
                    Stroke = stroke,
                    RenderTransform = renderTransform.Clone()
                };

                var lineBox = endLinePath.Data.Bounds;
                var untransformedTopLeft = renderTransform.Value.Transform(lineBox.TopLeft);
                var untransformedBottomRight = renderTransform.Value.Transform(lineBox.BottomRight);


                var startPoint = mainFigureGeo.StartPoint;
                var endPreviousLinePoint = endLinePreviousPoint;
                startPoint = renderTransform.Value.Transform(startPoint);
                endPreviousLinePoint = renderTransform.Value.Transform(endPreviousLinePoint);

                newGeometry.Add(
                                new XamlGeometryPolyLine(
                                    endLinePath,
                                    new Rect(untransformedTopLeft, untransformedBottomRight),
                                    startPoint,
                                    endPreviousLinePoint,
                                    false));

                return newGeometry;
            }
        }

        return newGeometry;
    }

    /// <summary>
    /// Runs shape tests in a fixed order and returns the first match, so the order decides
    /// overlaps. A gradient-filled closed circle or rectangle is reported as SemiCircle before the
    /// plain circle and rectangle tests run. Only the first figure is examined, while the end point
    /// comes from the last figure.
    /// </summary>
    private static ElementType EvaluateType(PathFigureCollection figures, Rect bounds, Brush fill)
    {
        var firstFigure = figures.FirstOrDefault();
        var lastFigure = figures.LastOrDefault();
        var endPoint = GetEndPoint(lastFigure);

        if (TryIsClosedGradientFill(firstFigure, bounds, endPoint, fill))
        {
            return ElementType.SemiCircle;
        }

        if (TryIsClosedAndCircular(firstFigure, bounds, out var type))
        {
            return type;
        }
        
        // A closed one-polyline figure of three points is a rectangle when its start is not near
        // the end point, and an arrow end in IsPowerPointArrowEnd when it is, so those two tests
        // never both match.
        if (TryIsClosedAndRectangular(firstFigure, endPoint, out type))
        {
            return ElementType.RectanglePath;
        }

        if (TryIsClosedAndSemiCircular(firstFigure, bounds, out type))
        {
            return type;
        }

        // The round-end and arrow-end tests run before the block tests, so a figure that fits both
        // is treated as a line end.
        if (IsVisioRoundEnd(firstFigure))
        {
            return ElementType.LineEndRound;
        }

        if (IsVisioArrowEnd(firstFigure, endPoint))
        {
            return ElementType.LineEndArrow;
        }

        if (IsPowerPointArrowEnd(firstFigure, endPoint))
        {
            return ElementType.LineEndArrow;
        }

        if (IsLineWithBlock(firstFigure))
        {
            return ElementType.LineWithBlock;
        }

        if (IsLANTATRALineWithBlock(firstFigure))
        {
            return ElementType.LANTATRALineWithBlock;
        }

        // Anything left is a Line or SingleLine, so every path receives a concrete type.
        return EvaluateLineType(firstFigure);
    }

    /// <summary>
    /// Try to get the type as a closed gradient fill.
    /// </summary>
    /// <param name="figure">
    /// The figure.
    /// </param>
    /// <param name="bounds">
    /// The bounds.
    /// </param>
    /// <param name="end">
    /// The end point.
    /// </param>
    /// <param name="fill">
    /// The fill.
    /// </param>
    /// <returns>
    /// True if yes.
    /// </returns>
    private static bool TryIsClosedGradientFill(PathFigure figure, Rect bounds, Point end, Brush fill)
    {
        // Only a LinearGradientBrush with at least one stop counts; radial gradients and solid
        // fills skip this test. The circular and rectangular types found are discarded, since the
        // caller maps both to SemiCircle.
        if (fill is LinearGradientBrush)
        {
            var gradientFill = fill as LinearGradientBrush;
            if (gradientFill.GradientStops.Count > 0)
            {
                if (TryIsClosedAndCircular(figure, bounds, out _))
                {
                    return true;
                }

                if (TryIsClosedAndRectangular(figure, end, out _))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Used to determine if a path is a power point arrow.
    /// </summary>
    /// <param name="figure">
    /// The figure.
    /// </param>
    /// <param name="endPoint">
    /// The end point.
    /// </param>
    /// <returns>
    /// True if yes.
    /// </returns>
    private static bool IsPowerPointArrowEnd(PathFigure figure, Point endPoint)
    {
        // Matches a closed figure of one three-point polyline whose start lies near the given end
        // point: a start and three points with the last returning to it, a triangle outline.
        if (figure.Segments.Count == 1)
        {
            if (figure.Segments[0] is PolyLineSegment pls)
            {
                if (pls.Points.Count == 3 && figure.IsClosed)
                {
                    if (figure.StartPoint.IsNear(endPoint))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Uses simple segment evaluation to determine possibility.
    /// </summary>
    /// <param name="figure">
    /// The figure.
    /// </param>
    /// <returns>
    /// True if yes.
    /// </returns>
    private static ElementType EvaluateLineType(PathFigure figure)
    {
        if (figure.Segments.Count == 1)
        {
            var firstSegment = figure.Segments.FirstOrDefault();

            if (firstSegment is LineSegment)
            {
                var ls = firstSegment as LineSegment;

                // A lone straight segment shorter than 30 units is a SingleLine, and longer ones
                // stay Line. (0,0) to (20,0) gives SingleLine, and (0,0) to (40,0) gives Line.
                var distance = (figure.StartPoint - ls.Point).Length;
                if (distance < 30)
                {
                    return ElementType.SingleLine;
                }
            }
            else
            {
                // With one segment, the last segment is that same segment.
                var lastSegment = figure.Segments.LastOrDefault();

                if (lastSegment != null && lastSegment is PolyLineSegment)
                {
                    var pls = lastSegment as PolyLineSegment;
                    if (pls.Points.Count == 3)
                    {
                        // A three-point polyline after the start S forms a quadrilateral S, p0,
                        // p1, p2. It is taken as one line when side S-p0 matches side p1-p2 in
                        // length and the direction from p2 to S matches the direction from p1 to
                        // p0. Example: S (0,0), p0 (0,2), p1 (10,2), p2 (10,0) give lengths 2 and
                        // 2 and both angles pi, so this thin outline is a SingleLine.
                        var line1 = figure.StartPoint - pls.Points[0];
                        var line2 = pls.Points[2] - pls.Points[1];

                        var lineAngle = Math.Atan2(figure.StartPoint.Y - pls.Points[2].Y, figure.StartPoint.X - pls.Points[2].X);
                        var segmentAngle = Math.Atan2(pls.Points[0].Y - pls.Points[1].Y, pls.Points[0].X - pls.Points[1].X);

                        if (line1.Length.IsSimilar(line2.Length) && lineAngle.IsSimilar(segmentAngle))
                        {
                            return ElementType.SingleLine;
                        }
                    }
                }
            }
        }

        // Anything else, including figures of several segments, is a Line.
        return ElementType.Line;
    }

    private static bool IsLineWithBlock(PathFigure figure)
    {
        var lastSegment = figure.Segments.LastOrDefault();
        if (lastSegment != null && lastSegment is PolyLineSegment)
        {
            var pls = lastSegment as PolyLineSegment;
            if (pls.Points.Count > 2)
            {
                var endLineEnd = pls.Points[pls.Points.Count - 1];
                var endLineMid = pls.Points[pls.Points.Count - 2];

                // The midpoint of the last two points gets a 2 by 2 box reaching 1 unit either
                // side, and Rect.Contains includes its edges. The figure ends in a block when the
                // third-to-last point lies in that box: for (10,0), (10,-2), (10,2) the midpoint
                // is (10,0) and the test holds, while (10,1.5) in place of (10,0) would fail.
                var endLineLoc = new Point((endLineEnd.X + endLineMid.X) / 2, (endLineEnd.Y + endLineMid.Y) / 2);

                var endSegment = new Rect(endLineLoc.X - 1, endLineLoc.Y - 1, 2, 2);
                var endLinePreviousPoint = pls.Points[pls.Points.Count - 3];

                if (endSegment.Contains(endLinePreviousPoint))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private static bool IsLANTATRALineWithBlock(PathFigure figure)
    {
        var lastSegment = figure.Segments.LastOrDefault();
        if (lastSegment != null && lastSegment is PolyLineSegment)
        {
            var pls = lastSegment as PolyLineSegment;
            if (pls.Points.Count == 4)
            {
                // Requires exactly four points, with the last near the first and p1 and p2 at
                // about the same distance from p0.
                if (pls.Points[0].IsNear(pls.Points[3]))
                {
                    var vec1 = pls.Points[0] - pls.Points[1];
                    var vec2 = pls.Points[0] - pls.Points[2];

                    // Squared lengths are compared after flooring. 13.2 and 13.9 both floor to 13
                    // and match, while 12.9 and 13.1 floor to 12 and 13 and do not.
                    return Math.Floor(vec1.LengthSquared) == Math.Floor(vec2.LengthSquared);
                }
            }
        }

        return false;
    }

    private static bool TryIsClosedAndCircular(PathFigure figure, Rect bounds, out ElementType elementType)
    {
        // Unkown stays as the result when no pattern matches.
        elementType = ElementType.Unkown;
        // Only the first two segments are checked. Both must be arcs, and the second must end near
        // the figure start.
        var arcSegments = figure.Segments.Take(2).Where(x => x is ArcSegment).Select(x => x as ArcSegment).ToArray();
        if (arcSegments.Length == 2)
        {
            var arc1 = arcSegments[0];
            var arc2 = arcSegments[1];
            if (figure.StartPoint.IsNear(arc2.Point))
            {
                // Circle needs both arcs exactly as wide as they are tall, with a width matching
                // half the bounds width after rounding to two places. For bounds width 20, arcs of
                // 10 by 10 make a Circle, and an arc of 10 by 5 makes an Ellipse. A closing pair
                // of arcs always returns true.
                if (arc1.Size.Width == arc1.Size.Height && Math.Round(arc1.Size.Width, 2) == Math.Round((bounds.Width / 2), 2))
                {
                    if (arc2.Size.Width == arc2.Size.Height && Math.Round(arc2.Size.Width, 2) == Math.Round((bounds.Width / 2), 2))
                    {
                        elementType = ElementType.Circle;
                    }
                    else
                    {
                        elementType = ElementType.Ellipse;
                    }
                }
                else
                {
                    elementType = ElementType.Ellipse;
                }

                return true;
            }
        }

        if (figure.Segments.Count == 1)
        {
            if (figure.Segments.FirstOrDefault() is PolyLineSegment pls)
            {
                // A single polyline of more than five points that closes near the start is fitted
                // to the ellipse through its extreme points, and every point must give about 1 in
                // the ellipse equation. On a circle of radius 5 around (5,5), the point (10,5)
                // gives 25/25 + 0 = 1, and equal radii make it a Circle.
                if (pls.Points.Count > 5)
                {
                    var lastPoint = pls.Points.LastOrDefault();
                    if (lastPoint.IsNear(figure.StartPoint))
                    {
                        var minX = pls.Points.Min(pt => pt.X);
                        var maxX = pls.Points.Max(pt => pt.X);
                        var minY = pls.Points.Min(pt => pt.Y);
                        var maxY = pls.Points.Max(pt => pt.Y);

                        var radiusX = (maxX - minX) / 2;
                        var horizontalRadiusSqd = Math.Pow(radiusX, 2);
                        var centerX = (minX + maxX) / 2;

                        var radiusY = (maxY - minY) / 2;
                        var verticalRadiusSqd = Math.Pow(radiusY, 2);
                        var centerY = (minY + maxY) / 2;

                        var isEllipse = pls.Points.All(
                            pt => ((Math.Pow(pt.X - centerX, 2) / horizontalRadiusSqd)
                            + (Math.Pow(pt.Y - centerY, 2) / verticalRadiusSqd)).IsSimilar(1));

                        if (isEllipse)
                        {
                            if (radiusX.IsSimilar(radiusY))
                            {
                                elementType = ElementType.Circle;
                            }
                            else
                            {
                                elementType = ElementType.Ellipse;
                            }
                        }

                        // For a one-segment figure the fit result is final; the later patterns
                        // need five or seven segments and could not match.
                        return isEllipse;
                    }
                }
            }
        }

        // Five segments in the order Bezier, Line, PolyBezier, Line, PolyBezier. Closing near the
        // start makes a Circle when the bounds are about square, and an Ellipse otherwise.
        if (figure.Segments.Count == 5)
        {
            if (figure.Segments[0] is BezierSegment
                && figure.Segments[1] is LineSegment
                && figure.Segments[2] is PolyBezierSegment
                && figure.Segments[3] is LineSegment
                && figure.Segments[4] is PolyBezierSegment)
            {
                var end = GetEndPoint(figure);
                if (end.IsNear(figure.StartPoint))
                {
                    if (bounds.Height.IsSimilar(bounds.Width))
                    {
                        elementType = ElementType.Circle;
                    }
                    else 
                    {
                        elementType = ElementType.Ellipse;
                    }

                    return true;
                }
            }
        }

        if (figure.Segments.Count == 7)
        {
            // Seven segments: four curves, each a Bezier or PolyBezier, separated by three lines,
            // with the same closing and squareness tests.
            if ((figure.Segments[0] is BezierSegment || figure.Segments[0] is PolyBezierSegment)
                && figure.Segments[1] is LineSegment
                && (figure.Segments[2] is BezierSegment || figure.Segments[2] is PolyBezierSegment)
                && figure.Segments[3] is LineSegment
                && (figure.Segments[4] is BezierSegment || figure.Segments[4] is PolyBezierSegment)
                && figure.Segments[5] is LineSegment
                && (figure.Segments[6] is BezierSegment || figure.Segments[6] is PolyBezierSegment))
            {
                var end = GetEndPoint(figure);
                if (end.IsNear(figure.StartPoint))
                {
                    if (bounds.Height.IsSimilar(bounds.Width))
                    {
                        elementType = ElementType.Circle;
                    }
                    else
                    {
                        elementType = ElementType.Ellipse;
                    }

                    return true;
                }
            }
        }

        return false;
    }

    private static bool TryIsClosedAndRectangular(PathFigure figure, Point end, out ElementType elementType)
    {
        elementType = ElementType.Unkown;

        // Matches a closed figure of one three-point polyline whose start is not near the end
        // point, that is four corners joined in order. Right angles and side lengths are not
        // checked.
        if (figure.Segments.Count == 1)
        {
            if (figure.Segments[0] is PolyLineSegment pls)
            {
                if (pls.Points.Count == 3 && figure.IsClosed)
                {
                    if (!figure.StartPoint.IsNear(end))
                    {
                        elementType = ElementType.RectanglePath;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    private static bool TryIsClosedAndSemiCircular(PathFigure figure, Rect bounds, out ElementType elementType)
    {
        elementType = ElementType.Unkown;
        if (figure.Segments.Count == 3)
        {
            var first = figure.Segments.FirstOrDefault();
            // First form: a line, then two arcs, with the second arc ending exactly at the figure
            // start. Exact Equals is used rather than IsNear, so any difference in the closing
            // point fails the test.
            if (first is LineSegment)
            {
                var arcSegments = figure.Segments.Skip(1).Where(x => x is ArcSegment).Select(x => x as ArcSegment).ToArray();
                if (arcSegments.Length == 2)
                {
                    var second = arcSegments[1];
                    if (figure.StartPoint.Equals(second.Point))
                    {
                        elementType = ElementType.SemiCircle;
                        return true;
                    }
                }
            }
        }
        else if (figure.Segments.Count == 2)
        {
            var first = figure.Segments.FirstOrDefault();
            // Second form: one arc, then a single line that returns exactly to the start.
            if (first is ArcSegment)
            {
                var lineSegments = figure.Segments.Skip(1).Where(x => x is LineSegment).Select(x => x as LineSegment).ToArray();
                if (lineSegments.Length == 1)
                {
                    var second = lineSegments[0];
                    if (figure.StartPoint.Equals(second.Point))
                    {
                        elementType = ElementType.SemiCircle;
                        return true; 
                    }
                }
            }
        }

        return false;
    }

    private static bool IsVisioRoundEnd(PathFigure figure)
    {
        // PolyBezier segments are counted anywhere in the figure. Exactly one must exist and hold
        // 12 points, which at three points per cubic curve is four curves. Its first point, a
        // control point, must lie near its last point.
        var polyBezierSegments = figure.Segments.Where(x => x is PolyBezierSegment).Select(x => x as PolyBezierSegment).ToArray();
        if (polyBezierSegments.Length == 1)
        {
            if (polyBezierSegments[0].Points.Count == 12)
            {
                var first = polyBezierSegments[0].Points.First();
                var last = polyBezierSegments[0].Points.Last();

                return first.IsNear(last);
            }

            return false;
        }

        return false; 
    }

    private static bool IsVisioArrowEnd(PathFigure figure, Point endPoint)
    {
        var startPoint = figure.StartPoint;

        // The figure must close to within 1 unit of its start. It then matches either one
        // two-point polyline plus one Bezier, or one three-point polyline and no Bezier; other
        // segment kinds are not counted.
        if (Math.Abs((endPoint - startPoint).Length) < 1)
        {
            var lines = figure.Segments.Where(x => x is PolyLineSegment).Select(
                x => x as PolyLineSegment).ToArray();

            var beziers = figure.Segments.Where(x => x is BezierSegment).Select(
                x => x as BezierSegment).ToArray();

            return (lines.Length == 1 && lines[0].Points.Count == 2 && beziers.Length == 1) || (lines.Length == 1 && lines[0].Points.Count == 3 && beziers.Length == 0);
        }

        return false;
    }

    private static Point GetEndPoint(PathFigure figure)
    {
        // Last throws when the figure has no segments, so every caller needs at least one segment
        // in the figure it passes.
        var lastSegment = figure.Segments.Last();
        if (lastSegment is ArcSegment)
        {
            var arc = lastSegment as ArcSegment;
            return arc.Point;
        }

        if (lastSegment is BezierSegment)
        {
            var bez = lastSegment as BezierSegment;
            return bez.Point3;
        }

        if (lastSegment is LineSegment)
        {
            var line = lastSegment as LineSegment;
            return line.Point;
        }

        // The multi-point kinds return their final point, or (0,0) when their point list is empty.
        if (lastSegment is PolyBezierSegment)
        {
            var poly = lastSegment as PolyBezierSegment;
            return poly.Points.LastOrDefault();
        }

        if (lastSegment is PolyLineSegment)
        {
            var poly = lastSegment as PolyLineSegment;
            return poly.Points.LastOrDefault();
        }

        if (lastSegment is PolyQuadraticBezierSegment)
        {
            var poly = lastSegment as PolyQuadraticBezierSegment;
            return poly.Points.LastOrDefault();
        }

        if (lastSegment is QuadraticBezierSegment)
        {
            var quad = lastSegment as QuadraticBezierSegment;
            return quad.Point2;
        }

        return new Point();
    }

    #endregion
}
