/*
 * String constants naming line end shapes, from None through arrow variants to Diamond and Oval.
 */
namespace MileNor.PlayEditor.Structs
{
    public struct LineEnd
    {
        public const string Default = "Default";
        /// <summary>
        /// None and Default are separate strings, so the two can be told apart.
        /// </summary>
        public const string None = "None";
        public const string Arrow = "Arrow";
        public const string OpenArrow = "OpenArrow";
        public const string StealthArrow = "StealthArrow";
        public const string Diamond = "Diamond";
        public const string Oval = "Oval";
    }
}
