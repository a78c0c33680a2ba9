/*
 * Color name strings for the palette, visible only within this assembly. They fall into Paint,
 * Brush and Accent shade families, with the spaces kept in the values, as in "Paint Deep Shadow",
 * then a set of plain colors.
 */
namespace MileNor.Core.Structs
{
    internal struct ColorNames
    {
        public const string Paint = "Paint";
        public const string PaintHigh = "Paint High";
        public const string PaintShadow = "Paint Shadow";
        public const string PaintDeepShadow = "Paint Deep Shadow";
        public const string Brush = "Brush";
        public const string BrushHigh = "Brush High";
        public const string BrushLight = "Brush Light";
        public const string BrushMajor = "Brush Major";
        public const string BrushMinor = "Brush Minor";
        public const string AccentPaint = "Accent Paint";
        public const string AccentPaintDark = "Accent Paint Dark";
        public const string AccentPaintLight = "Accent Paint Light";
        public const string AccentPaintLighter = "Accent Paint Lighter";
        public const string AccentBrush = "Accent Brush";
        public const string AccentBrushLight = "Accent Brush Light";
        /// <summary>
        /// These seven plain colors, Red through White, hold the same strings as the matching
        /// PalletColors constants.
        /// </summary>
        public const string Red = "Red";
        public const string Green = "Green";
        public const string Blue = "Blue";
        public const string Yellow = "Yellow";
        public const string Black = "Black";
        public const string Gray = "Gray";
        public const string White = "White";
    }
}
