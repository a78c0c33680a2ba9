// Stand-in for the video host (009's VideoService; FFMpeg on the real server): convert hands back
// the posted picture's bytes as the "video", clip cuts each clip's video (read from its file or http
// address) to the range it asks for and joins them with ffmpeg, and image draws a PNG of the size
// asked, naming the video and the time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace MileNor.Servers
{
    public sealed partial class HostServer
    {
        void Video(HttpListenerContext context, string route)
        {
            var request = context.Request;
            if (request.HttpMethod != "POST") { Reply(context, 405, new JObject { ["message"] = request.HttpMethod + " is not served" }); return; }
            if (route == "convert")
            {
                var file = (ReadFiles(request) as JArray)?.FirstOrDefault(f => f["fileName"] != null);
                if (file == null) { Reply(context, 400, new JObject { ["message"] = "No file was posted." }); return; }
                ReplyFile(context, Convert.FromBase64String((string)file["content"]), "video/mp4");
            }
            else if (route == "clip")
            {
                var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-clip-" + Guid.NewGuid().ToString("N"))).FullName;
                try
                {
                    var parts = new List<string>();
                    using (var web = new WebClient())
                        foreach (var clip in (ReadJson(request) as JArray ?? new JArray()))
                        {
                            var file = Path.Combine(folder, parts.Count + ".source");
                            web.DownloadFile((string)clip["url"], file);
                            parts.Add(Cut(file, clip, Path.Combine(folder, parts.Count + ".mp4")));
                        }
                    var joined = Path.Combine(folder, "joined.mp4");
                    if (parts.Count > 1)
                    {
                        File.WriteAllLines(Path.Combine(folder, "list.txt"), parts.Select(p => $"file '{p}'"));
                        FFmpeg($"-f concat -safe 0 -i \"{Path.Combine(folder, "list.txt")}\" \"{joined}\"");
                    }
                    ReplyFile(context, parts.Count == 0 ? new byte[0] : File.ReadAllBytes(parts.Count > 1 ? joined : parts[0]), "video/mp4");
                }
                finally { Directory.Delete(folder, true); }
            }
            else if (route == "image")
            {
                var asked = ReadJson(request) as JObject ?? new JObject();
                using (var image = new Bitmap(Math.Max(1, (int)asked["width"]), Math.Max(1, (int)asked["height"])))
                using (var memory = new MemoryStream())
                {
                    using (var graphics = Graphics.FromImage(image))
                    {
                        graphics.Clear(Color.DarkGreen);
                        graphics.DrawString($"{asked["url"]} @ {asked["start"]}s", SystemFonts.DefaultFont, Brushes.White, 2, 2);
                    }
                    image.Save(memory, ImageFormat.Png);
                    ReplyFile(context, memory.ToArray(), "image/png");
                }
            }
            else Reply(context, 404, new JObject { ["message"] = "Not served: " + route });
        }

        /// <summary>The clip's range of the file (its frames, else its seconds) as an MP4; the file itself when it asks for none.</summary>
        static string Cut(string file, JToken clip, string cut)
        {
            var (startFrame, endFrame, start, end) = ((int?)clip["startFrame"], (int?)clip["endFrame"], (double?)clip["start"], (double?)clip["end"]);
            if (startFrame != null && endFrame != null)
                FFmpeg($"-i \"{file}\" -vf \"trim=start_frame={startFrame}:end_frame={endFrame},setpts=PTS-STARTPTS\" -an \"{cut}\"");
            else if (start != null || end != null)
                FFmpeg(string.Format(CultureInfo.InvariantCulture, "-ss {0} -i \"{1}\" {2} \"{3}\"", start ?? 0, file, end == null ? "" : string.Format(CultureInfo.InvariantCulture, "-t {0}", end - (start ?? 0)), cut));
            else return file;
            return cut;
        }

        static void FFmpeg(string arguments)
        {
            using (var ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", "-y -loglevel error " + arguments) { UseShellExecute = false, RedirectStandardError = true }))
            {
                var errors = ffmpeg.StandardError.ReadToEnd();
                ffmpeg.WaitForExit();
                if (ffmpeg.ExitCode != 0) throw new InvalidOperationException("ffmpeg: " + errors);
            }
        }
    }
}
