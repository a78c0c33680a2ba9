/*
 * Wraps one player's text block, keeping its bounds and center from construction and owning the
 * route tree that ParsedTextBlock fills. GetPathPoints samples the text geometry's outline for
 * distance tests and returns an empty list when no path geometry is produced.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
namespace MileNor.Core.PlayParser {
	public class ParsedTextBlockPosition {
		public ParsedTextBlockPosition(XamlGeometryTextBlock player) {
			this.Player = player;
			this.RouteTree = new DataStructure.Tree<TreeRoute>();
			this.Bounds = player.Bounds;
			this.Center = player.Center;
		}

		public XamlGeometryTextBlock Player { get; private set; }
		public IEnumerable<Point> GetPathPoints() {
			List<Point> points = new List<Point>();
			var FPath = PathGeometry.CreateFromGeometry(this.Player.GetGeometry());
			if(FPath != null) {
				Point pos, tangent;
				// Steps of 0.01 from 0 give about a hundred evenly spaced samples, and the
				// fraction 1 itself is not sampled.
				double step = 0.01d;
				for(double i = 0; i < 1; i += step) {
					FPath.GetPointAtFractionLength(i, out pos, out tangent);
					points.Add(pos);
				}
			}

			return points;
		}
		public Rect Bounds { get; private set; }
		public Point Center { get; private set; }
		public DataStructure.Tree<TreeRoute> RouteTree { get; private set; }
	}
}
