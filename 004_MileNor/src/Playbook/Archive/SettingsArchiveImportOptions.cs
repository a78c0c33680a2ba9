using System.Collections.Generic;

namespace MileNor.Playbook.Archive
{
    /// <summary>
    /// Inputs for Inspect, Prepare and Apply; the same instance is passed to all three, so
    /// SelectedGroupIds and Mode must stay unchanged between them.
    /// </summary>
    public class SettingsArchiveImportOptions
    {
        public string ArchiveFilePath { get; set; }

        /// <summary>Already-inspected manifest; avoids reading the zip again in <see cref="SettingsArchiveService.Prepare(SettingsArchiveImportOptions, System.IProgress{ArchiveProgress}, System.Threading.CancellationToken)"/>.</summary>
        public SettingsArchiveManifest Manifest { get; set; }

        /// <summary>
        /// Must be non-null: Apply and ApplyGroups call Contains on it without a null check.
        /// </summary>
        public ISet<string> SelectedGroupIds { get; set; }

        public bool ApplyOtherHost { get; set; }

        /// <summary>
        /// Content is extracted and paths rewritten only when this is non-empty, the archive is
        /// deep, and KeepOriginalLocations is false.
        /// </summary>
        public string ContentTargetRoot { get; set; }

        /// <summary>Per-category restore mapping (category → target root).</summary>
        public Dictionary<string, string> CategoryTargetRoots { get; set; }

        public bool KeepOriginalLocations { get; set; }

        /// <summary>Replace (overwrite) vs Merge (additive).</summary>
        public SettingsRestoreMode Mode { get; set; } = SettingsRestoreMode.Replace;

        /// <summary>Overrides the restored HudlSettings/QwikCutSettings/CatapultSettings NotifyEmail. Null → keep exported value.</summary>
        public string NotifyEmailOverride { get; set; }

        /// <summary>Per-library Replace/Skip/AddAsNew decisions from the Library Mapping dialog — applied in Merge mode.</summary>
        public SettingsMergeResolutions MergeResolutions { get; set; }
    }
}
