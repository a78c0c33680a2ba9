/*
 * Holds one video clip's identity, source application, view angles, play data and temporary files.
 * ViewAnglesAsString joins the angle names with hyphens. ApplicationName maps VideoType to a
 * display name. MissingAngles reports whether any requested angle was not found.
 * DeletePlaceholderFile removes the clip's temporary files and ignores any deletion error.
 */
using System.Linq;
using System.Collections.Generic;
using Microsoft.Office.Interop.Visio;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using System.Drawing;

namespace MileNor.Core
{
    public class VideoInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ItemType { get; set; }
        public bool WithImage { get; set; }
        public SizeF Size { get; set; }

        /// <summary>
        /// A bunch of ViewAngle Items cumulated together
        /// </summary>
        public List<ViewAngle> ViewAngles { get; set; } = new List<ViewAngle>();

        /// <summary>
        /// For angles "Sideline" and "End Zone" this gives "Sideline-End Zone"; a null list gives
        /// an empty string.
        /// </summary>
        public string ViewAnglesAsString => this.ViewAngles != null ? string.Join("-", this.ViewAngles.Select(x => x.Name)) : "";

        public string PlayAsJson { get; set; }

        public VideoTypes VideoType { get; set; }
        public string ImageFileName { get; set; }
        public string PlaceholderFilename { get; set; }
        /// <summary>
        /// Each call builds a new FileHelper from this object.
        /// </summary>
        public FileHelper AsFileHelper()
        {
            return new FileHelper(this);
        }

        public Dictionary<string, string> PlayData { get; set; }
        /// <summary>
        /// False when AnglesNotFound is null or empty.
        /// </summary>
        public bool MissingAngles { get => AnglesNotFound != null && AnglesNotFound.Count > 0; }
        public List<string> AnglesNotFound { get; set; }

        public string ApplicationName 
        {
            get
            {
                switch (VideoType)
                {
                    // Both Catapult types share one name; any type not listed gives "Unknown!".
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

        /// <summary>
        /// The placeholder file is removed whenever it exists. The image file is removed only when
        /// WithImage is set and ImageFileName is not empty. A file that cannot be deleted is left
        /// in place without an error.
        /// </summary>
        public void DeletePlaceholderFile()
        {
            // File.Exists returns false for a null or empty path, so an unset placeholder name is
            // skipped.
            if (System.IO.File.Exists(PlaceholderFilename))
            {
                try
                {
                    System.IO.File.Delete(PlaceholderFilename);
                }
                catch
                {

                }
            }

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
}
