/*
 * Two folder modes, Classic and NewFolders; Classic is the zero default.
 */
namespace MileNor.Integrations.Core.Models.PlayVideoData
{
    public enum HudlFolderMode
    {
        Classic,
        NewFolders
    }
}
