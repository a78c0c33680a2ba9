/*
 * Checks how PlaySearchComposer turns AI library filters into a local play filter, and how it
 * merges search results into one order. FiltersFromResponse takes the returned filters, the column
 * names that were sent and a list that collects rejected columns. OrderResults combines local
 * hits, server ranks and an id-to-path map, and reports through its out value how many results are
 * pinned at the top.
 */
using System.Collections.Generic;
using MileNor.Core.Indexing;
using MileNor.Core.Models.AI.Library;
using MileNor.Playbook.Services;
using Xunit;

namespace MileNor.Tests.Playbook
{
    public class PlaySearchComposerTests
    {
        /// <summary>
        /// Builds one candidate value with its probability. The tests use 0.3 and 0.6, which fall
        /// on either side of the cut-off that decides whether a value is kept.
        /// </summary>
        private static LibraryFilterValue V(string value, double probability) => new LibraryFilterValue { Value = value, Probability = probability };

        [Fact]
        public void OnlySentColumnsAndLikelyValuesBecomeFilters()
        {
            var rejected = new List<string>();
            var filters = new[]
            {
                new LibraryFilter { Column = "Formation", Op = "eq", Values = { V("Spread", 0.9), V(" spread ", 0.8), V("Trips", 0.3) } },
                new LibraryFilter { Column = "Down", Op = "gte", Values = { V("3", 0.6) } },
                new LibraryFilter { Column = "Coach", Values = { V("Smith", 0.9) } },
            };

            var filter = PlaySearchComposer.FiltersFromResponse(filters, new[] { "Formation", "Down" }, null, rejected);

            Assert.Equal(2, filter.Clauses.Count);
            // Only "Spread" survives. " spread " counts as the same value once it is trimmed and
            // compared without case, and "Trips" at 0.3 is dropped, while the Down value at 0.6 is
            // kept.
            Assert.Equal(new[] { "Spread" }, filter.Clauses[0].Values);
            // The "gte" op string becomes FilterOp.GreaterThanOrEqual.
            Assert.Equal(FilterOp.GreaterThanOrEqual, filter.Clauses[1].Op);
            // Coach was not among the sent columns, so it is reported in rejected instead of
            // becoming a clause.
            Assert.Equal(new[] { "Coach" }, rejected);
        }

        [Fact]
        public void OffenseFilterLeavesOutKickoffs()
        {
            var filters = new[] { new LibraryFilter { Column = "ODK", Values = { V("O", 0.9) } } };

            var filter = PlaySearchComposer.FiltersFromResponse(filters, new[] { "ODK" }, null, null);

            // An "O" filter on ODK must match an offensive row but reject a row whose ODK is
            // "Kickoff".
            Assert.True(filter.Matches(new Dictionary<string, string> { { "ODK", "O" } }, null));
            Assert.False(filter.Matches(new Dictionary<string, string> { { "ODK", "Kickoff" } }, null));
        }

        [Fact]
        public void DefensivePersonnelFilterFindsThePlaysDefensivePersonnel()
        {
            var filters = new[] { new LibraryFilter { Column = "def_personnel", Values = { V("Nickel", 0.9) } } };

            var filter = PlaySearchComposer.FiltersFromResponse(filters, new[] { "def_personnel" }, null, null);

            // The sent column def_personnel is checked against the row field
            // play.defense.personnel, so the column name is translated into the row's field key.
            Assert.True(filter.Matches(new Dictionary<string, string> { { "play.defense.personnel", "Nickel" } }, null));
        }

        [Fact]
        public void ExactMatchesLeadThenRelevantRanksThenLocalHits()
        {
            var hits = new[]
            {
                new PlaySearchHit { FilePath = "a.vsdx" },
                new PlaySearchHit { FilePath = "b.vsdx", ExactName = true },
            };
            var ranked = new[] { new LibraryRank { Id = "1", Relevance = 0.1 }, new LibraryRank { Id = "2", Relevance = 0.9 } };
            var ids = new Dictionary<string, string> { { "1", "c.vsdx" }, { "2", "d.vsdx" } };

            var ordered = PlaySearchComposer.OrderResults(hits, ranked, ids, null, null, out var pinned);

            // The exact-name hit b.vsdx leads, then d.vsdx from rank "2" at relevance 0.9, then
            // the plain local hit a.vsdx. c.vsdx from rank "1" at relevance 0.1 is left out, and
            // pinned counts the one exact match.
            Assert.Equal(new[] { "b.vsdx", "d.vsdx", "a.vsdx" }, ordered);
            Assert.Equal(1, pinned);
        }
    }
}
