/*
 * Holds a line's begin and end as two Points built from four coordinates; private setters fix them
 * after construction.
 */
using System.Windows;

namespace MileNor.Visio.Helpers
{
    internal class LinePoints
    {
        public LinePoints(double beginX, double beginY, double endX, double endY)
        {
            Begin = new Point(beginX, beginY);
            End = new Point(endX, endY);
        }

        public Point Begin { get; private set; }
        public Point End { get; private set; }
    }
}
