using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;
using Xunit;

namespace MileNor.Tests.Older
{
    public class VideoHelperTests
    {
        // A partner play's video in a slot holds the clips of the chosen angles in the chosen
        // order (by angle id, named as chosen), and a copy for another slot keeps them and its
        // placeholder.
        [Fact]
        public void VideoHoldsTheChosenAnglesClipsInTheirOrder()
        {
            var play = new Play
            {
                Id = "p9",
                Name = "Trips Right",
                Clips = new List<Clip>
                {
                    new Clip { Id = "c1", AngleId = "a1", Angle = "Wide", Url = "http://localhost/c1.mp4", FrameStart = 10, FrameEnd = 90 },
                    new Clip { Id = "c2", AngleId = "a2", Angle = "EZ", Url = "http://localhost/c2.mp4", FrameStart = 5, FrameEnd = 70 },
                }
            };
            var angles = new Dictionary<string, string> { { "a2", "End Zone" }, { "a1", "Sideline" } };

            var video = VideoHelper.GetPlayVideoInfo(play, angles, new Dictionary<string, string> { { "DN", "3" } }, "01-Week 1", false, VideoTypes.Hudl, null);
            video.PlaceholderFilename = "/tmp/01-Week 1-Placeholder.pptx";
            var copy = VideoHelper.GetPlayVideoInfo(video, null);

            Assert.False(video.MissingAngles);
            Assert.Equal("End Zone-Sideline", copy.ViewAnglesAsString);
            Assert.Equal(new[] { "http://localhost/c2.mp4", "http://localhost/c1.mp4" }, copy.ViewAngles.Select(x => x.Url));
            Assert.Equal(10, copy.ViewAngles[1].StartFrame);
            Assert.Equal(video.PlaceholderFilename, copy.PlaceholderFilename);
        }
    }
}
