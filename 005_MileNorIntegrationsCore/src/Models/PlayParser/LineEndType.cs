/*
 * Line ending kinds; Unkown is the zero default, kept separate from None.
 */
namespace MileNor.Integrations.Core.Models.PlayParser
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
