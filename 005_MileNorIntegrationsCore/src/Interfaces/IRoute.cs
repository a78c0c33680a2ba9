/*
 * Contract for a drawn route: its block line, depth as a number, a point and a side, its end and
 * its coverage and defender-path flags, plus path geometry (optionally reversed), WPF transforms,
 * an X scale for a new last X, and setting depth from los and pointsPerYard.
 */
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Models.PlayParser;
using System.Net.Http;
using System.Windows;
using System.Windows.Media;
using DepthSide = MileNor.Core.Models.DepthSide;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IRoute
    {
        IBlockLine Block { get; set; }
        int Depth { get; set; }
        Point DepthLocation { get; set; }

        DepthSide DepthSide { get; set; }

        RouteEnd End { get; set; }

        bool IsCoverage { get; set; }

        #region Filters

        bool IsDefenderPath { get; set; }

        #endregion Filters

        PathGeometry GetPathGeometry(bool reverse = false);

        void ApplyTransform(Transform transform);

        double GetXScale(double newLastX);

        void SetDepth(double los, double pointsPerYard);
    }
}
