/*
 * Holds lowercase string constants for the route start points: center, top and bottom.
 */
namespace MileNor.Core.PlayEditing
{
    public struct RouteStarts
    {
        public const string Center = "center";
        public const string Top = "top";
        public const string Bottom = "bottom";
    }
}
