/*
 * Double-brace placeholder strings for colors in CSS text. They are static properties, not const,
 * so they cannot be used as case labels.
 */
namespace MileNor.Core.Structs
{
    internal struct CssTokens
    {
        public static string Color => "{{color}}";
        public static string ColorBorder => "{{color-border}}";
        public static string ColorText => "{{color-text}}";
        public static string ColorSelected => "{{color-selected}}";
        public static string ColorHover => "{{color-hover}}";
        public static string ColorFocused => "{{color-focused}}";
        public static string ColorActive => "{{color-active}}";
    }
}
