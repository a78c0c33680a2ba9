/*
 * Models a player on a diagram. Player reads its bounds, center, location and size from its
 * at-snap render details and uses the pre-snap center as its start when one exists. RenderDetails
 * holds one set of bounds with an optional route, split and depth data, plus a scaled center and
 * size that a transform moves.
 */
using MileNor.Core.Helpers;
using System.Windows;
using System.Windows.Media;

namespace MileNor.Core.Models
{
    public abstract class Player : IPlayer
    {
        public string Jersey { get; set; }
        public string Label { get; set; }

        public PositionType Position { get; set; }
        public bool IsOffense => !IsDefense;
        /// <summary>
        /// Only the four defensive PositionType values count as defense; every other value,
        /// including PositionType.Offense or any unlisted one, makes IsOffense true.
        /// </summary>
        public bool IsDefense => (Position == PositionType.Defense || Position == PositionType.DefensiveLine || Position == PositionType.Linebacker || Position == PositionType.DefensiveBack);

        public ShapeType Shape { get; set; }

        public IRenderDetails AtSnap { get; set; }
        public IRenderDetails PreSnap { get; set; }

        /// <summary>
        /// These four read AtSnap directly, so AtSnap must be set before any of them is used.
        /// </summary>
        public Rect Bounds => AtSnap.Bounds;
        public Point Center => AtSnap.Center;
        public Point Location => AtSnap.Bounds.Location;
        public Size Size => AtSnap.Bounds.Size;
        /// <summary>
        /// Falls back to the at-snap center when the player has no pre-snap details.
        /// </summary>
        public Point StartCenter
        {
            get
            {
                if (PreSnap == null)
                    return AtSnap.Center;
                else
                    return PreSnap.Center;
            }
        }
    }

    public class RenderDetails : IRenderDetails
    {
        public RenderDetails(Rect bounds, IRoute route = null)
        {
            Bounds = bounds;
            Route = route;

            // Center is computed once here, and Bounds has a private setter, so the two stay
            // consistent.
            Center = WPFHelper.CenterFromBounds(Bounds);
        }

       public Rect Bounds { get; private set; }
       public Point Center { get; private set; }
       public Size Size => Bounds.Size;
       public IRoute Route { get; private set; }
       public SplitMark Split { get; set; } = SplitMark.None;
       public string SplitText { get; set; }
       public double SplitFeet { get; set; }
       public double DepthFeet { get; set; }
       public double SlotX { get; set; } = 0;
       public double SlotY { get; set; } = 0;
       public Point ScaledCenter { get; set; }
       public Size ScaledSize { get; set; }
       /// <summary>
       /// Builds a rectangle centered on ScaledCenter; for example center (100, 50) with size 20 by
       /// 10 gives Rect(90, 45, 20, 10).
       /// </summary>
       public Rect ScaledBounds => new Rect(ScaledCenter.X - (ScaledSize.Width / 2), ScaledCenter.Y - (ScaledSize.Height / 2), ScaledSize.Width, ScaledSize.Height);
       
       /// <summary>
       /// Moves only ScaledCenter, leaving Bounds, Center and ScaledSize as they are, then passes
       /// the same transform to the route when one is set.
       /// </summary>
       public void ApplyTransform(Transform transform)
        {
            Point current = ScaledCenter;
            ScaledCenter = transform.Transform(current);

            if (Route != null)
                Route.ApplyTransform(transform);
        }
    }
}
