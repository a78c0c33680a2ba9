/*
 * Holds one offensive slot and what the parsing attaches to it: route tree, shading, secondary
 * shapes and text. It is built either from a found shape, taking that shape's bounds and center,
 * or from a bare rectangle for a slot no shape matched, in which case Found is false and Player is
 * left unassigned. Move shifts the center, bounds and shape together.
 */
using MileNor.Core.DataStructure;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

#nullable enable

using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
namespace MileNor.Core.PlayParser
{
    /// <summary>
    /// Class <c>ParsedClosedPosition</c> models a position parsed from source.
    /// </summary>
    public class ParsedClosedPosition
    {
        public ParsedClosedPosition(Rect bounds)
        {
            Found = false;
            SecondaryShapes = new List<XamlGeometry>();
            TextBlocks = new List<XamlGeometryTextBlock>();
            RouteTree = new Tree<TreeRoute>();
            Bounds = bounds;
            // The middle of the rectangle, e.g. bounds at (10,20) sized 30 by 40 give (25,40).
            Center = new Point((bounds.Left + bounds.Right) / 2, (bounds.Top + bounds.Bottom) / 2);
        }

        public ParsedClosedPosition(XamlGeometryClosed player)
        {
            Found = true;
            Player = player;
            SecondaryShapes = new List<XamlGeometry>();
            TextBlocks = new List<XamlGeometryTextBlock>();
            RouteTree = new Tree<TreeRoute>();
            Bounds = player.Bounds;
            Center = player.Center;
        }

        public XamlGeometryClosed Player { get; private set; }

        public XamlGeometryShade? ShadeShape { get; set; }

        public List<XamlGeometry> SecondaryShapes { get; private set; }

        public List<XamlGeometryTextBlock> TextBlocks { get; private set; }

        public Rect Bounds { get; private set; }

        public Point Center { get; private set; }

        public bool Found { get; private set; }

        public Tree<TreeRoute> RouteTree { get; private set; }

        /// <summary>
        /// None when no shading has been attached.
        /// </summary>
        public ShadePosition Shade
        {
            get
            {
                if (ShadeShape != null)
                {
                    return ShadeShape.Position;
                }
                return ShadePosition.None;
            }
        }

        /// <summary>
        /// Null when no shading has been attached.
        /// </summary>
        public Brush? ShadeFill
        {
            get
            {
                if (ShadeShape != null)
                {
                    return ShadeShape.FillBrush;
                }
                return null;
            }
        }

        public void Move(Point point)
        {
            // The offset is taken from the old center before Center is replaced; moving from
            // (10,10) to (15,8) gives (5,-2), which shifts Bounds and is passed on to Player.Move.
            var transform = new TranslateTransform(point.X - Center.X, point.Y - Center.Y);

            Center = new Point(point.X, point.Y);

            var bounds = Bounds;
            Bounds = transform.TransformBounds(bounds);

            Player.Move(Center, transform);
        }
    }
}
