using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using MileNor.Core.Indexing;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.AI.Library;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Interfaces;

namespace MileNor.Playbook.Services
{
    /// <summary>
    /// Impure composition steps between the pure parse/compile/rerank logic and search-bar event handlers.
    /// </summary>
    internal static class PlaySearchComposer
    {
        /// <summary>
        /// A proposed filter value is kept only if its probability is at least 0.25 and at least
        /// half of the column's best value. Example: with a top value of 0.8, 0.35 is dropped
        /// (below 0.4) and 0.45 is kept.
        /// </summary>
        public const double ValueFloor = 0.25;
        public const double ValueShareOfTop = 0.5;
        /// <summary>
        /// Ranked candidates under this relevance are ignored and left to the lexical fallback.
        /// </summary>
        public const double MinRelevance = 0.15;
        public const double NoMatchBelow = 0.35;
        public const int MaxResults = 100;
        public const int WideSearchTop = 200;
        public const int ExplainResults = 10;
        public const int ExplainFieldsPerResult = 4;

        private const string ExplainSystemPrompt =
            "You help a football coach understand search results from their own play library. " +
            "Answer in one short paragraph of plain text, no lists.";

        /// <summary>
        /// Display labels for column identifiers: exactly the names the user typed in Settings
        /// (TemplateItemName → Name), plus each item's canonical display name so indexed keys such as
        /// SITUATION_FOOTBALL_DOWN still resolve when a set's TemplateItemName is a friendlier
        /// "Down & Distance".
        /// </summary>
        public static Dictionary<string, string> BuildColumnLabels(IEnumerable<JALRITECColumnSet> columnSets)
        {
            // Keys compare case-insensitively. The first set that names a key wins, and later sets
            // never overwrite it.
            var labels = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (columnSets == null) return labels;

            foreach (var set in columnSets)
            {
                if (set?.Columns == null) continue;
                foreach (var column in set.Columns)
                {
                    var key = column?.TemplateItemName;
                    if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(column.Name)) continue;

                    if (!labels.ContainsKey(key)) labels[key] = column.Name.Trim();

                    // The canonical display name is also registered, so a key indexed by its
                    // canonical form still finds the user's custom label.
                    var canonical = PlayDataFieldNormalizer.GetDisplayName(key);
                    if (!string.IsNullOrEmpty(canonical) && !labels.ContainsKey(canonical))
                        labels[canonical] = column.Name.Trim();
                }
            }

            return labels;
        }

        /// <summary>Best human label for an indexed field key: custom set name → canonical display name → key.</summary>
        public static string LabelFor(string key, IReadOnlyDictionary<string, string> labels)
        {
            if (string.IsNullOrWhiteSpace(key)) return string.Empty;
            if (labels != null && labels.TryGetValue(key, out var custom) && !string.IsNullOrWhiteSpace(custom))
                return custom;

            // Lookup order is the custom label for the key, then the custom label for its
            // canonical name, then the canonical name made readable. Example: a
            // "SITUATION_FOOTBALL_DOWN" key with no labels becomes "SITUATION FOOTBALL DOWN".
            var canonical = PlayDataFieldNormalizer.GetDisplayName(key) ?? key;
            if (labels != null && labels.TryGetValue(canonical, out custom) && !string.IsNullOrWhiteSpace(custom))
                return custom;

            var readable = canonical.Replace('_', ' ').Trim();
            // Underscores become spaces and only the first letter is upper-cased; a key that trims
            // to nothing is returned unchanged.
            return readable.Length == 0 ? key : char.ToUpper(readable[0], CultureInfo.CurrentCulture) + readable.Substring(1);
        }

        /// <summary>
        /// The wire request built from lexical candidates plus the closed column set. Candidate ids are
        /// synthetic (f1, f2…) and map back to real paths in <paramref name="candidateIds"/>; the wire
        /// format never carries file paths.
        /// </summary>
        public static LibrarySearchRequest BuildSearchRequest(string query,
            IReadOnlyList<PlaySearchHit> hits, IPlayLibraryIndexService index,
            IReadOnlyDictionary<string, string> labels,
            Dictionary<string, string> candidateIds)
        {
            var request = new LibrarySearchRequest { Query = query };

            var fileNumber = 0;
            foreach (var hit in hits ?? new List<PlaySearchHit>())
            {
                // At most 40 files are sent. Ids advance even for skipped hits, so gaps like f1,
                // f3 are possible but each id still maps to one path.
                if (request.Files.Count >= 40) break;
                if (string.IsNullOrEmpty(hit?.FilePath)) continue;

                var id = "f" + (++fileNumber).ToString(CultureInfo.InvariantCulture);
                var wire = index.ToLibraryFile(hit.FilePath, id);
                // A hit the index cannot convert is neither sent nor recorded in candidateIds, so
                // a rank for that id cannot resolve.
                if (wire == null) continue;

                request.Files.Add(wire);
                candidateIds[id] = hit.FilePath;
            }

            // The column cap is 40. Number columns are sent with no options, and text columns with
            // at most 254 values; the budget trim runs last and may shrink the request further.
            foreach (var vocabulary in LibraryWireFields.SearchableColumns(index.GetVocabulary(254)))
            {
                if (request.Columns.Count >= 40) break;
                if (vocabulary == null || string.IsNullOrWhiteSpace(vocabulary.Key)) continue;

                var number = string.Equals(vocabulary.Type, "number", StringComparison.OrdinalIgnoreCase);
                request.Columns.Add(new LibraryColumn
                {
                    Key = vocabulary.Key,
                    Label = LabelForColumn(vocabulary, labels),
                    Type = number ? "number" : "text",
                    Options = number
                        ? new List<string>()
                        : (vocabulary.Values ?? new List<string>()).Take(254).ToList()
                });
            }

            return LibraryAIBudget.TrimToBudget(request);
        }

