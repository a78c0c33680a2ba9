using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
namespace MileNor.Core.PlayParser
{
	using System;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Shapes;

	/// <summary>
	/// A shade drawn as a rectangular path; its side of the play is set from where it sits inside
	/// the parent shape.
	/// </summary>
	public class XamlGeometryShadeRectanglePath : XamlGeometryShade
	{
		Path Rectangle { get; set; }

		internal XamlGeometryShadeRectanglePath(UIElement uiElement, Rect bounds, XamlGeometryClosed parent)
			: base(uiElement)
		{
			Rectangle = uiElement as Path;
			Bounds = new Rect(bounds.Location, bounds.Size);
			Center = XamlGeometry.CenterFromBounds(Bounds);
			IsVisible = XamlGeometry.IsBrushVisible(Rectangle.Stroke) || XamlGeometry.IsBrushVisible(Rectangle.Fill);
			// A path with no fill still gets the default shade brush.
			if (Rectangle.Fill == null)
				FillBrush = XamlGeometry.DefaultShadeBrush;
			else
				FillBrush = Rectangle.Fill;
			// The bounds of the rectangle are pertaining to what it is filling.
			// The _undefinedShades are unlikely to touch the top or bottom of the play area.
			// This can give us the position of the Rectangle.
			var left = Math.Abs(Bounds.Left - parent.Bounds.Left);
			var right = Math.Abs(Bounds.Right - parent.Bounds.Right);
			// The gaps to the parent's left and right edges decide the side: similar gaps
			// (tolerance 5) mean Line, otherwise the smaller gap wins, e.g. left 10 and right 40
			// give Left.
			if (left.IsSimilar(right, 5))
				Position = ShadePosition.Line;
			else if (left < right)
				Position = ShadePosition.Left;
			else
				Position = ShadePosition.Right;
		}

		public override Brush FillBrush { get; protected set; }
		public override ShadePosition Position { get; protected set; }
		public override void Initialize(XamlGeometryClosed parent)
		{
			// Do nothing. Shade Rectangles are meant to fill spaces...
		}
	}
}
