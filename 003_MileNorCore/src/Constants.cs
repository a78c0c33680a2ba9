using System.Diagnostics.Tracing;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using MileNor.Core.Enums;
using MileNor.Core.Interfaces;
using MileNor.Core.Services;
using MileNor.Core.Structs;

namespace MileNor.Core
{
    /// <summary>
    /// Has no members; instances can be created but carry nothing.
    /// </summary>
    public class Constants
    {
        public Constants()
        {
        }

        public static readonly Font DefaultFont = SystemFonts.DefaultFont;

        // The older add-in's hosts: the same endpoints as HostService, chosen by its
        // HostEnvironments setting.
        private static readonly IHostService Hosts = new HostService();
        public static string ApplicationAPIHost => Hosts.ApplicationAPIHost;
        public static string HudlHost => Hosts.HudlAPIHost;
        public static string QwikCutHost => Hosts.QwikCutAPIHost;
        public static string VideoHost => Hosts.VideoHost;

        public static readonly string[] PowerPointImageExtensions =
        {
            ImageExtensions.Png, ImageExtensions.Jpg, ImageExtensions.Jpeg, ImageExtensions.Jfif, ImageExtensions.Jpe,
            ImageExtensions.Gif, ImageExtensions.Bmp, ImageExtensions.Dib, ImageExtensions.Rle,
            ImageExtensions.Tif, ImageExtensions.Tiff, ImageExtensions.Emf, ImageExtensions.Wmf, ImageExtensions.Svg
        };

        public static readonly string[] VisioImageExtensions =
        {
            ImageExtensions.Png, ImageExtensions.Jpg, ImageExtensions.Jpeg, ImageExtensions.Gif, ImageExtensions.Bmp,
            ImageExtensions.Dib, ImageExtensions.Tif, ImageExtensions.Tiff, ImageExtensions.Emf, ImageExtensions.Wmf, ImageExtensions.Svg
        };

        // Every extension that VideoExtensions lists.
        public static readonly string[] PowerPointMediaExtensions = typeof(VideoExtensions)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => (string)f.GetValue(null))
            .ToArray();

        // Slide sizes of a video export, in points.
        public static readonly Dictionary<VideoExportSlideSize, float> VideoExportWidth = new Dictionary<VideoExportSlideSize, float>
        {
            { VideoExportSlideSize.Standard, 720f },
            { VideoExportSlideSize.Widescreen, 960f },
        };

        public static readonly Dictionary<VideoExportSlideSize, float> VideoExportHeight = new Dictionary<VideoExportSlideSize, float>
        {
            { VideoExportSlideSize.Standard, 540f },
            { VideoExportSlideSize.Widescreen, 540f },
        };

        // Hudl angles tried, in order, for a Two Minute Warning clip.
        public static readonly string[] Hudl2MWAngles = { "Sideline", "End Zone" };

        // QwikCut angles tried, in order, for a Two Minute Warning clip.
        public static readonly string[] QwikCut2MWAngles = { "Sideline", "End Zone" };

        /// <summary>
        /// A file dialog filter for one extension given without its dot ("pptx"), named by the kind
        /// of file it is.
        /// </summary>
        public static string GetFilterForExtension(string extension)
        {
            var type = Helpers.PlayFile.GetTypeForFile("file." + extension);
            var name = type == PlayFileType.Unknown ? extension.ToUpper() : type.ToString();
            return $"{name} (*.{extension})|*.{extension}";
        }
    }
}
