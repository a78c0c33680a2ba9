/*
 * Defines a split marker enum and a player's render details at one moment. These are bounds,
 * center and size in raw and scaled form, depth and split in feet, slot offsets and the route.
 */
using System.Windows;
using System.Windows.Media;

namespace MileNor.Core.Models
{
    /// <summary>
    /// SplitMark runs from the left outside number, through the hashes, to the right outside
    /// number. Attached lies between the hashes and None comes first as the default.
    /// </summary>
    public enum SplitMark
    {
        None,
        OutsideLeftNumber,
        OnLeftNumber,
        InsideLeftNumber,
        LeftHash,
        Attached,
        RightHash,
        InsideRightNumber,
        OnRightNumber,
        OutsideRightNumber
    };

    public interface IRenderDetails
    {
        Rect Bounds { get; }
        Point Center { get; }
        double DepthFeet { get; set; }
        IRoute Route { get; }
        Rect ScaledBounds { get; }
        Point ScaledCenter { get; set; }
        Size ScaledSize { get; set; }
        Size Size { get; }
        double SlotX { get; set; }
        double SlotY { get; set; }
        SplitMark Split { get; set; }
        double SplitFeet { get; set; }
        string SplitText { get; set; }
        /// <summary>
        /// ApplyTransform takes a WPF Transform, the same type that IRoute.ApplyTransform takes.
        /// </summary>
        void ApplyTransform(Transform transform);
    }
}
