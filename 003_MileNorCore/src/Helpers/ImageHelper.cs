using System;
using System.Drawing;
using System.Drawing.Imaging;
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

        /// <summary>
        /// The image centred on a square of the image list's size (Images.CenterForImageList).
        /// </summary>
        public static Image CenterForImageList(Image image, int size)
        {
            return Images.CenterForImageList(image, size);
        }

        /// <summary>
        /// Draws a metafile into the bounds of a raster slide image.
        /// </summary>
        public static void DrawEmf(Graphics graphics, Image image, RectangleF bounds)
        {
            graphics.DrawImage(image, bounds);
        }

        /// <summary>
        /// Writes an EMF at emfPath that holds the image file at its own size.
        /// </summary>
        public static void WrapImageInEmf(string imagePath, string emfPath)
        {
            using (var image = Image.FromFile(imagePath))
            using (var reference = new Bitmap(1, 1))
            using (var referenceGraphics = Graphics.FromImage(reference))
            {
                var hdc = referenceGraphics.GetHdc();
                try
                {
                    using (var metafile = new Metafile(emfPath, hdc, new RectangleF(0, 0, image.Width, image.Height), MetafileFrameUnit.Pixel, EmfType.EmfOnly))
                    using (var graphics = Graphics.FromImage(metafile))
                    {
                        graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                    }
                }
                finally
                {
                    referenceGraphics.ReleaseHdc(hdc);
                }
            }
        }

        /// <summary>
        /// An EMF whose header frame (0.01 mm) is empty gets the frame of its bounds (device
        /// pixels), so programs that place it by its frame see its real size. Other files are
        /// left alone.
        /// </summary>
        public static void RepairEmfFrame(string fileName)
        {
            if (!string.Equals(Path.GetExtension(fileName), ".emf", StringComparison.OrdinalIgnoreCase) || !File.Exists(fileName)) return;

            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite))
            {
                var header = new byte[88];
                if (stream.Read(header, 0, header.Length) < header.Length) return;
                // EMR_HEADER record with the " EMF" signature.
                if (BitConverter.ToInt32(header, 0) != 1 || BitConverter.ToInt32(header, 40) != 0x464D4520) return;

                int frameLeft = BitConverter.ToInt32(header, 24), frameTop = BitConverter.ToInt32(header, 28);
                int frameRight = BitConverter.ToInt32(header, 32), frameBottom = BitConverter.ToInt32(header, 36);
                if (frameRight > frameLeft && frameBottom > frameTop) return;

                int devicePixelsX = BitConverter.ToInt32(header, 72), devicePixelsY = BitConverter.ToInt32(header, 76);
                int deviceMmX = BitConverter.ToInt32(header, 80), deviceMmY = BitConverter.ToInt32(header, 84);
                if (devicePixelsX <= 0 || devicePixelsY <= 0 || deviceMmX <= 0 || deviceMmY <= 0) return;

                double scaleX = deviceMmX * 100.0 / devicePixelsX, scaleY = deviceMmY * 100.0 / devicePixelsY;
                var frame = new[]
                {
                    (int)Math.Round(BitConverter.ToInt32(header, 8) * scaleX), (int)Math.Round(BitConverter.ToInt32(header, 12) * scaleY),
                    (int)Math.Round(BitConverter.ToInt32(header, 16) * scaleX), (int)Math.Round(BitConverter.ToInt32(header, 20) * scaleY)
                };
                stream.Seek(24, SeekOrigin.Begin);
                foreach (var value in frame) stream.Write(BitConverter.GetBytes(value), 0, 4);
            }
        }

        /// <summary>
        /// Renders the EMF into a bitmap to see whether it draws; result tells its size or the
        /// error.
        /// </summary>
        public static bool TryRenderEmf(string emfPath, out string result)
        {
            try
            {
                using (var metafile = new Metafile(emfPath))
                using (var bitmap = new Bitmap(Math.Max(1, metafile.Width), Math.Max(1, metafile.Height)))
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.DrawImage(metafile, 0, 0, bitmap.Width, bitmap.Height);
                    var bounds = metafile.GetMetafileHeader().Bounds;
                    result = $"rendered {bitmap.Width}x{bitmap.Height}, bounds {bounds.X},{bounds.Y} {bounds.Width}x{bounds.Height}";
                    return true;
                }
            }
            catch (Exception ex)
            {
                result = "render failed: " + ex.Message;
                return false;
            }
        }
    }
}
