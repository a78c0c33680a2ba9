/*
 * Lists markers that can end a route; None is the default.
 */
namespace MileNor.Core.LANTATRA
{
    public enum RouteEnd
    {
        None, Arrow, Block, Circle
    }
}
