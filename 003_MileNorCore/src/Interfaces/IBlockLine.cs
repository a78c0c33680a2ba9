/*
 * Describes a line segment by its start and end points, which a WPF transform can move.
 */
using System.Windows;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IBlockLine
    {
        Point End { get; }
        Point Start { get; }
        void ApplyTransform(System.Windows.Media.Transform transform);
    }
}
