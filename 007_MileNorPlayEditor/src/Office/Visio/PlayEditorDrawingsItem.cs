/*
 * Turns one page of a drawings library document into an item that can be added to the active Visio
 * page. The constructor records the page's extent, the Image property lazily exports a PNG
 * thumbnail, and Add pastes the page's content into the active document. Add relies on Copy, which
 * draws a temporary unfilled rectangle, selects the shapes that are not on excluded layers,
 * records the selection centre and copies it to the clipboard. When that rectangle arrives on the
 * target page, it is found by name and deleted. Around the paste, the clipboard is snapshotted and
 * restored, alerts are suppressed and the work runs inside an undo scope.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using VisioApplication = Microsoft.Office.Interop.Visio.Application;
using MileNor.Core;

namespace MileNor.PlayEditor.Office.Visio
{
    /// <summary>
    /// One instance exists per page of the library document; it holds that page's COM object until
    /// Release is called.
    /// </summary>
    internal class PlayEditorDrawingsItem : IPlayEditorItem
    {
        /// <summary>
        /// Add searches the target page for a shape with this name after pasting and deletes it, so
        /// drawings must not use the same shape name.
        /// </summary>
        private const string sizingShapeName = "JALRITEC_SIZING_SHAPE_12345678_TODELETE";
        private PlayEditorDrawingsLibrary _library;
        private readonly VisioApplication _application;
        private Page _page;
        private string _name;
        private Image _image;
        /// <summary>
        /// Set after a failed or timed-out export so the Image getter keeps returning the fallback
        /// image instead of trying the export again on every access.
        /// </summary>
        private bool _imageFailed = false;
        /// <summary>
        /// Size of the source page, used to resize an empty target page and to offset the paste
        /// point for Top, Bottom, Left and Right alignment.
        /// </summary>
        private System.Windows.Size _pageSize;
        private readonly PointF _position;
        private readonly SizeF _size;
        /// <summary>
        /// True only when the source page had shapes at construction; without it, Add does no copy
        /// or paste and opens no undo scope.
        /// </summary>
        private readonly bool _canCopy;
        /// <summary>
        /// Centre of the last copied selection, written by Copy and returned by GetCopyLocation; it
        /// stays at the origin until Copy has run.
        /// </summary>
        private PointF _copyLocation;
        private const int ImageExportTimeoutMs = 8000;
        private const int FallbackImageSize = 256;
        /// <summary>
        /// Passed unchanged as the flags argument of VisualBoundingBox in GetCopyLocation.
        /// </summary>
        private static readonly short flags = 24579;
        private readonly IPlayEditorSettings _settings;
        /// <summary>
        /// For a page with shapes, position and size come from a SizePosition built for that page.
        /// For an empty page, the page itself is used: an 8.5 by 11 page gives position (4.25, 5.5)
        /// and size 8.5 by 11.
        /// </summary>
        public PlayEditorDrawingsItem(PlayEditorDrawingsLibrary library, VisioApplication application, Page page, System.Windows.Size pageSize)
        {
            _settings = ServiceRegistry.Get<IPlayEditorSettings>();
            _library = library;
            _application = application;
            _page = page;
            _pageSize = pageSize;
            // The name is captured once and reused for the fallback thumbnail text, error messages
            // and auto-naming in Add.
            _name = page.Name;
            if (_page.Shapes.Count > 0)
            {
                SizePosition sizePos = new SizePosition(page, false);
                _position = new PointF((float)sizePos.PinX.Value, (float)sizePos.PinY.Value);
                _size = new SizeF((float)sizePos.Width.Value, (float)sizePos.Height.Value);
                _canCopy = true;
            }
            else
            {
                _position = new PointF((float)(pageSize.Width / 2), (float)(pageSize.Height / 2));
                _size = new SizeF((float)pageSize.Width, (float)pageSize.Height);
                _canCopy = false;
            }
        }

        public IPlayEditorLibrary Library => _library;
        public string Name => _name;

        /// <summary>
        /// Exports the page to a randomly named temporary PNG, loads it and applies the flip
        /// settings, then caches the result; the temporary file is deleted in the finally block
        /// whatever happens.
        /// </summary>
        Image IPlayEditorItem.Image
        {
            get
            {
                if (_image == null && !_imageFailed && _page != null)
                {
                    string imageFileName = FileHelper.GetRandomFilePathForExtension(".png");
                    try
                    {
                        bool exportAttemptedSucessfully;
                        // With an application service registered, the export is marshalled to the
                        // UI thread and waited on for at most ImageExportTimeoutMs; a false result
                        // leads to the fallback image.
                        if (ServiceRegistry.TryGet<IOfficeApplicationService>(out var officeAppService))
                        {
                            // Schedule on UI thread, but cap the wait so that the export can never hang forever.
                            exportAttemptedSucessfully = officeAppService.TryInvokeOnUiThread(
                                       () => _page.ExportRetry(imageFileName),
                                       ImageExportTimeoutMs);
                        }
                        else
                        {
                            // Without the service, the export runs on the calling thread with no
                            // time limit, and success is assumed unless it throws.
                            _page.ExportRetry(imageFileName);
                            exportAttemptedSucessfully = true;
                        }

                        if (!exportAttemptedSucessfully)
                        {
                            _imageFailed = true;
                            _image = CreateFallbackImage();
                        }
                        else
                        {
                            _image = Image.FromFile(imageFileName);
                            if (_settings.FlipHorizontal) _image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                            // Rotate180FlipX equals a vertical flip, so with both settings on the
                            // image is mirrored on both axes, which is a 180-degree rotation.
                            if (_settings.FlipVertical) _image.RotateFlip(RotateFlipType.Rotate180FlipX);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception also sets the failure flag, so the error is reported once
                        // and the export is not attempted again.
                        _imageFailed = true;
                        _image = CreateFallbackImage();
                        ServiceRegistry.MessageService.HandleException($"The thumbnail for drawing '{_name}' could not be rendered.", ex, null, true);
                    }
                    finally
                    {
                        // A failure to delete the temporary file is swallowed so it cannot replace
                        // the image already chosen.
                        try
                        {
                            if (File.Exists(imageFileName)) File.Delete(imageFileName);
                        }
                        catch
                        {
                            // best-effort cleanup
                        }
                    }
                }
                return _image;
            }
        }

        /// <summary>
        /// Draws the item name on a 256 by 256 image; if that throws, a blank bitmap of the same
        /// size is returned, so the fallback is never null.
        /// </summary>
        private Image CreateFallbackImage()
        {
            try
            {
                return ImageHelper.CreateImageWithText(_name, FallbackImageSize, FallbackImageSize);
            }
            catch
            {
                return new Bitmap(FallbackImageSize, FallbackImageSize);
            }
        }

        /// <summary>
        /// Returns the centre of the selection's visual bounding box: left 1, right 5, bottom 2 and
        /// top 6 give (3, 4).
        /// </summary>
        private PointF GetCopyLocation(Selection selection)
        {
            selection.VisualBoundingBox(flags, out var left, out var bottom, out var right, out var top);
            float centerX = (float)(right + left) / 2f;
            float centerY = (float)(top + bottom) / 2f;
            return new PointF(centerX, centerY);
        }

        PointF IPlayEditorItem.GetCopyLocation()
        {
            return _copyLocation;
        }

        /// <summary>
        /// Layer names that GetLayerNames(true) returns for the source page; Add locks these same
        /// names on the target page after pasting.
        /// </summary>
        public IEnumerable<string> LockedLayers => _page.GetLayerNames(true);

        /// <summary>
        /// Returns false and leaves the clipboard alone when the page has no shapes. Otherwise the
        /// sizing rectangle is drawn before the selection is built, so it can be included in both
        /// the bounding box and the copied content.
        /// </summary>
        private bool Copy(IEnumerable<string> layersToExclude)
        {
            Shapes? shapes = null;
            Selection? selection = null;
            Shape? shape = null;
            try
            {
                shapes = _page.Shapes;
                bool containsShapes = shapes.Count > 0;
                if (containsShapes)
                {
                    // Drawing the rectangle before SelectShapesNotOnLayers lets it be selected
                    // together with the drawing's shapes.
                    shape = _page.SafeDrawRectangle();
                    shape.NoFill();
                    shape.Name = sizingShapeName;
                    selection = _page.SelectShapesNotOnLayers(layersToExclude);
                    _copyLocation = GetCopyLocation(selection);
                    selection.CopyRetry(VisCutCopyPasteCodes.visCopyPasteNormal);
                    // Removed after copying so the library page loses the temporary shape, while
                    // the clipboard copy still contains it.
                    shape.Delete();
                }
                return containsShapes;
            }
            finally
            {
                if (shape != null) Marshal.ReleaseComObject(shape);
                if (selection != null) Marshal.ReleaseComObject(selection);
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// Frees the page COM object and disposes the cached thumbnail; neither Image nor Add
        /// should be used afterwards.
        /// </summary>
        void IPlayEditorItem.Release()
        {
            if (_page != null) Marshal.ReleaseComObject(_page);
            if (_image != null) _image.Dispose();
        }

        /// <summary>
        /// Pastes this page's content onto the active page, or onto a new blank page when OnAdd is
        /// "add" and the active page has content. It then applies alignment, flips, z-order, layer
        /// locking and the optional auto name.
        /// </summary>
        void IPlayEditorItem.Add(ItemStyling styling)
        {
            // The current alert setting is saved here and restored in the outer finally, even when
            // the add fails.
            short alertStatus = _application.AlertResponse;
            Document? doc = null;
            Page? targetPage = null;
            try
            {
                // A non-zero AlertResponse makes Visio answer its dialogs with that value instead
                // of showing them during the paste.
                _application.AlertResponse = 1;
                VisioApplication app = (VisioApplication)_application;
                if (app.TryGetActiveDocument(out doc))
                {
                    if (app.TryGetActivePage(out targetPage))
                    {
                        bool pageIsEmpty = targetPage.IsPageEmpty();

                        if (!pageIsEmpty && styling.OnAdd == "add")
                        {
                            // The existing page is released before the out parameter overwrites
                            // the variable with the new page.
                            Marshal.ReleaseComObject(targetPage);
                            if (app.TryAddBlankPage(out targetPage))
                            {
                                app.ActivatePage(targetPage.ID);
                                pageIsEmpty = true;
                            }
                        }

                        // On a non-empty target, its locked layers are excluded from the copy and
                        // its other layers form the list used for duplicate checks; an empty
                        // target uses two empty lists.
                        var layersToExclude = pageIsEmpty ? new List<string>() : targetPage.GetLayerNames(true).ToList();
                        var layers = pageIsEmpty ?
                                        new List<string>() :
                                        targetPage.GetLayerNames().Where(x => !layersToExclude.Contains(x)).ToList();


                        // Example: source layers A, B and C with target unlocked layers B and D; B
                        // is a duplicate, so it joins the exclusion list and layers becomes just
                        // D.
                        if (!pageIsEmpty && !styling.AddDuplicateLayers)
                        {
                            var duplicateLayers = _page.GetLayerNames().Intersect(layers).ToList();
                            if (duplicateLayers.Count > 0)
                            {
                                layersToExclude.AddRange(duplicateLayers);
                                layers = layers.Except(duplicateLayers).ToList();
                            }
                        }

                        if (targetPage is Page addPage)
                        {
                            // Resize empty play to match this drawing
                            if (pageIsEmpty)
                            {
                                var pvs = addPage.GetSize();
                                // An empty target takes the source page size, and
                                // SetPageSizeInInches is called only when the width or height
                                // differs.
                                if (pvs.Width != _pageSize.Width || pvs.Height != _pageSize.Height)
                                {
                                    addPage.SetPageSizeInInches(_pageSize);
                                }
                            }

                            var size = addPage.GetSize();
                            // The default paste point is the centre of the target page, which the
                            // Center alignment keeps.
                            double copyX = size.Width / 2;
                            double copyY = size.Height / 2;

                            // A value of -1 means no scope was opened, and it is checked before
                            // EndUndoScope.
                            int undoScopeId = _canCopy ? _application.BeginUndoScope("Add Drawing") : -1;
                        
                            if (_canCopy)
                            {
                                Selection? pasted = null;
                                try
                                {
                                    // Snapshot the clipboard so it can be restored after the copy and paste.
                                    var clipboardSnapshot = ServiceRegistry.ClipboardService.Store();
                                    try
                                    {
                                        if (!pageIsEmpty) _page.RemoveLayersFromShapes(layers);

                                        Copy(layersToExclude);

                                        // Example: a target 11 wide, a source 8.5 wide and Right
                                        // alignment give copyX = 11 - 4.25 = 6.75. Unrecognised
                                        // values keep the centre.
                                        if (styling.Alignment != "Center")
                                        {
                                            switch (styling.Alignment)
                                            {
                                                case "Top":
                                                    copyY = size.Height - (_pageSize.Height / 2);
                                                    break;
                                                case "Bottom":
                                                    copyY = _pageSize.Height / 2;
                                                    break;
                                                case "Left":
                                                    copyX = _pageSize.Width / 2;
                                                    break;
                                                case "Right":
                                                    copyX = size.Width - (_pageSize.Width / 2);
                                                    break;
                                            }
                                        }

                                        pasted = addPage.PasteToLocationRetry(copyX, copyY, (short)0);

                                        // When the sizing rectangle came across, it is deleted and
                                        // the pasted selection is replaced by the active window's
                                        // selection for the flip, order and release steps below.
                                        if (addPage.TryGetShapeByName(sizingShapeName, out var sizingShape))
                                        {
                                            sizingShape.Delete();
                                            Marshal.ReleaseComObject(sizingShape);

                                            Window? win = null;
                                            try
                                            {
                                                win = _application.ActiveWindow;
                                                Selection selection = win.Selection;
                                                Marshal.ReleaseComObject(pasted);
                                                pasted = selection;
                                            }
                                            finally
                                            {
                                                if (win != null) Marshal.ReleaseComObject(win);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        // The clipboard is restored even if the copy or paste
                                        // throws.
                                        ServiceRegistry.ClipboardService.Restore(clipboardSnapshot);
                                    }

                                    PointF copyLocation = new PointF((float)copyX, (float)copyY);

                                    // Both flips turn around the paste point, so the content stays
                                    // at the aligned location.
                                    if (styling.FlipVertical)
                                    {
                                        pasted.FlipShapes(VisFlipDirection.visFlipVertical, copyLocation);
                                    }
                                    if (styling.FlipHorizontal)
                                    {
                                        pasted.FlipShapes(VisFlipDirection.visFlipHorizontal, copyLocation);
                                    }

                                    // When exactly one flip was applied, shapes on the Background
                                    // layer get an extra horizontal flip. With only FlipVertical,
                                    // those shapes end up flipped on both axes.
                                    if (styling.FlipVertical ^ styling.FlipHorizontal)
                                    {
                                        Selection? backgroundSelection = null;
                                        try
                                        {
                                            backgroundSelection = addPage.CreateSelection(VisSelectionTypes.visSelTypeEmpty, VisSelectMode.visSelModeSkipSuper, Type.Missing);
                                            // Visio selections are indexed from 1, and each shape
                                            // reference is released after it is checked.
                                            for (int i = 1; i <= pasted.Count; i++)
                                            {
                                                Shape? pastedShape = null;
                                                try
                                                {
                                                    pastedShape = pasted[i];
                                                    if (pastedShape.InLayer("Background"))
                                                    {
                                                        backgroundSelection.Select(pastedShape, (short)VisSelectArgs.visSelect);
                                                    }
                                                }
                                                finally
                                                {
                                                    if (pastedShape != null) Marshal.ReleaseComObject(pastedShape);
                                                }
                                            }
                                            if (backgroundSelection.Count > 0)
                                            {
                                                backgroundSelection.FlipShapes(VisFlipDirection.visFlipHorizontal, null);
                                            }
                                        }
                                        finally
                                        {
                                            if (backgroundSelection != null) Marshal.ReleaseComObject(backgroundSelection);
                                        }
                                    }

                                    // A ZOrder of -1 sends the pasted shapes to the back, 1 brings
                                    // them to the front, and any other value keeps the paste
                                    // order.
                                    switch (Library.ZOrder)
                                    {
                                        case -1:
                                            // send back
                                            pasted.SendToBack();
                                            break;
                                        case 1:
                                            // bring to front
                                            pasted.BringToFront();
                                            break;
                                        default:
                                            break;
                                    }

                                    app.SelectPrimaryShape();

                                    // lock layers
                                    addPage.LockLayers(LockedLayers);

                                    // send locked layers to back
                                    addPage.SendLockedLayersToBack();

                                    // add name
                                    if (_settings.AutoNamePlays && styling.UseInAutoName)
                                    {
                                        addPage.AddFormattedName(_name, _settings.NameFormat);
                                    }
                                }
                                finally
                                {
                                    // Errors from resizing and releasing are swallowed so the undo
                                    // scope below is still closed.
                                    try
                                    {
                                        // resize page
                                        if (pageIsEmpty)
                                        {
                                            // Fits the page twice, with pending Windows messages
                                            // processed in between, before the second fit.
                                            addPage.ResizeToFitContents();
                                            System.Windows.Forms.Application.DoEvents();
                                            addPage.ResizeToFitContents();
                                        }

                                        if (pasted != null) Marshal.ReleaseComObject(pasted);
                                    }
                                    catch { }

                                    if (undoScopeId != -1)
                                    {
                                        // Ends the scope with commit set to true, so the whole add
                                        // becomes a single undo step.
                                        _application.EndUndoScope(undoScopeId, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The library is marked saved because Copy draws and deletes a shape on its source
                // page, and layers may have been removed from its shapes.
                _application.AlertResponse = alertStatus;
                _library.MarkAsSaved();
                if (targetPage != null) Marshal.ReleaseComObject(targetPage);
            }
        }

        /// <summary>
        /// Always reports success without changing anything.
        /// </summary>
        bool IPlayEditorItem.SetAsDefaultShape()
        {
            return true;
        }
    }
}
