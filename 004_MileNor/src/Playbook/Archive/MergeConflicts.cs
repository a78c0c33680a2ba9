//MileNor_v3/RenlaNo_3/Enums/MergeConflicts.cs

using System;

namespace MileNor.Playbook.Archive
{
    /// <summary>
    /// Reasons combine bitwise, so NameMatch | FolderExists gives 5. None (0) means no conflict.
    /// </summary>
    [Flags]
    public enum MergeConflictReasons
    {
        None = 0,
        NameMatch = 1,
        PathMatch = 2,
        FolderExists = 4,
    }

    public enum MergeResolution
    {
        Overwrite,
        AddAsNew,
        Skip
    }
}
