/*
 * A single tag name string used to mark drawings for export parsing.
 */
namespace MileNor.Core.Structs
{
    public struct ExportDrawingTags
    {
        public const string ExcludeFromParsing = "ExcludeFromParsing";
    }
}