        private static string LabelForColumn(ColumnVocabulary vocabulary, IReadOnlyDictionary<string, string> labels)
        {
            if (labels != null && labels.TryGetValue(vocabulary.Key, out var custom) && !string.IsNullOrWhiteSpace(custom))
                return custom;
            return LabelFor(string.IsNullOrWhiteSpace(vocabulary.DisplayName) ? vocabulary.Key : vocabulary.DisplayName, labels);
        }

        /// <summary>
        /// Turns a domain response into the strict filter. The server is hostile: a column or value was
        /// only kept if <paramref name="sentColumns"/> contains the column AND the value is among what
        /// that column was sent (LibrarySearchResponse already enforces the value half). Nothing is ever
        /// applied that the server was not sent — degrading silently is the contract.
        /// </summary>
        public static PlayDataFilter FiltersFromResponse(IEnumerable<LibraryFilter> filters,
            ICollection<string> sentColumns, IReadOnlyDictionary<string, string> labels,
            List<string> rejectedColumns)
        {
            var filter = new PlayDataFilter();
            if (filters == null) return filter;

            foreach (var proposed in filters)
            {
                // Clauses without a column or values are dropped silently. Unknown columns are
                // reported through rejectedColumns, which may be null.
                if (proposed == null || string.IsNullOrWhiteSpace(proposed.Column) || proposed.Values == null || proposed.Values.Count == 0) continue;

                if (sentColumns == null || !sentColumns.Contains(proposed.Column))
                {
                    rejectedColumns?.Add(proposed.Column);
                    continue;
                }

                // The top probability is taken over all non-null values, including blank ones, so
                // a blank high-probability value can still raise the cut-off for the others.
                var top = proposed.Values.Where(v => v != null).Select(v => v.Probability).DefaultIfEmpty(0).Max();
                var values = proposed.Values
                    .Where(v => v != null && !string.IsNullOrWhiteSpace(v.Value))
                    .Where(v => v.Probability >= ValueFloor && v.Probability >= ValueShareOfTop * top)
                    .Select(v => v.Value.Trim()).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

                // Values are trimmed and de-duplicated case-insensitively before the clause is
                // built.
                if (values.Count == 0) continue; // value floor emptied the clause; never filter on nothing

                filter.Clauses.Add(new PlayDataFilterClause
                {
                    Field = proposed.Column,
                    Op = ToFilterOp(proposed.Op),
                    Values = values,
                    Confidence = proposed.Confidence,
                    DisplayName = LabelFor(proposed.Column, labels)
                });
            }

            return filter;
        }

        private static FilterOp ToFilterOp(string op)
        {
            if (string.Equals(op, "gte", StringComparison.OrdinalIgnoreCase)) return FilterOp.GreaterThanOrEqual;
            if (string.Equals(op, "lte", StringComparison.OrdinalIgnoreCase)) return FilterOp.LessThanOrEqual;
            // Any op other than "gte" or "lte", including null, is treated as equality.
            return FilterOp.Equals;
        }

