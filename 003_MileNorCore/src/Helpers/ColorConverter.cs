/*
 * Converts System.Drawing.Color values to and from hex text with two uppercase digits per channel,
 * with the alpha channel, when present, coming first.
 */
using System;
using System.Drawing;

namespace MileNor.Core.Helpers
{
    public static class ColorConverter
    {
        /// <summary>
        /// Color.FromArgb(128, 255, 0, 0) gives "#FF0000", or "#80FF0000" with includeAlpha;
        /// without it the alpha is dropped, so a round trip comes back fully opaque.
        /// </summary>
        public static string ToHtmlHex(Color color, bool includeAlpha = false)
        {
            if (includeAlpha)
            {
                return $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";
            }
            else
            {
                return $"#{color.R:X2}{color.G:X2}{color.B:X2}";
            }
        }

        public static Color FromHtmlHex(string hex)
        {
            // Surrounding whitespace and any leading '#' are removed before the length check, so "
            // #ff0000 " passes as six characters.
            hex = hex.Trim().TrimStart('#');
            if (hex.Length != 6 && hex.Length != 8)
            {
                throw new ArgumentException("Hex color must be 6 or 8 characters long (e.g., '#FF0000' or '#FF0000FF').");
            }

            try
            {
                int offset = 0;
                byte a = 255; // Default alpha to fully opaque

                // If 8 characters, extract alpha value, RGB starts at index 2
                if (hex.Length == 8)
                {
                    // For "80FF0000", alpha is 0x80 = 128, and offset 2 makes red read "FF".
                    a = Convert.ToByte(hex.Substring(0, 2), 16);
                    offset = 2;
                }

                // Convert RGB components
                byte r = Convert.ToByte(hex.Substring(offset, 2), 16);
                byte g = Convert.ToByte(hex.Substring(offset + 2, 2), 16);
                byte b = Convert.ToByte(hex.Substring(offset + 4, 2), 16);

                return Color.FromArgb(a, r, g, b);
            }
            catch (FormatException ex)
            {
                // Non-hex digits such as "GG" make Convert.ToByte throw FormatException;
                // rewrapping it keeps ArgumentException as the single exception type for bad text.
                throw new ArgumentException("Invalid hex color format.", ex);
            }
        }
    }
}
