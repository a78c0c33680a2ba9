/*
 * Enum with no access modifier, so internal, listing drawing element kinds from canvas and text
 * through shapes to line-end variants; Unkown is zero.
 */
namespace MileNor.Integrations.Core.Models.PlayParser
{
    enum ElementType
    {
        Unkown,
        Canvas,
        Text,
        Rectangle,
        RectanglePath,
        Circle,
        SemiCircle,
        Ellipse,
        Line,
        SingleLine, 
        LineWithBlock,
        LineEndArrow,
        LineEndRound,
        LANTATRALineWithBlock,
    }
}
