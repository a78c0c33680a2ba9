/*
 * Lists the end markers a drawn route can carry, or none.
 */
namespace MileNor.Integrations.Core.Enums
{
    public enum RouteEnd
    {
        None,
        Arrow,
        Block,
        Circle
    }
}
