/*
 * Describes a settings backup zip. The manifest records where the backup came from, which groups
 * and content roots it holds and which files were skipped. It also fixes the entry names that both
 * the writer and the reader use. ContentRootEntry keeps per-root inventory counts alongside the
 * manifest.
 */
using System;
using System.Collections.Generic;

namespace MileNor.Playbook.Archive
{
    public class SettingsArchiveManifest
    {
        /// <summary>
        /// Import rejects manifests whose SchemaVersion is above this value; equal or lower
        /// versions are accepted.
        /// </summary>
        public const int CurrentSchemaVersion = 1;

        public const string ManifestEntryName = "manifest.json";

        public const string SettingsEntryFolder = "Settings";

        public const string ContentEntryFolder = "Content";

        /// <summary>
        /// Defaults to the current version, so a newly built manifest needs no explicit assignment
        /// before it is written.
        /// </summary>
        public int SchemaVersion { get; set; } = CurrentSchemaVersion;

        public string AppVersion { get; set; }

        public string SourceMachine { get; set; }

        public string SourceUser { get; set; }

        public DateTime CreatedUtc { get; set; }

        public string SourceHost { get; set; }

        public bool IncludesOtherHost { get; set; }

        public bool IsDeepArchive { get; set; }

        public List<string> IncludedGroupIds { get; set; } = new List<string>();

        public List<ContentRootEntry> ContentRoots { get; set; } = new List<ContentRootEntry>();

        public List<string> SkippedFiles { get; set; } = new List<string>();

        /// <summary>
        /// One settings entry per host; for example "ppt" gives "Settings/settings.ppt.json".
        /// Export and import both build names here, so they stay aligned.
        /// </summary>
        public static string SettingsEntryName(string officeSettingType) => SettingsEntryFolder + "/settings." + officeSettingType + ".json";
    }

    /// <summary>Inventory of a specific category's root folder at backup time.</summary>
    public class ContentRootEntry
    {
        public string RootId { get; set; }

        public string OriginalPath { get; set; }

        public bool IsFolder { get; set; }

        public string DisplayName { get; set; }

        public string GroupId { get; set; }

        public string Category { get; set; }

        public bool IsPlaybookFolder { get; set; }

        public int FileCount { get; set; }

        public long TotalBytes { get; set; }
    }
}
