/*
 * Defines the Hudl IQ service: library entries per folder, plays for a set of game ids and a team,
 * columns and column sets, and diagrams for play references in a given style.
 */
using MileNor.Integrations.Core.Models.HudlIq;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Playbook.Core.Models;
using System.Collections.Generic;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IHudlIqAPIService
    {
        /// <summary>
        /// Lists Hudl IQ library entries for the given folder.
        /// </summary>
        IList<HudlIqLibraryEntry> GetLibrary(string folderId);
        IEnumerable<HudlIqPlayRow> GetPlays(IEnumerable<string> gameIds, string teamId);
        IEnumerable<DataColumn> GetColumns();
        IEnumerable<ColumnSet> GetColumnSets();
        /// <summary>
        /// The style argument is a plain string passed together with the diagram references.
        /// </summary>
        IList<HudlIqDiagram> GetDiagrams(IEnumerable<HudlIqDiagramRef> plays, string style);
    }
}
