/*
 * Column set type names as string constants, each value equal to its constant's name.
 */
namespace MileNor.Core.Structs
{
    public struct ColumnSetTypes
    {
        public const string Accel = "Accel";
        public const string Catapult = "Catapult";
        public const string Hudl = "Hudl";
        public const string QwikCut = "QwikCut";
        public const string HudlIq = "HudlIq";
    }
}
