using System;
using System.Drawing;
using System.IO;
using Aspose.Diagram;
using Aspose.Diagram.Saving;

namespace MileNor.Core.Playbook.TemplateItem
{
    /// <summary>
    /// Represents a Visio template item, extending LocalTemplateItem with Office-specific thumbnail generation.
    /// </summary>
    /// <remarks>VisioTemplateItem provides specialized thumbnail generation for Visio files (.vsdx) using
    /// Aspose Diagram components. This allows efficient thumbnail creation without requiring Visio itself to be
    /// installed.</remarks>
    public class VisioTemplateItem : LocalTemplateItem
    {
        /// <summary>
        /// Initializes a new instance of the VisioTemplateItem class with the specified file path.
        /// </summary>
        /// <param name="filePath">The path to the Visio file.</param>
        public VisioTemplateItem(string filePath) : base(filePath) { }

        /// <summary>
        /// Gets the image index for Visio files in the image list.
        /// </summary>
        public override int ImageIndex => 3;

        /// <summary>
        /// Generates a thumbnail for the Visio diagram using Aspose Diagram.
        /// </summary>
        /// <returns>An Image of the first page of the Visio diagram, or null if the file doesn't exist.</returns>
        protected override Image GetThumbnail()
        {
            // The thumbnail is cached after the first successful render, so later calls skip
            // reloading the file; a failed or page-less render leaves it null and is retried on
            // the next call.
            if (_thumbnail == null && _fileInfo.Exists)
            {
                // Any load or render failure is swallowed and only written to the console, so
                // callers get null rather than an exception.
                try
                {
                    // Create a Diagram instance and load the Visio file
                    using (var fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (var diagram = new Diagram(fileStream))
                    {
                        // Configure options for rendering the first page as an image
                        // Create a new MemoryStream for the image
                        if (diagram.Pages.Count > 0)
                        {
                            // The stream is disposed when this block ends, so the decoded image is
                            // copied into a bitmap that does not depend on it.
                            using (var ms = new MemoryStream())
                            {
                                // Create ImageSaveOptions with PNG format
                                ImageSaveOptions imageOptions = new ImageSaveOptions(SaveFileFormat.PNG);
                                
                                // Set resolution to 96 DPI
                                imageOptions.Resolution = 96f;
                                
                                // Export only the first page (index 0)
                                imageOptions.PageIndex = 0;
                                
                                // Save the first page as an image to the MemoryStream
                                diagram.Save(ms, imageOptions);
                                
                                // Convert to Common Image instance and return
                                ms.Seek(0, SeekOrigin.Begin);
                                // Rewinding first is required because Save leaves the position at
                                // the end of the stream, and decoding from there would find no
                                // data.
                                using (var decoded = Image.FromStream(ms))
                                {
                                    _thumbnail = new Bitmap(decoded);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Log any errors in thumbnail generation
                    Console.WriteLine($"An error occurred generating thumbnail: {ex.Message}");
                }
            }
            // Null when the file is missing, has no pages or could not be rendered.
            return _thumbnail;
        }

        /// <summary>
        /// Returns the name to edit value for display purposes.
        /// </summary>
        /// <returns>The NameToEdit value.</returns>
        public override string ToString()
        {
            // Lists and combo boxes that call ToString show the editable name rather than the type
            // name.
            return NameToEdit;
        }

    }
}
