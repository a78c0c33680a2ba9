// Stand-in for the video host (009's VideoService; FFMpeg on the real server): convert hands back
// the posted picture's bytes as the "video", clip joins the bytes that each clip's address (a file
// or http address) holds, and image draws a PNG of the size asked, naming the video and the time.
using System;
using System.Drawing;
using System.Drawing.Imaging;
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
                using (var joined = new MemoryStream())
                using (var web = new WebClient())
                {
                    foreach (var clip in (ReadJson(request) as JArray ?? new JArray()))
                    {
                        var bytes = web.DownloadData((string)clip["url"]);
                        joined.Write(bytes, 0, bytes.Length);
                    }
                    ReplyFile(context, joined.ToArray(), "video/mp4");
                }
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
    }
}
