/*
 * Export settings for a batch of cutups; each property starts with a default except RootFolder,
 * which stays null until assigned.
 */
using MileNor.Core.Enums;
using System;

namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    public class CutupBatchExportOptions
    {
        public String RootFolder { get; set; }
        public MileNor.Core.Models.Settings.CutupBatchNamingStrategy NamingStrategy { get; set; } = MileNor.Core.Models.Settings.CutupBatchNamingStrategy.ConcatenateFolderNames;
        public string NameSeparator { get; set; } = " - ";
        public bool IncludeRootFolderName { get; set; } = true;
        public bool ExportFieldName { get; set; } = true;
        public bool ExportAllColumns { get; set; } = false;
        /// <summary>
        /// A new instance exports every record, but not every column, and does not combine
        /// playlists into one workbook.
        /// </summary>
        public bool ExportAllRecords { get; set; } = true;
        public bool CombinePlaylistsIntoWorkbook { get; set; } = false;
    }
}
