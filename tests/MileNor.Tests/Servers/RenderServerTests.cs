/*
 * Starts a HostServer under a host key and points Registry at it by mapping that key to "dev" in
 * the settings' HostEnvironments. It then calls PFFAPIService and VideoService and checks what
 * comes back. Each test wraps the server in using, so the server is disposed when the test ends.
 * The clip test also needs ffmpeg and ffprobe to be runnable, because it makes its source video
 * and measures its result with them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MileNor.Core.LANTATRA;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models.FFMpeg;
using MileNor.Integrations.Core.Services;
using MileNor.Servers;
using Xunit;

namespace MileNor.Tests.Servers
{
    /// <summary>The LANTATRA play cards and the video host's media through their clients, on the Dev endpoints that HostEnvironments selects.</summary>
    public class RenderServerTests
    {
        /// <summary>
        /// Settings with nothing to save or add and no add-in column sets, which report themselves
        /// configured; Start fills in only HostEnvironments.
        /// </summary>
        private sealed class Settings : AddInSettings
        {
            public override void Save() { }
            protected override Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets() => new Dictionary<string, List<JALRITECColumnSet>>();
            public override void AddSettings(string type, string path, IEnumerable<string> libraryFolders) { }
            protected override bool IsConfigured => true;
        }

        /// <summary>
        /// The caller owns the returned server and disposes it.
        /// </summary>
        private static HostServer Start(string hostKey)
        {
            var server = new HostServer();
            server.Start(hostKey);
            Registry.Start(new Settings { HostEnvironments = new Dictionary<string, string> { { hostKey, "dev" } } });
            return server;
        }

        [Fact]
        public void PlayCardsCarryThePlaysTheyWereAskedForWithTheirColumnNames()
        {
            using (Start("LANTATRA"))
            {
                var options = new ImportOptions
                {
                    League = "NCAA", RenderSettings = new List<RenderSettings>(), BackGroundSettings = new BackgroundSettings(),
                    OffenseJerseyLabels = new List<JerseyLabelMapping>(), DefenseJerseyLabels = new List<JerseyLabelMapping>(),
                };
                // One play with id 41 and two data columns; Single below fails unless exactly one
                // card comes back for it.
                var plays = new[] { new PlayData { PlayId = 41, Data = new Dictionary<string, string> { { "PlayNo", "7" }, { "Wk", "3" } } } };

                var card = PFFAPIService.DownloadPlayCards(plays, options, "key").Single();
                Assert.Equal(41, card.Info.LANTATRAPlayId);
                // Assert.Equal on sequences also checks order, so the keys must come back as
                // PlayNo then Wk.
                Assert.Equal(new[] { "PlayNo", "Wk" }, card.Data.Keys);
            }
        }

        [Fact]
        public void ClipsAreCutToTheirRangesAndJoinedAndFramesAreDrawnAtTheSizeAsked()
        {
            using (Start("Video"))
            {
                var source = Path.Combine(Path.GetTempPath(), "milenor-clip-source.mp4");
                // Makes a 4-second 160x120 test pattern at 25 fps; WaitForExit makes sure the file
                // is fully written before the service reads it.
                using (var make = Process.Start(new ProcessStartInfo("ffmpeg", $"-v error -y -f lavfi -i testsrc=duration=4:size=160x120:rate=25 -pix_fmt yuv420p \"{source}\"") { UseShellExecute = false }))
                    make.WaitForExit();
                var video = new VideoService();

                // a playlist's clips: seconds 1 to 2.5 of one angle, frames 25 to 75 of another
                var clip = video.GetClip(Path.GetTempPath(), "joined", new[] { new ClipRequest { Url = new System.Uri(source).AbsoluteUri, Start = 1, End = 2.5 }, new ClipRequest { Url = new System.Uri(source).AbsoluteUri, StartFrame = 25, EndFrame = 75 } });
                // Expected length is 2.5 − 1 = 1.5 s from the first request plus (75 − 25) / 25 =
                // 2 s from the second, so 3.5 s; precision 1 rounds both values to one decimal
                // place before comparing.
                using (var probe = Process.Start(new ProcessStartInfo("ffprobe", $"-v error -show_entries format=duration -of csv=p=0 \"{clip}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
                    Assert.Equal(3.5, double.Parse(probe.StandardOutput.ReadToEnd().Trim(), System.Globalization.CultureInfo.InvariantCulture), 1);
                // The service is expected to hand back the file's bytes unchanged, here {1, 2}.
                Assert.Equal(new byte[] { 1, 2 }, video.ConvertImageToMP4(WriteBytes(new byte[] { 1, 2 })));
                // Only the decoded frame's size is checked, against the 64 by 36 that was asked
                // for.
                using (var frame = System.Drawing.Image.FromStream(new MemoryStream(video.GetImage("http://127.0.0.1/p1.mp4", 2.5, 64, 36))))
                    Assert.Equal(new System.Drawing.Size(64, 36), frame.Size);
            }
        }

        /// <summary>
        /// GetTempFileName creates an empty file with a unique name, which is then overwritten with
        /// the bytes.
        /// </summary>
        private static string WriteBytes(byte[] bytes)
        {
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, bytes);
            return file;
        }
    }
}
