using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MileNor.Core.Indexing;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.AI.Library;
using MileNor.Playbook.Core.Models;

namespace MileNor.Playbook.Core.Services
{
    /// <summary>
    /// Pure mapping + merge logic for the selected-file Excel plays matcher,
    /// kept free of UI/Excel wiring so it is unit-testable.
    /// Duplicate naming text is ONE logical play: matching happens once per
    /// distinct normalized text and every row in the group gets the result.
    /// </summary>
    public static class PlayMatchMapping
    {
        /// <summary>
        /// Strips at most one trailing " - copy" and then any run of " (n)" markers with n from 1
        /// to 9, so "A - copy (1)" and "A (2)(3)" both reduce to "A". A two-digit marker like "
        /// (10)" is not matched and stays in the name.
        /// </summary>
        private static readonly Regex CopySuffix = new Regex(@"(\s*-\s*copy)?(\s*\([1-9]\))*\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>Groups the sheet's rows by normalized naming text (order-stable).</summary>
        public static List<PlayMatchGroup> Group(IEnumerable<PlayMatchRow> rows)
        {
            var groups = new List<PlayMatchGroup>();
            var byKey = new Dictionary<string, PlayMatchGroup>(StringComparer.Ordinal);
            foreach (var row in rows ?? Enumerable.Empty<PlayMatchRow>())
            {
                // Manual rows never join a group, so no matching result can overwrite a
                // hand-picked play.
                if (row == null || row.IsManual) continue;
                var key = PlayTokenizer.NormalizeName(row.GroupText);
                // Text that normalizes to empty has nothing to match on, so its row stays out of
                // every group.
                if (key.Length == 0) continue;
                PlayMatchGroup g;
                if (!byKey.TryGetValue(key, out g))
                {
                    // The first row seen for a key becomes the lead, and only the lead is matched.
                    // Later rows receive its result through CopyLeadResult.
                    g = new PlayMatchGroup { Key = key, Lead = row };
                    byKey[key] = g;
                    groups.Add(g);
                }
                g.Rows.Add(row);
            }

            return groups;
        }

        /// <summary>A local scan hit as a candidate (fields from its playdata).</summary>
        public static PlayMatchCandidate ToCandidate(PlaySearchHit hit)
        {
            if (hit == null || string.IsNullOrEmpty(hit.FilePath)) return null;
            var file = hit.File;
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // When several pages define the same field, the first non-blank value in page order
            // wins. Keys compare without regard to case.
            foreach (var page in file?.Pages ?? new List<PlayPageIndex>())
            foreach (var kvp in page?.PlayDataFields ?? new Dictionary<string, string>())
            {
                if (!string.IsNullOrWhiteSpace(kvp.Value) && !fields.ContainsKey(kvp.Key)) fields[kvp.Key] = kvp.Value.Trim();
            }

            var library = file?.LibraryName ?? string.Empty;
            var folder = file?.RelativeFolder ?? string.Empty;
            return new PlayMatchCandidate
            {
                FilePath = hit.FilePath,
                Name = file?.FileName ?? Path.GetFileNameWithoutExtension(hit.FilePath),
                Folder = library.Length == 0 ? folder : (folder.Length == 0 ? library : library + "/" + folder),
                Fields = fields,
            };
        }

        /// <summary>The play name without trailing copy/number markers (" - copy," " (1)").</summary>
        public static string CopyBaseName(string name)
        {
            return CopySuffix.Replace(name ?? string.Empty, string.Empty, 1).TrimEnd();
        }

        /// <summary>
        /// Collapses " - copy," " (1)" duplicates (e.g. "A - copy (1)")
        /// to ONE candidate per folder — the base play outranks its copies.
        /// Order-stable; copy-only pairs keep the first instance.
        /// </summary>
        public static List<PlayMatchCandidate> CollapseCopies(IEnumerable<PlayMatchCandidate> candidates)
        {
            var kept = new List<PlayMatchCandidate>();
            var keptIndex = new Dictionary<string, int>(StringComparer.Ordinal);
            foreach (var c in candidates ?? Enumerable.Empty<PlayMatchCandidate>())
            {
                if (c == null || string.IsNullOrEmpty(c.FilePath)) continue;
                var name = c.Name ?? string.Empty;
                var path = c.FilePath;
                // Either separator counts, so the folder key works for both Windows and
                // forward-slash paths. The folder compares case-insensitively because of the
                // ToUpperInvariant below.
                var slash = path.LastIndexOfAny(new[] { '\\', '/' });
                var dir = slash >= 0 ? path.Substring(0, slash) : string.Empty;
                // Copies group with their base play only within the same directory. "A.play" and
                // "A - copy.play" in different folders both survive.
                var key = dir.ToUpperInvariant() + "|" + PlayTokenizer.NormalizeName(CopyBaseName(name));
                int existing;
                if (!keptIndex.TryGetValue(key, out existing))
                {
                    keptIndex[key] = kept.Count;
                    kept.Add(c);
                    continue;
                }

                // A later candidate replaces the kept one only when it is a base name and the kept
                // one is a copy. This keeps the slot's original list position, and between two
                // copies the first one stays.
                var keptIsCopy = !string.Equals(CopyBaseName(kept[existing].Name), kept[existing].Name, StringComparison.Ordinal);
                if (string.Equals(CopyBaseName(name), name, StringComparison.Ordinal) && keptIsCopy) kept[existing] = c;
            }

            return kept;
        }

        /// <summary>Copies the lead row's result onto every row of its group.</summary>
        public static void CopyLeadResult(PlayMatchGroup group)
        {
            foreach (var row in group.Rows)
            {
                if (ReferenceEquals(row, group.Lead)) continue;
                // This assigns the same list instances rather than copying them, so every row in
                // the group shares the lead's Candidates and Alternatives.
                row.Candidates = group.Lead.Candidates;
                row.MatchText = group.Lead.MatchText;
                row.ChosenPath = group.Lead.ChosenPath;
                row.Confidence = group.Lead.Confidence;
                row.Decision = group.Lead.Decision;
                row.Alternatives = group.Lead.Alternatives;
            }
        }

        /// <summary>
        /// Clears a row's match so it writes as "missing — play not
        /// found." (used when a later retrieval for the group finds nothing).
        /// </summary>
        public static void ClearMatch(PlayMatchRow row)
        {
            row.Candidates = new List<PlayMatchCandidate>();
            row.Alternatives = new List<PlayMatchCandidate>();
            row.ChosenPath = null;
            row.Confidence = 0;
            // The decision becomes "none" rather than null, because ApplyResponse treats "none" as
            // having no local pick to fall back to.
            row.Decision = "none";
            row.MatchText = null;
        }

        /// <summary>
        /// Builds one LibraryMatchRequest from the selected-file groups: every
        /// candidate path is deduped into a file record keyed f1..fN,
        /// queries are keyed r{leadId}, and local pre-picks ride along as localId
        /// hints. Groups keep their list order (= lead row index order) so
        /// response results line up with spreadsheet rows sent → applied.
        /// </summary>
        public static PlayMatchBatch BuildRequest(
            IList<PlayMatchGroup> groups,
            Func<string, string, LibraryFile> toLibraryFile,
            string source)
        {
            var batch = new PlayMatchBatch
            {
                Request = new LibraryMatchRequest { Source = source },
                Groups = (groups ?? new List<PlayMatchGroup>()).Where(g => g?.Lead != null).ToList(),
            };
            // Paths that toLibraryFile rejected once are remembered, so later groups sharing that
            // candidate skip it without another conversion attempt.
            var fileFailed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var group in batch.Groups)
            {
                group.QueryId = null;
                var lead = group.Lead;
                var candidateIds = new List<string>();
                foreach (var candidate in lead.Candidates ?? new List<PlayMatchCandidate>())
                {
                    var path = candidate?.FilePath;
                    if (string.IsNullOrEmpty(path) || fileFailed.Contains(path)) continue;
                    string fileId;
                    if (!batch.IdByPath.TryGetValue(path, out fileId))
                    {
                        // Ids are numbered by the count of successfully added files, so a failed
                        // path uses up no number and ids stay contiguous: f1, f2, ...
                        fileId = "f" + (batch.PathById.Count + 1);
                        var file = toLibraryFile?.Invoke(path, fileId);
                        if (file == null)
                        {
                            fileFailed.Add(path);
                            continue;
                        }

                        file.Id = fileId;
                        batch.PathById[fileId] = path;
                        batch.IdByPath[path] = fileId;
                        batch.Request.Files.Add(file);
                    }

                    if (!candidateIds.Contains(fileId)) candidateIds.Add(fileId);
                }

                // A group with no usable candidates sends no query. Its QueryId stays null, so
                // ApplyResponse skips it and leaves the rows untouched.
                if (candidateIds.Count == 0) continue;
                var localPath = lead.ChosenPath ?? lead.Alternatives?.FirstOrDefault()?.FilePath;
                string localId = null;
                // The local hint is sent only if that path became a file record in this batch.
                // Otherwise localId stays null.
                if (localPath != null) batch.IdByPath.TryGetValue(localPath, out localId);
                // The query id comes from the lead row's Id. This is the key that ties each
                // response result back to its group.
                group.QueryId = "r" + lead.Id;
                batch.Request.Queries.Add(new LibraryMatchQuery
                {
                    Id = group.QueryId,
                    Name = lead.TextToMatch,
                    Fields = (lead.Fields ?? new Dictionary<string, string>())
                        .Where(kvp => !string.IsNullOrWhiteSpace(kvp.Key) && !string.IsNullOrWhiteSpace(kvp.Value))
                        .GroupBy(kvp => kvp.Key, StringComparer.OrdinalIgnoreCase)
                        .ToDictionary(g => g.Key, g => g.First().Value.Trim(), StringComparer.OrdinalIgnoreCase),
                    CandidateIds = candidateIds,
                    LocalId = localId,
                });
            }

            return batch;
        }

