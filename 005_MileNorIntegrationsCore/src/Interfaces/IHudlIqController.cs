/*
 * Extends the shared integration controller for Hudl IQ: game selection, plays per game that can
 * be cleared, diagram import and retrieval, library play ids, the document name and the selected
 * diagram configuration.
 */
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.HudlIq;
using MileNor.Playbook.Core.Models;
using System.Collections.Generic;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IHudlIqController : IIntegrationController
    {
        HudlIqPick Pick { get; }

        bool SelectGames();
        IEnumerable<Play> GetPlays(HudlIqGame game);
        void ClearPlays(HudlIqGame game);

        /// <summary>
        /// The two flags decide whether imported diagrams go into the document, into the library,
        /// or both.
        /// </summary>
        void ImportDiagrams(IEnumerable<Play> plays, bool addToDocument, bool saveToLibrary);
        /// <summary>
        /// Returns play ids as a set, so each id appears at most once.
        /// </summary>
        ISet<string> GetLibraryPlayIds();

        string DocumentName { get; }
        PlayDiagramSettings SelectedConfiguration { get; }
        IList<HudlIqDiagram> GetDiagrams(IEnumerable<Play> plays);
    }
}
