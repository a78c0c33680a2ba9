/*
 * Tree traversal direction, TopDown as the zero default or BottomUp.
 */
namespace MileNor.Integrations.Core.Models.PlayParser.DataStructure
{
    public enum UpDownTraversalType
    {
        TopDown,
        BottomUp
    }
}
