/*
 * Declares the video service kinds and the data for one play video: its view angles, an optional
 * image file, a placeholder file and play data. VideoInfo maps its kind to a display name and can
 * delete its temporary files.
 */
using MileNor.Core.Helpers;
using MileNor.Core.PlayVideo;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Core.PlayVideo
{
    public enum VideoTypes
    {
        Catapult, QuickCut, Hudl, CatapultEmbed
    }
}

namespace MileNor.Core.Models
{
    public class VideoInfo
    {
        public VideoInfo()
        {
            ViewAngles = new List<ViewAngle>();
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public VideoTypes VideoType { get; set; }
        public List<ViewAngle> ViewAngles { get; private set; }
        /// <summary>
        /// Joins the angle names with "-", so angles Wide and Tight give "Wide-Tight", and an empty
        /// list gives an empty string.
        /// </summary>
        public string ViewAnglesAsString { get => ViewAngles != null ? string.Join("-", ViewAngles.Select(x => x.Name)) : ""; }
        public bool WithImage { get; set; }
        public string ImageFileName { get; set; }
        public string PlaceholderFilename { get; set; }
        public FileHelper AsFileHelper()
        {
            return new FileHelper(this);
        }

        public Dictionary<string, string> PlayData { get; set; }
        public bool MissingAngles { get => AnglesNotFound != null && AnglesNotFound.Count > 0; }
        public List<string> AnglesNotFound { get; set; }

        /// <summary>
        /// Both Catapult kinds share one name, QuickCut is shown as "QwikCut", and an undefined
        /// enum value gives "Unknown!".
        /// </summary>
        public string ApplicationName 
        {
            get
            {
                switch (VideoType)
                {
                    case VideoTypes.Catapult:
                    case VideoTypes.CatapultEmbed:
                        return "Catapult";
                    case VideoTypes.Hudl:
                        return "Hudl";
                    case VideoTypes.QuickCut:
                        return "QwikCut";
                    default:
                        return "Unknown!";
                }
            }
        }

        public void DeletePlaceholderFile()
        {
            // File.Exists returns false for a null or empty path, so an unset placeholder is
            // skipped without error.
            if (System.IO.File.Exists(PlaceholderFilename))
            {
                // Delete failures are swallowed, so a locked file stays on disk and the method
                // still returns normally.
                try
                {
                    System.IO.File.Delete(PlaceholderFilename);
                }
                catch
                {

                }
            }

            // The image is deleted only when WithImage is set, even if ImageFileName points at a
            // file that exists.
            if (WithImage && !string.IsNullOrEmpty(ImageFileName) && System.IO.File.Exists(ImageFileName))
            {
                try
                {
                    System.IO.File.Delete(ImageFileName);
                }
                catch
                {

                }
            }
        }
    }

    public class ViewAngle
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsCutup { get; set; }
        public string Url { get; set; }
        public double? Start { get; set; }
        public double? End { get; set; }

        public int? StartFrame { get; set; }
        public int? EndFrame { get; set; }
    }
}
