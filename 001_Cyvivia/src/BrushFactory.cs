/*
 * Turns an SVG element's fill or stroke paint into a WPF brush. CreatePaintBrush builds a
 * PaintContext and its GDI+ brush. ApplyPaint then either takes a WPF brush the context already
 * holds (radial gradient or visual brush), detaching it from the context, or converts the GDI+
 * brush through ConvertBrushWithBounds and ConvertLinearGradient. The gradient coordinates are
 * then fitted to the element: user-space gradients on rectangles, circles and polygons shift by
 * minus the bounds origin, and bounding-box linear gradients on non-square bounds go through
 * ScaleLinearBrush. Bitmaps found inside pattern canvases are appended to the caller's list, and
 * the GDI+ brush is disposed before ApplyPaint returns.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

internal class BrushFactory
{
	/// <summary>
	/// Both wrappers only fix the property name that selects the paint and its opacity style.
	/// </summary>
	public static System.Windows.Media.Brush CreateFillBrush(SvgElementBase element, System.Windows.Rect bounds, bool useDrawingImage, List<BitmapSource> bitmaps)
	{
		return CreatePaintBrush(element, bounds, "fill", useDrawingImage, bitmaps);
	}

	public static System.Windows.Media.Brush CreateStrokeBrush(SvgElementBase element, System.Windows.Rect bounds, bool useDrawingImage, List<BitmapSource> bitmaps)
	{
		return CreatePaintBrush(element, bounds, "stroke", useDrawingImage, bitmaps);
	}

	/// <summary>
	/// property is also the prefix of the opacity style read below, so "fill" reads "fill-opacity".
	/// An element that is not a StyledSvgElement reaches PaintContext as null.
	/// </summary>
	public static System.Windows.Media.Brush CreatePaintBrush(SvgElementBase element, System.Windows.Rect bounds, string property, bool useDrawingImage, List<BitmapSource> bitmaps)
	{
		var paint = new PaintContext(element as StyledSvgElement, property);
		System.Drawing.Brush gdiBrush = paint.CreateBrush(bounds);
		System.Windows.Media.Brush brush = ApplyPaint(element, bounds, paint, gdiBrush, useDrawingImage, bitmaps);
		// Opacity is applied here only to gradient and visual brushes; solid brushes, a null brush
		// or an unstyled element skip this step.
		if (brush != null && !(brush is SolidColorBrush) && element is StyledSvgElement styled)
		{
			string opacityText = styled.GetStyleValue(property + "-opacity");
			// Example: "0.5" parses to 0.5 and sets Opacity to 0.5, while "1", an empty value or
			// text that does not parse leaves the brush unchanged.
			if (!string.IsNullOrEmpty(opacityText) && !(opacityText == "1") && double.TryParse(opacityText, NumberStyles.Float, CultureInfo.InvariantCulture, out double opacity) && opacity != 1.0)
			{
				try
				{
					// A Freezable's Clone is modifiable, so Opacity can be set even when the
					// returned brush is frozen. If setting it throws, the exception is swallowed
					// and the clone is returned without the opacity.
					brush = brush.Clone();
					brush.Opacity = opacity;
				}
				catch
				{
				}
			}
		}
		return brush;
	}

	/// <summary>
	/// Consumes the context's WPF brush: after either WPF branch HasWpfBrush is false and WpfBrush
	/// is null, so a second call with the same context takes the GDI+ branch. gdiBrush is always
	/// disposed, so callers must not use it afterwards. A held WPF brush that is neither a radial
	/// gradient nor a visual brush leaves the result null.
	/// </summary>
	public static System.Windows.Media.Brush ApplyPaint(SvgElementBase element, System.Windows.Rect bounds, PaintContext paint, System.Drawing.Brush gdiBrush, bool useDrawingImage, List<BitmapSource> bitmaps)
	{
		System.Windows.Media.Brush result = null;
		// Rectangles, circles and polygons are the shapes whose user-space gradients are moved by
		// the bounds origin. Every other element counts as path-like and keeps its absolute
		// coordinates.
		bool isPathLike = !(element is SvgRectangleElement) && !(element is SvgCircleElement) && !(element is SvgPolygonElement);
		if (paint.HasWpfBrush)
		{
			if (paint.WpfBrush is RadialGradientBrush)
			{
				result = paint.WpfBrush;
				paint.HasWpfBrush = false;
				paint.WpfBrush = null;
				if (paint.IsUserSpace && !isPathLike)
				{
					RadialGradientBrush radialBrush = result as RadialGradientBrush;
					// The default shift moves the gradient from user space into the shape's local
					// space; bounds at (10, 20) move the center by (-10, -20).
					Vector offsetVector = new Vector(-bounds.X, -bounds.Y);
					if (radialBrush.Transform != null)
					{
						System.Windows.Media.Matrix transformValue = radialBrush.Transform.Value;
						if (!transformValue.IsIdentity)
						{
							var offset = new System.Windows.Point(-bounds.X, -bounds.Y);
							System.Windows.Media.Matrix inverse = radialBrush.Transform.Value;
							inverse.OffsetX = 0.0;
							inverse.OffsetY = 0.0;
							inverse.Invert();
							var matrixTransform = new MatrixTransform(inverse);
							offset = matrixTransform.Transform(offset);
							offsetVector = new Vector(offset.X, offset.Y);
						}
					}
					// Center and GradientOrigin move together, so the focus keeps its place
					// relative to the center. The brush is changed in place.
					radialBrush.Center += offsetVector;
					radialBrush.GradientOrigin += offsetVector;
				}
			}
			else if (paint.WpfBrush is VisualBrush)
			{
				Canvas canvas = null;
				VisualBrush visualBrush = paint.WpfBrush as VisualBrush;
				// Bitmaps are collected before the drawing-image step below swaps the canvas out
				// of the brush.
				if (visualBrush.Visual != null && visualBrush.Visual is Canvas)
				{
					canvas = visualBrush.Visual as Canvas;
					if (canvas != null)
					{
						CollectBitmaps(canvas, bitmaps);
					}
				}
				// With useDrawingImage, the canvas is flattened into a DrawingGroup with no
				// geometry optimization and shown through an Image. The brush then no longer holds
				// the canvas tree.
				if (useDrawingImage)
				{
					if (canvas != null)
					{
						var geometryConverter = new GeometryConverter(Cyvivia.Common.ReaderSvg.GeometrySettings.NoOptimization);
						System.Windows.Controls.Image image = new System.Windows.Controls.Image();
						DrawingImage drawingImage = new DrawingImage();
						System.Windows.Media.DrawingGroup drawing = geometryConverter.ConvertCanvas(canvas);
						drawingImage.Drawing = drawing;
						image.Source = drawingImage;
						visualBrush.Visual = image;
					}
				}
				result = paint.WpfBrush;
				paint.HasWpfBrush = false;
				paint.WpfBrush = null;
			}
		}
		else
		{
			// In the GDI+ branch, ConvertBrushWithBounds supplies solid colors, linear gradients,
			// or a white fallback.
			result = ConvertBrushWithBounds(gdiBrush, paint);
			if (result is System.Windows.Media.LinearGradientBrush)
			{
				System.Windows.Media.LinearGradientBrush linearBrush = result as System.Windows.Media.LinearGradientBrush;
				if (!paint.IsUserSpace)
				{
					// For rectangles, circles and polygons built without a drawing image,
					// bounding-box gradients are scaled against the bounds size placed at (0, 0).
					// Otherwise the real bounds position feeds the translation in
					// ScaleLinearBrush.
					System.Windows.Rect scaleBounds = ((!isPathLike && !useDrawingImage) ? new System.Windows.Rect(0.0, 0.0, bounds.Width, bounds.Height) : bounds);
					ScaleLinearBrush(linearBrush, scaleBounds);
				}
				else if (!isPathLike)
				{
					// For a user-space linear gradient on a simple shape, both endpoints shift by
					// minus the bounds origin, as in the radial case above.
					Vector offsetVector = new Vector(-bounds.X, -bounds.Y);
					linearBrush.StartPoint += offsetVector;
					linearBrush.EndPoint += offsetVector;
				}
			}
		}
		if (gdiBrush != null)
		{
			gdiBrush.Dispose();
		}
		return result;
	}

	/// <summary>
	/// Walks nested Canvas children depth-first and appends each Image's BitmapSource in order.
	/// Images inside other panel types, and non-bitmap sources, are not collected. bitmaps must be
	/// non-null whenever canvas is.
	/// </summary>
	private static void CollectBitmaps(Canvas canvas, List<BitmapSource> bitmaps)
	{
		if (canvas == null)
		{
			return;
		}
		foreach (System.Windows.UIElement child in canvas.Children)
		{
			if (child is System.Windows.Controls.Image && (child as System.Windows.Controls.Image).Source is BitmapSource)
			{
				bitmaps.Add((child as System.Windows.Controls.Image).Source as BitmapSource);
			}
			else if (child is Canvas)
			{
				CollectBitmaps(child as Canvas, bitmaps);
			}
		}
	}

	/// <summary>
	/// Shifts a visual brush's tile by subtracting the offsets from the translation of its matrix
	/// transform. Example: an existing offset of (5, 5) with offsetX 2 and offsetY 0 gives (3, 5).
	/// Non-visual brushes and a zero offset are ignored. A transform that is not a MatrixTransform
	/// is replaced, starting from identity.
	/// </summary>
	public static void OffsetVisualBrush(System.Windows.Media.Brush brush, double offsetX, double offsetY)
	{
		if (!(brush is VisualBrush) || (offsetX == 0.0 && offsetY == 0.0))
		{
			return;
		}
		var visualBrush = (VisualBrush)brush;
		System.Windows.Media.MatrixTransform matrixTransform = visualBrush.Transform as System.Windows.Media.MatrixTransform;
		System.Windows.Media.Matrix matrix = ((matrixTransform != null) ? matrixTransform.Matrix : System.Windows.Media.Matrix.Identity);
		matrix.OffsetX -= offsetX;
		matrix.OffsetY -= offsetY;
		visualBrush.Transform = new System.Windows.Media.MatrixTransform(matrix);
	}

	public static System.Windows.Media.Brush ConvertBrush(System.Drawing.Brush brush)
	{
		return ConvertBrushWithBounds(brush, null);
	}

	/// <summary>
	/// Returns null for a null brush. Solid GDI+ brushes become solid WPF brushes and GDI+ linear
	/// gradients go through ConvertLinearGradient. Any other brush type, or any exception during
	/// conversion, yields a white solid brush. With a null context the gradient keeps relative
	/// mapping and WPF's default endpoints.
	/// </summary>
	public static System.Windows.Media.Brush ConvertBrushWithBounds(System.Drawing.Brush brush, PaintContext context)
	{
		System.Windows.Media.Brush result = null;
		if (brush == null)
		{
			return null;
		}
		RectangleF bounds;
		if (context == null)
		{
			bounds = default(RectangleF);
		}
		else
		{
			bounds = context.Bounds;
		}
		try
		{
			if (brush is SolidBrush)
			{
				result = new System.Windows.Media.SolidColorBrush(ColorConverter.ToMediaColor((brush as SolidBrush).Color));
			}
			else if (brush is System.Drawing.Drawing2D.LinearGradientBrush)
			{
				result = ConvertLinearGradient(brush, context, ref bounds);
			}
			else
			{
				result = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
			}
		}
		catch
		{
			result = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
		}
		return result;
	}

	/// <summary>
	/// Copies the GDI+ interpolation colors as gradient stops. When the context's source is a
	/// linear SVG gradient, the element's own x1, y1, x2, y2 and spreadMethod then replace the
	/// endpoints and the spread. UserSpaceOnUse on the element forces absolute mapping even when
	/// the context reports bounding-box units.
	/// </summary>
	private static System.Windows.Media.LinearGradientBrush ConvertLinearGradient(System.Drawing.Brush brush, PaintContext context, ref System.Drawing.RectangleF bounds)
	{
		var gdiBrush = brush as System.Drawing.Drawing2D.LinearGradientBrush;
		var linearBrush = new System.Windows.Media.LinearGradientBrush();
		linearBrush.SpreadMethod = System.Windows.Media.GradientSpreadMethod.Pad;
		if (context != null && context.IsUserSpace)
		{
			linearBrush.MappingMode = System.Windows.Media.BrushMappingMode.Absolute;
		}
		else
		{
			linearBrush.MappingMode = System.Windows.Media.BrushMappingMode.RelativeToBoundingBox;
		}
		for (int i = 0; i < gdiBrush.InterpolationColors.Positions.Length; i++)
		{
			linearBrush.GradientStops.Add(new System.Windows.Media.GradientStop(ColorConverter.ToMediaColor(gdiBrush.InterpolationColors.Colors[i]), gdiBrush.InterpolationColors.Positions[i]));
		}
		if (context != null && context.Source is GradientPaint)
		{
			GradientPaint gradientPaint = context.Source as GradientPaint;
			if (gradientPaint.Element is LinearGradientElement)
			{
				LinearGradientElement gradient = gradientPaint.Element as LinearGradientElement;
				if (gradient.GradientUnits.EnumValue == CoordinateUnits.UserSpaceOnUse)
				{
					linearBrush.MappingMode = System.Windows.Media.BrushMappingMode.Absolute;
				}
				linearBrush.StartPoint = new System.Windows.Point(gradient.X1.AnimVal.Value, gradient.Y1.AnimVal.Value);
				linearBrush.EndPoint = new System.Windows.Point(gradient.X2.AnimVal.Value, gradient.Y2.AnimVal.Value);
				// Spread method codes: 1 gives Reflect, 2 gives Repeat, any other value gives Pad.
				switch (gradientPaint.Element.SpreadMethod.EnumValue)
				{
					case 1:
						linearBrush.SpreadMethod = System.Windows.Media.GradientSpreadMethod.Reflect;
						break;
					case 2:
						linearBrush.SpreadMethod = System.Windows.Media.GradientSpreadMethod.Repeat;
						break;
					default:
						linearBrush.SpreadMethod = System.Windows.Media.GradientSpreadMethod.Pad;
						break;
				}
			}
		}
		// A non-identity GDI+ transform, such as the gradientTransform that GradientPaint puts on
		// its linear brushes, is baked into the endpoints by ApplyGradientTransform.
		if (gdiBrush.Transform != null && !gdiBrush.Transform.IsIdentity)
		{
			PaintSource source = context != null ? context.Source : null;
			ApplyGradientTransform(linearBrush, source, gdiBrush.Transform);
		}
		return linearBrush;
	}

	/// <summary>
	/// Runs the gradient's base x1, y1, x2, y2 through the matrix and switches to absolute mapping,
	/// so the brush needs no Transform of its own. Sources other than a linear GradientPaint leave
	/// the brush untouched.
	/// </summary>
	private static void ApplyGradientTransform(System.Windows.Media.LinearGradientBrush brush, PaintSource source, System.Drawing.Drawing2D.Matrix matrix)
	{
		if (source is GradientPaint)
		{
			GradientPaint gradientPaint = source as GradientPaint;
			if (gradientPaint.Element is LinearGradientElement)
			{
				LinearGradientElement gradient = gradientPaint.Element as LinearGradientElement;
				var startPoint = new System.Windows.Point(gradient.X1.BaseVal.Value, gradient.Y1.BaseVal.Value);
				var endPoint = new System.Windows.Point(gradient.X2.BaseVal.Value, gradient.Y2.BaseVal.Value);
				MatrixTransform matrixTransform = TransformReader.ToMatrixTransform(matrix);
				brush.StartPoint = matrixTransform.Transform(startPoint);
				brush.EndPoint = matrixTransform.Transform(endPoint);
				brush.MappingMode = System.Windows.Media.BrushMappingMode.Absolute;
			}
		}
	}

	/// <summary>
	/// Maps a radial brush given in 0..1 units onto bounds: points are scaled by the bounds size
	/// and moved by its origin, while radii are only scaled. Example: center X 0.5 with bounds X 10
	/// and width 100 becomes 60, and RadiusX 0.5 becomes 50.
	/// </summary>
	public static void ScaleRadialBrush(System.Windows.Media.RadialGradientBrush brush, System.Windows.Rect bounds)
	{
		brush.Center = new System.Windows.Point(brush.Center.X * bounds.Width + bounds.X, brush.Center.Y * bounds.Height + bounds.Y);
		brush.GradientOrigin = new System.Windows.Point(brush.GradientOrigin.X * bounds.Width + bounds.X, brush.GradientOrigin.Y * bounds.Height + bounds.Y);
		brush.RadiusX *= bounds.Width;
		brush.RadiusY *= bounds.Height;
	}

	/// <summary>
	/// For a diagonal gradient on non-square bounds, divides both endpoints' X by the aspect ratio
	/// and stretches the brush back by that ratio. A translation keeps bounds.X in place under the
	/// stretch. Example: width 200 and height 100 give ratio 2, and end (1, 1) becomes (0.5, 1); a
	/// point at X, scaled to 2X, returns to X through the -(2 - 1) * X shift. Horizontal or
	/// vertical gradients, square bounds and zero sizes return unchanged. Any existing Transform is
	/// replaced.
	/// </summary>
	public static void ScaleLinearBrush(System.Windows.Media.LinearGradientBrush brush, System.Windows.Rect bounds)
	{
		double width = bounds.Width;
		double height = bounds.Height;
		if (!(brush.StartPoint.X != brush.EndPoint.X) || !(brush.StartPoint.Y != brush.EndPoint.Y) || !(width != height) || width == 0.0 || height == 0.0)
		{
			return;
		}
		double aspectRatio = width / height;
		brush.StartPoint = new System.Windows.Point(brush.StartPoint.X / aspectRatio, brush.StartPoint.Y);
		brush.EndPoint = new System.Windows.Point(brush.EndPoint.X / aspectRatio, brush.EndPoint.Y);
		var transformGroup = new TransformGroup();
		transformGroup.Children.Add(new System.Windows.Media.ScaleTransform(aspectRatio, 1.0));
		transformGroup.Children.Add(new System.Windows.Media.TranslateTransform(-(aspectRatio - 1.0) * bounds.X, 0.0));
		brush.Transform = transformGroup;
	}
}
