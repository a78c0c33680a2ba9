/*
 * Wraps a WPF Ellipse that is treated as a circle. The constructor transforms the shape, then
 * derives Bounds, Center, area and a polygon Geometry from the transformed copy, in that order
 * because each later step reads earlier results. The appearance properties read the stored
 * Ellipse's brushes and dash array and fall back to the base defaults when these are absent.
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
using MileNor.Core.PlayParser;
using static DevExpress.Utils.Svg.CommonSvgImages;

namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    public class XamlGeometryCircle : XamlGeometryClosed
    {
        private Ellipse Circle { get; set; }

        internal XamlGeometryCircle(UIElement uiElement) : base(uiElement)
        {
            // TransformShape's result is cast back to Ellipse, so Bounds, area and geometry all
            // come from the transformed shape rather than the incoming element.
            Circle = TransformShape(uiElement as Shape) as Ellipse;
            Bounds = BoundingBoxFromUIElement(Circle);
            Center = CenterFromBounds(Bounds);
            this.ShapeType = ShapeType.Circular;
            Area = GetArea();
            Geometry = GetGeometry();
            this.DimensionType = DimensionType.Equal;
        }

        public override Brush FillBrush
        {
            get
            {
                if (Circle.Fill is null)
                {
                    return DefaultBrush;
                }

                return Circle.Fill;
            }
        }

        public override Color StrokeColor
        {
            get
            {
                // Only a SolidColorBrush carries a single color, so a gradient or image stroke, or
                // a null stroke, gives DefaultStrokeColor.
                if (Circle.Stroke is SolidColorBrush)
                {
                    return (Circle.Stroke as SolidColorBrush).Color;
                }

                return DefaultStrokeColor;
            }
        }

        public override bool IsDashed
        {
            get
            {
                return Circle.StrokeDashArray != null && Circle.StrokeDashArray.Count > 0;
            }
        }

        public override bool IsStroked
        {
            get
            {
                return Circle.Stroke != null;
            }
        }

        public override bool IsFilled
        {
            get
            {
                return Circle.Fill != null;
            }
        }

        public override void SetFill(Brush fillBrush)
        {
            // Stores a clone, so later edits to the caller's brush do not reach this shape.
            Circle.Fill = fillBrush.Clone();
        }

        public override List<Point> GetPathPoints(double inflate)
        {
            // The radius comes from the height alone: height 20 with inflate 4 gives radius 12, so
            // a box a little wider than tall is still traced as a true circle.
            return GetCircularPoints(((Bounds.Height + inflate) / 2), Center, CircularSegments);
        }

        private double GetArea()
        {
            // Ellipse area is π times both half-sizes; a 20 by 20 box gives 10·10·π, about 314.16.
            return (Bounds.Height / 2) * (Bounds.Width / 2) * Math.PI;
        }

        private Geometry GetGeometry()
        {
            var points = GetPathPoints(0);

            var lineSegment = new PolyLineSegment
            {
                IsSmoothJoin = true,
                IsStroked = true,
                Points = new PointCollection(points.Skip(1)),
            };

            // The first point starts the figure and the rest form one polyline; isClosed true
            // draws the last edge back to the start.
            var pathFigure = new PathFigure(points.First(), new[] { lineSegment }, true);
            return new PathGeometry(new[] { pathFigure });
        }
    }
}
