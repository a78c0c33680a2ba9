using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MileNor.Core.Models.Settings;

namespace MileNor.Core.Indexing
{
    /// <summary>
    /// The word index over the play library's files, built once from their PlayFileIndex and then
    /// only read: keyword search, play-name matching, play-data filters and the play-data
    /// vocabulary.
    /// </summary>
    public sealed class PlayLexicalIndex
    {
        private const double NameTokenScore = 3.0;
        private const double ContentTokenScore = 1.0;
        private const double PrefixScore = 0.5;
        private const double ExactNameScore = 10.0;

        private readonly Dictionary<string, Entry> _files = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);

        public PlayLexicalIndex(IEnumerable<PlayFileIndex> files)
        {
            foreach (var file in files ?? Enumerable.Empty<PlayFileIndex>())
            {
                if (file?.FilePath == null) continue;
                _files[file.FilePath] = new Entry(file);
            }
        }

        public int FileCount => _files.Count;

        /// <summary>
        /// The form in which library roots and paths are compared: trimmed, without a trailing
        /// separator (compare ignoring case).
        /// </summary>
        public static string RootKey(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return string.Empty;
            return path.Trim().TrimEnd('\\', '/');
        }

        public PlayFileIndex Get(string filePath)
        {
            return filePath != null && _files.TryGetValue(filePath, out var entry) ? entry.File : null;
        }

        /// <summary>
        /// Files whose name or contents hold the query's words, best first: a word in the file name
        /// counts more than one in its contents, a word that only starts an indexed word counts
        /// less, and a name equal to the query's comes first. A query whose words match nothing is
        /// looked for as a substring of the compacted name and contents.
        /// </summary>
        public IReadOnlyList<PlaySearchHit> Search(string query, int top, IReadOnlyCollection<string> libraryRoots)
        {
            var queryTokens = PlayTokenizer.Tokenize(query).Distinct().ToList();
            if (queryTokens.Count == 0) return new List<PlaySearchHit>();
            var queryName = PlayTokenizer.NormalizeName(query);
            var queryCompact = PlayTokenizer.Compact(query);

            var hits = new List<PlaySearchHit>();
            foreach (var entry in InRoots(libraryRoots))
            {
                double score = 0;
                foreach (var token in queryTokens)
                {
                    if (entry.NameTokens.Contains(token)) score += NameTokenScore;
                    else if (entry.ContentTokens.Contains(token)) score += ContentTokenScore;
                    else if (entry.NameTokens.Concat(entry.ContentTokens).Any(t => t.StartsWith(token, StringComparison.Ordinal))) score += PrefixScore;
                }
                if (score == 0 && queryCompact.Length > 1 && (entry.Compact.Contains(queryCompact)))
                    score = PrefixScore;

                bool exactName = queryName.Length > 0 && queryName == entry.Name;
                if (exactName) score += ExactNameScore;
                if (score > 0) hits.Add(new PlaySearchHit { FilePath = entry.File.FilePath, File = entry.File, Score = score, ExactName = exactName });
            }
            return Rank(hits, top);
        }

        /// <summary>
        /// Files that could be the named play: a name equal to it first, then by the share of the
        /// name's words the file name holds, raised by each of the play-data fields that a page
        /// of the file has with the same value.
        /// </summary>
        public IReadOnlyList<PlaySearchHit> MatchName(string playName, IDictionary<string, string> fields, int top, IReadOnlyCollection<string> libraryRoots)
        {
            var name = PlayTokenizer.NormalizeName(playName);
            var nameTokens = new HashSet<string>(PlayTokenizer.Tokenize(name), StringComparer.Ordinal);
            var wanted = PlayDataFieldNormalizer.Normalize(fields == null ? null : new Dictionary<string, string>(fields, StringComparer.OrdinalIgnoreCase));

            var hits = new List<PlaySearchHit>();
            foreach (var entry in InRoots(libraryRoots))
            {
                bool exactName = name.Length > 0 && name == entry.Name;
                double score = exactName ? ExactNameScore
                    : nameTokens.Count == 0 ? 0
                    : (double)nameTokens.Count(entry.NameTokens.Contains) / nameTokens.Count * NameTokenScore;
                if (score == 0) continue;

                foreach (var field in wanted)
                {
                    if (entry.Fields.Any(f => f.TryGetValue(field.Key, out var value) && string.Equals(value, field.Value, StringComparison.OrdinalIgnoreCase)))
                        score += ContentTokenScore;
                }
                hits.Add(new PlaySearchHit { FilePath = entry.File.FilePath, File = entry.File, Score = score, ExactName = exactName });
            }
            return Rank(hits, top);
        }

