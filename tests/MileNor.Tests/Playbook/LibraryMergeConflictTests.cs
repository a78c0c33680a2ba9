/*
 * Checks how a library merge conflict picks its effective name from its resolution, and how it
 * tests its combined reason flags.
 */
using MileNor.Playbook.Archive;
using Xunit;

namespace MileNor.Tests.Playbook
{
    public class LibraryMergeConflictTests
    {
        [Fact]
        public void ANewNameLandsOnlyWhenTheLibraryIsAddedAsNew()
        {
            // With the default resolution, the expected name is NewName trimmed of its spaces.
            var conflict = new LibraryMergeConflict { IncomingName = "Offense", NewName = "  Offense 2 " };
            Assert.Equal("Offense 2", conflict.EffectiveName);

            conflict.Resolution = MergeResolution.Overwrite;
            // Overwrite ignores NewName and keeps IncomingName.
            Assert.Equal("Offense", conflict.EffectiveName);
        }

        [Fact]
        public void AConflictHasACombinedReasonOnlyWhenItCarriesEveryPart()
        {
            var conflict = new LibraryMergeConflict { Reasons = MergeConflictReasons.NameMatch };

            Assert.True(conflict.HasReason(MergeConflictReasons.NameMatch));
            // A combined mask passes only if every flag in it is set, and PathMatch is missing
            // here.
            Assert.False(conflict.HasReason(MergeConflictReasons.NameMatch | MergeConflictReasons.PathMatch));
        }
    }
}
