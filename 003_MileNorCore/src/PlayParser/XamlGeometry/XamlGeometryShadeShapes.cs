using MileNor.Core;
using MileNor.Core.PlayParser;
namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// A player circle shaded on one side by a gradient fill. The coloured stops of the gradient
    /// tell the side: towards the gradient's start they shade the left, towards its end the right,
    /// and on both halves the whole circle (Line).
    /// </summary>
    public class XamlGeometryShadeSemiCircle : XamlGeometryShade
    {
        internal XamlGeometryShadeSemiCircle(UIElement uiElement)
            : this(uiElement, XamlGeometry.BoundingBoxFromUIElement(uiElement))
        {
        }

        protected XamlGeometryShadeSemiCircle(UIElement uiElement, Rect bounds)
            : base(uiElement)
        {
            var shape = uiElement as Shape;
            Bounds = bounds;
            Center = XamlGeometry.CenterFromBounds(Bounds);
            IsVisible = XamlGeometry.IsBrushVisible(shape?.Fill) || XamlGeometry.IsBrushVisible(shape?.Stroke);
            FillBrush = GetSolidColorForGradientBrush(shape?.Fill);
            Position = PositionFromGradient(shape?.Fill as LinearGradientBrush);
        }

        public override Brush FillBrush { get; protected set; }
        public override ShadePosition Position { get; protected set; }

        public override void Initialize(XamlGeometryClosed parent)
        {
            // The side comes from the gradient alone; the parent is the circle it shades.
        }

        private static ShadePosition PositionFromGradient(LinearGradientBrush brush)
        {
            if (brush == null) return ShadePosition.None;
            var coloured = brush.GradientStops.Where(x => x.Color != Colors.White && x.Color != Colors.Transparent).Select(x => x.Offset).ToList();
            if (coloured.Count == 0) return ShadePosition.None;
            bool startHalf = coloured.Any(o => o < 0.5);
            bool endHalf = coloured.Any(o => o > 0.5);
            if (startHalf == endHalf) return ShadePosition.Line;
            // A gradient running right to left swaps the sides.
            bool leftToRight = brush.EndPoint.X >= brush.StartPoint.X;
            return startHalf == leftToRight ? ShadePosition.Left : ShadePosition.Right;
        }
    }

    /// <summary>
    /// A shaded semicircle drawn as a path, with the bounds the path factory measured.
    /// </summary>
    public class XamlGeometryShadeSemiCirclePath : XamlGeometryShadeSemiCircle
    {
        internal XamlGeometryShadeSemiCirclePath(Path path, Rect bounds)
            : base(path, bounds)
        {
            _fill = path.Fill;
            // A path filled with one colour is a half circle: its side is where it sits inside
            // the circle it shades, set in Initialize.
            if (Position == ShadePosition.None)
                Position = ShadePosition.Line;
        }

        public override void Initialize(XamlGeometryClosed parent)
        {
            if (_fill is LinearGradientBrush || parent == null) return;
            Position = PositionInParent(Bounds, parent.Bounds);
        }

        private readonly Brush _fill;

        internal static ShadePosition PositionInParent(Rect bounds, Rect parent)
        {
            var left = Math.Abs(bounds.Left - parent.Left);
            var right = Math.Abs(bounds.Right - parent.Right);
            if (left.IsSimilar(right, 5))
                return ShadePosition.Line;
            return left < right ? ShadePosition.Left : ShadePosition.Right;
        }
    }

    /// <summary>
    /// A shade drawn as a rectangle inside the shape it fills; its side is where it sits.
    /// </summary>
    public class XamlGeometryShadeRectangle : XamlGeometryShade
    {
        internal XamlGeometryShadeRectangle(Rectangle rectangle, XamlGeometryClosed parent)
            : base(rectangle)
        {
            Bounds = XamlGeometry.BoundingBoxFromUIElement(rectangle);
            Center = XamlGeometry.CenterFromBounds(Bounds);
            IsVisible = XamlGeometry.IsBrushVisible(rectangle.Stroke) || XamlGeometry.IsBrushVisible(rectangle.Fill);
            FillBrush = rectangle.Fill == null ? XamlGeometry.DefaultShadeBrush : GetSolidColorForGradientBrush(rectangle.Fill);
            Position = XamlGeometryShadeSemiCirclePath.PositionInParent(Bounds, parent.Bounds);
        }

        public override Brush FillBrush { get; protected set; }
        public override ShadePosition Position { get; protected set; }

        public override void Initialize(XamlGeometryClosed parent)
        {
            Position = XamlGeometryShadeSemiCirclePath.PositionInParent(Bounds, parent.Bounds);
        }
    }

    /// <summary>
    /// A line through a shape, shading it along the line (Line position), in the line's colour.
    /// </summary>
    public class XamlGeometryShadeLine : XamlGeometryShade
    {
        internal XamlGeometryShadeLine(Line line)
            : base(line)
        {
            Bounds = new Rect(new Point(line.X1, line.Y1), new Point(line.X2, line.Y2));
            Center = XamlGeometry.CenterFromBounds(Bounds);
            IsVisible = XamlGeometry.IsBrushVisible(line.Stroke);
            FillBrush = line.Stroke;
            Position = ShadePosition.Line;
        }

        public override Brush FillBrush { get; protected set; }
        public override ShadePosition Position { get; protected set; }

        public override void Initialize(XamlGeometryClosed parent)
        {
        }
    }
}
