/*
 * Checks PlayMatchStatus, which turns each row's chosen path, confidence and decision into a
 * status and a checked flag. Apply takes the rows and a set of file paths that are already listed.
 * MarkMatching and EndRun bracket a rerun, during which manual picks and the user's unchecks are
 * kept.
 */
using System.Collections.Generic;
using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Models;
using Xunit;

namespace MileNor.Tests.PlaybookCore
{
    public class PlayMatchStatusTests
    {
        private static PlayMatchRow Row(string name, string path, double confidence, string decision = null)
            => new PlayMatchRow { QueryText = name, ChosenPath = path, Confidence = confidence, Decision = decision };

        [Fact]
        public void LocalConfidenceAndAIDecisionSetStatusAndCheck()
        {
            var rows = new List<PlayMatchRow>
            {
                Row("Sail", @"C:\L\Sail.vsdx", 0.85),
                Row("Wheel", @"C:\L\Wheel.vsdx", 0.65),
                Row("Flood", @"C:\L\Flood.vsdx", 0.40),
                Row("Smash", @"C:\L\Smash.vsdx", 0.10, "auto"),
                Row("Mesh", @"C:\L\Mesh.vsdx", 0.99, "none"),
            };

            PlayMatchStatus.Apply(rows, new HashSet<string>());

            // Local confidence 0.85 gives Matched and checked, while 0.65 gives Review and 0.40
            // gives NoMatch, both unchecked. An "auto" decision is Matched even at 0.10, and
            // "none" is NoMatch even at 0.99, so the AI decision outranks confidence.
            Assert.Equal(new[] { PlayMatchStatus.Matched, PlayMatchStatus.Review, PlayMatchStatus.NoMatch, PlayMatchStatus.Matched, PlayMatchStatus.NoMatch },
                rows.ConvertAll(r => r.Status));
            Assert.Equal(new[] { true, false, false, true, false }, rows.ConvertAll(r => r.Selected));
        }

        [Fact]
        public void RepeatedNamesAndListedFilesAreNotCheckedAgain()
        {
            var rows = new List<PlayMatchRow>
            {
                Row("Sail", @"C:\L\Sail.vsdx", 0.9),
                Row("sail", @"C:\L\Sail.vsdx", 0.9),
                Row("Wheel", @"C:\L\Wheel.vsdx", 0.9),
            };

            // The listed path is lower case while the row's path is not, so the lookup ignores
            // case. The second Sail repeats the first name without case, so it is marked
            // DuplicateInFile, and only the first row counts as confirmed.
            PlayMatchStatus.Apply(rows, new HashSet<string> { @"c:\l\wheel.vsdx" });

            Assert.Equal(new[] { PlayMatchStatus.Matched, PlayMatchStatus.DuplicateInFile, PlayMatchStatus.AlreadyInList },
                rows.ConvertAll(r => r.Status));
            Assert.Single(PlayMatchStatus.Confirmed(rows));
        }

        [Fact]
        public void ManualPickStandsAndUserCheckSurvivesRerun()
        {
            var manual = Row("Sail", @"C:\L\Other.vsdx", 0.1, "none");
            manual.IsManual = true;
            var matched = Row("Wheel", @"C:\L\Wheel.vsdx", 0.9);
            var rows = new List<PlayMatchRow> { manual, matched };
            PlayMatchStatus.Apply(rows, null);
            matched.Selected = false; // the user unchecks it

            // During the rerun, rows show Matching. After Apply and EndRun, the manual row is
            // Picked and checked despite its "none" decision, and the user's uncheck on the
            // matched row is kept.
            PlayMatchStatus.MarkMatching(rows);
            Assert.Equal(PlayMatchStatus.Matching, matched.Status);
            PlayMatchStatus.Apply(rows, null);
            PlayMatchStatus.EndRun(rows);

            Assert.Equal(PlayMatchStatus.Picked, manual.Status);
            Assert.True(manual.Selected);
            Assert.Equal(PlayMatchStatus.Matched, matched.Status);
            Assert.False(matched.Selected);
        }
    }
}
