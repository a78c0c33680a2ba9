/*
 * Declares video operations: turning an image file into MP4 bytes, cutting clips from a list of
 * requests, and taking a frame at a given time.
 */
using MileNor.Integrations.Core.Models.FFMpeg;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Interfaces
{
    public interface IVideoService
    {
        byte[] ConvertImageToMP4(string filename);
        string GetClip(string path, string name, IEnumerable<ClipRequest> clips);
        /// <summary>
        /// One GetImage overload takes a path and name and returns a string, the other returns the
        /// frame as bytes.
        /// </summary>
        string GetImage(string path, string name, string url, double timeInSeconds, int width, int height);
        byte[] GetImage(string url, double timeInSeconds, int width, int height);
    }
}
