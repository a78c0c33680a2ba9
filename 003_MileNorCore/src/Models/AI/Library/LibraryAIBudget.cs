/*
 * Shrinks outgoing AI library requests to fixed client-side size limits and maps server failures
 * to user-facing messages. TrimToBudget edits a search request in place, and Chunk splits one
 * match request into several, each under the query, file and byte limits. Both rely on CapFile and
 * CapFields, which change the caller's LibraryFile objects directly. LibraryWireFields decides
 * which column keys and vocabularies are worth offering to search, and drops internal, id-like and
 * time-like keys.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MileNor.Core.Indexing;

namespace MileNor.Core.Models.AI.Library
{
    /// <summary>Client-side v2 budgets and bounded-trimming rules. The server owns the final caps.</summary>
    public static class LibraryAIBudget
    {
        public const int SearchCandidates = 40;
        public const int MatchCandidates = 15;
        public const int MatchQueriesPerRequest = 50;
        public const int MaxFilesPerMatchRequest = 3000;
        public const int MaxColumns = 40;
        public const int MaxOptionsPerColumn = 254;
        public const int MaxFieldsPerFile = 30;
        public const int MaxFieldValueChars = 80;
        public const int MaxPages = 10;
        public const int MaxQueryChars = 300;
        public const int MaxNameChars = 200;
        public const int MaxCandidatesPerQuery = 40;
        public const int MinSearchCandidatesOnRetry = 10;
        /// <summary>
        /// Byte limits are compared against LibraryAIJson.Utf8ByteCount of the serialized payload,
        /// not against string lengths.
        /// </summary>
        public const int MaxSearchBodyBytes = 200000;
        public const int MaxMatchBodyBytes = 900000;
        /// <summary>
        /// Fixed allowance added to the Source byte count to give the starting size of every match
        /// chunk.
        /// </summary>
        private const int MatchEnvelopeBytes = 128;
        public const int SearchTimeoutSeconds = 15;
        public const int MatchTimeoutSeconds = 90;
        public const int TransportRetrySeconds = 60;

        public const string LicenseMessage = "AI search is not enabled for this license.";
        public const string UpdateMessage = "Update MileNor to use AI search.";
        public const string BusyMessage = "AI service is busy, showing local results.";
        public const string UnavailableMessage = "AI service unavailable";
        public const string GenericErrorMessage = "AI service returned an error.";
        public const string UnsupportedVersionCode = "unsupported_version";

        /// <summary>
        /// Count caps are applied first. If the serialized body is still over MaxSearchBodyBytes,
        /// the code removes trailing files, then reduces column options, then removes trailing
        /// columns. It re-measures after every step, so later candidates are lost before any column
        /// data. A null request returns null; null lists become empty lists.
        /// </summary>
        public static LibrarySearchRequest TrimToBudget(LibrarySearchRequest request)
        {
            if (request == null) return null;
            request.Query = Truncate((request.Query ?? string.Empty).Trim(), MaxQueryChars);
            request.Files = (request.Files ?? new List<LibraryFile>()).Where(f => f != null).ToList();
            request.Columns = (request.Columns ?? new List<LibraryColumn>()).Where(c => c != null).ToList();
            if (request.Files.Count > MaxCandidatesPerQuery) request.Files.RemoveRange(MaxCandidatesPerQuery, request.Files.Count - MaxCandidatesPerQuery);
            foreach (var file in request.Files) CapFile(file);
            if (request.Columns.Count > MaxColumns) request.Columns.RemoveRange(MaxColumns, request.Columns.Count - MaxColumns);
            CapOptions(request.Columns, MaxOptionsPerColumn);

            // Each loop runs only while its condition holds, so a body that already fits skips all
            // three loops.
            var bytes = LibraryAIJson.Utf8ByteCount(request);
            while (bytes > MaxSearchBodyBytes && request.Files.Count > 0)
            {
                request.Files.RemoveAt(request.Files.Count - 1);
                bytes = LibraryAIJson.Utf8ByteCount(request);
            }
            // Halving runs 254, 127, 63, 31, 15, 7, 3, 1, 0, so after at most nine passes every
            // column has no options left.
            var cap = MaxOptionsPerColumn;
            while (bytes > MaxSearchBodyBytes && cap > 0)
            {
                cap /= 2;
                CapOptions(request.Columns, cap);
                bytes = LibraryAIJson.Utf8ByteCount(request);
            }
            while (bytes > MaxSearchBodyBytes && request.Columns.Count > 0)
            {
                request.Columns.RemoveAt(request.Columns.Count - 1);
                bytes = LibraryAIJson.Utf8ByteCount(request);
            }
            return request;
        }

        /// <summary>
        /// Queries are packed in order into the current chunk. A query starts a new chunk only when
        /// it would push the chunk past 50 queries, 3000 files or MaxMatchBodyBytes. A query that
        /// is too large on its own still gets a chunk of its own rather than being dropped. Returns
        /// an empty list when the request or its queries are null.
        /// </summary>
        public static IReadOnlyList<LibraryMatchRequest> Chunk(LibraryMatchRequest request)
        {
            var result = new List<LibraryMatchRequest>();
            if (request?.Queries == null) return result;
            var files = new Dictionary<string, LibraryFile>(StringComparer.Ordinal);
            foreach (var file in request.Files ?? new List<LibraryFile>())
                if (file?.Id != null && !files.ContainsKey(file.Id)) { CapFile(file); files[file.Id] = file; }

            var fileBytes = new Dictionary<string, int>(StringComparer.Ordinal);
            var envelope = MatchEnvelopeBytes + LibraryAIJson.Utf8ByteCount(request.Source ?? string.Empty);
            LibraryMatchRequest current = null;
            HashSet<string> currentIds = null;
            int bytes = 0;
            foreach (var sourceQuery in request.Queries)
            {
                if (sourceQuery == null || string.IsNullOrWhiteSpace(sourceQuery.Name)) continue;
                // Only ids of known files count, each once, and at most 40 per query. A query with
                // none left is skipped.
                var ids = (sourceQuery.CandidateIds ?? new List<string>())
                    .Where(id => id != null && files.ContainsKey(id))
                    .Distinct(StringComparer.Ordinal).Take(MaxCandidatesPerQuery).ToList();
                if (ids.Count == 0) continue;
                var query = new LibraryMatchQuery { Id = sourceQuery.Id, Name = Truncate(sourceQuery.Name.Trim(), MaxNameChars), Fields = CapFields(sourceQuery.Fields), CandidateIds = ids, LocalId = sourceQuery.LocalId };
                // Each query and each file is counted as its serialized size plus one byte.
                var queryBytes = LibraryAIJson.Utf8ByteCount(query) + 1;
                if (current != null)
                {
                    var newIds = ids.Where(id => !currentIds.Contains(id)).ToList();
                    // A file already in the current chunk costs nothing again. Only ids new to
                    // this chunk add their bytes.
                    var extra = queryBytes + newIds.Sum(id => FileBytes(files, fileBytes, id));
                    if (current.Queries.Count >= MatchQueriesPerRequest || current.Files.Count + newIds.Count > MaxFilesPerMatchRequest || bytes + extra > MaxMatchBodyBytes) current = null;
                }
                if (current == null)
                {
                    current = new LibraryMatchRequest { RequestVersion = request.RequestVersion, Source = request.Source };
                    currentIds = new HashSet<string>(StringComparer.Ordinal);
                    bytes = envelope; result.Add(current);
                }
                foreach (var id in ids)
                    if (currentIds.Add(id)) { current.Files.Add(files[id]); bytes += FileBytes(files, fileBytes, id); }
                current.Queries.Add(query);
                bytes += queryBytes;
            }
            return result;
        }

        /// <summary>
        /// Caches each file's byte size by id. This is valid because files were already capped
        /// before the first measurement.
        /// </summary>
        private static int FileBytes(Dictionary<string, LibraryFile> files, Dictionary<string, int> cache, string id)
        {
            if (!cache.TryGetValue(id, out var value)) { value = LibraryAIJson.Utf8ByteCount(files[id]) + 1; cache[id] = value; }
            return value;
        }

        /// <summary>
        /// Order matters. For example, a 400 whose error contains "Unsupported_Version" gives
        /// UpdateMessage, while a 429 gives BusyMessage. Other 4xx codes pass the trimmed server
        /// text through. 5xx, 3xx and any other code give UnavailableMessage.
        /// </summary>
        public static string ServerErrorToUserMessage(int statusCode, string serverError)
        {
            if (statusCode == 401 || statusCode == 403) return LicenseMessage;
            if (IsUnsupportedVersion(statusCode, serverError)) return UpdateMessage;
            if (statusCode == 429) return BusyMessage;
            if (statusCode >= 400 && statusCode < 500) return string.IsNullOrWhiteSpace(serverError) ? GenericErrorMessage : serverError.Trim();
            return UnavailableMessage;
        }

        public static bool IsUnsupportedVersion(int statusCode, string serverError) =>
            statusCode == 400 && serverError != null && serverError.IndexOf(UnsupportedVersionCode, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// Changes the file in place: keeps at most MaxPages pages and replaces Fields with the
        /// capped dictionary.
        /// </summary>
        private static void CapFile(LibraryFile file)
        {
            if (file.Pages == null) file.Pages = new List<string>();
            else if (file.Pages.Count > MaxPages) file.Pages.RemoveRange(MaxPages, file.Pages.Count - MaxPages);
            file.Fields = CapFields(file.Fields);
        }

        private static Dictionary<string, string> CapFields(Dictionary<string, string> fields)
        {
            fields = fields ?? new Dictionary<string, string>();
            // When nothing exceeds a limit, the original dictionary comes back unchanged, with its
            // own comparer.
            if (fields.Count <= MaxFieldsPerFile && !fields.Values.Any(v => v != null && v.Length > MaxFieldValueChars)) return fields;
            // The trimmed copy keeps the first 30 entries in enumeration order and compares keys
            // ignoring case. Keys that differ only by case collapse, and the later one wins.
            var trimmed = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in fields.Take(MaxFieldsPerFile)) trimmed[pair.Key] = Truncate(pair.Value, MaxFieldValueChars);
            return trimmed;
        }

        /// <summary>
        /// A null options list becomes empty. A cap of 0 clears every column's options.
        /// </summary>
        private static void CapOptions(List<LibraryColumn> columns, int cap)
        {
            foreach (var column in columns)
            {
                if (column.Options == null) column.Options = new List<string>();
                else if (column.Options.Count > cap) column.Options.RemoveRange(cap, column.Options.Count - cap);
            }
        }

        /// <summary>
        /// Null stays null, and values at or under the limit are returned as is.
        /// </summary>
        private static string Truncate(string value, int max) => value != null && value.Length > max ? value.Substring(0, max) : value;
    }

    public static class LibraryWireFields
    {
        /// <summary>
        /// Matches a bare "id" or an optional play, game, drive, team, player or file word before
        /// "id", with any underscore-ended segments in front. For example, "player_id" and "gameid"
        /// match, but "paid" does not.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex IdKey = new System.Text.RegularExpressions.Regex(
            @"^([a-z0-9]+_)*(play|game|drive|team|player|file)?id$",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

        private static readonly System.Collections.Generic.HashSet<string> TimeKeys = new System.Collections.Generic.HashSet<string>(
            System.StringComparer.OrdinalIgnoreCase)
        {
            "clock", "game_date", "date", "season", "week", "lantatra_week", "lantatra_gameseason", "gameseason", "time", "timestamp"
        };

        private const string InternalPrefix = "jalritec.";
        private const double MaxListShare = 0.25;
        private const int MaxAverageValueLength = 32;

        /// <summary>
        /// Blank keys and keys with InternalPrefix count as internal. Otherwise only the segment
        /// after the last dot is tested, so "meta.player_id" is internal and a key ending in a dot
        /// is too.
        /// </summary>
        public static bool IsInternalKey(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) return true;
            var trimmed = key.Trim();
            if (trimmed.StartsWith(InternalPrefix, StringComparison.OrdinalIgnoreCase)) return true;
            var last = trimmed.LastIndexOf('.');
            var name = last >= 0 ? trimmed.Substring(last + 1) : trimmed;
            return name.Length == 0 || IdKey.IsMatch(name) || TimeKeys.Contains(name);
        }

        public static bool IsIdValue(string value) { Guid guid; return !string.IsNullOrWhiteSpace(value) && Guid.TryParse(value.Trim(), out guid); }

        /// <summary>
        /// Number columns are searchable only if their key is a canonical name. Other columns need
        /// at least one non-blank value. A canonical key is then enough. Without one, the values
        /// must be at least two, mostly not ';'-separated lists, short on average, and not all
        /// GUIDs.
        /// </summary>
        public static bool IsSearchableColumn(ColumnVocabulary column)
        {
            if (column == null || IsInternalKey(column.Key)) return false;
            var signal = PlayDataFieldNormalizer.CanonicalNames.Contains(column.Key, StringComparer.OrdinalIgnoreCase);
            if (string.Equals(column.Type, "number", StringComparison.OrdinalIgnoreCase)) return signal;
            var values = (column.Values ?? new List<string>()).Where(v => !string.IsNullOrWhiteSpace(v)).ToList();
            if (values.Count == 0) return false;
            if (signal) return true;
            if (values.Count < 2) return false;
            var list = values.Count(v => v.IndexOf(';') >= 0);
            // With 8 values the limit is 2.0, so 3 values containing ';' reject the column and 2
            // do not.
            if (list > values.Count * MaxListShare) return false;
            if (values.Average(v => v.Trim().Length) > MaxAverageValueLength) return false;
            return !values.All(IsIdValue);
        }

        public static System.Collections.Generic.IReadOnlyList<ColumnVocabulary> SearchableColumns(
            System.Collections.Generic.IEnumerable<ColumnVocabulary> vocabulary)
            => (vocabulary ?? Enumerable.Empty<ColumnVocabulary>()).Where(IsSearchableColumn).ToList();
    }
}
