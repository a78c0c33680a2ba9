using MileNor.Core.Services;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.FFMpeg;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    /// Cuts clips, grabs frames and turns pictures into videos on the video host (FFMpeg on the
    /// server): each request is posted there and the media it returns is handed back or saved.
    /// </summary>
    public class VideoService : IVideoService
    {
        /// <summary>
        /// A still picture as a short MP4 (a title or a drawing between clips).
        /// </summary>
        public byte[] ConvertImageToMP4(string filename)
        {
            var request = new RestRequest("convert", Method.Post);
            request.AddFile("file", filename);
            return FFmpegService.Send(request);
        }

        /// <summary>
        /// The clips joined into one MP4 saved as path\name.mp4; the file's path, or null when
        /// there is nothing to cut.
        /// </summary>
        public string GetClip(string path, string name, IEnumerable<ClipRequest> clips)
        {
            var list = clips?.Where(x => !string.IsNullOrEmpty(x.Url)).ToList();
            if (list == null || list.Count == 0) return null;

            var request = new RestRequest("clip", Method.Post);
            request.AddJsonBody(list);
            return Save(path, name + ".mp4", FFmpegService.Send(request));
        }

        /// <summary>
        /// The frame at the time saved as path\name.png; the file's path.
        /// </summary>
        public string GetImage(string path, string name, string url, double timeInSeconds, int width, int height)
        {
            return Save(path, name + ".png", GetImage(url, timeInSeconds, width, height));
        }

        /// <summary>
        /// The frame of the video at the time, as PNG bytes of the size asked.
        /// </summary>
        public byte[] GetImage(string url, double timeInSeconds, int width, int height)
        {
            var request = new RestRequest("image", Method.Post);
            request.AddJsonBody(new ImageRequest { Url = url, Start = timeInSeconds, Width = width, Height = height });
            return FFmpegService.Send(request);
        }

        private static string Save(string path, string fileName, byte[] data)
        {
            Directory.CreateDirectory(path);
            var filePath = Path.Combine(path, fileName);
            File.WriteAllBytes(filePath, data);
            return filePath;
        }
    }
}
