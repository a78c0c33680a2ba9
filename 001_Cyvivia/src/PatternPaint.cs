/*
 * Renders an SVG pattern as a tiled WPF VisualBrush. The pattern's children are drawn onto a
 * Canvas sized to the pattern's width and height. The brush's viewport, units, stretch and
 * transform come from the pattern's content units, patternTransform and x/y offset. A pattern with
 * an href instead returns the referenced pattern's brush, built recursively and given this
 * pattern's transform. CreateBrush returns null, so GDI+ callers get no brush from a pattern. The
 * private helpers resolve pattern lengths against a bounding box and move the children into a
 * temporary svg root and back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

internal class PatternPaint : PaintSource
{
	private PatternElement _pattern;

	private XmlElement _originalParent;

	public PatternPaint(PatternElement pattern)
	{
		_pattern = pattern;
	}

	/// <summary>
	/// Moves (does not copy) the pattern's children into a new svg element appended under the
	/// pattern, and records their former parent for RestoreChildren; the two calls belong together.
	/// Bounding-box content units overwrite any copied viewBox with "0 0 1 1".
	/// </summary>
	private SvgRootElement CreateSvgRoot()
	{
		SvgRootElement root = _pattern.OwnerSvgDocument.CreateElement("", "svg", "http://www.w3.org/2000/svg") as SvgRootElement;
		XmlNodeList children = _pattern.PatternChildren;
		if (children.Count > 0)
		{
			_originalParent = children[0].ParentNode as XmlElement;
		}
		for (int i = 0; i < children.Count; i++)
		{
			root.AppendChild(children[i]);
		}
		if (_pattern.HasAttribute("viewBox"))
		{
			root.SetAttribute("viewBox", _pattern.GetAttribute("viewBox"));
		}
		root.SetAttribute("x", "0");
		root.SetAttribute("y", "0");
		root.SetAttribute("width", _pattern.GetAttribute("width"));
		root.SetAttribute("height", _pattern.GetAttribute("height"));
		if (_pattern.PatternContentUnits.EnumValue.Equals(CoordinateUnits.ObjectBoundingBox))
		{
			root.SetAttribute("viewBox", "0 0 1 1");
		}
		_pattern.AppendChild(root);
		return root;
	}

	/// <summary>
	/// Moves every child back to the recorded parent, then removes the temporary root. Needs the
	/// parent that CreateSvgRoot recorded whenever the root has children.
	/// </summary>
	private void RestoreChildren(SvgRootElement root)
	{
		while (root.Children.Count > 0)
		{
			_originalParent.AppendChild(root.Children[0]);
		}
		_pattern.RemoveChild(root);
	}

	/// <summary>
	/// In userSpaceOnUse the length is used as is. Otherwise its number in its own units is
	/// multiplied by the bounds width or height and divided by 100 for percentages. Example: 50% on
	/// width 200 gives 100, and 0.25 gives 50.
	/// </summary>
	private float ResolveLength(SvgLength length, LengthUsage usage, RectangleF bounds)
	{
		ushort units = _pattern.PatternUnits.EnumValue;
		if (units.Equals(CoordinateUnits.UserSpaceOnUse))
		{
			return (float)length.Value;
		}
		float value = (float)length.ValueInSpecifiedUnits;
		value = ((usage == LengthUsage.Horizontal) ? (value * bounds.Width) : (value * bounds.Height));
		if (length.UnitType == Unit.Percentage)
		{
			value /= 100f;
		}
		return value;
	}

	private RectangleF GetTileBounds(RectangleF bounds)
	{
		var result = new RectangleF(0f, 0f, 0f, 0f);
		result.Width = ResolveLength(_pattern.Width.AnimVal, LengthUsage.Horizontal, bounds);
		result.Height = ResolveLength(_pattern.Height.AnimVal, LengthUsage.Vertical, bounds);
		return result;
	}

	/// <summary>
	/// The x/y translation is prepended, so it applies to points before the pattern transform.
	/// </summary>
	private System.Drawing.Drawing2D.Matrix GetPatternTransform(RectangleF bounds)
	{
		TransformMatrix values = _pattern.PatternTransform.AnimVal.Matrix;
		System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix((float)values.A, (float)values.B, (float)values.C, (float)values.D, (float)values.E, (float)values.F);
		float offsetX = ResolveLength(_pattern.X.AnimVal, LengthUsage.Horizontal, bounds);
		float offsetY = ResolveLength(_pattern.Y.AnimVal, LengthUsage.Vertical, bounds);
		matrix.Translate(offsetX, offsetY, MatrixOrder.Prepend);
		return matrix;
	}

	public System.Windows.Media.Brush BuildVisualBrush()
	{
		// A null pattern, or one with no children, returns null before any href is followed.
		if (_pattern != null && _pattern.PatternChildren.Count > 0)
		{
			Canvas canvas = new Canvas();
			canvas.Width = _pattern.Width.BaseVal.Value;
			canvas.Height = _pattern.Height.BaseVal.Value;
			_ = new Cyvivia.ReaderSvg();
			string overflow = _pattern.GetStyleValue("overflow");
			// overflow set to hidden or scroll, in any letter case, clips drawing to the canvas
			// size.
			if (overflow != null && (overflow.Equals("hidden", StringComparison.OrdinalIgnoreCase) || overflow.Equals("scroll", StringComparison.OrdinalIgnoreCase)))
			{
				canvas.ClipToBounds = true;
			}
			// With an href, the referenced pattern's brush is returned with this pattern's
			// transform when it has one, and this pattern's own children are not drawn. A
			// reference that does not resolve to a pattern brush gives null.
			if (!string.IsNullOrEmpty(_pattern.Href))
			{
				string href = _pattern.GetReferenceId(_pattern.Href);
				PatternPaint referenced = ResolvePaint(_pattern.OwnerSvgDocument, href) as PatternPaint;
				if (referenced != null)
				{
					System.Windows.Media.Brush referencedBrush = referenced.BuildVisualBrush();
					if (referencedBrush != null)
					{
						if (_pattern.PatternTransform != null && _pattern.PatternTransform.BaseVal != null)
						{
							System.Windows.Media.Matrix transform = TransformReader.ToMatrix(_pattern.PatternTransform.BaseVal);
							referencedBrush.Transform = new MatrixTransform(transform);
						}
						return referencedBrush;
					}
				}
				return null;
			}
			Cyvivia.ReaderSvg reader = new Cyvivia.ReaderSvg();
			reader.ProcessChildNodes(canvas, _pattern, 0.0, 0.0);
			VisualBrush visualBrush = new VisualBrush();
			// The viewport is the pattern size. With bounding-box content units it is read as
			// fractions of the painted box and the content is stretched to fill it.
			visualBrush.Viewport = new System.Windows.Rect(0.0, 0.0, canvas.Width, canvas.Height);
			if (_pattern.PatternContentUnits.EnumValue == CoordinateUnits.ObjectBoundingBox)
			{
				visualBrush.Stretch = Stretch.Fill;
				visualBrush.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
			}
			else
			{
				visualBrush.Stretch = Stretch.None;
				visualBrush.ViewportUnits = BrushMappingMode.Absolute;
			}
			System.Windows.Media.Matrix transformMatrix;
			if (_pattern.PatternTransform != null && _pattern.PatternTransform.BaseVal != null)
			{
				transformMatrix = TransformReader.ToMatrix(_pattern.PatternTransform.BaseVal);
			}
			else
			{
				transformMatrix = System.Windows.Media.Matrix.Identity;
			}
			// x and y are added to the translation after the transform's linear part, unlike
			// GetPatternTransform, which applies them before it.
			double offsetX = _pattern.X.BaseVal.Value;
			double offsetY = _pattern.Y.BaseVal.Value;
			if (offsetX != 0.0 || offsetY != 0.0)
			{
				transformMatrix.OffsetX += offsetX;
				transformMatrix.OffsetY += offsetY;
			}
			// An identity result leaves the brush without a Transform.
			if (!transformMatrix.IsIdentity)
			{
				visualBrush.Transform = new MatrixTransform(transformMatrix);
			}
			visualBrush.TileMode = TileMode.Tile;
			visualBrush.Visual = canvas;
			return visualBrush;
		}
		return null;
	}

	public override System.Drawing.Brush CreateBrush(RectangleF bounds)
	{
		return null;
	}
}
