/*
 * Rewrites rotated SVG matrix() transforms whose a to d terms are a power of ten too large. A
 * regex scan sorts each rotated matrix by the magnitude of (a, b). Large similarity matrices
 * become anchors keyed by their e|f origin, and small ones become targets. Targets that share an
 * anchor's origin take the anchor's shape scaled to their own b or c term, and the median of those
 * scales becomes the document scale, which is used to rebuild targets with no anchor. Each
 * target's terms are then checked against the expected ones, and the text is spliced only when
 * every term differs by a power of ten and at least one differs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Repairs SVG transform matrices whose linear terms (a, b, c, d) lost their
    /// decimal separator and were inflated by a power of ten. The expected terms are
    /// taken from a well-formed similarity matrix at the same origin or, failing that,
    /// from the document scale agreed on by the anchored matrices. The translation
    /// terms (e, f) are never changed.
    /// </summary>
    public static class VisioSvgMatrixRepair
    {
        /// <summary>
        /// Matches a signed decimal with an optional fraction and exponent, such as "-12", "3.",
        /// ".5" or "1e-3"; all six capture groups of MatrixRegex use it.
        /// </summary>
        private const string Num = @"[-+]?(?:\d+\.?\d*|\.\d+)(?:[eE][-+]?\d+)?";

        /// <summary>
        /// Shared by TryPowerOfTen and IsSimilarity; at 1e-4 a ratio of 1.00005 counts as equal to
        /// 1.
        /// </summary>
        private const double RelativeTolerance = 1e-4;

        /// <summary>
        /// Matrices with hypot(a, b) above this become anchor candidates, and those at or below it
        /// become targets.
        /// </summary>
        private const double ScaleSplit = 1.0;

        /// <summary>
        /// Terms must be separated by commas, with optional whitespace around them; the named
        /// groups let TryRead and OriginKey pick out each term.
        /// </summary>
        private static readonly Regex MatrixRegex =
            new Regex(
                @"matrix\(\s*(?<a>" + Num + @")\s*,\s*(?<b>" + Num + @")\s*,\s*(?<c>" + Num + @")\s*,\s*(?<d>" + Num + @")\s*,\s*(?<e>" + Num + @")\s*,\s*(?<f>" + Num + @")\s*\)",
                RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Reads the file as UTF-8 and writes it back without a byte order mark, only when at least
        /// one matrix changed; returns the number of matrices rewritten.
        /// </summary>
        public static int RepairFile(string path, Action<string> log = null)
        {
            string original = File.ReadAllText(path, Encoding.UTF8);
            string repaired = Repair(original, out int count, log);
            if (count > 0)
                File.WriteAllText(path, repaired, new UTF8Encoding(false));
            return count;
        }

        /// <summary>
        /// Returns the SVG with every repairable rotated matrix rewritten with its
        /// corrected linear terms. Matrices that need no repair or cannot be
        /// repaired pass through unchanged.
        /// </summary>
        public static string Repair(string svg, out int repairCount, Action<string> log = null)
        {
            // A no-op logger lets the rest of the method call log without null checks.
            log = log ?? (_ => { });
            repairCount = 0;
            if (string.IsNullOrEmpty(svg))
                return svg;

            var anchored = new Dictionary<string, Mat>(StringComparer.Ordinal);
            var targets = new List<Target>();
            foreach (Match m in MatrixRegex.Matches(svg))
            {
                if (!TryRead(m, out Mat mat)) continue;
                // With both b and c zero there is no rotation or skew, so nothing is checked.
                if (mat.B == 0 && mat.C == 0) continue;

                // Example: a = 0.8, b = 0.6 gives exactly 1.0, which is not above the split, so
                // the matrix is a target. A non-similarity matrix above the split is dropped.
                if (Hypot(mat.A, mat.B) > ScaleSplit)
                {
                    // A later similarity matrix at the same origin replaces an earlier one.
                    if (IsSimilarity(mat)) anchored[OriginKey(m)] = mat;
                }
                else
                {
                    targets.Add(new Target { Match = m, Value = mat });
                }
            }

            if (targets.Count == 0)
                return svg;

            // Targets sharing their origin with an anchored similarity matrix take the
            // anchor's shape; their scales give the document scale.
            var scalesByShape = new Dictionary<int, Mat>();
            var scales = new List<double>();
            foreach (Target target in targets)
            {
                Target current = target;
                if (!anchored.TryGetValue(OriginKey(current.Match), out Mat anchor)) continue;

                // Example: anchor (8, 6, -6, 8) and target b = 0.06 give factor 0.01, so the
                // rescaled matrix is (0.08, 0.06, -0.06, 0.08), with scale 0.1.
                double factor;
                if (anchor.B > 0)
                    factor = current.Value.B / anchor.B;
                else if (anchor.C > 0)
                    factor = current.Value.C / anchor.C;
                else
                {
                    log("SVG repair SKIP: anchor has no positive rotation term -> " + current.Match.Value);
                    continue;
                }

                var rescaled = new Mat
                {
                    A = anchor.A * factor, B = anchor.B * factor,
                    C = anchor.C * factor, D = anchor.D * factor,
                };
                // The match index is unique for each match, so later passes use it to tell which
                // targets already have expected terms.
                scalesByShape[current.Match.Index] = rescaled;
                scales.Add(Hypot(rescaled.A, rescaled.B));
            }

            // The median limits the effect of an outlier: the scales 0.1, 0.1 and 0.3 give 0.1,
            // and two values give their mean.
            double? emuScale = Median(scales);
            if (emuScale.HasValue)
                log(string.Format(CultureInfo.InvariantCulture,
                    "SVG repair: document EMU->page scale = {0} (from {1} anchored target(s))",
                    emuScale.Value.ToString("G9", CultureInfo.InvariantCulture), scales.Count));

            // Targets without an anchor are rebuilt from the document scale.
            foreach (Target target in targets)
            {
                // Anchored targets already have expected terms.
                if (scalesByShape.ContainsKey(target.Match.Index)) continue;

                Mat value = target.Value;
                if (!emuScale.HasValue)
                {
                    log("SVG repair SKIP: no anchored target in document -> " + target.Match.Value);
                    continue;
                }

                // The positive rotation term, b and then c, is kept as correct and used as one leg
                // of the document scale.
                double scale = value.B > 0 ? value.B : value.C > 0 ? value.C : 0;
                if (scale <= 0)
                {
                    log("SVG repair SKIP: no positive rotation term -> " + target.Match.Value);
                    continue;
                }
                // A term above the document scale would make the square root below negative.
                if (scale > emuScale.Value)
                {
                    log("SVG repair SKIP: rotation term " + scale.ToString("G6", CultureInfo.InvariantCulture) +
                        " exceeds document scale " + emuScale.Value.ToString("G6", CultureInfo.InvariantCulture) +
                        " -> " + target.Match.Value);
                    continue;
                }

                // Example: document scale 0.1 and b = 0.06 give a = d = sqrt(0.01 - 0.0036) =
                // 0.08; each rebuilt term takes its sign from the target's own term.
                double height = Math.Sqrt(emuScale.Value * emuScale.Value - scale * scale);
                scalesByShape[target.Match.Index] = new Mat
                {
                    A = CopySign(height, value.A), B = CopySign(scale, value.B),
                    C = CopySign(scale, value.C), D = CopySign(height, value.D),
                };
                log("SVG repair: anchorless target at " + OriginKey(target.Match)
                    + " reconstructed from document scale");
            }

            var edits = new List<Edit>();
            foreach (Target target in targets)
            {
                // Targets skipped in the earlier passes have no expected terms and stay as
                // written.
                if (!scalesByShape.TryGetValue(target.Match.Index, out Mat scale)) continue;
                Target current = target;

                double[] got = { current.Value.A, current.Value.B, current.Value.C, current.Value.D };
                double[] expect = { scale.A, scale.B, scale.C, scale.D };
                string[] labels = { "a", "b", "c", "d" };
                bool abort = false;
                int repairs = 0;
                for (int i = 0; i < 4; i++)
                {
                    // A single term that is not a power-of-ten multiple leaves the whole matrix
                    // unchanged.
                    if (!TryPowerOfTen(got[i], expect[i], out double factor))
                    {
                        log("SVG repair ABORT: term " + labels[i] + " ratio " +
                            (got[i] / expect[i]).ToString("G6", CultureInfo.InvariantCulture) +
                            " is not a power of ten -> " + current.Match.Value);
                        abort = true;
                        break;
                    }
                    if (factor == 1) continue;
                    // A factor above 10 is still applied, but it gets a distinct log label.
                    string label = factor > 10 ? "UNEXPECTED FACTOR" : "repaired";
                        log("SVG repair (" + label + ", " + factor.ToString(CultureInfo.InvariantCulture) +
                            "x) term " + labels[i] + ": " + got[i].ToString("G9", CultureInfo.InvariantCulture) +
                            " -> " + expect[i].ToString("G9", CultureInfo.InvariantCulture));
                    repairs++;
                }

                // A matrix whose four terms all match within tolerance is left as written.
                if (abort || repairs == 0) continue;

                // Emit the corrected linear terms, with e and f untouched.
                string replacement =
                    "matrix(" + FormatNumber(scale.A) + ", " + FormatNumber(scale.B) + ", " +
                    FormatNumber(scale.C) + ", " + FormatNumber(scale.D) + ", " +
                    current.Match.Groups["e"].Value + ", " + current.Match.Groups["f"].Value + ")";
                // The e and f groups are copied as matched text, so their original formatting
                // stays byte for byte.
                edits.Add(new Edit { Start = current.Match.Index, Length = current.Match.Length, Text = replacement });
            }

            if (edits.Count == 0)
                return svg;

            // Edits come in ascending match order because targets were collected in scan order,
            // and regex matches never overlap.
            var sb = new StringBuilder(svg);
            for (int i = edits.Count - 1; i >= 0; i--) // right to left keeps the offsets valid
            {
                sb.Remove(edits[i].Start, edits[i].Length);
                sb.Insert(edits[i].Start, edits[i].Text);
            }
            repairCount = edits.Count;
            return sb.ToString();
        }

        /// <summary>
        /// True when got == expect * 10^exponent for some integer exponent (within
        /// tolerance), the factor reported in <paramref name="factor"/>.
        /// </summary>
        private static bool TryPowerOfTen(double got, double expect, out double factor)
        {
            factor = 1;
            if (expect == 0) return got == 0; // both zero are a consistent representation
            double ratio = got / expect;
            // A ratio near 1 means the term is already correct, and factor stays 1.
            if (Math.Abs(ratio - 1) < RelativeTolerance) return true;

            // Example: got 60 and expect 0.06 give ratio 1000, log10 3 and nearest 1000, so factor
            // is 1000. Because nearest is rounded to a whole number, a ratio of 0.1 gives nearest
            // 0 and fails the second test.
            double log10 = Math.Log10(Math.Abs(ratio));
            double nearest = Math.Round(Math.Pow(10, Math.Round(log10)));
            if (Math.Abs(log10 - Math.Round(log10)) < RelativeTolerance &&
                Math.Abs(Math.Abs(ratio) - nearest) < RelativeTolerance * Math.Abs(ratio))
            {
                factor = nearest;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null for an empty list, which tells the anchorless pass that there is no
        /// document scale.
        /// </summary>
        private static double? Median(List<double> values)
        {
            if (values.Count == 0) return null;
            List<double> sorted = values.OrderBy(v => v).ToList();
            int mid = sorted.Count / 2;
            return sorted.Count % 2 == 1 ? sorted[mid] : (sorted[mid - 1] + sorted[mid]) / 2.0;
        }

        /// <summary>
        /// Origins are compared as raw e and f text, so "10" and "10.0" are different origins.
        /// </summary>
        private static string OriginKey(Match m)
        {
            return m.Groups["e"].Value + "|" + m.Groups["f"].Value;
        }

        /// <summary>
        /// Accepts a rotation with uniform scale: c close to -b and |a| close to |d|, each within
        /// the relative tolerance of the larger magnitude.
        /// </summary>
        private static bool IsSimilarity(Mat v)
        {
            return Math.Abs(v.B + v.C) <= RelativeTolerance * Math.Max(Math.Abs(v.B), Math.Abs(v.C))
                && Math.Abs(Math.Abs(v.A) - Math.Abs(v.D)) <= RelativeTolerance * Math.Max(Math.Abs(v.A), Math.Abs(v.D));
        }

        /// <summary>
        /// Returns the magnitude with the sign of the second argument; a zero or positive sign
        /// gives a positive result.
        /// </summary>
        private static double CopySign(double magnitude, double sign)
        {
            return sign < 0 ? -Math.Abs(magnitude) : Math.Abs(magnitude);
        }

        private static double Hypot(double x, double y)
        {
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// Fails if any of a to d does not parse; e and f are never parsed.
        /// </summary>
        private static bool TryRead(Match m, out Mat v)
        {
            v = default(Mat);
            if (!TryParse(m.Groups["a"].Value, out double a)) return false;
            if (!TryParse(m.Groups["b"].Value, out double b)) return false;
            if (!TryParse(m.Groups["c"].Value, out double c)) return false;
            if (!TryParse(m.Groups["d"].Value, out double d)) return false;
            v = new Mat { A = a, B = b, C = c, D = d };
            return true;
        }

        private static bool TryParse(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Trailing zeros are dropped and at most 15 fractional digits are kept; a tiny negative
        /// value that rounds to "-0" becomes "0".
        /// </summary>
        private static string FormatNumber(double value)
        {
            // Fixed-point form, invariant culture, never exponent notation.
            string text = value.ToString("0.###############", CultureInfo.InvariantCulture);
            return text == "-0" ? "0" : text;
        }

        private struct Edit
        {
            public int Start;
            public int Length;
            public string Text;
        }

        /// <summary>
        /// Holds only the linear terms; the translation stays as text in the Match.
        /// </summary>
        private struct Mat
        {
            public double A, B, C, D;
        }

        private struct Target
        {
            public Match Match;
            public Mat Value;
        }
    }
}
