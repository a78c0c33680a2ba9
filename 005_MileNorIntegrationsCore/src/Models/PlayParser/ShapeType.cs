/*
 * Shape kinds for parsed elements; Unkown is the zero default.
 */
namespace MileNor.Integrations.Core.Models.PlayParser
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
