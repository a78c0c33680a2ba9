using MileNor.Core;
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
        private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(5);

        /// <summary>
        /// A still picture as a short MP4 (a title or a drawing between clips).
        /// </summary>
        public byte[] ConvertImageToMP4(string filename)
        {
            var request = new RestRequest("convert", Method.Post);
            request.AddFile("file", filename);
            return Send(request);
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
            return Save(path, name + ".mp4", Send(request));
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
            return Send(request);
        }

        private static byte[] Send(RestRequest request)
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

        private static string Save(string path, string fileName, byte[] data)
        {
            Directory.CreateDirectory(path);
            var filePath = Path.Combine(path, fileName);
            File.WriteAllBytes(filePath, data);
            return filePath;
        }
    }
}
