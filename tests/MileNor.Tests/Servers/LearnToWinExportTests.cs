/*
 * Starts HostServer for "LearnToWin" on a free local port and points the LearnToWinAPIHost setting
 * at it. It then logs in, creates a folder and uploads five files into it. The folder list must
 * include the new folder, and the folder's files must come back with the uploaded names.
 */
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
        public void ExportedPlaysAreListedInTheirNewFolder()
        {
            // The URL ends with a slash, which is trimmed for the setting.
            var url = "http://127.0.0.1:" + LocalPort.Free() + "/api/coach/";
            using (var server = new HostServer())
            {
                server.Start("LearnToWin", url);
                Registry.Start(new Settings { LearnToWinAPIHost = url.TrimEnd('/') });
                // five plays: more than the two connections that the runtime opens to one host
                var plays = Enumerable.Range(1, 5).Select(i => Path.Combine(Path.GetTempPath(), "Trips Right " + i + ".png")).ToList();
                // Each file holds the same four bytes. Only the names are checked below.
                foreach (var play in plays) System.IO.File.WriteAllBytes(play, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });

                Assert.True(LearnToWinAPIService.Login("coach@example.org", "secret"));
                // AddFolder returns the folder id that the uploads and the listing use.
                int folder = LearnToWinAPIService.AddFolder("Week 1", new List<int>());
                foreach (var play in plays) Assert.True(LearnToWinAPIService.UploadFile(folder, play));

                Assert.Contains(LearnToWinAPIService.GetFolders(), f => f.Title == "Week 1");
                // Assert.Equal on sequences also checks order: the titles must come back as "Trips
                // Right 1.png" through "Trips Right 5.png" in upload order.
                Assert.Equal(plays.Select(Path.GetFileName), LearnToWinAPIService.GetFilesForFolder(folder).Select(f => f.Title));
            }
        }
    }
}
