/*
 * Supplies PowerPoint-specific behaviour for template items. It renders the first slide of the
 * presentation as a preview image and shows the name without its extension.
 */
using Aspose.Slides;
using System;
using System.Drawing;
using System.IO;

namespace MileNor.Core.Playbook.TemplateItem
{
    public class PowerPointTemplateItem : LocalTemplateItem
    {
        public override int ImageIndex => 2;

        public PowerPointTemplateItem(string filePath) : base(filePath)
        {
        }

        /// <summary>
        /// When no thumbnail is held and the file exists, the first slide is rendered to PNG in
        /// memory. It is read back with Image.FromStream and copied into a new Bitmap. The copy is
        /// needed because an image loaded from a stream depends on that stream, and the stream is
        /// disposed when the using block ends. An empty presentation or an exception falls through
        /// to return _thumbnail.
        /// </summary>
        protected override Image GetThumbnail()
        {
            if (_thumbnail == null && _fileInfo.Exists)
            {
                try
                {
                    // Open the file in a read-only mode with FileShare.Read to prevent file locks.
                    using (var fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // Aspose.Slides reads the presentation from the shared read-only stream
                        // instead of the path.
                        using (var presentation = new Presentation(fs))
                        {
                            if (presentation.Slides.Count > 0)
                            {
                                using (var memoryStream = new MemoryStream())
                                {
                                    // Save the image directly to the memory stream.
                                    presentation.Slides[0].GetImage().Save(memoryStream, Aspose.Slides.ImageFormat.Png);

                                    // Ensure the position is set to the start before reading.
                                    memoryStream.Position = 0;

                                    // Create the image from the memory stream.
                                    using (var streamImage = Image.FromStream(memoryStream))
                                    {
                                        return new Bitmap(streamImage);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"An error occurred generating thumbnail: {ex.Message}");
                }
            }

            return _thumbnail;
        }

        /// <summary>
        /// Overrides the base ToString, which includes the extension, so "Base.pptx" is listed as
        /// "Base".
        /// </summary>
        public override string ToString()
        {
            return NameToEdit;
        }
    }
}
