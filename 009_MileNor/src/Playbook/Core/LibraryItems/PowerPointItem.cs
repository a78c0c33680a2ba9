/*
 * Wraps a PowerPoint file on disk as a library item: it renders first-slide previews, opens the
 * file for editing, and produces fill and SVG export items. The previews (PNG, scaled PNG, SVG,
 * EMF) are drawn from the first slide with Aspose.Slides, which reads a stream from
 * OpenForSharedRead; a missing file gives null. Editing, fill generation and SVG export drive the
 * PowerPoint COM application. Fill and SVG export usually work on a temporary copy. They take the
 * title, play data and size from the first slide, apply the background and flip options, then
 * export EMF or SVG. COM objects are released in finally blocks, roughly in reverse order of
 * acquisition, and temporary copies are deleted once the work ends.
 */
using Aspose.Slides;
using MileNor.Core.Extensions;
using MileNor.Core.Extensions.AsposeSlides;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Structs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using A = Microsoft.Office.Interop.PowerPoint;
using MileNor.Core;

namespace MileNor.Playbook.Core.LibraryItems
{
    /// <summary>
    /// Every preview and export uses only the first slide: Slides[0] through Aspose, and slides[1]
    /// through COM, whose collections start at 1.
    /// </summary>
    public class PowerPointItem : LocalLibraryItem
    {
        /// <summary>
        /// Runs once per type, so all instances share one service instance in _officeAppService,
        /// which Edit uses to reach PowerPoint.
        /// </summary>
        static PowerPointItem()
        {
            _officeAppService = ServiceRegistry.Get<IOfficeApplicationService>();
        }

        /// <summary>
        /// When playFieldValues is null or empty, fill and SVG export read play data from the
        /// slide's tags instead.
        /// </summary>
        public PowerPointItem(string filePath, Dictionary<string, string> playFieldValues = null) : base(filePath, playFieldValues) { }
        public override bool HasSVGImage => true;
        public override bool HasEMFImage => true;
        public override bool HasImage => true;
        public override string ItemType => "powerpoint";
        protected override bool HasContent => true;

        /// <summary>
        /// Returns the window handle of the presentation opened in PowerPoint. It returns
        /// IntPtr.Zero when PowerPoint is unavailable or when the file does not open.
        /// </summary>
        public override IntPtr Edit()
        {
            IntPtr hWnd = IntPtr.Zero;

            A.Presentation presentation = null;
            // With no PowerPoint application there is nothing to open, so the user is warned and
            // the zero handle is returned.
            if (!_officeAppService.TryGetPowerPointApp(out A._Application pptApp))
            {
                ServiceRegistry.MessageService.HandleWarning("Microsoft PowerPoint is not available. Please ensure it is installed.");
                return hWnd;
            }

            // The handle is read and the read-only check runs before the wrapper is released,
            // because both need the live presentation object.
            if (_officeAppService.TryOpenPowerPointFile(FilePath, true, false, out presentation))
            {
                hWnd = presentation.GetWindowHandle();
                WarnIfOpenedReadOnly(presentation);
                // Releasing the runtime callable wrapper drops only this process's reference; the
                // presentation stays open in PowerPoint for the user.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
            }

            return hWnd;
        }

        // Say plainly when the presentation opened read-only, since whatever is
        // edited there cannot be saved.
        private void WarnIfOpenedReadOnly(A.Presentation presentation)
        {
            // Any failure during the check is reported through the message service rather than
            // thrown, so Edit still returns the handle it already has.
            try
            {
                // Only msoTrue counts as read-only; any other tri-state value returns without a
                // message.
                if (presentation.ReadOnly != Microsoft.Office.Core.MsoTriState.msoTrue)
                    return;

                // The path is converted with OneDriveHelper before PowerPointOwnerFile builds the
                // message text from it.
                string localPath = OneDriveHelper.ToLocalPath(FilePath);
                string message = PowerPointOwnerFile.DescribeReadOnlyOpen(localPath);

                // Handled, not thrown out of an open action: the window has already
                // opened by the time this runs.
                ServiceRegistry.MessageService.HandleWarning(message, "File open elsewhere");
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException(
                    $"Could not check whether '{FilePath}' opened read-only.",
                    ex);
            }
        }

