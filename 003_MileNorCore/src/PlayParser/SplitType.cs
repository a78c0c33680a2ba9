/*
 * Lists split positions from the left red line, through the detached positions, to the right red
 * line. The right half mirrors the left in reverse order, and None is the default zero.
 */
namespace MileNor.Core.PlayParser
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
