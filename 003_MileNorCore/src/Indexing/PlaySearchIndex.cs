using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace MileNor.Core.Indexing;

/// <summary>
/// An in-memory search index for PowerPoint and Visio files.
/// Tokenizes all searchable content (text, names, tags, notes) and supports
/// keyword searching as well as searching by layout/style traits.
/// </summary>
public class PlaySearchIndex
{
    // File-level index: filePath → PlayFileIndex
    private readonly ConcurrentDictionary<string, PlayFileIndex> _fileIndex = new(StringComparer.OrdinalIgnoreCase);

    // Page-level layout traits: "filePath|pageName" → PlayLayoutTraits
    private readonly ConcurrentDictionary<string, PlayLayoutTraits> _layoutIndex = new(StringComparer.OrdinalIgnoreCase);

    // Inverted index: token → set of filePaths that contain that token
    private readonly ConcurrentDictionary<string, HashSet<string>> _invertedIndex = new(StringComparer.OrdinalIgnoreCase);

    // Files to index
    private static readonly HashSet<string> IndexableExtensions = new(StringComparer.OrdinalIgnoreCase)
    {
        ".pptx", ".vsdx"
    };

    /// <summary>
    /// Progress event raised during index building.
    /// </summary>
    public event EventHandler<IndexProgressEventArgs> ProgressChanged;

    /// <summary>
    /// Total number of indexed files.
    /// </summary>
    public int FileCount => _fileIndex.Count;

    /// <summary>
    /// Whether the index has been built and is ready for searching.
    /// </summary>
    public bool IsBuilt => _fileIndex.Count > 0;

    /// <summary>
    /// Build the search index from files in the specified folders.
    /// </summary>
    public void BuildIndex(IEnumerable<string> folders, IEnumerable<string> extensions, CancellationToken cancellationToken = default)
    {
        // A rebuild starts empty. Searches running during it see only files finished so far, and
        // IsBuilt stays false until the first file is stored.
        _fileIndex.Clear();
        _layoutIndex.Clear();
        _invertedIndex.Clear();

        // Extensions must include the dot, as Path.GetExtension returns it (".pptx"). Matching
        // ignores case.
        var extensionSet = new HashSet<string>(extensions, StringComparer.OrdinalIgnoreCase);
        var allFiles = new List<string>();

        foreach (var folder in folders)
        {
            if (!Directory.Exists(folder)) continue;
            // An access error while enumerating ends that folder, but other folders continue.
            try
            {
                allFiles.AddRange(Directory.EnumerateFiles(folder, "*.*", SearchOption.AllDirectories)
                    .Where(f => extensionSet.Contains(Path.GetExtension(f))));
            }
            catch { /* skip inaccessible folders */ }
        }

        int total = allFiles.Count;
        int processed = 0;

        RaiseProgress(0, total, "Starting index...");

        // Process files in parallel
        var parallelOptions = new ParallelOptions
        {
            MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount),
            CancellationToken = cancellationToken,
        };

