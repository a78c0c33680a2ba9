namespace MileNor.Core.PlayParser
{
    /// <summary>
    /// Internal to the parser; LineWithBlock and LANTATRALineWithBlock are separate kinds.
    /// </summary>
    internal enum ElementType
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
        LANTATRALineWithBlock
    }
}
