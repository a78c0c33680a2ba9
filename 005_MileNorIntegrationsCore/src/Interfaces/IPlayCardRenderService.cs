/*
 * Renders play cards for a list of play references from a source in a format, using the given
 * diagram settings.
 */
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.PlayCards;
using System.Collections.Generic;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IPlayCardRenderService
    {
        /// <summary>
        /// Source and format are plain strings, and the call returns one list of rendered cards.
        /// </summary>
        IList<RenderedPlayCard> Render(
            string source,
            string format,
            IList<PlayCardPlayRef> plays,
            PlayDiagramSettings configuration);
    }
}
