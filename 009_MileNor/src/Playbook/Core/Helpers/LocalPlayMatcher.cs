using System;
using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Indexing;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Services;

namespace MileNor.Playbook.Core.Helpers
{
    /// <summary>
    /// The local ("classic") play match: scores each library candidate by its name against the
    /// row's text and picks the best one. Its confidence is read against the thresholds of
    /// <see cref="PlayMatchStatus"/>.
    /// </summary>
    public static class LocalPlayMatcher
    {
        /// <summary>
        /// How alike a play name is to the text, 0..1: 1 when both read the same once case,
        /// separators and copy markers (" - copy", " (1)") are set aside; otherwise the share of
        /// words they have in common (2 × common / (words in text + words in name)).
        /// </summary>
        public static double NameScore(string text, string name)
        {
            var a = PlayTokenizer.NormalizeName(text);
            var b = PlayTokenizer.NormalizeName(PlayMatchMapping.CopyBaseName(name));
            if (a.Length == 0 || b.Length == 0) return 0;
            if (PlayTokenizer.Compact(a) == PlayTokenizer.Compact(b)) return 1;

            var wordsA = new HashSet<string>(a.Split(' '));
            var wordsB = new HashSet<string>(b.Split(' '));
            var common = wordsA.Count(wordsB.Contains);
            return 2.0 * common / (wordsA.Count + wordsB.Count);
        }

        /// <summary>
        /// Orders the row's candidates by name score (they are also the row's alternatives, best
        /// first) and takes the best as the row's pick, with its score as confidence and no
        /// decision (so the thresholds decide). When two plays share the
        /// best score the pick is held below "Matched", for the user to review.
        /// </summary>
        public static void Decide(PlayMatchRow row)
        {
            var text = row.TextToMatch;
            var scored = (row.Candidates ?? new List<PlayMatchCandidate>())
                .Where(c => c != null)
                .Select(c => c.WithProbability(NameScore(text, c.Name)))
                .OrderByDescending(c => c.Probability)
                .ToList();

            row.Candidates = scored;
            row.Alternatives = scored;
            row.Decision = null;

            if (scored.Count == 0 || scored[0].Probability == 0)
            {
                row.ChosenPath = null;
                row.Confidence = 0;
                return;
            }

            row.ChosenPath = scored[0].FilePath;
            row.Confidence = scored[0].Probability;
            if (scored.Count > 1 && scored[1].Probability == scored[0].Probability)
                row.Confidence = Math.Min(row.Confidence, PlayMatchStatus.LocalMatchedThreshold - 0.01);
        }
    }
}
