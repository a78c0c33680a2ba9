/*
 * Wraps a Path drawing an ellipse, with bounds given by the caller. Area and Geometry come from
 * the Path's Data, while GetPathPoints and DimensionType follow the supplied Bounds, so the two
 * views agree only when the bounds fit the drawn outline.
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
    public class XamlGeometryEllipsePath : XamlGeometryClosed
    {
        private Path Ellipse { get; set; }

        internal XamlGeometryEllipsePath(UIElement uiElement,Rect bounds) : base(uiElement)
        {
            Ellipse = uiElement as Path;
            // Center and the dimension type both derive from this copy of the caller's rectangle,
            // not from the Path itself.
            Bounds = new Rect(bounds.Location, bounds.Size);
            Center = CenterFromBounds(Bounds);
            this.ShapeType = ShapeType.Circular;
            Area = GetArea();
            Geometry = GetGeometry();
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
            // The radii are half the inflated width and height: bounds of 60×30 with inflate 0
            // give radii 30 and 15 around Center.
            return GetEllipticalPoints(((Bounds.Width + inflate) / 2), (Bounds.Height + inflate) / 2, Center, CircularSegments);
        }

        private double GetArea()
        {
            // Measured from the actual Data geometry, not from π times the half-sizes of the
            // bounds.
            return Ellipse.Data.GetArea();
        }

        private Geometry GetGeometry()
        {
            // Shares the Path's Data object until Move swaps in a transformed copy.
            return Ellipse.Data;
        }
    }
}
