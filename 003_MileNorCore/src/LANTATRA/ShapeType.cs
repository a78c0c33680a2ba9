/*
 * Holds the values for IPlayer.Shape; Ellipse, being zero, is the default.
 */
namespace MileNor.Core.LANTATRA
{
    public enum ShapeType
    {
        Ellipse = 0,
        Rectangle = 1,
        Text = 2
    }
}
