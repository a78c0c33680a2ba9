/*
 * Small value holders whose properties are set only by their constructors. One pairs a name with
 * an integer line style, and the other keeps a segment's begin and end as WPF Points.
 */
using System.Windows;

namespace MileNor.Core.Extensions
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

    public class LinePoints
    {
        public LinePoints(double beginX, double beginY, double endX, double endY)
        {
            // Coordinates are stored exactly as given, with no ordering or validation applied.
            Begin = new Point(beginX, beginY);
            End = new Point(endX, endY);
        }
        public Point Begin { get; private set; }
        public Point End { get; private set; }
    }
}
