using MileNor.Playbook.Core.Models;
using Svg;
using System.Drawing;
using System.IO;

namespace MileNor.Playbook.Core.LibraryItems
{
    /// <summary>
    /// Library item backed by a local SVG file.
    /// </summary>
    internal class SVGItem : LocalLibraryItem
    {
        public SVGItem(string filePath, System.Collections.Generic.Dictionary<string, string> playFieldValues) : base(filePath, playFieldValues) { }

        public override bool HasSVGImage => true;
        public override bool HasEMFImage => false;
        public override bool HasImage => false;

        public override System.Drawing.Image Image => null;

        public override Stream ImageAsSVG => null;

        public override System.Drawing.Image ImageAsEMF => null;

        public override int ImageIndex => 0;

        public override string ItemType => "svg";

        protected override bool HasContent => true;

        /// <summary>
        /// Build a fill item that references the SVG by file path. Sizing comes
        /// from the SVG's own bounds.
        /// </summary>
        public override FillItem GenerateFillItem(bool isTitled, FillOptions fillOptions, string templateFilename, int? counter)
        {
            var fillItem = new FillItem();

            if (isTitled)
            {
                fillItem.Title = Path.GetFileNameWithoutExtension(FilePath);
            }

            // Opening parses the whole SVG file to read its bounds; a missing or malformed file
            // throws here, before the fill item is returned.
            var svgDoc = Svg.SvgDocument.Open(FilePath);
            var bounds = svgDoc.Bounds;
            fillItem.DrawingSize = new SizeF(bounds.Width, bounds.Height);
            // The drawing is a copy of the file, as the fill item deletes its drawing when disposed.
            fillItem.Drawing = CopyToTempFile();

            // An empty field set adds no "PlayData" entry at all, so consumers must treat a
            // missing key as no values.
            if (PlayFieldValues != null && PlayFieldValues.Count > 0)
            {
                fillItem.PlayData.Add("PlayData", PlayFieldValues);
            }

            return fillItem;
        }
    }
}
