/*
 * Holds lowercase string constants for the up and down route directions.
 */
namespace MileNor.Core.PlayEditing
{
    public struct RouteDirections
    {
        public const string Up = "up";
        public const string Down = "down";
    }
}
