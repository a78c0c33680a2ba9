/*
 * Turns a player's route tree into a flat list of routes. Each route runs from the root down to
 * one leaf. Size, label text and center come from the player's closed geometry, or from its text
 * block when there is no geometry. DistanceFromText measures from the nearest of the player's
 * center and route points to a text block; those points are gathered once and cached. Route,
 * RouteSegment, PlayerShade and PlayText carry the resulting data, and RouteSegment also works out
 * its own bounds.
 */
using MileNor.Core.DataStructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace MileNor.Core.PlayParser
{
    using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
    /// <summary>
    /// A Player will contain the letter or ID, the circle and possibly a player the routes
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Routes are built only here and cannot be replaced later. A null tree throws when its
        /// Children is read.
        /// </summary>
        public Player(Tree<TreeRoute> routeTree)
        {
            this.Routes = this.ConvertTreeToRoute(routeTree);
        }

        public string Position { get; set; }

        public PlayerPositionType PlayerPosition { get; set; }

        public TeamSide Side { get; set; }

        public PlayType Type { get; set; }

        public XamlGeometryClosed Geometry { get; set; }

        public XamlGeometryTextBlock TextBlock { get; set; }

        public IEnumerable<XamlGeometry> OtherGeometry { get; set; }

        public IEnumerable<Route> Routes { get; private set; }

        public PlayerShade Shade { get; set; }

        /// <summary>
        /// Half the geometry's bound height, or 6 when there is no geometry; unlike Width, this
        /// never falls back to the text block.
        /// </summary>
        public double Height
        {
            get
            {
                if (this.Geometry != null) return this.Geometry.Bounds.Height / 2;
                else return 6.0f;
            }
        }

        /// <summary>
        /// For example, geometry bounds 20 wide and 30 tall give Width 20 and Height 15.
        /// </summary>
        public double Width
        {
            get
            {
                if (this.Geometry != null) return this.Geometry.Bounds.Width;
                else if (this.TextBlock != null) return this.TextBlock.Bounds.Width;
                else return 0;
            }
        }


        public string Text
        {
            get
            {
                if (this.TextBlock != null)
                {
                    return this.TextBlock.Text;
                }
                else return string.Empty;
            }
        }

        /// <summary>
        /// With neither geometry nor text block, the player sits at the default point (0,0) in
        /// distance checks.
        /// </summary>
        public Point Center
        {
            get
            {
                if (this.Geometry != null)
                {
                    return this.Geometry.Center;
                }
                else if (this.TextBlock != null)
                {
                    return this.TextBlock.Center;
                }
                else
                {
                    return new Point();
                }
            }
        }

        /// <summary>
        /// Ranks points by squared distance, which orders them the same as true distance without
        /// square roots. For example, points (0,0) and (3,4) against a text center at (6,8) score
        /// 100 and 25, so (3,4) wins at distance 5. The list always holds the center, so
        /// FirstOrDefault always finds a point.
        /// </summary>
        public double DistanceFromText(PlayText text)
        {
            var closestPoint = this.PlayerAndPathPoints.OrderBy(x => (text.TextBlock.Center - x).LengthSquared).FirstOrDefault();

            return Math.Abs((closestPoint - text.TextBlock.Center).Length);
        }

        /// <summary>
        /// Filled on first read and never rebuilt, so a Geometry or TextBlock set afterwards does
        /// not move the cached center.
        /// </summary>
        private Point[] _playerAndPathPoints = null;
        private Point[] PlayerAndPathPoints
        {
            get
            {
                if (this._playerAndPathPoints == null)
                {
                    var points = new List<Point>();

                    var center = this.Center;

                    points.Add(this.Center);

                    // Routes is never null here, since the constructor always assigns a list.
                    foreach (Route route in this.Routes)
                    {
                        foreach (RouteSegment segment in route.Segments)
                        {
                            points.AddRange(segment.PathPoints);
                        }
                    }

                    this._playerAndPathPoints = points.ToArray();
                }

                return this._playerAndPathPoints;
            }
        }

        /// <summary>
        /// Gives one route per leaf, so branches yield routes that share their upper segments. For
        /// example, a root with no value over A, whose children are B and C, gives routes A,B and
        /// A,C. A root without children gives an empty list.
        /// </summary>
        private IEnumerable<Route> ConvertTreeToRoute(Tree<TreeRoute> routeTree)
        {
            var routes = new List<Route>();

            if (routeTree.Children != null && routeTree.Children.Count > 0)
            {
                var leafs = new List<ITreeNode<TreeRoute>>();
                this.FindLeafs(routeTree, leafs);

                foreach (var leaf in leafs)
                {
                    var route = new Route();
                    this.MakeRoute(leaf, route);
                    routes.Add(route);
                }
            }


            return routes;
        }

        /// <summary>
        /// Climbs until the parent is missing or has a null Value, so the last node inserted
        /// becomes the first segment and supplies Start and Color. A node with a null Value adds
        /// nothing.
        /// </summary>
        private void MakeRoute(ITreeNode<TreeRoute> node, Route route)
        {
            // keep adding a new segment to the front (because we are going from the leafs to the root)
            if (node.Value != null)
            {
                route.Segments.Insert(0, new RouteSegment
                {
                    PathPoints = node.Value.GetPoints().ToArray(),
                    PathSegments = node.Value.GetSegments().ToArray(),
                    RouteType = node.Value.RouteType,
                    EndPathPoints = node.Value.GetRouteEndPoints().ToArray(),
                    EndType = node.Value.EndType,
                    EndCenter = node.Value.RouteEnd?.Center,
                    IsDashed = node.Value.IsDashed
                });

                if (node.Parent != null && node.Parent.Value != null)
                {
                    this.MakeRoute(node.Parent, route);
                }
                else
                {
                    // we have the root which is the route start
                    route.Start = node.Value.StartPoint;
                    route.Color = node.Value.Color;
                }
            }
        }

        /// <summary>
        /// Depth-first in child order, so routes come out in the same left-to-right order as the
        /// leaves.
        /// </summary>
        private void FindLeafs(ITreeNode<TreeRoute> node, List<ITreeNode<TreeRoute>> leafs)
        {
            if (node.Children != null && node.Children.Count > 0)
            {
                // we go down to the leafs
                foreach (var treeNode in node.Children)
                {
                    this.FindLeafs(treeNode, leafs);
                }
            }
            else
            {
                // we have a leaf
                leafs.Add(node);
            }
        }
    }

    /// <summary>
    /// Segments run in order from the route's start to its end.
    /// </summary>
    public class Route
    {
        public Route()
        {
            this.Segments = new List<RouteSegment>();
        }

        public List<RouteSegment> Segments { get; private set; }

        public Point Start { get; set; }

        public System.Windows.Media.Color Color { get; set; }
    }

    public class RouteSegment
    {
        public Point[] PathPoints { get; set; }

        public PathSegment[] PathSegments { get; set; }

        public RouteType RouteType { get; set; }

        public LineEndType EndType { get; set; }

        public Point? EndCenter { get; set; }

        public Point[] EndPathPoints { get; set; }

        public bool IsDashed { get; set; }

        /// <summary>
        /// Returns a new array; the stored points are left as they are.
        /// </summary>
        public Point[] GetTransformedPathPoints(System.Windows.Media.Transform transform)
        {
            return this.PathPoints.Select(p => transform.Transform(p)).ToArray();
        }

        /// <summary>
        /// Starts as a 1 by 1 rectangle at the first path point and grows by union with every
        /// PathSegment point; later path points are not added. For example, (0,0) plus a segment
        /// point (10,5) gives a rectangle 10 wide and 5 tall. Null when there are no path points.
        /// </summary>
        public Rect? Bounds
        {
            get
            {
                if (this.PathPoints != null && this.PathPoints.Length > 0)
                {
                    Rect bounds = new Rect(this.PathPoints[0], new Size(1, 1));

                    if (this.PathSegments != null)
                    {
                        foreach (var segment in this.PathSegments)
                        {
                            if (segment.Points != null)
                            {
                                foreach (var point in segment.Points)
                                {
                                    bounds.Union(point);
                                }
                            }
                        }
                    }

                    return bounds;
                }

                return null;
            }
        }
    }

    public class PlayerShade
    {
        public ShadePosition Position { get; set; }

        public Brush Fill { get; set; }
    }

    public class PlayText
    {
        public XamlGeometryTextBlock TextBlock { get; set; }

        /// <summary>
        /// Passes through to the text block and throws if TextBlock is unset.
        /// </summary>
        public System.Windows.Media.Media3D.Material GetTextAsMaterial()
        {
            return this.TextBlock.GetTextAsMaterial();
        }
    }
}
