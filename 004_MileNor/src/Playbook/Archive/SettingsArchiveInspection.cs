namespace MileNor.Playbook.Archive
{
    /// <summary>
    /// Result of <see cref="SettingsArchiveService.Inspect"/>; handed straight to
    /// <see cref="SettingsArchiveService.Prepare(SettingsArchiveImportOptions, SettingsArchiveInspection, System.IProgress{ArchiveProgress}, System.Threading.CancellationToken)"/>
    /// so the backup's <see cref="Settings"/> aren't read out of the zip twice.
    /// </summary>
    public class SettingsArchiveInspection
    {
        /// <summary>
        /// ArchivedCurrent is never null here, because Inspect throws when no settings entry is
        /// found; ArchivedOther is null unless the other host was both requested and archived.
        /// </summary>
        public SettingsArchiveManifest Manifest { get; set; }

        internal Settings ArchivedCurrent { get; set; }

        internal Settings ArchivedOther { get; set; }
    }
}
