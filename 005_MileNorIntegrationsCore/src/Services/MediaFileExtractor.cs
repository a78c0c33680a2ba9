/*
 * Turns PowerPoint, Visio, PDF and image files into PNG pages. Callers check support, ask for a
 * page count, then request each page by zero-based index, either as full PNG bytes or as a scaled
 * base64 thumbnail, along with a display name for the list. Every call opens the file anew and
 * disposes it before returning, so the only shared state is the read-only extension list.
 * GetFileType sends every extension it does not recognise down the image path.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Aspose.Diagram;
using Aspose.Diagram.Saving;
using Aspose.Slides;
using DevExpress.Pdf;
using MileNor.Integrations.Core.Models.CutupGenerator;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    /// Extracts individual renderable pages/slides from PowerPoint (.pptx), Visio (.vsdx),
    /// PDF and image files. Each file may yield multiple items (one per slide/page).
    /// </summary>
    public static class MediaFileExtractor
    {
        /// <summary>
        /// Entries are lowercase, which is why IsSupportedFile lowers the file's extension before
        /// comparing; "Deck.PPTX" matches ".pptx".
        /// </summary>
        static readonly string[] SupportedExtensions =
        {
            ".pptx", ".vsdx", ".pdf",
            ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tiff", ".tif"
        };

        public static bool IsSupportedFile(string filePath)
        {
            string ext = Path.GetExtension(filePath);
            // A path with no extension, such as "notes", yields an empty string and is rejected
            // here; a null path gives null and is rejected too.
            if (string.IsNullOrEmpty(ext)) return false;
            ext = ext.ToLowerInvariant();
            return SupportedExtensions.Any(s => s == ext);
        }

        public static MediaFileType GetFileType(string filePath)
        {
            // The null-conditional keeps a null path from throwing, and a null or unknown
            // extension falls to the default, so it is treated as an image.
            string ext = Path.GetExtension(filePath)?.ToLowerInvariant();
            switch (ext)
            {
                case ".pptx":   return MediaFileType.PowerPoint;
                case ".vsdx":   return MediaFileType.Visio;
                case ".pdf":    return MediaFileType.Pdf;
                default:        return MediaFileType.Image;
            }
        }

        public static int GetPageCount(string filePath)
        {
            var type = GetFileType(filePath);
            switch (type)
            {
                case MediaFileType.PowerPoint:
                {
                    // Counting loads the whole document. Extracting each page afterwards loads it
                    // again per call.
                    using (var pres = new Presentation(filePath))
                        return pres.Slides.Count;
                }
                case MediaFileType.Visio:
                {
                    using (var diagram = new Diagram(filePath))
                        return diagram.Pages.Count;
                }
                case MediaFileType.Pdf:
                {
                    using (var proc = new PdfDocumentProcessor())
                    {
                        proc.LoadDocument(filePath);
                        return proc.Document.Pages.Count;
                    }
                }
                default:
                    // Images count as one page, matching ExtractImageFile, which takes no page
                    // index.
                    return 1;
            }
        }

        /// <summary>
        /// Render a single page/slide as a base64-encoded PNG thumbnail.
        /// </summary>
        public static string ExtractThumbnail(string filePath, int pageIndex, int maxWidth = 200)
        {
            // Renders at full resolution first, then scales down. Null or empty bytes, as from an
            // out-of-range index, give a null thumbnail instead of an exception.
            byte[] imageBytes = ExtractFullImage(filePath, pageIndex);
            if (imageBytes == null || imageBytes.Length == 0) return null;

            using (var ms = new MemoryStream(imageBytes))
            using (var img = Image.FromStream(ms))
            {
                // The width is capped at the source width, so small images are never enlarged, and
                // the height keeps the aspect ratio. A 1600×900 page with maxWidth 200 gives
                // 900/1600×200 = 112.5, truncated to 112, so the thumbnail is 200×112.
                int thumbWidth = Math.Min(maxWidth, img.Width);
                int thumbHeight = (int)((double)img.Height / img.Width * thumbWidth);

                using (var thumb = new Bitmap(thumbWidth, thumbHeight))
                using (var g = Graphics.FromImage(thumb))
                {
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    g.DrawImage(img, 0, 0, thumbWidth, thumbHeight);

                    using (var thumbMs = new MemoryStream())
                    {
                        thumb.Save(thumbMs, System.Drawing.Imaging.ImageFormat.Png);
                        return Convert.ToBase64String(thumbMs.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Render a single page/slide as full PNG bytes.
        /// </summary>
        public static byte[] ExtractFullImage(string filePath, int pageIndex)
        {
            // pageIndex is zero-based for every document type; the image case ignores it.
            var type = GetFileType(filePath);
            switch (type)
            {
                case MediaFileType.PowerPoint:
                    return ExtractPowerPointSlide(filePath, pageIndex);
                case MediaFileType.Visio:
                    return ExtractVisioPage(filePath, pageIndex);
                case MediaFileType.Pdf:
                    return ExtractPdfPage(filePath, pageIndex);
                case MediaFileType.Image:
                    return ExtractImageFile(filePath);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Build a user-visible display name for a page/slide within a file.
        /// </summary>
        public static string BuildDisplayName(string filePath, int pageIndex, MediaFileType fileType, int totalPages)
        {
            string fileName = Path.GetFileName(filePath);
            // A single-page file shows only its name, so a one-slide deck gets no slide suffix.
            // Otherwise the zero-based index is shown plus one: pageIndex 2 of plan.pdf reads
            // "plan.pdf — Page 3".
            if (totalPages <= 1) return fileName;

            switch (fileType)
            {
                case MediaFileType.PowerPoint:
                    return $"{fileName} — Slide {pageIndex + 1}";
                case MediaFileType.Visio:
                    return $"{fileName} — Page {pageIndex + 1}";
                case MediaFileType.Pdf:
                    return $"{fileName} — Page {pageIndex + 1}";
                case MediaFileType.Image:
                    return fileName;
                default:
                    return fileName;
            }
        }

        // --- Private extraction implementations ---

        static byte[] ExtractPowerPointSlide(string filePath, int pageIndex)
        {
            using (var pres = new Presentation(filePath))
            {
                // An out-of-range index returns null rather than throwing, which ExtractThumbnail
                // passes on as null.
                if (pageIndex < 0 || pageIndex >= pres.Slides.Count)
                    return null;

                var slide = pres.Slides[pageIndex];

                using (var ms = new MemoryStream())
                {
                    // Renders the slide at 1.5 times its own size in each direction.
                    var image = slide.GetImage(1.5f, 1.5f);
                    image.Save(ms, Aspose.Slides.ImageFormat.Png);
                    return ms.ToArray();
                }
            }
        }

        static byte[] ExtractVisioPage(string filePath, int pageIndex)
        {
            using (var diagram = new Diagram(filePath))
            {
                if (pageIndex < 0 || pageIndex >= diagram.Pages.Count)
                    return null;

                // PageIndex selects the one page to save, and it stays zero-based here, unlike the
                // PDF path. The resolution is 300 dpi.
                var options = new ImageSaveOptions(SaveFileFormat.Png)
                {
                    PageIndex = pageIndex,
                    Resolution = 300
                };

                using (var ms = new MemoryStream())
                {
                    diagram.Save(ms, options);
                    return ms.ToArray();
                }
            }
        }

        static byte[] ExtractPdfPage(string filePath, int pageIndex)
        {
            // Uses the same 300 dpi as the Visio path, so pages from both formats come out at the
            // same pixel density.
            var renderParams = PdfPageRenderingParameters.CreateWithResolution(300);

            using (var proc = new PdfDocumentProcessor())
            {
                proc.LoadDocument(filePath);
                int oneBased = pageIndex + 1; // CreateDXBitmap uses 1-based page numbers
                // The bounds check runs on the one-based number, so pageIndex -1 becomes 0 and
                // returns null.
                if (oneBased < 1 || oneBased > proc.Document.Pages.Count)
                    return null;

                using (var bitmap = proc.CreateDXBitmap(oneBased, renderParams))
                using (var ms = new MemoryStream())
                {
                    bitmap.Save(ms, DevExpress.Drawing.DXImageFormat.Png);
                    return ms.ToArray();
                }
            }
        }

        static byte[] ExtractImageFile(string filePath)
        {
            // Image.FromFile keeps the file open until the image is disposed, which the using
            // releases. Re-saving as PNG means every extraction path hands back PNG bytes whatever
            // the source format.
            using (var img = Image.FromFile(filePath))
            using (var ms = new MemoryStream())
            {
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
