/*
 * Checks that LANTATRASettings.GetImportOptions builds its ImportOptions from the play diagram
 * setting whose Name matches SelectedPlayDiagramSetting. The play id column is copied from the
 * settings themselves.
 */
using System.Collections.Generic;
using MileNor.Core.LANTATRA;
using MileNor.Core.Models;
using Xunit;

namespace MileNor.Tests.Core
{
    public class LANTATRAImportOptionsTests
    {
        // The import takes the selected diagram settings; a bare extension gets its dot and the
        // defense position settings fall back to the offense ones.
        [Fact]
        public void ImportOptionsComeFromTheSelectedDiagramSettings()
        {
            // There are two diagram settings with different leagues and only "Base" is selected,
            // so League coming back as "hs" shows the lookup went by name rather than taking the
            // first entry ("ncaa").
            var settings = new LANTATRASettings
            {
                SelectedPlayDiagramSetting = "Base",
                DataFileLANTATRAPlayIdColumn = "PlayId",
                PlayDiagramSettings = new List<PlayDiagramSettings>
                {
                    new PlayDiagramSettings { Name = "Other", League = "ncaa" },
                    new PlayDiagramSettings { Name = "Base", League = "hs", LANTATRAPositionType = LANTATRAPositionType.Roster, UsePosition = true },
                }
            };

            var options = settings.GetImportOptions(@"C:\Plays", "pdf", false, new Dictionary<string, string>());

            Assert.Equal("hs", options.League);
            // The extension is passed without a dot and comes back as ".pdf".
            Assert.Equal(".pdf", options.FileExtension);
            // Only the offense position settings are set on "Base", and the Def values asserted
            // here, Roster and true, match them.
            Assert.Equal(LANTATRAPositionType.Roster, options.LANTATRAPositionTypeDef);
            Assert.True(options.UsePositionDef);
            Assert.Equal("PlayId", options.LANTATRAPlayIdColumn);
        }
    }
}
