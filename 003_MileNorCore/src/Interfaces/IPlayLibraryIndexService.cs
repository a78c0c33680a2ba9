/*
 * Contract for a disposable index over play library files. It reports a PlayIndexState, file
 * count, last build time in UTC and last error, and raises StateChanged and ProgressChanged.
 * Builds run asynchronously with an optional cancellation token, and MarkStale and RefreshSoon
 * return nothing, RefreshSoon taking an optional delay. Queries run synchronously: free-text
 * search, name matching with field values, filtering and per-field vocabularies.
 */
using MileNor.Core.Indexing;
using MileNor.Core.Models.AI.Library;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MileNor.Core.Interfaces
{
    public interface IPlayLibraryIndexService : IDisposable
    {
        PlayIndexState State { get; }
        int FileCount { get; }
        DateTime? LastBuiltUtc { get; }
        string LastError { get; }

        /// <summary>
        /// Skip counts are reported apart from FileCount.
        /// </summary>
        int SkippedTooLong { get; }

        int SkippedContent { get; }

        event EventHandler StateChanged;
        event EventHandler<PlayIndexProgressEventArgs> ProgressChanged;

        Task EnsureBuiltAsync(CancellationToken ct = default);
        Task RebuildAsync(CancellationToken ct = default);
        void MarkStale();
        void RefreshSoon(TimeSpan? delay = null);

        /// <summary>
        /// top defaults to 40 here and 15 in MatchName; libraryRoots defaults to null in both.
        /// </summary>
        IReadOnlyList<PlaySearchHit> Search(string query, int top = 40, IReadOnlyCollection<string> libraryRoots = null);
        IReadOnlyList<PlaySearchHit> MatchName(string playName, IDictionary<string, string> fields, int top = 15, IReadOnlyCollection<string> libraryRoots = null);
        IReadOnlyList<string> ApplyFilter(PlayDataFilter filter);
        /// <summary>
        /// maxValuesPerField defaults to 254.
        /// </summary>
        IReadOnlyList<ColumnVocabulary> GetVocabulary(int maxValuesPerField = 254);

        PlayFileIndex GetFile(string filePath);
        LibraryFile ToLibraryFile(string filePath, string id);
    }

    /// <summary>
    /// NotBuilt is the first member, so default(PlayIndexState) is NotBuilt.
    /// </summary>
    public enum PlayIndexState { NotBuilt, Loading, Building, Ready, Failed }
}
