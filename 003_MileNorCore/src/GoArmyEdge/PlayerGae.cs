/*
 * Builds a drawable player from one player entry and its path data: a position category, a jersey
 * label, a square around the player's spot and up to two routes, all in the constructor. Segments
 * up to and including segmentEndIdx become the pre-snap motion and the rest the at-snap route,
 * both drawn as one open figure of polylines. The at-snap route ends in an arrow unless the final
 * segment's decorator marks a pass or drive block, in which case a short block line is added
 * across its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Integrations.Core.Interfaces;

namespace MileNor.Core.GoArmyEdge
{
    public class PlayerGae : Player
    {
        private readonly PlayerList player;
        private readonly PathData pathData;
        private readonly int? segmentEndIdx;

        /// <summary>
        /// Half the side of the player's square, so the bounds are 0.5 across in position units.
        /// </summary>
        private static readonly double defaultPlayerSize = 0.25;

        public PlayerGae(PlayerList player, PathData pathData, int? segmentEndIdx)
        {
            this.player = player;
            this.pathData = pathData;
            this.segmentEndIdx = segmentEndIdx;

            this.Initialize();
        }

        private void Initialize()
        {
            this.Position = this.GetPositionType(player.Type, player.Position.X);
            // A null or empty label falls back to the type code as the jersey text.
            if (string.IsNullOrEmpty(player.Label))
            {
                this.Jersey = player.Type;
            }
            else
            {
                this.Jersey = player.Label;
            }

            Rect playerBounds = this.BuildPlayerBounds(player.Position);
            // AtSnap is set even when BuildRoute returns null; PreSnap only when there is motion.
            RouteGae atsnapRoute = this.BuildRoute(pathData, this.segmentEndIdx);
            this.AtSnap = new RenderDetails(playerBounds, atsnapRoute);

            RouteGae presnapRoute = this.BuildMotion(pathData, this.segmentEndIdx);
            if (presnapRoute != null)
            {
                this.PreSnap = new RenderDetails(playerBounds, presnapRoute);
            }
        }

        /// <summary>
        /// E.g. a position of (10, 5) gives corners (9.75, 4.75) and (10.25, 5.25).
        /// </summary>
        private Rect BuildPlayerBounds(Position point)
        {
            return new Rect(new Point(point.X - PlayerGae.defaultPlayerSize, point.Y - PlayerGae.defaultPlayerSize),
                            new Point(point.X + PlayerGae.defaultPlayerSize, point.Y + PlayerGae.defaultPlayerSize));
        }

        /// <summary>
        /// Uses segments from segmentEndIdx + 1 onward, or all of them when it is null, skipping
        /// null or empty position lists; returns null when none remain.
        /// </summary>
        private RouteGae BuildRoute(PathData pathData, int? segmentEndIdx)
        {
            RouteGae route = null;
            List<PathFigure> figures = new List<PathFigure>();

            if (pathData != null && pathData.SegmentList.Count > 0)
            {
                Point? start = null;
                List<PathSegment> segments = new List<PathSegment>();

                int startIdx = 0;
                if (segmentEndIdx.HasValue)
                {
                    startIdx = segmentEndIdx.Value + 1;
                }

                for (int idx = startIdx; idx < pathData.SegmentList.Count; idx++)
                {
                    SegmentList segment = pathData.SegmentList[idx];
                    List<PositionList> positions = segment.PositionList;
                    if (positions != null && positions.Count > 0)
                    {
                        // Each segment's first point is dropped, so a later segment joins by a
                        // straight line from the previous segment's last point to its own second
                        // point; only the first usable segment supplies the figure start.
                        IEnumerable<Point> points = positions.Skip(1).Select(p => new Point(p.X, p.Y));
                        var polyLine = new PolyLineSegment(points, true);
                        segments.Add(polyLine);

                        if (!start.HasValue)
                        {
                            var point = positions.First();
                            start = new Point(point.X, point.Y);
                        }
                    }
                }

                if (start.HasValue)
                {
                    PathFigure figure = new PathFigure(start.Value, segments, false);
                    figures.Add(figure);
                }
            }

            if (figures.Count > 0)
            {
                PathGeometry pathGeometry = new PathGeometry(figures);
                Path path = new Path()
                {
                    Data = pathGeometry
                };

                RouteEnd routeEnd = RouteEnd.Arrow;
                IBlockLine blockLine = null;
                // The decoration comes from the last segment of the whole list.
                SegmentList lastSegment = pathData.SegmentList.LastOrDefault();
                if (lastSegment != null && lastSegment.Decorator != null)
                {
                    if (lastSegment.Decorator.MovementType == MovementTypes.PassBlock ||
                        lastSegment.Decorator.MovementType == MovementTypes.DriveBlock)
                    {
                        routeEnd = RouteEnd.Block;

                        // Second-to-last point; with a single point Skip gets -1 and returns that
                        // same point, so both deltas are zero and the block line lies along X.
                        var beforeEnd = lastSegment.PositionList.Skip(lastSegment.PositionList.Count - 2).FirstOrDefault();
                        var end = lastSegment.PositionList.LastOrDefault();
                        var deltaY = end.Y - beforeEnd.Y;
                        var deltaX = end.X - beforeEnd.X;
                        
                        // Atan2 takes X then Y, so sin and cos give the unit direction's X and Y;
                        // the block runs across that direction, 1.0 long and centered on the end.
                        // E.g. (0,0) to (0,2) gives angle 0, offsets 0 and 0.5, and a line from
                        // (0.5,2) to (-0.5,2).
                        var angle = Math.Atan2(deltaX, deltaY);
                        var offSetX = Math.Sin(angle) * 0.5;
                        var offSetY = Math.Cos(angle) * 0.5;

                        blockLine = new BlockLineGae(new Point(end.X + offSetY, end.Y - offSetX),
                                                     new Point(end.X - offSetY, end.Y + offSetX));
                    }
                }

                route = new RouteGae(path, routeEnd);
                route.Block = blockLine;
            }

            return route;
        }

        /// <summary>
        /// Uses segments 0 through segmentEndIdx, built as in BuildRoute; with no segmentEndIdx it
        /// returns null.
        /// </summary>
        private RouteGae BuildMotion(PathData pathData, int? segmentEndIdx)
        {
            RouteGae route = null;
            List<PathFigure> figures = new List<PathFigure>();

            int startIdx = 0;
            if (segmentEndIdx.HasValue)
            {
                startIdx = segmentEndIdx.Value + 1;
                if (pathData != null && pathData.SegmentList.Count > 0)
                {
                    Point? start = null;
                    List<PathSegment> segments = new List<PathSegment>();

                    for (int idx = 0; idx < startIdx; idx++)
                    {
                        SegmentList segment = pathData.SegmentList[idx];
                        List<PositionList> positions = segment.PositionList;
                        if (positions != null && positions.Count > 0)
                        {
                            IEnumerable<Point> points = positions.Skip(1).Select(p => new Point(p.X, p.Y));
                            var polyLine = new PolyLineSegment(points, true);
                            segments.Add(polyLine);

                            if (!start.HasValue)
                            {
                                var point = positions.First();
                                start = new Point(point.X, point.Y);
                            }
                        }
                    }

                    if (start.HasValue)
                    {
                        PathFigure figure = new PathFigure(start.Value, segments, false);
                        figures.Add(figure);
                    }
                }

                if (figures.Count > 0)
                {
                    PathGeometry pathGeometry = new PathGeometry(figures);
                    Path path = new Path()
                    {
                        Data = pathGeometry
                    };

                    // Motion that continues into an at-snap route gets no end mark, while motion
                    // using every segment ends in an arrow. E.g. 4 segments with segmentEndIdx 1
                    // give startIdx 2 < 4, so None.
                    RouteEnd routeEnd = pathData.SegmentList.Count > startIdx ? RouteEnd.None : RouteEnd.Arrow;
                    route = new RouteGae(path, routeEnd);
                }
            }

            return route;
        }

        /// <summary>
        /// An "OL" at X 0 counts as the center; any unrecognized code also falls back to Center.
        /// </summary>
        private PositionType GetPositionType(string type, double x)
        {
            switch (type)
            {
                case "OL":
                    if (x == 0)
                    {
                        return PositionType.Center;
                    }
                    return PositionType.Offense;
                case "QB":
                    return PositionType.Quarterback;
                case "RB":
                    return PositionType.Runningback;
                case "TE":
                    return PositionType.TightEnd;
                case "WR":
                    return PositionType.WideReciever;
                case "DL":
                    return PositionType.DefensiveLine;
                case "LB":
                    return PositionType.Linebacker;
                case "DB":
                    return PositionType.DefensiveBack;
                default:
                    return PositionType.Center;
            }
        }
    }
}
