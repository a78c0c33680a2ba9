/*
 * Holds string constants for line dash styles; the struct has no instance state, only compile-time
 * values.
 */
namespace MileNor.PlayEditor.Structs
{
    public struct LineDashType
    {
        public const string Default = "Default";
        public const string Solid = "Solid";
        public const string SquareDot = "SquareDot";
        public const string RoundDot = "RoundDot";
        public const string Dash = "Dash";
    }
}
