/*
 * Checks LocalPlayMatcher's word-based name score and how Decide picks a candidate and sets a
 * confidence for a row.
 */
using System.Collections.Generic;
using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Models;
using Xunit;

namespace MileNor.Tests.PlaybookCore
{
    public class LocalPlayMatcherTests
    {
        [Fact]
        public void SameNameScoresOneAndSharedWordsScoreTheirShare()
        {
            // Case, hyphens, repeated spaces and a trailing " - copy (1)" are ignored, giving 1.0.
            // "Trips Wheel" against "Trips Left Wheel" scores 0.8 to three places, and names with
            // no shared word score 0.0.
            Assert.Equal(1.0, LocalPlayMatcher.NameScore("trips right  sail", "Trips-Right Sail - copy (1)"));
            Assert.Equal(0.8, LocalPlayMatcher.NameScore("Trips Wheel", "Trips Left Wheel"), 3);
            Assert.Equal(0.0, LocalPlayMatcher.NameScore("Power", "Counter"));
        }

        [Fact]
        public void BestCandidateIsPickedAndATieIsLeftForReview()
        {
            var row = new PlayMatchRow
            {
                QueryText = "Sail",
                Candidates = new List<PlayMatchCandidate>
                {
                    new PlayMatchCandidate { FilePath = "/a/Wheel.vsdx", Name = "Wheel" },
                    new PlayMatchCandidate { FilePath = "/a/Sail.vsdx", Name = "Sail" },
                },
            };
            // A single exact-name candidate is chosen with confidence 1.0, and Decision is left
            // null.
            LocalPlayMatcher.Decide(row);
            Assert.Equal("/a/Sail.vsdx", row.ChosenPath);
            Assert.Equal(1.0, row.Confidence);
            Assert.Null(row.Decision);

            // A second candidate with the same name ties with the first, so confidence drops below
            // LocalMatchedThreshold and the row is left for review.
            row.Candidates.Add(new PlayMatchCandidate { FilePath = "/b/Sail.vsdx", Name = "Sail" });
            LocalPlayMatcher.Decide(row);
            Assert.True(row.Confidence < PlayMatchStatus.LocalMatchedThreshold);
        }
    }
}
