/*
 * Builds a 4-second, 25 fps test video with the ffmpeg command-line tool. FFmpegService.GetClip
 * then cuts two angles from it, and MergeClips joins them. ffprobe then checks the joined file's
 * name and length.
 */
using System.Diagnostics;
using System.IO;
using MileNor.Core.Services;
using Xunit;

namespace MileNor.Tests.Older
{
    public class FFmpegServiceTests
    {
        // A motion video slot gets each angle cut by its frame range and the cuts joined in order
        // into one video (needs ffmpeg on the path).
        [Fact]
        public void AnglesAreCutByFramesAndJoinedInOrder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "older2-ffmpeg");
            Directory.CreateDirectory(folder);
            var source = Path.Combine(folder, "source.mp4");
            // Waiting for exit ensures the source file is complete before GetClip reads it.
            using (var make = Process.Start(new ProcessStartInfo("ffmpeg", $"-v error -y -f lavfi -i testsrc=duration=4:size=160x120:rate=25 -pix_fmt yuv420p \"{source}\"") { UseShellExecute = false }))
                make.WaitForExit();

            // At 25 fps, frames 0 to 50 span 2 s and frames 25 to 50 span 1 s, so the merged video
            // is expected to run 3.0 s.
            var wide = FFmpegService.GetClip(folder, "07 (Wide)", source, 0, 50);
            var endZone = FFmpegService.GetClip(folder, "07 (End Zone)", source, 25, 50);
            var merged = FFmpegService.MergeClips(folder, "07", new[] { wide, endZone });

            Assert.Equal(Path.Combine(folder, "07.mp4"), merged);
            // The last argument compares to one decimal place, which allows small container
            // rounding.
            Assert.Equal(3.0, Duration(merged), 1);
        }

        private static double Duration(string file)
        {
            using (var probe = Process.Start(new ProcessStartInfo("ffprobe", $"-v error -show_entries format=duration -of csv=p=0 \"{file}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // Reading all output before waiting keeps a full pipe from stalling ffprobe.
                var output = probe.StandardOutput.ReadToEnd();
                probe.WaitForExit();
                return double.Parse(output.Trim(), System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
