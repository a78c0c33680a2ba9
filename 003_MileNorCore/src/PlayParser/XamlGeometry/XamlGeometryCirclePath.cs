/*
 * Wraps a Path that draws a circle, using bounds supplied by the caller instead of measuring the
 * element. Area and Geometry come straight from the Path's Data, while GetPathPoints still builds
 * a circular polygon from Bounds and Center.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Cyvivia.Utility.ReaderSvg;
using System.Windows.Shapes;
using MileNor.Core.PlayParser;

namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    public class XamlGeometryCirclePath : XamlGeometryClosed
    {
        private Path Ellipse { get; set; }

        internal XamlGeometryCirclePath(UIElement uiElement,Rect bounds) : base(uiElement)
        {
            Ellipse = uiElement as Path;
            // Center follows this copy of the caller's rectangle, not the Path's data.
            Bounds = new Rect(bounds.Location, bounds.Size);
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

            // This uses the same height-only radius as the circle shape: height 30 with inflate 0
            // gives radius 15.
            return GetCircularPoints(((Bounds.Height + inflate) / 2), Center, CircularSegments);
        }

        private double GetArea()
        {
            // Geometry.GetArea measures the real outline of Data, so the value can differ from πr²
            // of the bounds when the path is not an exact circle.
            return Ellipse.Data.GetArea();
        }

        private Geometry GetGeometry()
        {
            // Returns the Path's own Data object; Move later replaces this property with a new
            // transformed PathGeometry rather than editing Data.
            return Ellipse.Data;
        }
    }
}
