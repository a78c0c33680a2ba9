using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace MileNor.PowerPoint.Models
{
    /// <summary>
    /// Files the PowerPoint line places on slides.
    /// </summary>
    internal static class Configuration
    {
        /// <summary>
        /// The picture grouped with an empty slot's frame: a 1x1 transparent PNG, written once to
        /// the temporary folder.
        /// </summary>
        internal static string DefaultTemplatePicture
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "MileNorDefaultTemplatePicture.png");
                if (!File.Exists(path))
                {
                    using (var bitmap = new Bitmap(1, 1))
                    {
                        bitmap.Save(path, ImageFormat.Png);
                    }
                }
                return path;
            }
        }
    }
}
