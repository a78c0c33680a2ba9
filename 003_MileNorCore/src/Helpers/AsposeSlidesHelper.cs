using Aspose.Slides;
using Aspose.Slides.Export;
using Aspose.Slides.Util;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Export helpers built on Aspose.Slides. Every method works from file paths and writes its
    /// output to disk, returning the paths it wrote.
    /// </summary>
    public static class AsposeSlidesHelper
    {
        // Options used when a deck is saved to PDF.
        private static readonly PdfOptions pdfOptions = new PdfOptions
        {
            // Convert all metafiles into the PNG image format while exporting to PDF.
            SaveMetafilesAsPng = true,

            // Sets image resolution in dpi.
            SufficientResolution = 300,

            // Jpeg image quality 0-100
            JpegQuality = 100,

            // PDF/A-1a: PDF 8-bit image compression occurs only if the image compression ratio is less than 1.0
            // This feature aims to compress images only in case the compression ratio is less than 1.0 (only if the resulting image file size is less than the original), since PDF/A prohibits any file size inflation during the conversion.
            Compliance = PdfCompliance.PdfA1a,

            // Do not embed full fonts into the resulting PDF file.
            EmbedFullFonts = false,

            // Do not rasterize unsupported font styles when exporting into PDF.
            RasterizeUnsupportedFontStyles = false,

            // Compresses text content with Flate.
            TextCompression = PdfTextCompression.Flate,

            // Forces compression ratio to take priority over size.
            BestImagesCompressionRatio = true,

            // Embeds character data as OpenType font instead of type 3 font.
            EmbedTrueTypeFontsForASCII = true
        };

        /// <summary>
        /// Does nothing when no logging service is registered, so the export still works without
        /// one.
        /// </summary>
        private static void Log(Action<IAddInLoggingService> write)
        {
            try
            {
                if (ServiceRegistry.TryGet<IAddInLoggingService>(out var log)) write(log);
            }
            catch { /* logging must never break an export */ }
        }

        /// <summary>
        /// Combines standalone .emf files into one PowerPoint deck, one image per slide,
        /// and returns the path to the saved .pptx. The slide size is widescreen when the
        /// caller asks for "16:9" or wide, otherwise 4:3; source images are fit centered
        /// and never stretched or cropped within that size.
        /// </summary>
        public static string EmfsToPowerPointTemplate(string filename, List<string> imageFiles, string slideSize)
        {
            var outputPath = FileHelper.GetTempPathForFile("JALRITECExport", filename, "pptx");

            // OnScreen (4:3) is the default for null, empty or unrecognised text. "16:9", "16x9",
            // "16/9" and anything containing "wide" select Widescreen, for example.
            SlideSizeType slideSizeType = SlideSizeType.OnScreen;
            if (!string.IsNullOrEmpty(slideSize))
            {
                var requested = slideSize.Trim().ToLowerInvariant();
                if (requested == "16:9"
                    || requested.Contains("widescreen")
                    || requested.Contains("wide")
                    || (requested.Contains("16") && requested.Contains("9")))
                {
                    slideSizeType = SlideSizeType.Widescreen;
                }
            }

            try
            {
                using (var presentation = new Presentation())
                {
                    // Presentation starts with one default blank slide; clear it so page N of
                    // imageFiles becomes slide N of the exported deck.
                    if (presentation.Slides.Count > 0) presentation.Slides.RemoveAt(0);

                    // DoNotScale is enough here because the deck holds no slides yet, so nothing
                    // has to be rescaled.
                    presentation.SlideSize.SetSize(slideSizeType, SlideSizeScaleType.DoNotScale);
                    float slideWidth = presentation.SlideSize.Size.Width;
                    float slideHeight = presentation.SlideSize.Size.Height;

                    // A null list still saves a deck, but it has no slides.
                    if (imageFiles != null)
                    {
                        foreach (var emfFile in imageFiles)
                        {
                            // Missing or empty paths are skipped without a log entry. The deck can
                            // therefore have fewer slides than imageFiles has entries.
                            if (string.IsNullOrEmpty(emfFile) || !File.Exists(emfFile)) continue;

                            using (var inStream = new FileStream(emfFile, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, useAsync: false))
                            {
                                IPPImage ppImage = presentation.Images.AddImage(inStream);

                                float imgWidth = ppImage.Width;
                                float imgHeight = ppImage.Height;

                                // A zero size means Aspose could not read the image, and fitting a
                                // zero-size picture into a fixed-size slide produces Infinity, so skip it.
                                if (imgWidth <= 0 || imgHeight <= 0)
                                {
                                    // Slides.Count + 1 is the number this image would have taken,
                                    // because no slide has been added for it yet.
                                    Log(log => log.AddError($"Export deck: Aspose reported {imgWidth}x{imgHeight} for '{Path.GetFileName(emfFile)}' ({ppImage.ContentType}); slide {presentation.Slides.Count + 1} skipped."));
                                    continue;
                                }
                                Log(log => log.AddDebug($"Export deck: slide {presentation.Slides.Count + 1} <- '{Path.GetFileName(emfFile)}' {ppImage.ContentType} {imgWidth:0.#}x{imgHeight:0.#}pt"));

                                // Aspect-fit, centered.
                                float scaleX = slideWidth / imgWidth;
                                float scaleY = slideHeight / imgHeight;
                                // The smaller ratio keeps the whole image inside the slide. For
                                // example, a 720x540 slide with a 400x200 image gives scaleX 1.8
                                // and scaleY 2.7, so scale is 1.8. The picture becomes 720x360 at
                                // offset (0, 90).
                                float scale = Math.Min(scaleX, scaleY);

                                float scaledWidth = imgWidth * scale;
                                float scaledHeight = imgHeight * scale;
                                float offsetX = (slideWidth - scaledWidth) / 2;
                                float offsetY = (slideHeight - scaledHeight) / 2;

                                ISlide slide = presentation.Slides.AddEmptySlide(
                                    presentation.LayoutSlides.GetByType(SlideLayoutType.TitleOnly));

                                slide.Shapes.AddPictureFrame(
                                    Aspose.Slides.ShapeType.Rectangle,
                                    offsetX, offsetY, scaledWidth, scaledHeight,
                                    ppImage);
                            }

                            // Frees memory after each image so that a long list of large metafiles
                            // does not build up garbage.
                            System.GC.Collect();
                            System.GC.WaitForPendingFinalizers();
                        }
                    }

                    presentation.Save(outputPath, SaveFormat.Pptx);
                }
            }
            catch (Exception)
            {
                // A failed build must not leave a partial .pptx at the temp path. The original
                // exception is still rethrown.
                try { if (File.Exists(outputPath)) File.Delete(outputPath); } catch { /* best-effort cleanup */ }
                throw;
            }

            return outputPath;
        }

        /// <summary>
        /// Exports slides (or the whole deck) from a PowerPoint file to the chosen format.
        /// Per-slide exports store any given TagPlayData in a slide tag named by TagPlayData.TagName.
        /// </summary>
        /// <param name="fileToExport">The pptx file being exported.</param>
        /// <param name="exportFolder">The output folder.</param>
        /// <param name="pageOrFile">"slide" for one file per slide; any other value exports PDF or PPTX as one file.</param>
        /// <param name="fileType">The output format among "pptx","pdf","png","svg".</param>
        /// <param name="pageNames">Per-slide names overriding the deck filename.</param>
        /// <param name="numberPrefix">If true, the name is at the end; otherwise, it's at the front.</param>
        /// <param name="range">Slide numbers to export.</param>
        /// <param name="playData">Animation data to be exported with each exported slide.</param>

        public static IEnumerable<string> Export(string fileToExport, string exportFolder, string pageOrFile, string fileType, List<string> pageNames, bool numberPrefix, int[] range, TagPlayData playData)
        {
            // A null or empty list means every file name is built from the deck file name.
            bool useSlideNames = pageNames != null && pageNames.Count > 0;
            List<string> exportFiles = new List<string>();

            if (!Directory.Exists(exportFolder))
            {
                Directory.CreateDirectory(exportFolder);
            }

            using (Presentation pres = new Presentation(fileToExport))
            {
                string filename = Path.GetFileNameWithoutExtension(fileToExport);

                // The pageOrFile test is case-sensitive, but the fileType test is not. PNG and SVG
                // always take the per-slide branch, whatever pageOrFile says.
                if (pageOrFile != "slide" && (fileType.ToLower() == "pptx" || fileType.ToLower() == "pdf"))
                {
                    #region Handle PPTX and PDF output at the file-level (with optional range filtering)
                    string fileMatch = Path.Combine(exportFolder, $"{filename}.{fileType.ToLower()}");
                    string fnameMatches = FileHelper.GetUniqueFilePath(fileMatch);
                    SaveFormat oFormat = fileType.ToLower() == "pptx" ? SaveFormat.Pptx : SaveFormat.Pdf;

                    // In this branch a null and an empty range both mean the whole deck. The
                    // per-slide branch treats an empty range differently.
                    if (range == null || range.Length == 0)
                    {
                        // No range filter: just dump the whole presentation.
                        if (oFormat == SaveFormat.Pdf)
                        {
                            pres.Save(fnameMatches, oFormat, pdfOptions);
                        }
                        else
                        {
                            pres.Save(fnameMatches, oFormat);
                        }
                        exportFiles.Add(fnameMatches);
                    }
                    else
                    {
                        // Range filter at the file level: keep only slides whose number is in
                        // the range (deck-local 1-based numbering, PowerPoint's own). Same
                        // clone-into-a-fresh-presentation pattern as the per-slide branch below.
                        using (Presentation targetPres = new Presentation())
                        {
                            // A new Presentation starts with one blank slide. Matching orientation
                            // and size keeps the cloned slides' geometry unchanged.
                            targetPres.Slides.RemoveAt(0);
                            targetPres.SlideSize.Orientation = pres.SlideSize.Orientation;
                            var sourceSlideSize = pres.SlideSize.Size;
                            targetPres.SlideSize.SetSize(sourceSlideSize.Width, sourceSlideSize.Height, SlideSizeScaleType.DoNotScale);

                            // Slides follow the order of range, and a repeated number clones that
                            // slide again. Numbers outside 1..Count are dropped without a log
                            // entry.
                            foreach (int slideNumber in range)
                            {
                                if (slideNumber < 1 || slideNumber > pres.Slides.Count) continue;
                                ISlide slide = pres.Slides[slideNumber - 1];
                                targetPres.Slides.AddClone(slide);
                            }

                            if (oFormat == SaveFormat.Pdf)
                            {
                                targetPres.Save(fnameMatches, oFormat, pdfOptions);
                            }
                            else
                            {
                                targetPres.Save(fnameMatches, oFormat);
                            }
                            exportFiles.Add(fnameMatches);
                        }
                    }
                    #endregion
                }
                else
                {
                    #region Handle per-slide export (PNG, SVG, or PDF/PPTX in 'slide' mode)
                    int totalSlides = pres.Slides.Count;
                    // A null range means "export everything".
                    if (range == null)
                    {
                        // Only null is widened to every slide. An empty, non-null range leaves the
                        // loop with nothing to do, so no files are written.
                        range = ExportRange.GetRangeForCount(pres.Slides.Count);
                    }

                    // Used only by the out-of-memory retry. It trades quality for memory: 150 dpi
                    // instead of 300, JPEG 85 instead of 100, and unsupported font styles are
                    // rasterized.
                    var retryPdfOptions = new PdfOptions
                    {
                        SaveMetafilesAsPng = true,
                        SufficientResolution = 150,
                        JpegQuality = 85,
                        Compliance = PdfCompliance.PdfA1a,
                        EmbedFullFonts = false,
                        RasterizeUnsupportedFontStyles = true,
                        TextCompression = PdfTextCompression.Flate,
                        BestImagesCompressionRatio = true,
                        EmbedTrueTypeFontsForASCII = true
                    };

                    // Hide the wait dialog at the end only when no caller had it open already.
                    bool ownsWaitDialog = !ServiceRegistry.WaitingService.IsShowing;
                    // The finally block below hides the wait dialog even when a slide throws.
                    try
                    {
                    ServiceRegistry.WaitingService.ShowPanelWait("Starting slide export...");

                    foreach (int iIndex in range)
                    {
                        // Out-of-range numbers are skipped. They are logged only when debug
                        // logging is on.
                        if (iIndex < 1 || iIndex > totalSlides)
                        {
                            var log = ServiceRegistry.AddInLogService;
                            if (log.IsDebugEnabled)
                            {
                                log.AddDebug("Export skipped a slide number outside the deck.",
                                    new {
                                        SlideNumber = iIndex,
                                        DeckSlides = totalSlides,
                                        Deck = fileToExport });
                            }
                            continue;
                        }

                        ServiceRegistry.WaitingService.UpdateMessage(
                            $"Exporting slide {iIndex} of {totalSlides}...");

                        int slideIndex = iIndex;
                        ISlide slide = pres.Slides[iIndex - 1];

                        // A per-slide name from the parsed page list wins over the deck filename.
                        bool useSlidePageName = useSlideNames
                            && (slideIndex - 1) < pageNames.Count
                            && !string.IsNullOrEmpty(pageNames[slideIndex - 1]);

                        // pageNames is indexed by the slide's position in the deck, not by its
                        // position in range.
                        string baseName = useSlidePageName ? pageNames[slideIndex - 1] : filename;

                        string safeSlideName = FileHelper.MakeValidFileName(baseName, "_");
                        string numberLabel = FormatHelper.GetPaddedNumber(slideIndex, totalSlides);
                        string fileName;
                        // With a page name "Intro" and label N, the file is "N-Intro" with
                        // numberPrefix, otherwise just "Intro". With deck name "Deck" the file is
                        // "N-Deck" or "DeckN".
                        if (useSlidePageName)
                        {
                            fileName = numberPrefix ? $"{numberLabel}-{safeSlideName}" : safeSlideName;
                        }
                        else
                        {
                            fileName = numberPrefix ? $"{numberLabel}-{safeSlideName}" : $"{safeSlideName}{numberLabel}";
                        }
                        // The extension is always lower-cased, even when the caller passed "PNG"
                        // or "Pdf".
                        string fileMatch = Path.Combine(exportFolder, $"{fileName}.{fileType.ToLower()}");
                        string fnameMatches = FileHelper.GetUniqueFilePath(fileMatch);

                        try
                        {
                            // Create a new presentation for each slide.
                            using (Presentation targetPres = new Presentation())
                            {
                                // Remove the default slide that comes with a new presentation.
                                targetPres.Slides.RemoveAt(0);

                                // Set the target presentation size or orientation to match the source presentation.
                                targetPres.SlideSize.Orientation = pres.SlideSize.Orientation;
                                var sourceSlideSize = pres.SlideSize.Size;
                                targetPres.SlideSize.SetSize(sourceSlideSize.Width, sourceSlideSize.Height, SlideSizeScaleType.DoNotScale);

                                ISlide newSlide = targetPres.Slides.AddClone(slide);

                                // encode play data of this slide, if there is any
                                if (playData != null && playData.TryGetPlayData(slideIndex - 1, out string data))
                                {
                                    // TryGetPlayData takes a 0-based index. The tag goes on the
                                    // clone, so the source deck is left unchanged.
                                    newSlide.CustomData.Tags.Add(playData.TagName, data);
                                }

                                switch (fileType.ToLower())
                                {
                                    case "pptx":
                                    case "pdf":
                                        {
                                            SaveFormat oFormat = fileType.ToLower() == "pptx" ? SaveFormat.Pptx : SaveFormat.Pdf;
                                            // A 64 KB buffer on both streams. Both flushes run
                                            // before the streams are disposed, so the file is
                                            // complete when its path is added.
                                            const int BUFFER_SIZE = 65536;
                                            using (var fileStream = new FileStream(fnameMatches, FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE, FileOptions.SequentialScan))
                                            using (var bufferedStream = new BufferedStream(fileStream, BUFFER_SIZE))
                                            {
                                                if (fileType.ToLower() == "pdf")
                                                {
                                                    targetPres.Save(bufferedStream, SaveFormat.Pdf, pdfOptions);
                                                }
                                                else if (fileType.ToLower() == "pptx")
                                                {
                                                    targetPres.Save(bufferedStream, SaveFormat.Pptx);
                                                }

                                                bufferedStream.Flush();
                                                fileStream.Flush();
                                            }
                                            exportFiles.Add(fnameMatches);
                                            break;
                                        }
                                    case "png":
                                        // The clone's shapes are checked, but the source slide's
                                        // size is passed in. The two sizes are equal because
                                        // SetSize copied it above.
                                        if (TryRasterizeMetafileSlideToPng(newSlide, sourceSlideSize.Width, sourceSlideSize.Height, fnameMatches))
                                        {
                                            // The slide holds only metafile pictures, which were drawn
                                            // through GDI+ at 5x scale.
                                            exportFiles.Add(fnameMatches);
                                        }
                                        else
                                        {
                                            // Aspose renders the source slide at 5x in both
                                            // directions, which matches the pixel scale of the
                                            // metafile path.
                                            IImage image = slide.GetImage(5f, 5f);
                                            try
                                            {
                                                image.Save(fnameMatches, ImageFormat.Png);
                                                exportFiles.Add(fnameMatches);
                                            }
                                            finally
                                            {
                                                (image as IDisposable)?.Dispose();
                                            }
                                        }
                                        break;
                                    case "svg":
                                        // Convert the slide to SVG stream
                                        using (MemoryStream svgStream = new MemoryStream())
                                        {
                                            var svgOptions = new SVGOptions();
                                            // SVG is written from the source slide, not the tagged
                                            // clone.
                                            slide.WriteAsSvg(svgStream, svgOptions);
                                            svgStream.Seek(0, SeekOrigin.Begin);
                                            
                                            // Write the SVG content to a file
                                            File.WriteAllBytes(fnameMatches, svgStream.ToArray());
                                            exportFiles.Add(fnameMatches);
                                        }
                                        break;
                                    default:
                                        throw new NotSupportedException($"Unsupported file type: {fileType}");
                                }
                            }

                            // Force garbage collection after each slide to free memory
                            System.GC.Collect();
                            // Runs once per slide so that memory from each throwaway presentation
                            // is released before the next slide.
                            System.GC.WaitForPendingFinalizers();
                        }
                        catch (OutOfMemoryException)
                        {
                            // Handle OOM by forcing garbage collection and retrying once
                            System.GC.Collect();
                            System.GC.WaitForPendingFinalizers();
                            // Gives finalizers time to release native memory before the single
                            // retry.
                            Thread.Sleep(100);

                            try
                            {
                                // Retry once after garbage collection
                                using (Presentation targetPres = new Presentation())
                                {
                                    // Remove the default slide that comes with a new presentation.
                                    targetPres.Slides.RemoveAt(0);

                                    // Set the target presentation size or orientation to match the source presentation.
                                    targetPres.SlideSize.Orientation = pres.SlideSize.Orientation;
                                    var sourceSlideSize = pres.SlideSize.Size;
                                    targetPres.SlideSize.SetSize(sourceSlideSize.Width, sourceSlideSize.Height, SlideSizeScaleType.DoNotScale);

                                    // Clone the original slide into the target presentation
                                    ISlide newSlide = targetPres.Slides.AddClone(slide);

                                    // encode play data of this slide, if there is any
                                    if (playData != null && playData.TryGetPlayData(slideIndex - 1, out string data))
                                    {
                                        newSlide.CustomData.Tags.Add(playData.TagName, data);
                                    }

                                    // Save the slide directly to the file
                                    if (fileType.ToLower() == "pdf")
                                    {
                                        targetPres.Save(fnameMatches, SaveFormat.Pdf, retryPdfOptions);
                                    }
                                    else if (fileType.ToLower() == "png")
                                    {
                                        IImage image = slide.GetImage(5f, 5f);
                                        try
                                        {
                                            image.Save(fnameMatches, ImageFormat.Png);
                                        }
                                        finally
                                        {
                                            (image as IDisposable)?.Dispose();
                                        }
                                    }
                                    else if (fileType.ToLower() == "svg")
                                    {
                                        using (FileStream svgFile = File.Create(fnameMatches))
                                        {
                                            slide.WriteAsSvg(svgFile, new SVGOptions());
                                        }
                                    }
                                    else
                                    {
                                        // PNG and SVG keep their own formats above; only PPTX
                                        // falls into the Pptx save here.
                                        targetPres.Save(fnameMatches, SaveFormat.Pptx);
                                    }
                                    
                                    exportFiles.Add(fnameMatches);
                                }
                                
                                // Force garbage collection again after retry
                                System.GC.Collect();
                                System.GC.WaitForPendingFinalizers();
                            }
                            catch (OutOfMemoryException ex)
                            {
                                // If retry also fails due to OOM, log and skip this slide
                                System.Diagnostics.Trace.TraceError($"OOM exporting slide {slideIndex} from '{fileToExport}': {ex.Message}");
                                // A second out-of-memory error skips only this slide, and removes
                                // any partial file. The remaining slides still export.
                                try { if (File.Exists(fnameMatches)) File.Delete(fnameMatches); } catch { /* best-effort cleanup of partial export */ }
                                continue;
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                    }
                    finally
                    {
                        if (ownsWaitDialog) ServiceRegistry.WaitingService.Hide();
                    }
                    #endregion
                }
            }

            // Holds only files actually written, so skipped or failed slides are missing from the
            // list.
            return exportFiles;

        }

        /// <summary>
        /// Same as Export, but reads the slide notes from the source file and uses each
        /// note as the matching page's export name when that page's note is non-empty.
        /// </summary>
        public static IEnumerable<string> Export(string fileToExport, string exportFolder, string pageOrFile, string fileType, bool useNotes, bool numberPrefix, int[] range, TagPlayData playData)
        {
            // Stays null when useNotes is false, so names come from the deck file name.
            List<string> pageNames = null;

            if (useNotes)
            {
                // The deck is opened once here for its notes and again by the called overload.
                using (Presentation notesPres = new Presentation(fileToExport))
                {
                    int slideCount = notesPres.Slides.Count;
                    pageNames = new List<string>(new string[slideCount]);
                    for (int i = 0; i < slideCount; i++)
                    {
                        ISlide slide = notesPres.Slides[i];
                        // A slide without notes gets an empty string, which makes that slide fall
                        // back to the deck file name.
                        string notes = slide.NotesSlideManager.NotesSlide?.NotesTextFrame?.Text?.Trim() ?? string.Empty;
                        pageNames[i] = notes;
                    }
                }
            }

            // pageNames has exactly one entry per deck slide, so any deck slide number can index
            // it.
            return Export(fileToExport, exportFolder, pageOrFile, fileType, pageNames, numberPrefix, range, playData);
        }

        /// <summary>
        /// Returns true only when every shape on the slide is an EMF or WMF picture and the PNG was
        /// written. Any other outcome returns false, so the caller can render with Aspose instead.
        /// </summary>
        private static bool TryRasterizeMetafileSlideToPng(ISlide slide, float slideWidthPoints, float slideHeightPoints, string fullPath)
        {
            // Five pixels per point. A 720x540 pt slide becomes a 3600x2700 px bitmap.
            const int pointsToPixels = 5;

            if (slide == null || slideWidthPoints <= 0 || slideHeightPoints <= 0)
            {
                return false;
            }

            try
            {
                var pictures = new List<IPictureFrame>();
                var shapes = slide.Shapes;
                for (int i = 0; i < shapes.Count; i++)
                {
                    var picture = shapes[i] as IPictureFrame;
                    // A single shape that is not a metafile picture rejects the whole slide,
                    // because drawing only some shapes would lose content.
                    if (picture == null || !IsMetafilePicture(picture))
                    {
                        return false;
                    }

                    pictures.Add(picture);
                }

                // An empty slide has nothing to draw, so Aspose renders it instead.
                if (pictures.Count == 0)
                {
                    return false;
                }

                // Math.Max(1, ...) keeps Bitmap from throwing on a size that rounds to zero.
                int width = Math.Max(1, (int)Math.Round(slideWidthPoints * pointsToPixels));
                int height = Math.Max(1, (int)Math.Round(slideHeightPoints * pointsToPixels));

                using (var bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    // Only the DPI stored in the file. Pixel dimensions stay as computed above.
                    bitmap.SetResolution(96f, 96f);

                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        // A 32bpp ARGB bitmap starts fully transparent. This gives the PNG a white
                        // slide background.
                        graphics.Clear(Color.White);

                        foreach (var picture in pictures)
                        {
                            var bytes = picture.PictureFormat.Picture.Image.BinaryData;
                            // Any picture without bytes aborts the raster path, so Aspose renders
                            // the slide instead.
                            if (bytes == null || bytes.Length == 0)
                            {
                                return false;
                            }

                            using (var stream = new MemoryStream(bytes))
                            using (var image = new System.Drawing.Imaging.Metafile(stream))
                            {
                                // Shape positions are in points, so they use the same 5x factor as
                                // the bitmap.
                                RectangleF bounds = new RectangleF(
                                    picture.X * pointsToPixels,
                                    picture.Y * pointsToPixels,
                                    picture.Width * pointsToPixels,
                                    picture.Height * pointsToPixels);
                                ImageHelper.DrawEmf(graphics, image, bounds);
                            }
                        }
                    }

                    bitmap.Save(fullPath, System.Drawing.Imaging.ImageFormat.Png);
                }

                return true;
            }
            catch (Exception)
            {
                // Removes a partly written PNG before returning false, so the fallback writes a
                // fresh file.
                try { if (File.Exists(fullPath)) File.Delete(fullPath); } catch { /* best-effort cleanup */ }
                return false;
            }
        }

        private static bool IsMetafilePicture(IPictureFrame frame)
        {
            var contentType = frame?.PictureFormat?.Picture?.Image?.ContentType;
            if (string.IsNullOrEmpty(contentType))
            {
                return false;
            }

            contentType = contentType.ToLowerInvariant();
            // The match ignores case and only needs the substring, so "image/x-emf" and
            // "image/x-wmf" both count.
            return contentType.Contains("emf") || contentType.Contains("wmf");
        }
    }
}
