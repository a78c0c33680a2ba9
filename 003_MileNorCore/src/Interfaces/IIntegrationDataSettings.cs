/*
 * Contract for integration data settings: column sets, library and folder strings, selected media
 * types, team id, filter selections, export settings and a folder mode, all persisted through
 * Save.
 */
using MileNor.Core.Enums;
using MileNor.Core.Models.Settings;
using System.Collections.Generic;

namespace MileNor.Core.Interfaces
{
    public interface IIntegrationDataSettings
    {
        List<JALRITECColumnSet> ColumnSets { get; set; }
        bool HasSettings { get; }
        string Library { get; set; }
        string OfflineFolder { get; set; }
        string PrepareAndPresentFolder { get; set; }
        string SelectedColumnSet { get; set; }
        List<MediaTypes> SelectedMediaTypes { get; set; }
        /// <summary>
        /// Read-only: a string form of SelectedMediaTypes, so it changes only through that list.
        /// </summary>
        string SelectedMediaTypesAsString { get; }
        string TeamId { get; set; }
        bool FreqSortOnColumnClick { get; set; }
        string BackgroundFile { get; set; }
        string NotifyEmail { get; set; }
        ExportPlayDataSettings ExportPlayDataSettings { get; set; }
        List<string> SelectedFilterFields { get; set; }
        List<string> SelectedFilterLibraries { get; set; }

        /// <summary>
        /// Stored as a plain int rather than an enum, so its meaning lies with the code that reads
        /// it.
        /// </summary>
        int HudlPreferredFolderMode { get; set; }
        /// <summary>
        /// Property setters alone don't persist anything; only Save writes the settings.
        /// </summary>
        void Save();
    }
}
