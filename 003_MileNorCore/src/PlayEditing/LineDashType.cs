/*
 * Holds dash style names as string constants: Default alongside four explicit styles.
 */
namespace MileNor.Core.PlayEditing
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
