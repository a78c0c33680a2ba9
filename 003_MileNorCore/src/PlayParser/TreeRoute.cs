/*
 * Wraps a parsed geometry line as one route in a play, with a route type, an optional end piece
 * and a start point. Most members read straight through to RoutePath, so it must be set before
 * they are used, and the parameterless constructor leaves it null.
 */
using Ab3d;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Windows;
using System.Windows.Media;

namespace MileNor.Core.PlayParser
{
    using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
    public class TreeRoute
    {
        /// <summary>
        /// Starts with both the end type and the route type set to their unknown values.
        /// </summary>
        public TreeRoute()
        {
            EndType = LineEndType.Unkown;
            RouteType= RouteType.Unknown;
        }

        private static readonly Color PreSnapColor = Colors.Yellow;

        /// <summary>
        /// EndType is not set here, so it keeps the enum's default value.
        /// </summary>
        public TreeRoute(XamlGeometryLine routePath, RouteType routeType)
        {
            RoutePath = routePath;
            RouteType = routeType;   
        }

        public XamlGeometryLine RoutePath { get; set; }

        public XamlGeometryLineEnd RouteEnd { get; set; }
        public LineEndType EndType { get; set; }

        public RouteType RouteType { get; set; }

        public Point StartPoint { get; set; }

        public bool IsDashed
        {
            get { return RoutePath.IsDashed; }
        }

        public Color Color
        {
            get { return RoutePath.Color; }
        }

        public Rect RouteStartRect
        {
            get { return RoutePath.StartRect; }
        }

        public Rect RouteEndRect
        {
            get { return RoutePath.EndRect;}
        }

        public IEnumerable<Point> GetPoints()
        {
            return RoutePath.GetPathPoints();
        }

        public IEnumerable<PathSegment> GetSegments()
        {
            return RoutePath.GetPathSegments();
        }
        

        /// <summary>
        /// Returns an empty list rather than null when there is no end piece, so callers can
        /// enumerate the result without a check.
        /// </summary>
        public IEnumerable<Point> GetRouteEndPoints()
        {
            if (this.RouteEnd != null)
            {
                return RouteEnd.GetPathPoints();
            }
            return new List<Point>();
        }

        public Point Start { get { return RoutePath.Start; } }
        public Point End { get { return RoutePath.End; } }
    }
}
