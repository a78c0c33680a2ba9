/*
 * Wraps a Canvas as a geometry. When a RenderTransform is set, the Canvas is first replaced by the
 * TrueTransform result. Its bounds span its Width and Height from the origin, and it is marked
 * invisible with an unknown shape type.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Cyvivia.Utility.ReaderSvg;
using System.Windows.Shell;
using MileNor.Core.PlayParser;
using static DevExpress.Utils.Svg.CommonSvgImages;

namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    public class XamlGeometryCanvas : XamlGeometry
    {
        private Canvas Canvas { get; set; }

        internal XamlGeometryCanvas(UIElement uiElement) : base(uiElement)
        {
            Canvas = uiElement as Canvas;

            if (Canvas.RenderTransform != null)
            {
                Canvas = TrueTransform.Transform(Canvas, Canvas.RenderTransform) as Canvas;
            }

            Bounds = new Rect(0, 0, Canvas.Width, Canvas.Height);
            Center = CenterFromBounds(Bounds);
            IsVisible = false;
            this.ShapeType = ShapeType.Unkown;
        }
    }
}
