/*
 * Defines the route end and depth side enums and the IRoute contract for a player's path. The
 * contract covers the block line, depth, end marker and coverage flags.
 */
using System.Windows;
using MileNor.Integrations.Core.Interfaces;
using System.Windows.Media;

namespace MileNor.Core.Models
{
    public enum RouteEnd
    {
        None,
        Arrow,
        Block,
        Circle
    }

    /// <summary>
    /// Right comes before Left, so Right is 0 and the default, Left is 1 and None is 2.
    /// </summary>
    public enum DepthSide
    {
        Right,
        Left,
        None
    };

    public interface IRoute
    {
        IBlockLine Block { get; set; }
        int Depth { get; set; }
        Point DepthLocation { get; set; }
        DepthSide DepthSide { get; set; }
        RouteEnd End { get; set; }
        bool IsCoverage { get; set; }
        bool IsDefenderPath { get; set; }
        /// <summary>
        /// GetPathGeometry returns the path as WPF geometry, reversed when reverse is true; reverse
        /// defaults to false.
        /// </summary>
        PathGeometry GetPathGeometry(bool reverse = false);
        void ApplyTransform(Transform transform);
        double GetXScale(double newLastX);
        /// <summary>
        /// SetDepth takes los and a points-per-yard scale as doubles.
        /// </summary>
        void SetDepth(double los, double pointsPerYard);
    }
}
