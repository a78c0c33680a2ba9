/*
 * Horizontal alignment Left, Right or Middle; Left is the zero default.
 */
namespace MileNor.Integrations.Core.Models.PlayParser
{
    public enum Alignment
    {
        Left,
        Right,
        Middle
    }
}
