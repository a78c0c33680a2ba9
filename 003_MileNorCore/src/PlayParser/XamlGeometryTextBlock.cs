/*
 * Wraps a WPF TextBlock taken from a parsed element tree. Its bounds start from Canvas.Left and
 * Canvas.Top, moved by its RenderTransform, and take the size the element measures to with
 * unlimited space. GetGeometry turns the text into outlines placed at the top-left of those
 * bounds. GetTextAsMaterial copies the text and font settings into a new TextBlock and paints it
 * as a diffuse 3D material.
 */
using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
namespace MileNor.Core.PlayParser
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Media3D;

	public class XamlGeometryTextBlock : XamlGeometry
	{
		public TextBlock TextBlock { get; set; }

		internal XamlGeometryTextBlock(UIElement uiElement)
			: base(uiElement)
		{
			TextBlock = uiElement as TextBlock;
			double left = (double)uiElement.GetValue(Canvas.LeftProperty);
			// Canvas.Left and Canvas.Top are NaN when they are unset, and that case is treated as
			// 0.
			if (double.IsNaN(left)) left = 0;
			double top = (double)uiElement.GetValue(Canvas.TopProperty);
			if (double.IsNaN(top)) top = 0;
			TextBlock.RenderTransformOrigin = new Point(0.5, 0.5);
			if (uiElement.RenderTransform != null)
			{
				// Only the position is mapped, not the size. For example, a translation of (10,20)
				// moves a position of (5,5) to (15,25).
				var newPoint = uiElement.RenderTransform.Value.Transform(new Point(left, top));
				left = newPoint.X;
				top = newPoint.Y;
			}
			var maxSize = new Size(double.PositiveInfinity, double.PositiveInfinity);
			// Measuring against infinite space makes DesiredSize the text's natural size, with
			// nothing limiting its width.
			uiElement.Measure(maxSize);
			var size = uiElement.DesiredSize;
			Bounds = new Rect(left, top, size.Width, size.Height);
			Center = XamlGeometry.CenterFromBounds(Bounds);
			// A null or empty Text marks the element as not visible.
			IsVisible = !String.IsNullOrEmpty(TextBlock.Text);
			ShapeType = ShapeType.Text;
		}

		public string Text { get { return TextBlock.Text; } }

		public Geometry GetGeometry()
		{
			// The culture is fixed to en-us and pixelsPerDip to 1.0. The brush does not affect the
			// outline that BuildGeometry returns.
			var t = new FormattedText(TextBlock.Text, System.Globalization.CultureInfo.GetCultureInfo("en-us"), TextBlock.FlowDirection,
				 new Typeface(TextBlock.FontFamily, TextBlock.FontStyle, TextBlock.FontWeight, TextBlock.FontStretch), TextBlock.FontSize, Brushes.Black, 1.0);
			// The text's top-left is placed at Bounds.TopLeft.
			return t.BuildGeometry(Bounds.TopLeft);
		}

		public Material GetTextAsMaterial()
		{
			// Only the plain Text string and the listed properties are carried over into the new
			// element.
			var nativeText = new TextBlock(new System.Windows.Documents.Run(TextBlock.Text))
			{
				FontFamily = TextBlock.FontFamily,
				FontSize = TextBlock.FontSize,
				FontStretch = TextBlock.FontStretch,
				FontStyle = TextBlock.FontStyle,
				FontWeight = TextBlock.FontWeight,
				Foreground = TextBlock.Foreground,
				Background = TextBlock.Background,
				Margin = TextBlock.Margin,
				TextAlignment = TextBlock.TextAlignment,
				TextDecorations = TextBlock.TextDecorations,
				TextEffects = TextBlock.TextEffects,
				TextTrimming = TextBlock.TextTrimming,
				TextWrapping = TextBlock.TextWrapping
			};
			var material = new DiffuseMaterial { Brush = new VisualBrush(nativeText) };
			return material;
		}
	}
}
