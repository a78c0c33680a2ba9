/*
 * Wraps one PowerPoint shape so it can be shown as a thumbnail and pasted onto the active slide.
 * The constructor sorts the shape into an ItemType, either from a SHADE/HEAD name prefix or from
 * its geometry, and that type later decides where Add places the copy and how it is z-ordered and
 * grouped. Add measures an anchor offset with GetPosition, copies the shape to the clipboard with
 * the requested flips, and then pastes it through PasteShape. It pastes once per selected shape,
 * or once at the slide centre when nothing usable is selected, and PasteShape restyles the pasted
 * leaf shapes from ItemStyling. COM references are released explicitly with
 * Marshal.ReleaseComObject, and Release must be the last call on an item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using Drawing = System.Drawing;
using MileNor.Core.Enums;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.PlayEditor.Enums;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;

namespace MileNor.PlayEditor.Office.PowerPoint;

using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;
using MileNor.Core;

/// <summary>
/// _shapePPT can be swapped for a new shape during construction and in GetPosition, because
/// ungrouping and regrouping a group produces a different shape object; code that holds the earlier
/// group reference is left pointing at a shape that no longer exists on the slide.
/// </summary>
internal class PlayEditorShapesItem : IPlayEditorItem
{
    #region Constructor

    /// <summary>
    /// imageSize is the edge length of the square thumbnail and of the fallback image. The stored
    /// name drops a "SHADE " or "HEAD " prefix, so "SHADE LEFT" becomes "LEFT".
    /// </summary>
    internal PlayEditorShapesItem(IPlayEditorLibrary library, global::Microsoft.Office.Interop.PowerPoint._Application application,
        global::Microsoft.Office.Interop.PowerPoint.Shape shape, int imageSize)
    {
        _library = library;
        _application = application;

        // Prefix stripping is case-sensitive and needs the trailing space, so "Head L" keeps its
        // full name even though the classification below matches "HEAD" in any case.
        if (shape.Name.StartsWith("SHADE "))
            _shapeName = shape.Name.Substring(6);
        else if (shape.Name.StartsWith("HEAD "))
            _shapeName = shape.Name.Substring(5);
        else
            _shapeName = shape.Name;

        // The size is captured before any ungroup or regroup below; Add uses it to align shade
        // items against the edges of a target shape.
        _shapeSize = new SizeF(shape.Width, shape.Height);
        _shapePPT = shape;
        _imageSize = imageSize;

        // The direction is the second space-separated token, compared upper-cased, so "SHADE rt"
        // gives ShadeRight. A name with no second token or with an unknown word keeps the
        // initializer value Shape, because field initializers run before the constructor body.
        if (shape.Name.StartsWith("SHADE") || shape.Name.ToUpper().StartsWith("HEAD"))
        {
            var parts = shape.Name.Split(' ');
            if (parts.Length > 1)
            {
                switch (parts[1].ToUpper())
                {
                    case "LEFT":
                    case "L":
                    case "LT":
                        _type = ItemType.ShadeLeft;
                        break;
                    case "RIGHT":
                    case "R":
                    case "RT":
                        _type = ItemType.ShadeRight;
                        break;
                    case "TOP":
                    case "T":
                        _type = ItemType.ShadeTop;
                        break;
                    case "BOTTOM":
                    case "B":
                        _type = ItemType.ShadeBottom;
                        break;
                    case "CENTER":
                    case "UP":
                    case "C":
                        _type = ItemType.ShadeCenter;
                        break;
                }
            }
        }
        else if (shape.Type == Office.MsoShapeType.msoFreeform)
        {
            // Freeform shapes are classified by node geometry: a closed outline becomes a left or
            // right shade and an open path becomes a line.
            var nodes = shape.Nodes;
            _type = GetTypeForNodes(nodes);
            Marshal.ReleaseComObject(nodes);
        }
        else if (shape.Type == Office.MsoShapeType.msoGroup)
        {
            // For group shapes, we need to ungroup and process each shape.
            var name = shape.Name;
            // Ungrouping exposes the children for inspection. When several children are freeforms
            // or lines, the last one in enumeration order sets _type; children of other kinds
            // leave it unchanged.
            var range = shape.Ungroup();
            // Original grouped shape no longer needed.
            Marshal.ReleaseComObject(shape);

            foreach (PowerPoint.Shape s in range)
            {
                if (s.Type == Office.MsoShapeType.msoFreeform)
                {
                    var nodes = s.Nodes;
                    _type = GetTypeForNodes(nodes);
                    Marshal.ReleaseComObject(nodes);
                }
                else if (s.AutoShapeType == Office.MsoAutoShapeType.msoShapeMixed ||
                         s.Type == Office.MsoShapeType.msoLine)
                {
                    _type = ItemType.Line;
                }

                // Each enumerated child reference is released right after it is inspected; the
                // shapes themselves stay on the slide as members of range.
                Marshal.ReleaseComObject(s);
            }

            // Regrouping creates a new shape, so the saved name is put back on it; with a single
            // child, that child takes the group's name instead.
            if (range.Count > 1)
            {
                _shapePPT = range.Group();
                _shapePPT.Name = name;
            }
            else if (range.Count == 1)
            {
                _shapePPT = range[1];
                _shapePPT.Name = name;
            }

            // ShapeRange released once enumeration and any rebind are complete;
            // `_shapePPT` holds its own reference.
            Marshal.ReleaseComObject(range);
        }
        else if (shape.AutoShapeType == Office.MsoAutoShapeType.msoShapeMixed || shape.Type == Office.MsoShapeType.msoLine)
        {
            _type = ItemType.Line;
        }
    }

    private ItemType GetTypeForNodes(PowerPoint.ShapeNodes nodes)
    {
        var type = ItemType.Line;

        if (nodes.Count > 0)
        {
            var points = new List<PointF>();

            for (var i = 1; i <= nodes.Count; i++)
            {
                var node = nodes[i];

                // Node points come back as a 1-based two-dimensional array, so [1,1] and [1,2] are
                // the x and y of the node's first point.
                var nodePoints = (float[,])node.Points;

                Marshal.ReleaseComObject(node);

                points.Add(new PointF(nodePoints[1, 1], nodePoints[1, 2]));
            }

            // Equal first and last points mean the outline is closed. Any other path, including a
            // single node compared with itself, is handled as follows: one node makes first equal
            // last, and that counts as closed.
            if (points.First() == points.Last())
            {
                // Example: rounded X values 100, 100, 40, 100 form the groups 100 (count 3) and 40
                // (count 1). The most common X, 100, is greater than the least common, 40, so the
                // result is ShadeLeft. For equal counts the order of first appearance decides,
                // because OrderByDescending is stable.
                var xords = points.GroupBy(x => Math.Round(x.X)).OrderByDescending(x => x.Count());

                var zero = xords.First();
                var max = xords.Last();

                type = zero.Key > max.Key ? ItemType.ShadeLeft : ItemType.ShadeRight;
            }
            else
            {
                type = ItemType.Line;
            }
        }

        return type;
    }
    #endregion

    #region Variables

    /// <summary>
    /// Equals 255 + 255·256 + 255·65536, which is all three channels at 255 in the packing that
    /// TryGetRGB produces; PasteShape compares matched colours against it.
    /// </summary>
    private const int RGBWhite = 16777215;

    private readonly PowerPoint._Application _application;
    private readonly IPlayEditorLibrary _library;
    /// <summary>
    /// Defaults to Shape. The constructor changes it only for recognised SHADE/HEAD names,
    /// freeforms, groups that contain freeform or line children, and line shapes.
    /// </summary>
    private readonly ItemType _type = ItemType.Shape;
    private readonly string _shapeName;
    private readonly SizeF _shapeSize;
    /// <summary>
    /// Not readonly, because the constructor and GetPosition replace it with the regrouped shape
    /// after ungrouping a group.
    /// </summary>
    private PowerPoint.Shape _shapePPT;
    private readonly int _imageSize;
    /// <summary>
    /// Holds the thumbnail. Once it is set, even to a fallback, the Image getter returns it without
    /// exporting again; on failure both this field and _imageFailed are set together.
    /// </summary>
    private Image _image = null;
    private bool _imageFailed;

    // Hard ceiling on how long the Image getter may spend exporting a thumbnail before
    // giving up, so a hung PowerPoint export cannot freeze the UI thread indefinitely.
    private const int ImageExportTimeoutMs = 8000;

    /// <summary>
    /// Resolved once from ServiceRegistry when the item is created; only its flip flags are read
    /// here, to mirror the thumbnail.
    /// </summary>
    private readonly IPlayEditorSettings _settings = ServiceRegistry.Get<IPlayEditorSettings>();

    /// <summary>
    /// Top-left of the library shape at the time of the last Copy; GetCopyLocation returns it, and
    /// it stays (0,0) until a copy has happened.
    /// </summary>
    private PointF _copyLocation;

    #endregion

    #region IPlayEditorItem Variables & Functions

    public IPlayEditorLibrary Library => _library;

    #endregion

    #region Properties

    public string Name => _shapeName;

    Image IPlayEditorItem.Image
    {
        get
        {
            // Guard against any failure and cache the outcome — either the real preview
            // or a fallback — so a failing or hung export is attempted only once. The
            // export is marshalled to the UI thread via IOfficeApplicationService when
            // available and abandoned after ImageExportTimeoutMs.
            if (_image == null && !_imageFailed && _shapePPT != null)
            {
                // The export writes to a temporary PNG path, and the finally block deletes that
                // file whether export, loading or scaling succeeded.
                var imageFileName = FileHelper.GetRandomFilePathForExtension(".png");
                try
                {
                    var exported = false;
                    // When the office service is registered, the export runs through it with the
                    // timeout, and a false result is treated like a failed export. Without the
                    // service, the export runs directly on the calling thread with no time limit.
                    if (ServiceRegistry.TryGet<IOfficeApplicationService>(out var officeService))
                    {
                        exported = officeService.TryInvokeOnUiThread(
                            () => _shapePPT.Export(imageFileName, PowerPoint.PpShapeFormat.ppShapeFormatPNG, 0, 0, PowerPoint.PpExportMode.ppRelativeToSlide),
                            ImageExportTimeoutMs);
                    }
                    else
                    {
                        _shapePPT.Export(imageFileName, PowerPoint.PpShapeFormat.ppShapeFormatPNG, 0, 0, PowerPoint.PpExportMode.ppRelativeToSlide);
                        exported = true;
                    }

                    if (!exported)
                    {
                        _imageFailed = true;
                        _image = CreateFallbackImage();
                    }
                    else
                    {
                        // Disposing the loaded image at the end of the using block releases the
                        // lock that Image.FromFile holds on the file, so the delete in finally can
                        // succeed. The cached image is whatever CenterForImageList returned, and
                        // it is still used after img is disposed.
                        using (var img = Drawing.Image.FromFile(imageFileName))
                        {
                            _image = ImageHelper.CenterForImageList(img, _imageSize);
                            if (_settings.FlipHorizontal) _image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                            // Rotate180FlipX gives the same result as a vertical flip
                            // (RotateNoneFlipY). With both settings on, the two calls together
                            // turn the thumbnail by 180 degrees.
                            if (_settings.FlipVertical) _image.RotateFlip(RotateFlipType.Rotate180FlipX);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from export, loading or scaling is reported once through the
                    // message service and replaced by the fallback; the failure flag stops later
                    // reads from trying the export again.
                    _imageFailed = true;
                    _image = CreateFallbackImage();
                    ServiceRegistry.MessageService.HandleException($"The thumbnail for shape '{_shapeName}' could not be rendered.", ex);
                }
                finally
                {
                    try { if (System.IO.File.Exists(imageFileName)) System.IO.File.Delete(imageFileName); } catch { /* best effort */ }
                }
            }

            return _image;
        }
    }

    /// <summary>
    /// Draws the shape's name into a square of the thumbnail size. If that drawing throws, an empty
    /// bitmap of the same size is returned, so the caller still gets an image.
    /// </summary>
    private Image CreateFallbackImage()
    {
        try
        {
            return ImageHelper.CreateImageWithText(_shapeName, _imageSize, _imageSize);
        }
        catch
        {
            return new Bitmap(_imageSize, _imageSize);
        }
    }
    /// <summary>
    /// A new empty list on every access; this item reports no locked layers.
    /// </summary>
    IEnumerable<string> IPlayEditorItem.LockedLayers => new List<string>();

    #endregion

    #region NEW Stuff

    /// <summary>
    /// Returns the vector from the item's anchor point to its top-left corner, in slide points, so
    /// that adding it to a target point puts the anchor on that target. The anchor is the line
    /// start for lines and open freeforms, the start of the first freeform or line child for
    /// groups, and the centre in the remaining cases.
    /// </summary>
    private PointF GetPosition(bool horizontal, bool vertical, bool c)
    {
        PointF offset;

        if (_shapePPT.Type == Office.MsoShapeType.msoFreeform)
        {
            offset = GetFreeFormPoint(_shapePPT);
        }
        else if (_shapePPT.Type == Office.MsoShapeType.msoGroup)
        {
            var name = _shapePPT.Name;
            // Children are inspected by ungrouping, as in the constructor. The group is then
            // rebuilt and renamed, so _shapePPT again refers to a shape that exists on the slide.
            var range = _shapePPT.Ungroup();
            // Original grouped shape no longer needed.
            Marshal.ReleaseComObject(_shapePPT);

            var start = GetGroupStartPoint(range);

            if (range.Count > 1)
            {
                _shapePPT = range.Group();
                _shapePPT.Name = name;
            }
            else if (range.Count == 1)
            {
                _shapePPT = range[1];
                _shapePPT.Name = name;
            }

            // PointF.Empty is (0,0). A group with no freeform or line child, and a group whose
            // start really lies at (0,0), therefore both fall back to the group centre.
            offset = start == PointF.Empty ? GetCenterPoint(_shapePPT) : start;
        }
        else if (_shapePPT.AutoShapeType == Office.MsoAutoShapeType.msoShapeMixed || _shapePPT.Type == Office.MsoShapeType.msoLine)
        {
            offset = GetLineStartPoint(_shapePPT);
        }
        else
        {
            offset = GetCenterPoint(_shapePPT);
        }

        var x = offset.X;
        var y = offset.Y;

        // A horizontal flip mirrors the anchor across the shape. Example: Left 100, Width 50,
        // anchor X 110. Unflipped, the result X is 100 − 110 = −10. Flipped, x = 100 + 50 + (100 −
        // 110) = 140 and the result X is −40, which is the anchor's distance from the right edge.
        if (horizontal)
        {
            var offsetX = _shapePPT.Left - offset.X;
            x = _shapePPT.Left + _shapePPT.Width + offsetX;
        }

        // A vertical flip mirrors the anchor across the height in the same way, using Top and
        // Height.
        if (vertical)
        {
            var offsetY = _shapePPT.Top - offset.Y;
            y = _shapePPT.Top + _shapePPT.Height + offsetY;
        }

        return new PointF(_shapePPT.Left - x, _shapePPT.Top - y);
    }

    /// <summary>
    /// Centre in slide coordinates; for example Left 10, Width 40, Top 20, Height 60 gives (30,
    /// 50).
    /// </summary>
    private PointF GetCenterPoint(PowerPoint.Shape shape)
    {
        return new PointF(shape.Left + (shape.Width / 2), shape.Top + (shape.Height / 2));
    }

    /// <summary>
    /// Compares the first point of the first node with the first point of the last node. If they
    /// coincide, the path is closed and the centre is used; otherwise the path's first point is the
    /// anchor. A freeform with no nodes falls back to the line start of the item's own shape.
    /// </summary>
    private PointF GetFreeFormPoint(PowerPoint.Shape shape)
    {
        PointF result;
        var nodes = shape.Nodes;
        if (nodes.Count > 0)
        {
            var node1 = nodes[1];
            var node2 = nodes[nodes.Count];

            var points1 = (float[,])node1.Points;
            var points2 = (float[,])node2.Points;

            Marshal.ReleaseComObject(node1);
            Marshal.ReleaseComObject(node2);

            var p1 = new PointF(points1[1, 1], points1[1, 2]);
            var p2 = new PointF(points2[1, 1], points2[1, 2]);

            if (p1 == p2)
            {
                result = GetCenterPoint(shape);
            }
            else
            {
                result = p1;
            }
        }
        else
        {
            result = GetLineStartPoint(_shapePPT);
        }

        // `shape`'s own Nodes collection no longer needed once its first/last
        // node points are captured.
        Marshal.ReleaseComObject(nodes);

        return result;
    }

    /// <summary>
    /// Walks the children in order and takes the anchor from the first freeform or line child;
    /// children passed over are released. If no child qualifies, the result is PointF.Empty.
    /// </summary>
    private PointF GetGroupStartPoint(PowerPoint.ShapeRange range)
    {
        var pointF = PointF.Empty;

        for (var i = 1; i <= range.Count; i++)
        {
            var shape = range[i];

            if (shape.Type == Office.MsoShapeType.msoFreeform)
            {
                pointF = GetFreeFormPoint(shape);
                break;
            }

            if (shape.AutoShapeType == Office.MsoAutoShapeType.msoShapeMixed || shape.Type == Office.MsoShapeType.msoLine)
            {
                pointF = GetLineStartPoint(shape);
                break;
            }

            // This shape is neither a freeform nor a line — release it and move on.
            Marshal.ReleaseComObject(shape);
        }

        return pointF;
    }

    /// <summary>
    /// Picks a line's start from its bounding box and flip flags. Unflipped it is the top-left
    /// corner; a horizontal flip moves it to the right edge and a vertical flip to the bottom edge.
    /// Example: a vertical line (Width 0) at Left 10, Top 20, Height 30 with VerticalFlip on starts
    /// at (10, 50).
    /// </summary>
    private PointF GetLineStartPoint(PowerPoint.Shape shape)
    {
        PointF offset;

        if (shape.Width == 0)
        {
            var y = shape.VerticalFlip == Office.MsoTriState.msoTrue ? shape.Height : 0;
            offset = new PointF(shape.Left, shape.Top + y);
        }
        else if (shape.Height == 0)
        {
            var x = shape.HorizontalFlip == Office.MsoTriState.msoTrue ? shape.Width : 0;
            offset = new PointF(shape.Left + x, shape.Top);
        }
        else
        {
            var y = shape.VerticalFlip == Office.MsoTriState.msoTrue ? shape.Height : 0;
            var x = shape.HorizontalFlip == Office.MsoTriState.msoTrue ? shape.Width : 0;
            offset = new PointF(shape.Left + x, shape.Top + y);
        }

        return offset;
    }
    #endregion

    #region IPlayEditorItem Functions

    string IPlayEditorItem.Name => _shapeName;

    private bool CanCopy => _shapePPT != null;

    /// <summary>
    /// Records where the library shape sits, then puts it on the clipboard through the CopyRetry
    /// extension. Returns false without touching the clipboard when there is no shape.
    /// </summary>
    private bool Copy()
    {
        var canCopy = _shapePPT != null;

        if (canCopy)
        {
            _copyLocation = new PointF(_shapePPT.Left, _shapePPT.Top);

            _shapePPT.CopyRetry();
        }

        return canCopy;
    }

    PointF IPlayEditorItem.GetCopyLocation() => _copyLocation;

    /// <summary>
    /// Releases the COM shape and disposes the cached thumbnail. The fields keep their values
    /// afterwards, so later calls would reach the released shape and the disposed image; Release
    /// therefore has to be the last call.
    /// </summary>
    void IPlayEditorItem.Release()
    {
        if (_shapePPT != null)
            Marshal.ReleaseComObject(_shapePPT);

        if (_image != null)
            _image.Dispose();
    }

    /// <summary>
    /// Flipping the same axis twice restores the shape, and Add relies on this when it calls Flip
    /// on both sides of Copy.
    /// </summary>
    private void Flip(bool horizontal, bool vertical)
    {
        if (horizontal)
            _shapePPT.Flip(Office.MsoFlipCmd.msoFlipHorizontal);

        if (vertical)
            _shapePPT.Flip(Office.MsoFlipCmd.msoFlipVertical);
    }

    /// <summary>
    /// Does anything only when there is a shape to copy and an active slide. Every paste below
    /// reads the clipboard, so the copy made here must not be overwritten before the pastes finish.
    /// </summary>
    void IPlayEditorItem.Add(ItemStyling styling)
    {
        if (CanCopy)
        {
            var slide = _application.GetActiveSlide(true);

            if (slide != null)
            {
                var window = _application.ActiveWindow;
                var selection = window.Selection;

                var presentation = _application.ActivePresentation;
                var pageSetup = presentation.PageSetup;

                // The slide centre is the drop point when nothing suitable is selected; a 960 ×
                // 540 slide, for example, gives (480, 270).
                var center = new PointF(pageSetup.SlideWidth / 2f, pageSetup.SlideHeight / 2f);

                var groupForward = Library.ZOrder;

                // The presentation/page-setup handles are only needed to read the slide
                // geometry — release them now.
                Marshal.ReleaseComObject(pageSetup);
                Marshal.ReleaseComObject(presentation);

                // The anchor offset is measured on the unflipped library shape, and GetPosition
                // mirrors it arithmetically for the requested flips. It therefore has to run
                // before Flip changes the shape.
                var offset = GetPosition(styling.FlipHorizontal, styling.FlipVertical, true);
                var moveTo = new PointF(center.X + offset.X, center.Y + offset.Y);

                // The shape is flipped only for the copy and then flipped back, so the clipboard
                // holds the flipped version while the library slide keeps the original.
                Flip(styling.FlipHorizontal, styling.FlipVertical);
                Copy();
                Flip(styling.FlipHorizontal, styling.FlipVertical);

                // New undo entries are started before and after the pastes, which keeps the whole
                // insertion apart from earlier and later edits in the undo history.
                _application.StartNewUndoEntry();

                // A text selection is accepted as well, because its ShapeRange gives the shapes
                // that contain the text. Each selected shape becomes one paste target.
                if (selection.Type == PowerPoint.PpSelectionType.ppSelectionShapes ||
                    selection.Type == PowerPoint.PpSelectionType.ppSelectionText)
                {
                    var range = selection.ShapeRange;

                    if (range.Count > 0)
                    {
                        // For line items, the z-order passed to PasteShape becomes 0 (no change)
                        // unless SendLineToBack is set or the library ZOrder is 1. In that case
                        // the line branch further down places the line relative to its target
                        // instead.
                        groupForward = _type == ItemType.Line && styling.SendLineToBack == false && Library.ZOrder != 1 ? 0 : Library.ZOrder;

                        for (var i = 1; i <= range.Count; i++)
                        {
                            var shapeDesc = range[i];

                            // Replacing first deletes the target's recorded route shapes. Shade
                            // items skip this step, because they are grouped with the target
                            // rather than replacing its route.
                            if (styling.ReplaceShape && !IsShade(_type))
                                RemoveExistingRoute(slide, shapeDesc);

                            // For shade items, an old shade or head inside a two-child target
                            // group is removed, so the new shade does not stack on top of it. For
                            // other item types, the target comes back unchanged.
                            shapeDesc = RemoveShade(shapeDesc, _type);

                            PowerPoint.ShapeRange shape;

                            switch (_type)
                            {
                                // Shades are pasted without styling or a z-order change, aligned
                                // to one edge of the target and centred along that edge. Example
                                // for ShadeLeft: target Top 100, Height 80 and a shade Height of
                                // 20 give a top of 100 + (80 − 20) / 2 = 130 at the target's left
                                // edge.
                                case ItemType.ShadeLeft:
                                    shape = PasteShape(null, shapeDesc, new PointF(shapeDesc.Left, shapeDesc.Top + ((shapeDesc.Height - _shapeSize.Height) / 2)));
                                    break;
                                case ItemType.ShadeRight:
                                    shape = PasteShape(
                                        null,
                                        shapeDesc,
                                        new PointF(shapeDesc.Left + shapeDesc.Width - _shapeSize.Width, shapeDesc.Top + ((shapeDesc.Height - _shapeSize.Height) / 2)));
                                    break;
                                case ItemType.ShadeTop:
                                    shape = PasteShape(null, shapeDesc, new PointF(shapeDesc.Left + ((shapeDesc.Width - _shapeSize.Width) / 2), shapeDesc.Top));
                                    break;
                                case ItemType.ShadeBottom:
                                    shape = PasteShape(
                                        null,
                                        shapeDesc,
                                        new PointF(shapeDesc.Left + ((shapeDesc.Width - _shapeSize.Width) / 2), shapeDesc.Top + shapeDesc.Height - _shapeSize.Height));
                                    break;
                                // Centre shades, and every non-shade type in the default branch,
                                // put their anchor on the target's centre using the offset
                                // measured before the flip.
                                case ItemType.ShadeCenter:
                                    var center1 = shapeDesc.GetShapeCenter();
                                    var offset1 = new PointF(center1.X + offset.X, center1.Y + offset.Y);
                                    shape = PasteShape(null, shapeDesc, offset1);
                                    break;
                                default:
                                    // Handle Line and Shape cases
                                    var center2 = shapeDesc.GetShapeCenter();
                                    var offset2 = new PointF(center2.X + offset.X, center2.Y + offset.Y);
                                    // Only this path passes the styling, so colour, weight, dash
                                    // and arrowheads reach lines and shapes but never shades.
                                    shape = PasteShape(styling, shapeDesc, offset2, groupForward, _type == ItemType.Line);
                                    break;
                            }

                            // Handle z-order and grouping based on type
                            switch (_type)
                            {
                                case ItemType.Line:
                                    // Special z-order handling for lines
                                    if (styling.SendLineToBack)
                                    {
                                        shape.ZOrder(Office.MsoZOrderCmd.msoSendToBack);
                                    }
                                    else if (Library.ZOrder == 1)
                                    {
                                        shape.ZOrder(Office.MsoZOrderCmd.msoBringToFront);
                                    }
                                    else
                                    {
                                        // Each pasted line is stepped backward until it sits below
                                        // the target. The ZOrderPosition check ends the loop once
                                        // the position reaches zero or below.
                                        foreach (PowerPoint.Shape pastedShape in shape)
                                        {
                                            while (pastedShape.ZOrderPosition >= shapeDesc.ZOrderPosition)
                                            {
                                                pastedShape.ZOrder(Office.MsoZOrderCmd.msoSendBackward);
                                                if (pastedShape.ZOrderPosition <= 0) break;
                                            }
                                        }
                                    }
                                    // Group line with target if requested
                                    if (styling.GroupLine)
                                    {
                                        // Grouping a line with its target is optional, and the
                                        // returned group reference is only released, not kept.
                                        PowerPoint.Shape groupedShape = slide.GroupShapes(shape, shapeDesc);
                                        if (groupedShape != null)
                                            Marshal.ReleaseComObject(groupedShape);
                                    }
                                    break;

                                case ItemType.ShadeLeft:
                                case ItemType.ShadeRight:
                                case ItemType.ShadeTop:
                                case ItemType.ShadeBottom:
                                case ItemType.ShadeCenter:
                                    // Handle shade routes
                                    var routeShapes = ShapeHelper.GetRouteShapes(shapeDesc);
                                    // Route names are read from the target before grouping and
                                    // written onto the new group, because grouping yields a
                                    // different shape that would not carry them.
                                    var groupedShade = slide.GroupShapes(shape, shapeDesc);

                                    if (groupedShade != null)
                                    {
                                        ShapeHelper.SetRouteShape(groupedShade, routeShapes);
                                        Marshal.ReleaseComObject(groupedShade);
                                    }
                                    break;

                                case ItemType.Shape:
                                    // Only group shape with target if explicitly requested
                                    if (styling.GroupShape)
                                    {
                                        // Plain shapes are grouped with the target only when
                                        // GroupShape is set; otherwise the pasted shape stays
                                        // separate on the slide.
                                        var grouped = slide.GroupShapes(shape, shapeDesc);

                                        if (grouped != null)
                                        {
                                            Marshal.ReleaseComObject(grouped);
                                        }
                                    }
                                    break;
                            }

                            // Both the pasted range and this iteration's target reference are
                            // released before the next target is handled.
                            Marshal.ReleaseComObject(shape);
                            Marshal.ReleaseComObject(shapeDesc);
                        }
                    }
                    else
                    {
                        // A shape or text selection with an empty ShapeRange is treated like no
                        // selection: one styled paste at the slide centre.
                        var shape = PasteShape(styling, null, moveTo, groupForward);
                        Marshal.ReleaseComObject(shape);
                    }

                    Marshal.ReleaseComObject(range);
                }
                else
                {
                    // With no shape or text selection, one paste is made at the slide centre with
                    // the styling and the library z-order.
                    var shape = PasteShape(styling, null, moveTo, groupForward);
                    Marshal.ReleaseComObject(shape);
                }

                _application.StartNewUndoEntry();

                // Restore focus to the window and the slide.
                window.Activate();
                // Focus goes back to the document window, the application and the slide before the
                // COM handles for selection, slide and window are released.
                _application.Activate();
                _application.RefocusSlide();

                Marshal.ReleaseComObject(selection);
                Marshal.ReleaseComObject(slide);
                Marshal.ReleaseComObject(window);
            }
        }
    }

    /// <summary>
    /// True only for the five shade types; Line and Shape return false.
    /// </summary>
    private bool IsShade(ItemType type)
    {
        switch (type)
        {
            case ItemType.ShadeBottom:
            case ItemType.ShadeLeft:
            case ItemType.ShadeRight:
            case ItemType.ShadeTop:
            case ItemType.ShadeCenter:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Plain paste used by SetAsDefaultShape. It uses the default paste format, moves the top-left
    /// to moveTo and applies no styling; the caller owns the returned range and releases it.
    /// </summary>
    private PowerPoint.ShapeRange PasteShape(PointF moveTo)
    {
        PowerPoint.Slide slide = null;
        PowerPoint.Shapes shapes = null;
        try
        {
            slide = _application.GetActiveSlide(true);

            shapes = slide.Shapes;

            var shape = shapes.PasteSpecialRetry(PowerPoint.PpPasteDataType.ppPasteDefault);

            shape.Left = moveTo.X;
            shape.Top = moveTo.Y;

            return shape;
        }
        finally
        {
            Marshal.ReleaseComObject(shapes);
            Marshal.ReleaseComObject(slide);
        }
    }

    /// <summary>
    /// Pastes the clipboard as a shape with its top-left at moveTo, restyles it when styling is
    /// given, may ungroup it, and then applies zOrder: −1 sends it to the back, 1 brings it to the
    /// front, and any other value leaves it where it was pasted. matchShape supplies route names
    /// and the colour to match, and it is null when there is no target.
    /// </summary>
    private PowerPoint.ShapeRange PasteShape(ItemStyling styling, PowerPoint.Shape matchShape, PointF moveTo, int zOrder = 0, bool isLine = false)
    {
        var slide = _application.GetActiveSlide(true);
        var shapes = slide.Shapes;
        var shape = shapes.PasteSpecialRetry(PowerPoint.PpPasteDataType.ppPasteShape);

        shape.Left = moveTo.X;
        shape.Top = moveTo.Y;

        // Get styling values from ItemStyling
        int? newLineColor = null;
        // Each of these stays null unless the styling produces a value, and a null value leaves
        // that property as pasted.
        float? newLineThickness = null;
        Office.MsoLineDashStyle? newLineDashType = null;

        Office.MsoArrowheadStyle? newLineEnd = null;
        Office.MsoArrowheadLength? newLineEndSizeLength = null;
        Office.MsoArrowheadWidth? newLineEndSizeWidth = null;

        if (styling != null)
        {
            // Set the shape style
            if (styling.ReplaceShape)
            {
                // Replacing hands the target's route over to the pasted shape. When SetRouteShape
                // returns names, the range is rebuilt from those names so the styling below
                // reaches those shapes.
                var routeShapes = ShapeHelper.SetRouteShape(matchShape, shape, styling.UngroupOnAdd);
                if (routeShapes != null && routeShapes.Length > 0)
                {
                    Marshal.ReleaseComObject(shape);
                    shape = shapes.Range(routeShapes);
                }
            }

            // "Match" takes a colour from the target in this order: the font colour for text boxes
            // and WordArt, and the outline colour for freeforms. Any other target uses the fill
            // colour unless it is white, then the outline colour unless that is white too, then
            // the text colour if the shape has text, and finally the fill colour.
            if (styling.LineColor == "Match" && matchShape != null)
            {
                // Match the color of the shape being replaced
                PowerPoint.ColorFormat matchColor = null;

                if (matchShape.Type == Office.MsoShapeType.msoTextBox || matchShape.Type == Office.MsoShapeType.msoTextEffect)
                {
                    var frame = matchShape.TextFrame;
                    var range = frame.TextRange;
                    var font = range.Font;
                    matchColor = font.Color;
                    Marshal.ReleaseComObject(font);
                    Marshal.ReleaseComObject(range);
                    Marshal.ReleaseComObject(frame);
                }
                else if (matchShape.Type == Office.MsoShapeType.msoFreeform)
                {
                    var line = matchShape.Line;
                    matchColor = line.ForeColor;
                    Marshal.ReleaseComObject(line);
                }
                else
                {
                    var fill = matchShape.Fill;
                    var fillColor = fill.ForeColor;
                    // Example: a white box with a blue outline yields the blue outline colour; if
                    // the outline is white too, the text colour is used when there is one.
                    if (fillColor.RGB == RGBWhite)
                    {
                        var line = matchShape.Line;
                        var lineColor = line.ForeColor;
                        if (lineColor.RGB == RGBWhite)
                        {
                            Marshal.ReleaseComObject(lineColor);
                            PowerPoint.ColorFormat textColor = null;
                            if (matchShape.HasTextFrame == Office.MsoTriState.msoTrue)
                            {
                                var frame = matchShape.TextFrame;
                                if (frame.HasText == Office.MsoTriState.msoTrue)
                                {
                                    var range = frame.TextRange;
                                    var font = range.Font;
                                    textColor = font.Color;
                                    Marshal.ReleaseComObject(font);
                                    Marshal.ReleaseComObject(range);
                                }

                                Marshal.ReleaseComObject(frame);
                            }

                            matchColor = textColor ?? fill.ForeColor;
                        }
                        else
                        {
                            matchColor = lineColor;
                        }

                        Marshal.ReleaseComObject(line);
                    }
                    else
                    {
                        matchColor = fill.ForeColor;
                    }

                    Marshal.ReleaseComObject(fillColor);
                    Marshal.ReleaseComObject(fill);
                }

                if (matchColor != null)
                {
                    // The RGB value is read inside try, so the ColorFormat is released even if
                    // reading it throws.
                    try
                    {
                        newLineColor = matchColor.RGB;
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(matchColor);
                    }
                }
            }
            else if (styling.LineColor != "Default")
            {
                // Any value other than "Default" and "Match" is parsed by TryGetRGB; a string
                // without exactly four comma-separated parts leaves the colour unchanged.
                if (TryGetRGB(styling.LineColor, out var rgb))
                {
                    newLineColor = rgb;
                }
            }

            // Convert line thickness
            if (TryGetLineThickness(styling.LineThickness, out var thickness))
            {
                newLineThickness = thickness;
            }

            // Convert dash type
            if (TryGetDashType(styling.LineDashType, out var dashType))
            {
                newLineDashType = dashType;
            }

            // Thickness that cannot be parsed and unknown dash names above simply leave those
            // properties unset. Arrowhead settings are gathered only for line items, so shapes
            // keep their own arrowheads.
            if (isLine)
            {
                // Convert line end type
                if (TryGetEndType(styling.LineEnd, out var lineEnd))
                {
                    newLineEnd = lineEnd;
                }

                // convert line end type size
                if (TryGetEndTypeSize(styling.LineEndSize, out var lineEndLenth, out var lineEndWidth))
                {
                    newLineEndSizeLength = lineEndLenth;
                    newLineEndSizeWidth = lineEndWidth;
                }
            }
        }

        // Apply the new styles to each leaf shape. Group walks can reach the same leaf
        // more than once, so leaves are de-duplicated by shape id.
        if (shape != null)
        {
            // Groups are flattened to their leaf shapes, so each drawn part receives the styling
            // directly.
            foreach (var s in GetLeafShapes(shape))
            {
                try
                {
                    // Apply colors only to visible parts (Line or Fill)
                    var line = s.Line;
                    // Only a visible outline is restyled, so shapes without an outline do not gain
                    // one. The same colour is also written to both colours of a visible fill
                    // below.
                    if (line != null && line.Visible == Office.MsoTriState.msoTrue)
                    {
                        if (newLineColor.HasValue)
                        {
                            var c = line.ForeColor;
                            c.RGB = newLineColor.Value;
                            Marshal.ReleaseComObject(c);
                        }
                        if (newLineThickness.HasValue)
                        {
                            line.Weight = newLineThickness.Value;
                        }
                        if (newLineDashType.HasValue)
                        {
                            line.DashStyle = newLineDashType.Value;
                        }

                        if (isLine)
                        {
                            // Arrowhead length and width are applied only as a pair, because
                            // TryGetEndTypeSize produces them together.
                            if (newLineEnd != null) line.EndArrowheadStyle = newLineEnd.Value;

                            if (newLineEndSizeLength != null && newLineEndSizeWidth != null)
                            {
                                line.EndArrowheadLength = newLineEndSizeLength.Value;
                                line.EndArrowheadWidth = newLineEndSizeWidth.Value;
                            }
                        }

                        Marshal.ReleaseComObject(line);
                    }

                    var fill = s.Fill;
                    if (fill != null && fill.Visible == Office.MsoTriState.msoTrue)
                    {
                        if (newLineColor.HasValue)
                        {
                            var c = fill.BackColor;
                            c.RGB = newLineColor.Value;
                            var f = fill.ForeColor;
                            f.RGB = newLineColor.Value;
                            Marshal.ReleaseComObject(c);
                            Marshal.ReleaseComObject(f);
                        }

                        Marshal.ReleaseComObject(fill);
                    }
                }
                catch
                {
                    // Skip if we can't modify the color (e.g., image with no fill/line)
                    // Continue with the next shape
                }
                finally
                {
                    // Each leaf is released here whether its styling succeeded or not;
                    // GetLeafShapes hands ownership of these references to this loop. A leaf that
                    // throws keeps whatever was applied to it before the failure.
                    Marshal.ReleaseComObject(s);
                }
            }
        }

        Marshal.ReleaseComObject(shapes);
        Marshal.ReleaseComObject(slide);

        // Ungroup the shape if styling.UngroupOnAdd is set and shape is a group
        if (styling != null && styling.UngroupOnAdd && (shape.Type == Office.MsoShapeType.msoGroup ||
                                                        (shape.Count > 1 && shape.Type == Office.MsoShapeType.msoShapeTypeMixed)))
        {
            // Ungrouping applies to a single group, or to a multi-shape range whose types are
            // mixed. The range of children replaces shape, so the z-order step below acts on the
            // children.
            shape = shape.Ungroup();
        }

        // Apply z-order
        switch (zOrder)
        {
            case -1:
                shape.ZOrder(Office.MsoZOrderCmd.msoSendToBack);
                break;
            case 1:
                shape.ZOrder(Office.MsoZOrderCmd.msoBringToFront);
                break;
        }

        return shape;
    }

    /// <summary>
    /// Flattens a range into its non-group shapes keyed by shape Id, so a shape reached twice is
    /// styled once. A top-level entry that throws while being read is skipped, and the caller must
    /// release every returned shape.
    /// </summary>
    private static List<PowerPoint.Shape> GetLeafShapes(PowerPoint.ShapeRange range)
    {
        var leaves = new Dictionary<int, PowerPoint.Shape>();
        for (var i = 1; i <= range.Count; i++)
        {
            try
            {
                AddLeafShapes(range[i], leaves);
            }
            catch
            {
                // Skip shapes that cannot be read
            }
        }

        return leaves.Values.ToList();
    }

    /// <summary>
    /// Recurses into GroupItems for groups and keeps a non-group shape when its Id is new. Every
    /// reference not stored in the dictionary is released in finally, including groups, their child
    /// collections and duplicates.
    /// </summary>
    private static void AddLeafShapes(PowerPoint.Shape shape, Dictionary<int, PowerPoint.Shape> leaves)
    {
        var keptShape = false;
        PowerPoint.GroupShapes children = null;

        try
        {
            if (shape.Type == Office.MsoShapeType.msoGroup)
            {
                children = shape.GroupItems;
                for (var i = 1; i <= children.Count; i++)
                {
                    AddLeafShapes(children[i], leaves);
                }
            }
            else if (!leaves.ContainsKey(shape.Id))
            {
                leaves.Add(shape.Id, shape);
                keptShape = true;
            }
        }
        finally
        {
            if (children != null)
                Marshal.ReleaseComObject(children);

            if (!keptShape)
                Marshal.ReleaseComObject(shape);
        }
    }

    /// <summary>
    /// Uses float.TryParse with the current culture, so "2.5" gives 2.5 only where '.' is the
    /// decimal separator. Null, empty or text values return false.
    /// </summary>
    private bool TryGetLineThickness(string lineThickness, out float weight)
    {
        return float.TryParse(lineThickness, out weight);
    }

    /// <summary>
    /// Maps four known names. Anything else, including null, returns false and leaves style at
    /// Solid, which the caller ignores.
    /// </summary>
    private bool TryGetDashType(string lineDashType, out Office.MsoLineDashStyle style)
    {
        var success = true;
        style = Office.MsoLineDashStyle.msoLineSolid;
        switch (lineDashType)
        {
            case "Solid":
                style = Office.MsoLineDashStyle.msoLineSolid;
                break;
            case "SquareDot":
                style = Office.MsoLineDashStyle.msoLineSquareDot;
                break;
            case "RoundDot":
                style = Office.MsoLineDashStyle.msoLineRoundDot;
                break;
            case "Dash":
                style = Office.MsoLineDashStyle.msoLineDash;
                break;
            default:
                success = false;
                break;
        }

        return success;
    }

    /// <summary>
    /// The nine sizes form a 3 × 3 grid. Length cycles through short, medium and long within each
    /// group of three, and width steps from narrow to medium to wide per group. For example,
    /// "Size5" is medium length and medium width, and "Size7" is short and wide.
    /// </summary>
    private bool TryGetEndTypeSize(string lineEndSize, out Office.MsoArrowheadLength endLength, out Office.MsoArrowheadWidth endWidth)
    {
        var success = true;
        endLength = Office.MsoArrowheadLength.msoArrowheadShort;
        endWidth = Office.MsoArrowheadWidth.msoArrowheadNarrow;

        switch (lineEndSize)
        {
            case "Size1":
                endLength = Office.MsoArrowheadLength.msoArrowheadShort;
                endWidth = Office.MsoArrowheadWidth.msoArrowheadNarrow;
                break;
            case "Size2":
                endLength = Office.MsoArrowheadLength.msoArrowheadLengthMedium;
                endWidth = Office.MsoArrowheadWidth.msoArrowheadNarrow;
                break;
            case "Size3":
                endLength = Office.MsoArrowheadLength.msoArrowheadLong;
                endWidth = Office.MsoArrowheadWidth.msoArrowheadNarrow;
                break;
            case "Size4":
                endLength = Office.MsoArrowheadLength.msoArrowheadShort;
                endWidth = Office.MsoArrowheadWidth.msoArrowheadWidthMedium;
                break;
            case "Size5":
                endLength = Office.MsoArrowheadLength.msoArrowheadLengthMedium;
                endWidth = Office.MsoArrowheadWidth.msoArrowheadWidthMedium;
                break;
            case "Size6":
                endLength = Office.MsoArrowheadLength.msoArrowheadLong;
                endWidth = Office.MsoArrowheadWidth.msoArrowheadWidthMedium;
                break;
            case "Size7":
                endLength = Office.MsoArrowheadLength.msoArrowheadShort;
                endWidth = Office.MsoArrowheadWidth.msoArrowheadWide;
                break;
            case "Size8":
                endLength = Office.MsoArrowheadLength.msoArrowheadLengthMedium;
                endWidth = Office.MsoArrowheadWidth.msoArrowheadWide;
                break;
            case "Size9":
                endLength = Office.MsoArrowheadLength.msoArrowheadLong;
                endWidth = Office.MsoArrowheadWidth.msoArrowheadWide;
                break;
            default:
                success = false;
                break;
        }

        return success;
    }

    /// <summary>
    /// "Arrow" maps to the triangle arrowhead. Unknown names return false, so the pasted line's
    /// arrowhead is left unchanged.
    /// </summary>
    private bool TryGetEndType(string lineEnd, out Office.MsoArrowheadStyle style)
    {
        var success = true;
        style = Office.MsoArrowheadStyle.msoArrowheadNone;

        switch (lineEnd)
        {
            case "None":
                style = Office.MsoArrowheadStyle.msoArrowheadNone;
                break;
            case "Arrow":
                style = Office.MsoArrowheadStyle.msoArrowheadTriangle;
                break;
            case "OpenArrow":
                style = Office.MsoArrowheadStyle.msoArrowheadOpen;
                break;
            case "StealthArrow":
                style = Office.MsoArrowheadStyle.msoArrowheadStealth;
                break;
            case "Diamond":
                style = Office.MsoArrowheadStyle.msoArrowheadDiamond;
                break;
            case "Oval":
                style = Office.MsoArrowheadStyle.msoArrowheadOval;
                break;
            default:
                success = false;
                break;
        }

        return success;
    }


    /// <summary>
    /// Expects four comma-separated parts, ignores the first, and packs the other three as red,
    /// green and blue with red in the lowest byte. Example: "255,10,20,30" gives 30·65536 + 20·256
    /// + 10 = 1971210. A non-numeric part makes int.Parse throw out of this method.
    /// </summary>
    private static bool TryGetRGB(string color, out int rgb)
    {
        var success = false;
        rgb = 0;

        var parts = color.Split(',');
        if (parts.Length == 4)
        {
            int r = int.Parse(parts[1]);
            int g = int.Parse(parts[2]);
            int b = int.Parse(parts[3]);
            rgb = b * 256 * 256 + g * 256 + r;
            success = true;
        }

        return success;
    }

    /// <summary>
    /// Deletes from the slide every route shape recorded on the given shape, so a
    /// replaced play does not leave its prior route art behind. Names that are no
    /// longer on the slide are skipped.
    /// </summary>
    private void RemoveExistingRoute(PowerPoint.Slide slide, PowerPoint.Shape shape)
    {
        var shapeNames = ShapeHelper.GetRouteShapes(shape);

        PowerPoint.Shape s = default;
        foreach (var shapeName in shapeNames)
        {
            // Null or empty names are skipped before the slide is searched.
            if (!string.IsNullOrEmpty(shapeName))
            {
                if (slide.TryGetShapeByName(shapeName, out s))
                {
                    s.Delete();
                    Marshal.ReleaseComObject(s);
                }
            }
        }
    }

    private PowerPoint.Shape RemoveShade(PowerPoint.Shape shape, ItemType type)
    {
        var result = shape;

        // Route names are read before any ungrouping, because the group shape that carries them is
        // gone once it is ungrouped. They are written back onto whatever shape this method
        // returns.
        var routeShapeNames = ShapeHelper.GetRouteShapes(shape);

        if (shape.Type == Office.MsoShapeType.msoGroup &&
            (type == ItemType.ShadeBottom || type == ItemType.ShadeLeft || type == ItemType.ShadeRight || type == ItemType.ShadeTop || type == ItemType.ShadeCenter))
        {
            var range = shape.Ungroup();

            // Only a two-child group is split this way; with any other child count the original
            // group is rebuilt with Regroup and returned.
            if (range.Count == 2)
            {
                var shape1 = range[1];
                var shape2 = range[2];

                // The first child is checked first, so when both children match, only the first is
                // deleted. The "SHADE" test is case-sensitive, while the "HEAD" test is not.
                if (shape1.Name.StartsWith("SHADE") || shape1.Name.ToUpper().StartsWith("HEAD"))
                {
                    shape1.Delete();

                    result = shape2;
                    Marshal.ReleaseComObject(shape1);
                    Marshal.ReleaseComObject(shape);
                }
                else if (shape2.Name.StartsWith("SHADE") || shape2.Name.ToUpper().StartsWith("HEAD"))
                {
                    shape2.Delete();
                    result = shape1;
                    Marshal.ReleaseComObject(shape2);
                    Marshal.ReleaseComObject(shape);
                }
                else
                {
                    // Neither child is a shade/head — the original group is rebuilt with Regroup,
                    // and the two shapes produced by Ungroup are released.
                    Marshal.ReleaseComObject(shape1);
                    Marshal.ReleaseComObject(shape2);
                    result = range.Regroup();
                    Marshal.ReleaseComObject(shape);
                }

                Marshal.ReleaseComObject(range);
            }
            else if (range.Count > 1)
            {
                result = range.Regroup();
                Marshal.ReleaseComObject(shape);
                Marshal.ReleaseComObject(range);
            }
        }

        // For non-group targets and for non-shade item types, result is still the original shape,
        // and its own route names are written back onto it.
        ShapeHelper.SetRouteShape(result, routeShapeNames);

        return result;
    }

    /// <summary>
    /// Pastes a temporary copy at (0,0), makes it PowerPoint's default shape style when the pasted
    /// range is an autoshape, line, text box or freeform, and then deletes the copy. Returns true
    /// only when the defaults were applied. Copy replaces the clipboard contents.
    /// </summary>
    bool IPlayEditorItem.SetAsDefaultShape()
    {
        PowerPoint.ShapeRange shape = null;

        var updated = false;

        try
        {
            Copy();

            shape = PasteShape(new PointF(0, 0));

            if (shape != null)
            {
                // A grouped or mixed-type paste reports a different Type, so it is deleted without
                // changing the defaults.
                if (shape.Count > 0 && (shape.Type == Office.MsoShapeType.msoAutoShape || shape.Type == Office.MsoShapeType.msoLine || shape.Type == Office.MsoShapeType.msoTextBox || shape.Type == Office.MsoShapeType.msoFreeform))
                {
                    shape.SetShapesDefaultProperties();
                    updated = true;
                }

                shape.Delete();
            }

            return updated;
        }
        finally
        {
            if (shape != null)
                Marshal.ReleaseComObject(shape);
        }
    }

    #endregion
}
