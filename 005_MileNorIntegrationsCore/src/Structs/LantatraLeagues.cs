/*
 * Lowercase league codes; College holds the string "ncaa", not its own name.
 */
namespace MileNor.Integrations.Core.Structs
{
    public struct LantatraLeagues
    {
        public const string NFL = "nfl";

        public const string CFL = "cfl";

        public const string College = "ncaa";
    }
}
