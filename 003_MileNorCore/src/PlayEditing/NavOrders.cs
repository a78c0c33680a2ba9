/*
 * Holds navigation order names as lowercase string constants.
 */
namespace MileNor.Core.PlayEditing
{
    public struct NavOrders
    {
        public const string Navigation = "navigation";
        public const string LeftToRight = "lefttoright";
        public const string RightToLeft = "righttoleft";
    }
}
