/*
 * Reads a Visio drawing file and turns its first page into preview images, fill items and SVG
 * export items, or opens it in Visio for editing. There are two routes. Aspose.Diagram reads the
 * file directly for the Image, GetImage, ImageAsSVG and ImageAsEMF previews and for
 * GenerateFillItemX and GenerateFillItemSVG. Visio automation through the shared office
 * application service opens the document for Edit, GetLayers, GenerateFillItem and
 * GenerateSVGExportItem. The automation paths change the opened page (unlock layers, remove
 * shapes, delete the title shape) and export to random temporary files, optionally through a
 * flipped copy on a temporary page. In their finally blocks they mark the document saved, close
 * it, and release the COM objects they acquired.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Drawing;
using DevExpress.XtraEditors;

using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Playbook.Core.Structs;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Factories;
using Aspose.Diagram;
using Aspose.Diagram.Saving;
using Aspose.Slides;
using MileNor.Core.Interfaces;
using System.Linq;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Core;

namespace MileNor.Playbook.Core.LibraryItems
{
    /// <summary>
    /// Library item for a single Visio file whose path and optional play field values are held by
    /// the base class.
    /// </summary>
    public class VisioItem : LocalLibraryItem
    {
        /// <summary>
        /// EMF options for page 0 at 1200 dpi with anti-aliasing and bicubic interpolation.
        /// ImageAsEMF uses them, and so does the title-style render in GenerateFillItemX.
        /// </summary>
        private readonly Aspose.Diagram.Saving.ImageSaveOptions saveOptions;


        /// <summary>
        /// Layer name that GenerateSVGExportItem always adds to the caller's ignore list, so shapes
        /// on it are removed before the SVG export.
        /// </summary>
        private const string DisplayEnds = "Display.Ends.Layer";

        /// <summary>
        /// Resolves the office application service once, before the type is first used, so all
        /// instances share the same _officeAppService for their Visio automation calls.
        /// </summary>
        static VisioItem()
        {
            _officeAppService = ServiceRegistry.Get<IOfficeApplicationService>();
        }


        /// <summary>
        /// The optional playFieldValues, when non-empty, later become the play data of generated
        /// items in place of tags read from the page.
        /// </summary>
        public VisioItem(string filePath, Dictionary<string, string> playFieldValues = null) : base(filePath, playFieldValues)
        {
            saveOptions = new Aspose.Diagram.Saving.ImageSaveOptions(Aspose.Diagram.SaveFileFormat.Emf)
            {
                PageIndex = 0,
                Resolution = 1200f,
                EmfRenderSetting = EmfRenderSetting.EmfPlusPrefer,
                SmoothingMode = SmoothingMode.AntiAlias,
                InterpolationMode = InterpolationMode.HighQualityBicubic,
            };
        }

        /// <summary>
        /// These flags are fixed at true. The image getters still return null when the file is
        /// missing or the diagram has no pages.
        /// </summary>
        public override bool HasSVGImage => true;

        public override bool HasEMFImage => true;

        public override bool HasImage => true;

        public override string ItemType => "visio";

        protected override bool HasContent => true;

        /// <summary>
        /// Renders the whole diagram to PNG with Aspose's default settings and returns a detached
        /// Bitmap, or null when the file is missing or has no pages.
        /// </summary>
        public override Image Image
        {
            get
            {
                // A missing file yields null instead of an exception. Read or render failures are
                // rethrown wrapped in InvalidOperationException.
                if (File.Exists(FilePath))
                {
                    try
                    {
                        using (var fs = OpenForSharedRead())
                        using (var diagram = new Diagram(fs))
                        {
                            if (diagram.Pages.Count > 0)
                            {
                                using (var ms = new MemoryStream())
                                {
                                    diagram.Save(ms, Aspose.Diagram.SaveFileFormat.Png);
                                    ms.Seek(0, SeekOrigin.Begin);
                                    // Image.FromStream ties the image to its stream. Copying into
                                    // a new Bitmap lets both the stream and the temporary image be
                                    // disposed here.
                                    using (var image = Image.FromStream(ms))
                                    {
                                        return new Bitmap(image);
                                    }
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
        /// Renders page 0 to PNG at a resolution chosen so the longer page side comes out at about
        /// maxSize pixels. The result is null when the file is missing or the diagram is empty.
        /// </summary>
        public override Image GetImage(int maxSize)
        {
            if (File.Exists(FilePath))
            {
                try
                {

                    using (var fs = OpenForSharedRead())
                    using (var diagram = new Diagram(fs))
                    {
                        if (diagram.Pages.Count > 0)
                        {
                            var pageProps = diagram.Pages[0].PageSheet.PageProps;
                            // Despite its name, this holds the longer of the two page sides, so
                            // maxSize bounds whichever dimension is larger.
                            double pageWidth = Math.Max(pageProps.PageWidth.Value, pageProps.PageHeight.Value);

                            // This local options object shadows the EMF field, so this method
                            // renders PNG and does not use the 1200 dpi setting.
                            var saveOptions = new Aspose.Diagram.Saving.ImageSaveOptions(Aspose.Diagram.SaveFileFormat.Png)
                            {
                                PageIndex = 0,
                                SmoothingMode = SmoothingMode.AntiAlias
                            };

                            // Worked example: a page 11 by 8.5 units with maxSize 800 gives
                            // Resolution 800 / 11, about 72.7. A zero side leaves the default
                            // resolution, which avoids an infinite value from the division.
                            if (pageWidth > 0)
                            {
                                saveOptions.Resolution = (float)(maxSize / pageWidth);
                            }

                            using (var ms = new MemoryStream())
                            {
                                diagram.Save(ms, saveOptions);
                                ms.Seek(0, SeekOrigin.Begin);
                                using(var image = Image.FromStream(ms))
                                {
                                    return new Bitmap(image); // copy is necessary so that the stream isn't owned by the image
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Error reading Visio file as Png.", ex);
                }
            }
            return null;
        }


        /// <summary>
        /// Saves the full diagram as SVG into a new MemoryStream, rewound to the start. The caller
        /// owns the returned stream and must dispose it.
        /// </summary>
        public override Stream ImageAsSVG
        {
            get
            {
                if (File.Exists(FilePath))
                {
                    try
                    {
                        // Opens the diagram by path, unlike the other previews, which open it
                        // through OpenForSharedRead.
                        using (var diagram = new Diagram(FilePath))
                        {
                            if (diagram.Pages.Count > 0)
                            {

                                var svgStream = new MemoryStream();
                                diagram.Save(svgStream, Aspose.Diagram.SaveFileFormat.Svg);
                                svgStream.Seek(0, SeekOrigin.Begin);
                                return svgStream;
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
        /// Renders page 0 as EMF using the shared 1200 dpi options.
        /// </summary>
        public override Image ImageAsEMF
        {
            get
            {
                if (File.Exists(FilePath))
                {
                    try
                    {
                        using (var fs = OpenForSharedRead())
                        using (var diagram = new Diagram(fs))
                        {
                            if (diagram.Pages.Count > 0)
                            {
                                // The stream stays open for the lifetime of the returned image.
                                var ms = new MemoryStream();
                                diagram.Save(ms, saveOptions);
                                ms.Seek(0, SeekOrigin.Begin);
                                return Image.FromStream(ms);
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

        public override int ImageIndex => 3;


        /// <summary>
        /// Opens the file in the running Visio application and returns its window handle, or
        /// IntPtr.Zero when Visio is unavailable or the file fails to open. When an active document
        /// can be obtained, stencils are carried over to the new window first.
        /// </summary>
        public override IntPtr Edit()
        {
            Microsoft.Office.Interop.Visio.Document activeDocument = null;

            Microsoft.Office.Interop.Visio.Document document = null;

            try
            {
                IntPtr hWnd = IntPtr.Zero;

                // When Visio is missing, the user is warned and no document is touched, so the
                // finally block has nothing to release.
                if (!_officeAppService.TryGetVisioApp(out var visioApp))
                {
                    ServiceRegistry.MessageService.HandleWarning("Microsoft Visio is not available. Please ensure it is installed.");
                    return hWnd;
                }

                if (_officeAppService.TryOpenVisioFile(FilePath, false, out document))
                {
                    // Diagnostic only. A COMException while reading FullName or ReadOnly is
                    // swallowed so logging can never abort the edit.
                    if (ServiceRegistry.AddInLogService.IsDebugEnabled)
                    {
                        try
                        {
                            ServiceRegistry.MessageService.HandleDebug($"Edit opened '{FilePath}' as '{document.FullName}', readOnly={document.ReadOnly}.");
                        }
                        catch (COMException) { }
                    }

                    if (_officeAppService.TryGetActiveDocument(out activeDocument))
                    {
                        // LoadStencils docks this item's Stencils and the active document's docked
                        // stencils into the new document's window. Its returned handle is not used
                        // here.
                        LoadStencils(activeDocument, document, Stencils);
                    }

                    hWnd = document.GetWindowHandle();
                }

                return hWnd;
            }
            finally
            {
                // Releasing the runtime callable wrappers does not close the documents, so the
                // opened file stays open for editing in Visio.
                if (document != null) Marshal.ReleaseComObject(document);
                if (activeDocument != null) Marshal.ReleaseComObject(activeDocument);
            }
        }

        /// <summary>
        /// Immutable axis-aligned box in page units. When HasShapes is false the bounds are the
        /// placeholder square 0 to 1.
        /// </summary>
        internal readonly struct PageBounds
        {
            public double MinX { get; }
            public double MaxX { get; }
            public double MinY { get; }
            public double MaxY { get; }
            public bool HasShapes { get; }

            public PageBounds(double minX, double maxX, double minY, double maxY, bool hasShapes)
            {
                MinX = minX;
                MaxX = maxX;
                MinY = minY;
                MaxY = maxY;
                HasShapes = hasShapes;
            }
        }

        /// <summary>
        /// Aspose-only fill generation. It can take the title from a title shape, cropping the
        /// first page to its remaining shapes, and writes the drawing as a temporary PNG. When the
        /// diagram has no pages the result is an empty FillItem, and when the file is missing it is
        /// null.
        /// </summary>
        public FillItem GenerateFillItemX(bool isTitled, FillOptions options)
        {
            if (File.Exists(FilePath))
            {
                try
                {
                    using (var fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (var diagram = new Diagram(fs))
                    {
                        var toReturn = new FillItem();
                        if (diagram.Pages.Count > 0)
                        {
                            var page = diagram.Pages[0];
                            var shapes = page.Shapes;
                            // The file name is the default title. It stays the title when
                            // UseFileName is set or no title shape is found.
                            if (isTitled)
                            {
                                toReturn.Title = Path.GetFileNameWithoutExtension(FilePath);
                                if (!options.UseFileName)
                                {
                                    var titleShape = FindTitleShape(shapes);

                                    if (titleShape != null)
                                    {
                                        // Styled title: the shape is copied into a new one-page
                                        // diagram. Setting PinX/PinY to LocPinX/LocPinY puts the
                                        // shape's lower-left corner at the page origin. The page
                                        // is then sized to the shape and saved as EMF with the
                                        // shared options.
                                        if (options.UsePlayTitleStyle)
                                        {
                                            using (var textDiagram = new Diagram())
                                            {
                                                var textPage = new Aspose.Diagram.Page();
                                                textDiagram.Pages.Add(textPage);
                                                var idx = textPage.Shapes.Add(titleShape);
                                                var shape = textPage.Shapes[idx];

                                                shape.XForm.PinX.Value = shape.XForm.LocPinX.Value;
                                                shape.XForm.PinY.Value = shape.XForm.LocPinY.Value;
                                                textPage.PageSheet.PageProps.PageWidth.Value = shape.XForm.Width.Value;
                                                textPage.PageSheet.PageProps.PageHeight.Value = shape.XForm.Height.Value;

                                                using (var textDiagramStream = new MemoryStream())
                                                {
                                                    textDiagram.Save(textDiagramStream, saveOptions);
                                                    toReturn.TitleStyle = FileHelper.GetRandomFilePathForExtension(".emf");
                                                    // Size in points at 72 per inch. For example, a 2 by
                                                    // 0.5 inch title gives 144 by 36.
                                                    toReturn.TitleStyleSize = new SizeF((float)(shape.XForm.Width.Value * 72), (float)(shape.XForm.Height.Value * 72));
                                                    File.WriteAllBytes(toReturn.TitleStyle, textDiagramStream.ToArray());
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Plain title: the text runs are joined one per line,
                                            // each trimmed. A run with no text still adds a line
                                            // break once earlier text exists.
                                            var sb = new System.Text.StringBuilder();
                                            foreach (var item in titleShape.Text.Value)
                                            {
                                                if (item is Aspose.Diagram.Txt textItem)
                                                {
                                                    if (sb.Length > 0)
                                                    {
                                                        sb.AppendLine();
                                                    }
                                                    if (!string.IsNullOrEmpty(textItem.Text))
                                                    {
                                                        sb.Append(textItem.Text.Trim());
                                                    }

                                                }
                                            }
                                            toReturn.Title = sb.ToString();
                                        }

                                        // The title shape is removed before the bounds are
                                        // measured, so it is left out of both the crop and the
                                        // rendered drawing.
                                        shapes.Remove(titleShape);
                                    }
                                }
                            }

                            PageBounds bounds = CalculatePageBounds(page);
                            // Shifts the shapes so their lower-left extent sits 0.02 in from the
                            // page corner, and resizes the page to the content plus 0.04 in each
                            // direction.
                            AdjustPageToShapeBounds(page, bounds, 0.02);


                            // Repeats the page size that AdjustPageToShapeBounds sets, including
                            // its minimum of 1. Example: shapes spanning x 3.0 to 7.5 give 4.54,
                            // which is 326.88 points wide.
                            double width = (bounds.MaxX - bounds.MinX) + 0.04;
                            double height = (bounds.MaxY - bounds.MinY) + 0.04;

                            width = Math.Max(width, 1);
                            height = Math.Max(height, 1);

                            var pageSize = new SizeF((float)(width * 72), (float)(height * 72));
                            // The drawing is rasterised at 1200 dpi, so even small pages produce
                            // large PNG files.
                            var pngSaveOptions = new Aspose.Diagram.Saving.ImageSaveOptions(Aspose.Diagram.SaveFileFormat.Png)
                            {
                                PageIndex = 0,
                                Resolution = 1200f,
                                EmfRenderSetting = EmfRenderSetting.EmfPlusPrefer,
                                SmoothingMode = SmoothingMode.AntiAlias,
                                InterpolationMode = InterpolationMode.HighQualityBicubic,
                                CompositingQuality = CompositingQuality.HighQuality
                            };

                            using (MemoryStream ms = new MemoryStream())
                            {
                                diagram.Save(ms, pngSaveOptions);
                                toReturn.Drawing = FileHelper.GetRandomFilePathForExtension(".png");
                                toReturn.DrawingSize = pageSize;
                                File.WriteAllBytes(toReturn.Drawing, ms.ToArray());
                            }
                        }
                        return toReturn;
                    }

                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Error reading Visio file " + FilePath + ".", ex);
                }
            }
            return null;
        }


        /// <summary>
        /// Aspose-only variant of GenerateFillItemX that writes both the title style and the
        /// drawing as SVG. It can also take the title from the page name.
        /// </summary>
        public FillItem GenerateFillItemSVG(bool isTitled, FillOptions options)
        {
            if (File.Exists(FilePath))
            {
                try
                {
                    using (var fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (var diagram = new Diagram(fs))
                    {
                        var toReturn = new FillItem();
                        if (diagram.Pages.Count > 0)
                        {
                            var page = diagram.Pages[0];
                            var shapes = page.Shapes;
                            if (isTitled)
                            {
                                // The filename-based title comes from the base helper, which can
                                // drop the play id depending on
                                // options.ExcludeFileNamePlayIdFromTitle.
                                toReturn.Title = GetTileFromFilename(FilePath, options.ExcludeFileNamePlayIdFromTitle);

                                // With UseNotes, the first page's Name replaces the filename title
                                // when it is non-empty. An empty name keeps the filename title.
                                if (options.UseNotes)
                                {
                                    var noteValue = page.Name;
                                    if (!string.IsNullOrEmpty(noteValue))
                                    {
                                        toReturn.Title = noteValue;
                                    }
                                }

                                // The title shape is looked for only when neither UseFileName nor
                                // UseNotes is set. When either is set, the title shape stays in
                                // the drawing.
                                if (!options.UseFileName && !options.UseNotes)
                                {
                                    var titleShape = FindTitleShape(shapes);

                                    if (titleShape != null)
                                    {
                                        if (options.UsePlayTitleStyle)
                                        {
                                            // The title shape alone is written to its own SVG
                                            // file. Its size is in points, at 72 per inch of shape
                                            // width and height.
                                            toReturn.TitleStyle = FileHelper.GetRandomFilePathForExtension(".svg");
                                            toReturn.TitleStyleSize = new SizeF((float)(titleShape.XForm.Width.Value * 72), (float)(titleShape.XForm.Height.Value * 72));
                                            var titleSaveOptions = new Aspose.Diagram.Saving.SVGSaveOptions()
                                            {
                                                PageIndex = 0,
                                            };
                                            titleShape.ToSvg(toReturn.TitleStyle, titleSaveOptions);

                                        }
                                        else
                                        {
                                            var sb = new System.Text.StringBuilder();
                                            foreach (var item in titleShape.Text.Value)
                                            {
                                                if (item is Aspose.Diagram.Txt textItem)
                                                {
                                                    if (sb.Length > 0)
                                                    {
                                                        sb.AppendLine();
                                                    }
                                                    if (!string.IsNullOrEmpty(textItem.Text))
                                                    {
                                                        sb.Append(textItem.Text.Trim());
                                                    }
                                                }
                                            }
                                            toReturn.Title = sb.ToString();
                                        }

                                        shapes.Remove(titleShape);
                                    }
                                }
                            }

                            // The title shape has already been removed, so the crop covers only
                            // the remaining shapes, with the same 0.02 padding and minimum of 1 as
                            // GenerateFillItemX.
                            PageBounds bounds = CalculatePageBounds(page);

                            AdjustPageToShapeBounds(page, bounds, 0.02);


                            double width = (bounds.MaxX - bounds.MinX) + 0.04;
                            double height = (bounds.MaxY - bounds.MinY) + 0.04;

                            width = Math.Max(width, 1);
                            height = Math.Max(height, 1);

                            var pageSize = new SizeF((float)(width * 72), (float)(height * 72));


                            // Only page 0 is exported, and it has just been resized to the cropped
                            // bounds.
                            var svgSaveOptions = new Aspose.Diagram.Saving.SVGSaveOptions()
                            {
                                PageIndex = 0,
                            };

                            using (MemoryStream ms = new MemoryStream())
                            {
                                diagram.Save(ms, svgSaveOptions);
                                toReturn.Drawing = FileHelper.GetRandomFilePathForExtension(".svg");
                                toReturn.DrawingSize = pageSize;
                                File.WriteAllBytes(toReturn.Drawing, ms.ToArray());
                            }
                        }
                        return toReturn;
                    }

                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Error reading Visio file " + FilePath + ".", ex);
                }
            }
            return null;
        }

        protected override bool SupportsSVGExport => true;

        /// <summary>
        /// Visio-automation export of the first page to SVG. It removes ignored layers and off-page
        /// shapes, extracts the title, collects play data with hash and line of scrimmage, and
        /// exports either the page or a flipped copy. The result is null when the file is missing,
        /// fails to open, or has no pages.
        /// </summary>
        protected override SVGExportItem GenerateSVGExportItem(bool isTitled, FillOptions options, IExportSVGSettings exportSettings)
        {
            if (File.Exists(FilePath))
            {
                Microsoft.Office.Interop.Visio.Document visioDocument = null;
                Microsoft.Office.Interop.Visio.Pages visioPages = null;
                Microsoft.Office.Interop.Visio.Page visioPage = null;
                Microsoft.Office.Interop.Visio.Shape titleShape = null;
                Microsoft.Office.Interop.Visio.Selection visioSelection = null;

                try
                {
                    if (_officeAppService.TryOpenVisioInvisibleFile(FilePath, true, out visioDocument))
                    {
                        visioPages = visioDocument.Pages;
                        if (visioPages.Count > 0)
                        {
                            var toReturn = new SVGExportItem() { SourceType = MileNor.Core.PlayParser.SourceType.Visio };

                            // Visio COM collections are 1-based, so index 1 is the first page.
                            visioPage = visioPages[1];
                            // Layers are unlocked first so the removals and deletions that follow
                            // can change their shapes.
                            visioPage.UnlockLayers();

                            // Bounds are measured before any layer is removed. Drawing an unfilled
                            // rectangle at them and sending it to the back keeps that extent on
                            // the page after the ignored layers are gone.
                            var layerBounds = visioPage.GetLayerBounds(exportSettings.IgnoreLayers);

                            // A copy is used so that adding DisplayEnds does not change the
                            // caller's settings list.
                            var ignoreLayers = new List<string>(exportSettings.IgnoreLayers);
                            ignoreLayers.Add(DisplayEnds);

                            visioPage.RemoveLayers(ignoreLayers);
                            visioPage.RemoveShapesNotOnPage();


                            if (layerBounds != null)
                            {
                                Microsoft.Office.Interop.Visio.Shape rectangle = null;
                                try
                                {
                                    var bounds = layerBounds.Value;

                                    rectangle = visioPage.DrawRectangle(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);

                                    rectangle.NoFill();
                                    rectangle.SendToBack();
                                }
                                finally
                                {
                                    // The rectangle is released even if drawing or styling fails.
                                    // Any exception still reaches the outer catch.
                                    if(rectangle != null) Marshal.ReleaseComObject(rectangle);
                                }
                            }

                            if (isTitled)
                            {
                                toReturn.Title = GetTileFromFilename(FilePath, options.ExcludeFileNamePlayIdFromTitle);

                                if (options.UseNotes)
                                {
                                    var noteValue = visioPage.Name;
                                    if (!string.IsNullOrEmpty(noteValue))
                                    {
                                        toReturn.Title = noteValue;
                                    }
                                }

                                if (!options.UseFileName && !options.UseNotes)
                                {
                                    if (visioPage.TryGetTitleShape(out titleShape))
                                    {
                                        if (options.UsePlayTitleStyle)
                                        {
                                            // Styled title: the title shape is exported as a PNG
                                            // image instead of text.
                                            toReturn.TitleImage = FileHelper.GetRandomFilePathForExtension(".png");
                                            titleShape.Export(toReturn.TitleImage);
                                        }
                                        else
                                        {
                                            toReturn.Title = titleShape.Text;
                                        }
                                        // Deleting the title shape keeps it out of the exported
                                        // drawing. The file itself is never saved, because the
                                        // finally block marks the document saved before closing
                                        // it.
                                        titleShape.Delete();
                                    }
                                }
                            }

                            // Explicit play field values take priority and are stored under the
                            // single key "PlayData". Otherwise each known tag found on the page is
                            // added under its own name.
                            if (PlayFieldValues != null && PlayFieldValues.Count > 0)
                            {
                                toReturn.PlayData.Add("PlayData", PlayFieldValues);
                            }
                            else
                            {
                                foreach (var item in PlayDataTags.SinglePlayDataTags)
                                {
                                    if (visioPage.TryGetTagValueAsDictionary(item, out var dict))
                                    {
                                        toReturn.PlayData.Add(item, dict);
                                    }

                                }
                            }
                     
                            // These lines must run after PlayData is filled, because hash and yard
                            // line can be derived from it when the LANTATRA settings ask for that.
                            toReturn.Hash = GetHash(exportSettings.Hash, exportSettings.HashUseLANTATRA, toReturn.PlayData);
                            toReturn.LineOfScrimmage = GetYardLine(exportSettings.YardLine, exportSettings.YardLineUseLANTATRA, toReturn.PlayData);

                            visioSelection = visioPage.CreateSelection(Microsoft.Office.Interop.Visio.VisSelectionTypes.visSelTypeAll, Microsoft.Office.Interop.Visio.VisSelectMode.visSelModeSkipSuper);
                
                            // Shapes marked for exclusion are removed, and arrows are converted to
                            // solid, on the live page before export. The flipped path copies the
                            // page after these changes.
                            visioSelection.RemoveShapesMarkedAsExclude();

                            visioSelection.ConvertToSolidArrows();

                            toReturn.Drawing = FileHelper.GetRandomFilePathForExtension(".svg");

                            // When a flip is requested but TryExportFlipped returns false (no
                            // active scope or temp page), the unflipped page is exported instead.
                            // A drawing is always written once the page is reached.
                            bool exportedFlipped = false;
                            if (options.FlipDrawingLos || options.FlipDrawingHash)
                            {
                                exportedFlipped = TryExportFlipped(visioPage, options,
                                    flipPage => flipPage.ExportRetry(toReturn.Drawing));
                            }

                            if (!exportedFlipped)
                            {
                                visioPage.ExportRetry(toReturn.Drawing);
                            }

                            return toReturn;
                        }
                    }


                }
                catch (Exception ex)
                {
                    // Failures are wrapped with the file path. The finally block still closes the
                    // document.
                    throw new InvalidOperationException($"Error reading Visio file {FilePath}.", ex);
                }
                finally {
                    
                    // Child COM objects are released before the document that owns them.
                    if (visioSelection != null) Marshal.ReleaseComObject(visioSelection);
                    if (titleShape != null) Marshal.ReleaseComObject(titleShape);                 
                    if (visioPage != null) Marshal.ReleaseComObject(visioPage);
                    if (visioPages != null) Marshal.ReleaseComObject(visioPages);

                    if (visioDocument != null)
                    {
                        // Marking the document saved before Close discards every change made above
                        // and keeps Visio from prompting.
                        if (!visioDocument.Saved)
                        {
                            visioDocument.Saved = true;
                        }

                        visioDocument.Close();
                        Marshal.ReleaseComObject(visioDocument);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the source page onto an empty temporary page from the flip scope, flips the copy,
        /// and passes that page to export, so the source page is never flipped. It returns false
        /// when no scope is active or no empty temp page is available.
        /// </summary>
        private static bool TryExportFlipped(Microsoft.Office.Interop.Visio.Page sourcePage, FillOptions options, Action<Microsoft.Office.Interop.Visio.Page> export)
        {
            // ownsScope tells whether this call started the flip scope. Only the owner disposes
            // it; a nested caller just restores the window's page.
            var scope = VisioFlipScope.BeginItem(out var ownsScope);
            Microsoft.Office.Interop.Visio.Selection copySelection = null;
            Microsoft.Office.Interop.Visio.Page tempPage = null;
            try
            {
                LogFlipStage("enter");
                if (!scope.IsActive || !scope.TryGetEmptyTempPage(out tempPage))
                {
                    LogFlipStage("no-temp-page");
                    // The fallback is recorded on the scope before returning false, and the caller
                    // then exports the unflipped page.
                    scope.RecordUnflippedFallback();
                    return false;
                }
                LogFlipStage("temp-page-ready");

                // The user's clipboard contents are stored and restored in finally, because the
                // copy and paste go through the clipboard.
                var clipboard = ServiceRegistry.ClipboardService.Store();
                try
                {
                    sourcePage.CopyRetry(Microsoft.Office.Interop.Visio.VisCutCopyPasteCodes.visCopyPasteNormal);
                    LogFlipStage("copied");
                    tempPage.PasteRetry(Microsoft.Office.Interop.Visio.VisCutCopyPasteCodes.visCopyPasteNormal);
                    LogFlipStage("pasted");
                }
                finally
                {
                    ServiceRegistry.ClipboardService.Restore(clipboard);
                }

                copySelection = tempPage.CreateSelection(Microsoft.Office.Interop.Visio.VisSelectionTypes.visSelTypeAll, Microsoft.Office.Interop.Visio.VisSelectMode.visSelModeSkipSuper);

                // Both flips can apply in sequence. For the hash flip, shapes on the "Background"
                // layer are removed first, and the remaining copy is then flipped horizontally.
                if (options.FlipDrawingLos)
                {
                    LogFlipStage("flip-los-begin");
                    copySelection.FlipShapes();
                    LogFlipStage("flip-los-end");
                }

                if (options.FlipDrawingHash)
                {
                    LogFlipStage("flip-hash-begin");
                    copySelection.RemoveLayer("Background");
                    copySelection.FlipShapesHorizontal();
                    LogFlipStage("flip-hash-end");
                }

                LogFlipStage("export-begin");
                // Exceptions from the export callback propagate to the caller after the finally
                // block has released the selection and ended or restored the scope.
                export(tempPage);
                LogFlipStage("export-end");
                return true;
            }
            finally
            {
                if (copySelection != null)
                {
                    Marshal.ReleaseComObject(copySelection);
                }

                if (ownsScope)
                {
                    scope.Dispose();
                }
                else
                {
                    scope.RestoreWindowPage();
                }

                LogFlipStage("exit");
            }
        }

        /// <summary>
        /// Writes a "flip:" stage marker to the add-in log. A missing log service or any logging
        /// failure is ignored so it cannot disturb the export.
        /// </summary>
        private static void LogFlipStage(string stage)
        {
            try
            {
                ServiceRegistry.AddInLogService?.AddInformation("flip:" + stage);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Main fill generation through Visio automation, writing the title style and drawing as
        /// EMF files. With a template file, it produces a normal fill item and swaps in the drawing
        /// rendered from the item placed into the template.
        /// </summary>
        public override FillItem GenerateFillItem(bool isTitled, FillOptions options, string templateFilename, int? counter)
        {
            if (File.Exists(FilePath))
            {
                Microsoft.Office.Interop.Visio.Document visioDocument = null;
                Microsoft.Office.Interop.Visio.Pages visioPages = null;
                Microsoft.Office.Interop.Visio.Page visioPage = null;
                Microsoft.Office.Interop.Visio.Shape titleShape = null;

                try
                {
                    // Template route: the recursive call passes a null template so it takes the
                    // direct path. The templated file is loaded as a library item and rendered
                    // untitled. Its drawing and size replace the original's, while the original's
                    // title settings are kept.
                    if (!string.IsNullOrEmpty(templateFilename) && File.Exists(templateFilename))
                    {
                        string templateResult = null;
                        try
                        {
                            var exportService = ServiceRegistry.Get<ITemplateExportService>();
                            var originalFill = GenerateFillItem(isTitled, options, null, counter);
                            templateResult = exportService.ItemToTemplate(templateFilename, this, options, counter);
                            var templateItem = LibraryFactory.CreateItem(templateResult);
                            var fillItem = templateItem.GenerateFillItem(false, options, null, counter);

                            // Temporary files that will not be returned are deleted: the original
                            // drawing and the template item's title style.
                            if (File.Exists(originalFill.Drawing)) File.Delete(originalFill.Drawing);
                            if (File.Exists(fillItem.TitleStyle)) File.Delete(fillItem.TitleStyle);

                            originalFill.Drawing = fillItem.Drawing;
                            originalFill.DrawingSize = fillItem.DrawingSize;

                            return originalFill;
                        }
                        finally
                        {
                            // The generated template file is deleted even when rendering fails.
                            // Delete errors are ignored so they cannot hide the real exception.
                            if (!string.IsNullOrEmpty(templateResult) && File.Exists(templateResult))
                            {
                                try { File.Delete(templateResult); } catch { }
                            }
                        }
                    }

                    bool open = false;

                    // Inside the Visio host the file is opened with TryOpenVisioFile. From any
                    // other host it is opened in an invisible Visio instance.
                    if (ServiceRegistry.AddInEnvironment.OfficeApplication == "Visio")
                    {
                        open = _officeAppService.TryOpenVisioFile(FilePath, true, false, out visioDocument);
                    }
                    else
                    {
                        open = _officeAppService.TryOpenVisioInvisibleFile(FilePath, true, out visioDocument);
                    }

                    if (open)
                    {
                        visioPages = visioDocument.Pages;
                        if (visioPages.Count > 0)
                        {

                            var toReturn = new FillItem();

                            visioPage = visioPages[1];

                            visioPage.UnlockLayers();
                            // Shapes outside the page are removed before the title search and
                            // export, so they are not part of the EMF.
                            visioPage.RemoveShapesNotOnPage();

                            if (isTitled)
                            {
                                toReturn.Title = GetTileFromFilename(FilePath, options.ExcludeFileNamePlayIdFromTitle);

                                if (options.UseNotes)
                                {
                                    var noteValue = visioPage.Name;
                                    if (!string.IsNullOrEmpty(noteValue))
                                    {
                                        toReturn.Title = noteValue;
                                    }
                                }


                                if (!options.UseFileName && !options.UseNotes)
                                {
                                    if (visioPage.TryGetTitleShape(out titleShape))
                                    {
                                        if (options.UsePlayTitleStyle)
                                        {
                                            toReturn.TitleStyle = FileHelper.GetRandomFilePathForExtension(".emf");
                                            // The title size comes from the shape before it is
                                            // exported to its own EMF file and then deleted from
                                            // the page.
                                            toReturn.TitleStyleSize = titleShape.GetSizeF();
                                            titleShape.ExportRetry(toReturn.TitleStyle);

                                        }
                                        else
                                        {
                                            toReturn.Title = titleShape.Text;
                                        }
                                        titleShape.Delete();
                                    }
                                }
                            }

                            if (PlayFieldValues != null && PlayFieldValues.Count > 0)
                            {
                                toReturn.PlayData.Add("PlayData", PlayFieldValues);
                            }
                            else
                            {
                                foreach (var item in PlayDataTags.SinglePlayDataTags)
                                {
                                    if (visioPage.TryGetTagValueAsDictionary(item, out var dict))
                                    {
                                        toReturn.PlayData.Add(item, dict);
                                    }
                                }
                            }

                            // The optional conversion to 2-D shapes happens before export and
                            // affects both the flipped and the direct export.
                            if (options.ShapesTo2D) visioPage.ShapesTo2D(true);

                            toReturn.Drawing = FileHelper.GetRandomFilePathForExtension(".emf");

                            bool exportedFlipped = false;
                            if (options.FlipDrawingLos || options.FlipDrawingHash)
                            {
                                exportedFlipped = TryExportFlipped(visioPage, options,
                                    flipPage =>
                                    {
                                        // The size is read from the page that is actually
                                        // exported, here the flipped temp page, so DrawingSize
                                        // matches the file.
                                        toReturn.DrawingSize = flipPage.GetSizeF();
                                        // With VisioExcludeBackground, the page is exported as a
                                        // selection instead of as a whole page. ExcludeBoundingBox
                                        // is passed through to both export calls.
                                        if (options.VisioExcludeBackground)
                                        {
                                            flipPage.ExportAsSelectionRetry(toReturn.Drawing, true, options.ExcludeBoundingBox);
                                        }
                                        else
                                        {
                                            flipPage.ExportRetry(toReturn.Drawing, options.ExcludeBoundingBox);
                                        }
                                    });
                            }

                            if (!exportedFlipped)
                            {
                                toReturn.DrawingSize = visioPage.GetSizeF();
                                if (options.VisioExcludeBackground)
                                {
                                    visioPage.ExportAsSelectionRetry(toReturn.Drawing, true, options.ExcludeBoundingBox);
                                }
                                else
                                {
                                    visioPage.ExportRetry(toReturn.Drawing, options.ExcludeBoundingBox);
                                }
                            }

                            return toReturn;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Any failure, including one on the template route, is rethrown with the file
                    // path. The finally block still closes the document.
                    throw new InvalidOperationException("Error reading Visio file " + FilePath + ".", ex);
                }
                finally
                {
                    if (titleShape != null) Marshal.ReleaseComObject(titleShape);
                    if (visioPage != null) Marshal.ReleaseComObject(visioPage);
                    if (visioPages != null) Marshal.ReleaseComObject(visioPages);
                    if (visioDocument != null)
                    {
                        if (!visioDocument.Saved)
                        {
                            // The document is marked saved so Close discards the removals and
                            // deletions made above without a prompt.
                            visioDocument.Saved = true;
                        }

                        visioDocument.Close();
                        Marshal.ReleaseComObject(visioDocument);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the layer names of the first page, opening the file the same way
        /// GenerateFillItem does. The result is empty when the file is missing, fails to open, or
        /// has no pages.
        /// </summary>
        protected override IEnumerable<string> GetLayers()
        {
            if (File.Exists(FilePath))
            {
                Microsoft.Office.Interop.Visio.Document visioDocument = null;
                Microsoft.Office.Interop.Visio.Pages visioPages = null;
                Microsoft.Office.Interop.Visio.Page visioPage = null;

                try
                {
                    bool open = false;

                    if (ServiceRegistry.AddInEnvironment.OfficeApplication == "Visio")
                    {
                        open = _officeAppService.TryOpenVisioFile(FilePath, true, false, out visioDocument);
                    }
                    else
                    {
                        open = _officeAppService.TryOpenVisioInvisibleFile(FilePath, true, out visioDocument);
                    }

                    if (open)
                    {
                        visioPages = visioDocument.Pages;
                        if (visioPages.Count > 0)
                        {

                            visioPage = visioPages[1];

                            // The names are returned from inside try, so the finally block closes
                            // and releases the document afterwards.
                            return visioPage.GetLayerNames();
                        }
                    }

                }
                finally
                {
                    if (visioPage != null) Marshal.ReleaseComObject(visioPage);
                    if (visioPages != null) Marshal.ReleaseComObject(visioPages);
                    if (visioDocument != null)
                    {
                        if (!visioDocument.Saved)
                        {
                            visioDocument.Saved = true;
                        }

                        visioDocument.Close();
                        Marshal.ReleaseComObject(visioDocument);
                    }
                }
            }
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Picks the shape with the highest PinY whose first text run, trimmed, is longer than 3
        /// characters. Example: "Play 12" at PinY 10.2 beats "Formation" at 9.0. It returns null
        /// for a null or empty collection or when no shape qualifies.
        /// </summary>
        internal static Aspose.Diagram.Shape FindTitleShape(Aspose.Diagram.ShapeCollection shapes)
        {
            Aspose.Diagram.Shape titleShape = null;
            // Starting at -1 means shapes whose pin is at or below -1 are never chosen. The strict
            // comparison keeps the first of equally high shapes.
            double maxY = -1;

            if (shapes != null)
            {
                foreach (Aspose.Diagram.Shape _shape in shapes)
                {
                    double pinY = _shape.XForm.PinY.Value;
                    double pinX = _shape.XForm.PinX.Value;

                    string text = null;

                    // Only the first Txt run counts. A shape whose first run is short is skipped
                    // even if later runs are long.
                    foreach (var item in _shape.Text.Value)
                    {
                        if (item is Aspose.Diagram.Txt textItem)
                        {
                            text = textItem.Text?.Trim();
                            break;
                        }
                    }

                    if (pinY > maxY && !string.IsNullOrEmpty(text) && text.Length > 3)
                    {
                        maxY = pinY;
                        titleShape = _shape;
                    }
                }
            }

            return titleShape;
        }

        /// <summary>
        /// Unions the boxes of all non-group shapes that have an XForm. Each box is PinX ± Width/2
        /// by PinY ± Height/2; for example, pin (2, 3) with size 1 by 2 gives x 1.5 to 2.5 and y 2
        /// to 4.
        /// </summary>
        private static PageBounds CalculatePageBounds(Aspose.Diagram.Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));

            double minX = double.MaxValue;
            double maxX = double.MinValue;
            double minY = double.MaxValue;
            double maxY = double.MinValue;
            bool hasShapes = false;

            foreach (Aspose.Diagram.Shape shape in page.Shapes)
            {
                if (shape.XForm == null || shape.Type == Aspose.Diagram.TypeValue.Group) continue;

                double width = shape.XForm.Width.Value;
                double height = shape.XForm.Height.Value;
                double pinX = shape.XForm.PinX.Value;
                double pinY = shape.XForm.PinY.Value;

                double left = pinX - width / 2;
                double right = pinX + width / 2;
                double bottom = pinY - height / 2;
                double top = pinY + height / 2;

                minX = Math.Min(minX, left);
                maxX = Math.Max(maxX, right);
                minY = Math.Min(minY, bottom);
                maxY = Math.Max(maxY, top);
                hasShapes = true;
            }

            // When no shape qualifies, a unit square at the origin is returned with HasShapes
            // false, so the caller leaves the shapes unmoved.
            if (!hasShapes)
            {
                minX = 0;
                maxX = 1;
                minY = 0;
                maxY = 1;
            }

            return new PageBounds(minX, maxX, minY, maxY, hasShapes);
        }

        /// <summary>
        /// Moves the shapes so the bounds' lower-left corner lands at (padding, padding), then sets
        /// the page size to the bounds plus twice the padding, with each side at least 1.
        /// </summary>
        private void AdjustPageToShapeBounds(Aspose.Diagram.Page page, PageBounds pageBounds, double paddingInches = 0.0)
        {

            if (page == null) throw new ArgumentNullException(nameof(page));
            if (paddingInches < 0) throw new ArgumentException("Padding cannot be negative.", nameof(paddingInches));


            // Example: bounds x 3.0 to 7.5 with padding 0.02 give a width of 4.54. With no shapes,
            // the unit square gives 1.04.
            double newWidth = (pageBounds.MaxX - pageBounds.MinX) + 2 * paddingInches;
            double newHeight = (pageBounds.MaxY - pageBounds.MinY) + 2 * paddingInches;

            newWidth = Math.Max(newWidth, 1);
            newHeight = Math.Max(newHeight, 1);

            // All shapes with an XForm are shifted here, groups included, while
            // CalculatePageBounds skips groups.
            if (pageBounds.HasShapes)
            {
                foreach (Aspose.Diagram.Shape shape in page.Shapes)
                {
                    if (shape.XForm != null)
                    {
                        // Subtracting MinX - padding moves the left edge to the padding. For
                        // example, MinX 3.0 shifts every PinX by -2.98, placing that edge at 0.02.
                        shape.XForm.PinX.Value -= pageBounds.MinX - paddingInches;
                        shape.XForm.PinY.Value -= pageBounds.MinY - paddingInches;
                    }
                }
            }

            page.PageSheet.PageProps.PageWidth.Value = newWidth;
            page.PageSheet.PageProps.PageHeight.Value = newHeight;
        }


        /// <summary>
        /// Finds the windows of the active and the newly opened document and reads their docked
        /// stencil lists. Every stencil from the item's list or the active window that
        /// Array.BinarySearch does not find in the new window's list is opened read-only and
        /// docked. It returns the new document's window handle, or IntPtr.Zero when Visio or that
        /// window is not found.
        /// </summary>
        private IntPtr LoadStencils(Microsoft.Office.Interop.Visio.Document activeDocument, Microsoft.Office.Interop.Visio.Document document, IEnumerable<string> stencils)
        {
            IntPtr hWnd = IntPtr.Zero;
            Microsoft.Office.Interop.Visio.Application visioApp = null;
            Microsoft.Office.Interop.Visio.Windows windows = null;
            Microsoft.Office.Interop.Visio.Documents documents = null;

            try
            {
                if (_officeAppService.TryGetVisioApp(out visioApp))
                {
                    windows = visioApp.Windows;
                    documents = visioApp.Documents;

                    Array currentDocumentStencils = Array.Empty<string>();
                    Array newDocumentStencils = Array.Empty<string>();

                    // Visio window indices are 1-based. Windows of other documents are visited but
                    // ignored.
                    for (short i = 1; i <= windows.Count; i++)
                    {
                        Microsoft.Office.Interop.Visio.Window window = null;
                        Microsoft.Office.Interop.Visio.Document doc = null;
                        try
                        {
                            window = windows[i];
                            doc = window.Document;

                            if (doc.ID == activeDocument.ID)
                            {
                                window.DockedStencils(out currentDocumentStencils);
                            }
                            else if (doc.ID == document.ID)
                            {
                                window.DockedStencils(out newDocumentStencils);
                                hWnd = new IntPtr(window.WindowHandle32);
                            }
                        }
                        finally
                        {
                            // Each window and its document are released on every iteration,
                            // including when ID comparison throws.
                            if (doc != null) Marshal.ReleaseComObject(doc);
                            if (window != null) Marshal.ReleaseComObject(window);
                        }
                    }

                    var combinedStencils = new List<string>();
                    if (stencils != null)
                    {
                        combinedStencils.AddRange(stencils);
                    }

                    foreach (string item in currentDocumentStencils)
                    {
                        combinedStencils.Add(item);
                    }

                    // The library file service is optional. Without it, missing stencil paths
                    // cannot be resolved and are skipped.
                    ServiceRegistry.TryGet<ILibraryFileService>(out var libraryFileService);

                    foreach (string stencilItem in combinedStencils)
                    {
                        if (Array.BinarySearch(newDocumentStencils, stencilItem) < 0)
                        {
                            if (!string.IsNullOrEmpty(stencilItem))
                            {
                                string resolvedStencilPath = stencilItem;

                                // A stencil path that does not exist is replaced by the fallback
                                // path when the library file service reports a non-empty fallback.
                                // Otherwise a warning is shown and the stencil is skipped.
                                if (!File.Exists(resolvedStencilPath))
                                {
                                    if (libraryFileService != null
                                        && libraryFileService.TryFileExists(resolvedStencilPath, out var stencilExists, out var stencilFallback)
                                        && stencilExists && !string.IsNullOrEmpty(stencilFallback))
                                    {
                                        resolvedStencilPath = stencilFallback;
                                    }
                                    else
                                    {
                                        ServiceRegistry.MessageService.HandleWarning($"Skipping missing Stencil: {resolvedStencilPath}", null, true);
                                        continue;
                                    }
                                }

                                try
                                {
                                    // Read-only plus docked opens the stencil in the document
                                    // window's stencil pane. The returned document wrapper is
                                    // released at once, which does not close the stencil.
                                    Microsoft.Office.Interop.Visio.Document doc = documents.OpenEx(resolvedStencilPath, (short)(Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenRO | Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenDocked));
                                    Marshal.ReleaseComObject(doc);
                                }
                                catch (Exception ex)
                                {
                                    // A stencil that fails to open is reported, and the loop
                                    // continues with the remaining stencils.
                                    ServiceRegistry.MessageService.HandleException($"An error occurred attempting to open Stencil: {resolvedStencilPath}", ex, null, false, null);
                                }
                            }
                        }
                    }

                    // The collection is released early and the field set to null so the finally
                    // block does not release it a second time.
                    Marshal.ReleaseComObject(documents);
                    documents = null;

                }
                return hWnd;
            }
            finally
            {
                if (documents != null) Marshal.ReleaseComObject(documents);
                if (windows != null) Marshal.ReleaseComObject(windows);
            }
        }
    }
}
