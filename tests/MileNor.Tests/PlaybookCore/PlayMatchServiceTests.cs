/*
 * Runs PlayMatchService.MatchAsync end to end against an in-memory library index and a scripted AI
 * service. The index returns every file as a name hit, so local scoring alone decides among them,
 * and the AI returns whatever response the test stores in it. MatchAsync receives the rows,
 * options, an action runner (here a => a(), which runs inline), a publish callback and the
 * services. Its returned info says through Message which path was taken: no index, no extension,
 * AI, or fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MileNor.Core.Indexing;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.AI.Library;
using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Services;
using Xunit;

namespace MileNor.Tests.PlaybookCore
{
    public class PlayMatchServiceTests
    {
        /// <summary>
        /// Implements only what matching needs. MatchName ignores its arguments and returns all
        /// Files, and ToLibraryFile keeps the id. Search, filter and vocabulary calls throw, so the
        /// test fails if matching uses them.
        /// </summary>
        private sealed class Index : IPlayLibraryIndexService
        {
            public string[] Files;
            public PlayIndexState State => PlayIndexState.Ready;
            public Task EnsureBuiltAsync(CancellationToken ct = default) => Task.CompletedTask;
            public IReadOnlyList<PlaySearchHit> MatchName(string playName, IDictionary<string, string> fields, int top = 15, IReadOnlyCollection<string> libraryRoots = null)
                => Files.Select(f => new PlaySearchHit { FilePath = f }).ToList();
            public LibraryFile ToLibraryFile(string filePath, string id) => new LibraryFile { Id = id };
            public int FileCount => Files.Length;
            public DateTime? LastBuiltUtc => null;
            public string LastError => null;
            public int SkippedTooLong => 0;
            public int SkippedContent => 0;
            public event EventHandler StateChanged { add { } remove { } }
            public event EventHandler<PlayIndexProgressEventArgs> ProgressChanged { add { } remove { } }
            public Task RebuildAsync(CancellationToken ct = default) => Task.CompletedTask;
            public void MarkStale() { }
            public void RefreshSoon(TimeSpan? delay = null) { }
            public IReadOnlyList<PlaySearchHit> Search(string query, int top = 40, IReadOnlyCollection<string> libraryRoots = null) => throw new NotSupportedException();
            public IReadOnlyList<string> ApplyFilter(PlayDataFilter filter) => throw new NotSupportedException();
            public IReadOnlyList<ColumnVocabulary> GetVocabulary(int maxValuesPerField = 254) => throw new NotSupportedException();
            public PlayFileIndex GetFile(string filePath) => null;
            public void Dispose() { }
        }

        /// <summary>
        /// Always reports itself available, and MatchAsync returns the stored Response. Search
        /// throws.
        /// </summary>
        private sealed class AI : ILibraryAIService
        {
            public LibraryMatchResponse Response;
            public bool IsAvailable => true;
            public Task<LibrarySearchResponse> SearchAsync(LibrarySearchRequest request, CancellationToken ct) => throw new NotSupportedException();
            public Task<LibraryMatchResponse> MatchAsync(LibraryMatchRequest request, CancellationToken ct) => Task.FromResult(Response);
        }

        /// <summary>
        /// Three plays, shared by every test. No test changes Files.
        /// </summary>
        private static readonly Index Library = new Index { Files = new[] { @"/lib/Trips Right Sail.vsdx", @"/lib/Trips Left Wheel.vsdx", @"/lib/Ace Power.vsdx" } };

        private static List<PlayMatchRow> Rows(params string[] names)
            => names.Select((n, i) => new PlayMatchRow { Id = i + 1, QueryText = n }).ToList();

        [Fact]
        public async Task LocalMatchPicksTheBestNamedPlayForEveryRowOfAName()
        {
            var rows = Rows("trips right sail", "Trips-Right Sail", "Zebra");
            var published = new List<PlayMatchRow>();

            // No AI service or extension is given, so matching is local only and reports
            // NoExtensionMessage.
            var info = await PlayMatchService.MatchAsync(rows, new PlayMatchQueryOptions(), null, CancellationToken.None,
                a => a(), p => published.AddRange(p), new PlayMatchServices { Index = Library });

            Assert.Equal(PlayMatchService.NoExtensionMessage, info.Message);
            // Both spellings of the first name score 1.0 against Trips Right Sail and get the same
            // pick. Zebra shares no word with any play and stays unmatched, yet all three rows are
            // published.
            Assert.Equal(@"/lib/Trips Right Sail.vsdx", rows[0].ChosenPath);
            Assert.Equal(1.0, rows[0].Confidence);
            Assert.Equal(rows[0].ChosenPath, rows[1].ChosenPath);
            Assert.Null(rows[2].ChosenPath);
            Assert.Equal(3, published.Count);
        }

        [Fact]
        public async Task AIDecisionReplacesTheLocalPickAndFailureKeepsIt()
        {
            var rows = Rows("Trips Wheel");
            // FileId "f3" is the third file, Ace Power, which shares no word with "Trips Wheel",
            // so the AI decision replaces the local pick.
            var ai = new AI { Response = new LibraryMatchResponse { Results = { new LibraryMatchResult { Id = "r1", Status = "ok", FileId = "f3", Decision = "auto", Confidence = 0.9 } } } };
            var services = new PlayMatchServices { Index = Library, AI = ai, HasAIExtension = true };

            var info = await PlayMatchService.MatchAsync(rows, new PlayMatchQueryOptions(), null, CancellationToken.None, a => a(), null, services);
            Assert.True(info.UsedAI);
            Assert.Equal(PlayMatchService.MatchedByAIMessage, info.Message);
            Assert.Equal(@"/lib/Ace Power.vsdx", rows[0].ChosenPath);
            Assert.Equal("auto", rows[0].Decision);

            // An error reply makes the run fall back. UsedAI is false and the row goes back to the
            // local best, Trips Left Wheel, whose name score is 0.8.
            ai.Response = new LibraryMatchResponse { Error = "timeout" };
            info = await PlayMatchService.MatchAsync(rows, new PlayMatchQueryOptions(), null, CancellationToken.None, a => a(), null, services);
            Assert.False(info.UsedAI);
            Assert.Equal(PlayMatchService.FallbackMessage, info.Message);
            Assert.Equal(@"/lib/Trips Left Wheel.vsdx", rows[0].ChosenPath);
        }

        [Fact]
        public async Task WithoutIndexNothingIsMatched()
        {
            var rows = Rows("Sail");
            // With no index, null options and callbacks are accepted, and the run ends with
            // NoIndexMessage, leaving the row unmatched.
            var info = await PlayMatchService.MatchAsync(rows, null, null, CancellationToken.None, null, null, new PlayMatchServices());
            Assert.Equal(PlayMatchService.NoIndexMessage, info.Message);
            Assert.Null(rows[0].ChosenPath);
        }
    }
}
