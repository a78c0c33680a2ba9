/*
 * Models rectangles in two forms: a WPF Rectangle shape, and a Path whose bounds the caller
 * supplies. Each constructor sets Bounds first, because Center, Area, Geometry and DimensionType
 * are all derived from it. Fill, stroke and dash state are read live from the underlying element,
 * and corner points are produced from Bounds with optional inflation. Each form can also produce a
 * matching shade object tied to a parent closed shape.
 */
using MileNor.Core.PlayParser;
namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    /// <summary>
    /// Class representing a Rectangle Shape in XAML
    /// </summary>
    public class XamlGeometryRectangle : XamlGeometryClosed
    {
        // Constructors

        internal XamlGeometryRectangle(UIElement uiElement) : base(uiElement)
        {
            // Later members read the shape returned by TransformShape rather than the element
            // passed in, and the bounds are measured from that returned shape.
            Rectangle = TransformShape(uiElement as Shape) as Rectangle;
            Bounds = BoundingBoxFromUIElement(Rectangle);

            Center = CenterFromBounds(Bounds);

            ShapeType = ShapeType.Rectangle;

            // Both calls read Bounds, so they must stay after it is assigned.
            Area = GetArea();
            Geometry = GetGeometry();

            DimensionType = GetDimensionType(Bounds.Size);
        }

        // Declarations
        private Rectangle Rectangle { get; set; }

        // Properties

        /// <inheritdoc/>
        public override Brush FillBrush
        {
            get
            {
                // A null fill still yields DefaultBrush here, while IsFilled reports false for the
                // same element.
                if (Rectangle.Fill == null)
                {
                    return DefaultBrush;
                }
                else
                    return Rectangle.Fill;
            }
        }

        /// <inheritdoc/>
        public override Color StrokeColor
        {
            get
            {
                if (Rectangle.Stroke is SolidColorBrush)
                {
                    return (Rectangle.Stroke as SolidColorBrush).Color;
                }
                else
                    return DefaultStrokeColor;
            }
        }

        /// <inheritdoc/>
        public override bool IsDashed
        {
            get
            {
                return Rectangle.StrokeDashArray != null && Rectangle.StrokeDashArray.Count > 0;
            }
        }

        /// <inheritdoc/>
        public override bool IsStroked
        {
            get
            {
                return Rectangle.Stroke != null;
            }
        }

        /// <inheritdoc/>
        public override bool IsFilled
        {
            get
            {
                return Rectangle.Fill != null;
            }
        }

        // Methods

        /// <inheritdoc/>
        public override void SetFill(Brush fillBrush)
        {
            // Stores a clone, so later changes to the caller's brush do not reach the shape. A
            // null argument throws.
            Rectangle.Fill = fillBrush.Clone();
        }


        internal XamlGeometryShade AsShadeShape(XamlGeometryClosed parent)
        {
            // The shade is built from the Rectangle shape itself and tied to the given parent.
            return new XamlGeometryShadeRectangle(Rectangle, parent);
        }
        /// <inheritdoc/>
        public override List<Point> GetPathPoints(double inflate)
        {
            Rect rect = new Rect(Bounds.Location, Bounds.Size);
            // Half the inflation goes on each side, so width and height each grow by the full
            // amount. Example: bounds at (10,10) of size 100×50 with inflate 4 give corners (8,8),
            // (112,8), (112,62) and (8,62).
            double ifn2 = inflate / 2;

            rect.Inflate(ifn2, ifn2);

            // The corners run top-left, top-right, bottom-right, bottom-left, and GetGeometry
            // traces the outline in that order.
            return new List<Point>
            {
                rect.TopLeft,
                rect.TopRight,
                rect.BottomRight,
                rect.BottomLeft
            };
        }

        private double GetArea()
        {
            return Bounds.Height * Bounds.Width;
        }

        private Geometry GetGeometry()
        {
            List<Point> points = GetPathPoints(0);


            // The figure starts at the top-left corner and the polyline visits the other three.
            // The closed flag draws the last edge back to the start.
            PolyLineSegment lineSegment = new PolyLineSegment()
            {
                IsSmoothJoin = true,
                IsStroked = true,
                Points = new PointCollection(points.Skip(1))
            };

            PathFigure figure = new PathFigure(points.First(),
                    new[] { lineSegment }, true);

            // Set the PathGeometry to draw
            return new PathGeometry(new[] { figure });
        }
    }

    /// <summary>
    /// Class representing a Rectangle Shape in XAML
    /// </summary>
    public class XamlGeometryRectanglePath : XamlGeometryClosed
    {
        // Constructors

        internal XamlGeometryRectanglePath(UIElement uiElement, Rect bounds) : base(uiElement)
        {
            // This is expected to be a Path, and its own Data becomes Geometry.
            Rectangle = uiElement as Path;

            // Bounds come from the caller rather than from the Path's geometry, so Area and the
            // corner points follow the given rectangle.
            Bounds = new Rect(bounds.Location, bounds.Size);

            Center = CenterFromBounds(Bounds);

            ShapeType = ShapeType.Rectangle;

            Area = GetArea();
            Geometry = GetGeometry();

            DimensionType = GetDimensionType(Bounds.Size);
        }

        // Declarations
        private Path Rectangle { get; set; }

        // Properties

        /// <inheritdoc/>
        public override Brush FillBrush
        {
            get
            {
                if (Rectangle.Fill == null)
                {
                    return DefaultBrush;
                }
                else
                    return Rectangle.Fill;
            }
        }

        /// <inheritdoc/>
        public override Color StrokeColor
        {
            get
            {
                if (Rectangle.Stroke is SolidColorBrush)
                {
                    return (Rectangle.Stroke as SolidColorBrush).Color;
                }
                else
                    return DefaultStrokeColor;
            }
        }

        /// <inheritdoc/>
        public override bool IsDashed
        {
            get
            {
                return Rectangle.StrokeDashArray != null && Rectangle.StrokeDashArray.Count > 0;
            }
        }

        /// <inheritdoc/>
        public override bool IsStroked
        {
            get
            {
                return Rectangle.Stroke != null;
            }
        }

        /// <inheritdoc/>
        public override bool IsFilled
        {
            get
            {
                return Rectangle.Fill != null;
            }
        }

        // Methods

        /// <inheritdoc/>
        public override void SetFill(Brush fillBrush)
        {
            Rectangle.Fill = fillBrush.Clone();
        }


        internal XamlGeometryShade AsShadeShape(XamlGeometryClosed parent)
        {
            // Unlike the Rectangle form, this shade also receives the caller-supplied bounds.
            return new XamlGeometryShadeRectanglePath(Rectangle, Bounds, parent);
        }


        /// <inheritdoc/>
        public override List<Point> GetPathPoints(double inflate)
        {
            Rect rect = new Rect(Bounds.Location, Bounds.Size);
            double ifn2 = inflate / 2;

            rect.Inflate(ifn2, ifn2);

            return new List<Point>
            {
                rect.TopLeft,
                rect.TopRight,
                rect.BottomRight,
                rect.BottomLeft
            };
        }

        private double GetArea()
        {
            return Bounds.Height * Bounds.Width;
        }

        private Geometry GetGeometry()
        {
            // Returns the Path's Data object itself rather than a copy, so Geometry and the
            // element share one geometry.
            return Rectangle.Data;
        }
    }
}
