/*
 * Base for line-like geometries. The constructor stores two endpoints and derives Bounds, Center,
 * small hit rectangles around the start, end and center, and the length. Start, End, StartRect and
 * EndRect swap roles when IsFlipped is true. Derived types supply path data, appearance, hit
 * testing and conversion to a line end.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shell;
using System.Windows.Shapes;
using System.Windows.Media;


using MileNor.Core;
using MileNor.Core.PlayParser;
namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    public abstract class XamlGeometryLine : XamlGeometry
    {
        public bool IsFlipped { get; private set; } = false;
        private Point _start;
        private Point _end;

        private Rect _startRect;
        private Rect _endRect;



        public abstract IEnumerable<Point> GetPathPoints();

        public abstract IEnumerable<PathSegment> GetPathSegments();

        public abstract XamlGeometryLineEnd ConvertToBlock(Point start, Point end);

        public abstract Color Color { get; }

        public abstract double StrokeThickness { get; }

        public abstract bool IsDashed { get; }
        public abstract bool CanBeBlock { get; }

        public abstract bool IntersectsWith(Rect rectangle);

        public abstract IEnumerable<XamlGeometryLine> SplitPrePostSnap();

        internal XamlGeometryLine(UIElement uiElement, Point start, Point end) : base(uiElement)
        {
            Start = start;
            End = end;
            // A Rect built from two points covers both whatever their order: start (10,5) and end
            // (4,9) give x 4, y 5, width 6, height 4.
            Bounds = new Rect(start, end);
            Center = CenterFromBounds(Bounds);
            // These run while IsFlipped is false, so StartRect surrounds the given start and
            // EndRect surrounds the given end.
            StartRect = Start.InflateToRect(2, 2);
            EndRect = End.InflateToRect( 2,  2);
            CenterRect = Center.InflateToRect(2, 2);
            // Euclidean distance: endpoints (0,0) and (3,4) give 5.
            Length = Math.Abs((Start - End).Length);
        }

        public Point Start
        {
            get
            {
                if (IsFlipped)
                    return _end;
                return _start;
            }
            set
            {
                _start = value;
            }
        }

        public Point End
        {
            get
            {
                if (IsFlipped)
                    return _start;
                return _end;
            }
            set
            {
                _end = value;
            }
        }

        public Rect CenterRect { get; private set; }

        public Rect StartRect
        {
            get
            {
                if (IsFlipped)
                    return _endRect;
                return _startRect;
            }
            private set
            {
                _startRect = value;
            }
        }

        public Rect EndRect
        {
            get
            {
                if (IsFlipped)
                    return _startRect;
                return _endRect;
            }
            private set
            {
                _endRect = value;
            }
        }

        public double Length { get; private set; }

        public bool IsVertical
        {
            get
            {
                // A line counts as vertical when its endpoints' X values pass IsSimilar with
                // argument 1; IsHorizontal applies the same test to Y.
                return Start.X.IsSimilar(End.X, 1);
            }
        }

        public bool IsHorizontal
        {
            get
            {
                return Start.Y.IsSimilar(End.Y, 1);
            }
        }

        internal XamlGeometryShade AsShadeShape()
        {
            // Builds a fresh Line from Start and End, so a flipped line comes out reversed; it is
            // stroked with a solid brush of Color.
            var newLine = new System.Windows.Shapes.Line()
            {
                X1 = Start.X,
                Y1 = Start.Y,
                X2 = End.X,
                Y2 = End.Y,
                Stroke = new SolidColorBrush(Color),
                StrokeThickness = StrokeThickness
            };

            return new XamlGeometryShadeLine(newLine);
        }
    }

    /// <summary>
    /// Holds an ordered run of points. Within this namespace the name takes precedence over the WPF
    /// PathSegment from System.Windows.Media.
    /// </summary>
    public class PathSegment
    {
        public IEnumerable<Point> Points { get; set; }
    }
}
