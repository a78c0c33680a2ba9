/*
 * Image file extensions as lowercase strings with a leading period.
 */
namespace MileNor.Core.Structs
{
    public struct ImageExtensions
    {
        public const string Svg = ".svg";

        /// <summary>
        /// Windows metafile formats, vector like .svg above.
        /// </summary>
        public const string Emf = ".emf";
        public const string Wmf = ".wmf";

        /// <summary>
        /// Four spellings of the JPEG extension, so a check must list all of them.
        /// </summary>
        public const string Jpg = ".jpg";
        public const string Jpeg = ".jpeg";
        public const string Jfif = ".jfif";
        public const string Jpe = ".jpe";

        public const string Png = ".png";
        public const string Bmp = ".bmp";
        public const string Dib = ".dib";
        public const string Rle = ".rle";
        public const string Gif = ".gif";

        /// <summary>
        /// Both the three- and four-letter TIFF spellings.
        /// </summary>
        public const string Tif = ".tif";
        public const string Tiff = ".tiff";
    }
}
