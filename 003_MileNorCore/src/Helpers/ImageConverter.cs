/*
 * Converts images to and from Base64 text of PNG bytes. Decoding returns a new Bitmap, and
 * encoding saves any image as PNG. The file overload loads the image, encodes it and disposes it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Images kept in settings as Base64 text (PNG).
    /// </summary>
    public static class ImageConverter
    {
        public static Image Base64ToImage(string base64)
        {
            // Null or empty text gives null instead of an exception.
            if (string.IsNullOrEmpty(base64)) return null;
            using (var stream = new MemoryStream(Convert.FromBase64String(base64)))
            using (var image = Image.FromStream(stream))
            {
                // The copy stays valid after the stream is disposed, because GDI+ needs the stream
                // of an image read from one for that image's whole life.
                return new Bitmap(image);
            }
        }

        public static string ImageToBase64(Image image)
        {
            if (image == null) return null;
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public static string ImageToBase64(string filePath)
        {
            using (var image = Image.FromFile(filePath))
            {
                return ImageToBase64(image);
            }
        }
    }
}
