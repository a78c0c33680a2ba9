/*
 * Wraps a parsed geometry line as a route with an optional end marker. Its colour, dash style,
 * start and end points, bounding rectangles, points and segments all come straight from that line.
 */
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;

namespace MileNor.Integrations.Core.Models.PlayParser {
    public class TreeRoute {
        /// <summary>
        /// Marks both the end type and the route type as unknown, and leaves RoutePath unset.
        /// </summary>
        public TreeRoute() { EndType = LineEndType.Unkown; RouteType = RouteType.Unknown; }
        public TreeRoute(XamlGeometryLine routePath, RouteType routeType) {
            RoutePath = routePath; RouteType = routeType;
        }

        public XamlGeometryLine RoutePath { get ; set ; }
        public XamlGeometryLineEnd RouteEnd { get ; set ; }
        public LineEndType EndType { get; set; }
        public RouteType RouteType { get ; set ; }
        public Point StartPoint { get; set; }
        /// <summary>
        /// These members read straight from RoutePath, so RoutePath must be set before any of them
        /// is used, as the two-argument constructor does.
        /// </summary>
        public bool IsDashed { get => RoutePath.IsDashed; }
        public Color Color { get => RoutePath.Color; }
        public Rect RouteStartRect { get => RoutePath.StartRect; }
        public Rect RouteEndRect { get => RoutePath.EndRect; }
        public IEnumerable<Point> GetPoints() { return RoutePath.GetPathPoints(); }
        public IEnumerable<XamlGeometry.PathSegment> GetSegments() { return RoutePath.GetPathSegments(); }
        /// <summary>
        /// A route with no end marker yields an empty list rather than null, so callers can
        /// enumerate the result without a check.
        /// </summary>
        public IEnumerable<Point> GetRouteEndPoints() {
            if(RouteEnd != null) {
                return RouteEnd.GetPathPoints();
            } else { return new List<Point>(); }
        }

        public Point Start => RoutePath.Start;
        public Point End => RoutePath.End;
    }
}
