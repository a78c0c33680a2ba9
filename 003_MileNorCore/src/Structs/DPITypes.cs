/*
 * DPI values: 96 for images and 72 for Office.
 */
namespace MileNor.Core.Structs
{
    public struct DPITypes
    {
        public const int Image = 96;
        public const int Office = 72;
    }
}