        /// <summary>
        /// Exact-file matches first (always, regardless of ranking), then re-ranked lexical candidates
        /// that clear the floor, then lexical fallback so a degraded list is never emptier than plain
        /// search would have been. When <paramref name="passing"/> is non-null, the lexical and wide
        /// fallbacks are limited to it. Sets <paramref name="pinned"/> to the number of leading
        /// exact-file matches so the caller can mark them.
        /// </summary>
        public static List<string> OrderResults(IReadOnlyList<PlaySearchHit> localHits,
            IReadOnlyList<LibraryRank> ranked, IReadOnlyDictionary<string, string> candidateIds,
            HashSet<string> passing, Func<IReadOnlyList<PlaySearchHit>> wideSearch, out int pinned)
        {
            var ordered = new List<string>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Every insertion goes through Add, which enforces the MaxResults cap of 100 and a
            // case-insensitive path de-duplication.
            bool Add(string path)
            {
                if (ordered.Count >= MaxResults || string.IsNullOrEmpty(path) || !seen.Add(path)) return false;
                ordered.Add(path);
                return true;
            }
            bool Passes(string path) => passing == null || passing.Contains(path);

            localHits = localHits ?? new List<PlaySearchHit>();
            // Exact-name matches are added before the passing filter is checked, so they appear
            // even if the filter would exclude them. pinned counts only these.
            foreach (var hit in localHits.Where(h => h != null && h.ExactName)) Add(hit.FilePath);
            pinned = ordered.Count;

            if (ranked != null)
            {
                foreach (var rank in ranked.Where(r => r != null).OrderByDescending(r => r.Relevance))
                {
                    if (rank.Relevance < MinRelevance) continue;
                    // Only ids this request issued resolve to paths; unknown ids from the response
                    // are skipped. Ranked paths are not checked against passing.
                    if (!(rank.Id != null && candidateIds != null && candidateIds.TryGetValue(rank.Id, out var path))) continue;
                    Add(path);
                }
            }

            foreach (var hit in localHits.Where(h => h != null))
                if (Passes(hit.FilePath)) Add(hit.FilePath);

            // Wide fallback only for filtered searches that have not filled the list; scores order it and
            // the filter still applies.
            if (passing != null && ordered.Count < MaxResults)
            {
                var scores = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
                foreach (var hit in wideSearch?.Invoke() ?? new List<PlaySearchHit>())
                    if (hit != null && hit.FilePath != null && !scores.ContainsKey(hit.FilePath)) scores[hit.FilePath] = hit.Score;

                // Passing paths the wide search scored come first, highest score first, followed
                // by unscored paths ordered by file name.
                var extras = passing.Where(p => !seen.Contains(p))
                    .OrderBy(p => scores.ContainsKey(p) ? 0 : 1)
                    .ThenByDescending(p => scores.TryGetValue(p, out var s) ? s : 0)
                    .ThenBy(NameOf, StringComparer.CurrentCultureIgnoreCase);
                foreach (var path in extras)
                {
                    if (ordered.Count >= MaxResults) break;
                    Add(path);
                }
            }

            return ordered;
        }

        private static string NameOf(string path)
        {
            // Malformed paths fall back to the raw string instead of throwing.
            try { return Path.GetFileNameWithoutExtension(path) ?? path; }
            catch (ArgumentException) { return path; }
        }

        /// <summary>Display text for a chip: "Formation 11: Spread  ×"</summary>
        public static string ChipText(PlayDataFilterClause clause)
        {
            // Only >= and <= are shown; equality shows the values alone. Example: "Down: 3 or 4
            // ×".
            var op = clause.Op == FilterOp.GreaterThanOrEqual ? ">= " : clause.Op == FilterOp.LessThanOrEqual ? "<= " : string.Empty;
            var name = string.IsNullOrWhiteSpace(clause.DisplayName) ? clause.Field : clause.DisplayName;
            return name + ": " + op + string.Join(" or ", clause.Values) + "  ×";
        }

        /// <summary>
        /// The secondary explanation call: only file names, folders and a few header fields of the top
        /// results are sent.
        /// </summary>
        public static AIChatRequest BuildExplainRequest(string query, IEnumerable<string> paths,
            IPlayLibraryIndexService index, IReadOnlyDictionary<string, string> labels)
        {
            var prompt = new StringBuilder();
            prompt.Append("Search: ").AppendLine(query);
            prompt.AppendLine("Results, best first:");
            var number = 0;
            foreach (var path in paths ?? Enumerable.Empty<string>())
            {
                // At most 10 results are described, each with up to 4 non-blank fields taken from
                // the first page that has any fields.
                if (number >= ExplainResults) break;
                var file = index.GetFile(path);
                var name = file?.FileName ?? NameOf(path);
                // A path the index does not know still gets a line, using the file name from the
                // path and "(library root)" as its folder.
                var folder = string.IsNullOrEmpty(file?.RelativeFolder) ? "(library root)" : file.RelativeFolder;
                prompt.Append(++number).Append(". ").Append(name).Append(" | ").Append(folder);

                var fields = file?.Pages?.FirstOrDefault(p => p.PlayDataFields != null && p.PlayDataFields.Count > 0)?.PlayDataFields;
                if (fields != null)
                {
                    var shown = fields.Where(kvp => !string.IsNullOrWhiteSpace(kvp.Value))
                        .Take(ExplainFieldsPerResult)
                        .Select(kvp => LabelFor(kvp.Key, labels) + ": " + kvp.Value.Trim()).ToList();
                    if (shown.Count > 0) prompt.Append(" | ").Append(string.Join(", ", shown));
                }
                prompt.AppendLine();
            }

            var request = new AIChatRequest
            {
                Temperature = 0.3,
                MaxTokens = 300,
                Messages = new List<AIChatMessage>
                {
                    new AIChatMessage("system", ExplainSystemPrompt),
                    new AIChatMessage("user", prompt.ToString())
                }
            };
            return request;
        }
    }
}
