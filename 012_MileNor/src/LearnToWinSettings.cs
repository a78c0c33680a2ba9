/*
 * Plain container for the LearnToWin export options: a user name, an export folder, and the flags
 * and template path for transform and image export.
 */
using MileNor.Core.Interfaces;

namespace MileNor
{
    public class LearnToWinSettings
    {
        public string Username { get; set; }
        public string ExportFolder { get; set; }
        public bool TransformExport { get; set; }
        public bool ExportToImage { get; set; }
        public bool TransformFlipDrawing { get; set; }
        public string TransformTemplate { get; set; }
    }
}
