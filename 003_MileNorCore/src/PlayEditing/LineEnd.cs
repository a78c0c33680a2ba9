/*
 * Holds line end names as string constants: Default, None and five marker styles. These strings
 * are separate from the RouteEnd and LineEndType enums.
 */
namespace MileNor.Core.PlayEditing
{
    public struct LineEnd
    {
        public const string Default = "Default";
        public const string None = "None";
        public const string Arrow = "Arrow";
        public const string OpenArrow = "OpenArrow";
        public const string StealthArrow = "StealthArrow";
        public const string Diamond = "Diamond";
        public const string Oval = "Oval";
    }
}
