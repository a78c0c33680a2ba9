using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Structs;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace MileNor.Playbook.Core.LibraryItems
{
    /// <summary>
    /// Library item backed by a picture file (metafile or raster). The fill places the file itself,
    /// sized from the picture.
    /// </summary>
    public class ImageItem : LocalLibraryItem
    {
        public ImageItem(string filePath, Dictionary<string, string> playFieldValues = null) : base(filePath, playFieldValues) { }

        private bool IsMetafile
        {
            get
            {
                var extension = Path.GetExtension(FilePath).ToLowerInvariant();
                return extension == ".emf" || extension == ".wmf";
            }
        }

        public override string ItemType => ItemTypes.Image;
        public override bool HasSVGImage => false;
        public override bool HasEMFImage => IsMetafile;
        public override bool HasImage => true;

        /// <summary>
        /// A copy of the picture, so the file is not kept locked.
        /// </summary>
        public override Image Image
        {
            get
            {
                if (!File.Exists(FilePath)) return null;
                using (var image = Image.FromFile(FilePath))
                    return new Bitmap(image);
            }
        }

        public override Stream ImageAsSVG => null;

        public override Image ImageAsEMF => IsMetafile && File.Exists(FilePath) ? new Metafile(FilePath) : null;

        public override int ImageIndex => 1;

        protected override bool HasContent => true;

        /// <summary>
        /// A fill item that references the picture by file path, sized in points from its pixels
        /// and resolution.
        /// </summary>
        public override FillItem GenerateFillItem(bool isTitled, FillOptions fillOptions, string templateFilename, int? counter)
        {
            var fillItem = new FillItem();

            if (isTitled)
            {
                fillItem.Title = Path.GetFileNameWithoutExtension(FilePath);
            }

            using (var image = Image.FromFile(FilePath))
            {
                fillItem.DrawingSize = new SizeF(image.Width * 72f / image.HorizontalResolution, image.Height * 72f / image.VerticalResolution);
            }
            fillItem.Drawing = CopyToTempFile();

            if (PlayFieldValues != null && PlayFieldValues.Count > 0)
            {
                fillItem.PlayData.Add("PlayData", PlayFieldValues);
            }

            return fillItem;
        }
    }
}
