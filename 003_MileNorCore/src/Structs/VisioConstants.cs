/*
 * Visio constants of mixed types: a layer name, a double resize modifier for line ends, and a
 * function name.
 */
namespace MileNor.Core.Structs
{
    public struct VisioConstants
    {
        public const string BackgroundLayer = "Background";
        public const double LineEndResizeModifier = 0.6;
        public const string VisioUseFunction = "USE";
    }
}
