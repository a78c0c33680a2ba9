/*
 * Immutable gradient stop made of an offset, a color string and an opacity. Opacity defaults to
 * 1.0 when omitted, but default(GradientStopData) gives 0.
 */
namespace MileNor.Core.Structs
{
    public struct GradientStopData
    {
        public float Offset { get; }
        public string StopColor { get; }
        public double Opacity { get; }

        public GradientStopData(float offset, string stopColor, double opacity = 1.0)
        {
            Offset = offset;
            StopColor = stopColor;
            Opacity = opacity;
        }
    }
}
