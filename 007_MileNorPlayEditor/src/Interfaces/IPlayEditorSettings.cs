/*
 * Holds the editor's preferences as get/set properties, mostly strings and flags, plus methods
 * that add, read, replace and rename library settings, each keyed by a libraryType string. A
 * string event, EditorLibrarySet, and Save round out the contract.
 */
using MileNor.Core.Models;
using MileNor.PlayEditor.Models;
using System;
using System.Collections.Generic;

namespace MileNor.PlayEditor.Interfaces
{
    public interface IPlayEditorSettings
    {
        bool AlwaysOpenPlayEditor { get; set; }

        bool AutoNamePlays { get; set; }

        Dictionary<string, PlayWizard> Configs { get; set; }

        /// <summary>
        /// Has the same type as ShapeLibraries; because it has a setter, the whole map can be
        /// replaced at once rather than edited list by list.
        /// </summary>
        Dictionary<string, List<PlayEditorLibrarySettings>> DrawingLibraries { get; set; }

        string ExportFolder { get; set; }

        string FileType { get; set; }

        bool FlipHorizontal { get; set; }

        bool FlipVertical { get; set; }

        bool GroupLine { get; set; }

        bool GroupShape { get; set; }

        string LibraryView { get; set; }

        /// <summary>
        /// The line styling values are all strings, so parsing them into colors, sizes or dash
        /// styles happens outside this interface.
        /// </summary>
        string LineColor { get; set; }

        string LineDashType { get; set; }

        string LineEnd { get; set; }

        string LineEndSize { get; set; }

        string LineThickness { get; set; }

        string NameFormat { get; set; }

        bool NumberPrefix { get; set; }

        bool OverwriteBackground { get; set; }

        string PageFile { get; set; }

        bool SendLineToBack { get; set; }

        Dictionary<string, List<PlayEditorLibrarySettings>> ShapeLibraries { get; set; }

        bool UseNotes { get; set; }

        string PalletColor { get; set; }

        string UserLogo { get; set; }

        ScoutSettings ScoutSettings { get; set; }

        string KanBanOrientation { get; set; }

        event EventHandler<string> EditorLibrarySet;

        void AddSettings(string type, string path, IEnumerable<string> libraryFolders);

        /// <summary>
        /// Get and Set work as a pair for one libraryType and JALRITECLibrary: Get returns the
        /// settings, filtered by the given extensions, and Set stores a replacement sequence.
        /// </summary>
        IEnumerable<PlayEditorLibrarySettings> GetPlayEditorSettingsForJALRITECLibrary(string libraryType, JALRITECLibrary library,
            IEnumerable<string> extensions);

        void Save();

        void SetPlayEditorSettingsForJALRITECLibrary(string libraryType, JALRITECLibrary library,
            IEnumerable<PlayEditorLibrarySettings> libraries);

        void RenamePlayEditorLibrarySettings(string libraryType, string oldName, string newName);
    }
}
