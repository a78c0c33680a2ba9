using System;
using System.Drawing;
using System.IO;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Image sizing, flipping and placeholder images for previews and slide backgrounds.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Writes a left-right mirror of the image beside it (name_flipped.ext, same format) and
        /// returns that file's path; the caller owns the new file.
        /// </summary>
        public static string FlipImage(string fileName)
        {
            var flippedFile = Path.Combine(Path.GetDirectoryName(fileName),
                Path.GetFileNameWithoutExtension(fileName) + "_flipped" + Path.GetExtension(fileName));
            using (var image = Image.FromFile(fileName))
            using (var flipped = new Bitmap(image))
            {
                flipped.RotateFlip(RotateFlipType.RotateNoneFlipX);
                flipped.Save(flippedFile, image.RawFormat);
            }
            return flippedFile;
        }

        /// <summary>
        /// The size that fits inside a maxSize square, keeping the aspect ratio: the longer side
        /// becomes maxSize.
        /// </summary>
        public static Size GetResizedSize(Size size, int maxSize)
        {
            if (size.Width <= 0 || size.Height <= 0) return new Size(maxSize, maxSize);
            var ratio = (double)maxSize / Math.Max(size.Width, size.Height);
            return new Size(Math.Max(1, (int)Math.Round(size.Width * ratio)), Math.Max(1, (int)Math.Round(size.Height * ratio)));
        }

        /// <summary>
        /// A new bitmap of the image scaled by GetResizedSize; the caller owns it.
        /// </summary>
        public static Image GetResizedImage(Image image, int maxSize)
        {
            return new Bitmap(image, GetResizedSize(image.Size, maxSize));
        }

        /// <summary>
        /// A white placeholder of the given size with the text centred on it.
        /// </summary>
        public static Image CreateImageWithText(string text, int width, int height)
        {
            var bitmap = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(bitmap))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                graphics.Clear(Color.White);
                graphics.DrawString(text, SystemFonts.DefaultFont, Brushes.Black, new RectangleF(0, 0, width, height), format);
            }
            return bitmap;
        }
    }
}
