/*
 * The PDF extension, with its leading period.
 */
namespace MileNor.Core.Structs
{
    public struct OtherExtensions
    {
        public const string PDF = ".pdf";
    }
}
