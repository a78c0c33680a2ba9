/*
 * Office extensions with a leading period, plus the Visio stencil extension.
 */
namespace MileNor.Core.Structs
{
    public struct OfficeExtensions
    {
        public const string PowerPoint = ".pptx";
        public const string Visio = ".vsdx";
        public const string Word = ".docx";
        public const string Excel = ".xlsx";
        public const string VisioStencil = ".vssx";
    }
}
