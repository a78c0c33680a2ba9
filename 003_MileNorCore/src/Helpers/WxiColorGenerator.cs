/*
 * Derives a named palette of hex colors from one base color: the base is parsed and converted to
 * HSL, then for each seed entry its lightness is shifted by the entry's delta and its saturation
 * scaled by the entry's factor, both clamped to 0–1, before converting back to RGB. The three
 * public methods differ only in which seed table they pass. The result maps each seed name to a
 * '#RRGGBB' string, and a white base skips the math and maps every name to white.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MileNor.Core.Helpers
{
    // generate all colors in a wxidoc
    // at this point the colors all look like CCE18C
    public class WxiColorGenerator
    {

        public static Dictionary<string, string> GenerateColors(string colorHex)
        {
            return GenerateColorVariants(colorHex, SeedVariants.Color);
        }

        public static Dictionary<string, string> GenerateBlackColors(string blackHex)
        {
            return GenerateColorVariants(blackHex, SeedVariants.Black);
        }

        public static Dictionary<string, string> GenerateGradientColors(string blackHex)
        {
            return GenerateColorVariants(blackHex, SeedVariants.Gradient);
        }

        // Take base hex (without alpha) and seed variant deltas
        private static Dictionary<string, string> GenerateColorVariants(string baseHex, Dictionary<string, (double LumDelta, double SatFactor)> seedVariants)
        {
            // A leading '#' is optional on input; output strings always carry it.
            if (baseHex.StartsWith("#"))
            {
                baseHex = baseHex.Substring(1);
            }

            // Six hex digits always fit in an int, so TryParse just checks the characters;
            // shorthand three-digit or eight-digit forms with alpha fail the length test.
            if (baseHex.Length != 6 || !int.TryParse(baseHex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _))
            {
                throw new ArgumentException("Base hex must be a valid 6-digit hex color, e.g., 'CCE18C' or '#CCE18C'");
            }

            // Special case: if color is white (FFFFFF), return all variants as white
            if (baseHex.ToUpper() == "FFFFFF")
            {
                // Without this, negative deltas would darken white, e.g. 'Primary Background -100'
                // to lightness 0.957.
                var whiteVariants = new Dictionary<string, string>();
                foreach (var kvp in seedVariants)
                {
                    whiteVariants[kvp.Key] = "#FFFFFF";
                }
                return whiteVariants;
            }

            // Channels sit at fixed positions: RR, GG, BB.
            int r = int.Parse(baseHex.Substring(0, 2), NumberStyles.HexNumber);
            int g = int.Parse(baseHex.Substring(2, 2), NumberStyles.HexNumber);
            int b = int.Parse(baseHex.Substring(4, 2), NumberStyles.HexNumber);

            // For CCE18C, i.e. (204, 225, 140), this gives about H 0.208, S 0.586, L 0.716.
            var (h, sOrig, l) = RgbToHsl(r, g, b);

            var baseVariants = new Dictionary<string, string>();

            foreach (var kvp in seedVariants)
            {
                string variantName = kvp.Key;
                double lumDelta = kvp.Value.LumDelta;
                double satFactor = kvp.Value.SatFactor;

                // With that base, 'Primary Background -100' gives L 0.716 − 0.043 = 0.673, while
                // 'Primary Background 100' gives 1.203, clamped to 1, which is white. A SatFactor
                // of 0 yields a grey at the new lightness.
                double newL = Math.Max(0, Math.Min(1, l + lumDelta));
                double newS = Math.Max(0, Math.Min(1, sOrig * satFactor));

                var (newR, newG, newB) = HslToRgb(h, newS, newL);

                // X2 writes each channel as two uppercase hex digits, zero-padded.
                baseVariants[variantName] = $"#{newR:X2}{newG:X2}{newB:X2}";
            }

            return baseVariants;
        }

        // ---- Color conversions ----

        /// <summary>
        /// Convert RGB (0–255) to HSL (0–1)
        /// </summary>
        private static (double H, double S, double L) RgbToHsl(int r, int g, int b)
        {
            // Channels are scaled to 0–1; lightness is the midpoint of the largest and smallest.
            double r_ = r / 255.0;
            double g_ = g / 255.0;
            double b_ = b / 255.0;

            double max = Math.Max(r_, Math.Max(g_, b_));
            double min = Math.Min(r_, Math.Min(g_, b_));
            double l = (max + min) / 2.0;

            // Near-equal channels are a grey, so hue and saturation are taken as 0.
            if (Math.Abs(max - min) < 0.0001)
                return (0, 0, l);

            double d = max - min;
            // The spread is divided by 2L in the dark half and by 2 − 2L in the light half, which
            // keeps saturation within 0–1.
            double s = l > 0.5 ? d / (2 - max - min) : d / (max + min);

            double h;
            // Hue is counted in sixths of the wheel from whichever channel is largest; adding 6
            // when green is below blue keeps the red sector non-negative.
            if (max == r_)
                h = (g_ - b_) / d + (g_ < b_ ? 6 : 0);
            else if (max == g_)
                h = (b_ - r_) / d + 2;
            else
                h = (r_ - g_) / d + 4;

            // Scales the 0–6 sector value to 0–1.
            h /= 6.0;
            return (h, s, l);
        }

        /// <summary>
        /// Convert HSL (0–1) to RGB (0–255)
        /// </summary>
        private static (int R, int G, int B) HslToRgb(double h, double s, double l)
        {
            double r, g, b;

            // Zero saturation means a grey with every channel equal to L.
            if (Math.Abs(s) < 0.0001)
            {
                r = g = b = l;
            }
            else
            {
                // q and p are the upper and lower channel levels; red, green and blue sample the
                // hue at offsets +1/3, 0 and −1/3.
                double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
                double p = 2 * l - q;
                r = HueToRgb(p, q, h + 1.0 / 3);
                g = HueToRgb(p, q, h);
                b = HueToRgb(p, q, h - 1.0 / 3);
            }

            // Inputs stay within 0–1, so rounding gives 0–255, e.g. a grey at L 0.859 gives 219.
            return ((int)Math.Round(r * 255), (int)Math.Round(g * 255), (int)Math.Round(b * 255));
        }

        private static double HueToRgb(double p, double q, double t)
        {
            // The ±1/3 offsets can leave 0–1, so t is wrapped first; the steps then form a rise
            // from p, a plateau at q, a fall, and a floor at p.
            if (t < 0) t += 1;
            if (t > 1) t -= 1;
            if (t < 1.0 / 6) return p + (q - p) * 6 * t;
            if (t < 1.0 / 2) return q;
            if (t < 2.0 / 3) return p + (q - p) * (2.0 / 3 - t) * 6;
            return p;
        }

        /// <summary>
        /// Each name maps to a lightness delta added to the base lightness and a factor multiplied
        /// with its saturation. Every Black delta is non-negative, e.g. a #000000 base with
        /// 'Background 200' reaches lightness 0.859 and, being grey, gives #DBDBDB.
        /// </summary>
        static class SeedVariants
        {
            // Color seed variants (tuned deltas)
            public static readonly Dictionary<string, (double LumDelta, double SatFactor)> Color = new Dictionary<string, (double LumDelta, double SatFactor)>
            {
                { "Primary Background 100", (+0.487, 1.0) },
                { "Primary Background 0", (0.000, 1.0) },
                { "Primary Background -100", (-0.043, 1.0) },
                { "Primary Background -200", (-0.066, 1.0) },
                { "Primary Foreground 100", (+0.624, 0.0) },
                { "Primary Foreground 25", (+0.279, 0.667) }, // 25/37.5
                { "Secondary Background 0", (0.000, 1.0) },
                { "Secondary Background -100", (-0.043, 1.0) },
                { "Secondary Background -200", (-0.066, 1.0) },
                { "Secondary Foreground 100", (+0.624, 0.0) },
                { "Secondary Foreground 25", (+0.279, 0.667) }, // 25/37.5
            };

            // Black seed variants (tuned deltas)
            public static readonly Dictionary<string, (double LumDelta, double SatFactor)> Black = new Dictionary<string, (double LumDelta, double SatFactor)>
            {
                { "Background 200", (+0.859, 1.0) },
                { "Background 100", (+0.839, 1.0) },
                { "Background 0", (+0.816, 1.0) },
                { "Background -100", (+0.792, 1.0) },
                { "Background -200", (+0.777, 1.0) },
                { "Background -300", (+0.761, 1.0) },

                { "Foreground 100", (+0.000, 1.0) },
                { "Foreground 50", (+0.471, 1.0) },
                { "Foreground 25", (+0.612, 1.0) },

                { "Edit Background 0", (+0.859, 1.0) },
                { "Edit Background -50", (+0.816, 1.0) },
                { "Edit Background -100", (+0.826, 1.0) },
                { "Edit Background -200", (+0.836, 1.0) },
                { "Edit Background -300", (+0.761, 1.0) },

                { "Edit Foreground 100", (+0.000, 1.0) },
                { "Edit Foreground 50", (+0.322, 1.0) },
                { "Edit Foreground 25", (+0.612, 1.0) },
                { "Line 100", (+0.471, 1.0) },
                { "Line 50", (+0.675, 1.0) },
                { "Line 25", (+0.761, 1.0) }
            };

            // Gradient seed variants (tuned deltas)
            public static readonly Dictionary<string, (double LumDelta, double SatFactor)> Gradient = new Dictionary<string, (double LumDelta, double SatFactor)>
            {
                { "Line Gradient 100 Offset0", (+0.412, 1.0) },       // 80/195
                { "Line Gradient 100 Offset10", (+0.761, 1.0) },      // 148/195 approx
                { "Line Gradient 100 Offset100", (+0.761, 1.0) },

                { "Line Gradient 50 Offset0", (+0.659, 1.0) },        // 128/195
                { "Line Gradient 50 Offset10", (+0.761, 1.0) },
                { "Line Gradient 50 Offset100", (+0.761, 1.0) }
            };

        }

    }
}
