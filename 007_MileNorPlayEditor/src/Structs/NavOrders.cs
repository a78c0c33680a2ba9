/*
 * String constants for navigation order modes; unlike the sibling structs, these values are all
 * lowercase.
 */
namespace MileNor.PlayEditor.Structs
{
    public struct NavOrders
    {
        public const string Navigation = "navigation";
        public const string LeftToRight = "lefttoright";
        public const string RightToLeft = "righttoleft";
    }
}
