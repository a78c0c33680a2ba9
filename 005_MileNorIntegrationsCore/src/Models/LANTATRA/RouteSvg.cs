/*
 * A route stored as SVG path text in two strings: a base path and an optional transformed path.
 * Each string is parsed into a WPF Path on first use and cached, and assigning a string clears its
 * cache. GetPathGeometry returns the transformed geometry when one exists and otherwise the base
 * geometry, optionally reversed. ApplyTransform builds the transformed geometry from the base on
 * its first call and from the previous result after that. It also moves the depth location and any
 * block line.
 */
using System.Windows.Media;
using System.Windows.Shapes;

using Cyvivia.Utility.ReaderSvg;
using System.Windows;
using System.Text.Json.Serialization;
using MileNor.Core.Helpers;
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Interfaces;
using DepthSide = MileNor.Core.Models.DepthSide;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    public class RouteSvg : IRoute
    {
        [JsonIgnore]
        private Path path = null;

        [JsonIgnore]
        private Path transformedPath = null;

        /// <summary>
        /// The backing strings are private properties, so System.Text.Json serializes the public
        /// PathAsStr and TransformedPathAsStr instead.
        /// </summary>
        private string pathAsStr { get; set; }

        private string transformedPathAsStr { get; set; }

        public string PathAsStr
        {
            get
            {
                return pathAsStr;
            }

            set
            {
                // reset the path cache
                pathAsStr = value;
                // Clearing the cached Path makes the next access re-parse the new string instead
                // of using old geometry.
                path = null;
            }
        }

        public string TransformedPathAsStr
        {
            get
            {
                return transformedPathAsStr;
            }
            set
            {
                // reset the path cache
                transformedPathAsStr = value;
                // This also discards any geometry built by ApplyTransform. If the new value is
                // null, GetPathGeometry falls back to the base path.
                transformedPath = null;
            }
        }

        public bool IsCoverage { get; set; } = false;

        public bool IsDefenderPath { get; set; } = false;

        public DepthSide DepthSide { get; set; } = DepthSide.None;

        public RouteEnd End { get; set; }

        public BlockLineSvg Block { get; set; }

        IBlockLine IRoute.Block
        {
            get
            {
                return Block;
            }
            set
            {
                // The as cast stores null, rather than throwing, when the assigned line is not a
                // BlockLineSvg.
                Block = value as BlockLineSvg;
            }
        }

        public int Depth { get; set; }

        public Point DepthLocation { get; set; }

        Point IRoute.DepthLocation
        {
            get
            {
                return DepthLocation;
            }
            set
            {
                DepthLocation = value;
            }
        }

        /// <summary>
        /// Parses both strings lazily; Geometry.Parse throws if the base string is null or either string
        /// is malformed. A null transformed string is left unparsed.
        /// </summary>
        private void EnsurePathCreated()
        {
            // The base path is parsed once and reused until PathAsStr is reassigned.
            if (path == null)
            {
                var pg = PathGeometry.CreateFromGeometry(Geometry.Parse(pathAsStr));
                path = new Path()
                {
                    Data = pg,
                };
            }
            // After ApplyTransform the cached transformed path is already filled, so this step
            // re-parses only when the string was set after the last transform.
            if (transformedPath == null && transformedPathAsStr != null)
            {
                var pg = PathGeometry.CreateFromGeometry(Geometry.Parse(transformedPathAsStr));
                transformedPath = new Path()
                {
                    Data = pg,
                };
            }
        }

        public PathGeometry GetPathGeometry(bool reverse = false)
        {
            EnsurePathCreated();
            PathGeometry pg;
            // The untransformed branch is taken when no transformed string has been set and no
            // transform has been applied.
            if (transformedPath == null)
            {
                // A new PathGeometry is built from the cached data on each call.
                pg = PathGeometry.CreateFromGeometry(path.Data);
            }
            else
            {
                pg = PathGeometry.CreateFromGeometry(transformedPath.Data);
            }
            if (reverse)
            {
                // WPFHelper.ReversePath's result replaces pg, so the reversed geometry is what
                // gets returned.
                pg = WPFHelper.ReversePath(pg);
            }
            return pg;
        }

        /// <summary>
        /// Apply a scale transformation to this object as well as any child elements
        /// </summary>
        /// <param name="transform"></param>
        public void ApplyTransform(Transform transform)
        {
            EnsurePathCreated();

            // The first transform starts from the base path, and later ones start from the last
            // result, so transforms compound. Scaling by 2 twice gives a path four times the base
            // size.
            if (this.transformedPath == null)
            {
                // If TrueTransform returns something other than a Path, the as cast leaves
                // transformedPath null and GetPathGeometry falls back to the base path.
                this.transformedPath = TrueTransform.Transform(path, transform) as Path;
            } 
            else 
            {
                this.transformedPath = TrueTransform.Transform(this.transformedPath, transform) as Path;
            }

            // DepthLocation has no untransformed copy, so each call moves the current point. It
            // takes the same transform as the path so the two stay aligned.
            var depthLocation = this.DepthLocation;
            this.DepthLocation = transform.Transform(depthLocation);
            // The block line is optional. When present, it is moved with the same transform.
            if (this.Block != null)
            {
                Block.ApplyTransform(transform);
            }
        }

        public double GetXScale(double newLastX)
        {
            return 1.0;
        }

        public void SetDepth(double los, double pointsPerYard)
        {
            return;
        }
    }
}
