/*
 * Naming strategies for cutup batches: mirroring the hierarchy or concatenating folder names.
 */
namespace MileNor.Core.Models.Settings
{
    public enum CutupBatchNamingStrategy
    {
        MirrorHierarchy,
        ConcatenateFolderNames
    }
}
