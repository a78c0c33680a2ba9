/*
 * Lists parser line end kinds, with the unknown value first so it is the default zero.
 */
namespace MileNor.Core.PlayParser
{
    public enum LineEndType
    {
        Unkown,
        None,
        Arrow,
        Round,
        Block
    }
}
