using MileNor.Core.Models;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.Services;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// The video of a partner's play as a slot holds it: the clips of the chosen angles, the play's
    /// data and, with an image, a still of its first clip.
    /// </summary>
    public static class VideoHelper
    {
        /// <summary>
        /// The play's clips for the angles (id, name) in their order; an angle the play has no clip
        /// for is listed in AnglesNotFound, and the user is told.
        /// </summary>
        public static VideoInfo GetPlayVideoInfo(Play play, Dictionary<string, string> viewAngles, Dictionary<string, string> playData, string name, bool withImage, VideoTypes videoType, ILicenseManager licenseManager)
        {
            var videoInfo = new VideoInfo
            {
                Id = play.Id,
                Name = name,
                WithImage = withImage,
                VideoType = videoType,
                PlayData = playData,
                PlayAsJson = JsonConvert.SerializeObject(play),
                AnglesNotFound = new List<string>()
            };

            foreach (var angle in viewAngles)
            {
                var clip = play.Clips?.FirstOrDefault(x => x.AngleId == angle.Key);
                if (clip == null)
                {
                    videoInfo.AnglesNotFound.Add(angle.Value);
                    continue;
                }
                videoInfo.ViewAngles.Add(new ViewAngle
                {
                    Id = clip.AngleId,
                    Name = angle.Value,
                    IsCutup = clip.IsCutup,
                    Url = clip.Url,
                    MediaRef = clip.Id,
                    StartFrame = clip.FrameStart,
                    EndFrame = clip.FrameEnd
                });
            }

            if (videoInfo.MissingAngles)
            {
                MessageHandler.HandleWarning("Video", $"{name} has no clip for: {string.Join(", ", videoInfo.AnglesNotFound)}.");
            }
            else if (withImage)
            {
                videoInfo.ImageFileName = GetImage(videoInfo, licenseManager);
            }
            return videoInfo;
        }

        /// <summary>
        /// A copy of a slot's video for another slot, with a new still when it shows one (the
        /// first slot's still was removed once placed).
        /// </summary>
        public static VideoInfo GetPlayVideoInfo(VideoInfo info, ILicenseManager licenseManager)
        {
            var videoInfo = JsonConvert.DeserializeObject<VideoInfo>(JsonConvert.SerializeObject(info));
            if (videoInfo.WithImage)
            {
                videoInfo.ImageFileName = GetImage(videoInfo, licenseManager);
            }
            return videoInfo;
        }

        private static string GetImage(VideoInfo videoInfo, ILicenseManager licenseManager)
        {
            var angle = videoInfo.ViewAngles.FirstOrDefault(x => !string.IsNullOrEmpty(x.Url));
            return angle == null ? null : FFmpegService.GetStillImage($"{videoInfo.Name} ({angle.Name})", angle.Url, 0, 800, 450, licenseManager);
        }
    }
}
