/*
 * Captures one Visio line in page coordinates: its path, endpoints, dash and arrow flags, size and
 * angle. Link and IsNear compare endpoints within a fixed tolerance, and they mark each matched
 * end as linked so it cannot be matched again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core;

namespace MileNor.PlayEditor.Office.Visio
{
    internal class LinePoints
    {
        /// <summary>
        /// This is the distance allowed between two page-coordinate points for them to count as the
        /// same endpoint.
        /// </summary>
        private const double Range = 0.01;

        public LinePoints(Shape shape, List<Point> path, bool isDashed, bool beginArrow, bool endArrow)
        {
            Path = new List<Point>();

            foreach (var pt in path)
            {
                // The shape-local points are converted to page coordinates so that endpoints from
                // different shapes can be compared.
                shape.XYToPage(pt.X, pt.Y, out var x, out var y);
                Path.Add(new Point(x, y));
            }

            // An empty path makes First throw, so every line needs at least one point.
            Start = Path.First();
            End = Path.Last();
            IsDashed = isDashed;

            BeginArrow = beginArrow;
            EndArrow = endArrow;

            Size = shape.GetSize();
            Angle = shape.GetAngle();
        }

        public List<Point> Path { get; private set; }
        public Point Start { get; private set; }
        public Point End { get; private set; }
        public Size Size { get; private set; }

        public double Angle { get; private set; }

        public bool IsDashed { get; set; }
        public bool BeginArrow { get; private set; }
        public bool EndArrow { get; private set; }
        public bool HasArrow => BeginArrow || EndArrow;

        public Point GetPathPoint(bool top)
        {
            // With top true, the point with the greatest Y is returned; otherwise the one with the
            // smallest Y, and ties go to the earliest point in the path.
            return top ? Path.OrderByDescending(x => x.Y).First() : Path.OrderBy(x => x.Y).First();
        }

        public bool BeginLinked { get; private set; }
        public bool EndLinked { get; private set; }

        internal bool IsNear(Point point)
        {
            var result = false;

            // Only ends that are still free are tested, and Start is tried before End.
            if (!BeginLinked && Start.IsNear(point, Range))
            {
                result = true;
            }
            else if (!EndLinked && End.IsNear(point, Range))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// This only sets the flag and never clears it, so an arrow read from the shape is kept.
        /// </summary>
        internal void SetBeginBlock()
        {
            BeginArrow = true;
        }

        internal void SetEndBlock()
        {
            EndArrow = true;
        }

        /// <summary>
        /// One call links at most one end of this line, trying Start first. For example, with A
        /// running from (0,0) to (1,0) and B from (1,0) to (2,0), A.Link(B) matches A.End to
        /// B.Start and sets A.EndLinked and B.BeginLinked.
        /// </summary>
        internal void Link(LinePoints linkedLine)
        {
            var set = false;

            if (!BeginLinked && Start.IsNear(linkedLine.Start, Range))
            {
                linkedLine.BeginLinked = true;
                BeginLinked = true;
                set = true;
            }
            else if (!BeginLinked && Start.IsNear(linkedLine.End, Range))
            {
                linkedLine.EndLinked = true;
                BeginLinked = true;
                set = true;
            }

            if (!set && !EndLinked && End.IsNear(linkedLine.Start, Range))
            {
                linkedLine.BeginLinked = true;
                EndLinked = true;
            }
            else if (!set && !EndLinked && End.IsNear(linkedLine.End, Range))
            {
                linkedLine.EndLinked = true;
                EndLinked = true;
            }
        }
    }
}
