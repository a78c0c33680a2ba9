/*
 * Lists player shapes; None is zero, so it is the default.
 */
namespace MileNor.Core.LANTATRA
{
    public enum PlayerShape
    {
        None, Circle, Oval, Square, Rectangle, Triangle, Star
    }

}
