/*
 * Checks that LibraryAIBudget.Chunk trims a library match request before it is sent. Candidate ids
 * not among the request's files are removed, repeats are removed, and a query left with no
 * candidates drops out of the batch.
 */
using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Models.AI.Library;
using Xunit;

namespace MileNor.Tests.Core
{
    public class LibraryAIBudgetTests
    {
        // A match request is sent only with candidates it carries: unknown and repeated ids are
        // dropped, and a query left with none is not sent.
        [Fact]
        public void ChunkSendsOnlyQueriesWithKnownCandidates()
        {
            // q1 lists f1 twice and the unknown x9, while q2 names only the unknown x8, so q2 has
            // nothing left after filtering.
            var request = new LibraryMatchRequest
            {
                Source = LibraryMatchRequest.HudlSource,
                Files = new List<LibraryFile> { new LibraryFile { Id = "f1", Name = "Dive Right" }, new LibraryFile { Id = "f2", Name = "Sweep" } },
                Queries = new List<LibraryMatchQuery>
                {
                    new LibraryMatchQuery { Id = "q1", Name = "Dive", CandidateIds = new List<string> { "f1", "x9", "f1", "f2" } },
                    new LibraryMatchQuery { Id = "q2", Name = "Pass", CandidateIds = new List<string> { "x8" } },
                }
            };

            var batches = LibraryAIBudget.Chunk(request);

            // Two files and one surviving query fit in a single batch, so Chunk returns exactly
            // one.
            var batch = Assert.Single(batches);
            var query = Assert.Single(batch.Queries);
            Assert.Equal("q1", query.Id);
            // The list f1, x9, f1, f2 becomes f1, f2: x9 and the second f1 are gone and
            // first-appearance order is kept.
            Assert.Equal(new[] { "f1", "f2" }, query.CandidateIds);
            // Files are compared after sorting, because this test does not pin down their order
            // within the batch.
            Assert.Equal(new[] { "f1", "f2" }, batch.Files.Select(f => f.Id).OrderBy(x => x));
        }
    }
}
