/*
 * Holds a two-point line segment that a WPF Transform moves in place: each ApplyTransform call
 * replaces Start and End with their transformed points, so successive transforms accumulate.
 */
using System.Windows;
using MileNor.Integrations.Core.Interfaces;
using System.Windows.Media;
using MileNor.Core.Models;

namespace MileNor.Core.GoArmyEdge
{
    public class BlockLineGae : IBlockLine
    {
        public Point Start { get; private set; }
        public Point End { get; private set; }

        public BlockLineGae(Point start, Point end)
        {
            this.Start = start;
            this.End = end;
        }

        public void ApplyTransform(Transform transform)
        {
            var start = this.Start;
            this.Start = transform.Transform(start);
            var end = this.End;
            this.End = transform.Transform(end);
        }
    }
}
