/*
 * String constants naming editor pages: three install pages and the main play editor page.
 */
namespace MileNor.PlayEditor.Structs
{
    public struct PlayEditorPages
    {
        public const string ShapeInstall = "ShapeInstall";
        public const string DrawingInstall = "DrawingInstall";
        public const string WalkThroughInstall = "WalkThroughInstall";
        public const string PlayEditor = "PlayEditor";
    }
}
