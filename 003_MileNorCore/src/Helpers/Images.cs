/*
 * Image helpers for GDI+. One converts a WPF BitmapSource into a System.Drawing.Bitmap by writing
 * it to an in-memory BMP and reading it back. The other two put an image on a square white canvas
 * of the given size: either unscaled and bottom-centred, or scaled to fit and centred. Each
 * returns a new image and leaves its input untouched.
 */
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using System.Drawing;

namespace MileNor.Core.Helpers
{
    public static class Images
    {
        public static System.Drawing.Bitmap BitmapFromSource(System.Windows.Media.Imaging.BitmapSource bitmapsource)
        {
            System.Drawing.Bitmap bitmap;
            using (MemoryStream outStream = new MemoryStream())
            {
                System.Windows.Media.Imaging.BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);
                // GDI+ keeps reading from the stream a Bitmap was built on, so the decoded image
                // is copied into a separate Bitmap before the MemoryStream is disposed.
                using (var decoded = new System.Drawing.Bitmap(outStream))
                {
                    bitmap = new System.Drawing.Bitmap(decoded);
                }
            }
            return bitmap;
        }

        public static Image CenterForImageList(Image image, int size)
        {
            var newImage = new Bitmap(size, size, image.PixelFormat);
            int left, top;
            var width = image.Width;
            var height = image.Height;
            // The image is not scaled. It is centred horizontally and aligned to the bottom; a
            // 10x12 image on size 16 lands at left 3, top 4. An image larger than the canvas gets
            // negative offsets and is clipped.
            left = (size - width) / 2;
            top = size - height;

            using (var gr = Graphics.FromImage(newImage))
            {
                gr.Clear(Color.White);
                gr.InterpolationMode = InterpolationMode.NearestNeighbor;
                gr.DrawImage(image, new Rectangle(left, top, width, height), new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            }
            return newImage;
        }

        public static Image SizeForImageList(Image image, int size)
        {
            int width, height, left, top;
            var imageWidth = image.Width;
            var imageHeight = image.Height;
            var ratio = (double)imageWidth / (double)imageHeight;
            // The longer side becomes size and the other side keeps the aspect ratio. A 200x100
            // image at size 32 has ratio 2 and is drawn as 32x16 at left 0, top 8. Square images
            // take the else branch and fill the canvas.
            if (image.Width < image.Height)
            {
                height = size;
                width = (int)(height * ratio);
            }
            else
            {
                width = size;
                height = (int)(width / ratio);
            }
            left = (size - width) / 2;
            top = (size - height) / 2;

            var newImage = new Bitmap(size, size, PixelFormat.Format24bppRgb);
            using (var gr = Graphics.FromImage(newImage))
            {
                gr.Clear(Color.White);
                gr.InterpolationMode = InterpolationMode.NearestNeighbor;
                gr.DrawImage(image, new Rectangle(left, top, width, height), new Rectangle(0, 0, imageWidth, imageHeight), GraphicsUnit.Pixel);
            }
            return newImage;
        }
    }
}
