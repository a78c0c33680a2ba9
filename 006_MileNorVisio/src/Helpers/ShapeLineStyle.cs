/*
 * Pairs a NameU string with an integer LineStyle; only the constructor sets either value.
 */
namespace MileNor.Visio.Helpers
{
    internal class ShapeLineStyle
    {
        public ShapeLineStyle(string nameU, int lineStyle)
        {
            NameU = nameU;
            LineStyle = lineStyle;
        }

        public string NameU { get; private set; }
        public int LineStyle { get; private set; }
    }
}
