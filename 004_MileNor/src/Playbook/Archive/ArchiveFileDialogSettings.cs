/*
 * Holds extension and file-dialog filter strings for two backup kinds, a partial settings backup
 * and a full backup. Filters use the WinForms "label|pattern" form.
 */
namespace MileNor.Playbook.Archive
{
    internal struct ArchiveFileDialogSettings
    {
        // ---------------------------------
        // Partial System Backup
        // ---------------------------------
        public const string SettingsExt = "jalritec.settings";

        public const string SettingsFilter = "JALRITEC Settings Backup|*.jalritec.settings";

        // ---------------------------------
        // Full System Backup
        // ---------------------------------
        public const string BackupExt = "jalritec.backup";

        public const string BackupFilter = "JALRITEC Deep Backup|*.jalritec.backup";

        // ---------------------------------
        // Open File Dialog
        // ---------------------------------
        public const string OpenFilter = "JALRITEC Backups|*.jalritec.settings;*.jalritec.backup|All Files|*.*";
    }
}