        /// <summary>
        /// Renders the first slide at its default size as PNG in memory and returns an independent
        /// Bitmap. Returns null for a missing file or a presentation with no slides.
        /// </summary>
        public override Image Image
        {
            get
            {
                // A missing file skips straight to the null return; it does not throw.
                if (File.Exists(FilePath))
                {
                    try
                    {
                        using (FileStream stream = OpenForSharedRead())
                        {
                            using (Presentation presentation = new Presentation(stream))
                            {
                                // With zero slides the code falls through to the null return at
                                // the end of the getter.
                                if (presentation.Slides.Count > 0)
                                {
                                    using (var png = new MemoryStream())
                                    {
                                        IImage image = presentation.Slides[0].GetImage();
                                        image.Save(png, Aspose.Slides.ImageFormat.Png);

                                        // Rewinds after writing, so Image.FromStream reads the PNG
                                        // from its first byte.
                                        png.Seek(0, SeekOrigin.Begin);
                                        // A GDI+ image loaded from a stream needs that stream for
                                        // its whole lifetime. Copying it into a new Bitmap
                                        // detaches the result, so the MemoryStream and the
                                        // temporary image can both be disposed here.
                                        using (Image img = Image.FromStream(png))
                                            return new Bitmap(img);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure is wrapped in an InvalidOperationException that keeps the
                        // cause as its inner exception.
                        throw new InvalidOperationException("Error reading PowerPoint file as Png.", ex);
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// Like Image, but scales the render so that the longer slide side maps to maxSize. One
        /// factor is used for both axes, so the slide's proportions are kept.
        /// </summary>
        public override Image GetImage(int maxSize)
        {
            if (File.Exists(FilePath))
            {
                try
                {
                    using (FileStream stream = OpenForSharedRead())
                    {
                        using (Presentation presentation = new Presentation(stream))
                        {
                            if (presentation.Slides.Count > 0)
                            {
                                SizeF size = presentation.SlideSize.Size;
                                // Dividing the int by a float gives a float, so nothing is
                                // truncated. For a 960 by 540 slide with maxSize 240, Math.Max
                                // gives 960 and the scale is 0.25 on both axes.
                                float scale = maxSize / Math.Max(size.Width, size.Height);

                                using (var png = new MemoryStream())
                                {
                                    // The scaled image is disposed after saving; the returned
                                    // Bitmap is a separate copy made through the PNG stream.
                                    using (IImage image = presentation.Slides[0].GetImage(scale, scale))
                                    {
                                        image.Save(png, ImageFormat.Png);
                                        png.Seek(0, SeekOrigin.Begin);
                                        using (Image img = Image.FromStream(png))
                                            return new Bitmap(img);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Error reading PowerPoint file as Png.", ex);
                }
            }

            return null;
        }
        /// <summary>
        /// Returns the first slide as SVG in a MemoryStream positioned at its start. The caller
        /// receives the stream and is responsible for disposing it.
        /// </summary>
        public override Stream ImageAsSVG
        {
            get
            {
                if (File.Exists(FilePath))
                {
                    try
                    {
                        using (FileStream stream = OpenForSharedRead())
                        {
                            using (Presentation presentation = new Presentation(stream))
                            {
                                if (presentation.Slides.Count > 0)
                                {
                                    // Not in a using block, because this stream is the return
                                    // value and must stay open.
                                    var svg = new MemoryStream();
                                    presentation.Slides[0].WriteAsSvg(svg);

                                    svg.Seek(0, SeekOrigin.Begin);
                                    return svg;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new InvalidOperationException("Error reading PowerPoint file as SVG.", ex);
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// Returns the first slide as an EMF Image. Returns null for a missing file or an empty
        /// presentation.
        /// </summary>
        public override Image ImageAsEMF
        {
            get
            {
                if (File.Exists(FilePath))
                {
                    try
                    {
                        using (FileStream stream = OpenForSharedRead())
                        {
                            using (Presentation presentation = new Presentation(stream))
                            {
                                if (presentation.Slides.Count > 0)
                                {
                                    // This scratch stream receives the EMF and is disposed when
                                    // the block ends. Only its copied bytes outlive it.
                                    using (var emf = new MemoryStream())
                                    {
                                        presentation.Slides[0].WriteAsEmf(emf);

                                        emf.Seek(0, SeekOrigin.Begin);
                                        // The EMF is read from its own copy of the bytes, which
                                        // stays open while the metafile is in use.
                                        return Image.FromStream(new MemoryStream(emf.ToArray()));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new InvalidOperationException("Error reading PowerPoint file as an EMF.", ex);
                    }
                }

                return null;
            }
        }

        public override int ImageIndex => 2;
        /// <summary>
        /// Fill generation is routed to the COM-based path, which renders through PowerPoint
        /// itself.
        /// </summary>
        public override FillItem GenerateFillItem(bool isTitled, FillOptions options, string templateFilename, int? counter)
        {
            return GenerateFillItemPowerPoint(isTitled, options, templateFilename, counter);
        }

        protected override bool SupportsSVGExport => true;

        /// <summary>
        /// Copies the source to a temporary .pptx and edits the copy's first slide through
        /// PowerPoint: title extraction, play data, background and flips, and removal of excluded
        /// shapes. It saves the copy, then converts that saved copy to an SVG file with Aspose. The
        /// source file is never modified. Returns null when the source file does not exist.
        /// </summary>
        protected override SVGExportItem GenerateSVGExportItem(bool isTitled, FillOptions options, IExportSVGSettings exportSettings)
        {
            if (File.Exists(FilePath))
            {
                string svgFilePath = FileHelper.GetRandomFilePathForExtension("PQDSVGExportItem", ".pptx");
                try
                {
                    // The copy overwrites any file at the random path, and every later edit
                    // touches only this copy.
                    File.Copy(FilePath, svgFilePath, true);

                    var svgExportItem = new SVGExportItem { SourceType = MileNor.Core.PlayParser.SourceType.PowerPoint };
                    A.Presentation presentation = null;
                    A.Slides slides = null;
                    A.Slide slide = null;
                    A.Shapes shapes = null;
                    A.PageSetup pageSetup = null;
                    A.ShapeRange backgroundRange = null;

                    try
                    {
                        // Clean up MS Office objects in finally.
                        var officeApp = ServiceRegistry.Get<IOfficeApplicationService>();
                        // If this open fails, nothing is edited. The untouched copy is still
                        // converted to SVG below, giving an item with a drawing but no title, play
                        // data, hash or line of scrimmage.
                        if (officeApp.TryOpenPowerPointFile(svgFilePath, false, false, FilePath, out presentation))
                        {
                            slides = presentation.Slides;
                            if (slides.Count > 0)
                            {
                                // COM collections are 1-based, so slides[1] is the same first
                                // slide that Aspose reads as Slides[0] further down.
                                slide = slides[1];
                                shapes = slide.Shapes;

                                if (isTitled)
                                {
                                    // Title precedence: first the filename-derived title. UseNotes
                                    // replaces it with a non-empty slide note. The title shape is
                                    // consulted only when neither UseFileName nor UseNotes is set.
                                    // For example, UseNotes with an empty note keeps the filename
                                    // title, and the title shape is never looked at.
                                    svgExportItem.Title = GetTileFromFilename(FilePath,
                                        options.ExcludeFileNamePlayIdFromTitle);

                                    if (options.UseNotes)
                                    {
                                        string note = slide.GetSlideNote();
                                        if (!string.IsNullOrEmpty(note))
                                        {
                                            svgExportItem.Title = note;
                                        }
                                    }

                                    if (!options.UseFileName && !options.UseNotes)
                                    {
                                        var titleShape = FindTitleShape(shapes);
                                        if (titleShape != null)
                                        {
                                            // With UsePlayTitleStyle the title becomes a PNG of
                                            // the shape, exported relative to the slide, and the
                                            // text title is emptied.
                                            if (options.UsePlayTitleStyle)
                                            {
                                                svgExportItem.Title = string.Empty;
                                                svgExportItem.TitleImage = FileHelper.GetRandomFilePathForExtension(".png");
                                                titleShape.Export(svgExportItem.TitleImage,
                                                    A.PpShapeFormat.ppShapeFormatPNG, 0, 0,
                                                    A.PpExportMode.ppRelativeToSlide);
                                            }
                                            else
                                            {
                                                svgExportItem.Title = titleShape.GetText();
                                            }

                                            // The title shape is deleted from the copy so it does
                                            // not also appear in the drawing. FindTitleShape hands
                                            // its COM reference to this caller, so it is released
                                            // here.
                                            titleShape.Delete();
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(titleShape);
                                        }
                                    }
                                }

                                shapes.EnsureShapeSize();
                                shapes.RemoveEndStyle();

                                Dictionary<string, object> playData;
                                // Field values supplied to the constructor take precedence and are
                                // stored under the single key "PlayData". Otherwise each tag from
                                // SinglePlayDataTags that the slide carries is stored under its
                                // own tag name.
                                if (PlayFieldValues != null && PlayFieldValues.Count > 0)
                                {
                                    svgExportItem.PlayData.Add("PlayData", PlayFieldValues);
                                }
                                else
                                {
                                    // Fallback path for callers without field values.
                                    foreach (string tag in PlayDataTags.SinglePlayDataTags)
                                    {
                                        if (slide.TryGetTagValueAsDictionary(tag, out playData))
                                        {
                                            svgExportItem.PlayData.Add(tag, playData);
                                        }
                                    }
                                }

                                // Hash and line of scrimmage are computed from the collected play
                                // data, so they must run after it is filled.
                                svgExportItem.Hash = GetHash(exportSettings.Hash, exportSettings.HashUseLANTATRA, svgExportItem.PlayData);
                                svgExportItem.LineOfScrimmage = GetYardLine(exportSettings.YardLine, exportSettings.YardLineUseLANTATRA, svgExportItem.PlayData);

                                // The flip calls below use the full slide width and height in
                                // points as their frame.
                                pageSetup = presentation.PageSetup;
                                var backgroundHeight = new SizeF(pageSetup.SlideWidth, pageSetup.SlideHeight);

                                // Removing the background first means the rotation check below is
                                // skipped, because it requires !ExcludeBackground.
                                if (options.ExcludeBackground)
                                {
                                    slide.RemoveBackgroundImage();
                                }

                                // For FlipDrawingLos, a picture background is rotated 180 degrees
                                // along with flipping the shapes with true. FlipDrawingHash flips
                                // with false. Both can apply in one export.
                                if (options.FlipDrawingLos)
                                {
                                    if (!options.ExcludeBackground && HasBackground(slide))
                                    {
                                        slide.RotateBackground(RotateFlipType.Rotate180FlipNone);
                                    }

                                    shapes.FlipShapes(backgroundHeight, true);
                                }

                                if (options.FlipDrawingHash)
                                {
                                    shapes.FlipShapes(backgroundHeight, false);
                                }

                                // Shapes marked for exclusion are removed last, after titles,
                                // sizes and flips have been handled.
                                shapes.RemoveShapesMarkedAsExclude();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new InvalidOperationException($"Error reading PowerPoint file {FilePath}.", ex);
                    }
                    finally
                    {
                        if (backgroundRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(backgroundRange);
                        if (pageSetup != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pageSetup);
                        if (shapes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                        if (slide != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                        if (slides != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(slides);
                        if (presentation != null)
                        {
                            // Save writes the edits to the copy on disk. That is required, because
                            // the SVG below is produced by Aspose reading the file, not from the
                            // COM object.
                            presentation.Save();
                            presentation.Close();
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
                        }
                    }

                    // The SVG goes to a fresh random path. The caller owns that file, along with
                    // any title PNG.
                    svgExportItem.Drawing = FileHelper.GetRandomFilePathForExtension(".svg");
                    using (Aspose.Slides.Presentation aspose = new Aspose.Slides.Presentation(svgFilePath))
                    {
                        using (Stream svgStream = System.IO.File.OpenWrite(svgExportItem.Drawing))
                        {
                            aspose.Slides[0].WriteAsSvg(svgStream);
                        }
                    }

                    return svgExportItem;
                }
                finally
                {
                    // The working copy is deleted whether the export succeeded or threw.
                    FileHelper.SafeDeleteFile(svgFilePath);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a fill item through PowerPoint. When an existing template file is given, the
        /// result is built by exporting this item into the template and refilling it. Otherwise the
        /// slide from a working copy (or the original when copying fails) is processed and exported
        /// as EMF. Returns null after logging when the file is missing or cannot be opened.
        /// </summary>
        private FillItem GenerateFillItemPowerPoint(bool isTitled, FillOptions options, string templateFilename, int? counter)
        {
            if (File.Exists(FilePath))
            {
                string workingFile = null;
                A.Presentation presentation = null;
                A.Slides slides = null;
                A.Slide slide = null;
                A.Shapes shapes = null;
                A.PageSetup pageSetup = null;
                A.ShapeRange playerShapes = null;

                try
                {
                    var officeApp = ServiceRegistry.Get<IOfficeApplicationService>();

                    // A template counts only when its name is non-empty and the file exists;
                    // anything else takes the plain route.
                    bool hasTemplate = !string.IsNullOrEmpty(templateFilename) && File.Exists(templateFilename);

                    // Only the plain route needs a working copy. A null result from CopyForFill
                    // means the original path is opened instead.
                    if (!hasTemplate)
                    {
                        workingFile = CopyForFill();
                    }

                    if (hasTemplate)
                    {
                        string exportedTemplate = null;
                        try
                        {
                            var templateExport = ServiceRegistry.Get<ITemplateExportService>();
                            // This recursive call passes a null template, so it takes the plain
                            // route and yields this item's title, title style and play data. The
                            // template item is then filled untitled, and only its Drawing and
                            // DrawingSize replace the source's.
                            var sourceFill = GenerateFillItem(isTitled, options, null, counter);
                            exportedTemplate = templateExport.ItemToTemplate(templateFilename, this, options, counter);
                            var templateItem = LibraryFactory.CreateItem(exportedTemplate);
                            var item = templateItem.GenerateFillItem(false, options, null, counter);
                            // The superseded drawing of the source and the unused title style of
                            // the template item are deleted. File.Exists returns false for a null
                            // path, so a missing value skips deletion.
                            if (File.Exists(sourceFill.Drawing)) File.Delete(sourceFill.Drawing);
                            if (File.Exists(item.TitleStyle)) File.Delete(item.TitleStyle);
                            sourceFill.Drawing = item.Drawing;
                            sourceFill.DrawingSize = item.DrawingSize;
                            return sourceFill;
                        }
                        finally
                        {
                            // The exported template file is always removed afterwards. Deletion
                            // errors are swallowed so they cannot replace the return value or an
                            // exception already in flight.
                            if (!string.IsNullOrEmpty(exportedTemplate) && File.Exists(exportedTemplate))
                            {
                                try { File.Delete(exportedTemplate); } catch { }
                            }
                        }
                    }
                    else if (TryOpenFillSource(officeApp, workingFile, out presentation, out slides))
                    {
                        var item = new FillItem();
                        slide = slides[1];
                        shapes = slide.Shapes;

                        if (isTitled)
                        {
                            // Title selection follows the same precedence as SVG export. Here the
                            // styled title is exported as EMF, and its width and height in points
                            // are recorded in TitleStyleSize.
                            item.Title = GetTileFromFilename(FilePath, options.ExcludeFileNamePlayIdFromTitle);

                            if (options.UseNotes)
                            {
                                string note = slide.GetSlideNote();
                                if (!string.IsNullOrEmpty(note))
                                {
                                    item.Title = note;
                                }
                            }

                            if (!options.UseFileName && !options.UseNotes)
                            {
                                var titleShape = FindTitleShape(shapes);
                                if (titleShape != null)
                                {
                                    if (options.UsePlayTitleStyle)
                                    {
                                        item.Title = string.Empty;
                                        item.TitleStyle = FileHelper.GetRandomFilePathForExtension(".emf");
                                        item.TitleStyleSize = new SizeF(titleShape.Width, titleShape.Height);
                                        titleShape.Export(item.TitleStyle,
                                            A.PpShapeFormat.ppShapeFormatEMF, 0, 0,
                                            A.PpExportMode.ppRelativeToSlide);
                                    }
                                    else
                                    {
                                        item.Title = titleShape.GetText();
                                    }

                                    titleShape.Delete();
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(titleShape);
                                }
                            }
                        }

                        shapes.EnsureShapeSize();

                        // Same play-data choice as SVG export: constructor field values under
                        // "PlayData", or else individual slide tags.
                        if (PlayFieldValues != null && PlayFieldValues.Count > 0)
                        {
                            item.PlayData.Add("PlayData", PlayFieldValues);
                        }
                        else
                        {
                            // Fallback path for callers without field values.
                            foreach (string tag in PlayDataTags.SinglePlayDataTags)
                            {
                                Dictionary<string, object> playData;
                                if (slide.TryGetTagValueAsDictionary(tag, out playData))
                                {
                                    item.PlayData.Add(tag, playData);
                                }
                            }
                        }

                        item.Drawing = FileHelper.GetRandomFilePathForExtension(".emf");
                        pageSetup = presentation.PageSetup;
                        // DrawingSize is the full slide size in points, which the flips below also
                        // use as their frame.
                        item.DrawingSize = new SizeF(pageSetup.SlideWidth, pageSetup.SlideHeight);

                        // ExcludeBackground wins over an override. The override is applied only
                        // when its flag is set and its file exists; a missing override file
                        // silently keeps the slide's own background.
                        if (options.ExcludeBackground)
                        {
                            slide.RemoveBackgroundImage();
                        }
                        else if (options.OverrideBackgroundImage && File.Exists(options.OverrideBackgroundImagePath))
                        {
                            AddBackgroundImage(slide, options.OverrideBackgroundImagePath);
                        }

                        // An override picture applied above is a picture fill, so HasBackground
                        // sees it and it is rotated along with the shapes.
                        if (options.FlipDrawingLos)
                        {
                            if (!options.ExcludeBackground && HasBackground(slide))
                            {
                                slide.RotateBackground(RotateFlipType.Rotate180FlipNone);
                            }

                            shapes.FlipShapes(item.DrawingSize, true);
                        }

                        if (options.FlipDrawingHash)
                        {
                            shapes.FlipShapes(item.DrawingSize, false);
                        }

                        // Without a background, only the shapes are exported: Range with no index
                        // covers every shape, placed relative to the slide. With a background, the
                        // whole slide, background included, is exported as EMF.
                        if (options.ExcludeBackground)
                        {
                            playerShapes = shapes.Range();
                            playerShapes.Export(item.Drawing,
                                A.PpShapeFormat.ppShapeFormatEMF, 0, 0, A.PpExportMode.ppRelativeToSlide);
                        }
                        else
                        {
                            slide.Export(item.Drawing, "EMF", 0, 0);
                        }

                        return item;
                    }
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException($"Error reading PowerPoint file {FilePath}.", ex);
                }
                finally
                {
                    if (playerShapes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(playerShapes);
                    if (pageSetup != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(pageSetup);
                    if (shapes != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                    if (slide != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                    if (slides != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(slides);
                    // Marking the presentation saved lets Close discard the edits without a
                    // prompt, so neither the original nor the working copy is changed on disk.
                    if (presentation != null)
                    {
                        presentation.Saved = Microsoft.Office.Core.MsoTriState.msoTrue;
                        presentation.Close();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
                    }
                    // The working copy is deleted only after the presentation is closed, since
                    // PowerPoint holds the file while it is open.
                    if (workingFile != null)
                    {
                        FileHelper.SafeDeleteFile(workingFile);
                    }
                }
            }
            else
            {
                // A missing file is logged as information and the method returns null instead of
                // throwing.
                LogFillFailure("the file was not found", FilePath);
            }

            return null;
        }

        // Copy the file to a temporary working file; returns null when the copy
        // cannot be verified, so the original path is opened instead.
        private string CopyForFill()
        {
            // The copy goes to a fresh random .pptx path with its own prefix, separate from the
            // one SVG export uses.
            string workingFile = FileHelper.GetRandomFilePathForExtension("JALRITECFillItem", ".pptx");

            if (OneDriveHelper.TryCopyLocalFile(FilePath, workingFile, 3, 500))
            {
                return workingFile;
            }

            // The unverified copy is removed so no partial temporary file is left behind.
            FileHelper.SafeDeleteFile(workingFile);
            LogFillFailure("the temp copy could not be verified; opening the original path", FilePath);
            return null;
        }

        /// <summary>
        /// Opens the working copy when there is one, else the original path. Returns true only when
        /// a presentation opened with at least one slide. With zero slides it returns false but
        /// still hands out presentation and slides, which the caller's finally closes and releases.
        /// </summary>
        private bool TryOpenFillSource(IOfficeApplicationService officeApp, string workingFile,
            out A.Presentation presentation, out A.Slides slides)
        {
            slides = null;
            string sourcePath = workingFile ?? FilePath;

            if (!officeApp.TryOpenPowerPointFile(sourcePath, false, false, FilePath, out presentation))
            {
                LogFillFailure("PowerPoint returned no presentation", sourcePath);
                return false;
            }

            slides = presentation.Slides;
            if (slides.Count > 0)
            {
                return true;
            }

            LogFillFailure("the presentation opened with no slides", sourcePath);
            return false;
        }

        /// <summary>
        /// The message names both FilePath and the source that was opened; these differ when a
        /// working copy was used. A diagnostic snapshot of the source is appended.
        /// </summary>
        private void LogFillFailure(string reason, string source)
        {
            ServiceRegistry.MessageService.HandleInformation(
                $"Generating the drawing from '{FilePath}': {reason}. Source: '{source}'. " +
                OneDriveHelper.GetDiagnosticSnapshot(source), null, true);
        }

        /// <summary>
        /// Replaces the slide background with a picture fill from the given file. Any COM error
        /// propagates to the caller's catch, where it is wrapped.
        /// </summary>
        private void AddBackgroundImage(A.Slide slide, string backgroundImagePath)
        {
            A.ShapeRange backgroundRange = null;
            A.FillFormat backgroundFill = null;
            string resolvedPath = backgroundImagePath;
            try
            {
                // An explicit user background replaces the one inherited from the master.
                slide.FollowMasterBackground = Microsoft.Office.Core.MsoTriState.msoFalse;
                backgroundRange = slide.Background;
                backgroundFill = backgroundRange.Fill;
                backgroundFill.UserPicture(resolvedPath);
            }
            finally
            {
                // The fill is released before the range it came from.
                if (backgroundFill != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(backgroundFill);
                if (backgroundRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(backgroundRange);
            }
        }

        /// <summary>
        /// Builds a fill item with Aspose alone, without PowerPoint. The title comes from the bare
        /// file name, and play data comes only from slide tags; PlayFieldValues is ignored. A
        /// presentation with no slides yields an empty FillItem rather than null.
        /// </summary>
        private FillItem GenerateFillItemAspose(bool isTitled, FillOptions options, string templateFilename, int? counter)
        {
            if (File.Exists(FilePath))
            {
                try
                {
                    // FileShare.Read lets other readers keep the file open while it is loaded.
                    using (FileStream fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (Presentation presentation = new Presentation(fileStream))
                        {
                            var item = new FillItem();
                            if (presentation.Slides.Count > 0)
                            {
                                var slide = presentation.Slides[0];
                                var shapes = slide.Shapes;

                                if (isTitled)
                                {
                                    item.Title = Path.GetFileNameWithoutExtension(FilePath);

                                    if (!options.UseFileName)
                                    {
                                        var titleShape = FindTitleShape(shapes);
                                        if (titleShape != null)
                                        {
                                            // FindTitleShape for Aspose shapes only returns
                                            // AutoShapes, so this cast succeeds for every shape it
                                            // yields.
                                            var autoShape = titleShape as AutoShape;
                                            if (autoShape != null)
                                            {

                                                if (options.UsePlayTitleStyle)
                                                {
                                                    // The title is rendered alone on a blank throwaway
                                                    // presentation sized exactly to the clone, so the
                                                    // EMF holds only the title.
                                                    using (Presentation clean = new Presentation())
                                                    {
                                                        ISlide cleanSlide = clean.Slides.AddEmptySlide(clean.LayoutSlides.GetByType(SlideLayoutType.Blank));
                                                        IShape cloneShape = cleanSlide.Shapes.AddClone(autoShape);
                                                        // AddClone carries the source position forward.
                                                        cloneShape.X = 0;
                                                        cloneShape.Y = 0;
                                                        // DoNotScale resizes the slide without changing the
                                                        // size of the shape on it.
                                                        clean.SlideSize.SetSize(cloneShape.Width, cloneShape.Height, SlideSizeScaleType.DoNotScale);
                                                        using (var emf = new MemoryStream())
                                                        {
                                                            cleanSlide.WriteAsEmf(emf);
                                                            // FromStream must not be used because it locks the stream file.
                                                            item.TitleStyle = FileHelper.GetRandomFilePathForExtension(".emf");
                                                            item.TitleStyleSize = new SizeF(cloneShape.Width, cloneShape.Height);
                                                            System.IO.File.WriteAllBytes(item.TitleStyle, emf.ToArray());
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    item.Title = autoShape.TextFrame.Text;
                                                }
                                            }

                                            // Remove title shape from drawing
                                            shapes.Remove(titleShape);
                                        }
                                    }
                                }

                                // Without a background, trim the slide to the bounds of its shapes.
                                if (!HasBackground(presentation, slide))
                                {
                                    // Shifts every shape so the bounding box starts at 0,0, then
                                    // sizes the slide to the box. Shapes spanning x 100 to 400 and
                                    // y 50 to 250 move by -100 and -50, and the slide becomes 301
                                    // by 201. With no shapes, Min throws, and the catch below
                                    // wraps the error.
                                    var minX = shapes.Min(x => x.X);
                                    var minY = shapes.Min(x => x.Y);
                                    var maxX = shapes.Max(x => x.X + x.Width);
                                    var maxY = shapes.Max(x => x.Y + x.Height);
                                    foreach (var shape in shapes)
                                    {
                                        shape.X -= minX;
                                        shape.Y -= minY;
                                    }
                                    presentation.SlideSize.SetSize(maxX - minX + 1, maxY - minY + 1, SlideSizeScaleType.DoNotScale);
                                }

                                // Each tag from SinglePlayDataTags that the slide carries is added
                                // under its own name.
                                foreach (string tag in PlayDataTags.SinglePlayDataTags)
                                {
                                    Dictionary<string, object> playData;
                                    if (slide.TryGetTagValueAsDictionary(tag, out playData))
                                    {
                                        item.PlayData.Add(tag, playData);
                                    }
                                }

                                using (var emf = new MemoryStream())
                                {
                                    slide.WriteAsEmf(emf);

                                    // FromStream must not be used because it locks the stream file.
                                    item.Drawing = FileHelper.GetRandomFilePathForExtension(".emf");
                                    // Reads the slide size after any trimming above, so
                                    // DrawingSize matches the written EMF.
                                    item.DrawingSize = new SizeF(presentation.SlideSize.Size.Width, presentation.SlideSize.Size.Height);
                                    System.IO.File.WriteAllBytes(item.Drawing, emf.ToArray());
                                }
                            }

                            return item;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Error reading PowerPoint file " + FilePath + ".", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// True only when the slide's own background is a picture fill; solid, gradient and other
        /// fills count as no background.
        /// </summary>
        private static bool HasBackground(A.Slide slide)
        {
            var backgroundFound = false;
            A.ShapeRange background = null;
            A.FillFormat backgroundFill = null;
            try
            {
                background = slide.Background;
                backgroundFill = background.Fill;
                if (backgroundFill.Type == Microsoft.Office.Core.MsoFillType.msoFillPicture)
                {
                    backgroundFound = true;
                }
            }
            finally
            {
                // Both background COM objects are released whether or not the fill check threw.
                if (backgroundFill != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(backgroundFill);
                if (background != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(background);
            }

            return backgroundFound;
        }

        /// <summary>
        /// True when any master or this slide has a background picture image, so a master picture
        /// counts even if this slide shows a different fill.
        /// </summary>
        private static bool HasBackground(Aspose.Slides.Presentation presentation, Aspose.Slides.ISlide slide)
        {
            return presentation.Masters.Any(x => x.Background.FillFormat.PictureFillFormat.Picture.Image != null)
                || slide.Background.FillFormat.PictureFillFormat.Picture.Image != null;
        }

        /// <summary>
        /// Picks the topmost AutoShape or text box whose text is longer than three characters. Ties
        /// keep the earlier shape because the comparison is strict. For shapes at top 200 with
        /// "Trips Right" and at top 40 with "Go", "Go" is too short, so the shape at 200 wins. The
        /// caller owns the returned COM object.
        /// </summary>
        private static A.Shape FindTitleShape(A.Shapes shapes)
        {
            A.Shape titleShape = null;
            double topValue = double.MaxValue;

            // PowerPoint shape indexes run from 1 to Count inclusive.
            for (int index = 1; index <= shapes.Count; index++)
            {
                A.Shape shape = null;
                A.TextFrame textFrame = null;
                A.TextRange textRange = null;

                try
                {
                    shape = shapes[index];
                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoAutoShape ||
                        shape.Type == Microsoft.Office.Core.MsoShapeType.msoTextBox)
                    {
                        string title = string.Empty;
                        if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            textFrame = shape.TextFrame;
                            if (textFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                            {
                                textRange = textFrame.TextRange;
                                title = textRange.Text;
                            }
                        }

                        // Shapes without a text frame or without text keep an empty title, which
                        // fails this test.
                        if (shape.Top < topValue && !string.IsNullOrEmpty(title) && title.Length > 3)
                        {
                            // The previous best is released when a higher shape replaces it, so
                            // only the returned shape stays referenced.
                            if (titleShape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(titleShape);
                            topValue = shape.Top;
                            titleShape = shape;
                        }
                        else
                        {
                            if (shape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                        }
                    }
                }
                finally
                {
                    // The text range and frame are released on every iteration, including ones
                    // that throw.
                    if (textRange != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
                    if (textFrame != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame);
                }
            }

            return titleShape;
        }
        /// <summary>
        /// Same rule as the COM version, applied to Aspose AutoShapes by their Y position. Nothing
        /// needs releasing here.
        /// </summary>
        private static IShape FindTitleShape(IShapeCollection shapes)
        {
            IShape titleShape = null;
            double topValue = double.MaxValue;

            foreach (var shape in shapes)
            {
                var autoShape = shape as AutoShape;
                if (autoShape != null)
                {
                    var title = autoShape.TextFrame.Text;
                    if (autoShape.Y < topValue && !string.IsNullOrEmpty(title) && title.Length > 3)
                    {
                        topValue = shape.Y;
                        titleShape = shape;
                    }
                }
            }

            return titleShape;
        }
    }
}
