/*
 * Checks PlayMatchMapping, which prepares rows for a server match request and writes the reply
 * back. CollapseCopies removes copy variants, and Group merges rows by normalised name.
 * BuildRequest turns the groups into a batch whose query ids come from each lead row's id.
 * ApplyResponse updates the lead row from the matching result and returns a summary with shadow,
 * kept-local and failed flags.
 */
using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Models.AI.Library;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Services;
using Xunit;

namespace MileNor.Tests.PlaybookCore
{
    public class PlayMatchMappingTests
    {
        /// <summary>
        /// The candidate name is the file name without its extension.
        /// </summary>
        private static PlayMatchCandidate C(string path) => new PlayMatchCandidate { FilePath = path, Name = System.IO.Path.GetFileNameWithoutExtension(path) };

        [Fact]
        public void CopiesCollapseToTheBasePlayOfTheSameFolder()
        {
            var kept = PlayMatchMapping.CollapseCopies(new[] { C("/a/Sail - copy.vsdx"), C("/a/Sail.vsdx"), C("/a/Sail (2).vsdx"), C("/b/Sail - copy.vsdx") });

            // In /a, both " - copy" and " (2)" collapse onto Sail.vsdx. /b has no base file, so
            // its copy is kept.
            Assert.Equal(new[] { "/a/Sail.vsdx", "/b/Sail - copy.vsdx" }, kept.Select(c => c.FilePath));
        }

        [Fact]
        public void RowsGroupByNameAndManualRowsStayOut()
        {
            var rows = new List<PlayMatchRow>
            {
                new PlayMatchRow { QueryText = "Trips Sail" },
                new PlayMatchRow { QueryText = "trips-sail" },
                new PlayMatchRow { QueryText = "Trips Sail", IsManual = true },
                new PlayMatchRow { QueryText = "Wheel" },
            };

            var groups = PlayMatchMapping.Group(rows);

            // The two spellings of Trips Sail form one group of 2, the manual row is left out, and
            // Wheel forms its own group. The first row is the lead.
            Assert.Equal(new[] { 2, 1 }, groups.Select(g => g.Rows.Count));
            Assert.Same(rows[0], groups[0].Lead);
        }

        private static PlayMatchBatch Batch(PlayMatchRow lead)
        {
            var group = new PlayMatchGroup { Lead = lead };
            group.Rows.Add(lead);
            // Every candidate path is turned into an empty LibraryFile, so only the ids given by
            // BuildRequest link results back to candidates.
            return PlayMatchMapping.BuildRequest(new[] { group }, (path, id) => new LibraryFile(), "Excel");
        }

        [Fact]
        public void ServerPickIsAppliedShadowChangesNothingAndANoneKeepsTheLocalPickForReview()
        {
            var lead = new PlayMatchRow { Id = 7, QueryText = "Sail", Candidates = new List<PlayMatchCandidate> { C("/a/Sail.vsdx"), C("/a/Wheel.vsdx") } };
            var batch = Batch(lead);
            // The query id is "r" followed by the lead row's id 7.
            Assert.Equal("r7", batch.Request.Queries.Single().Id);

            var result = new LibraryMatchResult { Id = "r7", Status = "ok", FileId = "f2", Decision = "auto", Confidence = 0.9 };
            // In shadow mode the result is reported but nothing is written to the row.
            var shadow = PlayMatchMapping.ApplyResponse(batch, new LibraryMatchResponse { Mode = "shadow", Results = { result } });
            Assert.True(shadow.Shadow);
            Assert.Null(lead.ChosenPath);

            PlayMatchMapping.ApplyResponse(batch, new LibraryMatchResponse { Results = { result } });
            // FileId "f2" resolves to the second candidate, Wheel.vsdx, so file ids follow
            // candidate order.
            Assert.Equal("/a/Wheel.vsdx", lead.ChosenPath);
            Assert.Equal("auto", lead.Decision);

            lead.ChosenPath = "/a/Sail.vsdx"; lead.Decision = null; lead.Confidence = 0.95;
            // A "none" decision keeps the local pick but sets Decision to "review" and lowers
            // confidence from 0.95 to 0.79. KeptLocal counts that one row.
            var kept = PlayMatchMapping.ApplyResponse(batch, new LibraryMatchResponse { Results = { new LibraryMatchResult { Id = "r7", Status = "ok", Decision = "none" } } });
            Assert.Equal(1, kept.KeptLocal);
            Assert.Equal("/a/Sail.vsdx", lead.ChosenPath);
            Assert.Equal("review", lead.Decision);
            Assert.Equal(0.79, lead.Confidence);

            // A degraded reply with no results marks the batch as failed.
            Assert.True(PlayMatchMapping.ApplyResponse(batch, new LibraryMatchResponse { Degraded = true }).Failed);
        }
    }
}
