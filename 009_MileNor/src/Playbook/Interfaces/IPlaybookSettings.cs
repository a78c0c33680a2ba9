/*
 * Declares persisted playbook preferences as get/set properties: display, preview, title,
 * numbering, background and export options, plus library and template defaults. LibraryChanged
 * lets listeners react to library changes. Library settings are read and written through a method
 * pair, and Save is a separate member.
 */
using MileNor.Core.Models;
using MileNor.Core.Models.Export;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using System;
using System.Collections.Generic;

namespace MileNor.Playbook.Interfaces
{
    public interface IPlaybookSettings
    {
        /// <summary>
        /// Raised with LibraryChangeEventArgs, which is the only change notification this interface
        /// declares.
        /// </summary>
        event EventHandler<LibraryChangeEventArgs> LibraryChanged;
        bool AlwaysOpenPlaybook { get; set; }
        bool AlwaysOpenPlayEditor { get; set; }
        string Alignment { get; set; }
        bool UseLegacy { get; set; }
        bool DoNotResizeFont { get; set; }
        bool NormalizeForeignVisio { get; set; }
        bool ShapesTo2D { get; set; }
        bool VisioExcludeBackground { get; set; }
        bool ExcludeBoundingBox { get; set; }
        bool BringPlayToFront { get; set; }
        IEnumerable<string> SelectedStencils { get; set; }
        string CurrentPlayLibrary { get; set; }
        /// <summary>
        /// Paired with SetCurrentPlayLibrarySettings and sits next to the CurrentPlayLibrary name,
        /// so the settings object is passed whole, not edited property by property.
        /// </summary>
        PlayLibrarySettings GetCurrentPlayLibrarySettings();
        void SetCurrentPlayLibrarySettings(PlayLibrarySettings settings);
        String DefaultLibrary { get; set; }
        string DefaultTemplate { get; set; }
        /// <summary>
        /// Maps string keys to template strings, unlike the single DefaultTemplate string above.
        /// </summary>
        Dictionary<string, string> DefaultTemplates { get; set; }

       /// <summary>
       /// Get-only. The alias at the top resolves the name to
       /// MileNor.Playbook.Core.Models.FillOptions.
       /// </summary>
       FillOptions FillOptions { get; }
        
        String LocalFilesSortOrder { get; set; }
        Int32 PreviewSize { get; set; }
        bool SendPlayToBack { get; set; }
        bool ShowPreview { get; set; }
        bool ShowPreviewPanel { get; set; }
        Int32 PreviewPanelHeight { get; set; }
        bool UseFileNameForTitle { get; set; }
         bool ExcludeFileNamePlayIdFromTitle { get; set; }
        bool UseNotesForTitle { get; set; }
        bool UsePlayTitleStyle { get; set; }
        String PalletColor { get; set; }
        string UserLogo { get; set; }
        bool CheckForLegacySettings { get; set; }
        bool CheckForLegacyLicense { get; set; }
        bool ResetNumbering { get; set; }
        bool ExcludeBackgroundImage { get; set; }
        bool AddToNewPage { get; set; }
        bool OverrideBackgroundImage { get; set; }
        string OverrideBackgroundImagePath { get; set; }
        ExportSettings ExportSettings { get; set; }
        ExportToExcelSettings ExportToExcelSettings { get; set; }
        /// <summary>
        /// Takes a type and a path together with library folders, as one call.
        /// </summary>
        void AddSettings(string type, string path, IEnumerable<string> libraryFolders);
        void Save();
        /// <summary>
        /// Sets the default template for the given JALRITECLibrary from a file path.
        /// </summary>
        void SetDefaultTemplate(JALRITECLibrary library, string templateFilePath);
    }
}
