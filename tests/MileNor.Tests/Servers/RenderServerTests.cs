using System.Collections.Generic;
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
        private sealed class Settings : AddInSettings
        {
            public override void Save() { }
            protected override Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets() => new Dictionary<string, List<JALRITECColumnSet>>();
            public override void AddSettings(string type, string path, IEnumerable<string> libraryFolders) { }
            protected override bool IsConfigured => true;
        }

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
                var plays = new[] { new PlayData { PlayId = 41, Data = new Dictionary<string, string> { { "PlayNo", "7" }, { "Wk", "3" } } } };

                var card = PFFAPIService.DownloadPlayCards(plays, options, "key").Single();
                Assert.Equal(41, card.Info.LANTATRAPlayId);
                Assert.Equal(new[] { "PlayNo", "Wk" }, card.Data.Keys);
            }
        }

        [Fact]
        public void ClipsAreJoinedAndFramesAreDrawnAtTheSizeAsked()
        {
            using (Start("Video"))
            {
                var first = Path.GetTempFileName();
                var second = Path.GetTempFileName();
                File.WriteAllBytes(first, new byte[] { 1, 2 });
                File.WriteAllBytes(second, new byte[] { 3 });
                var video = new VideoService();

                var clip = video.GetClip(Path.GetTempPath(), "joined", new[] { new ClipRequest { Url = new System.Uri(first).AbsoluteUri }, new ClipRequest { Url = new System.Uri(second).AbsoluteUri } });
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(clip));
                Assert.Equal(new byte[] { 1, 2 }, video.ConvertImageToMP4(first));
                using (var frame = System.Drawing.Image.FromStream(new MemoryStream(video.GetImage("http://127.0.0.1/p1.mp4", 2.5, 64, 36))))
                    Assert.Equal(new System.Drawing.Size(64, 36), frame.Size);
            }
        }
    }
}