        /// <summary>
        /// Applies the matcher response onto the batch's rows: the matcher's
        /// auto / review decision is taken, anything else reads as none, and
        /// picks are resolved to local paths. Failures apply NOTHING, and
        /// shadow mode only logs.
        /// </summary>
        public static PlayMatchApplyResult ApplyResponse(PlayMatchBatch batch, LibraryMatchResponse response)
        {
            var result = new PlayMatchApplyResult();
            if (batch == null) return result;
            // A missing, degraded or errored response leaves every row unchanged and reports
            // Failed.
            if (response == null || response.Degraded || !string.IsNullOrEmpty(response.Error))
            {
                result.Failed = true;
                return result;
            }

            result.Shadow = string.Equals(response.Mode, "shadow", StringComparison.OrdinalIgnoreCase);
            var byId = new Dictionary<string, LibraryMatchResult>(StringComparer.Ordinal);
            foreach (var r in response.Results ?? new List<LibraryMatchResult>())
            {
                 // If the response repeats an id, only its first result is used.
                 if (r != null && r.Id != null && !byId.ContainsKey(r.Id)) byId[r.Id] = r;
            }

            foreach (var group in batch.Groups)
            {
                if (group.QueryId == null) continue;
                LibraryMatchResult r;
                if (!byId.TryGetValue(group.QueryId, out r) || !string.Equals(r.Status, "ok", StringComparison.OrdinalIgnoreCase))
                {
                    result.Unavailable++;
                    continue;
                }

                var lead = group.Lead;
                string pickedPath = null;
                if (r.FileId != null) batch.PathById.TryGetValue(r.FileId, out pickedPath);
                var decision = (r.Decision ?? string.Empty).ToLowerInvariant();
                // A decision other than auto or review, or a FileId this batch never issued, is
                // treated as no pick at all.
                if (pickedPath == null || (decision != "auto" && decision != "review"))
                {
                    decision = "none";
                    pickedPath = null;
                }

                if (result.Shadow)
                {
                    result.ShadowLines.Add(string.Format(
                        "Play match shadow: \"{0}\" local {1} {2} {3:0.00}, server {4} {5} {6:0.00}",
                        lead.TextToMatch, Describe(lead, lead.ChosenPath), lead.Decision, lead.Confidence,
                        Describe(lead, pickedPath), decision, r.Confidence));
                    // Shadow mode records a local-versus-server line and changes no row, not even
                    // manual ones.
                    continue;
                }

                // Manual rows keep their manual result and are never touched.
                if (lead.IsManual) continue;

                var candidates = lead.Candidates ?? new List<PlayMatchCandidate>();
                // This applies only when the server gave no usable pick and the classic scan had
                // chosen a file with a decision other than none.
                if (pickedPath == null && lead.ChosenPath != null && !string.Equals(lead.Decision, "none", StringComparison.OrdinalIgnoreCase))
                {
                    // Local fallback: the matcher changed its mind to none/invalid, but the classic rules had
                    // already picked a file — keep that pick (downgraded to review at most, since the model said
                    // no) rather than dropping it.
                    if (lead.Confidence < 1) { lead.Decision = "review"; lead.Confidence = Math.Min(lead.Confidence, 0.79); }
                    CopyLeadResult(group);
                    result.Applied++;
                    result.KeptLocal++;
                    continue;
                }

                lead.ChosenPath = pickedPath;
                lead.Confidence = Clamp(r.Confidence);
                lead.Decision = decision;
                lead.Alternatives = (r.Top ?? new List<LibraryMatchCandidate>())
                    .Select(t =>
                    {
                        string p;
                        // Top entries are mapped back to the lead's own candidates. Entries whose
                        // ids or paths are unknown are dropped before the first three are taken.
                        return t == null || t.FileId == null || !batch.PathById.TryGetValue(t.FileId, out p)
                            ? null
                            : candidates.FirstOrDefault(c => string.Equals(c.FilePath, p, StringComparison.OrdinalIgnoreCase))?.WithProbability(Clamp(t.Probability));
                    })
                    .Where(c => c != null)
                    .Take(3)
                    .ToList();
                CopyLeadResult(group);
                result.Applied++;
            }

            return result;
        }

        private static string Describe(PlayMatchRow row, string path)
        {
            if (path == null) return "(none)";
            var candidate = row.Candidates?.FirstOrDefault(c => string.Equals(c.FilePath, path, StringComparison.OrdinalIgnoreCase));
            return "\"" + (candidate?.Name ?? path) + "\"";
        }

        private static double Clamp(double value)
        {
            // NaN becomes 0 and every other value is bounded to the range 0 through 1, so a bad
            // probability from the server cannot leave that range.
            return double.IsNaN(value) ? 0 : Math.Max(0, Math.Min(1, value));
        }
    }
}
