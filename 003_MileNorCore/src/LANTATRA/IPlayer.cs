/*
 * Declares the contract for a player: settable jersey, position, shape and pre-snap and at-snap
 * render details, plus read-only geometry in WPF types.
 */
using System.Windows;
using MileNor.Core.Models;

namespace MileNor.Core.LANTATRA
{
    public interface IPlayer
    {
        string Jersey { get; set; }
        PositionType Position { get; set; }
        bool IsOffense { get; }
        bool IsDefense { get; }
        ShapeType Shape { get; set; }
        RenderDetails AtSnap { get; set; }
        RenderDetails PreSnap { get; set; }
        /// <summary>
        /// The geometry members have no setters, so implementers compute or store them.
        /// </summary>
        Rect Bounds { get; }
        Point Center { get; }
        Point Location { get; }
        Size Size { get; }
        Point StartCenter { get; }
    }
}
