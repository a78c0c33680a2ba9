/*
 * Builds GDI+ brushes for SVG gradient elements. Linear gradients become a LinearGradientBrush
 * spanning the gradient line. Radial gradients become a PathGradientBrush that fills an ellipse
 * around the center, with the focus as center point; any other element gives a black solid brush.
 * Both gradient kinds share ParseStops, which reads stop colors and offsets, keeps offsets
 * non-decreasing and pads them to run from 0 to 1. Bounding-box units are resolved against the
 * bounds passed to CreateBrush, while GetLinearBounds, CreateRadialRegion and CreateTransform
 * expose the same geometry and transform.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

internal class GradientPaint : PaintSource
{
	private GradientElement _element;

	/// <summary>
	/// Declares the GDI+ flat API entry that turns gamma correction on or off for a path gradient,
	/// given the native brush handle.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("gdiplus.dll", EntryPoint = "GdipSetPathGradientGammaCorrection")]
	internal static extern int SetPathGradientGammaCorrection(nint brush, bool useGammaCorrection);

	public GradientPaint(GradientElement element)
	{
		_element = element;
	}

	public GradientElement Element
	{
		get
		{
			return _element;
		}
	}

	/// <summary>
	/// Casts every node to StopElement, so a list holding any other node type throws
	/// InvalidCastException. Colors come back in document order.
	/// </summary>
	private static ArrayList ReadStopColors(XmlNodeList stops)
	{
		ArrayList colors = new ArrayList(stops.Count);
		for (int i = 0; i < stops.Count; i++)
		{
			StopElement stop = (StopElement)stops.Item(i);
			StopColorReader stopColor = new StopColorReader(stop, "stop-color");
			colors.Add(stopColor.Color);
		}
		return colors;
	}

	/// <summary>
	/// Offsets are divided by 100 and never fall below the previous one. Example: stored offsets 30
	/// then 20 become 0.3 and 0.3.
	/// </summary>
	private static ArrayList ReadStopOffsets(XmlNodeList stops)
	{
		ArrayList offsets = new ArrayList(stops.Count);
		float previous = 0f;
		for (int i = 0; i < stops.Count; i++)
		{
			float offset = (float)((StopElement)stops.Item(i)).Offset;
			offset /= 100f;
			offset = Math.Max(previous, offset);
			offsets.Add(offset);
			previous = offset;
		}
		return offsets;
	}

	/// <summary>
	/// GDI+ ColorBlend positions must start at 0 and end at 1, so missing ends are added, repeating
	/// the first or last color. Example: offsets 0.2 and 0.8 become 0, 0.2, 0.8, 1.
	/// </summary>
	private static void PadStops(ArrayList offsets, ArrayList colors)
	{
		if (offsets.Count <= 0)
		{
			return;
		}
		if ((float)offsets[0] > 0f)
		{
			offsets.Insert(0, 0f);
			colors.Insert(0, colors[0]);
		}
		if ((float)offsets[offsets.Count - 1] < 1f)
		{
			offsets.Add(1f);
			colors.Add(colors[colors.Count - 1]);
		}
	}

	/// <summary>
	/// With no stops, the result is a two-stop black blend at positions 0 and 1.
	/// </summary>
	public static void ParseStops(XmlNodeList stops, ref float[] positions, ref Color[] colors)
	{
		ArrayList colorList = ReadStopColors(stops);
		ArrayList offsetList = ReadStopOffsets(stops);
		if (offsetList.Count > 0)
		{
			PadStops(offsetList, colorList);
			colors = (Color[])colorList.ToArray(typeof(Color));
			positions = (float[])offsetList.ToArray(typeof(float));
			return;
		}
		colors = new Color[2]
		{
			Color.Black,
			Color.Black
		};
		positions = new float[2] { 0f, 1f };
	}

	private LinearGradientBrush CreateLinearBrush(LinearGradientElement gradient, RectangleF bounds)
	{
		float x1 = (float)gradient.X1.AnimVal.Value;
		float x2 = (float)gradient.X2.AnimVal.Value;
		float y1 = (float)gradient.Y1.AnimVal.Value;
		float y2 = (float)gradient.Y2.AnimVal.Value;
		// Any coordinate above 1 makes the gradient count as absolute even in bounding-box units,
		// so its raw values are kept.
		bool isAbsolute = x1 > 1f || x2 > 1f || y1 > 1f || y2 > 1f;
		float startX = x1;
		float endX = x2;
		float startY = y1;
		float endY = y2;
		// Bounding-box coordinates are mapped onto bounds. With spread method 0 the horizontal
		// span covers the full bounds width regardless of x1 and x2. Otherwise X is scaled like Y;
		// e.g. x1 0.25 on bounds at 10 with width 200 gives 60.
		if (gradient.GradientUnits.EnumValue.Equals(CoordinateUnits.ObjectBoundingBox) && !isAbsolute)
		{
			if (gradient.SpreadMethod.EnumValue.Equals(0))
			{
				endX = bounds.Right;
				startX = bounds.Left;
			}
			else
			{
				startX = bounds.Left + x1 * bounds.Width;
				endX = bounds.Left + x2 * bounds.Width;
			}
			startY = bounds.Top + y1 * bounds.Height;
			endY = bounds.Top + y2 * bounds.Height;
		}
		// The mode comes from the raw coordinates: equal Y gives Horizontal, equal X gives
		// Vertical, x1 < x2 gives ForwardDiagonal, and anything else gives BackwardDiagonal.
		LinearGradientMode linearGradientMode = ((!(y1 == y2)) ? ((x1 == x2) ? LinearGradientMode.Vertical : ((!(x1 < x2)) ? LinearGradientMode.BackwardDiagonal : LinearGradientMode.ForwardDiagonal)) : LinearGradientMode.Horizontal);
		// An end point left of (horizontal) or above (otherwise) the start runs the blend backwards.
		bool reverse = (linearGradientMode == LinearGradientMode.Horizontal) ? (x2 < x1) : (y2 < y1);
		// A reversed diagonal switches to the other diagonal mode, and the stops are mirrored
		// further down.
		if (reverse && linearGradientMode == LinearGradientMode.ForwardDiagonal)
		{
			linearGradientMode = LinearGradientMode.BackwardDiagonal;
		}
		else if (reverse && linearGradientMode == LinearGradientMode.BackwardDiagonal)
		{
			linearGradientMode = LinearGradientMode.ForwardDiagonal;
		}
		// A zero span falls back to the bounds size and a negative span is made positive. The
		// brush rectangle then starts at the smaller coordinate on each axis.
		float width = endX - startX;
		if (width == 0f)
		{
			width = bounds.Width;
		}
		if (width < 0f)
		{
			width = -width;
		}
		float height = endY - startY;
		if (height == 0f)
		{
			height = bounds.Height;
		}
		if (height < 0f)
		{
			height = -height;
		}
		// The rectangle grows by 1 on every side. Its two white colors are replaced by the
		// interpolation colors set below.
		LinearGradientBrush linearGradientBrush = new LinearGradientBrush(new RectangleF(Math.Min(startX, endX) - 1f, Math.Min(startY, endY) - 1f, width + 2f, height + 2f), Color.White, Color.White, linearGradientMode);
		XmlNodeList stops = gradient.Stops;
		ColorBlend colorBlend = new ColorBlend();
		float[] positions = null;
		Color[] colors = null;
		ParseStops(stops, ref positions, ref colors);
		// Mirroring example: positions 0, 0.3, 1 are reversed and subtracted from 1, giving 0,
		// 0.7, 1; the colors are reversed alongside.
		if (reverse)
		{
			Array.Reverse(colors);
			Array.Reverse(positions);
			for (int i = 0; i < positions.Length; i++)
			{
				positions[i] = 1f - positions[i];
			}
		}
		colorBlend.Colors = colors;
		colorBlend.Positions = positions;
		linearGradientBrush.InterpolationColors = colorBlend;
		// Spread method 1 gives TileFlipXY; 0 and 2 both give Tile.
		if (gradient.SpreadMethod.EnumValue.Equals(1))
		{
			linearGradientBrush.WrapMode = WrapMode.TileFlipXY;
		}
		else if (gradient.SpreadMethod.EnumValue.Equals(2))
		{
			linearGradientBrush.WrapMode = WrapMode.Tile;
		}
		else if (gradient.SpreadMethod.EnumValue.Equals(0))
		{
			linearGradientBrush.WrapMode = WrapMode.Tile;
		}
		linearGradientBrush.Transform = CreateTransform(gradient);
		// Gamma correction is on only when the color-interpolation style is exactly "linearRGB".
		if (gradient.GetStyleValue("color-interpolation") == "linearRGB")
		{
			linearGradientBrush.GammaCorrection = true;
		}
		else
		{
			linearGradientBrush.GammaCorrection = false;
		}
		return linearGradientBrush;
	}

	/// <summary>
	/// Returns the identity matrix when the gradient, its transform property or that property's
	/// base value is null. Otherwise it copies the six components a to f.
	/// </summary>
	public Matrix CreateTransform(GradientElement gradient)
	{
		if (gradient == null || gradient.GradientTransform == null)
		{
			return new Matrix(1f, 0f, 0f, 1f, 0f, 0f);
		}
		TransformElement transformElement = gradient.GradientTransform.BaseVal;
		if (transformElement == null)
		{
			return new Matrix(1f, 0f, 0f, 1f, 0f, 0f);
		}
		TransformMatrix values = transformElement.Matrix;
		return new Matrix((float)values.A, (float)values.B, (float)values.C, (float)values.D, (float)values.E, (float)values.F);
	}

	/// <summary>
	/// In bounding-box units, the center, focus and radius are scaled by the bounds, with the
	/// radius taken separately against width and height, so a wide box gives a wide ellipse. Stops
	/// are always mirrored because GDI+ path gradient positions run from 0 at the boundary to 1 at
	/// the center point, the reverse of SVG offsets. SVG offset 0 at the center thus becomes
	/// position 1.
	/// </summary>
	private PathGradientBrush CreateRadialBrush(RadialGradientElement gradient, RectangleF bounds)
	{
		float cx = (float)gradient.Cx.AnimVal.Value;
		float cy = (float)gradient.Cy.AnimVal.Value;
		float fx = (float)gradient.Fx.AnimVal.Value;
		float fy = (float)gradient.Fy.AnimVal.Value;
		float radius = (float)gradient.R.AnimVal.Value;
		float centerX = cx;
		float centerY = cy;
		float focusX = fx;
		float focusY = fy;
		float radiusX = radius;
		float radiusY = radius;
		ushort units = gradient.GradientUnits.EnumValue;
		if (units.Equals(CoordinateUnits.ObjectBoundingBox))
		{
			centerX = bounds.Left + cx * bounds.Width;
			centerY = bounds.Top + cy * bounds.Height;
			focusX = bounds.Left + fx * bounds.Width;
			focusY = bounds.Top + fy * bounds.Height;
			radiusX = radius * bounds.Width;
			radiusY = radius * bounds.Height;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddEllipse(centerX - radiusX, centerY - radiusY, 2f * radiusX, 2f * radiusY);
		PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath);
		pathGradientBrush.CenterPoint = new PointF(focusX, focusY);
		XmlNodeList stops = gradient.Stops;
		ColorBlend colorBlend = new ColorBlend();
		Color[] colors = null;
		float[] positions = null;
		ParseStops(stops, ref positions, ref colors);
		Array.Reverse(colors);
		Array.Reverse(positions);
		for (int i = 0; i < positions.Length; i++)
		{
			positions[i] = 1f - positions[i];
		}
		colorBlend.Colors = colors;
		colorBlend.Positions = positions;
		pathGradientBrush.InterpolationColors = colorBlend;
		return pathGradientBrush;
	}

	/// <summary>
	/// Returns a rectangle from (x1, y1) with width x2 - x1 and height y2 - y1; these are negative
	/// when the end lies left of or above the start. A non-linear gradient gives an empty
	/// rectangle.
	/// </summary>
	public RectangleF GetLinearBounds()
	{
		var result = default(RectangleF);
		LinearGradientElement linear = _element as LinearGradientElement;
		if (linear == null)
		{
			return result;
		}
		float x1 = (float)linear.X1.AnimVal.Value;
		float x2 = (float)linear.X2.AnimVal.Value;
		float y1 = (float)linear.Y1.AnimVal.Value;
		float y2 = (float)linear.Y2.AnimVal.Value;
		result.X = x1;
		result.Y = y1;
		result.Width = x2 - x1;
		result.Height = y2 - y1;
		return result;
	}

	/// <summary>
	/// Builds as a region the same ellipse that CreateRadialBrush uses, ignoring the focus. Returns
	/// null for non-radial gradients.
	/// </summary>
	public Region CreateRadialRegion(RectangleF bounds)
	{
		RadialGradientElement radial = _element as RadialGradientElement;
		if (radial == null)
		{
			return null;
		}
		float cx = (float)radial.Cx.AnimVal.Value;
		float cy = (float)radial.Cy.AnimVal.Value;
		float fx = (float)radial.Fx.AnimVal.Value;
		float fy = (float)radial.Fy.AnimVal.Value;
		float radius = (float)radial.R.AnimVal.Value;
		float centerX = cx;
		float centerY = cy;
		float radiusX = radius;
		float radiusY = radius;
		ushort units = radial.GradientUnits.EnumValue;
		if (units.Equals(CoordinateUnits.ObjectBoundingBox))
		{
			centerX = bounds.Left + cx * bounds.Width;
			centerY = bounds.Top + cy * bounds.Height;
			radiusX = radius * bounds.Width;
			radiusY = radius * bounds.Height;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddEllipse(centerX - radiusX, centerY - radiusY, 2f * radiusX, 2f * radiusY);
		return new Region(graphicsPath);
	}

	public override Brush CreateBrush(RectangleF bounds)
	{
		if (_element is LinearGradientElement)
		{
			return CreateLinearBrush((LinearGradientElement)_element, bounds);
		}
		if (_element is RadialGradientElement)
		{
			return CreateRadialBrush((RadialGradientElement)_element, bounds);
		}
		return new SolidBrush(Color.Black);
	}
}
