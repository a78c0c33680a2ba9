/*
 * Turns one slide of a drawings library presentation into an item that can be inserted: the
 * constructor measures the bounding box of the slide's shapes, the Image property renders a PNG
 * thumbnail on first read, and Add places the drawing on the user's active slide. Add uses the
 * other members in order. It sizes the target presentation to the library slide and applies the
 * background through TryGetBackground. It then flips the library shapes, copies them with Copy,
 * flips again, pastes, and positions a single pasted shape with GetPosition. The item keeps a COM
 * reference to its library slide until Release frees it, together with the cached image and the
 * extracted background files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;

namespace MileNor.PlayEditor.Office.PowerPoint;

internal class PlayEditorDrawingsItem : IPlayEditorItem
{
    /// <summary>
    /// COM slide in the library presentation; SetSlide replaces it and Release frees it.
    /// </summary>
    private Slide _slidePPT;

    private readonly _Application _application;

    private readonly PlayEditorDrawingsLibrary _library;

    /// <summary>
    /// Library slide dimensions in points, used to mirror positions and to resize the target
    /// presentation in Add.
    /// </summary>
    private readonly System.Windows.Size _slideSize;

    private readonly string _name;

    /// <summary>
    /// Top-left corner of the union of all shape bounds on the slide, or the slide centre when the
    /// slide is empty.
    /// </summary>
    private readonly PointF _position;

    private readonly SizeF _size;

    /// <summary>
    /// False for an empty slide, which makes Add skip the flip, copy and paste steps and only set
    /// the background.
    /// </summary>
    private readonly bool _canCopy;

    private string _backgroundFilename;

    private string _backgroundFilenameFlipped;

    private Image _image;
    /// <summary>
    /// Set once an export fails or times out, so later reads return the fallback image instead of
    /// exporting again.
    /// </summary>
    private bool _imageFailed;
    private const int ImageExportTimeoutMs = 8000;
    private const int FallbackImageSize = 256;

    private readonly IPlayEditorSettings _settings = ServiceRegistry.Get<IPlayEditorSettings>();

    /// <summary>
    /// Top-left of the shape range at the last successful Copy; it stays at (0,0) until then.
    /// </summary>
    private PointF _copyLocation;

    internal PlayEditorDrawingsItem(PlayEditorDrawingsLibrary library, _Application application, Slide slide,
        SizeF size)
    {
        _library = library;
        _application = application;
        _slidePPT = slide;
        _slideSize = new System.Windows.Size(size.Width, size.Height);
        // The slide's note text becomes the item name; a slide with no note gets a name such as
        // "Slide 3".
        var slideNote = _slidePPT.GetSlideNote();
        _name = !string.IsNullOrEmpty(slideNote) ? slideNote : $"Slide {_slidePPT.SlideNumber}";

        var shapes = _slidePPT.Shapes;
        // The shapes go into a list because they are enumerated four times for the bounds and then
        // released one by one.
        var shapeList = shapes.Cast<Shape>().ToList();
        if (shapes.Count > 0)
        {
            // Bounding box of all shapes: shapes at Left 10 Width 50 and Left 100 Width 20 give
            // left 10, right 120 and a width of 110.
            var left = shapeList.Min(s => s.Left);
            var top = shapeList.Min(s => s.Top);
            var right = shapeList.Max(s => s.Left + s.Width);
            var bottom = shapeList.Max(s => s.Top + s.Height);

            _position = new PointF(left, top);
            _size = new SizeF(right - left, bottom - top);
            _canCopy = true;
        }
        else
        {
            //if slide is empty, use slide size
            _position = new PointF(size.Width / 2, size.Height / 2);
            _size = new SizeF(size.Width, size.Height);
            _canCopy = false;
        }

        // Each enumerated Shape and the Shapes collection are separate COM references and are
        // released here; the slide itself stays referenced.
        foreach (var x in shapeList) Marshal.ReleaseComObject(x);
        Marshal.ReleaseComObject(shapes);
    }

    public IPlayEditorLibrary Library => _library;

    public string Name => _name;

    Image IPlayEditorItem.Image
    {
        get
        {
            // Only the first read exports; later reads return the cached bitmap or fallback, and a
            // null slide yields null.
            if (_image == null && !_imageFailed && _slidePPT != null)
            {
                // Slide.Export can hang over COM, so when the Office application service
                // is available the export runs through it with a bounded wait.
                string imageFileName = FileHelper.GetRandomFilePathForExtension(".png");
                var exported = false;
                try
                {
                    if (ServiceRegistry.TryGet<IOfficeApplicationService>(out var officeService))
                    {
                        // A false result from the service means the export did not finish in time,
                        // and it is handled like a failure below.
                        exported = officeService.TryInvokeOnUiThread(
                            delegate { _slidePPT.Export(imageFileName, "png"); },
                            ImageExportTimeoutMs);
                    }
                    else
                    {
                        _slidePPT.Export(imageFileName, "png");
                        exported = true;
                    }

                    if (!exported)
                    {
                        _imageFailed = true;
                        _image = CreateFallbackImage();
                    }
                    else
                    {
                        // Read the image into memory so the PNG file can be
                        // deleted and is not left locked by the image stream.
                        using (var loaded = Image.FromStream(new MemoryStream(File.ReadAllBytes(imageFileName))))
                            _image = new Bitmap(loaded);
                        if (_settings.FlipHorizontal) _image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                        if (_settings.FlipVertical) _image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including a missing or unreadable PNG, marks the item as
                    // failed, stores a placeholder and reports through the message service.
                    _imageFailed = true;
                    _image = CreateFallbackImage();
                    ServiceRegistry.MessageService.HandleException(
                        $"The thumbnail for drawing '{_name}' could not be rendered.", ex);
                }
                finally
                {
                    // The temp PNG is removed whether or not the export succeeded; a failed delete
                    // is ignored so the getter still returns its image.
                    try { if (File.Exists(imageFileName)) File.Delete(imageFileName); } catch { /* best effort */ }
                }
            }

            return _image;
        }
    }

    /// <summary>
    /// Builds a placeholder image showing the drawing name when the
    /// slide export fails or times out.
    /// </summary>
    private Image CreateFallbackImage()
    {
        try
        {
            // If drawing the text image throws, a blank square of the same size is returned
            // instead.
            return ImageHelper.CreateImageWithText(_name, FallbackImageSize, FallbackImageSize);
        }
        catch
        {
            return new Bitmap(FallbackImageSize, FallbackImageSize);
        }
    }

    internal long SlideId => _slidePPT.SlideID;

    /// <summary>
    /// Returns where the pasted drawing goes: x is mirrored across the slide width when exactly one
    /// flag is set, and y across the slide height when vertical is set. On a 720-wide slide, a
    /// drawing at X 100 with width 200 moves to 720 - 100 - 200 = 420.
    /// </summary>
    private PointF GetPosition(bool horizontal, bool vertical, bool c)
    {
        var x = _position.X;
        var y = _position.Y;
        if (horizontal && !vertical) x = (float)_slideSize.Width - _position.X - _size.Width;

        if (vertical)
        {
            y = (float)_slideSize.Height - _position.Y - _size.Height;
            if (!horizontal)
                x = (float)_slideSize.Width - _position.X - _size.Width;
        }

        return new PointF(x, y);
    }

    PointF IPlayEditorItem.GetCopyLocation()
    {
        return _copyLocation;
    }

    IEnumerable<string> IPlayEditorItem.LockedLayers => new List<string>();

    string IPlayEditorItem.Name => _name;

    /// <summary>
    /// Copies every shape on the library slide to the clipboard and records the range's top-left
    /// for GetCopyLocation; returns false without copying when the slide has no shapes.
    /// </summary>
    private bool Copy()
    {
        var shapes = _slidePPT.Shapes;
        // Passing Type.Missing as the index selects the whole collection rather than a single
        // shape.
        var shapeRange = shapes.Range(Type.Missing);

        var success = shapeRange.Count > 0;
        if (success)
        {
            _copyLocation = new PointF(shapeRange.Left, shapeRange.Top);
            shapeRange.CopyRetry();
        }

        Marshal.ReleaseComObject(shapeRange);
        Marshal.ReleaseComObject(shapes);
        return success;
    }

    public void Flip(bool horizontal, bool vertical)
    {
        // Vertical is applied before horizontal; with both flags false the slide is left
        // untouched.
        if (horizontal | vertical)
        {
            var shapes = _slidePPT.Shapes;
            if (vertical) ShapeHelper.FlipShapes(shapes, _slideSize, true);
            if (horizontal) ShapeHelper.FlipShapes(shapes, _slideSize, false);
            Marshal.ReleaseComObject(shapes);
        }
    }

    void IPlayEditorItem.Release()
    {
        if (_slidePPT != null) Marshal.ReleaseComObject(_slidePPT);
        if (_image != null) _image.Dispose();

        FileHelper.SafeDeleteFile(_backgroundFilename);
        FileHelper.SafeDeleteFile(_backgroundFilenameFlipped);
    }


    public bool TryGetBackground(bool flip, out string backgroundFilename)
    {
        // Extraction runs on the first call and produces both the normal and the flipped file; if
        // it leaves the normal name null, the next call tries again.
        if (_backgroundFilename == null)
        {
            _slidePPT.TryExtractBackgroundImage("PQDPEBackgrounds", out _backgroundFilename,
                out _backgroundFilenameFlipped);
        }

        backgroundFilename = flip ? _backgroundFilenameFlipped : _backgroundFilename;
        // False when the requested variant was not produced or its file no longer exists.
        return backgroundFilename != null && File.Exists(backgroundFilename);
    }

    internal void SetSlide(Slide slide)
    {
        _slidePPT = slide;
    }

    void IPlayEditorItem.Add(ItemStyling styling)
    {
        var slidePPT = _application.GetActiveSlide(true);
        // && binds tighter than ||, so a new blank slide is added when there is no active slide,
        // or when the active slide has content and OnAdd is "add"; otherwise the drawing goes onto
        // the current slide.
        if (slidePPT == null || !slidePPT.IsSlideEmpty() && styling.OnAdd == "add")
        {
            if (slidePPT != null) Marshal.ReleaseComObject(slidePPT);
            slidePPT = _application.AddBlankSlide();
            _application.GoToSlide(slidePPT.SlideNumber);
        }

        if (slidePPT != null)
        {
            Presentation presentation = null;
            PageSetup pageSetup = null;
            try
            {
                // The target presentation is resized to the library slide's dimensions so that
                // positions taken from it line up; without an active presentation the add stops
                // after a warning.
                if (_application.TryGetActivePresentation(out presentation))
                {
                    slidePPT.Layout = PpSlideLayout.ppLayoutBlank;
                    pageSetup = presentation.PageSetup;
                    pageSetup.SlideWidth = (float)_slideSize.Width;
                    pageSetup.SlideHeight = (float)_slideSize.Height;
                }
                else
                {
                    ServiceRegistry.MessageService.HandleWarning("Could not get active PowerPoint presentation.");
                    return;
                }
            }
            finally
            {
                if (pageSetup != null) Marshal.ReleaseComObject(pageSetup);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }

            var background = slidePPT.Background;
            var fillFormat = background.Fill;
            // Undo entries are started before and after the changes so the background, paste and
            // note edits form their own undo step.
            _application.StartNewUndoEntry();
            // The background is replaced only when the styling asks to overwrite it or the slide
            // has no picture fill yet; the vertical flag selects the flipped background.
            if (styling.OverwriteBackground || fillFormat.Type != MsoFillType.msoFillPicture)
                if (TryGetBackground(styling.FlipVertical, out var fileName))
                {
                    slidePPT.FollowMasterBackground = MsoTriState.msoFalse;
                    fillFormat.UserPicture(fileName);
                    fillFormat.Visible = MsoTriState.msoTrue;
                }

            Marshal.ReleaseComObject(fillFormat);
            Marshal.ReleaseComObject(background);
            if (_canCopy)
            {
                var shapes = slidePPT.Shapes;
                // Flipping before Copy puts the flipped arrangement on the clipboard; the same
                // flips are then applied to the library slide again after copying.
                Flip(styling.FlipHorizontal, styling.FlipVertical);
                Copy();
                Flip(styling.FlipHorizontal, styling.FlipVertical);
                var shapeRangePaste = shapes.PasteSpecialRetry(PpPasteDataType.ppPasteDefault);
                var point = GetPosition(styling.FlipHorizontal, styling.FlipVertical, true);
                // A single pasted shape is moved to the mirrored position from GetPosition;
                // several pasted shapes keep the position they were pasted at.
                if (shapeRangePaste.Count == 1)
                {
                    shapeRangePaste.Left = point.X;
                    shapeRangePaste.Top = point.Y;
                    // ZOrder -1 sends the paste to the back, 1 brings it to the front, and any
                    // other value leaves it where PowerPoint pasted it.
                    switch (Library.ZOrder)
                    {
                        case -1:
                            shapeRangePaste.ZOrder(MsoZOrderCmd.msoSendToBack);
                            break;
                        case 1:
                            shapeRangePaste.ZOrder(MsoZOrderCmd.msoBringToFront);
                            break;
                    }

                    shapeRangePaste.TrySelect(MsoTriState.msoTrue);
                }
                else
                {
                    // Grouping and then ungrouping yields a fresh ShapeRange over the pasted
                    // shapes for z-order and selection; the intermediate group object is released
                    // below.
                    var shape = shapeRangePaste.Group();
                    var shapeRange = shape.Ungroup();
                    switch (Library.ZOrder)
                    {
                        case -1:
                            shapeRange.ZOrder(MsoZOrderCmd.msoSendToBack);
                            break;
                        case 1:
                            shapeRange.ZOrder(MsoZOrderCmd.msoBringToFront);
                            break;
                    }

                    shapeRange.TrySelect(MsoTriState.msoTrue);

                    Marshal.ReleaseComObject(shapeRange);
                    Marshal.ReleaseComObject(shape);
                }

                // The drawing's name is written into the slide note only when auto-naming is on in
                // the settings and the styling allows it.
                if (_settings.AutoNamePlays && styling.UseInAutoName)
                {
                    slidePPT.AddFormattedNote(_name, _settings.NameFormat);
                }

                Marshal.ReleaseComObject(shapeRangePaste);
                Marshal.ReleaseComObject(shapes);
            }

            _application.StartNewUndoEntry();

            Marshal.ReleaseComObject(slidePPT);
        }
    }

    bool IPlayEditorItem.SetAsDefaultShape()
    {
        return false;
    }
}
