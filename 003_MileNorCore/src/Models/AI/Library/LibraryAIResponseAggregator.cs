/*
 * Combines the responses of the chunked match requests into one match response. Successful chunks
 * add their results, diagnostics and token usage. The merged results are then checked against the
 * original request by ValidateMatch, which gives every query that has no result, including those
 * from failed chunks, an "unavailable" entry. Error or Degraded is set only when every chunk
 * failed.
 */
using System.Collections.Generic;

namespace MileNor.Core.Models.AI.Library
{
    public static class LibraryAIResponseAggregator
    {
        public static LibraryMatchResponse AggregateMatch(LibraryMatchRequest request, IReadOnlyList<LibraryMatchResponse> chunkResponses)
        {
            var result = new LibraryMatchResponse { ResponseVersion = 1 };
            var chunks = chunkResponses ?? new LibraryMatchResponse[0];
            int failed = 0, degraded = 0; string firstError = null, firstReason = null; string mode = null;
            // Cached stays true only if at least one chunk exists and every chunk succeeded with
            // Cached set.
            var cached = chunks.Count > 0;
            for (int i = 0; i < chunks.Count; i++)
            {
                var response = chunks[i];
                if (response == null || !response.IsSuccess)
                {
                    // Chunk numbers in diagnostics start at 1. A null response counts as a failure
                    // that is not degraded.
                    failed++; cached = false; result.Diagnostics.Add("ChunkFailed:" + (i + 1));
                    if (response != null && response.Degraded) { degraded++; firstReason = firstReason ?? response.DegradedReason; }
                    else firstError = firstError ?? (response != null ? response.Error : null);
                    continue;
                }
                if (response.Results != null) result.Results.AddRange(response.Results);
                if (response.Diagnostics != null) result.Diagnostics.AddRange(response.Diagnostics);
                result.Usage.PromptTokens += response.Usage?.PromptTokens ?? 0;
                result.Usage.CompletionTokens += response.Usage?.CompletionTokens ?? 0;
                if (response.ResponseVersion > 0) result.ResponseVersion = response.ResponseVersion;
                result.Model = result.Model ?? response.Model;
                // The last successful chunk sets QuestionSetVersion, while Model keeps the first
                // non-null value.
                result.QuestionSetVersion = response.QuestionSetVersion;
                cached = cached && response.Cached;
                // A later non-null mode replaces an earlier one, but once "shadow" appears it
                // stays.
                if (mode != "shadow") mode = response.Mode ?? mode;
            }
            LibraryAIResponseValidator.ValidateMatch(request, result);
            result.Mode = mode;
            result.Cached = cached;
            if (chunks.Count > 0 && failed == chunks.Count)
            {
                // Degraded is reported only if all failures were degraded. Any mix reports the
                // first error, or UnavailableMessage if none was given.
                if (degraded == chunks.Count) { result.Degraded = true; result.DegradedReason = firstReason; }
                else result.Error = firstError ?? LibraryAIBudget.UnavailableMessage;
            }
            return result;
        }
    }
}
