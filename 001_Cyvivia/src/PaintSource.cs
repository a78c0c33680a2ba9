/*
 * Base for paints referenced by id. ResolvePaint wraps a gradient, pattern or marker element in
 * its paint type and returns null for any other lookup result.
 */
using System.Drawing;
using System.Xml;

internal abstract class PaintSource
{
	public static PaintSource ResolvePaint(SvgDocument document, string id)
	{
		XmlNode xmlNode = document.GetReferencedElement(id);
		if (xmlNode is GradientElement)
		{
			return new GradientPaint((GradientElement)xmlNode);
		}
		if (xmlNode is PatternElement)
		{
			return new PatternPaint((PatternElement)xmlNode);
		}
		if (xmlNode is SvgMarkerElement)
		{
			return new NullBrushProvider((SvgMarkerElement)xmlNode);
		}
		return null;
	}

	public abstract Brush CreateBrush(RectangleF bounds);
}
