/*
 * String constants for line color options; each value matches its field name.
 */
namespace MileNor.PlayEditor.Structs
{
    public struct LineColor
    {
        public const string Default = "Default";
        public const string Match = "Match";
    }
}