        /// <summary>
        /// The paths of the files that have a page whose play data passes the filter.
        /// </summary>
        public IReadOnlyList<string> Filter(PlayDataFilter filter, IReadOnlyDictionary<string, JALRITECColumnSet.JALRITECColumnTypes> columnTypes)
        {
            return _files.Values
                .Where(e => filter == null || !filter.HasAnyFilter || e.Fields.Any(f => filter.MatchesNormalized(f, columnTypes)))
                .Select(e => e.File.FilePath)
                .ToList();
        }

        /// <summary>
        /// Each play-data field (by its display name) with its values, most used first and at
        /// most maxValuesPerField of them; a field whose values are all numbers is "Number".
        /// </summary>
        public IReadOnlyList<ColumnVocabulary> GetVocabulary(int maxValuesPerField)
        {
            var values = new Dictionary<string, Dictionary<string, int>>(StringComparer.OrdinalIgnoreCase);
            foreach (var page in _files.Values.SelectMany(e => e.File.Pages))
            {
                foreach (var field in page.PlayDataFields)
                {
                    if (string.IsNullOrWhiteSpace(field.Value)) continue;
                    var key = PlayDataFieldNormalizer.GetDisplayName(field.Key);
                    if (string.IsNullOrEmpty(key)) continue;
                    if (!values.TryGetValue(key, out var counts))
                        values[key] = counts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                    var value = field.Value.Trim();
                    counts[value] = counts.TryGetValue(value, out var n) ? n + 1 : 1;
                }
            }

            return values
                .OrderBy(v => v.Key, StringComparer.OrdinalIgnoreCase)
                .Select(v => new ColumnVocabulary
                {
                    Key = v.Key,
                    DisplayName = v.Key,
                    Type = v.Value.Keys.All(x => double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out _)) ? "Number" : "Text",
                    Values = v.Value.OrderByDescending(c => c.Value).ThenBy(c => c.Key, StringComparer.OrdinalIgnoreCase)
                        .Take(Math.Max(0, maxValuesPerField)).Select(c => c.Key).ToList()
                })
                .ToList()
                .AsReadOnly();
        }

        private IEnumerable<Entry> InRoots(IReadOnlyCollection<string> libraryRoots)
        {
            if (libraryRoots == null) return _files.Values;
            var roots = new HashSet<string>(libraryRoots.Select(RootKey), StringComparer.OrdinalIgnoreCase);
            return _files.Values.Where(e => roots.Contains(RootKey(e.File.LibraryRoot)));
        }

        private static IReadOnlyList<PlaySearchHit> Rank(List<PlaySearchHit> hits, int top)
        {
            return hits
                .OrderByDescending(h => h.ExactName)
                .ThenByDescending(h => h.Score)
                .ThenBy(h => h.File.FileName, StringComparer.OrdinalIgnoreCase)
                .Take(Math.Max(0, top))
                .ToList()
                .AsReadOnly();
        }

        private sealed class Entry
        {
            public Entry(PlayFileIndex file)
            {
                File = file;
                Name = PlayTokenizer.NormalizeName(file.FileName);
                NameTokens = new HashSet<string>(PlayTokenizer.Tokenize(file.FileName), StringComparer.Ordinal);

                var content = file.Pages.SelectMany(p => new[] { p.PageName, p.Notes }
                        .Concat(p.TextContent)
                        .Concat(p.Tags.Values)
                        .Concat(p.PlayDataFields.Values))
                    .Where(t => !string.IsNullOrWhiteSpace(t))
                    .ToList();
                ContentTokens = new HashSet<string>(content.SelectMany(PlayTokenizer.Tokenize), StringComparer.Ordinal);
                Compact = PlayTokenizer.Compact(file.FileName) + "\n" + string.Join("\n", content.Select(PlayTokenizer.Compact));
                Fields = file.Pages.Select(p => PlayDataFieldNormalizer.Normalize(p.PlayDataFields)).Where(f => f.Count > 0).ToList();
            }

            public PlayFileIndex File { get; }

            public string Name { get; }

            public HashSet<string> NameTokens { get; }

            public HashSet<string> ContentTokens { get; }

            public string Compact { get; }

            public List<Dictionary<string, string>> Fields { get; }
        }
    }
}
