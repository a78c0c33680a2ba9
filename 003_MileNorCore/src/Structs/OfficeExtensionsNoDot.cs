/*
 * The Office extensions without a leading period, for matching bare extension text.
 */
namespace MileNor.Core.Structs
{
    public struct OfficeExtensionsNoDot
    {
        public const string PowerPoint = "pptx";
        public const string Visio = "vsdx";
        public const string Word = "docx";
        public const string Excel = "xlsx";
    }
}
