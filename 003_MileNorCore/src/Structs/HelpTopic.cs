/*
 * Help topic names as strings; the one topic value contains a space.
 */
namespace MileNor.Core.Structs
{
    public struct HelpTopic
    {
        public const string PlayLibraries = "Play Libraries";
    }
}
