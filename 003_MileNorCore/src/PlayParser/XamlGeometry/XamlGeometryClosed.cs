/*
 * Shared base for closed shapes. The constructor sets IsVisible from the original Shape's stroke
 * and fill before any derived constructor runs; derived types then fill in Area, Geometry and
 * DimensionType. The helpers build polygon outlines by sampling points around an ellipse, and
 * classify a size as equal, tall or flat.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Cyvivia.Utility.ReaderSvg;

using MileNor.Core.PlayParser;
namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    public abstract class XamlGeometryClosed : XamlGeometry
    {
        public abstract Brush FillBrush { get; }

        public abstract Color StrokeColor { get; }

        public abstract bool IsDashed { get; }

        public abstract bool IsStroked { get; }

        public abstract bool IsFilled { get; }

        internal XamlGeometryClosed(UIElement uiElement) : base(uiElement)
        {
            var shape = uiElement as Shape;
            IsVisible = IsBrushVisible(shape.Stroke) || IsBrushVisible(shape.Fill);
        }

        public double Area { get; protected set; }

        public Geometry Geometry { get; protected set; }

        public DimensionType DimensionType { get; protected set; }

        public abstract void SetFill(Brush fillBrush);

        public void Move(Point center, Transform transform)
        {
            // CreateFromGeometry yields a new PathGeometry, so the transform acts on a copy.
            // Bounds and Area stay unchanged, and Center is taken from the caller, not derived
            // from the transform.
            var geometry = PathGeometry.CreateFromGeometry(Geometry);
            Geometry = TrueTransform.Transform(geometry, transform) as Geometry;
            Center = center;
        }

        public abstract List<Point> GetPathPoints(double inflate = 0);

        protected List<Point> GetCircularPoints(double radius, Point center, double segments)
        {
            return GetEllipticalPoints(radius, radius, center, segments);
        }

        protected static List<Point> GetEllipticalPoints(double horizontalRadius, double verticalRadius, Point center, double segments)
        {
            var circularPoints = new List<Point>();

            // This is the step in degrees. With 36 segments it is 10°, so the loop visits angles 0
            // to 350 and returns 36 points. With 0 segments the step is infinite and only the
            // angle-0 point is produced.
            var angle = 360 / segments;

            for (double i = 0; i < 360; i += angle)
            {
                var rad = i * (Math.PI / 180);

                // With 4 segments, radius 10 and center (0,0), the points are (10,0), (0,10),
                // (-10,0) and (0,-10), up to rounding.
                var x = center.X + (horizontalRadius * Math.Cos(rad));
                var y = center.Y + (verticalRadius * Math.Sin(rad));

                circularPoints.Add(new Point(x, y));
            }

            return circularPoints;
        }

        protected DimensionType GetDimensionType(Size size)
        {
            // Sizes within 2 units count as equal: 50×51 is Equal, 50×60 (height larger) is Tall,
            // and 60×50 is Flat.
            if (Math.Abs(size.Height - size.Width) < 2)
            {
                return DimensionType.Equal;
            }
            else if (size.Height > size.Width)
            {
                return DimensionType.Tall;
            }
            else
            {
                return DimensionType.Flat;
            }
        }
    }
}
