// Playbook/MileNor.Playbook.Archive/Enums/SettingsRestoreMode.cs

namespace MileNor.Playbook.Archive
{
    public enum SettingsRestoreMode
    {
        Replace = 0,
        Merge = 1
    }
    /// <summary>
    /// Tells whether a settings path names a single file or a folder.
    /// </summary>
    internal enum SettingsPathKind
    {
        File,
        Folder
    }
}
