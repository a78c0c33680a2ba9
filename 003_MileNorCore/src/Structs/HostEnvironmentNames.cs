/*
 * Short environment strings: "prod", "test" and "dev".
 */
namespace MileNor.Core.Structs
{
    public struct HostEnvironmentNames
    {
        public const string Production = "prod";
        public const string Test = "test";
        public const string Development = "dev";
    }
}
