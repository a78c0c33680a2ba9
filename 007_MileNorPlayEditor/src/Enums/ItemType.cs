/*
 * Lists the kinds of items: shapes, five shade positions, lines and drawings.
 */
namespace MileNor.PlayEditor.Enums
{
    public enum ItemType
    {
        Shape,
        ShadeLeft,
        ShadeRight,
        ShadeTop,
        ShadeBottom,
        ShadeCenter,
        Line,
        Drawing
    }
}
