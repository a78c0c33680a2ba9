using System.Collections.Generic;

namespace MileNor.Playbook.Archive
{
    /// <summary>
    /// Intermediate result of <see cref="SettingsArchiveService.Prepare(SettingsArchiveImportOptions, System.IProgress{ArchiveProgress}, System.Threading.CancellationToken)"/> —
    /// extraction + metadata rewrite + path healing done, but Settings.Default not yet mutated.
    /// </summary>
    public class SettingsArchivePrepared
    {
        /// <summary>
        /// Prepare edits these in place (merge resolutions, path rewrites, healing), so they are
        /// the same objects held by the inspection.
        /// </summary>
        internal Settings ArchivedCurrent { get; set; }

        internal Settings ArchivedOther { get; set; }

        /// <summary>Old absolute root → new root under the restore target.</summary>
        internal Dictionary<string, string> RootMap { get; set; }

        /// <summary>Playbook files present in the archive whose extraction/metadata rewrite failed (see Apply report).</summary>
        public List<string> MetadataFailedFiles { get; } = new List<string>();

        /// <summary>Content files present in the archive whose extraction/copy failed (see Apply report).</summary>
        public List<string> SkippedContentFiles { get; } = new List<string>();

        public SettingsPathHealResult HealResult { get; } = new SettingsPathHealResult();
    }
}
