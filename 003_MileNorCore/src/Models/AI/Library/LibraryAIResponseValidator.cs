/*
 * Checks AI responses against the request that produced them and edits the response in place.
 * Search rankings keep only file ids that were sent, once each. Match results are rebuilt in the
 * request's query order, and choices outside each query's candidate list are removed. Each method
 * returns the rejected entries as "AiRejected…" strings and leaves a non-null Diagnostics list on
 * the response.
 */
using System.Linq;
using System.Collections.Generic;

namespace MileNor.Core.Models.AI.Library
{
    /// <summary>
    /// Enforce the response boundary before any service can publish results. Unknown ids,
    /// duplicates, null entries and candidate leaks are removed and reported as diagnostics;
    /// they are never trusted or repaired from the model.
    /// </summary>
    public static class LibraryAIResponseValidator
    {
        public static System.Collections.Generic.IReadOnlyList<string> ValidateSearch(
            LibrarySearchRequest request, LibrarySearchResponse response)
        {
            var rejected = new List<string>();
            if (response == null) return rejected;
            var ids = new HashSet<string>(
                (request?.Files ?? new List<LibraryFile>()).Where(f => f?.Id != null).Select(f => f.Id),
                System.StringComparer.Ordinal);
            var seen = new HashSet<string>(System.StringComparer.Ordinal);
            var ranking = new List<LibraryRank>();
            foreach (var row in response.Ranking ?? new List<LibraryRank>())
            {
                // Rows with a null id are dropped without a diagnostic. Only ids the request never
                // sent are reported.
                if (row?.Id == null) continue;
                if (!ids.Contains(row.Id)) { rejected.Add("AiRejectedRank:" + row.Id); continue; }
                // For duplicate ids the first row is kept and later ones are dropped silently.
                if (seen.Add(row.Id)) ranking.Add(row);
            }
            response.Ranking = ranking;
            // Null filters, and null values inside each remaining filter, are removed.
            response.Filters = (response.Filters ?? new List<LibraryFilter>()).Where(f => f != null).ToList();
            foreach (var filter in response.Filters)
                filter.Values = (filter.Values ?? new List<LibraryFilterValue>()).Where(v => v != null).ToList();
            response.Diagnostics = response.Diagnostics ?? new System.Collections.Generic.List<string>();
            return rejected;
        }

        public static IReadOnlyList<string> ValidateMatch(
            LibraryMatchRequest request, LibraryMatchResponse response)
        {
            var rejected = new List<string>();
            if (response == null) return rejected;
            var results = new Dictionary<string, LibraryMatchResult>(System.StringComparer.Ordinal);
            foreach (var row in response.Results ?? new List<LibraryMatchResult>())
                if (row != null && row.Id != null && !results.ContainsKey(row.Id)) results[row.Id] = row;
            var final = new List<LibraryMatchResult>();
            var seen = new HashSet<string>(System.StringComparer.Ordinal);
            foreach (var query in request?.Queries ?? new List<LibraryMatchQuery>())
            {
                // Output has one entry per distinct non-null query id, in request order.
                if (query == null || query.Id == null || !seen.Add(query.Id)) continue;
                // A query with no result gets a placeholder with Status "unavailable" and Decision
                // "none".
                if (!results.TryGetValue(query.Id, out var result)) { final.Add(Unavailable(query.Id)); continue; }
                var candidates = new HashSet<string>(query.CandidateIds ?? new List<string>(), System.StringComparer.Ordinal);
                // An out-of-candidate choice is cleared and its Decision set to "none" rather than
                // discarded. The row itself still appears.
                if (result.FileId != null && !candidates.Contains(result.FileId))
                {
                    rejected.Add("AiRejectedChoice:" + query.Id + ":" + result.FileId);
                    result.FileId = null; result.Decision = "none";
                }
                var top = new List<LibraryMatchCandidate>();
                foreach (var shortlisted in result.Top ?? new List<LibraryMatchCandidate>())
                {
                    if (shortlisted?.FileId == null) continue;
                    // Shortlist entries with a null FileId are dropped silently. Entries outside
                    // the candidates are dropped and reported.
                    if (candidates.Contains(shortlisted.FileId)) top.Add(shortlisted);
                    else rejected.Add("AiRejectedChoice:" + query.Id + ":" + shortlisted.FileId);
                }
                result.Top = top; final.Add(result);
            }
            response.Results = final;
            response.Diagnostics = response.Diagnostics ?? new System.Collections.Generic.List<string>();
            return rejected;
        }

        public static LibraryMatchResult Unavailable(string queryId) => new LibraryMatchResult
        {
            Id = queryId, Status = "unavailable", Decision = "none"
        };
    }
}
