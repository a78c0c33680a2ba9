using MileNor.Core.Models;
using System.Collections.Generic;

namespace MileNor.Playbook.Archive
{
    /// <summary>
    /// Shared heal counters for <see cref="SettingsArchiveService.Prepare(SettingsArchiveImportOptions, System.IProgress{ArchiveProgress}, System.Threading.CancellationToken)"/> —
    /// threaded mutably through both hosts' <see cref="SettingsPathHealer.Heal"/> passes rather than returned
    /// separately, so the final Restore-summary counts cover the whole backup.
    /// </summary>
    public class SettingsPathHealResult
    {
        /// <summary>
        /// Shared by both host passes, so the totals cover the whole backup.
        /// </summary>
        public int HealedCount { get; internal set; }

        public List<string> UnresolvedPaths { get; } = new List<string>();

        /// <summary>Per-source-root suggested mappings — see <see cref="SettingsPathHealer.Heal"/>.</summary>
        public List<RootPathMapping> SuggestedMappings { get; } = new List<RootPathMapping>();
    }
}
