using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

/// <summary>
/// Paint source for pattern elements. The GDI+ CreateBrush always returns null, so the WPF brush
/// comes from BuildVisualBrush.
/// </summary>
internal class PatternPaint : PaintSource
{
	private PatternElement _pattern;

	private XmlElement _originalParent;

	public PatternPaint(PatternElement pattern)
	{
		_pattern = pattern;
	}

	/// <summary>
	/// Records the parent of the first child so RestoreChildren can return the children there
	/// afterwards.
	/// </summary>
	private SvgRootElement CreateSvgRoot()
	{
		SvgRootElement root = _pattern.eaf.CreateElement("", "svg", "http://www.w3.org/2000/svg") as SvgRootElement;
		XmlNodeList children = _pattern.eje;
		if (children.Count > 0)
		{
			_originalParent = children[0].ParentNode as XmlElement;
		}
		for (int i = 0; i < children.Count; i++)
		{
			root.bjg(children[i]);
		}
		if (_pattern.bik("viewBox"))
		{
			root.bhz("viewBox", _pattern.bhy("viewBox"));
		}
		root.bhz("x", "0");
		root.bhz("y", "0");
		root.bhz("width", _pattern.bhy("width"));
		root.bhz("height", _pattern.bhy("height"));
		// Bounding-box content units override any copied viewBox with 0 0 1 1.
		if (_pattern.eit.dvq.Equals(CoordinateUnits.ObjectBoundingBox))
		{
			root.bhz("viewBox", "0 0 1 1");
		}
		_pattern.bjg(root);
		return root;
	}

	/// <summary>
	/// Requires an earlier CreateSvgRoot call with at least one child; otherwise _originalParent is
	/// null. Each append moves a node out of root, which is what ends the loop.
	/// </summary>
	private void RestoreChildren(SvgRootElement root)
	{
		while (((SvgElementBase)root).dzu.Count > 0)
		{
			_originalParent.AppendChild(((SvgElementBase)root).dzu[0]);
		}
		_pattern.bjf(root);
	}

	/// <summary>
	/// For UserSpaceOnUse the absolute value is returned. Otherwise the value is scaled by the
	/// bounds width or height, and percentages are then divided by 100. Example: 50% of width 200
	/// gives 100.
	/// </summary>
	private float ResolveLength(SvgLength length, LengthUsage usage, RectangleF bounds)
	{
		ushort units = _pattern.eis.dvq;
		if (units.Equals(CoordinateUnits.UserSpaceOnUse))
		{
			return (float)length.ear;
		}
		float value = (float)length.eas;
		value = ((usage == LengthUsage.Horizontal) ? (value * bounds.Width) : (value * bounds.Height));
		if (length.eaq == Unit.Percentage)
		{
			value /= 100f;
		}
		return value;
	}

	/// <summary>
	/// The tile is anchored at the origin; only its size is resolved here.
	/// </summary>
	private RectangleF GetTileBounds(RectangleF bounds)
	{
		var result = new RectangleF(0f, 0f, 0f, 0f);
		result.Width = ResolveLength(_pattern.eix.dvu as SvgLength, LengthUsage.Horizontal, bounds);
		result.Height = ResolveLength(_pattern.eiy.dvu as SvgLength, LengthUsage.Vertical, bounds);
		return result;
	}

	private System.Drawing.Drawing2D.Matrix GetPatternTransform(RectangleF bounds)
	{
		TransformMatrix values = ((TransformElement)_pattern.eiu.ecy).ebr;
		System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix((float)values.eav, (float)values.eaw, (float)values.eax, (float)values.eay, (float)values.eaz, (float)values.eba);
		float offsetX = ResolveLength(_pattern.eiv.dvu as SvgLength, LengthUsage.Horizontal, bounds);
		float offsetY = ResolveLength(_pattern.eiw.dvu as SvgLength, LengthUsage.Vertical, bounds);
		// The x/y offset is prepended, so it applies before the pattern transform.
		matrix.Translate(offsetX, offsetY, MatrixOrder.Prepend);
		return matrix;
	}

	/// <summary>
	/// Returns null when the pattern has no children, or when it has an href that does not lead to
	/// a pattern brush.
	/// </summary>
	public System.Windows.Media.Brush BuildVisualBrush()
	{
		if (_pattern != null && _pattern.eje.Count > 0)
		{
			Canvas canvas = new Canvas();
			canvas.Width = _pattern.eix.dvt.dwr;
			canvas.Height = _pattern.eiy.dvt.dwr;
			_ = new Cyvivia.ReaderSvg();
			string overflow = _pattern.bti("overflow");
			if (overflow != null && (overflow.Equals("hidden", StringComparison.OrdinalIgnoreCase) || overflow.Equals("scroll", StringComparison.OrdinalIgnoreCase)))
			{
				canvas.ClipToBounds = true;
			}
			// With an href, this pattern's own content is ignored. Its own transform, if present,
			// replaces the referenced brush's transform.
			if (_pattern.eiz != null && !string.IsNullOrEmpty(_pattern.eiz.dwd))
			{
				string href = _pattern.bjp(_pattern.eiz.dwd);
				PatternPaint referenced = ResolvePaint(_pattern.eaf, href) as PatternPaint;
				if (referenced != null)
				{
					System.Windows.Media.Brush referencedBrush = referenced.BuildVisualBrush();
					if (referencedBrush != null)
					{
						if (_pattern.eiu != null && _pattern.eiu.ecx != null)
						{
							System.Windows.Media.Matrix transform = TransformReader.yc(_pattern.eiu.ecx as TransformElement);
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
			visualBrush.Viewport = new System.Windows.Rect(0.0, 0.0, canvas.Width, canvas.Height);
			// Units value 2 stretches the content into a viewport relative to the bounding box.
			// Other values keep absolute size.
			if (_pattern.eit.dvp == 2)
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
			if (_pattern.eiu != null && _pattern.eiu.ecx != null)
			{
				transformMatrix = TransformReader.yc(_pattern.eiu.ecx as TransformElement);
			}
			else
			{
				transformMatrix = System.Windows.Media.Matrix.Identity;
			}
			double offsetX = _pattern.eiv.dvt.dwr;
			double offsetY = _pattern.eiw.dvt.dwr;
			// x/y are added to the translation after the transform, unlike the prepend in
			// GetPatternTransform.
			if (offsetX != 0.0 || offsetY != 0.0)
			{
				transformMatrix.OffsetX += offsetX;
				transformMatrix.OffsetY += offsetY;
			}
			// An identity result leaves the brush Transform unset.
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
