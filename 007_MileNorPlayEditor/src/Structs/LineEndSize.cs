/*
 * String constants for line end sizes: Default plus nine numbered sizes, Size1 through Size9.
 */
namespace MileNor.PlayEditor.Structs
{
    public struct LineEndSize
    {
        public const string Default = "Default";
        /// <summary>
        /// Values are names, not numbers; the digit appears only inside the string.
        /// </summary>
        public const string Size1 = "Size1";
        public const string Size2 = "Size2";
        public const string Size3 = "Size3";
        public const string Size4 = "Size4";
        public const string Size5 = "Size5";
        public const string Size6 = "Size6";
        public const string Size7 = "Size7";
        public const string Size8 = "Size8";
        public const string Size9 = "Size9";
    }
}
