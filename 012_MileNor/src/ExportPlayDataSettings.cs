/*
 * Holds the options for exporting play data: a target folder that defaults to a PlayData folder
 * under the user's Documents folder, and flags for field names, all records and all columns.
 */
using MileNor;
using MileNor.Core;
using MileNor.Core.Interfaces;
using System;
using System.IO;

namespace MileNor
{
    public class ExportPlayDataSettings
    {
        public static string DefaultPlayDataFolder { get => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor4", "PlayData"); }
        public string PlayDataFolder { get; set; } = DefaultPlayDataFolder;
        public bool ExportFieldName { get; set; } = true;
        public bool ExportAllRecords { get; set; } = true;
        public bool ExportAllColumns { get; set; } = false;
    }
}
