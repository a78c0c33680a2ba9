/*
 * Wraps a WPF Ellipse whose two axes may differ. The constructor transforms the shape, then
 * derives Bounds, Center, area, a polygon Geometry and an Equal, Tall or Flat DimensionType from
 * the transformed copy, each step reading values set by earlier ones. The appearance properties
 * read the stored Ellipse's fill, stroke and dash array, falling back to the base defaults when
 * these are absent.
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
    public class XamlGeometryEllipse : XamlGeometryClosed
    {
        private Ellipse Ellipse { get; set; }

        internal XamlGeometryEllipse(UIElement uiElement) : base(uiElement)
        {
            Ellipse = TransformShape(uiElement as Shape) as Ellipse;
            Bounds = BoundingBoxFromUIElement(Ellipse);
            Center = CenterFromBounds(Bounds);
            this.ShapeType = ShapeType.Circular;
            Area = GetArea();
            Geometry = GetGeometry();
            // Unlike the circle shape, the dimension is measured: a 40×42 box is Equal and a 40×80
            // box is Tall.
            this.DimensionType = GetDimensionType(Bounds.Size);
        }

        public override Brush FillBrush
        {
            get
            {
                if (Ellipse.Fill is null)
                {
                    return DefaultBrush;
                }

                return Ellipse.Fill;
            }
        }

        public override Color StrokeColor
        {
            get
            {
                if (Ellipse.Stroke is SolidColorBrush)
                {
                    return (Ellipse.Stroke as SolidColorBrush).Color;
                }

                return DefaultStrokeColor;
            }
        }

        public override bool IsDashed
        {
            get
            {
                // A dash array with no entries counts as solid.
                return Ellipse.StrokeDashArray != null && Ellipse.StrokeDashArray.Count > 0;
            }
        }

        public override bool IsStroked
        {
            get
            {
                return Ellipse.Stroke != null;
            }
        }

        public override bool IsFilled
        {
            get
            {
                return Ellipse.Fill != null;
            }
        }

        public override void SetFill(Brush fillBrush)
        {
            Ellipse.Fill = fillBrush.Clone();
        }

        public override List<Point> GetPathPoints(double inflate)
        {
            // The horizontal radius comes from the width and the vertical radius from the height:
            // a 40×20 box with inflate 2 gives radii 21 and 11.
            return GetEllipticalPoints(((Bounds.Width + inflate) / 2), (Bounds.Height + inflate) / 2, Center, CircularSegments);
        }

        private double GetArea()
        {
            // π times both half-axes; a 40×20 box gives 20·10·π, about 628.3.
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

            // The figure is closed from the sampled points, so the last point joins back to the
            // first.
            var pathFigure = new PathFigure(points.First(), new[] { lineSegment }, true);
            return new PathGeometry(new[] { pathFigure });
        }
    }
}
