/*
 * Form name strings for the waiting service, each value equal to its constant's name.
 */
namespace MileNor.Core.Structs
{
    public struct WaitingServiceFormNames
    {
        public const string Integration = "Integration";
        public const string PlayEditor = "PlayEditor";
        public const string PlayData = "PlayData";
    }
}
