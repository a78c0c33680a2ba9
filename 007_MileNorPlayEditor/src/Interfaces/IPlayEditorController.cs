/*
 * Sets out how editor libraries are loaded, edited, reloaded and unloaded, each call keyed by a
 * libraryType string, and how the active file and hand-drawn cards are exported. Libraries pass as
 * IPlayEditorLibrary and items as IPlayEditorItem.
 */
using MileNor.Core.Models;
using MileNor.PlayEditor.Models;
using System.Collections.Generic;

namespace MileNor.PlayEditor.Interfaces
{
    public interface IPlayEditorController
    {
        void EditLibrary(string libraryType, IPlayEditorLibrary selectedLibrary, IPlayEditorItem selectedItem);

        PlayEditorLibrarySettings GetLibrarySettings(string libraryType, JALRITECLibrary library, IPlayEditorLibrary selectedLibrary);

        IEnumerable<IPlayEditorLibrary> LoadPlayEditorLibraries(string libraryType, JALRITECLibrary selectedLibrary);

        void ReloadLibrary(string libraryType, JALRITECLibrary selectedLibrary, IPlayEditorLibrary library);

        void UnLoadPlayEditorLibraries(IEnumerable<IPlayEditorLibrary> libraries);

        int ActiveFilePageCount { get; }

        string OfficeType { get; }

        IEnumerable<string> SupportedExtensions { get; }

        void ExportActiveFile();

        /// <summary>
        /// The bool reports success; files is an out sequence that callers should read only when
        /// the result is true.
        /// </summary>
        bool TryExportActiveFile(string exportFolder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData,
            out IEnumerable<string> files);

        bool TryExportHandDrawCards(string exportFolder, string filename, string name, TagPlayData tagPlayData, out IEnumerable<string> exportedFiles);
        bool HandleKeyDown(int keyDown);
    }
}
