/*
 * Lists alignment marks after None, ordered left to right from the outside left numbers.
 */
namespace MileNor.Core.LANTATRA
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
