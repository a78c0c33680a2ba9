/*
 * Wraps a WPF Line as a straight segment. The constructor lets the base store the given endpoints,
 * then replaces Bounds and Center with the element's own bounding box and sets visibility from its
 * brushes. Path data is read from the Line's X1, Y1, X2 and Y2, while hit testing uses the base
 * Start and End. IntersectsWith combines an endpoint containment check with an orientation-based
 * segment intersection test against the rectangle's four edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Cyvivia.Utility.ReaderSvg;
using System.Windows.Shapes;
using System.Windows.Shell;
using MileNor.Core;
using MileNor.Core.PlayParser;
using System.Xml.Linq;
using static DevExpress.Utils.Svg.CommonSvgImages;


namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    public class XamlGeometrySingleLine : XamlGeometryLine
    {
        private System.Windows.Shapes.Line Line { get; set; }

        internal XamlGeometrySingleLine(UIElement uiElement, Point start, Point end) : base(uiElement, start, end)
        {
            Line = uiElement as System.Windows.Shapes.Line;
            // This overrides the Rect the base built from the start and end arguments; Length and
            // the hit rectangles still come from those arguments.
            Bounds = BoundingBoxFromUIElement(uiElement);
            Center = CenterFromBounds(Bounds);
            IsVisible = IsBrushVisible(Line.Stroke) || IsBrushVisible(Line.Fill);
            this.ShapeType = ShapeType.Line;
        }

        public override IEnumerable<Point> GetPathPoints()
        {
            // Reads the Line's own coordinates, so the order ignores IsFlipped and can differ from
            // Start and End when the arguments do not match the element.
            return new List<Point>()
            {
                new Point()
                {
                    X = Line.X1,
                    Y = Line.Y1
                },
                 new Point()
                {
                    X = Line.X2,
                    Y = Line.Y2
                }
            };
        }

        public override IEnumerable<PathSegment> GetPathSegments()
        {
            // Always returns a single segment holding the two line coordinates.
            var result = new List<PathSegment>();

            result.Add(new PathSegment
            {
                Points = new List<Point>() {
                    new Point()
                    {
                        X = Line.X1,
                        Y = Line.Y1
                    },
                     new Point()
                    {
                        X = Line.X2,
                        Y = Line.Y2
                    }
                }
            });

            return result;
        }

        public override Color Color
        {
            get
            {
                if (Line.Stroke is SolidColorBrush)
                {
                    return (Line.Stroke as SolidColorBrush).Color;
                }

                return DefaultStrokeColor;
            }
        }

        public override double StrokeThickness
        {
            get
            {
                return Line.StrokeThickness;
            }
        }

        public override bool IsDashed
        {
            get
            {

                return Line.StrokeDashArray != null && Line.StrokeDashArray.Count > 0;
            }
        }

        public override bool CanBeBlock
        {
            get => true;
        }

        public override XamlGeometryLineEnd ConvertToBlock(Point start, Point end)
        {
            // Hands over the underlying Line and the current Bounds with the caller's endpoints,
            // tagged as a Block end.
            return new XamlGeometryLineEnd(this.Line, this.Bounds, start, end, LineEndType.Block);
        }

        public override bool IntersectsWith(Rect rectangle)
        {
            // The line hits the rectangle if it crosses one of the four edges or if it sits
            // inside the rectangle.
            if (rectangle.Contains(this.Start) || rectangle.Contains(this.End))
                return true;

            // The edges go round the rectangle corner to corner. For the rectangle (0,0,10,10) and
            // a line from (-5,5) to (15,5), neither endpoint is inside, and the right-edge test
            // succeeds at (10,5).
            if (Intersects(this.Start, this.End, rectangle.TopLeft, rectangle.TopRight) ||
                Intersects(this.Start, this.End, rectangle.TopRight, rectangle.BottomRight) ||
                Intersects(this.Start, this.End, rectangle.BottomRight, rectangle.BottomLeft) ||
                Intersects(this.Start, this.End, rectangle.BottomLeft, rectangle.TopLeft))
                return true;

            return false;
        }

        public override IEnumerable<XamlGeometryLine> SplitPrePostSnap()
        {
            return null;
        }

        #region IntersectingCode

        /// <summary>
        /// Only meaningful once q is known to be collinear with p and r; it checks that q lies
        /// within their bounding box, edges included.
        /// </summary>
        private bool OnSegment(Point p, Point q, Point r)
        {
            if (q.X <= Math.Max(p.X, r.X) && q.X >= Math.Min(p.X, r.X) &&
                q.Y <= Math.Max(p.Y, r.Y) && q.Y >= Math.Min(p.Y, r.Y))
                return true;

            return false;
        }

        private double Orientation(Point p, Point q, Point r)
        {
            // Cross product of the steps p→q and q→r, whose sign gives the turn direction. For
            // (0,0), (1,0), (2,-5) the value is 5, so the result is 1.
            var val = (q.Y - p.Y) * (r.X - q.X) -
                      (q.X - p.X) * (r.Y - q.Y);

            // Values that pass IsSimilar to zero with argument 1 count as collinear, so nearly
            // straight triples fall to the special cases in Intersects.
            if (val.IsSimilar(0, 1))
                return 0;

            return (val > 0) ? 1 : 2;
        }

        private bool Intersects(Point p1, Point q1, Point p2, Point q2)
        {
            // These are the orientations of each segment's endpoints relative to the other
            // segment. Differing pairs mean each segment's ends lie on opposite sides of the other
            // segment.
            var o1 = Orientation(p1, q1, p2);
            var o2 = Orientation(p1, q1, q2);
            var o3 = Orientation(p2, q2, p1);
            var o4 = Orientation(p2, q2, q1);

            // General case
            if (o1 != o2 && o3 != o4)
                return true;

            // Special Cases
            // p1, q1 and p2 are collinear and p2 lies on segment p1q1
            if (o1 == 0 && OnSegment(p1, p2, q1)) return true;

            // p1, q1 and q2 are collinear and q2 lies on segment p1q1
            if (o2 == 0 && OnSegment(p1, q2, q1)) return true;

            // p2, q2 and p1 are collinear and p1 lies on segment p2q2
            if (o3 == 0 && OnSegment(p2, p1, q2)) return true;

            // p2, q2 and q1 are collinear and q1 lies on segment p2q2
            if (o4 == 0 && OnSegment(p2, q1, q2)) return true;

            return false; // Doesn't fall in any of the above cases
        }
        #endregion


    }
}
