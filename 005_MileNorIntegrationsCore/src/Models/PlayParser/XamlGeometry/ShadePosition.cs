/*
 * Shade placement None, Left, Right or Line; None is zero.
 */
namespace MileNor.Integrations.Core.Models.PlayParser.XamlGeometry
{
    public enum ShadePosition
    {
        None,
        Left,
        Right,
        Line
    }
}
