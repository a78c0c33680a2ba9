/*
 * Lists parser shape kinds; this is distinct from the Models ShapeType of the same name.
 */
namespace MileNor.Core.PlayParser
{
    public enum ShapeType
    {
        Unkown,
        Text,
        Rectangle,
        Circular,
        Shade,
        Line,
        EndLine
    }
}
