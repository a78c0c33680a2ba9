using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Models.FFMpeg;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace MileNor.Core.Services
{
    /// <summary>
    /// The older add-in's video work: clips cut from a video by time or frame range, clips joined
    /// into one file, a frame saved as a picture and a picture turned into a short video, each done
    /// by the ffmpeg program (ffmpeg.exe in the install folder or beside the add-in, else ffmpeg on
    /// the path). The partners' clips and the remote stills go to the video host, which runs FFmpeg
    /// on the server (routes "clip" and "image", as the newer line's VideoService posts them).
    /// </summary>
    public static class FFmpegService
    {
        private const string Program = "ffmpeg.exe";
        private const int ImageSeconds = 5;
        private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(5);

        /// <summary>
        /// The frames from startFrame to endFrame of the video as folder\name.mp4; its path.
        /// </summary>
        public static string GetClip(string folder, string name, string url, int startFrame, int endFrame)
        {
            var fileName = OutputFile(folder, name, ".mp4");
            Run($"-y -i \"{url}\" -vf \"trim=start_frame={startFrame}:end_frame={endFrame},setpts=PTS-STARTPTS\" -an \"{fileName}\"", fileName, false, true, null);
            return fileName;
        }

        /// <summary>
        /// The video from start to end (seconds) as folder\name.mp4; its path.
        /// </summary>
        public static string GetClip(string folder, string name, string url, double start, double end)
        {
            var fileName = OutputFile(folder, name, ".mp4");
            Run(string.Format(CultureInfo.InvariantCulture, "-y -ss {0} -i \"{1}\" -t {2} -c copy \"{3}\"", start, url, end - start, fileName), fileName, false, true, null);
            return fileName;
        }

        /// <summary>
        /// The clips joined in order into folder\name.mp4; its path, or null when there is no clip.
        /// </summary>
        public static string MergeClips(string folder, string name, IEnumerable<string> clips)
        {
            var files = clips?.Where(x => !string.IsNullOrEmpty(x)).ToList();
            if (files == null || files.Count == 0) return null;

            var fileName = OutputFile(folder, name, ".mp4");
            var listFile = Path.Combine(folder, Path.GetFileNameWithoutExtension(fileName) + ".txt");
            File.WriteAllLines(listFile, files.Select(x => $"file '{x.Replace("'", "'\\''")}'"));
            try
            {
                Run($"-y -f concat -safe 0 -i \"{listFile}\" -c copy \"{fileName}\"", fileName, false, true, null);
            }
            finally
            {
                File.Delete(listFile);
            }
            return fileName;
        }

        /// <summary>
        /// The angles' clips cut on the video host and joined into folder\name.mp4; its path, or
        /// null when no angle has a video.
        /// </summary>
        public static string GetClip(string folder, string name, IEnumerable<ClipRequest> clips, ILicenseManager licenseManager)
        {
            var list = clips?.Where(x => !string.IsNullOrEmpty(x.Url)).ToList();
            if (list == null || list.Count == 0) return null;

            var request = new RestRequest("clip", Method.Post);
            request.AddJsonBody(list);
            return Save(OutputFile(folder, name, ".mp4"), Send(request));
        }

        /// <summary>
        /// The frame at time (seconds) of the video, of the size asked, as name.png in the temp
        /// folder; its path.
        /// </summary>
        public static string GetStillImage(string name, string url, double time, int width, int height, ILicenseManager licenseManager)
        {
            var fileName = OutputFile(Path.GetTempPath(), name, ".png");
            Run(string.Format(CultureInfo.InvariantCulture, "-y -ss {0} -i \"{1}\" -frames:v 1 -s {2}x{3} \"{4}\"", time, url, width, height, fileName), fileName, false, true, licenseManager);
            return fileName;
        }

        /// <summary>
        /// The same frame taken on the video host, saved as name.png in the temp folder; its path.
        /// </summary>
        public static string GetStillImageRemote(string name, string url, double time, int width, int height, ILicenseManager licenseManager)
        {
            var request = new RestRequest("image", Method.Post);
            request.AddJsonBody(new { url, start = time, width, height });
            return Save(OutputFile(Path.GetTempPath(), name, ".png"), Send(request));
        }

        /// <summary>
        /// The picture as a short video of the size given (an even number of pixels each way),
        /// saved beside it with the .mp4 extension; its path. logVideo has ffmpeg write its report
        /// beside the video.
        /// </summary>
        public static string ImageToVideo(string imageFilename, System.Windows.Size size, bool logVideo, bool useShellExecute)
        {
            var fileName = Path.ChangeExtension(imageFilename, ".mp4");
            var width = (int)size.Width / 2 * 2;
            var height = (int)size.Height / 2 * 2;
            Run($"-y -loop 1 -i \"{imageFilename}\" -t {ImageSeconds} -vf scale={width}:{height} -pix_fmt yuv420p -c:v libx264 \"{fileName}\"", fileName, logVideo, useShellExecute, null);
            return fileName;
        }

        /// <summary>
        /// Runs ffmpeg with the arguments and waits for it; an exception when it fails or leaves
        /// no output file.
        /// </summary>
        private static void Run(string arguments, string outputFile, bool logVideo, bool useShellExecute, ILicenseManager licenseManager)
        {
            var startInfo = new ProcessStartInfo(FFmpegPath(licenseManager), (logVideo ? "-report " : "") + arguments)
            {
                UseShellExecute = useShellExecute,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                WorkingDirectory = Path.GetDirectoryName(outputFile)
            };
            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
                if (process.ExitCode != 0 || !File.Exists(outputFile))
                    throw new InvalidOperationException($"ffmpeg could not make {Path.GetFileName(outputFile)} (exit code {process.ExitCode}).");
            }
        }

        private static string FFmpegPath(ILicenseManager licenseManager)
        {
            var folders = new[] { licenseManager?.InstallFolder, Path.GetDirectoryName(typeof(FFmpegService).Assembly.Location) };
            return folders.Where(x => !string.IsNullOrEmpty(x)).Select(x => Path.Combine(x, Program)).FirstOrDefault(File.Exists) ?? "ffmpeg";
        }

        private static string OutputFile(string folder, string name, string extension)
        {
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, PlayFile.MakeValidFileName(name) + extension);
        }

        /// <summary>
        /// Posts the request to the video host and gives back the media it returns (VideoService posts through it too).
        /// </summary>
        public static byte[] Send(RestRequest request)
        {
            var options = new RestClientOptions(ServiceRegistry.HostService.VideoHost) { MaxTimeout = (int)Timeout.TotalMilliseconds };
            using (var client = new RestClient(options))
            {
                var response = client.Execute(request);
                if (!response.IsSuccessful || response.RawBytes == null)
                    throw new InvalidOperationException($"The video service could not process the request ({(int)response.StatusCode} {response.ErrorMessage ?? response.StatusDescription}).", response.ErrorException);
                return response.RawBytes;
            }
        }

        private static string Save(string fileName, byte[] data)
        {
            File.WriteAllBytes(fileName, data);
            return fileName;
        }
    }
}
