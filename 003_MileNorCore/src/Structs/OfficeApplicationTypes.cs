/*
 * Int codes 1 to 3 for three Office apps; there is no Word entry.
 */
namespace MileNor.Core.Structs
{
    public struct OfficeApplicationTypes
    {
        public const int PowerPoint = 1;
        public const int Visio = 2;
        public const int Excel = 3;
    }
}
