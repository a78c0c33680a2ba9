/*
 * Lists shade positions, with None as the default zero value.
 */
namespace MileNor.Core.PlayParser
{
    public enum ShadePosition
    {
        None,
        Left,
        Right,
        Line
    }
}
