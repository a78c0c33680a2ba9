using MileNor.Integrations.Core.Enums;
using System.Windows;
using System.Windows.Media;

namespace MileNor.Integrations.Core.Interfaces
{
    /// <summary>
    /// Pairs each unscaled geometry value with a scaled counterpart; only the Scaled members carry
    /// the final size and position.
    /// </summary>
    public interface IRenderDetails
    {
		/// <summary>
		/// Initial version without scaling applied
		/// </summary>
		Rect Bounds { get; }
		/// <summary>
		/// Initial version without scaling applied
		/// </summary>
		Point Center { get; }
		/// <summary>
		/// Depth and split are in feet, while scaled geometry is in drawing points.
		/// </summary>
		double DepthFeet { get; set; }
		IRoute Route { get; }
		/// <summary>
		/// Final version with scaling applied
		/// </summary>
		Rect ScaledBounds { get; }
		/// <summary>
		/// Final version with scaling applied
		/// </summary>
		Point ScaledCenter { get; set; }
		/// <summary>
		/// Final version with scaling applied
		/// </summary>
		Size ScaledSize { get; set; }
		/// <summary>
		/// Initial version without scaling applied
		/// </summary>
		Size Size { get; }
        double SlotX { get; set; }
        double SlotY { get; set; }
        SplitMark Split { get; set; }
        double SplitFeet { get; set; }
        string SplitText { get; set; }

        /// <summary>
        /// Implementations are expected to move the scaled values and leave the unscaled Bounds,
        /// Center and Size as first computed.
        /// </summary>
        void ApplyTransform(Transform transform);
    }
}
