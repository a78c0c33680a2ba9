/*
 * Helpers behind PlayMatchService's list matching: a public MatchAsync entry that fills in
 * services from the registry, plus steps that copy a row's query inputs into a fresh row, fetch
 * candidates from the library index, pick the best-scoring query variant, copy a finished result
 * onto another row, wait for the index, and log. The status texts are exposed as public constants.
 * ChooseVariant is the only caller of FindCandidates here, and FindCandidates is the only place
 * here that queries the index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MileNor.Core.Interfaces;
using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Models;

namespace MileNor.Playbook.Core.Services
{
    /// <summary>
    /// Runs the match for a whole list: refreshes the library index and then matches every row, copy by
    /// copy, publishing each decision as it lands so the UI fills in row by row.
    /// </summary>
    public static partial class PlayMatchService
    {
        public const string MatchedByAIMessage    = "Matched by AI";
        public const string PartlyMatchedByAIMessage = "Matched by AI. Some plays matched locally.";
        public const string KeptLocalMessage      = "Matched by AI. Some plays kept the local pick where the AI found none.";
        public const string FallbackMessage       = "AI matching unavailable, matched locally";
        public const string NoExtensionMessage    = "Matched locally. AI matching needs the AI Playbook extension.";
        public const string ShadowMessage         = "Matched locally (AI in shadow mode)";
        public const string NoIndexMessage        = "Library index unavailable";
        public const string LocalMessage          = "Matched locally";
        public const string NoPlaysMatchedMessage = "No plays matched";
        public const string MatchFailedMessage    = "Could not finish matching";
        public const string WaitingForIndexMessage = "Waiting for the play index…";

        /// <summary>
        /// Forwards to the overload that takes a services argument, supplying it from
        /// PlayMatchServices.FromRegistry().
        /// </summary>
        public static Task<PlayMatchRunInfo> MatchAsync(
            IList<PlayMatchRow>           rows,
            PlayMatchQueryOptions         options,
            IProgress<string>             progress,
            CancellationToken             ct,
            Action<Action>                applyRows,
            Action<IList<PlayMatchRow>>   onPublished)
            => MatchAsync(rows, options, progress, ct, applyRows, onPublished, PlayMatchServices.FromRegistry());

        /// <summary>
        /// Builds a new row carrying only the query inputs; Fields is copied into a
        /// case-insensitive dictionary (empty when the source has none), so edits to the copy never
        /// reach the source row's dictionary.
        /// </summary>
        private static PlayMatchRow CopyInputs(PlayMatchRow row)
        {
            var copy = new PlayMatchRow
            {
                Id            = row.Id,
                SourceRow     = row.SourceRow,
                QueryText     = row.QueryText,
                Fields        = row.Fields == null
                    ? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    : new Dictionary<string, string>(row.Fields, StringComparer.OrdinalIgnoreCase),
                QueryVariants = row.QueryVariants == null ? null : new List<string>(row.QueryVariants)
            };
            // Runs on the copy, so the new row starts without whatever match state
            // PlayMatchMapping.ClearMatch resets.
            PlayMatchMapping.ClearMatch(copy);
            return copy;
        }

        private static List<PlayMatchCandidate> FindCandidates(IPlayLibraryIndexService index, string text, IDictionary<string, string> fields, PlayMatchQueryOptions options)
        {
            // Asks for four times MaxCandidates hits so that, after CollapseCopies, Take can still
            // fill up to MaxCandidates; with MaxCandidates 5 it requests 20 hits and keeps at most
            // 5.
            var hits = index.MatchName(text, fields, options.MaxCandidates * 4, options.LibraryRootPaths);

            return PlayMatchMapping.CollapseCopies(hits.Select(PlayMatchMapping.ToCandidate))
                .Take(options.MaxCandidates)
                .ToList();
        }

        private static void ChooseVariant(PlayMatchRow lead, IPlayLibraryIndexService index, PlayMatchQueryOptions options)
        {
            // With no variants, QueryText alone is tried.
            var variants = lead.QueryVariants != null && lead.QueryVariants.Count > 0
                ? lead.QueryVariants
                : new List<string> { lead.QueryText };

            string best = null;
            double bestScore = -1;
            List<PlayMatchCandidate> bestCandidates = null;

            foreach (var text in variants)
            {
                // Blank variants are skipped; if every variant is blank, best stays null and the
                // row gets an empty candidate list.
                if (string.IsNullOrWhiteSpace(text)) continue;

                var candidates = FindCandidates(index, text, lead.Fields, options);
                // A variant scores as its best NameScore against its own candidates, or 0 when it
                // found none.
                double score = candidates.Count == 0
                    ? 0
                    : candidates.Max(c => LocalPlayMatcher.NameScore(text, c.Name));

                // Because bestScore starts at -1, the first non-blank variant always wins at
                // first, even at 0. Ties go to the longer text: if "Blue" and "Blue 42" both score
                // 0.8, "Blue 42" is kept.
                if (score > bestScore || (score == bestScore && text.Length > (best?.Length ?? 0)))
                {
                    bestScore      = score;
                    best           = text;
                    bestCandidates = candidates;
                }
            }

            // MatchText is set only when the winner scored above 0 and differs from QueryText;
            // otherwise it is null and the original query stands.
            lead.MatchText  = bestScore > 0 && best != null && !string.Equals(best, lead.QueryText, StringComparison.Ordinal)
                ? best
                : null;

            lead.Candidates = bestCandidates ?? new List<PlayMatchCandidate>();
        }

        private static void CopyResult(PlayMatchRow from, PlayMatchRow to)
        {
            // Fresh lists mean the target never shares list instances with the source; a null
            // source list becomes empty.
            to.Candidates  = new List<PlayMatchCandidate>(from.Candidates ?? new List<PlayMatchCandidate>());
            to.Alternatives = new List<PlayMatchCandidate>(from.Alternatives ?? new List<PlayMatchCandidate>());
            to.ChosenPath  = from.ChosenPath;
            to.Confidence  = from.Confidence;
            to.Decision    = from.Decision;
            to.MatchText   = from.MatchText;
        }

        private static async Task EnsureIndexAsync(IPlayLibraryIndexService index, IProgress<string> progress, CancellationToken ct, IAddInLoggingService log)
        {
            try
            {
                // The waiting message is reported only when the index is not already Ready.
                if (index.State != PlayIndexState.Ready) progress?.Report(WaitingForIndexMessage);
                await index.EnsureBuiltAsync(ct).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation still propagates to the caller.
                throw;
            }
            catch (Exception ex)
            {
                // Any other build failure is logged and swallowed, so matching continues against
                // whatever state the index is in.
                LogError(log, "Play index build failed before matching", ex);
            }
        }

        private static bool IsCoachSentence(string error)
        {
            // Exact ordinal match against two fixed error texts; any other wording returns false.
            return error == "AI search is not enabled for this license." || error == "Update MileNor to use AI search.";
        }

        private static void LogShadow(IAddInLoggingService log, IEnumerable<string> lines)
        {
            // Without a logger or with debug disabled, the lines are never enumerated.
            if (log == null || !log.IsDebugEnabled) return;

            foreach (var line in lines)
                log.AddDebug(line, null);
        }

        private static void LogError(IAddInLoggingService log, string message, Exception ex)
        {
            // A null logger makes this a no-op.
            if (log == null) return;
            log.AddError(message, ex);
        }
    }
}
