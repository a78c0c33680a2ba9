using DevExpress.Pdf;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryFolders;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Playbook.Core.Factories
{
    /// <summary>
    /// Factory class for creating library folders and items based on file types and data source strings.
    /// </summary>
    public static class LibraryFactory
    {
        /// <summary>
        /// Represents the list of file extensions that are supported by the library system.
        /// </summary>
        /// <remarks>This list includes common file types such as presentations, images, and vector
        /// graphics. The supported file extensions are used to determine whether a file can be processed or
        /// displayed.</remarks>
        public static readonly List<string> SupportedFileExtensions = new List<string>
        {
            ".pptx", ".vsdx", ".svg",
            ".emf", ".wmf",                                     // Windows Vector, Metafile
            ".jpg", ".jpeg", ".jfif", ".jpe",                   // JPEG
            ".png",                                             // PNG
            ".bmp", ".dib", ".rle",                             // Bitmap
            ".gif",                                             // GIF
            ".tif", ".tiff",                                     // TIFF Image File
            ".mp4", ".avi", ".mov", ".wmv", ".mpeg", ".mpg", ".mpe" // MPEG-4/H.264 Video
        };

        /// <summary>
        /// Represents the list of file extensions supported for Playbook files.
        /// </summary>
        public static readonly List<string> SupportedPlaybookExtensions = new List<string>
        {
            ".pptx", ".vsdx"
        };

        /// <summary>
        /// Represents the list of file extensions that are recognized as supported PDFs.
        /// This list is used to validate and process files with the specified extensions.
        /// </summary>
        public static readonly List<string> SupportedPDFExtensions = new List<string>
        {
            ".pdf"
        };

        /// <summary>
        /// Represents the collection of supported image file extensions.
        /// </summary>
        /// <remarks>This list includes common vector and raster image formats, such as SVG, PNG, JPEG, BMP,
        /// GIF, and TIFF, among others. It does not include support for animated image formats.</remarks>
        public static readonly List<string> SupportedImageExtensions = new List<string>
        {
            ".svg",
            ".emf", ".wmf",                                     // Windows Vector, Metafile
            ".jpg", ".jpeg", ".jfif", ".jpe",                   // JPEG
            ".png",                                             // PNG
            ".bmp", ".dib", ".rle",                             // Bitmap
            ".gif",                                             // GIF   - Does not support animated images
            ".tif", ".tiff",                                     // TIFF Image File 
        };

        /// <summary>
        /// Creates a library folder instance based on the specified library type.
        /// </summary>
        /// <remarks>Use this method to obtain a library folder implementation that matches the library's
        /// type. The returned object provides access to folder-specific operations, such as listing or managing items
        /// within the library. This method is typically used in applications that work with different library
        /// types.</remarks>
        /// <param name="library">The library for which to create a folder. The library's type must be a supported type, such as "Local".</param>
        /// <returns>An instance of <see cref="ILibraryFolder"/> that corresponds to the specified library type.</returns>
        /// <exception cref="NotSupportedException">Thrown if the library's type is not supported.</exception>
        public static ILibraryFolder CreateFolder(JALRITECLibrary library)
        {
            // The library type match is ordinal and case-sensitive, so "local" is rejected.
            switch (library.LibraryType)
            {
                case "Local":
                    return new LocalFolder(library);

                default:
                    throw new NotSupportedException($"Library type '{library.LibraryType}' is not supported.");
            }
        }

        /// <summary>
        /// Generates a filter string for use in OpenFileDialog, based on the supported file extensions.
        /// </summary>
        /// <returns>A string containing the file filters for OpenFileDialog.</returns>
        public static string GenerateOpenFileDialogFilter()
        {
            // The filter is made of description|pattern pairs joined by "|", which is the format
            // OpenFileDialog expects.
            var filterParts = new List<string>();

            // Create a filter for all supported file types
            string[] extensions = SupportedFileExtensions
                .Select(e => e.TrimStart('.'))
                .Select(e => $"*.{e}")
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();

            // If the extension list is emptied, the "All Supported Files" entry is omitted instead
            // of showing an empty pattern.
            if (extensions.Length > 0)
            {
                // For the full list this joins every extension with ";", as in
                // "*.pptx;*.vsdx;*.svg;...".
                string allSupported = string.Join(";", extensions);
                filterParts.Add($"All Supported Files ({allSupported})|{allSupported}");
            }

            // The per-type groups cover neither ".svg" nor the video extensions. Those appear only
            // under "All Supported Files".
            AddTypeFilter("PowerPoint Files", new[] { ".pptx" });
            AddTypeFilter("Visio Files", new[] { ".vsdx" });
            AddTypeFilter("Vector Images", new[] { ".emf", ".wmf" });

            AddTypeFilter("Image Files", new[] { ".jpg", ".jpeg", ".jfif", ".jpe", ".png", ".bmp", ".dib", ".rle", ".gif", ".tif", ".tiff" });

            // Add an All Files filter at the end
            filterParts.Add("All Files (*.*)|*.*");

            // The "All Files" entry is always last, after the per-type groups.
            return string.Join("|", filterParts);

            void AddTypeFilter(string description, IEnumerable<string> typeExtensions)
            {
                // Only extensions still present in SupportedFileExtensions are kept, so removing a
                // format from the list also removes it from its group.
                var exts = typeExtensions
                    .Where(e => SupportedFileExtensions.Contains(e, StringComparer.OrdinalIgnoreCase))
                    .Select(e => e.TrimStart('.'))
                    .Select(e => $"*.{e}")
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToArray();

                // A group whose extensions were all removed is left out entirely.
                if (exts.Length == 0) return;

                string pattern = string.Join(";", exts);
                filterParts.Add($"{description} ({pattern})|{pattern}");
            }
        }

        /// <summary>
        /// Generates a filter string for use in OpenFileDialog, based on the supported file extensions.
        /// </summary>
        /// <returns>A string containing the file filters for OpenFileDialog.</returns>
        public static string GeneratePlaybookFileDialogFilter()
        {
            var filterParts = new List<string>();

            // Create a filter for all supported file types
            string[] extensions = SupportedPlaybookExtensions
                .Select(e => e.TrimStart('.'))
                .Select(e => $"*.{e}")
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();

            if (extensions.Length > 0)
            {
                string allSupported = string.Join(";", extensions);
                filterParts.Add($"All Supported Files ({allSupported})|{allSupported}");
            }

            AddTypeFilter("PowerPoint Files", new[] { ".pptx" });
            AddTypeFilter("Visio Files", new[] { ".vsdx" });

            // Add an All Files filter at the end
            filterParts.Add("All Files (*.*)|*.*");

            // The result is "All Supported Files (*.pptx;*.vsdx)|*.pptx;*.vsdx|PowerPoint Files
            // (*.pptx)|*.pptx|Visio Files (*.vsdx)|*.vsdx|All Files (*.*)|*.*".
            return string.Join("|", filterParts);

            void AddTypeFilter(string description, IEnumerable<string> typeExtensions)
            {
                // The groups are filtered against SupportedPlaybookExtensions, not the general
                // list.
                var exts = typeExtensions
                    .Where(e => SupportedPlaybookExtensions.Contains(e, StringComparer.OrdinalIgnoreCase))
                    .Select(e => e.TrimStart('.'))
                    .Select(e => $"*.{e}")
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToArray();

                if (exts.Length == 0) return;

                string pattern = string.Join(";", exts);
                filterParts.Add($"{description} ({pattern})|{pattern}");
            }
        }

        /// <summary>
        /// Generates a file dialog filter string for image files.
        /// </summary>
        /// <remarks>The generated filter includes categories for vector images and common raster image
        /// formats, such as PNG, JPEG, BMP, GIF, and TIFF. The order of filters in the returned string matches the
        /// application's defined file dialog behavior.</remarks>
        /// <returns>A string containing file filter specifications suitable for use in a file dialog control, listing supported
        /// image file types and an option to select all files.</returns>
        public static string GenerateImageFileDialogFilter()
        {
            var filterParts = new List<string>();

            string[] extensions = SupportedImageExtensions
                .Select(e => e.TrimStart('.'))
                .Select(e => $"*.{e}")
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();

            if (extensions.Length > 0)
            {
                string allSupported = string.Join(";", extensions);
                filterParts.Add($"All Supported Files ({allSupported})|{allSupported}");
            }

            // The groups are filtered against SupportedImageExtensions, so ".svg" appears only
            // under "All Supported Files".
            AddTypeFilter("Vector Images", new[] { ".emf", ".wmf" });
            AddTypeFilter("Image Files", new[] { ".jpg", ".jpeg", ".jfif", ".jpe", ".png", ".bmp", ".dib", ".rle", ".gif", ".tif", ".tiff" });

            // Add an All Files filter at the end
            filterParts.Add("All Files (*.*)|*.*");

            return string.Join("|", filterParts);

            void AddTypeFilter(string description, IEnumerable<string> typeExtensions)
            {
                // Matching ignores case, so a list entry written as ".PNG" still keeps "*.png" in
                // its group.
                var exts = typeExtensions
                    .Where(e => SupportedImageExtensions.Contains(e, StringComparer.OrdinalIgnoreCase))
                    .Select(e => e.TrimStart('.'))
                    .Select(e => $"*.{e}")
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToArray();

                if (exts.Length == 0) return;

                string pattern = string.Join(";", exts);
                filterParts.Add($"{description} ({pattern})|{pattern}");
            }
        }

        /// <summary>
        /// Generates a file filter string for use in a PDF file dialog, based on the supported PDF file extensions.
        /// </summary>
        /// <returns>A string containing the file dialog filter for supported PDF files and all files.</returns>
        public static string GeneratePDFFileDialogFilter()
        {
            // The PDF filter has no per-type groups, only the supported entry and "All Files".
            var filterParts = new List<string>();

            // Create a filter for all supported file types
            string[] extensions = SupportedPDFExtensions
                .Select(e => e.TrimStart('.'))
                .Select(e => $"*.{e}")
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();

            if (extensions.Length > 0)
            {
                string allSupported = string.Join(";", extensions);
                filterParts.Add($"All Supported Files ({allSupported})|{allSupported}");
            }

            // Add an All Files filter at the end
            filterParts.Add("All Files (*.*)|*.*");

            // With the single ".pdf" entry the result is "All Supported Files (*.pdf)|*.pdf|All
            // Files (*.*)|*.*".
            return string.Join("|", filterParts);
        }

        /// <summary>
        /// Determines whether the specified file is supported by the application based on its file extension.
        /// </summary>
        /// <remarks>The method checks the file's extension against a list of supported values. Both the
        /// file extension comparison and the supported file type check are case-insensitive.</remarks>
        /// <param name="filePath">The path to the file to check. Cannot be null or empty.</param>
        /// <returns>true if the file type is supported; otherwise, false.</returns>
        public static bool IsSupportedFile(string filePath)
        {
            // A path without an extension gives an empty string, which matches no entry and
            // returns false.
            string extension = Path.GetExtension(filePath);

            // The ".pdf" check sits outside the list, so PDFs are importable without appearing in
            // the general file filter.
            return SupportedFileExtensions.Any(ext => ext.Equals(extension, StringComparison.OrdinalIgnoreCase)) ||
                string.Equals(extension, ".pdf", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates a library item based on the specified file path.
        /// </summary>
        /// <remarks>The factory method determines the type of library item to create based on the file
        /// extension. Supported extensions include PowerPoint, Visio, SVG, image, and video formats. If the file type is
        /// not supported, an exception is thrown.</remarks>
        /// <param name="filePath">The path to the file for which to create the library item. The file extension is used to determine the
        /// type of library item to create.</param>
        /// <returns>An instance of <see cref="ILibraryItem"/> corresponding to the file type of the specified file path.</returns>
        /// <exception cref="NotSupportedException">Thrown if the file type of the specified file path is not supported.</exception>
        public static ILibraryItem CreateItem(string filePath, Dictionary<string, string> playFieldValues = null)
        {

            // The "Blank" name is checked before any extension handling and ignores case.
            if (string.Equals(filePath, "Blank", StringComparison.OrdinalIgnoreCase))
            {
                return new BlankItem();
            }

            // The extension is lower-cased so "PHOTO.PNG" matches the ".png" case.
            var extension = Path.GetExtension(filePath).ToLower();
            switch (extension)
            {
                case ".pptx":
                    return new PowerPointItem(filePath, playFieldValues);

                case ".vsdx":
                    return new VisioItem(filePath, playFieldValues);

                case ".svg":
                    return new SVGItem(filePath, playFieldValues);

                // Extended Meta File (EMF), Windows Meta File (WMF)
                case ".emf":
                case ".wmf":

                // JPEG
                case ".jpg":
                case ".jpeg":
                case ".jfif":
                case ".jpe":

                // PNG
                case ".png":

                // Bitmap
                case ".bmp":
                case ".dib":
                case ".rle":

                // GIF - Does not support animated images
                case ".gif":

                // TIFF Image File
                case ".tif":
                case ".tiff":
                    // All metafile and raster formats share ImageItem. GIFs are treated as still
                    // images.
                    return new ImageItem(filePath, playFieldValues);

                // Microsoft Windows Media Video
                case ".asf":
                case ".asx":

                // Apple Quicktime
                case ".mov":

                // MPEG-1 and MPEG-2 Video
                case ".mpeg":
                case ".mpg":
                case ".mpe":
                case ".m1v":
                case ".m2v":
                case ".mk3d":
                case ".mkv":
                case ".mod":
                case ".mp2v":
                case ".mp4":
                case ".mp4v":
                case ".mpv2":

                // MPEG-2 Transport Stream
                case ".m2ts":
                case ".m2t":
                case ".mts":
                case ".tts":
                case ".ts":

                // Microsoft Windows Media Video
                case ".wm":
                case ".wmx":
                case ".wmd":
                case ".wmz":
                case ".wmv":
                case ".wvx":
                case ".avi":

                // MPEG-4/H.264 Video
                case ".m4v":
                case ".mpa":
                    // This switch accepts more video extensions than SupportedFileExtensions
                    // lists. Through CreateItems, only the listed ones reach this point.
                    return new VideoItem(filePath, playFieldValues);

                default:
                    // Extensions with no case here, including ".pdf", throw rather than returning
                    // null.
                    throw new NotSupportedException($"Cannot create item for file '{filePath}', that file type is not supported.");
            }
        }

        /// <summary>
        /// Creates and returns a collection of library items based on the specified file names.
        /// </summary>
        /// <param name="filenames">An array of file paths to process. Each file must have a supported extension to be included in the
        /// collection. Unsupported or invalid files are ignored.</param>
        /// <returns>An <see cref="IEnumerable{ILibraryItem}"/> containing library items created from the supported files in the
        /// input array. The collection is empty if no supported files are found.</returns>
        public static IEnumerable<ILibraryItem> CreateItems(string[] filenames)
        {
            var list = new List<ILibraryItem>();

            foreach (var filePath in filenames)
            {
                // IsSupportedFile also accepts ".pdf", which is not in SupportedFileExtensions.
                // That is what makes the ".pdf" case below reachable. Other names are skipped
                // silently.
                if (IsSupportedFile(filePath))
                {
                    // The extension is lower-cased so that ".PPTX" or ".Pdf" match the lower-case
                    // cases.
                    string extension = Path.GetExtension(filePath).ToLower();

                    switch (extension)
                    {
                        case ".pptx":
                            // A presentation is expanded into items for the template files its
                            // slides reference, not added as one item.
                            list.AddRange(GetPowerPointSlotFiles(filePath));
                            break;

                        case ".vsdx":
                            // A Visio file is expanded the same way, page by page.
                            list.AddRange(GetVisioSlotFiles(filePath));
                            break;

                        case ".pdf":
                            // A PDF becomes one image item per rendered page.
                            list.AddRange(GetPDFFiles(filePath));
                            break;

                        default:
                            // Any other supported extension maps to a single item.
                            list.Add(CreateItem(filePath));
                            break;
                    }
                }
            }


            // The result is always a list, possibly empty, never null.
            return list;
        }

        /// <summary>
        /// Extracts all pages from a PDF file, renders each page as a PNG image, and creates library items for each
        /// rendered page.
        /// </summary>
        /// <remarks>Each page of the specified PDF file is exported as a PNG image named according to the
        /// original file and page number, and stored in a subfolder of the application's document folder. This method
        /// requires the PDF file to be accessible and readable by the application. If a PNG file with the same name
        /// already exists, it will be overwritten.</remarks>
        /// <param name="filename">The full path to the PDF file to process. The file must exist and be a valid PDF document.</param>
        /// <returns>An enumerable collection of ILibraryItem objects representing the PNG images generated from the PDF pages.
        /// The collection is empty if the PDF contains no pages.</returns>
        private static IEnumerable<ILibraryItem> GetPDFFiles(string filename)
        {
            // A PDF with zero pages yields an empty list.
            var list = new List<ILibraryItem>();

            // Render pages at 300 dpi
            var optimalResolution = PdfPageRenderingParameters.CreateWithResolution(300);
            // Disposing the processor releases the loaded document once every page has been
            // rendered.
            using (var processor = new PdfDocumentProcessor())
            {
                // Load a document into the processor.
                processor.LoadDocument(filename);

                // Loop through all pages and create a PNG image for each page.
                for (var i = 1; i <= processor.Document.Pages.Count; i++)
                {
                    // Create a bitmap of the page.
                    var imageToExport = processor.CreateDXBitmap(i, optimalResolution);

                    // Create the folder for the page images, if it doesn't already exist
                    string baseFile = Path.GetFileNameWithoutExtension(filename);
                    // The export folder is keyed only by the PDF's file name without extension.
                    // Two PDFs with the same name in different folders write into the same folder.
                    string pageImagesFolder = Path.Combine(ServiceRegistry.AddInEnvironment.AppDocumentsPath, "PDFExports", baseFile);
                    if (!Directory.Exists(pageImagesFolder))
                        Directory.CreateDirectory(pageImagesFolder);

                    // The page number is padded to two digits. Page 3 of "Drills.pdf" becomes
                    // "Drills Page-03.png", and page 120 becomes "Drills Page-120.png".
                    string pageFile = Path.Combine(pageImagesFolder, $"{baseFile} Page-{i:00}.png");
                    // An existing image with the same name is replaced, so re-importing a PDF
                    // refreshes its pages.
                    imageToExport.Save(pageFile, DevExpress.Drawing.DXImageFormat.Png);
                    imageToExport.Dispose();
                    // The rendered .png goes through CreateItem and becomes an ImageItem.
                    list.Add(CreateItem(pageFile));
                }
            }

            return list;
        }

        /// <summary>
        /// Collects the template files referenced by the slides of a PowerPoint presentation and returns them as a
        /// collection of library items.
        /// </summary>
        /// <remarks>This method uses PowerPoint automation to open the presentation, reads the template file names
        /// of each slide and creates a library item for each supported file. Errors are reported through the message
        /// service.</remarks>
        /// <param name="filename">The full path to the PowerPoint file (.pptx) from which to collect template files.</param>
        /// <returns>An enumerable collection of library items for the supported template files. The collection is
        /// empty if the presentation contains no slides or cannot be opened.</returns>
        private static IEnumerable<ILibraryItem> GetPowerPointSlotFiles(string filename)
        {
            var list = new List<ILibraryItem>();
            Presentation presentation = null;
            Slides slides = null;
            try
            {
                var officeApplication = ServiceRegistry.Get<IOfficeApplicationService>();

                // The presentation is passed by reference, so the finally block closes and
                // releases it whenever it was assigned, even if the open call reported failure.
                if (officeApplication.TryOpenPowerPointFile(filename, false, true, out presentation))
                {
                    // Get the number of slides in the presentation
                    slides = presentation.Slides;

                    // Loop through each slide
                    for (int i = 1; i <= slides.Count; i++)
                    {
                        Slide slide = null;

                        try
                        {
                            // PowerPoint collections are 1-based, which is why the loop runs from
                            // 1 to Count inclusive.
                            slide = slides[i];
                            var filenames = Template.PowerPointTemplate.GetTemplateFilenames(slide);
                            // Template file names that IsSupportedFile rejects are dropped one by
                            // one rather than failing the whole presentation.
                            list.AddRange(filenames.Where(x => IsSupportedFile(x)).Select(x => CreateItem(x)));
                        }
                        finally
                        {
                            // Each slide is released inside the loop, so a throw from
                            // GetTemplateFilenames still frees that slide before the outer catch
                            // runs.
                            if (slide != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is reported, not rethrown. The caller gets the items collected before
                // the failure, or an empty list.
                ServiceRegistry.MessageService.HandleException("An error occurred while trying to extract PowerPoint files.", ex);
            }
            finally
            {
                // The slides collection is released before the presentation that owns it.
                if (slides != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(slides);

                if (presentation != null)
                {
                    // Marking the presentation as saved before Close stops PowerPoint from
                    // prompting about unsaved changes. This code never saves the file.
                    if (presentation.Saved == Microsoft.Office.Core.MsoTriState.msoFalse)
                        presentation.Saved = Microsoft.Office.Core.MsoTriState.msoTrue;

                    // Close must come before ReleaseComObject; once the wrapper is released, the
                    // presentation can no longer be reached through it.
                    presentation.Close();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
                }
            }

            return list;
        }

        /// <summary>
        /// Collects the template files referenced by the pages of a Visio file and returns them as a collection of
        /// library items.
        /// </summary>
        /// <remarks>This method uses Visio automation to open the file invisibly, reads the template file names
        /// of each page and creates a library item for each supported file. This method requires Visio to be installed
        /// on the system.</remarks>
        /// <param name="filename">The full path to the Visio file (.vsdx) from which to collect template files. The file must exist and
        /// Visio must have permission to access it.</param>
        /// <returns>An enumerable collection of library items for the supported template files. The collection is empty if the
        /// Visio file contains no pages or if the file cannot be opened.</returns>
        private static IEnumerable<ILibraryItem> GetVisioSlotFiles(string filename)
        {
            var list = new List<ILibraryItem>();
            Document visioDocument = null;
            Microsoft.Office.Interop.Visio.Pages pages = null;
            try
            {
                var officeApplication = ServiceRegistry.Get<IOfficeApplicationService>();

                // The document is passed by reference, so the finally block closes it whenever it
                // was assigned.
                if (officeApplication.TryOpenVisioInvisibleFile(filename, true, out visioDocument))
                {
                    // Get the number of pages in the document
                    pages = visioDocument.Pages;

                    // Loop through each page
                    for (int i = 1; i <= pages.Count; i++)
                    {
                        Page page = null;
                        try
                        {
                            // Visio page collections are 1-based.
                            page = pages[i];
                            var filenames = Template.VisioTemplate.GetTemplateFilenames(page);
                            list.AddRange(filenames.Where(x => IsSupportedFile(x)).Select(x => CreateItem(x)));
                        }
                        finally
                        {
                            // The page is released even if reading its template file names throws.
                            if (page != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                // The error is reported, not rethrown, so the items gathered so far are still
                // returned.
                ServiceRegistry.MessageService.HandleException("An error occurred while trying to extract Visio files.", ex);
            }
            finally
            {
                // The pages collection is released before the document that owns it.
                if (pages != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);

                if (visioDocument != null)
                {
                    // Setting Saved to true lets Close proceed without a save prompt. The document
                    // is never written back.
                    if (!visioDocument.Saved) visioDocument.Saved = true;

                    // Close comes before ReleaseComObject, for the same reason as in the
                    // PowerPoint path.
                    visioDocument.Close();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(visioDocument);
                }
            }

            return list;
        }

        /// <summary>
        /// Creates a library item based on the specified video information.
        /// </summary>
        /// <remarks>This factory method uses the ItemType property of the provided VideoInfo to determine
        /// which library item to create. The returned object is typically not null.</remarks>
        /// <param name="videoInfo">The video information used to determine the type and configuration of the library item to create. Cannot be
        /// null.</param>
        /// <returns>An instance of ILibraryItem corresponding to the specified VideoInfo.</returns>
        /// <exception cref="NotImplementedException">Thrown if the ItemType in videoInfo does not match any supported library item type.</exception>
        internal static ILibraryItem CreateItem(MileNor.Core.VideoInfo videoInfo)
        {
            // The null check runs first, so a missing argument gives ArgumentNullException rather
            // than a NullReferenceException from ItemType.
            if (videoInfo is null)
            {
                throw new ArgumentNullException(nameof(videoInfo));
            }

            // The item type ids match case-sensitively, so only the lower-case forms are accepted.
            switch (videoInfo.ItemType)
            {
                case "qwikcut":
                    return new MileNor.Integrations.Core.LibraryItems.QwikCutLibraryItem(videoInfo);

                case "hudl":
                    return new MileNor.Integrations.Core.LibraryItems.HudlLibraryItem(videoInfo);

                case "catapult":
                    return new MileNor.Integrations.Core.LibraryItems.CatapultLibraryItem(videoInfo);

                default:
                    // Unknown item types throw NotImplementedException, unlike the
                    // NotSupportedException used for file types.
                    throw new NotImplementedException($"No library item found for item type: {videoInfo.ItemType}");
            }
        }
    }
}
