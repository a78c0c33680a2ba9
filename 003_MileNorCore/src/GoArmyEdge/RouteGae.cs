/*
 * Wraps a route's WPF Path with its end mark, optional block line and depth details.
 * ApplyTransform keeps the original path and transforms a copy, transforming that copy again on
 * later calls so transforms compound, and moves DepthLocation and the block line with it.
 * GetXScale and SetDepth measure the current geometry, so their results depend on the transforms
 * already applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MileNor.Integrations.Core.Interfaces;
using System.Windows.Media;
using System.Windows.Shapes;
using Cyvivia.Utility.ReaderSvg;
using MileNor.Core.Helpers;
using MileNor.Core.Models;

namespace MileNor.Core.GoArmyEdge
{
    public class RouteGae : IRoute
    {
        private readonly Path path;
        public RouteEnd End { get; set; }
        public IBlockLine Block { get; set; }
        public int Depth { get; set; }
        public Point DepthLocation { get; set; }
        public bool IsCoverage { get; set; } = false;
        public bool IsDefenderPath { get; set; } = false;
        public DepthSide DepthSide { get; set; } = DepthSide.None;

        /// <summary>
        /// Null until the first ApplyTransform; after that it is read instead of the original path.
        /// </summary>
        private Path transformedPath = null;

        public RouteGae(Path path, RouteEnd end)
        {
            this.path = path;
            this.End = end;
        }

        public void ApplyTransform(Transform transform)
        {
            Point depthPoint = this.DepthLocation;

            if (this.transformedPath == null)
            {
                this.transformedPath = TrueTransform.Transform(this.path, transform) as Path;
            }
            else
            {
                this.transformedPath = TrueTransform.Transform(this.transformedPath, transform) as Path;
            }

            this.DepthLocation = transform.Transform(depthPoint);

            if (this.Block != null)
            {
                this.Block.ApplyTransform(transform);
            }
        }

        public PathGeometry GetPathGeometry(bool reverse = false)
        {
            var pathGeometry = this.transformedPath == null ?
                /* Not transformed yet */ PathGeometry.CreateFromGeometry(this.path.Data) :
                /* Already transformed */  PathGeometry.CreateFromGeometry(this.transformedPath.Data);

            if (reverse)
            {
                pathGeometry = WPFHelper.ReversePath(pathGeometry);
            }

            return pathGeometry;
        }

        /// <summary>
        /// Ratio of the span from newLastX to the last point's X over the span from the first
        /// figure's start X to that same last X; e.g. start 10, last 30 and newLastX 20 give 10 /
        /// 20 = 0.5.
        /// </summary>
        public double GetXScale(double newLastX)
        {
            var pathGeom = this.GetPathGeometry();
            var lastPoint = WPFHelper.GetLastPoints(pathGeom).LastOrDefault();
            var firstPoint = pathGeom.Figures.FirstOrDefault(); // Gets the existing first point
            var initialLength = lastPoint.X - firstPoint.StartPoint.X;
            var newLength = lastPoint.X - newLastX;
            return newLength / initialLength;
        }

        public void SetDepth(double los, double pointsPerYard)
        {
            var pathGeom = this.GetPathGeometry();
            var lastPoints = WPFHelper.GetLastPoints(pathGeom).ToList();

            // Get all of the last points (which can have duplicates)
            Dictionary<double, Point> points = new Dictionary<double, Point>();
            // A point is kept only when the next point's X differs and its Y is new, so the final
            // point is never taken directly and the first point at each Y wins.
            for (int idx = 0; idx < lastPoints.Count - 1; idx ++)
            {
                if (lastPoints[idx].X != lastPoints[idx + 1].X
                    && !points.ContainsKey(lastPoints[idx].Y))
                {
                    points.Add(lastPoints[idx].Y, lastPoints[idx]);
                }
            }

            this.DepthSide = DepthSide.None;
            if (points.Count > 0)
            {
                // Get the last (unique) point
                var lastPoint = points.LastOrDefault();

                // Whole yards, positive when the point's Y is less than los; e.g. los 300, Y 240
                // and 12 points per yard give 5. Halves round to even.
                int depth = (int)Math.Round((los - lastPoint.Value.Y) / pointsPerYard);
                // Otherwise Depth and DepthLocation keep their earlier values and DepthSide stays
                // None.
                if (depth > 0)
                {
                    this.DepthLocation = lastPoint.Value;
                    this.Depth = depth;

                    var lastFigurePoint = lastPoints.LastOrDefault();
                    // Left when the route's final point has a greater X than the depth point.
                    if (lastFigurePoint.X > this.DepthLocation.X)
                    {
                        this.DepthSide = DepthSide.Left;
                    }
                    else
                    {
                        this.DepthSide = DepthSide.Right;
                    }
                }
            }
        }
    }
}
