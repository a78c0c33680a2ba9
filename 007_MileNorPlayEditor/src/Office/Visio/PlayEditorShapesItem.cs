/*
 * Wraps one Visio shape from a stencil or library as a play-editor item. It classifies the shape
 * once at construction as a shade side, a line or a closed shape, and builds a thumbnail lazily on
 * first request. On Add it copies the shape to the clipboard and pastes it onto the active page.
 * When shapes are selected, each one becomes a target: routes are pasted at an offset from it,
 * shades are fitted to its edges, and results may be grouped with it. With nothing selected, one
 * copy goes near the page centre. The paste offset comes from analysing the shape's open
 * sub-paths: touching segments are chained, blocking heads are dropped, and a route start is
 * chosen by arrowheads or by Y.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.PlayEditor.Enums;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;
using Application = Microsoft.Office.Interop.Visio.Application;
using Window = Microsoft.Office.Interop.Visio.Window;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using Point = System.Windows.Point;

namespace MileNor.PlayEditor.Office.Visio;

/// <summary>
/// Represents the PlayEditorShapesItem.
/// Implements the <see cref="MileNor.PlayEditor.Interfaces.IPlayEditorItem" />
/// </summary>
/// <seealso cref="MileNor.PlayEditor.Interfaces.IPlayEditorItem" />
internal class PlayEditorShapesItem : IPlayEditorItem
{
    #region Fields

    private const int RGBWhite = 16777215;

    /// <summary>
    /// The Visio application.
    /// </summary>
    private readonly Application _application;

    /// <summary>
    /// Gets the item's parent library object.
    /// </summary>
    /// <value>The parent library.</value>
    private readonly PlayEditorShapesLibrary _library;

    /// <summary>
    ///     Gets the name of the item.
    /// </summary>
    /// <value>The name of the item.</value>
    private readonly string _shapeName;

    /// <summary>
    ///     Gets the size of the shape.
    /// </summary>
    /// <value>The size of the shape.</value>
    private readonly SizeF _shapeSize;

    /// <summary>
    /// Centre of the source shape's bounding box, taken once in the constructor. GetPosition uses
    /// it as the pivot for flips and as the fallback route start.
    /// </summary>
    private PointF _location;

    /// <summary>
    /// Centre of the source shape recorded by the most recent Copy call and returned by
    /// GetCopyLocation. It stays (0,0) until the item has been added at least once.
    /// </summary>
    private PointF _copyLocation = new PointF(0, 0);

    /// <summary>
    /// COM reference to the source shape, held for the item's lifetime for thumbnail export,
    /// copying and geometry reads. Release frees it.
    /// </summary>
    private Microsoft.Office.Interop.Visio.Shape _shape;

    /// <summary>
    /// Flag value passed to BoundingBox by both GetLocation and SetCopyLocation, so the
    /// construction-time centre and the copy-time centre are measured the same way.
    /// </summary>
    private static readonly short flags = 24579;

    /// <summary>
    /// Get the items type.
    /// </summary>
    private  readonly ItemType _type;

    /// <summary>
    /// Thumbnail built on the first read of the Image property, either from the exported shape or
    /// from a fallback. Release disposes it.
    /// </summary>
    private Image _image;

    /// <summary>
    /// Set once an export attempt times out or throws, so later Image reads return the fallback
    /// instead of retrying the export on every read.
    /// </summary>
    private bool _imageFailed;

    /// <summary>
    ///     Gets the size of the item's image.
    /// </summary>
    /// <value>The size of the image.</value>
    private readonly int _imageSize;

    /// <summary>
    /// Gets a value indicating whether [handle one d] as as shape.
    /// </summary>
    /// <value><c>true</c> if [handle one d]; otherwise, <c>false</c>.</value>
    private readonly bool _handleOneD;

    /// <summary>
    /// Milliseconds passed to TryInvokeOnUiThread. When that call reports failure, the fallback
    /// thumbnail is used instead of an export.
    /// </summary>
    private const int ImageExportTimeoutMs = 8000;

    /// <summary>
    /// Resolved from the service registry in the constructor. Its FlipHorizontal and FlipVertical
    /// flags mirror the thumbnail.
    /// </summary>
    private readonly IPlayEditorSettings _settings;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PlayEditorShapesItem"/> class.
    /// </summary>
    /// <param name="library">The parent library.</param>
    /// <param name="application"></param>
    /// <param name="shape">The shape.</param>
    /// <param name="imageSize">The image size.</param>
    internal PlayEditorShapesItem(PlayEditorShapesLibrary library, Application application, Microsoft.Office.Interop.Visio.Shape shape, int imageSize)
    {
        _settings = ServiceRegistry.Get<IPlayEditorSettings>();
        _library = library;
        _application = application;
        // Only the exact, case-sensitive prefix "SHADE " with its trailing space is stripped from
        // the display name: "SHADE Left" becomes "Left", while "Shade Left" stays as it is.
        // GetTypeShape still reads the unstripped shape name.
        _shapeName = shape.Name.StartsWith("SHADE ") ? shape.Name.Substring(6) : shape.Name;
        // _shape must be assigned before GetTypeShape runs, because that method reads the field
        // rather than the parameter.
        _shape = shape;
        var sizePosition = new SizePosition(shape, false);
        // Width and height come from the shape's SizePosition as floats. Add uses them to pull
        // edge shades inward by half their own size.
        _shapeSize = new SizeF((float)sizePosition.Width.Value, (float)sizePosition.Height.Value);
        _imageSize = imageSize;
        // The centre is measured once here; moving the source shape later does not update it.
        _location = GetLocation(shape);
        _type = GetTypeShape();
        // A missing HandleOneD user property reads as null and falls back to false, which keeps
        // Handle1DShape inactive.
        _handleOneD = shape.GetUserPropertyAsBool("HandleOneD") ?? false;
    }

    #endregion

    #region Implementation of IPlayEditorItem

    /// <summary>
    ///     Gets the item's parent library object.
    /// </summary>
    /// <value>The parent library.</value>
    IPlayEditorLibrary IPlayEditorItem.Library => _library;

    /// <summary>
    ///     Gets the name of the item.
    /// </summary>
    /// <value>The name of the item.</value>
    public string Name => _shapeName;

    /// <summary>
    ///     Gets the thumbnail image of the item.
    /// </summary>
    /// <value>The image.</value>
    Image IPlayEditorItem.Image
    {
        get
        {
            // The export runs at most once. It is skipped when an image already exists, when an
            // earlier attempt failed, or when there is no shape; in the last case null is
            // returned.
            if (_image == null && !_imageFailed && _shape != null)
            {
                // The PNG goes to a randomly named temp path, which the finally block deletes
                // whatever the outcome.
                var imageFileName = FileHelper.GetRandomFilePathForExtension(".png");

                try
                {
                    // Visio Export must run on the thread that owns the Visio Application.
                    var exported = false;
                    // When an IOfficeApplicationService is registered, the export is marshalled to
                    // the UI thread and bounded by ImageExportTimeoutMs. Otherwise it runs on the
                    // calling thread and counts as successful if it does not throw.
                    if (ServiceRegistry.TryGet<IOfficeApplicationService>(out var officeApp))
                    {
                        exported = officeApp.TryInvokeOnUiThread(() => _shape.Export(imageFileName), ImageExportTimeoutMs);
                    }
                    else
                    {
                        _shape.Export(imageFileName);
                        exported = true;
                    }

                    // A false result from the marshalled export marks the item as failed without
                    // reporting anything, unlike the exception path below.
                    if (!exported)
                    {
                        _imageFailed = true;
                        _image = CreateFallbackImage();
                    }
                    else
                    {
                        // The image loaded from the file is disposed when this block ends, before
                        // the finally block tries to delete that file.
                        using var img = Image.FromFile(imageFileName);
                        _image = ImageHelper.CenterForImageList(img, _imageSize);
                        // RotateNoneFlipX mirrors left to right, and Rotate180FlipX is equivalent
                        // to a top-to-bottom flip. With both settings on, the thumbnail is
                        // mirrored on both axes.
                        if (_settings.FlipHorizontal) _image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                        if (_settings.FlipVertical) _image.RotateFlip(RotateFlipType.Rotate180FlipX);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in export, loading or centring also pins the fallback image. The
                    // exception is reported through the message service together with the shape's
                    // display name.
                    _imageFailed = true;
                    _image = CreateFallbackImage();
                    ServiceRegistry.MessageService.HandleException($"The thumbnail for shape '{_shapeName}' could not be rendered.", ex);
                }
                finally
                {
                    try
                    {
                        if (File.Exists(imageFileName)) File.Delete(imageFileName);
                    }
                    catch
                    {
                        // best effort temp cleanup
                    }
                }
            }

            return _image;
        }
    }

    /// <summary>
    /// Used by both failure paths of the Image getter. Exceptions from the text renderer are
    /// swallowed here and never reach the message service.
    /// </summary>
    private Image CreateFallbackImage()
    {
        try
        {
            // Text-based placeholder so the shape list still renders when the
            // real Visio thumbnail cannot be produced.
            return ImageHelper.CreateImageWithText(_shapeName, _imageSize, _imageSize);
        }
        catch
        {
            // As a last resort return a blank bitmap so the ImageList row stays aligned.
            return new Bitmap(_imageSize, _imageSize);
        }
    }

    /// <summary>
    ///     Gets the locked layers.
    /// </summary>
    /// <value>The locked layers.</value>
    IEnumerable<string> IPlayEditorItem.LockedLayers => new List<string>();

    /// <summary>
    ///     Adds the specified styling.
    /// </summary>
    /// <param name="styling">The styling.</param>
    void IPlayEditorItem.Add(ItemStyling styling)
    {
        // The explicit interface member forwards to the private Add, which holds all the paste
        // logic.
        Add(styling);
    }

    /// <summary>
    /// Adding is only possible while the source shape reference is held. When this is false, Add
    /// only restores state and marks the library as saved.
    /// </summary>
    private bool CanCopy => _shape != null;

    /// <summary>
    /// Records the source centre, then puts the source shape on the clipboard through CopyRetry.
    /// Without a shape it returns false and copies nothing; Add ignores the result because it has
    /// already checked CanCopy.
    /// </summary>
    private bool Copy()
    {
        var result = _shape != null;
        if (result)
        {
            SetCopyLocation(_shape);
            _shape.CopyRetry(VisCutCopyPasteCodes.visCopyPasteNormal);
        }

        return result;
    }

    private void SetCopyLocation(Microsoft.Office.Interop.Visio.Shape shape)
    {
        // Same bounding-box centre as GetLocation, e.g. min (1,2) and max (3,6) give (2,4). The
        // result is stored for GetCopyLocation.
        shape.BoundingBox(flags, out var minX, out var minY, out var maxX, out var maxY);
        var xLoc = (float)(maxX + minX) / 2;
        var yLoc = (float)(maxY + minY) / 2;
        _copyLocation = new PointF(xLoc, yLoc);
    }

    /// <summary>
    ///     Adds the specified styling.
    /// </summary>
    /// <param name="styling">The styling.</param>
    private void Add(ItemStyling styling)
    {
        // The current AlertResponse is saved so that the outer finally block can restore it on
        // every path.
        var oldAlertResponse = _application.AlertResponse;
        Window window = null;
        Microsoft.Office.Interop.Visio.Page page = null;
        Selection startSelection = null;

        try
        {
            // A nonzero AlertResponse makes Visio answer its alerts automatically instead of
            // showing dialogs during the copy and paste.
            _application.AlertResponse = 1;
            if (CanCopy)
            {
                // Both are needed: the window supplies the selection that decides the targets and
                // is used to reselect the results, and the page receives the pastes.
                if (_application.TryGetActiveWindow(out window) && _application.TryGetActivePage(out page))
                {
                    if (page != null && window != null)
                    {
                        // The selection is captured before copying and pasting, so the targets are
                        // the shapes the user had selected, not the pasted ones.
                        startSelection = window.Selection;
                        var pageSize = page.GetSize();
                        // The fallback target is the centre of the page size, e.g. an 11 by 8.5
                        // page gives (5.5, 4.25). It is used only when nothing is selected.
                        var viewCenter = new PointF((float)pageSize.Width / 2, (float)pageSize.Height / 2);

                        // A line gets 0, which means no reordering inside PasteShape, unless
                        // SendLineToBack is set or the library ZOrder is 1. For example, a line
                        // with SendLineToBack false and library ZOrder -1 gets 0, while a shade
                        // with ZOrder -1 keeps -1. Lines pasted onto selected targets are
                        // reordered again after pasting.
                        var zOrder = _type == ItemType.Line && !styling.SendLineToBack && _library.ZOrder != 1
                            ? 0
                            : _library.ZOrder;
                        // diff is the vector from the route start to the source shape's centre.
                        // Placing the centre at a target point plus diff therefore puts the route
                        // start on that target point; see GetPosition.
                        var diff = GetPosition(styling.FlipHorizontal, styling.FlipVertical, styling.DrawRouteDown);
                        var moveTo = new PointF(viewCenter.X + diff.X, viewCenter.Y + diff.Y);
                        // Everything from the copy to the locked-layer ordering forms one undo
                        // step. The inner finally closes it even if a paste throws.
                        var undoScopeId = _application.BeginUndoScope("Add Shape");
                        try
                        {
                            Selection pastedShape = null;
                            // Copy overwrites the clipboard with the source shape, and every paste
                            // below reuses that single copy.
                            Copy();
                            if (startSelection.Count > 0)
                            {
                                var processedShapes = new List<Microsoft.Office.Interop.Visio.Shape>();
                                // Visio collections are 1-based, so the loop runs from 1 to Count
                                // inclusive.
                                for (var i = 1; i <= startSelection.Count; i++)
                                {
                                    var matchedShape = startSelection[i];
                                    // With ReplaceShape, any route shapes recorded on a target are
                                    // deleted first so the new route replaces them. Shade items
                                    // skip this step, so adding a shade keeps the target's routes.
                                    if (styling.ReplaceShape)
                                    {
                                        if (!IsShade(_type))
                                        {
                                            RemoveExistingRoute(page, matchedShape);
                                        }
                                    }

                                    // For shade items, a target that already carries a shade is
                                    // ungrouped and the old shade deleted, so the new shade takes
                                    // its place. For other items the target comes back unchanged.
                                    matchedShape = RemoveShade(matchedShape, _type);
                                    var position = new SizePosition(matchedShape, false);
                                    var rectangle = position.ToRectangleF();
                                    // The centre of the target's SizePosition rectangle anchors
                                    // centre shades and routes.
                                    var matchCenter = new PointF(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);

                                    switch (_type)
                                    {
                                        // Each edge shade is pasted half its own width or height
                                        // inward from the matching edge of the target rectangle,
                                        // and centred on the target along the other axis. No
                                        // styling is passed, so shades keep the source's colours
                                        // and line settings.
                                        case ItemType.ShadeLeft:
                                            pastedShape = PasteShape(page, window, null, matchedShape,
                                                new PointF(rectangle.Left + _shapeSize.Width / 2, matchCenter.Y));
                                            break;
                                        case ItemType.ShadeRight:
                                            pastedShape = PasteShape(page, window, null, matchedShape,
                                                new PointF(rectangle.Right - _shapeSize.Width / 2, matchCenter.Y));
                                            break;
                                        case ItemType.ShadeTop:
                                            pastedShape = PasteShape(page, window, null, matchedShape, new PointF(matchCenter.X, rectangle.Top + _shapeSize.Height / 2));
                                            break;
                                        case ItemType.ShadeBottom:
                                            pastedShape = PasteShape(page, window, null, matchedShape, new PointF(matchCenter.X, rectangle.Bottom - _shapeSize.Height / 2));
                                            break;
                                        case ItemType.ShadeCenter:
                                            pastedShape = PasteShape(page, window, null, matchedShape, matchCenter);
                                            break;
                                        default:
                                            // Routes attach at the target's vertical centre by
                                            // default. "top" adds half the target height, and any
                                            // value other than "center" or "top" subtracts it.
                                            // E.g. centre Y 4 with height 2 gives 5 for "top" and
                                            // 3 for anything else.
                                            var yPoint = matchCenter.Y;
                                            if (styling.RouteLocation != "center")
                                            {
                                                var matchSize = matchedShape.GetSize();
                                                if (styling.RouteLocation == "top")
                                                {
                                                    yPoint += (float)matchSize.Height / 2;
                                                }
                                                else
                                                {
                                                    yPoint -= (float)matchSize.Height / 2;
                                                }
                                            }

                                            // The offset is added to the anchor so that the route
                                            // start lands on it. Only this branch passes the
                                            // styling and the computed z-order to PasteShape.
                                            var offSet = new PointF(matchCenter.X + diff.X, yPoint + diff.Y);
                                            pastedShape = PasteShape(page, window, styling, matchedShape, offSet, zOrder, _type == ItemType.Line);
                                            break;
                                    }

                                    // DoEvents lets Visio process pending messages before the
                                    // pasted shapes are reordered or grouped.
                                    System.Windows.Forms.Application.DoEvents();
                                    switch (_type)
                                    {
                                        case ItemType.Line:
                                        {
                                            // A library ZOrder of -1 or 1 takes precedence.
                                            // Otherwise the target is brought to the front and the
                                            // line is stepped back twice, which places it beneath
                                            // the target.
                                            if (_library.ZOrder == -1)
                                            {
                                                pastedShape.SendToBack();
                                            }
                                            else if(_library.ZOrder == 1)
                                            {
                                                pastedShape.BringToFront();
                                            }
                                            else if (matchedShape != null)
                                            {
                                                // Send Line Behind Shades
                                                matchedShape.BringToFront();
                                                pastedShape.SendBackward();
                                                pastedShape.SendBackward();
                                            }
                                            
                                            // GroupShapes releases both the pasted selection and
                                            // the target reference. The new group replaces
                                            // matchedShape, and pastedShape is cleared so it is
                                            // not released a second time below.
                                            if (styling.GroupLine)
                                            {
                                                System.Windows.Forms.Application.DoEvents();
                                                matchedShape = GroupShapes(pastedShape, matchedShape);
                                                pastedShape = null;
                                            }

                                            break;
                                        }
                                        case ItemType.ShadeLeft:
                                        case ItemType.ShadeRight:
                                        case ItemType.ShadeTop:
                                        case ItemType.ShadeBottom:
                                        case ItemType.ShadeCenter:
                                        {
                                            // Route names must be read from the target before
                                            // grouping, because GroupShapes releases that
                                            // reference. They are then stored on the new group so
                                            // the routes stay linked to it.
                                            var lines = ShapeHelper.GetRouteShapes(matchedShape);
                                            matchedShape = GroupShapes(pastedShape, matchedShape);
                                            pastedShape = null;
                                            ShapeHelper.SetRouteShape(matchedShape, lines);
                                            break;
                                        }
                                        case ItemType.Shape:
                                            // Closed shapes are grouped with their target only
                                            // when GroupShape is set. Otherwise they stay as
                                            // separate pasted shapes.
                                            if (styling.GroupShape)
                                            {
                                                matchedShape = GroupShapes(pastedShape, matchedShape);
                                                pastedShape = null;
                                            }

                                            break;
                                    }

                                    System.Windows.Forms.Application.DoEvents();
                                    // The target, or the new group containing it, is kept so that
                                    // it can be reselected after the loop.
                                    processedShapes.Add(matchedShape);
                                    // GroupShapes already releases pastedShape on the grouping
                                    // paths, so only an ungrouped paste is released here.
                                    if (pastedShape != null) Marshal.ReleaseComObject(pastedShape);
                                }

                                // The window selection is replaced by the processed targets and
                                // groups. Each reference is released right after it is selected.
                                if (processedShapes.Count > 0)
                                {
                                    window.DeselectAll();
                                    foreach (var visioShape in processedShapes)
                                    {
                                        window.Select(visioShape, (short)VisSelectArgs.visSelect);
                                        Marshal.ReleaseComObject(visioShape);
                                    }
                                }
                            }
                            else
                            {
                                // With nothing selected, a single copy is pasted at the page
                                // centre plus the offset, with styling and the computed z-order.
                                // Its selection is released immediately.
                                pastedShape = PasteShape(page, window, styling, null, moveTo, zOrder);
                                Marshal.ReleaseComObject(pastedShape);
                            }

                            // SendLockedLayersToBack runs once, after all pastes and still inside
                            // the undo scope.
                            page.SendLockedLayersToBack();
                        }
                        finally
                        {
                            // Passing true to EndUndoScope commits the scope. An exception part
                            // way through therefore still leaves the completed pastes as one undo
                            // step.
                            _application.EndUndoScope(undoScopeId, true);
                        }
                    }
                }
                else
                {
                    ServiceRegistry.MessageService.HandleWarning(
                        "Unable to get the active Visio window or page to add the shape.");
                }
            }
        }
        finally
        {
            // This cleanup runs on every path, including when CanCopy is false. It restores the
            // alert setting, marks the library as saved, and releases the window, page and initial
            // selection references.
            _application.AlertResponse = oldAlertResponse;
            _library.MarkAsSaved();
            if (startSelection != null) Marshal.ReleaseComObject(startSelection);
            if (window != null) Marshal.ReleaseComObject(window);
            if (page != null) Marshal.ReleaseComObject(page);
        }
    }

    private bool IsShade(ItemType type)
    {
        // Returns true for the five Shade values listed and false for any other ItemType.
        return type switch
        {
            ItemType.ShadeLeft => true,
            ItemType.ShadeRight => true,
            ItemType.ShadeTop => true,
            ItemType.ShadeBottom => true,
            ItemType.ShadeCenter => true,
            _ => false
        };
    }

    private void Handle1DShape(Selection selection)
    {
        // Acts only when the item has the HandleOneD property, its library is a stencil and
        // exactly one shape was pasted. That shape's OneD is then set to a nonzero value, the
        // state GetTypeShape classifies as a line. The temporary shape reference is released even
        // if the assignment throws.
        if (_handleOneD && _library.IsStencil && selection.Count == 1)
        {
            Microsoft.Office.Interop.Visio.Shape shape = null;
            try
            {
                shape = selection[1];
                shape.OneD = -1;
            }
            finally
            {
                if (shape != null) Marshal.ReleaseComObject(shape);
            }
        }
    }

    /// <summary>
    /// Adds the target to the pasted selection and groups them into one new shape. Both inputs are
    /// released in the finally block, so callers treat them as consumed and use only the returned
    /// group.
    /// </summary>
    private Microsoft.Office.Interop.Visio.Shape GroupShapes( Selection pastedShape, Microsoft.Office.Interop.Visio.Shape shape)
    {
        Microsoft.Office.Interop.Visio.Shape temp = null;
        try
        {
            pastedShape.Select(shape, (short)VisSelectArgs.visSelect);
            temp = pastedShape.Group();
            return temp;
        }
        finally
        {
            if (pastedShape != null) Marshal.ReleaseComObject(pastedShape);
            if (shape != null) Marshal.ReleaseComObject(shape);
        }
    }

    /// <summary>
    /// Pastes the clipboard onto the page at moveTo, then styles, flips, optionally ungroups and
    /// reorders the result. Styling is skipped when styling is null, which is how shades are
    /// pasted. A null or empty paste result is returned as is, with nothing applied. Callers
    /// release or group the returned selection.
    /// </summary>
    private Selection PasteShape(Microsoft.Office.Interop.Visio.Page page, Window window, ItemStyling styling, Microsoft.Office.Interop.Visio.Shape matchShape, PointF moveTo, int zOrder = 0, bool isLine = false)
    {
        const short pasteFlags = 0;
        var pastedShape = page.PasteToLocationRetry(moveTo.X, moveTo.Y, pasteFlags);
        if (pastedShape != null && pastedShape.Count > 0)
        {
            // Colour, width, dash and arrows are applied through the first pasted shape only. The
            // flips and the ordering below act on the whole selection.
            var shape = pastedShape[1];
            shape.MoveToLocation(moveTo);
            if (styling != null)
            {
                // With ReplaceShape, the pasted shape is recorded on the target through
                // ShapeHelper.SetRouteShape.
                if (styling.ReplaceShape) ShapeHelper.SetRouteShape(matchShape, shape);
                // Match copies a colour from the target, preferring its fill, then its text
                // colour, then its line colour. A non-line takes the fill unchanged. For a line, a
                // white fill is skipped in favour of a non-white line or text colour, and if all
                // three are white the line keeps its own colour. Without a fill, a line uses the
                // text colour as its line colour and a non-line as its text colour.
                if (styling.LineColor == "Match" && matchShape != null)
                {
                    var lineColor = matchShape.GetLineColor();
                    var textColor = matchShape.GetTextColor();
                    var fillColor = matchShape.GetFillColor();

                    //White is transparent and should not be used as the color for a shape
                    if (fillColor.HasValue)
                    {
                        if (isLine)
                        {
                            if (fillColor.HasValue)
                            {
                                if (fillColor.Value != Colors.White)
                                {
                                    shape.SetLineColor(fillColor.Value);
                                }
                                else if (lineColor.HasValue && lineColor.Value != Colors.White)
                                {
                                    shape.SetLineColor(lineColor.Value); 
                                }
                                else if (textColor.HasValue && textColor.Value != Colors.White)
                                {
                                    shape.SetLineColor(textColor.Value); 
                                }
                            }
                        }
                        else
                        {
                            shape.SetFillColor(fillColor.Value);
                        }
                    }
                    else if (textColor.HasValue)
                    {
                        if (isLine)
                        {
                            shape.SetLineColor(textColor.Value);
                        }
                        else
                        {
                            shape.SetTextColor(textColor.Value);
                        }
                    }
                    else if (lineColor.HasValue)
                    {
                        shape.SetLineColor(lineColor.Value);
                    }
                    else
                    {
                        // When the target has no fill, text or line colour, a line is reset to the
                        // theme's line value and a non-line is left as pasted.
                        if (isLine)
                        {
                            shape.SetLineAsThemeValue();
                        }
                    }
                }
                else if (styling.LineColor != "Default" && TryGetColor(styling.LineColor, out var newColor))
                {
                    shape.SetLineColor(newColor);
                }

                // Width, dash style and, for lines only, arrow type and size are applied only when
                // their setting strings are recognised. Unknown or empty strings leave the pasted
                // values.
                if (TryGetLineThickness(styling.LineThickness, out var weight))
                {
                    shape.SetLineWidth(weight);
                }

                if (TryGetDashType(styling.LineDashType, out var style))
                {
                    shape.SetLineStyle(style);
                }

                if (isLine)
                {
                    if (TryGetEndType(styling.LineEnd, out var endStyle))
                    {
                        shape.SetEndArrowType(endStyle);
                    }

                    if (TryGetEndTypeSize(styling.LineEndSize, out var arrowSize))
                    {
                        shape.SetEndArrowSize(arrowSize);
                    }
                }
            }

            // Runs after styling and before the flips. It can only take effect when the paste
            // produced exactly one shape.
            Handle1DShape(pastedShape);

            if (styling != null)
            {
                // Both flips pivot on moveTo, the point the shape was placed at. The vertical flip
                // is applied before the horizontal one.
                if (styling.FlipVertical)
                {
                    pastedShape.FlipShapes(VisFlipDirection.visFlipVertical, moveTo);
                }

                if (styling.FlipHorizontal)
                {
                    pastedShape.FlipShapes(VisFlipDirection.visFlipHorizontal, moveTo);
                }
            }
            
            // UngroupOnAdd replaces the selection with the ungrouped parts. With ReplaceShape, the
            // route link is then recorded again against that new selection.
            if (styling != null && styling.UngroupOnAdd)
            {
                pastedShape = page.UngroupSelection(pastedShape);
                if (styling.ReplaceShape) ShapeHelper.SetRouteShape(matchShape, pastedShape);
            }

            // zOrder -1 sends the result to the back, 1 brings it to the front, and any other
            // value keeps Visio's paste order.
            switch (zOrder)
            {
                case -1:
                    pastedShape.SendToBack();
                    break;
                case 1:
                    pastedShape.BringToFront();
                    break;
            }

            System.Windows.Forms.Application.DoEvents();
            // Only the first-item reference taken above is released here; the selection itself is
            // returned.
            Marshal.ReleaseComObject(shape);
        }

        return pastedShape;
    }

    /// <summary>
    /// Expects four comma-separated parts: the first is ignored and the other three are read as
    /// red, green and blue. E.g. "x,10,20,30" gives RGB 10,20,30. Any other number of parts returns
    /// false with Transparent. A part that is not a whole number from 0 to 255 makes byte.Parse
    /// throw.
    /// </summary>
    private static bool TryGetColor(string color, out Color value)
    {
        var result = false;
        value = Colors.Transparent;
        var textSplit = color.Split(new[] { "," }, StringSplitOptions.None);
        if (textSplit.Length == 4)
        {
            var red = byte.Parse(textSplit[1]);
            var green = byte.Parse(textSplit[2]);
            var blue = byte.Parse(textSplit[3]);
            value = Color.FromRgb(red, green, blue);
            result = true;
        }

        return result;
    }

    private bool TryGetLineThickness(string lineThickness, out float weight)
    {
        // float.TryParse uses the current culture, so "1.5" parses only where the dot is the
        // decimal separator. Null or empty input gives false and a weight of 0.
        return float.TryParse(lineThickness, out weight);
    }

    /// <summary>
    /// Maps the four dash names to the integers passed to SetLineStyle. Any other name, including
    /// null, returns false, and the caller leaves the style alone.
    /// </summary>
    private bool TryGetDashType(string lineDashType, out int style)
    {
        var result = true;
        style = 1;
        switch (lineDashType)
        {
            case "Solid":
                style = 1;
                break;
            case "SquareDot":
                style = 23;
                break;
            case "RoundDot":
                style = 3;
                break;
            case "Dash":
                style = 2;
                break;
            default:
                result = false;
                break;
        }

        return result;
    }

    /// <summary>
    /// Maps six arrowhead names to the integers passed to SetEndArrowType. Unknown names return
    /// false and no arrow type is set.
    /// </summary>
    private bool TryGetEndType(string lineEnd, out int style)
    {
        var result = true;
        style = 0;
        switch (lineEnd)
        {
            case "None":
                style = 0;
                break;
            case "Arrow":
                style = 4;
                break;
            case "OpenArrow":
                style = 3;
                break;
            case "StealthArrow":
                style = 5;
                break;
            case "Diamond":
                style = 22;
                break;
            case "Oval":
                style = 10;
                break;
            default:
                result = false;
                break;
        }

        return result;
    }

    /// <summary>
    /// Maps Size1 through Size9 onto seven distinct values for SetEndArrowSize: Size1 and Size2
    /// both give 0, and Size8 and Size9 both give 6. Unknown names return false, so the preset 3 is
    /// never applied.
    /// </summary>
    private bool TryGetEndTypeSize(string lineEndSize, out double arrowSize)
    {
        var result = true;
        arrowSize = 3;
        switch (lineEndSize)
        {
            case "Size1":
                arrowSize = 0;
                break;
            case "Size2":
                arrowSize = 0;
                break;
            case "Size3":
                arrowSize = 1;
                break;
            case "Size4":
                arrowSize = 2;
                break;
            case "Size5":
                arrowSize = 3;
                break;
            case "Size6":
                arrowSize = 4;
                break;
            case "Size7":
                arrowSize = 5;
                break;
            case "Size8":
                arrowSize = 6;
                break;
            case "Size9":
                arrowSize = 6;
                break;
            default:
                result = false;
                break;
        }

        return result;
    }

    private void RemoveExistingRoute(Microsoft.Office.Interop.Visio.Page page, Microsoft.Office.Interop.Visio.Shape shape)
    {
        // Deletes each page shape named in the target's route list. Names with no matching shape
        // on the page are skipped, and an empty list does nothing.
        var names = ShapeHelper.GetRouteShapes(shape);
        Microsoft.Office.Interop.Visio.Shape matched = null;
        if (names.Length != 0)
        {
            foreach (var name in names)
            {
                if (page.TryGetShapeByName(name, out matched))
                {
                    matched.Delete();
                }
            }
        }
    }

    private Microsoft.Office.Interop.Visio.Shape RemoveShade(Microsoft.Office.Interop.Visio.Shape shape, ItemType type)
    {
        // Changes something only for shade items whose target has Type 2 and exactly two
        // sub-shapes. Every other case returns the target unchanged.
        if (shape.Type != 2 || !IsShade(type) || shape.Shapes.Count != 2) return shape;

        var shape1 = shape.Shapes[1];
        var shape2 = shape.Shapes[2];
        Microsoft.Office.Interop.Visio.Shape shadeShape, markerShape;
        // The sub-shape whose name starts with SHADE or HEAD is the shade, and the other is kept
        // as the marker. If neither matches, both sub-shape references are released and the group
        // is left intact.
        if (IsShadePart(shape1))
        {
            shadeShape = shape1;
            markerShape = shape2;
        }
        else if (IsShadePart(shape2))
        {
            shadeShape = shape2;
            markerShape = shape1;
        }
        else
        {
            Marshal.ReleaseComObject(shape1);
            Marshal.ReleaseComObject(shape2);
            return shape;
        }

        // Route names are read from the group before Ungroup removes it, then stored on the
        // surviving marker so the routes follow it. The group reference is released here, so the
        // caller carries on with the returned marker.
        var routes = ShapeHelper.GetRouteShapes(shape);
        shape.Ungroup();
        shadeShape.Delete();
        Marshal.ReleaseComObject(shadeShape);
        Marshal.ReleaseComObject(shape);
        if (routes.Length != 0)
        {
            ShapeHelper.SetRouteShape(markerShape, routes);
        }

        return markerShape;
    }

    private static bool IsShadePart(Microsoft.Office.Interop.Visio.Shape shape)
    {
        // Case-insensitive prefix test, the same one GetTypeShape uses to recognise shade items,
        // so a name like "head-left" also matches.
        var name = shape.Name.ToUpper();
        return name.StartsWith("SHADE") || name.StartsWith("HEAD");
    }

    PointF IPlayEditorItem.GetCopyLocation()
    {
        // Holds (0,0) until Copy has run at least once.
        return _copyLocation;
    }

    void IPlayEditorItem.Release()
    {
        // Frees the held COM shape reference and disposes any thumbnail that was built.
        if (_shape != null) Marshal.ReleaseComObject(_shape);
        _image?.Dispose();
    }

    bool IPlayEditorItem.SetAsDefaultShape()
    {
        // This item type declines to become the default shape and always answers false.
        return false;
    }

    #endregion

    #region Methods

    private static PointF GetLocation(Microsoft.Office.Interop.Visio.Shape shape)
    {
        // Returns the centre of the shape's bounding box, measured with the shared flags. E.g. min
        // (0,0) and max (4,2) give (2,1).
        shape.BoundingBox(flags, out var minX, out var minY, out var maxX, out var maxY);
        var xLoc = (maxX + minX) / 2;
        var yLoc = (maxY + minY) / 2;
        return new PointF((float)xLoc, (float)yLoc);
    }

    private static bool IsSquigglyLine(Microsoft.Office.Interop.Visio.Shape shape)
    {
        // Counts a shape with more than three sub-shapes as a squiggle when every pair of points
        // on its own paths lies within 0.1 of each other. Shapes with three or fewer sub-shapes
        // always give false.
        var result = false;
        var shapes = shape.Shapes;
        if (shapes.Count > 3)
        {
            var points = GetShapePoints(shape);
            if (points.Count > 0)
            {
                var distances = GetAllDistances(points.ToArray());
                var max = distances.Max();
                result = max < 0.1;
            }
        }

        Marshal.ReleaseComObject(shapes);
        return result;
    }

    private static bool IsSquigglyLine(LinkedList<LinePoints> routeLine)
    {
        // Chain version: a chain of more than three segments counts as a squiggle when each
        // segment is shorter than 0.1 from start to end, e.g. four segments of length 0.05.
        // Shorter chains never count, so single-segment heads always pass the filter in
        // CheckAndRemoveBlockLines.
        var result = false;
        if (routeLine.Count > 3)
        {
            var distances = routeLine.Select(x => CalculateDistance(x.Start, x.End));
            if(distances.Count() > 0)
            {
                var max = distances.Max();
                result = max < 0.1;
            }
        }

        return result;
    }

    private static double CalculateDistance(Point p1, Point p2)
    {
        // Euclidean distance, e.g. (0,0) to (3,4) gives 5.
        var dx = p2.X - p1.X;
        var dy = p2.Y - p1.Y;
        return Math.Sqrt(dx * dx + dy * dy);
    }

    private static IEnumerable<double> GetAllDistances(Point[] points)
    {
        // Returns one distance for every unordered pair, n(n-1)/2 values, e.g. six for four
        // points. Null or fewer than two points give an empty list.
        var distances = new List<double>();      
        if (points == null || points.Length < 2)
        {
            return distances;
        }

        for (var i = 0; i < points.Length - 1; i++)
        {
            for (var j = i + 1; j < points.Length; j++) // j starts from i + 1 to avoid duplicate comparisons
            {
                double distance = CalculateDistance(points[i], points[j]);
                distances.Add(distance);
            }
        }

        return distances;
    }

    /// <summary>
    /// Finds the route start that GetPosition uses. All open, text-free segments of the shape and
    /// its descendants are gathered. The first remaining segment then seeds a chain that LinkLines
    /// grows in both directions, repeating until every segment belongs to a chain. Blocking heads
    /// are removed and the start is chosen from the chains that remain. Without such segments the
    /// result is false, and GetPosition falls back to the centre.
    /// </summary>
    private static bool TryGetLineStartPoint(Microsoft.Office.Interop.Visio.Shape shape, bool top, out Point point)
    {
        var result = false;
        point = new Point();
        var routeLines = GetLinePoints(shape);
        if(routeLines.Count > 0)
        {
            var routeLinesProcess = routeLines.ToList();
            var routesList = new List<LinkedList<LinePoints>>();
            Point identifiedStart;
            while (routeLinesProcess.Count > 0)
            {
                var linkedList = new LinkedList<LinePoints>(new[] { routeLinesProcess.First() });
                routeLinesProcess.RemoveAt(0);
                routeLinesProcess = LinkLines(linkedList, routeLinesProcess);
                routesList.Add(linkedList);
            }

            // Check for and remove blocking line
            routesList = CheckAndRemoveBlockLines(routesList, top);
            if (TryIdentifyRouteStart(routesList, top, out identifiedStart))
            {
                point = identifiedStart;
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// A head is a chain of one segment. When a head touches an arrow-less end segment of a
    /// non-squiggly chain at that segment's unlinked start or end, that end is marked as blocked
    /// and the head is dropped. Other single-segment chains parallel to a dropped head and of equal
    /// width within 0.01 are dropped too. The block marks stay on the shared segment objects of the
    /// returned chains.
    /// </summary>
    private static List<LinkedList<LinePoints>> CheckAndRemoveBlockLines(List<LinkedList<LinePoints>> linkedLines, bool top)
    {
        var headLines = linkedLines.Where(x => x.Count == 1).ToList();
        var linesToRemove = new List<LinkedList<LinePoints>>();
        foreach (var headLine in headLines)
        {
            foreach (var mainLine in linkedLines.Where(x => !IsSquigglyLine(x)))
            {
                if (headLine != mainLine)
                {
                    // Despite their names, these are the head's endpoints; the end segments of the
                    // other chain are tested against them.
                    var mainLineStart = headLine.First.Value.Start;
                    var mainLineEnd = headLine.First.Value.End;

                    if (!mainLine.First.Value.HasArrow)
                    {
                        if (IsPointOnLine(mainLineStart, mainLineEnd, mainLine.First.Value.Start) && !mainLine.First.Value.BeginLinked)
                        {
                            mainLine.First.Value.SetBeginBlock();
                            linesToRemove.Add(headLine);
                        }
                        else if (IsPointOnLine(mainLineStart, mainLineEnd, mainLine.First.Value.End) && !mainLine.First.Value.EndLinked)
                        {
                            mainLine.First.Value.SetEndBlock();
                            linesToRemove.Add(headLine);
                        }
                    }

                    if (mainLine.Count > 1 && !mainLine.Last.Value.HasArrow)
                    {
                        if (IsPointOnLine(mainLineStart, mainLineEnd, mainLine.Last.Value.Start) && !mainLine.Last.Value.BeginLinked)
                        {
                            mainLine.Last.Value.SetBeginBlock();
                            linesToRemove.Add(headLine);
                        }
                        else if (IsPointOnLine(mainLineStart, mainLineEnd, mainLine.Last.Value.End) && !mainLine.Last.Value.EndLinked)
                        {
                            mainLine.Last.Value.SetEndBlock();
                            linesToRemove.Add(headLine);
                        }
                    }
                }
            }
        }

        // A head can appear in linesToRemove more than once. That only repeats the parallel test
        // and does not change the result.
        var removedParallelLines = new List<LinkedList<LinePoints>>();
        foreach (var lineToRemove in linesToRemove)
        {
            foreach (var removedParallelLine in headLines.Where(x => lineToRemove != x))
            {
                if (IsParallelLinesOfSameLength(lineToRemove.First.Value, removedParallelLine.First.Value))
                {
                    removedParallelLines.Add(removedParallelLine);
                }
            }
        }

        // Chains are kept or dropped by reference identity, and the survivors keep their original
        // order.
        var filteredlinkedLines = new List<LinkedList<LinePoints>>();
        foreach (var linkedLine in linkedLines)
        {
            if (!linesToRemove.Any(x => x == linkedLine) && !removedParallelLines.Any(x => x == linkedLine))
            {
                filteredlinkedLines.Add(linkedLine);
            }
        }

        return filteredlinkedLines;
    }

    private static bool IsParallelLinesOfSameLength(LinePoints line1, LinePoints line2)
    {
        // Compares Angle and Size.Width of the two segments, each within 0.01.
        var isSameAngle = Math.Abs(line1.Angle - line2.Angle) < 0.01;
        var line1Width = line1.Size.Width;
        var line2Width = line2.Size.Width;
        var isSameLength = Math.Abs(line1Width - line2Width) < 0.01;
        return isSameAngle && isSameLength;
    }

    private static bool IsPointOnLine(Point start, Point end, Point point)
    {
        // Tests with a 0.01 tolerance whether the point lies on the segment. It must first fall
        // inside the segment's bounding box grown by 0.01. A near-vertical segment is then checked
        // by X alone, any other by vertical distance to the line. E.g. start (0,0), end (2,2) and
        // point (1,1.005) give yOnLine 1 and a gap of 0.005, so true.
        var x1 = start.X; var y1 = start.Y;
        var x2 = end.X; var y2 = end.Y;
        var x = point.X; var y = point.Y;

        // Bounding box check with tolerance
        if (x < Math.Min(x1, x2) - 0.01 || x > Math.Max(x1, x2) + 0.01 ||
            y < Math.Min(y1, y2) - 0.01 || y > Math.Max(y1, y2) + 0.01)
        {
            return false;
        }

        // Vertical line
        if (Math.Abs(x2 - x1) < 0.01)
        {
            return Math.Abs(x - x1) < 0.01;
        }

        // Slope and y_on_line check with tolerance
        var m = (y2 - y1) / (x2 - x1);
        var yOnLine = y1 + m * (x - x1);
        return Math.Abs(y - yOnLine) < 0.01;
    }

    private static bool TryIdentifyRouteStart(List<LinkedList<LinePoints>> linkedLines, bool top, out Point start)
    {
        var result = false;
        start = new Point();
        // A single chain supplies its start even if it is a squiggle. With several chains,
        // squiggles are skipped and each remaining chain proposes a start. An empty list or only
        // squiggles give false.
        if (linkedLines.Count == 1)
        {
            result = TryIdentifyRouteStart( linkedLines[0], top, out start);
        }
        else
        {
            //Get all possible start points
            var startPoints = new List<Point>();
            foreach (var linkedLine in linkedLines)
            {
                if (!IsSquigglyLine(linkedLine))
                {
                    if (TryIdentifyRouteStart(linkedLine, top, out var point))
                    {
                        startPoints.Add(point);
                    }
                }
            }

            result = startPoints.Count > 0;
            if (result)
            {
                // Among the candidates, the largest Y wins when top is set and the smallest
                // otherwise.
                start = top ? startPoints.OrderByDescending(x => x.Y).First() : startPoints.OrderBy(x => x.Y).First();
            }
        }

        return result;
    }

    private static bool TryIdentifyRouteStart(LinkedList<LinePoints> routeLine, bool top, out Point start)
    {
        var result = false;
        start = new Point();
        // Picks a chain's start from its arrowheads. With arrows at both ends of a multi-segment
        // chain, the extreme path point by Y wins. With one arrow-tipped segment, the start is the
        // end away from a begin arrow. With an arrow at only one end of a longer chain, it is the
        // unlinked end of the opposite segment. An empty chain gives false.
        if (routeLine.Count > 0)
        {
            result = true;
            var first = routeLine.First();
            var last = routeLine.Last();
            // Get both start points for the remaining lines
            if (routeLine.Count > 1 && first.HasArrow && last.HasArrow)
            {
                var allPoints = routeLine.Select(x => x.GetPathPoint(top));
                start = top 
                    ? allPoints.OrderByDescending(x => x.Y).First()
                    : allPoints.OrderBy(x => x.Y).First();
            } 
            else if (routeLine.Count == 1 && first.HasArrow)
            {
                // For a single segment, a begin arrow makes its End the start; otherwise its Start
                // is used.
                start = first.BeginArrow ? first.End : first.Start;
            }
            else if (routeLine.Count == 1 && last.HasArrow)
            {
                start = last.BeginArrow ? last.End : last.Start;
            }
            else if (first.HasArrow && !last.HasArrow)
            {
                // The free end of the arrow-less end segment is chosen: End when its Start is
                // linked, else Start.
                start = last.BeginLinked ? last.End : last.Start;
            }
            else if (last.HasArrow && !first.HasArrow)
            {
                start = first.BeginLinked ? first.End : first.Start;
            }
            else
            {
                // Determine the appropriate start point based on the `top` parameter
                var firstStart = GetStartPoint(first.Start, first.End, top);
                var lastStart = GetStartPoint(last.Start, last.End, top);

                // Select the point based on the `top` parameter
                start = GetStartPoint(firstStart, lastStart, top);
            }
        }

        return result;
    }

    /// <summary>
    /// Grows the chain greedily. From the tail it keeps appending the first remaining segment that
    /// IsNear reports near the current end segment, then does the same from the head, prepending.
    /// Each step links the adjacent pair and removes the segment from toProcess. At a branch only
    /// the first match in list order is followed, and the other branches stay behind to seed later
    /// chains. The same list, now shorter, is returned.
    /// </summary>
    private static List<LinePoints> LinkLines(LinkedList<LinePoints> lineToLink, List<LinePoints> toProcess)
    {
        var nodeToLink = lineToLink.First;
        while (true)
        {
            var next = toProcess.FirstOrDefault(x => nodeToLink.Value.IsNear(x.Start) || nodeToLink.Value.IsNear(x.End));
            if (next != null)
            {
                nodeToLink.Value.Link(next);
                nodeToLink = lineToLink.AddLast(next);
                toProcess.Remove(next);
            }
            else
            {
                break;
            }
        }

        nodeToLink = lineToLink.First;
        while (true)
        {
            var next = toProcess.FirstOrDefault(x => nodeToLink.Value.IsNear(x.Start) || nodeToLink.Value.IsNear(x.End));
            if (next != null)
            {
                nodeToLink.Value.Link(next);
                nodeToLink = lineToLink.AddFirst(next);
                toProcess.Remove(next);
            }
            else
            {
                break;
            }
        }

        return toProcess;
    }

    /// <summary>
    /// Returns the offset from the route start to the source centre, mirrored for flips; drawDown
    /// selects the top rule for the start. A flip reflects the start across _location. E.g. centre
    /// (5,5) and start (4,2) give (1,3) unflipped, while with a vertical flip y becomes 5+(5-2)=8
    /// and the offset (1,-3). Without a detectable start the offset is (0,0).
    /// </summary>
    private PointF GetPosition(bool horizontal, bool vertical, bool drawDown)
    {
        PointF pastedPoint;
        if (TryGetLineStartPoint(_shape, drawDown, out var position))
        {
            pastedPoint = new PointF((float)position.X, (float)position.Y);
        }
        else
        {
            pastedPoint = new PointF(_location.X, _location.Y);
        }

        float x = pastedPoint.X;
        float y = pastedPoint.Y;
        if (horizontal)
        {
            var diff = _location.X - pastedPoint.X; 
            x = _location.X + diff;
        }

        if (vertical)
        {
            var diff = _location.Y - pastedPoint.Y;
            y = _location.Y + diff;
        }

        return new PointF(_location.X - x, _location.Y - y);
    }

    /// <summary>
    /// Recursive start finder over nested groups that can ignore non-solid lines. When
    /// CheckForSolidLines reports a mix for a group, dashed leaves are skipped in that group and
    /// its descendants, and a squiggly group is then skipped entirely. A shape with no sub-shapes
    /// is checked directly, with dashed lines allowed.
    /// </summary>
    private static bool TryGetLineStartPoint(Microsoft.Office.Interop.Visio.Shape shape, bool top, out Point point,
        bool ignoreDottedLines = false)
    {
        var result = false;
        point = new Point();
        if (shape != null)
        {
            var shapes = shape.Shapes;
            if (shapes.Count > 0)
            {
                // Squiggle detection runs before the dotted-line mode is decided, but it only
                // matters when that mode is on.
                var isSquigglyLine = IsSquigglyLine(shape);
                if (!ignoreDottedLines)
                {
                    //Check if the shape has mix of settings
                    var isMixedLineType = shapes.CheckForSolidLines();
                    if (isMixedLineType) ignoreDottedLines = true;
                }

                if (!(isSquigglyLine && ignoreDottedLines))
                {
                    // The running point starts at float.MaxValue in both coordinates. Each
                    // candidate from a sub-group or leaf is merged into it through GetStartPoint.
                    var minPoint = new Point(float.MaxValue, float.MaxValue);

                    // Iterate through each shape to find the minimum y-value point
                    for (var i = 1; i <= shapes.Count; i++)
                    {
                        var subShape = shapes[i];
                        var subShapes = subShape.Shapes;
                        if (subShapes.Count > 0)
                        {
                            // Recurse into the sub-shape to get the start point
                            if (TryGetLineStartPoint(subShape, top, out var subPoint, ignoreDottedLines))
                            {
                                result = true;
                                minPoint = GetStartPoint(subPoint, minPoint, top);
                            }
                        }
                        else
                        {
                            //Filter by Not Dash Style
                            if (TryGetStartPoint(subShape, top, ignoreDottedLines, out var subPoint))
                            {
                                result = true;
                                minPoint = GetStartPoint(subPoint, minPoint, top);
                            }
                        }

                        // Both COM references are released after each iteration so that they do
                        // not build up during the recursion.
                        Marshal.ReleaseComObject(subShapes);
                        Marshal.ReleaseComObject(subShape);
                    }

                    if (result)
                    {
                        // Assign the result point to the out parameter
                        point = minPoint;
                    }
                }
            }
            else
            {
                result = TryGetStartPoint(shape, top, false, out point);
            }
        }

        return result;
    }

    private static Point GetStartPoint(Point point1, Point point2, bool top)
    {
        // Picks the point with the larger Y when top is set and the smaller otherwise. On a tie
        // point2 wins, e.g. (1,3) and (2,3) with top give (2,3).
        if (top)
        {
            return point1.Y > point2.Y ? point1 : point2;
        }
        else
        {
            return point1.Y < point2.Y ? point1 : point2;
        }
    }

    private static bool IsClosed(List<Point> points)
    {
        // A path counts as closed when it has more than one point and its first and last points
        // are exactly equal; no tolerance is applied.
        var result = false;
        if (points.Count > 1)
        {
            var start = points.First();
            var end = points.Last();
            result = start == end;
        }

        return result;
    }

    private static List<LinePoints> GetLinePoints(Microsoft.Office.Interop.Visio.Shape shape)
    {
        // Flattens the shape tree into segments. Groups recurse into every sub-shape. A leaf
        // contributes one LinePoints only when it has no text and an open path of at least two
        // points. Line styles 2 to 23 count as dashed. Only whether each arrow exists is kept; the
        // arrow value read into x is discarded.
        var result = new List<LinePoints>();
        var shapes = shape.Shapes;
        if (shapes.Count > 0)
        {
            for (var i = 1; i <= shapes.Count; i++)
            {
                var subShape = shapes[i];
                result.AddRange(GetLinePoints(subShape));
                Marshal.ReleaseComObject(subShape);
            }
        }
        else
        {
            double x = default;
            if (string.IsNullOrEmpty(shape.Text))
            {
                var points = GetShapePoints(shape);
                if (points.Count > 1 && !IsClosed(points))
                {
                    var lineStyle = shape.GetLineStyle();
                    var isDashed = lineStyle > 1 && lineStyle < 24;
                    var beginArrow = shape.TryGetBeginArrowType(out x);
                    var endArrow = shape.TryGetEndArrowType(out x);
                    result.Add(new LinePoints(shape, points, isDashed, beginArrow, endArrow));
                }
            }
        }

        return result;
    }

    private static bool TryGetStartPoint(Microsoft.Office.Interop.Visio.Shape shape, bool top, bool ignoreDashLine, out Point point)
    {
        // Gives one leaf's start in page coordinates. Shapes with text, closed paths or no points
        // give false. With ignoreDashLine set, lines whose style is not 1 also give false. A
        // single point is used as is. Otherwise a begin arrow selects the last point, else an end
        // arrow the first point, else the end chosen by top. The chosen local point is then
        // converted with XYToPage.
        point = new Point();
        var result = false;
        double x = default;
        if (string.IsNullOrEmpty(shape.Text))
        {
            var pointPosition = true;
            if (ignoreDashLine)
            {
                pointPosition = shape.GetLineStyle() == 1;
            }

            if (pointPosition)
            {
                var points = GetShapePoints(shape);
                if (points.Count > 0 && !IsClosed(points))
                {
                    result = true;
                    var first = points.First();
                    if (points.Count == 1)
                    {
                        point = first;
                    }
                    else
                    {
                        var last = points.Last();
                        var beginArrow = shape.TryGetBeginArrowType(out x);
                        var endArrow = shape.TryGetEndArrowType(out x);
                        if (beginArrow)
                        {
                            point = last;
                        }
                        else if (endArrow)
                        {
                            point = first;
                        }
                        else
                        {
                            point = GetStartPoint(first, last, top);
                        }
                    }

                    shape.XYToPage(point.X, point.Y, out var xPos, out var yPos);
                    point = new Point(xPos, yPos);
                }
            }
        }

        return result;
    }

    private static List<Point> GetShapePoints(Microsoft.Office.Interop.Visio.Shape shape)
    {
        // Concatenates the points of every path in the shape's local coordinates, path by path in
        // order. A null shape or a null paths collection gives an empty list.
        var result = new List<Point>();
        if (shape != null)
        {
            var paths = shape.PathsLocal;
            if (paths != null)
            {
                for (var i = 1; i <= paths.Count; i++)
                {
                    var path = paths[i];
                    result.AddRange(GetPointsFromPath(path));
                    Marshal.ReleaseComObject(path);
                }

                Marshal.ReleaseComObject(paths);
            }
        }

        return result;
    }

    private static List<Point> GetPointsFromPath(Microsoft.Office.Interop.Visio.IVPath path)
    {
        var result = new List<Point>();
        // Points is asked for a tolerance of 0.001 and returns a flat array of alternating X and Y
        // values, e.g. [1,2,3,4] becomes (1,2) and (3,4). Any other result type yields an empty
        // list.
        path.Points(0.001, out var pointArray);
        if (pointArray is double[] doubles)
        {
            for (var j = 0; j < doubles.Length; j += 2)
            {
                var pointX = doubles[j];
                var pointY = doubles[j + 1];
                result.Add(new Point(pointX, pointY));
            }
        }

        return result;
    }

    internal ItemType GetTypeShape()
    {
        // Classifies the source shape once. Names starting with SHADE or HEAD, in any case, become
        // a shade type chosen by their second space-separated word. E.g. "Shade LT" gives
        // ShadeLeft and "HEAD UP" gives ShadeCenter, while a missing or unknown word leaves Line.
        // Other one-dimensional shapes are lines. A two-dimensional shape is Shape only when its
        // path starts and ends at exactly the same point; anything else stays Line.
        var result = ItemType.Line;
        var shapeName = _shape.Name.ToUpper();
        if (shapeName.StartsWith("SHADE") || shapeName.StartsWith("HEAD"))
        {
            var texts = _shape.Name.Split(' ');
            if (texts.Length > 1)
            {
                switch (texts[1].ToUpper())
                {
                    case "LEFT":
                    case "L":
                    case "LT":
                        result = ItemType.ShadeLeft;
                        break;
                    case "RIGHT":
                    case "R":
                    case "RT":
                        result = ItemType.ShadeRight;
                        break;
                    case "TOP":
                    case "T":
                        result = ItemType.ShadeTop;
                        break;
                    case "BOTTOM":
                    case "B":
                        result = ItemType.ShadeBottom;
                        break;
                    case "CENTER":
                    case "UP":
                    case "C":
                        result = ItemType.ShadeCenter;
                        break;
                }
            }
        }
        else if (_shape.OneD != 0)
        {
            result = ItemType.Line;
        }

        else
        {
            var points = GetShapePoints(_shape);
            if (points.Count > 1)
            {
                var first = points.First();
                var last = points.Last();
                if (first == last)
                {
                    result = ItemType.Shape;
                }
            }
        }

        return result;
    }

    #endregion
}
