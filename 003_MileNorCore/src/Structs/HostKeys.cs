/*
 * Host key strings, one per service host; each has a matching IHostService property with a Host or
 * APIHost suffix, for example Video and VideoHost, Hudl and HudlAPIHost.
 */
namespace MileNor.Core.Structs
{
    public struct HostKeys
    {
        public const string Application = "Application";
        public const string Hudl = "Hudl";
        public const string Catapult = "Catapult";
        public const string QwikCut = "QwikCut";
        public const string LearnToWin = "LearnToWin";
        public const string Video = "Video";
        public const string GoRout = "GoRout";
        public const string LANTATRA = "LANTATRA";
        public const string AIModel = "AIModel";
        public const string Broker = "Broker";
        public const string Conversion = "Conversion";
    }
}
