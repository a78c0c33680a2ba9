using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace MileNor.Core.Indexing
{
    /// <summary>
    /// Splits search text into matchable tokens: lowercased, accent-stripped,
    /// and with CamelCase/digit splits (KAT117 -> kat, 117, kat117). A word
    /// that is already a single token is indexed once; a split word is
    /// indexed as its parts, plus the joined form when it mixes letters and
    /// digits.
    /// </summary>
    public static class PlayTokenizer
    {
        /// <summary>
        /// Four or more digits after whitespace at the very end, such as " 5646" in "trips right
        /// 5646".
        /// </summary>
        private static readonly Regex TrailingId = new Regex(@"\s+\d{4,}$", RegexOptions.Compiled);

        private static readonly HashSet<string> OrdinalSuffixes = new HashSet<string>(StringComparer.Ordinal)
        {
            "st", "nd", "rd", "th"
        };

        public static List<string> Tokenize(string text)
        {
            List<string> tokens = new List<string>();
            // Null, empty or whitespace-only text gives an empty list.
            if (string.IsNullOrWhiteSpace(text))
            {
                return tokens;
            }
            string stripped = StripDiacritics(text);
            int i = 0;
            while (i < stripped.Length)
            {
                // Any non-alphanumeric character ends a word, so "Trips-Right" gives two words.
                if (!char.IsLetterOrDigit(stripped[i]))
                {
                    i++;
                    continue;
                }
                int start = i;
                while (i < stripped.Length && char.IsLetterOrDigit(stripped[i]))
                {
                    i++;
                }
                AddWord(stripped.Substring(start, i - start), tokens);
            }
            return tokens;
        }

        /// <summary>A lowercased name with separators collapsed to single spaces and a trailing space-separated numeric id of four or more digits removed.</summary>
        public static string NormalizeName(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return string.Empty;
            }
            string stripped = StripDiacritics(text).ToLowerInvariant();
            StringBuilder sb = new StringBuilder(stripped.Length);
            bool pendingSpace = false;
            foreach (char c in stripped)
            {
                if (char.IsLetterOrDigit(c))
                {
                    // Leading separators never yield a leading space, and a run of separators
                    // yields one space.
                    if (pendingSpace && sb.Length > 0)
                    {
                        sb.Append(' ');
                    }
                    pendingSpace = false;
                    sb.Append(c);
                }
                else
                {
                    pendingSpace = true;
                }
            }
            // TrailingId runs after collapsing, so "Trips_Right-5646" becomes "trips right 5646"
            // and then "trips right".
            return TrailingId.Replace(sb.ToString(), string.Empty).Trim();
        }

        /// <summary>Lowercase alphanumeric only: the substring form used for both indexing and query fallback.</summary>
        public static string Compact(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(text.Length);
            string stripped = StripDiacritics(text).ToLowerInvariant();
            foreach (char c in stripped)
            {
                if (char.IsLetterOrDigit(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        private static void AddWord(string word, List<string> tokens)
        {
            List<string> parts = SplitWord(word);
            string whole = word.ToLowerInvariant();
            // A word that does not split is added once, lowercased.
            if (parts.Count <= 1)
            {
                tokens.Add(whole);
                return;
            }
            bool hasLetters = false;
            bool hasDigits = false;
            foreach (char c in word)
            {
                if (char.IsDigit(c))
                {
                    hasDigits = true;
                }
                else
                {
                    hasLetters = true;
                }
            }
            // A pure digit run ("5646296") is already a single token above, so
            // reaching here means CamelCase and/or letter-digit splitting applied.
            foreach (string part in parts)
            {
                tokens.Add(part.ToLowerInvariant());
            }
            // Index the joined form too: a player/person named "KAT117" still
            // matches the query "kat117", and a "John77" matches "john77".
            if (hasLetters && hasDigits)
            {
                tokens.Add(whole);
            }
        }

        private static List<string> SplitWord(string word)
        {
            List<string> parts = new List<string>();
            int start = 0;
            for (int i = 1; i < word.Length; i++)
            {
                char prev = word[i - 1];
                char cur = word[i];
                bool split = false;
                // A boundary between digit and non-digit: "KAT117" splits into "KAT" and "117".
                if (char.IsDigit(prev) != char.IsDigit(cur))
                {
                    // Letter<->digit boundary, except ordinals ("13th", "24TH", "6898070th")
                    // stay whole so exact jersey/jump queries can match them.
                    split = !(char.IsDigit(prev) && IsOrdinalTail(word, i));
                }
                else if (char.IsLetter(prev) && char.IsLetter(cur))
                {
                    // "TripsRight" splits into "Trips" and "Right".
                    if (char.IsLower(prev) && char.IsUpper(cur))
                    {
                        split = true; // lower|Upper
                    }
                    else if (char.IsUpper(prev) && char.IsUpper(cur) && i + 1 < word.Length && char.IsLower(word[i + 1]))
                    {
                        split = true; // ABCDef: split the uppercase run off Def
                    }
                }
                if (split)
                {
                    parts.Add(word.Substring(start, i - start));
                    start = i;
                }
            }
            // The remaining tail is always added, so the list is never empty for a non-empty word.
            parts.Add(word.Substring(start));
            return parts;
        }

        private static bool IsOrdinalTail(string word, int index)
        {
            // index is where the letters start after a digit; only a two-letter suffix counts.
            return word.Length - index == 2 && OrdinalSuffixes.Contains(word.Substring(index).ToLowerInvariant());
        }

        private static string StripDiacritics(string text)
        {
            // Decomposing first moves accents into separate marks, so "é" becomes "e" once the
            // mark is dropped.
            string normalized = text.Normalize(NormalizationForm.FormD);
            StringBuilder sb = new StringBuilder(normalized.Length);
            foreach (char c in normalized)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c);
                }
            }
            // Recomposes what remains so later comparisons see composed characters.
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
