using System;
using System.IO;
using System.Net;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

/// <summary>
/// Builds an Image from an image reference: a base64 data URI, a file path or a URL.
/// </summary>
internal static class ImageLoader
{
    /// <summary>
    /// preserveAspectRatio none stretches to fill, slice fills and crops, meet fits. Returns null
    /// when the reference gives no image.
    /// </summary>
    public static Image CreateImage(string reference, double width, double height, AspectAlignment align, AspectMeetOrSlice meetOrSlice)
    {
        BitmapSource source = LoadBitmap(reference);
        if (source == null)
            return null;

        var image = new Image { Source = source };
        if (width > 0)
            image.Width = width;

        if (height > 0)
            image.Height = height;

        if (align == AspectAlignment.None)
            image.Stretch = Stretch.Fill;
        else if (meetOrSlice == AspectMeetOrSlice.Slice)
            image.Stretch = Stretch.UniformToFill;
        else
            image.Stretch = Stretch.Uniform;

        return image;
    }

    private static BitmapSource LoadBitmap(string reference)
    {
        if (string.IsNullOrEmpty(reference))
            return null;

        try
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;

            if (reference.StartsWith("data:"))
            {
                int comma = reference.IndexOf(',');
                if (comma < 0)
                    return null;

                bitmap.StreamSource = new MemoryStream(Base64Decoder.DecodeBase64(reference.Substring(comma + 1).Trim()));
            }
            else
            {
                Exception loadException;
                Stream stream = UriStreamLoader.OpenStream(new Uri(reference, UriKind.RelativeOrAbsolute), null, out loadException);
                if (stream == null)
                    return null;

                bitmap.StreamSource = stream;
            }

            bitmap.EndInit();
            return bitmap;
        }
        catch (Exception)
        {
            // An unreadable image is left out of the drawing.
            return null;
        }
    }
}

/// <summary>
/// Opens the stream behind a URI: a file for relative and file URIs, a web request otherwise.
/// </summary>
internal static class UriStreamLoader
{
    public static Stream OpenStream(Uri uri, Uri baseUri, out Exception loadException)
    {
        loadException = null;
        try
        {
            if (!uri.IsAbsoluteUri && baseUri != null)
                uri = new Uri(baseUri, uri);

            if (!uri.IsAbsoluteUri)
                return File.OpenRead(uri.OriginalString);

            if (uri.IsFile)
                return File.OpenRead(uri.LocalPath);

            using (WebResponse response = WebRequest.Create(uri).GetResponse())
            {
                var buffer = new MemoryStream();
                response.GetResponseStream().CopyTo(buffer);
                buffer.Position = 0;
                return buffer;
            }
        }
        catch (Exception exception)
        {
            loadException = exception;
            return null;
        }
    }
}

/// <summary>
/// Makes an SVG id usable as a WPF Name: letters, digits and underscores only, not starting with
/// a digit. "1st shape" gives "_1st_shape".
/// </summary>
internal static class NameCorrector
{
    public static string CorrectName(ref string name)
    {
        if (string.IsNullOrEmpty(name))
            return name;

        var corrected = new System.Text.StringBuilder(name.Length + 1);
        foreach (char character in name)
            corrected.Append(char.IsLetterOrDigit(character) || character == '_' ? character : '_');

        if (char.IsDigit(corrected[0]))
            corrected.Insert(0, '_');

        name = corrected.ToString();
        return name;
    }
}
