/*
 * Wraps a video file as a library item that has no picture: every image property returns null or
 * false, and it always counts as having content, so whether it can fill a slot depends only on its
 * file being there. Its fill item carries a temporary copy of the video as the drawing, plus the
 * title and play data when they are present.
 */
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Structs;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace MileNor.Playbook.Core.LibraryItems
{
    /// <summary>
    /// Library item backed by a video file. It has no picture of its own; the fill places the
    /// video file.
    /// </summary>
    public class VideoItem : LocalLibraryItem
    {
        public VideoItem(string filePath, Dictionary<string, string> playFieldValues = null) : base(filePath, playFieldValues) { }

        public override string ItemType => ItemTypes.Video;
        public override bool HasSVGImage => false;
        public override bool HasEMFImage => false;
        public override bool HasImage => false;
        public override Image Image => null;
        public override Stream ImageAsSVG => null;
        public override Image ImageAsEMF => null;
        public override int ImageIndex => 1;

        protected override bool HasContent => true;

        public override FillItem GenerateFillItem(bool isTitled, FillOptions fillOptions, string templateFilename, int? counter)
        {
            var fillItem = new FillItem();

            if (isTitled)
            {
                fillItem.Title = Path.GetFileNameWithoutExtension(FilePath);
            }

            // The drawing is a temporary copy, so the slot is never handed the library file
            // itself.
            fillItem.Drawing = CopyToTempFile();

            // An empty dictionary is skipped, so no empty "PlayData" entry reaches the fill.
            if (PlayFieldValues != null && PlayFieldValues.Count > 0)
            {
                fillItem.PlayData.Add("PlayData", PlayFieldValues);
            }

            return fillItem;
        }
    }
}
