/*
 * Lists which side of the diagram a team occupies; Top is the default zero.
 */
namespace MileNor.Core.PlayParser
{
    public enum TeamSide
    {
        Top,
        Bottom
    }
}
