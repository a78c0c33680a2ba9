/*
 * Open-file dialog filter strings, each a description and a wildcard pattern joined by a pipe.
 */
namespace MileNor.Core.Structs
{
    public struct OfficeExtensionFilters
    {
        public const string PowerPoint = "PowerPoint Files|*.pptx";
        public const string Visio = "Visio Files|*.vsdx";
        public const string Word = "Word Files|*.docx";
        public const string Excel = ".Excel Files|*.xlsx";
    }
}
