/*
 * String helpers for composite format strings. FormatOne fills only the lowest-numbered
 * placeholder with one argument and renumbers the rest down by one, so the remaining placeholders
 * can be filled by later calls. It first runs ConvertToZeroBasedFormat, which shifts 1-based
 * placeholders to 0-based, leaves 0-based ones unchanged, and throws for any other lowest index.
 * TrimSpaces collapses whitespace.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace MileNor.Core.Extensions
{
    public static class StringExtension
    {
        public static string FormatOne(this string format, object arg)
        {
            if (string.IsNullOrEmpty(format)) return format;

            format = ConvertToZeroBasedFormat(format);

            // The lookarounds skip escaped braces such as {{0}}. The groups capture the index, the
            // optional alignment and the optional format.
            var placeholderPattern = new Regex(@"(?<!{){(\d+)(,[^}]+)?(:[^}]+)?}(?!})");
            var matches = placeholderPattern.Matches(format);

            if (matches.Count == 0)
                return format;

            int minIndex = int.MaxValue;
            Match minMatch = null;
            foreach (Match match in matches)
            {
                int index = int.Parse(match.Groups[1].Value);
                if (index < minIndex)
                {
                    minIndex = index;
                    minMatch = match;
                }
            }

            if (minMatch == null)
                return format;

            string formatSuffix = minMatch.Groups[2].Value + minMatch.Groups[3].Value;
            // The placeholder is rebuilt as index 0 so that string.Format takes arg while keeping
            // its alignment and format. For example, {2,5:N1} becomes {0,5:N1}.
            string singleArgFormat = "{" + 0 + formatSuffix + "}";

            string replacedFormat = string.Format(singleArgFormat, arg);

            string newFormatString = format.Substring(0, minMatch.Index) + replacedFormat + format.Substring(minMatch.Index + minMatch.Length);

            // Trace for "{0} and {1}" with arg "a": the first substitution gives "a and {1}", then
            // this pass renumbers {1} to {0`}`, giving "a and {0}". Any further placeholders with
            // the lowest index are filled with arg as well.
            newFormatString = placeholderPattern.Replace(newFormatString, m =>
            {
                int index = int.Parse(m.Groups[1].Value);
                if (index > minIndex) return "{" + (index - 1) + m.Groups[2].Value + m.Groups[3].Value + "}";
                if (index == minIndex) return string.Format("{0" + m.Groups[2].Value + m.Groups[3].Value + "}", arg);
                return m.Value;
            });

            return newFormatString;
        }

        public static string ConvertToZeroBasedFormat(string formatString)
        {
            var placeholderPattern = new Regex(@"(?<!\{)\{(\d+)(,[^:}]*)?(:[^}]*)?\}(?!\})");
            var matches = placeholderPattern.Matches(formatString);
            if (matches.Count == 0)
                return formatString;

            int minIndex = int.MaxValue;
            foreach (Match match in matches)
            {
                int index = int.Parse(match.Groups[1].Value);
                if (index < minIndex)
                    minIndex = index;
            }

            if (minIndex < 0)
            {
                throw new ArgumentException("Negative indices are not allowed.");
            }

            if (minIndex == 0)
            {
                return formatString;
            }

            // For example, "{2} {3}" throws because its lowest index is 2.
            if (minIndex != 1)
            {
                throw new ArgumentException("Input format indices must start from 1 for conversion.");
            }

            return placeholderPattern.Replace(formatString, match =>
            {
                int index = int.Parse(match.Groups[1].Value);
                string formatSuffix = match.Groups[2].Value;
                string alignmentSuffix = match.Groups[3].Value;
                // Group 2 then group 3 are appended in their original order, so {1,-4:D} becomes
                // {0,-4:D}.
                return "{" + (index - 1) + formatSuffix + alignmentSuffix + "}";
            });
        }

        /// <summary>
        /// Any whitespace run, including tabs and newlines, becomes one space, and the ends are
        /// then trimmed. For example, " a\t\n b " becomes "a b".
        /// </summary>
        public static string TrimSpaces(this string input) => Regex.Replace(input, @"\s+", " ").Trim();
    }
}
