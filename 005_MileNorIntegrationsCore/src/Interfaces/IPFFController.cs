using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Controllers;
using MileNor.Integrations.Core.Models.LANTATRA;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IPFFController : IImportPartnerController
    {
        /// <summary>
        /// Uses the LANTATRA API to get PlayData for the provided file.
        /// </summary>
        /// <param name="filePath">Path to the diagram.</param>
        /// <param name="playData">ouput: PlayData used to create the current diagram</param>
        /// <returns>True if PlayData exists</returns>
        bool TryGetPlayDataForFile(string filePath, out IEnumerable<PlayData> playData);

        // Play diagrams
        IEnumerable<ILibraryItem> GetLANTATRAPlayDiagramsToPath(IEnumerable<Play> plays, FolderOptions options);
        ILibraryItem GetLANTATRAPlayDiagramToPath(Play play, FolderOptions options);
        ILibraryItem GetLANTATRAPlayDiagramToPath(Dictionary<string, string> playFieldValues, FolderOptions options);

        /// <summary>
        /// These write to the exact filePath, while the ToPath overloads choose the location from
        /// FolderOptions.
        /// </summary>
        ILibraryItem GetLANTATRAPlayDiagram(Play play, string filePath);
        ILibraryItem GetLANTATRAPlayDiagram(Dictionary<string, string> playFieldValues, string filePath);

        // Play diagrams in library
        bool IsDiagramInLibrary(int lantatraPlayId, string path);

        /// <summary>
        /// Opens each Play's LANTATRA Play Diagram in a new browser window.
        /// </summary>
        /// <param name="plays">Collection of Play objects</param>
        void ViewLantatraPlayDiagrams(IEnumerable<Play> plays);

        /// <summary>
        /// Starts loading play cards ahead of use; skipPlaysInLibrary skips plays already saved.
        /// EndPlayCardPrefetch must be called to stop it.
        /// </summary>
        bool BeginPlayCardPrefetch(IEnumerable<Dictionary<string, string>> plays, bool skipPlaysInLibrary);

        void EndPlayCardPrefetch();
    }
}
