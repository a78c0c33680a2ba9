using System.Collections.Generic;
using System.IO;
using System.Linq;
using MileNor.Core.LearnToWin;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.Servers;
using Xunit;

namespace MileNor.Tests.Servers
{
    /// <summary>The LearnToWin export (B11) through its client, pointed at the server stand-in by the LearnToWinAPIHost setting.</summary>
    public class LearnToWinExportTests
    {
        private sealed class Settings : AddInSettings
        {
            public override void Save() { }
            protected override Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets() => new Dictionary<string, List<JALRITECColumnSet>>();
            public override void AddSettings(string type, string path, IEnumerable<string> libraryFolders) { }
            protected override bool IsConfigured => true;
        }

        [Fact]
        public void AnExportedPlayIsListedInItsNewFolder()
        {
            var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/coach/";
            using (var server = new HostServer())
            {
                server.Start("LearnToWin", url);
                Registry.Start(new Settings { LearnToWinAPIHost = url.TrimEnd('/') });
                var play = Path.Combine(Path.GetTempPath(), "Trips Right.png");
                System.IO.File.WriteAllBytes(play, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });

                Assert.True(LearnToWinAPIService.Login("coach@example.org", "secret"));
                int folder = LearnToWinAPIService.AddFolder("Week 1", new List<int>());
                Assert.True(LearnToWinAPIService.UploadFile(folder, play));

                Assert.Contains(LearnToWinAPIService.GetFolders(), f => f.Title == "Week 1");
                Assert.Equal("Trips Right.png", LearnToWinAPIService.GetFilesForFolder(folder).Single().Title);
            }
        }
    }
}
