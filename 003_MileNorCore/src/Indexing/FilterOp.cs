/*
 * Names four comparisons: equality, containment, and two inclusive range bounds.
 */
namespace MileNor.Core.Indexing
{
    public enum FilterOp
    {
        Equals,
        Contains,
        LessThanOrEqual,
        GreaterThanOrEqual
    }
}
