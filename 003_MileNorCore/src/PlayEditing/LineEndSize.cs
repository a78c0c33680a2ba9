namespace MileNor.Core.PlayEditing
{
    /// <summary>
    /// Holds line end sizes as string constants, Default plus Size1 through Size9. A size is stored
    /// as its name text, so comparisons work on strings such as "Size3".
    /// </summary>
    public struct LineEndSize
    {
        public const string Default = "Default";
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
