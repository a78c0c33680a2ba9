/*
 * Plain options bag for a page import: an output folder and three on/off switches.
 */
namespace MileNor.Core.PlayMakerPro
{
    public class PMPImportSettings
    {
        public string ExportFolder { get; set; }
        public bool DrawOvalOs { get; set; }
        public bool CreateSubFolderForPage { get; set; }
        public bool TryToFindTitle { get; set; }
    }
}
