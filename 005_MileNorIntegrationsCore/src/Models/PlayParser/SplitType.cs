/*
 * None is zero, then the Right members list the Left ones in reverse, so each Left value and its
 * Right mirror sum to 19: LeftRedLine 1 and RightRedLine 18, LeftDetached 9 and RightDetached 10.
 */
namespace MileNor.Integrations.Core.Models.PlayParser
{
    public enum SplitType
    {
        None,
        LeftRedLine,
        LeftOutside4,
        LeftOutside2,
        LeftOutside,
        LeftInside,
        LeftHalfSplitPlus,
        LeftHalfSplit,
        LeftHalfSplitMinus,
        LeftDetached,
        RightDetached,
        RightHalfSplitMinus,
        RightHalfSplit,
        RightHalfSplitPlus,
        RightInside,
        RightOutside,
        RightOutside2,
        RightOutside4,
        RightRedLine
    }
}
