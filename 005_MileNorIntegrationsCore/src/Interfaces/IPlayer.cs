/*
 * Describes a player on a diagram: jersey, label, position, shape, offense or defense side, and
 * pre-snap and at-snap render details with WPF geometry.
 */
using MileNor.Integrations.Core.Enums;
using MileNor.Core.PlayParser;
using MileNor.Integrations.Core.Models.PlayParser;
using System.Windows;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IPlayer
    {
        string Jersey { get; set; }
        string Label { get; set; }
        PositionType Position { get; set; }
        bool IsOffense { get; }
        bool IsDefense { get; }
        ShapeType Shape { get; set; }

        // Renderable on Visio
        IRenderDetails AtSnap { get; set; }
        IRenderDetails PreSnap { get; set; }
        Rect Bounds { get; }
        Point Center { get; }
        Point Location { get; }
        Size Size { get; }
        Point StartCenter { get; }
        bool IsTargeted { get; set; }
        /// <summary>
        /// Shade is nullable, so a player can have no shade side at all.
        /// </summary>
        ShadeSide? Shade { get; set; }
    }
}
