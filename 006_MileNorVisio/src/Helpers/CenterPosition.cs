/*
 * Mutable pair of PinX and PinY coordinates with no behavior of its own.
 */
namespace MileNor.Visio.Helpers
{
    internal class CenterPosition
    {
        public double PinX { get; set; }
        public double PinY { get; set; }
    }
}
