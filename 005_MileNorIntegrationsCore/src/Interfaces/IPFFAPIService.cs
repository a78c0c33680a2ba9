using MileNor.Integrations.Core.Models.LANTATRA;
using System.Collections.Generic;
using ConfigurationOverride = MileNor.Core.LANTATRA.ConfigurationOverride;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IPFFAPIService
    {
        /// <summary>
        /// Returns one play card per PlayData, rendered with config.
        /// </summary>
        IEnumerable<PlayCardSvg> GetPlayCards(IEnumerable<PlayData> playData, ConfigurationOverride config);

        /// <summary>
        /// Gets SVG diagrams from the LANTATRA API using the play IDs.
        /// </summary>
        /// <param name="playIds"></param>
        /// <param name="league"></param>
        /// <param name="config">Optional: a LANTATRA ConfigurationOverride object</param>
        /// <returns>One SvgResult per play</returns>
        IEnumerable<SvgResult> GetPlayDiagrams(IEnumerable<int> playIds, string league, ConfigurationOverride config = null);
    }
}
