/*
 * Palette color names as string constants, in families of background, foreground, edit, line, line
 * gradient, primary and secondary shades, plus plain colors and gradient stop offsets. Each
 * identifier turns spaces into underscores and a minus sign into a second underscore, so
 * Background__100 holds "Background -100".
 */
namespace MileNor.Core.Structs
{
    public struct PalletColors
    {
        /// <summary>
        /// Background levels here run 200, 100, 0, -100 and -200, with -300 defined further down.
        /// </summary>
        public const string Background_200 = "Background 200";
        public const string Background_100 = "Background 100";
        public const string Background_0 = "Background 0";
        public const string Background__100 = "Background -100";
        public const string Background__200 = "Background -200";
        /// <summary>
        /// Foreground levels are 100, 50 and 25.
        /// </summary>
        public const string Foreground_100 = "Foreground 100";
        public const string Foreground_50 = "Foreground 50";
        public const string Foreground_25 = "Foreground 25";
        /// <summary>
        /// Edit backgrounds step down 0, -50, -100, -200 and -300, and edit foregrounds reuse the
        /// 100, 50 and 25 levels.
        /// </summary>
        public const string Edit_Background_0 = "Edit Background 0";
        public const string Edit_Background__50 = "Edit Background -50";
        public const string Edit_Background__100 = "Edit Background -100";
        public const string Edit_Background__200 = "Edit Background -200";
        public const string Edit_Background__300 = "Edit Background -300";
        public const string Edit_Foreground_100 = "Edit Foreground 100";
        public const string Edit_Foreground_50 = "Edit Foreground 50";
        public const string Edit_Foreground_25 = "Edit Foreground 25";
        /// <summary>
        /// Line levels 100, 50 and 25, matching the foreground steps.
        /// </summary>
        public const string Line_100 = "Line 100";
        public const string Line_50 = "Line 50";
        public const string Line_25 = "Line 25";
        /// <summary>
        /// Gradient names at 100 and 50; their per-stop variants sit at the end.
        /// </summary>
        public const string Line_Gradient_100 = "Line Gradient 100";
        public const string Line_Gradient_50 = "Line Gradient 50";
        /// <summary>
        /// Primary has backgrounds from 100 down to -200 and foregrounds at 100 and 25; Secondary's
        /// backgrounds begin at 0.
        /// </summary>
        public const string Primary_Background_100 = "Primary Background 100";
        public const string Primary_Background_0 = "Primary Background 0";
        public const string Primary_Background__100 = "Primary Background -100";
        public const string Primary_Background__200 = "Primary Background -200";
        public const string Primary_Foreground_100 = "Primary Foreground 100";
        public const string Primary_Foreground_25 = "Primary Foreground 25";
        public const string Secondary_Background_0 = "Secondary Background 0";
        public const string Secondary_Background__100 = "Secondary Background -100";
        public const string Secondary_Background__200 = "Secondary Background -200";
        public const string Secondary_Foreground_100 = "Secondary Foreground 100";
        public const string Secondary_Foreground_25 = "Secondary Foreground 25";
        /// <summary>
        /// Plain colors whose strings equal those in ColorNames, from Red through White.
        /// </summary>
        public const string Red = "Red";
        public const string Green = "Green";
        public const string Blue = "Blue";
        public const string Yellow = "Yellow";
        public const string Black = "Black";
        public const string Gray = "Gray";
        public const string White = "White";
        /// <summary>
        /// Listed after the plain colors, although it extends the Background family to -300.
        /// </summary>
        public const string Background__300 = "Background -300";
        /// <summary>
        /// Each gradient name plus a space and an offset suffix, for example "Line Gradient 100
        /// Offset10"; stops are 0, 10 and 100 for both gradients.
        /// </summary>
        public const string Line_Gradient_100_Offset0 = "Line Gradient 100 Offset0";
        public const string Line_Gradient_100_Offset10 = "Line Gradient 100 Offset10";
        public const string Line_Gradient_100_Offset100 = "Line Gradient 100 Offset100";
        public const string Line_Gradient_50_Offset0 = "Line Gradient 50 Offset0";
        public const string Line_Gradient_50_Offset10 = "Line Gradient 50 Offset10";
        public const string Line_Gradient_50_Offset100 = "Line Gradient 50 Offset100";
    }
}
