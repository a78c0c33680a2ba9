/*
 * Contract for play parsing settings: layers to ignore, route color matching, a player comparison
 * percentage and defense handling flags.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MileNor.Core.Interfaces
{
    public interface IParserSettings
    {
        /// <summary>
        /// Settable here, unlike IgnoreLayers in the export settings, which is read-only.
        /// </summary>
        IEnumerable<string> IgnoreLayers { get; set; }
        bool MatchRouteColor { get; set; }
        double PlayerComparisonPercentage { get; set; }
        bool ProcessDefenseFirst { get; set; }
        bool UseJerseyForDefense { get; set; }
    }
}
