/*
 * Drawing details for one player at one moment. It holds bounds and center in source coordinates,
 * a scaled center and size, split and depth values, and an optional route. ApplyTransform moves
 * only the scaled center and passes the same transform to the route.
 */
using System.Windows;
using System.Windows.Media;
using System.Text.Json.Serialization;

using MileNor.Core.Helpers;

using DevExpress.Data.Filtering;

using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Models.PlayParser;
using MileNor.Integrations.Core.Interfaces;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    public class RenderDetailsSvg : IRenderDetails
    {
        public Rect Bounds { get; set; }

        public Point Center { get; set; }

        public Size Size
        {
            get
            {
                return Bounds.Size;
            }
        }

        public RouteSvg Route { get; set; } = null;
        IRoute IRenderDetails.Route
        {
            get => Route;
        }

        public SplitMark Split { get; set; } = SplitMark.None;
        public string SplitText { get; set; }
        public double SplitFeet { get; set; }

        public double DepthFeet { get; set; } = 0;

        public double SlotX { get; set; } = 0;
        public double SlotY { get; set; } = 0;

        public Point ScaledCenter { get; set; }
        public Size ScaledSize { get; set; }

        /// <summary>
        /// Centered on ScaledCenter. For example, center (100, 50) with size 20 by 10 gives a rect
        /// at (90, 45), 20 wide and 10 tall.
        /// </summary>
        public Rect ScaledBounds
        {
            get
            {
                return new Rect(
                    ScaledCenter.X - ScaledSize.Width / 2,
                    ScaledCenter.Y - ScaledSize.Height / 2,
                    ScaledSize.Width,
                    ScaledSize.Height);
            }
        }

        /// <summary>
        /// Apply a scale transformation to this object as well as any child elements
        /// </summary>
        /// <param name="transform"></param>
        public void ApplyTransform(Transform transform)
        {
            // Only ScaledCenter moves. Bounds, Center and ScaledSize keep their values, so
            // ScaledBounds shifts but does not resize. Repeated calls compound, because each call
            // transforms the current value.
            var center = this.ScaledCenter;
            this.ScaledCenter = transform.Transform(center);
            // Route is optional. When present, it receives the same transform so its path follows
            // the player.
            if (this.Route != null)
            {
                Route.ApplyTransform(transform);
            }
        }
    }
}
