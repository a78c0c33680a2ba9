/*
 * Keeps an unrecognised element's bounding box and center, but always marks it invisible with
 * ShapeType.Unkown, so its position is known although it is never shown.
 */
using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
namespace MileNor.Core.PlayParser
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	public class XamlGeometryUndefined : XamlGeometry
	{
		Visual Visual { get; set; }

		internal XamlGeometryUndefined(UIElement uiElement)
			: base(uiElement)
		{
			Visual = uiElement;
			Bounds = XamlGeometry.BoundingBoxFromUIElement(uiElement);
			Center = XamlGeometry.CenterFromBounds(Bounds);
			IsVisible = false;
			ShapeType = ShapeType.Unkown;
		}
	}
}