        // Cancellation throws OperationCanceledException out of BuildIndex and leaves the index
        // partly filled.
        Parallel.ForEach(allFiles, parallelOptions, filePath =>
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Index the file
            var fileIndex = PlayFileIndexer.IndexFile(filePath);
            _fileIndex[filePath] = fileIndex;

            // Analyze each page's layout
            foreach (var page in fileIndex.Pages)
            {
                // The key format is "filePath|pageName", with "0" for an unnamed page, and
                // GetLayoutTraits builds the same key. Pages sharing a name in one file share a
                // key, so only one set of traits survives.
                string pageKey = filePath + "|" + (page.PageName ?? "0");
                var traits = PlayLayoutAnalyzer.Analyze(page);
                _layoutIndex[pageKey] = traits;
            }

            // Build inverted index from all searchable tokens
            string searchable = fileIndex.ToSearchableText();
            var tokens = Tokenize(searchable);

            foreach (var token in tokens)
            {
                // HashSet is not thread-safe. New sets are created holding the first path, and
                // later adds lock the set. Search locks the same object while reading. The update
                // delegate may run more than once, which Add tolerates.
                _invertedIndex.AddOrUpdate(
                    token,
                    _ => new HashSet<string>(StringComparer.OrdinalIgnoreCase) { filePath },
                    (_, existing) => { lock (existing) { existing.Add(filePath); } return existing; });
            }

            // Progress fires every 50 files and on the last one. It fires from worker threads, so
            // handlers must marshal to a UI thread themselves.
            int done = Interlocked.Increment(ref processed);
            if (done % 50 == 0 || done == total)
            {
                RaiseProgress(done, total, fileIndex.FileName);
            }
        });

        RaiseProgress(total, total, "Index complete.");
    }

    /// <summary>
    /// Search the index for files matching the given keywords.
    /// </summary>
    public List<PlaySearchResult> Search(string query, int maxResults = 25)
    {
        if (string.IsNullOrWhiteSpace(query))
            return new List<PlaySearchResult>();

        // Query tokens follow the index rules, so a query made only of single characters returns
        // nothing.
        var queryTokens = Tokenize(query);
        if (queryTokens.Count == 0)
            return new List<PlaySearchResult>();

        // Score each file by how many query tokens match
        var fileScores = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);

        // For each query token, a file gets 2 for an exact match and 1 for each longer indexed
        // token starting with it. For example, "run" against "run", "runner" and "running" scores
        // 4.
        foreach (var token in queryTokens)
        {
            // Exact token match
            if (_invertedIndex.TryGetValue(token, out var exactFiles))
            {
                lock (exactFiles)
                {
                    foreach (var fp in exactFiles)
                    {
                        if (!fileScores.ContainsKey(fp)) fileScores[fp] = 0;
                        fileScores[fp] += 2.0; // Exact matches score higher
                    }
                }
            }

            // Prefix matching: find tokens that start with the query token
            foreach (var kvp in _invertedIndex)
            {
                // Prefix matching scans the whole inverted index once per query token.
                if (kvp.Key.StartsWith(token, StringComparison.OrdinalIgnoreCase) &&
                    !kvp.Key.Equals(token, StringComparison.OrdinalIgnoreCase))
                {
                    lock (kvp.Value)
                    {
                        foreach (var fp in kvp.Value)
                        {
                            if (!fileScores.ContainsKey(fp)) fileScores[fp] = 0;
                            fileScores[fp] += 1.0; // Partial match score
                        }
                    }
                }
            }
        }

        // Sort by score and build results
        var results = fileScores
            .OrderByDescending(s => s.Value)
            .Take(maxResults)
            .Select(s => new PlaySearchResult
            {
                FilePath = s.Key,
                Score = s.Value,
                FileIndex = _fileIndex.TryGetValue(s.Key, out var fi) ? fi : null,
            })
            .ToList();

        return results;
    }

    /// <summary>
    /// Search by layout/style traits. Returns files whose layout matches
    /// the requested spatial description.
    /// </summary>
    public List<PlaySearchResult> SearchByLayout(
        string spread = null,          // "wide", "tight", "balanced"
        string routeComplexity = null, // "simple", "moderate", "complex"
        bool? symmetric = null,
        int? minRoutes = null,
        int maxResults = 25)
    {
        var results = new List<PlaySearchResult>();

        // Unset criteria match everything. Layout results are unranked: each scores 1.0, and order
        // follows dictionary enumeration.
        foreach (var kvp in _layoutIndex)
        {
            var traits = kvp.Value;
            bool matches = true;

            if (!string.IsNullOrEmpty(spread) &&
                !string.Equals(traits.Spread, spread, StringComparison.OrdinalIgnoreCase))
                matches = false;

            if (!string.IsNullOrEmpty(routeComplexity) &&
                !string.Equals(traits.RouteComplexity, routeComplexity, StringComparison.OrdinalIgnoreCase))
                matches = false;

            if (symmetric.HasValue && traits.IsSymmetric != symmetric.Value)
                matches = false;

            if (minRoutes.HasValue && traits.RouteCount < minRoutes.Value)
                matches = false;

            if (matches)
            {
                // Extract filePath from key (format: filePath|pageName)
                int pipeIndex = kvp.Key.IndexOf('|');
                // Windows paths cannot contain '|', so the first pipe always ends the path even if
                // the page name contains one.
                string filePath = pipeIndex >= 0 ? kvp.Key.Substring(0, pipeIndex) : kvp.Key;

                // Skip if we already have this file
                if (results.Any(r => r.FilePath.Equals(filePath, StringComparison.OrdinalIgnoreCase)))
                    continue;

                // A file appears once, carrying the traits of whichever of its pages matched
                // first.
                results.Add(new PlaySearchResult
                {
                    FilePath = filePath,
                    Score = 1.0,
                    FileIndex = _fileIndex.TryGetValue(filePath, out var fi) ? fi : null,
                    LayoutTraits = traits,
                });

                if (results.Count >= maxResults)
                    break;
            }
        }

        return results;
    }

    /// <summary>
    /// Get a single file's index data.
    /// </summary>
    public PlayFileIndex GetFileDetails(string filePath)
    {
        _fileIndex.TryGetValue(filePath, out var index);
        return index;
    }

    /// <summary>
    /// Get a page's layout traits.
    /// </summary>
    public PlayLayoutTraits GetLayoutTraits(string filePath, string pageName)
    {
        // This must match the key built during indexing, including "0" for a null page name.
        string key = filePath + "|" + (pageName ?? "0");
        _layoutIndex.TryGetValue(key, out var traits);
        return traits;
    }

    // ──────────────────────────────────────
    // Tokenizer
    // ──────────────────────────────────────

    /// <summary>
    /// Split text into lower-case searchable tokens.
    /// Splits on every non-alphanumeric character and drops single-character tokens.
    /// </summary>
    private static HashSet<string> Tokenize(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        var tokens = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // Split on common delimiters
        var words = new StringBuilder();
        foreach (char c in text)
        {
            // For example, "Trips-Right 2x" yields "trips", "right" and "2x".
            if (char.IsLetterOrDigit(c))
            {
                words.Append(char.ToLowerInvariant(c));
            }
            else
            {
                // Single-character runs such as "x" or "1" are never indexed.
                if (words.Length > 1)
                {
                    tokens.Add(words.ToString());
                }
                words.Clear();
            }
        }

        // Flush the run that reaches the end of the text.
        if (words.Length > 1)
            tokens.Add(words.ToString());

        return tokens;
    }

    private void RaiseProgress(int current, int total, string currentFile)
    {
        // The ?. operator reads the handler once, so an unsubscribe on another thread cannot null
        // it between the check and the call.
        ProgressChanged?.Invoke(this, new IndexProgressEventArgs(current, total, currentFile));
    }
}

/// <summary>
/// Search result from the index.
/// </summary>
public class PlaySearchResult
{
    public string FilePath { get; set; }
    public double Score { get; set; }
    public PlayFileIndex FileIndex { get; set; }
    public PlayLayoutTraits LayoutTraits { get; set; }
}

/// <summary>
/// Progress event args for index building.
/// </summary>
public class IndexProgressEventArgs : EventArgs
{
    public int Current { get; }
    public int Total { get; }
    public string CurrentFile { get; }

    public IndexProgressEventArgs(int current, int total, string currentFile)
    {
        Current = current;
        Total = total;
        CurrentFile = currentFile;
    }
}
