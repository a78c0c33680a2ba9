/*
 * Orders split landmarks across the field from the outside-left number to the outside-right
 * number, with None first and Attached between the hashes.
 */
namespace MileNor.Integrations.Core.Enums
{
    public enum SplitMark
    {
        None,
        OutsideLeftNumber,
        OnLeftNumber,
        InsideLeftNumber,
        LeftHash,
        Attached,
        RightHash,
        InsideRightNumber,
        OnRightNumber,
        OutsideRightNumber
    }
}
