/*
 * Represents a polyline drawn by a WPF Path, and can split it into a leading run of evenly spaced
 * points and the rest. Construction records bounds, center, visibility and whether the line may
 * become a block end; ConvertToBlock hands the same Path to a XamlGeometryLineEnd.
 * SplitPrePostSnap reads only the first figure and groups its first polyline's points by step
 * length. It rebuilds each group as a new XamlGeometryPolyLine with a cloned stroke and transform,
 * or returns null when the first group has fewer than three points.
 */
using MileNor.Core;
using MileNor.Core.PlayParser;
namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    public class XamlGeometryPolyLine : XamlGeometryLine
    {
        // Constructors

        internal XamlGeometryPolyLine(UIElement uiElement, Rect bounds, Point start, Point end, bool canBeBlock = false) : base(uiElement, start, end)
        {
            // This is expected to be a Path, and colour, thickness, dashes and points below are
            // all read from it on demand.
            Line = uiElement as Path;
            Bounds = new Rect(bounds.Location, bounds.Size);
            Center = CenterFromBounds(Bounds);

            // The line is visible if either its stroke brush or its fill brush is visible.
            IsVisible = IsBrushVisible(Line.Stroke) || IsBrushVisible(Line.Fill);

            ShapeType = ShapeType.Line;
            // Only this constructor argument sets the flag. The pieces made by SplitPrePostSnap
            // omit it, so they report CanBeBlock as false.
            this.canBeBlock = canBeBlock;
        }

        // Declarations
        private Path Line { get; set; }

        private bool canBeBlock = false;

        // Properties

        /// <inheritdoc/>
        public override Color Color
        {
            get
            {
                // Only the stroke is considered here, and a null or non-solid stroke gives
                // DefaultStrokeColor.
                if (Line.Stroke is SolidColorBrush)
                {
                    return (Line.Stroke as SolidColorBrush).Color;
                }
                else
                    return DefaultStrokeColor;
            }
        }

        /// <inheritdoc/>
        public override double StrokeThickness
        {
            get
            {
                return Line.StrokeThickness;
            }
        }

        /// <inheritdoc/>
        public override bool IsDashed
        {
            get
            {
                return Line.StrokeDashArray != null && Line.StrokeDashArray.Count > 0;
            }
        }

        public override bool CanBeBlock => canBeBlock;

        // Methodds

        public override XamlGeometryLineEnd ConvertToBlock(Point start, Point end)
        {
            // The block end shares this Path and its Bounds, while the caller supplies the
            // endpoints.
            return new XamlGeometryLineEnd(Line, Bounds, start, end, LineEndType.Block);
        }

        /// <inheritdoc/>
        public override IEnumerable<Point> GetPathPoints()
        {
            return GetPathPoints(PathGeometry.CreateFromGeometry(Line.Data), Line.RenderTransform);
        }

        /// <inheritdoc/>
        public override IEnumerable<PathSegment> GetPathSegments()
        {
            return GetPathSegments(PathGeometry.CreateFromGeometry(Line.Data), Line.RenderTransform);
        }

        /// <inheritdoc/>
        public override bool IntersectsWith(Rect rectangle)
        {
            // Only vertices are tested, so a segment that crosses the rectangle without a vertex
            // inside it gives false.
            foreach (Point item in GetPathPoints())
            {
                if (rectangle.Contains(item))
                {
                    return true;
                }
            }

            return false;
        }

        public override IEnumerable<XamlGeometryLine> SplitPrePostSnap()
        {
            // This works on the untransformed Data. The render transform is applied only when the
            // pieces' bounds and endpoints are computed below.
            PathGeometry pathGeometry = PathGeometry.CreateFromGeometry(Line.Data);

            // DEPENDANT that there is only 1!

            PathFigure firstFigure = pathGeometry.Figures.First();
            Point startPoint = firstFigure.StartPoint;

            List<Point> segment1 = new List<Point>();
            List<Point> segment2 = new List<Point>();

            bool isSnapped = true;

            // Only a PolyLineSegment in the first slot is split. Any other first segment leaves
            // distances empty, so both groups stay empty and the method returns null.
            PolyLineSegment polyLineSegment = null;

            if (firstFigure.Segments.Count > 0)
            {
                polyLineSegment = firstFigure.Segments[0] as PolyLineSegment;
            }


            // Maps each distinct point to the length of the step from the previous distinct point,
            // which is the figure's StartPoint for the first one. A point already seen is skipped
            // and does not advance the previous point, so a retraced vertex lands in neither
            // group.
            Dictionary<Point, double> distances = new Dictionary<Point, double>();
            if (polyLineSegment != null)
            {
                // we also track end point
                Point pointStart = firstFigure.StartPoint;

                foreach (Point pt in polyLineSegment.Points)
                {
                    if (!distances.ContainsKey(pt))
                    {
                        distances.Add(pt, Math.Abs(((pt - pointStart)).Length));
                        pointStart = pt;
                    }
                }
            }

            // The first step is the reference spacing, and it is 0 when there are no points.
            double distance1 = distances.FirstOrDefault().Value;
            foreach (var d in distances)
            {

                // A step ends the run when IsSimilar rejects it against the first step or when it
                // is under 4 units. The flag never turns back on, so segment1 is only the leading
                // run. Example: a first step of 3 fails the under-4 test at once, so every point
                // lands in segment2 and the fallback below runs.
                if (distance1.IsSimilar(d.Value, 3) == false || d.Value < 4)
                {
                    isSnapped = false;
                }
                if (isSnapped)
                {
                    segment1.Add(d.Key);
                }
                else
                {
                    segment2.Add(d.Key);
                }
            }

            // When the even run is too short, all points are regrouped by whether each step is
            // nearer the last step or the first step.
            if(segment1.Count<3)
            {
                segment1.Clear();                
                segment2.Clear();
                isSnapped = true;
                // LastOrDefault here is the step into the final distinct point.
                double distanceEnd = distances.LastOrDefault().Value;
                double distanceStart = distances.FirstOrDefault().Value;

                foreach (var d in distances)
                {

                    
                    // A first step of zero, which happens when the first polyline point equals
                    // StartPoint, disables the move, so every point stays in segment1. Example
                    // with steps 10, 11, 30, 31: the steps 10 and 11 are nearer 10 than 31 and
                    // stay. Step 30 is 1 from 31 but 20 from 10, so it and 31 move, leaving two
                    // points and a null result.
                    if (distanceStart > 0.0)
                    {
                        // A point moves to the second segment once its step is closer to the last
                        // step than to the first, and all later points follow it there.
                        if (Math.Abs(distanceEnd - d.Value) < Math.Abs(d.Value - distanceStart))
                        {
                            isSnapped = false;
                        }
                    }
                    if (isSnapped)
                    {
                        segment1.Add(d.Key);
                    }
                    else
                    {
                        segment2.Add(d.Key);                        
                    }
                }
            }


            // The first piece needs at least three points. Reaching this branch also means
            // polyLineSegment was not null, because otherwise no points were grouped.
            if (segment1.Count >= 3 )
            {
                // The first piece keeps the original StartPoint and the original stroked flag, and
                // its figure is left open.
                PolyLineSegment polyLineSegment1 = new PolyLineSegment(segment1, polyLineSegment.IsStroked);

                PathFigure figure1 = new PathFigure(
                        firstFigure.StartPoint,
                        new List<System.Windows.Media.PathSegment>() { polyLineSegment1 },
                        false);

                // The stroke falls back to a white brush and the transform to a fresh identity.
                // Cloning keeps the pieces from sharing brush or transform objects with this line.
                var path1 = new Path
                {
                    Data = new PathGeometry(new[] { figure1 }),
                    Stroke = Line.Stroke != null ? Line.Stroke.Clone() : new SolidColorBrush(Colors.White),
                    RenderTransform = Line.RenderTransform == null ? Transform.Identity.Clone() : Line.RenderTransform.Clone()
                };

                // Bounds come from the untransformed geometry, and only its top-left and
                // bottom-right corners are then transformed. The rectangle is the one spanned by
                // those two mapped corners.
                var bounds1 = path1.Data.Bounds;
                Point tl1 = bounds1.TopLeft;
                Point br1 = bounds1.BottomRight;
                if (Line.RenderTransform != null)
                {
                    tl1 = Line.RenderTransform.Value.Transform(bounds1.TopLeft);
                    br1 = Line.RenderTransform.Value.Transform(bounds1.BottomRight);
                }
                var rect1 = new Rect(tl1, br1);

                var startLine1 = figure1.StartPoint;
                // The last snapped point ends the first piece and also starts the second, so the
                // pieces meet at one shared point.
                Point endPoint = segment1.LastOrDefault();
                var endLine1 = endPoint;

                if (Line.RenderTransform != null)
                {
                    startLine1 = Line.RenderTransform.Value.Transform(startLine1);
                    endLine1 = Line.RenderTransform.Value.Transform(endLine1);
                }

                // Bounds and endpoints passed here are in transformed space, while the Path's Data
                // stays untransformed and carries its own transform clone.
                XamlGeometryPolyLine geometry1 = new XamlGeometryPolyLine(path1, rect1, startLine1, endLine1);
                // The second figure holds any remaining polyline points, followed by every later
                // segment of the original first figure unchanged. Figures after the first go into
                // neither piece.
                List<System.Windows.Media.PathSegment> segment2Points = new List<System.Windows.Media.PathSegment>();
                if (segment2.Count() > 0)
                {
                    PolyLineSegment polyLineSegment2 = new PolyLineSegment(segment2, polyLineSegment.IsStroked);
                    segment2Points.Add(polyLineSegment2);
                }
                for (int i = 1; i < firstFigure.Segments.Count; i++)
                {
                    segment2Points.Add(firstFigure.Segments[i]);
                }
             

                var figure2 = new PathFigure(endPoint, segment2Points.ToArray(), false);

                path1 = new Path
                {
                    Data = new PathGeometry(new[] { figure2 }),
                    Stroke = Line.Stroke != null ? Line.Stroke.Clone() : new SolidColorBrush(Colors.White),
                    RenderTransform = Line.RenderTransform == null ? Transform.Identity.Clone() : Line.RenderTransform.Clone()
                };

                var bounds2 = path1.Data.Bounds;
                var tl2 = bounds2.TopLeft;
                var br2 = bounds2.BottomRight;
                if (Line.RenderTransform != null)
                {
                    tl2 = Line.RenderTransform.Value.Transform(bounds2.TopLeft);
                    br2 = Line.RenderTransform.Value.Transform(bounds2.BottomRight);
                }
                var rect2 = new Rect(tl2, br2);
                var startLine2 = endPoint;
                // When segment2 is empty, LastOrDefault gives the default point (0,0) as this end.
                var endLine2 = segment2.LastOrDefault();
                if (Line.RenderTransform != null)
                {
                    startLine2 = Line.RenderTransform.Value.Transform(startLine2);
                    endLine2 = Line.RenderTransform.Value.Transform(endLine2);
                }

                XamlGeometryPolyLine geometry2 = new XamlGeometryPolyLine(path1, rect2, startLine2, endLine2);

                // The list holds the first piece, then the second.
                return new List<XamlGeometryLine>() { geometry1, geometry2 };

            }
            // Callers receive null, not an empty list, when no split is made.
            return null;

        }

        private static IEnumerable<double> GetLengths(PathFigure figure)
        {
            var points = new List<double>();

            return points;
        }

        private static Point GetEndPoint(System.Windows.Media.PathSegment segment)
        {
            if (segment is ArcSegment)
            {
                ArcSegment arcSegment = segment as ArcSegment;
                return arcSegment.Point;
            }
            else if (segment is BezierSegment)
            {
                BezierSegment bezierSegment = segment as BezierSegment;
                return bezierSegment.Point3;
            }
            else if (segment is LineSegment)
            {
                LineSegment lineSegment = segment as LineSegment;
                return lineSegment.Point;
            }
            else if (segment is PolyBezierSegment)
            {
                PolyBezierSegment polyBezierSegment = segment as PolyBezierSegment;
                return polyBezierSegment.Points.LastOrDefault();
            }
            else if (segment is PolyLineSegment)
            {
                PolyLineSegment polyLineSegment = segment as PolyLineSegment;
                return polyLineSegment.Points.LastOrDefault();
            }
            else if (segment is PolyQuadraticBezierSegment)
            {
                PolyQuadraticBezierSegment polyQuadraticBezierSegment = segment as PolyQuadraticBezierSegment;
                return polyQuadraticBezierSegment.Points.LastOrDefault();
            }
            else if (segment is QuadraticBezierSegment)
            {
                QuadraticBezierSegment quadraticBezierSegment = segment as QuadraticBezierSegment;
                return quadraticBezierSegment.Point2;
            }
            else { return new Point(); }
        }
    }
}
