using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Office.Interop.Visio;
using Page = Microsoft.Office.Interop.Visio.Page;
using Path = System.IO.Path;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;

namespace MileNor.Core.Extensions
{
    /// <summary>
    /// Extension methods for <see cref="Page"/>.
    /// </summary>
    public static class VisioPageExtensions
    {
        private const short SELECT_SHAPE = 2;
        /// <summary>
        /// Section index passed first to the PageSheet[section, row, cell] indexer in
        /// ApplyPageSetup, GetMeasurementUnits and both page-size setters; together with the ROW_
        /// and CELL_ constants it addresses page-setup cells by number rather than by name.
        /// </summary>
        private const short OBJ_SECTION = 1;

        // Page-setup cells in the PageSheet shape.
        private const short ROW_PRINT_PROPS = 25;
        /// <summary>
        /// Used with ROW_PRINT_PROPS only in ApplyPageSetup, which copies this cell's formula from
        /// one page sheet to another.
        /// </summary>
        private const short CELL_PRINT_PAGE_ORIENTATION = 16;
        /// <summary>
        /// ROW_PAGE together with the width and height cell indices is the address that
        /// ApplyPageSetup copies and that SetPageSizeInInches and SetPageSizeInInchesFast write;
        /// GetSize reads the same values by cell name instead.
        /// </summary>
        private const short ROW_PAGE = 10;
        private const short CELL_PAGE_HEIGHT = 1;
        private const short CELL_PAGE_WIDTH = 0;
        private const short PAGE_SCALE = 4;
        /// <summary>
        /// Cell indices for the Layer indexer. Throughout this class a ResultIU of 1 means on and 0
        /// means off for the visible, lock and print cells, and GetLayerNames(true) counts a layer
        /// as locked only when its lock cell reads exactly 1.
        /// </summary>
        private const short CELL_LAYER_VISIBLE = 4;
        private const short CELL_LAYER_LOCK = 7;
        private const short CELL_LAYER_PRINT = 5;
        /// <summary>
        /// These two cells are copied between pages by ApplyPageSetup and set to the fixed values 3
        /// and 2 by both page-size setters.
        /// </summary>
        private const short CELL_PAGE_DRAW_SIZE_TYPE = 6;
        private const short CELL_PAGE_DRAW_RESIZE_TYPE = 38;
        private const string DefaultPageName = "Diagram"; // Fallback name used when a requested page name would be rejected by Visio (empty, "Page", or "Page-N")
        private const int VisioReservedNameHResult = unchecked((int)0x86DB08FD); // Visio rejects the name as reserved
        /// <summary>
        /// RemoveShapesNotOnPage compares this value with the row type of the first vertex row in a
        /// shape's first geometry component, and deletes the shape when they match.
        /// </summary>
        private const short infiniteLine = 141;

        /// <summary>
        /// Case-insensitive set that ExportRetry and ExportAsSelectionRetry check before they
        /// switch the raster export resolution to rasterDpi; any other extension, such as .svg or
        /// .emf, leaves the raster settings untouched. Path.GetExtension returns the leading dot,
        /// so the entries carry it too.
        /// </summary>
        private static readonly HashSet<string> RasterExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".bmp", ".dib", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff"
        };

        /// <summary>
        /// Cells captured before the picture of a bitmap shape is replaced in
        /// ConvertSingleBitmapShapeToEmf and written back afterwards, so the shape keeps its size
        /// and pin position.
        /// </summary>
        private static readonly string[] FrameCellNames = { "Width", "Height", "PinX", "PinY", "LocPinX", "LocPinY" };
        /// <summary>
        /// Image crop cells. IsImageCropped counts an image as cropped when either offset is
        /// non-zero or ImgWidth/ImgHeight differ from Width/Height by more than 0.001, and
        /// ResetImageCrop writes them back to the frame size with zero offsets.
        /// </summary>
        private static readonly string[] CropCellNames = { "ImgWidth", "ImgHeight", "ImgOffsetX", "ImgOffsetY" };
        /// <summary>
        /// All ten names in one array, so IsImageCropped reads frame and crop values in a single
        /// CaptureCellValues pass.
        /// </summary>
        private static readonly string[] GeometryCellNames = FrameCellNames.Concat(CropCellNames).ToArray();

        /// <summary>
        /// <c>true</c> esetén minden EMF exportot a <see cref="ConvertBitmapShapesToEmf"/> előz meg.
        /// <c>false</c> → nincs futásidejű konverzió. Ez a default.
        /// </summary>
        public static bool ConvertBitmapsOnEmfExport { get; set; } = false;

        /// <summary>
        /// Az oldal nyomtatható területe (a margókon belüli rész).
        /// </summary>
        public static RectangleF GetPrintableArea(this Page page)
        {
            // A null page is rejected before anything is fetched, so the finally below runs only
            // when the try block was entered with a page.
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            Shape pageSheet = null;
            Cell cellLeft = null;
            Cell cellRight = null;
            Cell cellTop = null;
            Cell cellBottom = null;

            try
            {
                // GetSizeF opens and releases its own PageSheet, so the sheet is fetched a second
                // time here for the margin cells.
                var size = page.GetSizeF();
                pageSheet = page.PageSheet;

                var leftMargin = 0.0;
                var rightMargin = 0.0;
                var topMargin = 0.0;
                var bottomMargin = 0.0;

                // Each margin is read only when its cell exists; a missing margin stays 0, which
                // extends the printable area to that edge of the page.
                if (pageSheet.get_CellExistsU("PageLeftMargin", (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    cellLeft = pageSheet.get_CellsU("PageLeftMargin");
                    leftMargin = cellLeft.ResultIU;
                }

                if (pageSheet.get_CellExistsU("PageRightMargin", (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    cellRight = pageSheet.get_CellsU("PageRightMargin");
                    rightMargin = cellRight.ResultIU;
                }

                if (pageSheet.get_CellExistsU("PageTopMargin", (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    cellTop = pageSheet.get_CellsU("PageTopMargin");
                    topMargin = cellTop.ResultIU;
                }

                // The rectangle uses page coordinates with the origin at the bottom-left: X is the
                // left margin and Y the bottom margin, so the RectangleF's Top (its Y) is really
                // the bottom margin edge. For an 8.5 × 11 in page with 0.5 in margins all round
                // the result is (0.5, 0.5, 7.5, 10). Margins that together exceed the page give a
                // negative width or height, which SafeDrawRectangle checks for.
                if (pageSheet.get_CellExistsU("PageBottomMargin", (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    cellBottom = pageSheet.get_CellsU("PageBottomMargin");
                    bottomMargin = cellBottom.ResultIU;
                }

                // Margins and page size are both in internal units (inches).
                return new RectangleF(
                    (float)leftMargin,
                    (float)bottomMargin,
                    size.Width - (float)(leftMargin + rightMargin),
                    size.Height - (float)(bottomMargin + topMargin)
                );
            }
            finally
            {
                // Release COM objects
                if (cellBottom != null) Marshal.ReleaseComObject(cellBottom);
                if (cellTop != null) Marshal.ReleaseComObject(cellTop);
                if (cellRight != null) Marshal.ReleaseComObject(cellRight);
                if (cellLeft != null) Marshal.ReleaseComObject(cellLeft);
                // The sheet is released after every cell taken from it; a cell variable stays null
                // when its cell did not exist, hence the checks.
                if (pageSheet != null) Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Az oldal mérete belső egységben (inch), Size típus használata.
        /// </summary>
        public static Size GetSize(this Page page)
        {
            Shape pageSheet = null;
            Cell cellHeight = null;
            Cell cellWidth = null;

            double height = 0;
            double width = 0;

            try
            {
                if (page == null)
                    throw new ArgumentNullException(nameof(page));

                pageSheet = page.PageSheet;

                // A missing PageHeight or PageWidth cell yields 0 for that dimension instead of an
                // exception, so callers can receive a zero-sized result and must be ready for it.
                if (pageSheet.get_CellExistsU("PageHeight", (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    cellHeight = pageSheet.get_CellsU("PageHeight");
                    height = cellHeight.ResultIU;
                }

                if (pageSheet.get_CellExistsU("PageWidth", (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    cellWidth = pageSheet.get_CellsU("PageWidth");
                    width = cellWidth.ResultIU;
                }

                // System.Windows.Size rejects negative dimensions with ArgumentException; the cell
                // results are passed in unchanged.
                return new Size(width, height);
            }
            finally
            {
                // Release COM objects
                if (cellWidth != null) Marshal.ReleaseComObject(cellWidth);
                if (cellHeight != null) Marshal.ReleaseComObject(cellHeight);
                if (pageSheet != null) Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Az oldal mérete belső egységben (inch), SizeF típus használata.
        /// </summary>
        public static SizeF GetSizeF(this Page page)
        {
            // Goes through GetSize, so it shares the null check and the zero fallback for missing
            // cells; the doubles are narrowed to float for the RectangleF-based callers such as
            // GetPrintableArea and RemoveShapesNotOnPage.
            var size = page.GetSize();
            return new SizeF((float)size.Width, (float)size.Height);
        }

        /// <summary>
        /// Page size converted to points.
        /// </summary>
        public static SizeF GetPointSizeF(this Page page)
        {
            Application application = null;

            try
            {
                // The application reference is taken before the size is read so that the finally
                // can release it even when reading the size throws.
                application = page.Application;

                var sizeF = page.GetSizeF();

                // ConvertResult turns inches into points at 72 points per inch: an 8.5 × 11 in
                // page becomes 612 × 792 pt.
                var width = application.ConvertResult(sizeF.Width, "in", "pt");
                var height = application.ConvertResult(sizeF.Height, "in", "pt");

                return new SizeF((float)width, (float)height);
            }
            finally
            {
                if (application != null) Marshal.ReleaseComObject(application);
            }
        }

        /// <summary>
        /// Unlocks all page layers.
        /// </summary>
        public static void UnlockLayers(this Page page)
        {
            // A null page is a silent no-op here, whereas GetPrintableArea and IsPageEmpty throw
            // ArgumentNullException.
            if (page == null)
                return;

            Layers layers = null;

            try
            {
                layers = page.Layers;
                if (layers == null)
                    return;

                // Visio collections are 1-based, hence the loop from 1 to Count inclusive; Count
                // is read again on every pass.
                for (var index = 1; index <= layers.Count; index++)
                {
                    Layer layer = null;
                    Cell lockCell = null;
                    try
                    {
                        layer = layers[index];
                        if (layer != null)
                        {
                            // Writing 0 to the lock cell unlocks the layer; a COMException on one
                            // layer skips only that layer and the loop goes on with the next.
                            lockCell = layer[CELL_LAYER_LOCK];
                            if (lockCell != null)
                            {
                                lockCell.ResultIU = 0;
                            }
                        }
                    }
                    catch (COMException)
                    {
                        // Skip this layer if it cannot be unlocked.
                    }
                    finally
                    {
                        // Both objects are released on every pass, so a page with many layers does
                        // not pile up references.
                        if (lockCell != null) Marshal.ReleaseComObject(lockCell);
                        if (layer != null) Marshal.ReleaseComObject(layer);
                    }
                }
            }
            finally
            {
                if (layers != null) Marshal.ReleaseComObject(layers);
            }
        }

        /// <summary>
        /// Visio layer megkeresése
        /// </summary>
        public static bool TryGetLayerByName(this Layers layers, string layerName, out Layer layer)
        {
            // A null collection gives false with layer set to null.
            if (layers != null)
            {
                for (var i = 1; i <= layers.Count; i++)
                {
                    var l = layers[i];
                    // Either the universal name or the local name may match, each compared with
                    // case-sensitive ordinal equality; the first matching index wins.
                    if (l.NameU == layerName || l.Name == layerName)
                    {
                        // The matching layer is returned unreleased and belongs to the caller,
                        // while every non-matching layer is released at once.
                        layer = l;
                        return true;
                    }
                    Marshal.ReleaseComObject(l);
                }
            }
            layer = null;
            return false;
        }

        /// <summary>
        /// Lock the layer.
        /// </summary>
        public static void Lock(this Layer layer)
        {
            if (layer == null)
                return;

            // A null layer is ignored, and a COMException while reading or writing the lock cell
            // is swallowed, so a layer that cannot be locked produces no error.
            Cell lockCell = null;
            try
            {
                lockCell = layer[CELL_LAYER_LOCK];
                if (lockCell != null)
                {
                    lockCell.ResultIU = 1;
                }
            }
            catch (COMException)
            {
                return;
            }
            finally
            {
                if (lockCell != null) Marshal.ReleaseComObject(lockCell);
            }
        }

        /// <summary>
        /// Locks the named layers.
        /// </summary>
        public static void LockLayers(this Page page, IEnumerable<string> layerNames)
        {
            if (page == null)
                return;

            // layerNames is enumerated here by Any and again by the foreach, so a lazily computed
            // sequence runs twice.
            if (layerNames == null || !layerNames.Any())
                return;

            Layers layers = null;
            try
            {
                layers = page.Layers;

                // Names without a matching layer are skipped; each found layer is locked through
                // Layer.Lock.
                foreach (var layerName in layerNames)
                {
                    if (TryGetLayerByName(layers, layerName, out var layer))
                    {
                        layer.Lock();
                    }
                }
            }
            finally
            {
                if (layers != null) Marshal.ReleaseComObject(layers);
            }
        }

        /// <summary>
        /// Visio shapes összegyűjtése, a csoportok belső shape-jeivel együtt
        /// </summary>
        public static IEnumerable<Shape> GetAllShapes(this Page page)
        {
            // Iterator method: nothing runs until the caller enumerates, and page.Shapes is read
            // again for the loop itself.
            if (page?.Shapes == null)
                yield break;

            foreach (Shape shape in page.Shapes)
            {
                yield return shape;

                // Each shape is yielded before whatever the Shapes overload of GetAllShapes yields
                // for its own Shapes collection, so a parent always comes before its sub-shapes.
                foreach (var subShape in shape.Shapes.GetAllShapes())
                    yield return subShape;
            }
        }

        /// <summary>
        /// Gets all shapes whose text is longer than three characters using an iterative approach.
        /// </summary>
        public static List<Shape> GetShapesWithTextLongerThanThree(this Page page)
        {
            // Two-phase search: first only the top-level shapes, and only if none qualifies, a
            // depth-first walk into group contents. Every shape in the returned list is held
            // unreleased and must be released by the caller, as TryGetTitleShape does.
            var result = new List<Shape>();
            var shapesToProcess = new Stack<Shape>();
            
            // Start with top-level shapes
            var topShapes = page.Shapes;
            try
            {
                // Count is read once and reused by both passes over the top-level collection.
                var count = topShapes.Count;
                for (var i = 1; i <= count; i++)
                {
                    var shape = default(Shape);
                    try
                    {
                        var val = topShapes[i];
                        shape = val;
                        var text = shape.Text;
                        // Longer than three means four or more characters: "Team" qualifies, "abc"
                        // does not, and null text never does.
                        if (text != null && text.Length > 3)
                        {
                            result.Add(shape);
                        }
                        else
                        {
                            // Release COM object if not needed for result
                            Marshal.ReleaseComObject(shape);
                        }
                    }
                    catch
                    {
                        // On failure the current shape is released and the exception rethrown;
                        // shapes already added to result are not released on this path.
                        if (shape != null)
                        {
                            Marshal.ReleaseComObject(shape);
                        }
                        throw;
                    }
                }
                
                // If we found titles at top level, return them quickly (fast path)
                if (result.Count > 0)
                {
                    // When any top-level shape qualifies, shapes nested inside groups are not
                    // examined at all.
                    return result;
                }
                
                // Otherwise, collect shapes for iterative processing (fallback for groups)
                for (var i = 1; i <= count; i++)
                {
                    var shape = default(Shape);
                    try
                    {
                        var val = topShapes[i];
                        shape = val;
                        // The top-level shapes are fetched again as fresh references, because
                        // every one from the first pass was released when it failed the text test.
                        // None of them qualifies in this branch, so popping them below only serves
                        // to push their sub-shapes.
                        shapesToProcess.Push(shape);
                    }
                    catch
                    {
                        if (shape != null)
                        {
                            Marshal.ReleaseComObject(shape);
                        }
                        throw;
                    }
                }
            }
            finally
            {
                // Only the collection is released here; the pushed shapes now belong to the stack
                // and are released as they are popped.
                Marshal.ReleaseComObject(topShapes);
            }

            // Process shapes iteratively with explicit memory management
            while (shapesToProcess.Count > 0)
            {
                // Stack order makes the walk depth-first, taking the last pushed shape first, so
                // the result list follows pop order rather than page order.
                var shape = shapesToProcess.Pop();
                var shouldKeepShape = false;

                try
                {
                    var text = shape.Text;
                    // A qualifying group is kept as a whole and its sub-shapes are never visited.
                    if (text != null && text.Length > 3)
                    {
                        result.Add(shape);
                        shouldKeepShape = true; // Don't release - shape is in result
                    }
                    else
                    {
                        // Add child shapes to processing stack
                        var subShapes = shape.Shapes;
                        try
                        {
                            // A shape that is not a group has an empty Shapes collection, so Count
                            // is 0 and nothing is pushed for it.
                            var subCount = subShapes.Count;
                            for (var i = 1; i <= subCount; i++)
                            {
                                var subShape = default(Shape);
                                try
                                {
                                    var val = subShapes[i];
                                    subShape = val;
                                    shapesToProcess.Push(subShape);
                                    // Don't release subShape - it will be processed in next iteration
                                    // and will be released if not added to result
                                }
                                catch
                                {
                                    if (subShape != null)
                                    {
                                        Marshal.ReleaseComObject(subShape);
                                    }
                                    throw;
                                }
                            }
                        }
                        finally
                        {
                            Marshal.ReleaseComObject(subShapes);
                        }
                    }
                }
                finally
                {
                    // Release shape if it's not in result
                    if (!shouldKeepShape)
                    {
                        Marshal.ReleaseComObject(shape);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The play's title: of the shapes with more than three characters of text, the one placed
        /// highest on the page. It belongs to the caller.
        /// </summary>
        public static bool TryGetTitleShape(this Page page, out Shape titleShape)
        {
            // Picks the candidate with the largest page Y, the highest one since Visio's Y axis
            // grows upward; the comparison is strict, so on a tie the earlier candidate stays.
            titleShape = null;
            var top = double.MinValue;
            foreach (var shape in page.GetShapesWithTextLongerThanThree())
            {
                // The shape's PinX and PinY from SizePosition, 0 when absent, go through the
                // shape's XYToPage, and only the resulting page Y is compared.
                var sizePosition = new SizePosition(shape);
                shape.XYToPage(sizePosition.PinX.GetValueOrDefault(), sizePosition.PinY.GetValueOrDefault(), out _, out var pageY);
                if (titleShape == null || pageY > top)
                {
                    // A previous leader is released as soon as it is beaten, and every losing
                    // shape right away, so only the returned shape is still referenced at the end.
                    if (titleShape != null) Marshal.ReleaseComObject(titleShape);
                    titleShape = shape;
                    top = pageY;
                }
                else
                {
                    Marshal.ReleaseComObject(shape);
                }
            }
            // A page without any shape of four or more text characters gives false with titleShape
            // null.
            return titleShape != null;
        }

        // ─── Page User Properties ─────────────────

        /// <summary>
        /// Objektum tartalmának JSON-ba sorosítása a Page szintű felhasználói értékként tárolás előtt.
        /// </summary>
        public static void SetUserProperty(this Page page, string property, object value)
        {
            Shape pageSheet = null;

            try
            {
                // The value is serialized with System.Text.Json and then encoded by
                // JsonTagHelper.JsonToTag; GetJsonTag applies TagToJson on the way back, so the
                // two must stay matched for TryGetTagValueAsDictionary to parse what was written
                // here.
                var json = System.Text.Json.JsonSerializer.Serialize(value);
                var tag = MileNor.Core.Helpers.JsonTagHelper.JsonToTag(json);
                pageSheet = page.PageSheet;
                pageSheet.SetUserProperty(property, tag);
            }
            finally
            {
                if (pageSheet != null) Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// String tartalmának mentése Page szintű felhasználói értékként.
        /// </summary>
        public static void SetUserProperty(this Page page, string property, string value)
        {
            Shape pageSheet = null;

            try
            {
                // A string argument binds to this overload rather than the object one, so strings
                // are stored as they are, without JSON serialization or tag encoding.
                pageSheet = page.PageSheet;
                pageSheet.SetUserProperty(property, value);
            }
            finally
            {
                if (pageSheet != null) Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Egész szám mentése Page szintű felhasználói értékként, null érték támogatással.
        /// </summary>
        public static void SetUserProperty(this Page page, string property, int? value)
        {
            Shape pageSheet = null;

            try
            {
                // An int or int? argument binds here rather than to the object overload, so
                // numbers are stored without JSON serialization and null is handed on to the
                // sheet-level overload as it is.
                pageSheet = page.PageSheet;
                pageSheet.SetUserProperty(property, value);
            }
            finally
            {
                if (pageSheet != null) Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// JSON tag értékének olvasása szótárként.
        /// </summary>
        public static bool TryGetTagValueAsDictionary(this Page page, string tagName, out Dictionary<string, object> data)
        {
            // The raw user property is decoded with TagToJson; a null or empty result returns
            // false without any parsing attempt.
            var value = page.GetJsonTag(tagName);
            if (!string.IsNullOrEmpty(value))
            {
                Dictionary<string, object> parsed;
                try
                {
                    // Because the target value type is object, System.Text.Json fills the
                    // dictionary with JsonElement values, which callers must convert themselves;
                    // JSON that is not an object, such as an array, throws JsonException and ends
                    // up in the catch below.
                    parsed = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, object>>(value);
                }
                catch (System.Text.Json.JsonException ex)
                {
                    // Page tags are opt-in metadata: a malformed value must never crash the caller.
                    ServiceRegistry.AddInLogService?.AddWarning($"Visio page tag '{tagName}' is not JSON and was ignored ({ex.Message}).");
                    data = null;
                    return false;
                }

                // The JSON literal null deserializes to a null dictionary and falls through to the
                // false return.
                if (parsed != null)
                {
                    // Kis- és nagybetűre nem érzékeny kulcsok
                    data = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                    // Keys are copied into a case-insensitive dictionary; when two keys differ
                    // only by case, such as "Name" and "name", the one read first wins and the
                    // other is dropped.
                    foreach (var item in parsed)
                    {
                        if (item.Key == null || data.ContainsKey(item.Key)) continue;
                        data.Add(item.Key, item.Value);
                    }

                    return true;
                }
            }

            data = null;
            return false;
        }

        /// <summary>
        /// JSON tartalom visszaolvasása Page Visio UserProperty objektumból.
        /// </summary>
        public static string GetJsonTag(this Page page, string tag)
        {
            // Whatever GetUserPropertyAsString returns, including the result for a missing
            // property, is handed to TagToJson unchanged.
            var value = page.GetUserPropertyAsString(tag);
            value = MileNor.Core.Helpers.JsonTagHelper.TagToJson(value);
            return value;
        }

        /// <summary>
        /// String tartalmának visszaolvasása Page Visio UserProperty objektumból.
        /// </summary>
        public static string GetUserPropertyAsString(this Page page, string property)
        {
            Shape pageSheet = null;

            try
            {
                // Each page-level user-property getter and setter fetches the PageSheet, delegates
                // to the Shape extension of the same name and releases the sheet in finally, so
                // only a plain .NET value leaves the method.
                pageSheet = page.PageSheet;
                return pageSheet.GetUserPropertyAsString(property);
            }
            finally
            {
                if (pageSheet != null) Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Egész szám tartalmának visszaolvasása Page Visio UserProperty objektumból.
        /// </summary>
        public static int? GetUserPropertyAsInt(this Page page, string property)
        {
            Shape pageSheet = null;

            try
            {
                pageSheet = page.PageSheet;
                return pageSheet.GetUserPropertyAsInt(property);
            }
            finally
            {
                if (pageSheet != null) Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Bool érték tartalmának visszaolvasása Page Visio UserProperty objektumból.
        /// </summary>
        public static bool? GetUserPropertyAsBool(this Page page, string property)
        {
            Shape pageSheet = null;

            try
            {
                pageSheet = page.PageSheet;
                return pageSheet.GetUserPropertyAsBool(property);
            }
            finally
            {
                if (pageSheet != null) Marshal.ReleaseComObject(pageSheet);
            }
        }

        // ─────────────────────────────────────────────────────────────────────────

        /// <summary>
        /// Shapes eltávolítása az oldalról.
        /// </summary>
        public static void ClearPage(this Page page)
        {
            if (page == null) return;

            Selection selection = null;
            try
            {
                // visSelModeSkipSuper selects top-level shapes only; deleting a group removes its
                // members with it, so sub-shapes need no separate pass, and Delete is skipped when
                // nothing is selected.
                selection = page.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper, Type.Missing);
                if (selection.Count > 0)
                {
                    selection.Delete();
                }
            }
            finally
            {
                if (selection != null) Marshal.ReleaseComObject(selection);
            }
        }

        /// <summary>
        /// Üres Visio page detektálása (csak segédvonalakat tartalmazó oldal is üres).
        /// </summary>
        public static bool IsPageEmpty(this Page page)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            Microsoft.Office.Interop.Visio.Shapes shapes = null;

            try
            {
                shapes = page.Shapes;
                // A page with no shapes, or with guides only, counts as empty; the first shape of
                // any other type ends the scan with false.
                if (shapes == null || shapes.Count == 0)
                    return true;

                for (var i = 1; i <= shapes.Count; i++)
                {
                    var shape = default(Microsoft.Office.Interop.Visio.Shape);
                    try
                    {
                        shape = shapes[i];

                        // Type is converted to int before it is compared with the guide value of
                        // VisShapeTypes.
                        var shapeType = Convert.ToInt32(shape.Type);
                        if (shapeType != (int)VisShapeTypes.visTypeGuide)
                            return false;
                    }
                    finally
                    {
                        if (shape != null) Marshal.ReleaseComObject(shape);
                    }
                }

                return true;
            }
            finally
            {
                // Release COM objects
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// Az oldal összes shape-jének másolása a vágólapra, hiba esetén újrapróbálkozással.
        /// </summary>
        public static void CopyRetry(this Page page, VisCutCopyPasteCodes copyCodes = VisCutCopyPasteCodes.visCopyPasteNormal)
        {
            Selection selection = null;
            var tryCount = 0;
            List<string> lockedLayerBackup = null;
            Microsoft.Office.Interop.Visio.Document document = null;
            bool documentSaved = false;

            try
            {
                // Locked layers are unlocked around the Copy; the original lock state is always restored afterwards.
                lockedLayerBackup = page.GetLayerNames(true).ToList();
                // The document's Saved flag is recorded and the layers unlocked only when at least
                // one layer was locked, so a page without locked layers leaves the document
                // untouched.
                if (lockedLayerBackup.Count > 0)
                {
                    document = page.Document;
                    // Unlocking and relocking change the document; the recorded flag lets the
                    // finally set Saved back to true when the document had no unsaved changes
                    // before this call.
                    documentSaved = document.Saved;
                    page.UnlockLayers();
                }

                // The selection holds top-level shapes only, as in ClearPage.
                selection = page.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper, Type.Missing);

                // An empty selection cannot be copied.
                if (selection.Count == 0)
                {
                    // The exception is raised inside the try, so the finally still relocks the
                    // layers that were unlocked above.
                    throw new InvalidOperationException($"Page '{page.Name}' has no shapes to copy.");
                }

                // Up to 10 failed Copy calls are retried after a 100 ms pause each; the 11th
                // failure is thrown, about one second after the first. When the clipboard helper
                // can describe the process holding the clipboard, that message becomes the error
                // text and the COMException its inner exception.
                while (true)
                {
                    try
                    {
                        selection.Copy(copyCodes);
                        break;
                    }
                    catch (COMException e)
                    {
                        tryCount++;
                        if (tryCount > 10)
                        {
                            if (Helpers.Clipboard.TryGetClipboardProcessInfo(out var message))
                            {
                                throw new Exception(message, e);
                            }
                            throw e;
                        }

                        Thread.Sleep(100);
                    }
                }
            }
            finally
            {
                if (selection != null) Marshal.ReleaseComObject(selection);

                // Relocking uses the names captured before unlocking, so layers that were unlocked
                // from the start stay unlocked.
                if (lockedLayerBackup != null && lockedLayerBackup.Count > 0)
                {
                    try
                    {
                        page.LockLayers(lockedLayerBackup);

                        // Saved is set back only after relocking, because LockLayers itself
                        // changes the document again.
                        if (document != null && documentSaved)
                            document.Saved = true;
                    }
                    catch (COMException)
                    {
                        // Ignore restore errors to avoid masking the original failure.
                    }
                }

                if (document != null) Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// A selection másolása a vágólapra, hiba esetén újrapróbálkozással.
        /// </summary>
        public static void CopyRetry(this Selection selection, VisCutCopyPasteCodes copyCodes = VisCutCopyPasteCodes.visCopyPasteNormal)
        {
            // While loop: https://stackoverflow.com/questions/34521936/how-to-copy-and-paste-shape-from-visio-to-powerpoint
            //    Could be because of user set clipboard Monitoring/modifying software not giving Visio enough time before looking at the clipboard again.

            var tryCount = 0;

            // Same retry rule as the page overload, 11 attempts in all with 100 ms between them,
            // but without unlocking layers and without rejecting an empty selection.
            while (true)
            {
                try
                {
                    selection.Copy(copyCodes);
                }
                catch (COMException e)
                {
                    tryCount++;
                    if (tryCount > 10)
                    {
                        if (Helpers.Clipboard.TryGetClipboardProcessInfo(out var message))
                        {
                            throw new Exception(message, e);
                        }

                        throw e;
                    }

                    Thread.Sleep(100);
                    continue;
                }

                break;
            }
        }

        /// <summary>
        /// A page "Paste" metódusának meghívása újrapróbálkozással sikertelen esetén.
        /// </summary>
        public static void PasteRetry(this Page page, VisCutCopyPasteCodes pasteCodes = VisCutCopyPasteCodes.visCopyPasteNormal)
        {
            var tryCount = 0;

            // Pastes whatever the clipboard holds under the same 11-attempt, 100 ms rule; CopyTo
            // pairs it with the page CopyRetry, using visCopyPasteNoTranslate on both sides.
            while (true)
            {
                try
                {
                    page.Paste(pasteCodes);
                }
                catch (COMException e)
                {
                    tryCount++;
                    if (tryCount > 10)
                    {
                        if (Helpers.Clipboard.TryGetClipboardProcessInfo(out var message))
                        {
                            throw new Exception(message, e);
                        }

                        throw e;
                    }

                    Thread.Sleep(100);
                    continue;
                }

                break;
            }
        }

        /// <summary>
        /// Visszaad egy halmazt, amely tartalmazza az oldal shape-jeinek ID-jeit.
        /// </summary>
        public static HashSet<int> GetShapeIds(this Page page)
        {
            Shapes shapes = null;
            var shapeIds = new HashSet<int>();
            
            try
            {
                // Only top-level shapes are recorded, not shapes inside groups; the set serves as
                // a before-snapshot for CreateSelectionForNewShapes, taken before a paste or an
                // ungroup.
                shapes = page.Shapes;
                for (var i = 1; i <= shapes.Count; i++)
                {
                    var shape = default(Shape);
                    try
                    {
                        var val = shapes[i];
                        shape = val;
                        // Shape IDs are unique within a page, so the set ends up with one entry
                        // per top-level shape.
                        shapeIds.Add(shape.ID);
                    }
                    finally
                    {
                        if (shape != null)
                        {
                            Marshal.ReleaseComObject(shape);
                        }
                    }
                }
                return shapeIds;
            }
            finally
            {
                if (shapes != null)
                {
                    Marshal.ReleaseComObject(shapes);
                }
            }
        }

        /// <summary>
        /// Olyan Selection-t ad vissza, amely a megadott ID-k között nem szereplő (pl. Paste után kapott) shape-eket tartalmazza.
        /// </summary>
        public static Selection CreateSelectionForNewShapes(this Page page, HashSet<int> existingShapeIds)
        {
            Shapes shapes = null;
            
            try
            {
                // Starts from an empty selection and adds each top-level shape whose ID is not in
                // the snapshot; the returned Selection is not released here and belongs to the
                // caller.
                var resultSelection = page.CreateSelection(VisSelectionTypes.visSelTypeEmpty, VisSelectMode.visSelModeSkipSuper, Type.Missing);

                shapes = page.Shapes;
                for (var i = 1; i <= shapes.Count; i++)
                {
                    var shape = default(Shape);
                    try
                    {
                        var val = shapes[i];
                        shape = val;
                        // Only top-level IDs are compared, matching what GetShapeIds records, so a
                        // snapshot taken on one page is meaningful only for that same page.
                        if (!existingShapeIds.Contains(shape.ID))
                        {
                            try
                            {
                                resultSelection.Select(shape, (short)VisSelectArgs.visSelect);
                            }
                            catch
                            {
                                // Ignore this exception. Shape has been invalidated in the meantime. 
                            }
                        }
                    }
                    finally
                    {
                        if (shape != null)
                        {
                            Marshal.ReleaseComObject(shape);
                        }
                    }
                }

                return resultSelection;
            }
            finally
            {
                if (shapes != null)
                {
                    Marshal.ReleaseComObject(shapes);
                }
            }
        }

        /// <summary>
        /// Selection létrehozása azokból a shape-ekből, amelyek nincsenek a megadott layerek egyikén sem.
        /// Üres layerlista esetén minden shape kijelölésre kerül.
        /// </summary>
        public static Selection SelectShapesNotOnLayers(this Page page, IEnumerable<string> layerNames)
        {
            // A null or empty list returns a selection of every top-level shape; Count()
            // enumerates the sequence here, and InLayer receives the same sequence again for each
            // shape.
            if (layerNames == null || layerNames.Count() == 0)
            {
                return page.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper, Type.Missing);
            }
            else
            {
                Shapes shapes = null;
                // The result selection is created before the try and is returned to the caller, so
                // it is never released in this method.
                var resultSelection = page.CreateSelection(VisSelectionTypes.visSelTypeEmpty, VisSelectMode.visSelModeSkipSuper, Type.Missing);

                try
                {
                    shapes = page.Shapes;
                    for (var i = 1; i <= shapes.Count; i++)
                    {
                        var shape = default(Shape);
                        try
                        {
                            var val = shapes[i];
                            shape = val;
                            if (!shape.InLayer(layerNames))
                                resultSelection.Select(shape, (short)VisSelectArgs.visSelect);
                        }
                        finally
                        {
                            if (shape != null)
                            {
                                Marshal.ReleaseComObject(shape);
                            }
                        }
                    }
                    return resultSelection;
                }
                finally
                {
                    if (shapes != null)
                    {
                        Marshal.ReleaseComObject(shapes);
                    }
                }
            }
        }

        /// <summary>
        /// Page.PasteToLocation with retries, returning a selection of the pasted shapes.
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pinX"></param>
        /// <param name="pinY"></param>
        /// <param name="pasteCode"></param>
        /// <param name="maxAttempts"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static Selection PasteToLocationRetry(this Page page, double pinX, double pinY, short pasteCode, int maxAttempts = 3)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            // IDs are captured before pasting so that the pasted shapes can be told apart by
            // difference afterwards.
            var beforeShapeIds = page.GetShapeIds();

            var tryCount = 0;
            var pasted = false;

            // With the default maxAttempts of 3, the paste runs at most three times with a 15 ms
            // pause after each failure, and exceptions of any type are caught. When every attempt
            // fails the loop simply ends and a selection is still returned; a maxAttempts of 0 or
            // less skips pasting altogether.
            while (tryCount < maxAttempts && !pasted)
            {
                tryCount++;

                try
                {
                    page.PasteToLocation(pinX, pinY, pasteCode);
                    pasted = true;
                }
                catch
                {
                    Thread.Sleep(15);
                }
            }

            // The returned Selection belongs to the caller and holds only top-level shapes that
            // were not on the page before.
            return page.CreateSelectionForNewShapes(beforeShapeIds);
        }

        /// <summary>
        /// Page.PasteToLocation with retries on a specific Visio error.
        /// </summary>
        public static void PasteToLocationRetryX(this Page page, double xPos, double yPos, VisCutCopyPasteCodes pasteCodes = VisCutCopyPasteCodes.visCopyPasteNormal)
        {
            var tryCount = 0;
            while (true)
            {
                try
                {
                    // The enum is cast to int for the flags argument of PasteToLocation.
                    page.PasteToLocation(xPos, yPos, (int)pasteCodes);
                }
                catch (COMException e)
                {
                    tryCount++;
                    // Only COMExceptions carrying this one error code are retried, up to 10 times;
                    // any other COM error, or the 11th failure, is thrown at once, with the
                    // clipboard holder's description when one is available. Exceptions that are
                    // not COMExceptions are not caught.
                    if (tryCount > 10 || e.ErrorCode != unchecked((int)0x86DB098E))
                    {
                        if (Helpers.Clipboard.TryGetClipboardProcessInfo(out var message))
                        {
                            throw new Exception(message, e);
                        }

                        throw e;
                    }

                    // Let pending Windows messages be processed before retrying.
                    System.Windows.Forms.Application.DoEvents();

                    // No delay is added between attempts; each retry follows as soon as DoEvents
                    // returns.
                    continue;
                }

                break;
            }
        }

        /// <summary>
        /// Az oldal shape-jeinek 2D shape-pé alakítása egy visszavonási egységben.
        /// </summary>
        public static void ShapesTo2D(this Page page, bool ensureLineStyle = true)
        {
            Application application = null;
            Shapes shapes = null;
            var undoScopeId = -1;

            try
            {
                application = page.Application;
                // All conversions share one undo scope, so a single Undo in Visio reverts the
                // whole batch.
                undoScopeId = application.BeginUndoScope("Convert to 2D Shapes");
                shapes = page.Shapes;

                // The value returned by the internal pass is handed to SetShapeLineStyles only
                // when ensureLineStyle is true.
                var shapeLineStyles = shapes.ShapesTo2DInternal(ensureLineStyle);

                if (ensureLineStyle)
                {
                    Thread.Sleep(10);
                    shapes.SetShapeLineStyles(shapeLineStyles);
                }
            }
            finally
            {
                if (shapes != null) Marshal.ReleaseComObject(shapes);

                // Ensure the undo scope is ended in Visio
                if (application != null)
                {
                    // The scope is closed with commit true even when the conversion threw, so a
                    // partial conversion stays on the page and can be undone as one step.
                    application.EndUndoScope(undoScopeId, true);
                    Marshal.ReleaseComObject(application);
                }
            }
        }

        /// <summary>
        /// Az oldalbeállítások (tájolás, méret, méretezési típus) átmásolása egy másik oldalról.
        /// </summary>
        public static void ApplyPageSetup(this Page to, Page from)
        {
            Shape fromSheet = null;
            Shape toSheet = null;
            Cell fromOrient = null;
            Cell toOrient = null;
            Cell fromWidth = null;
            Cell fromHeight = null;
            Cell toWidth = null;
            Cell toHeight = null;

            try
            {
                if (to == null) throw new ArgumentNullException(nameof(to));
                if (from == null) throw new ArgumentNullException(nameof(from));

                fromSheet = from.PageSheet;
                toSheet = to.PageSheet;

                // Get orientation cells
                try { fromOrient = fromSheet[OBJ_SECTION, ROW_PRINT_PROPS, CELL_PRINT_PAGE_ORIENTATION]; }
                catch (COMException) { return; }
                // If either orientation cell cannot be read, the method returns without copying
                // anything, not even the size; the finally still releases what was already
                // fetched.
                try { toOrient = toSheet[OBJ_SECTION, ROW_PRINT_PROPS, CELL_PRINT_PAGE_ORIENTATION]; }
                catch (COMException) { return; }

                // Set orientation
                var orientation = fromOrient.FormulaU;
                // Formulas are copied rather than results, so a formula that refers to other cells
                // arrives as text and is evaluated on the target sheet.
                toOrient.FormulaU = orientation;

                // Get width / height cells
                try
                {
                    // Width and height are fetched in pairs; if either fetch on one side fails,
                    // that side's pair is cleared, the size copy is skipped, and the draw-size
                    // cells below are still attempted.
                    fromWidth = fromSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_WIDTH];
                    fromHeight = fromSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_HEIGHT];
                }
                catch (COMException)
                {
                    fromWidth = null;
                    fromHeight = null;
                }

                try
                {
                    toWidth = toSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_WIDTH];
                    toHeight = toSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_HEIGHT];
                }
                catch (COMException)
                {
                    toWidth = null;
                    toHeight = null;
                }

                if (fromWidth != null && fromHeight != null && toWidth != null && toHeight != null)
                {
                    // Prefer formula copying to preserve units text (Formula strings include units)
                    var fromWidthFormula = fromWidth.FormulaU;
                    var fromHeightFormula = fromHeight.FormulaU;
                    toWidth.FormulaU = fromWidthFormula;
                    toHeight.FormulaU = fromHeightFormula;
                }

                // These four cells have their own try/finally: all four are fetched before any is
                // written, so a failure fetching any of them skips both copies, while orientation
                // and size stay copied.
                Cell drawSizeTypeFrom = null;
                Cell drawSizeTypeTo = null;
                Cell resizeTypeFrom = null;
                Cell resizeTypeTo = null;

                try
                {
                    try
                    {
                        drawSizeTypeFrom = fromSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_DRAW_SIZE_TYPE];
                        drawSizeTypeTo = toSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_DRAW_SIZE_TYPE];
                        resizeTypeFrom = fromSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_DRAW_RESIZE_TYPE];
                        resizeTypeTo = toSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_DRAW_RESIZE_TYPE];

                        drawSizeTypeTo.FormulaU = drawSizeTypeFrom.FormulaU;
                        resizeTypeTo.FormulaU = resizeTypeFrom.FormulaU;
                    }
                    catch (COMException)
                    {
                        // Ignore missing cells: templates may differ.
                    }
                }
                finally
                {
                    if (resizeTypeTo != null) Marshal.ReleaseComObject(resizeTypeTo);
                    if (resizeTypeFrom != null) Marshal.ReleaseComObject(resizeTypeFrom);
                    if (drawSizeTypeTo != null) Marshal.ReleaseComObject(drawSizeTypeTo);
                    if (drawSizeTypeFrom != null) Marshal.ReleaseComObject(drawSizeTypeFrom);
                }
            }
            finally
            {
                // Release COM objects
                if (fromWidth != null) Marshal.ReleaseComObject(fromWidth);
                if (toWidth != null) Marshal.ReleaseComObject(toWidth);
                if (fromHeight != null) Marshal.ReleaseComObject(fromHeight);
                if (toHeight != null) Marshal.ReleaseComObject(toHeight);
                if (fromOrient != null) Marshal.ReleaseComObject(fromOrient);
                if (toOrient != null) Marshal.ReleaseComObject(toOrient);
                if (toSheet != null) Marshal.ReleaseComObject(toSheet);
                if (fromSheet != null) Marshal.ReleaseComObject(fromSheet);
            }
        }

        /// <summary>
        /// Az aktív rajzoldal lekérdezése.
        /// - False visszaadása: nincs aktív ablak, az aktív ablak nem rajzablak, vagy három próbálkozás után is COM hiba történt.
        /// </summary>
        public static bool TryGetActivePage(this IVApplication application, out Page page, bool force = true)
        {
            page = null;

            // COMExceptions can occur when Visio is not ready yet. Retry if it's the case.
            for (var attempt = 0; attempt < 3; attempt++)
            {
                Window window = null;

                try
                {
                    // A missing active window, or one whose type is not visDrawing, returns false
                    // at once without retrying.
                    window = application.ActiveWindow;
                    if (window == null)
                    {
                        return false;
                    }

                    if (window.Type != (short)VisWinTypes.visDrawing)
                    {
                        return false;
                    }

                    // The page comes from the application's ActivePage rather than from the
                    // window, and is returned unreleased for the caller.
                    page = application.ActivePage;
                    return page != null;
                }
                catch (COMException)
                {
                    // Three attempts in all with 100 ms between them; a COMException on the third
                    // gives false instead of an exception.
                    if (attempt == 2)
                    {
                        return false;
                    }

                    Thread.Sleep(100);
                }
                finally
                {
                    if (window != null) Marshal.ReleaseComObject(window);
                }
            }

            return false;
        }

        /// <summary>
        /// Az oldal mértékegységének lekérdezése (alapértelmezés: "in").
        /// </summary>
        public static string GetMeasurementUnits(this Page page)
        {
            Shape pageSheet = null;
            Cell cell = null;

            try
            {
                pageSheet = page.PageSheet;

                if (pageSheet != null)
                {
                    // The cell is read by section, row and cell index, and the text after the
                    // single space in its formula is returned: a formula such as "20 mm" gives
                    // "mm". A formula with no space or with more than one space falls back to
                    // "in".
                    cell = pageSheet[OBJ_SECTION, 10, 4];

                    var formulaUnitString = cell.FormulaU;
                    if (!string.IsNullOrEmpty(formulaUnitString))
                    {
                        var parts = formulaUnitString.Split(' ');
                        if (parts.Length == 2)
                        {
                            return parts[1];
                        }
                    }
                }

                return "in";
            }
            finally
            {
                // Release COM objects
                if (cell != null) Marshal.ReleaseComObject(cell);
                if (pageSheet != null) Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Removes forbidden characters from a Visio page name and guards reserved tokens.
        /// </summary>
        /// <param name="name">Desired page name.</param>
        /// <returns>Sanitized, non-empty page name.</returns>
        private static string SanitizePageName(string name)
        {
            // Null maps straight to the default name; any other input keeps its text apart from
            // the replacements and trimming below.
            if (name == null)
                return DefaultPageName;

            // Each of these nine characters becomes an underscore, so "Q1/Q2: Plan" turns into
            // "Q1_Q2_ Plan".
            char[] forbidden = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
            var result = name;
            foreach (var ch in forbidden)
            {
                result = result.Replace(ch, '_');
            }

            // Trimming comes after replacement, so a name of only spaces ends up empty and is
            // replaced by the default; the returned name is therefore never empty.
            result = result.Trim();

            // Visio rejects page names that are empty, "Page" or "Page-N".
            // Substitute a safe default for any of those edge cases.
            if (string.IsNullOrEmpty(result) || IsReservedPageName(result))
            {
                return DefaultPageName;
            }

            return result;
        }

        /// <summary>
        /// Detects Visio's reserved default-name forms.
        /// </summary>
        /// <param name="name">Candidate page name.</param>
        /// <returns><c>true</c> for "Page", "Page-N" (case-insensitive), or empty input.</returns>
        private static bool IsReservedPageName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return true;

            if (name.Equals("Page", StringComparison.OrdinalIgnoreCase))
                return true;

            // "Page-N" where N is a positive integer (case-insensitive prefix).
            if (name.StartsWith("Page-", StringComparison.OrdinalIgnoreCase))
            {
                // Everything after the five-character prefix must be digits: "Page-12" and
                // "page-3" are reserved, "Page-" and "Page-2a" are not. char.IsDigit also accepts
                // decimal digits outside ASCII.
                var suffix = name.Substring(5);
                if (suffix.Length > 0 && suffix.All(char.IsDigit))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a new page name with FormatOne from the sanitized note: when the current name
        /// starts with "Page-" (case-sensitive here, unlike IsReservedPageName) the format string
        /// is used, otherwise the current name itself serves as the format. The result goes through
        /// Rename, so it is sanitized again and made unique.
        /// </summary>
        public static void AddFormattedName(this Page page, string note, string format)
        {
            var currentName = page.Name;
            if (currentName.StartsWith("Page-"))
            {
                // The note is sanitized before formatting and Rename sanitizes the combined name
                // again, so forbidden characters coming from the format string are replaced as
                // well.
                currentName = format.FormatOne(SanitizePageName(note));
            }
            else
            {
                currentName = currentName.FormatOne(SanitizePageName(note));
            }

            page.Rename(currentName);
        }

        /// <summary>
        /// Visio page átnevezése.
        /// Szanálja a paraméter string-et Visio számára, igény szerint egyedi nevet állít be a dokumentumon belül,
        /// visszaadja a beállított nevet.
        /// </summary>
        public static string Rename(this Page page, string newName, bool makeUnique = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            // Blank names are rejected with ArgumentException here, whereas SanitizePageName on
            // its own would have mapped them to the default name.
            if (string.IsNullOrWhiteSpace(newName))
                throw new ArgumentException("Page name cannot be null or empty.", nameof(newName));

            var sanitized = SanitizePageName(newName);
            var targetName = sanitized;

            Microsoft.Office.Interop.Visio.Document document = page.Document;

            try
            {
                if (makeUnique)
                {
                    // Whenever any page in the document already carries the candidate name,
                    // compared case-insensitively, the next numbered suffix is tried and the scan
                    // restarts from the first page. The suffix is always added to the sanitized
                    // name: with pages "Plan" and "Plan (2)" present, "Plan" becomes "Plan (3)".
                    var counter = 2;
                    var pages = document.Pages;
                    try
                    {
                        var count = pages.Count;
                        for (int i = 1; i <= count; i++)
                        {
                            Page otherPage = null;
                            try
                            {
                                otherPage = pages[i];
                                if (string.Equals(otherPage.Name, targetName, StringComparison.OrdinalIgnoreCase))
                                {
                                    targetName = $"{sanitized} ({counter})";
                                    counter++;
                                    // Setting i to 0 makes the loop's i++ restart the scan at 1;
                                    // continue still runs the finally, so the matching page is
                                    // released first.
                                    i = 0; // restart scan with new name
                                    continue;
                                }
                            }
                            finally
                            {
                                if (otherPage != null) Marshal.ReleaseComObject(otherPage);
                            }
                        }
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(pages);
                    }
                }

                try
                {
                    page.Name = targetName;
                }
                catch (COMException ex) when (ex.ErrorCode == VisioReservedNameHResult)
                {
                    // If Visio still rejects the name, fall back to the "Diagram" prefix.
                    targetName = $"{DefaultPageName} {targetName}";
                    // The fallback prefixes the default name, so "Plan" becomes "Diagram Plan"; a
                    // second rejection is not caught and propagates to the caller.
                    page.Name = targetName;
                }
            }
            finally
            {
                // Release COM objects
                if (document != null) Marshal.ReleaseComObject(document);
            }

            // Returns the name actually assigned, which can differ from newName through
            // sanitizing, numbering or the fallback prefix.
            return targetName;
        }

        // ---- Export ----

        /// <summary>
        /// SVG rendering of the page to a random file path.
        /// </summary>
        public static string ExportToSvg(this Page page, string subFolder)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            // The target path comes from FileHelper for subFolder and is returned, so the caller
            // knows where the file was written and owns it.
            var path = FileHelper.GetRandomFilePathForExtension(subFolder, "svg");
            // ExportRetry chooses the format from the .svg extension and runs the SVG matrix
            // repair on the written file.
            page.ExportRetry(path);
            return path;
        }

        /// <summary>
        /// PNG rendering of the page, named after the page number.
        /// </summary>
        public static string ExportToPng(this Page page, string subFolder, int pageNo)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            // The name part is "PageNo-" plus the number, so pageNo 3 gives "PageNo-3"; PNG is in
            // RasterExtensions, so ExportRetry writes it at its default 300 dpi.
            var path = FileHelper.GetRandomFilePathForNameAndExtension(subFolder, $"PageNo-{pageNo}", "png");
            page.ExportRetry(path);
            return path;
        }

        /// <summary>
        /// PNG rendering of the page with the given name.
        /// </summary>
        public static string ExportToPng(this Page page, string subFolder, string name)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            // Same as the numbered overload but with a name chosen by the caller, also written at
            // 300 dpi.
            var path = FileHelper.GetRandomFilePathForNameAndExtension(subFolder, name, "png");
            page.ExportRetry(path);
            return path;
        }

        /// <summary>
        /// EMF rendering az oldalról, egy bounding box kényszerítésével a drawing méretéről.
        /// </summary>
        public static string ExportToEmf(this Page page, string subFolder)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            var path = FileHelper.GetRandomFilePathForExtension(subFolder, "emf");

            Selection selection = null;
            Shape boundingBox = null;

            try
            {
                // The all-shapes selection is used only to measure the extent of the drawing.
                selection = page.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper, Type.Missing);

                // With content, the box is the drawing's bounds widened by 0.125 on every side: a
                // drawing spanning (1, 1) to (4, 3) gives a box from (0.875, 0.875) to (4.125,
                // 3.125).
                if (selection.TryGetRectangleF(out var r))
                {
                    boundingBox = page.DrawRectangle(r.X - 0.125, r.Y - 0.125, r.Right + 0.125, r.Bottom + 0.125);
                    // Border and fill are hidden and a one-point "." is set as text, so the helper
                    // shape itself is barely visible in the output.
                    boundingBox.HideBorder();
                    boundingBox.NoFill();

                    boundingBox.SetFontSize(1f);
                    boundingBox.Text = ".";
                }
                else
                {
                    // On an empty page the box falls back to the full page rectangle, with a
                    // transparent border in place of a hidden one and no text.
                    LogEmptyBoundingBox(page, nameof(ExportToEmf));

                    var size = page.GetSizeF();
                    boundingBox = page.DrawRectangle(0, 0, size.Width, size.Height);
                    boundingBox.NoFill();
                    boundingBox.MakeBorderTransparent();
                }

                // Sending it to the back keeps the helper box behind every real shape in the
                // export.
                boundingBox.SendToBack();

                // Passing true stops ExportRetry from adding its own EnsureCorrectEMFExport
                // rectangle on top of this box.
                page.ExportRetry(path, true);
            }
            finally
            {
                if (boundingBox != null)
                {
                    // The helper box is deleted even when the export threw, so it never remains on
                    // the page.
                    boundingBox.Delete();
                    Marshal.ReleaseComObject(boundingBox);
                }

                if (selection != null) Marshal.ReleaseComObject(selection);
            }

            return path;
        }

        /// <summary>
        /// Oldalon kívül lévő shapek, segédvonalak és végtelen vonalak eltávolítása.
        /// </summary>
        public static void RemoveShapesNotOnPage(this Page page)
        {
            Shapes shapes = null;
            try
            {
                shapes = page.Shapes;
                var pageSize = page.GetSizeF();
                // The page rectangle runs from (0, 0) to the page width and height;
                // RectangleF.IntersectsWith uses strict comparisons, so a shape is kept only when
                // its bounds overlap the page by some amount, and one that merely touches an edge
                // counts as outside.
                var pageRectF = new RectangleF(new PointF(0, 0), pageSize);

                // Deletion waits until after the scan, because deleting inside the indexed loop
                // would shift the indices of the shapes still to come.
                var shapesToDelete = new List<Shape>();

                var count = 0;
                try
                {
                    // If even the count cannot be read, the method returns with nothing deleted.
                    count = shapes.Count;
                }
                catch
                {
                    return;
                }

                for (var i = 1; i <= count; i++)
                {
                    Shape shape = null;
                    var shouldRelease = false;

                    try
                    {
                        shape = shapes[i];

                        // Guides are removed.
                        if (shape.Type == (short)VisShapeTypes.visTypeGuide)
                        {
                            // Guides are deleted wherever they lie.
                            shapesToDelete.Add(shape);
                            shouldRelease = true;
                            continue;
                        }

                        // Infinite lines are removed.
                        short rowType = 0;
                        try
                        {
                            // A shape without this row throws here and keeps rowType 0, so it goes
                            // on to the bounds check like any ordinary shape.
                            rowType = shape.get_RowType((short)VisSectionIndices.visSectionFirstComponent, (short)VisRowIndices.visRowVertex);
                        }
                        catch (COMException)
                        {
                            // ignored – treat as normal rectangle/etc.
                        }
                        if (rowType == infiniteLine)
                        {
                            shapesToDelete.Add(shape);
                            shouldRelease = true;
                            continue;
                        }

                        // Bounding box check
                        var sizePos = new SizePosition(shape, true);
                        // Off-page shapes are deleted unless IsBackgroundShape reports them as
                        // background shapes.
                        if (!pageRectF.IntersectsWith(sizePos.ToRectangleF()) && !shape.IsBackgroundShape())
                        {
                            shapesToDelete.Add(shape);
                            shouldRelease = true;
                        }
                    }
                    finally
                    {
                        // Release COM object if we're not deleting it (deleted shapes are released below)
                        if (!shouldRelease && shape != null)
                        {
                            Marshal.ReleaseComObject(shape);
                        }
                    }
                }

                foreach (var shape in shapesToDelete)
                {
                    // Shapes are deleted in the order found; each was held referenced since the
                    // scan and is released right after Delete.
                    shape.Delete();
                    Marshal.ReleaseComObject(shape);
                }
            }
            finally
            {
                // Release collection object
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// Visio page AllowSelectResize
        /// </summary>
        public static void AllowSelectResize(this Page page)
        {
            Shapes shapes = null;

            try
            {
                // Hands the page's Shapes collection to its own AllowSelectResize extension and
                // releases the collection afterwards.
                shapes = page.Shapes;
                shapes.AllowSelectResize();
            }
            finally
            {
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// Minden olyan shape-et, amely lezárt layeren van, hátra küld.
        /// </summary>
        public static void SendLockedLayersToBack(this Page page)
        {
            Shapes shapes = null;
            
            try
            {
                // Locked layer names are read once before the loop; each top-level shape on one of
                // them is sent to the back in collection order, so among those shapes the last one
                // processed ends up rearmost.
                var lockedLayerNames = page.GetLayerNames(true);
                shapes = page.Shapes;
                for (var i = 1; i <= shapes.Count; i++)
                {
                    var shape = default(Shape);
                    try
                    {
                        var val = shapes[i];
                        shape = val;
                        if (shape.InLayer(lockedLayerNames))
                        {
                            shape.SendToBack();
                        }
                    }
                    finally
                    {
                        if (shape != null)
                        {
                            Marshal.ReleaseComObject(shape);
                        }
                    }
                }
            }
            finally
            {
                if (shapes != null)
                {
                    Marshal.ReleaseComObject(shapes);
                }
            }
        }

        /// <summary>
        /// Visio Shape megkeresése név alapján.
        /// </summary>
        public static bool TryGetShapeByName(this Page page, string name, out Shape shape)
        {
            Shapes shapes = null;

            try
            {
                shapes = page.Shapes;
                // The shape found by the Shapes overload is passed out unreleased; only the
                // collection is released here.
                return shapes.TryGetShapeByName(name, out shape);
            }
            finally
            {
                // Release COM objects
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// Megpróbálja visszaadni azt a Visio Windowt, amely a page dokumentumát mutatja.
        /// </summary>
        public static bool TryGetWindow(this Page page, out Window window)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            var windowIsFound = false;
            window = null;

            Application application = null;
            Microsoft.Office.Interop.Visio.Document pageDocument = null;
            Windows windows = null;
            Microsoft.Office.Interop.Visio.Document windowDocument = null;

            try
            {
                application = page.Application;
                windows = application.Windows;
                pageDocument = page.Document;

                // Windows are matched by document ID rather than by page, so the first window
                // showing the same document is returned even when it displays another page of that
                // document.
                for (short i = 1; i <= windows.Count; i++)
                {
                    Window pageWindow = null;
                    try
                    {
                        pageWindow = windows[i];
                        windowDocument = pageWindow.Document;

                        if (windowDocument != null && windowDocument.ID == pageDocument.ID)
                        {
                            // The matching window goes to the caller unreleased; the finally below
                            // skips it because windowIsFound is already true.
                            window = pageWindow;
                            windowIsFound = true;
                            break;
                        }
                    }
                    finally
                    {
                        // Release COM objects
                        if (windowDocument != null) Marshal.ReleaseComObject(windowDocument);
                        if (pageWindow != null && !windowIsFound) Marshal.ReleaseComObject(pageWindow);
                    }
                }

                return windowIsFound;
            }
            finally
            {
                // Release COM objects
                if (pageDocument != null) Marshal.ReleaseComObject(pageDocument);
                if (windows != null) Marshal.ReleaseComObject(windows);
                if (application != null) Marshal.ReleaseComObject(application);
            }
        }

        // ---- Layers ----

        /// <summary>
        /// Visio page LayerIsVisible
        /// </summary>
        public static bool LayerIsVisible(this Page page, string layerName)
        {
            Layer layer = null;
            try
            {
                // Existence is checked by universal name first, then GetLayer looks the layer up
                // through the collection's name indexer.
                if (page.LayerExists(layerName))
                {
                    layer = page.GetLayer(layerName);
                    // Visible means the layer's visible cell reads exactly 1; a null layer makes
                    // the comparison null == 1, which is false.
                    return layer?[CELL_LAYER_VISIBLE].ResultIU == 1;
                }
                return false;
            }
            finally
            {
                if (layer != null) Marshal.ReleaseComObject(layer);
            }
        }

        /// <summary>
        /// Visio page LayerExists
        /// </summary>
        public static bool LayerExists(this Page page, String layerName)
        {
            Layers layers = null;

            try
            {
                layers = page.Layers;
                // Only NameU is compared, case-sensitively, so a layer that TryGetLayerByName
                // finds by its local name may not be found here.
                for (var i = 1; i <= layers.Count; i++)
                {
                    Layer layer = null;
                    try
                    {
                        layer = page.Layers[i];
                        if (layer.NameU == layerName)
                        {
                            return true;
                        }
                    }
                    finally
                    {
                        // Release COM objects
                        if (layer != null) Marshal.ReleaseComObject(layer);
                    }
                }

                return false;
            }
            finally
            {
                // Release COM objects
                if (layers != null) Marshal.ReleaseComObject(layers);
            }
        }

        /// <summary>
        /// Visio page GetLayer
        /// </summary>
        public static Layer GetLayer(this Page page, String layerName)
        {
            Layers layers = null;

            try
            {
                layers = page.Layers;
                // A name the indexer does not know raises COMException, which becomes null; a
                // found layer is returned unreleased to the caller.
                return layers[layerName];
            }
            catch (COMException)
            {
                return null;
            }
            finally
            {
                // Release COM objects
                if (layers != null) Marshal.ReleaseComObject(layers);
            }
        }

        /// <summary>
        /// Visio page RemoveLayer
        /// </summary>
        public static void RemoveLayer(this Page page, String layerName)
        {
            // Absent layers are ignored; an existing one is deleted through DeleteLayer, shapes
            // included.
            if (page.LayerExists(layerName))
            {
                DeleteLayer(page, layerName);
            }
        }

        /// <summary>
        /// Visio page DeleteLayer
        /// </summary>
        private static void DeleteLayer(Page page, String layerName)
        {
            Layers layers = null;
            Layer layer = null;
            Cell lockCell = null;

            try
            {
                layers = page.Layers;
                // The layer is looked up by universal name, the same name LayerExists compared,
                // and its lock cell is cleared before Delete.
                layer = layers.get_ItemU(layerName);
                lockCell = layer[CELL_LAYER_LOCK];
                lockCell.ResultIU = 0;
                // Delete(1) deletes the layer's shapes together with the layer, whereas
                // RemoveLayers() uses Delete(0), which removes only the layer and keeps its
                // shapes.
                layer.Delete(1);
            }
            finally
            {
                // Release COM objects
                if (lockCell != null) Marshal.ReleaseComObject(lockCell);
                if (layer != null) Marshal.ReleaseComObject(layer);
                if (layers != null) Marshal.ReleaseComObject(layers);
            }
        }

        /// <summary>
        /// Visio page AddLayer, új layer hozzáadása a lap layers kollekciójához.
        /// </summary>
        public static Layer AddLayer(this Page page, String name)
        {
            Layers layers = null;

            try
            {
                layers = page.Layers;
                return layers.Add(name);
            }
            finally
            {
                // Release COM objects
                if (layers != null) Marshal.ReleaseComObject(layers);
            }
        }

        /// <summary>
        /// Visio page GetLayerNames, a lap összes layer nevének visszaadása.
        /// </summary>
        public static IEnumerable<string> GetLayerNames(this Page page)
        {
            Layers layers = null;

            try
            {
                layers = page.Layers;
                var layerNames = new List<string>();
                for (var i = 1; i <= layers.Count; i++)
                {
                    Layer layer = null;
                    try
                    {
                        layer = layers[i];
                        // Universal names are collected, the same names LayerExists compares and
                        // DeleteLayer looks up; the list is built eagerly, so later layer changes
                        // do not affect it.
                        layerNames.Add(layer.NameU);
                    }
                    finally
                    {
                        if (layer != null) Marshal.ReleaseComObject(layer);
                    }
                }

                return layerNames;
            }
            finally
            {
                // Release COM objects
                if (layers != null) Marshal.ReleaseComObject(layers);
            }
        }

        /// <summary>
        /// Visio page GetLayerNames; <paramref name="locked"/> esetén csak a lezárt layerek neveit adja vissza.
        /// </summary>
        public static IEnumerable<string> GetLayerNames(this Page page, bool locked)
        {
            Layers layers = null;

            try
            {
                layers = page.Layers;
                var layerNames = new List<string>();
                for (var i = 1; i <= layers.Count; i++)
                {
                    Layer layer = null;
                    try
                    {
                        layer = layers[i];
                        // With locked false the result equals the parameterless overload; with
                        // true only layers whose lock cell reads exactly 1 are listed.
                        if (locked)
                        {
                            var lockCell = layer[CELL_LAYER_LOCK];
                            if (lockCell != null)
                            {
                                if (lockCell.ResultIU == 1)
                                {
                                    layerNames.Add(layer.NameU);
                                }
                                Marshal.ReleaseComObject(lockCell);
                            }
                        }
                        else
                        {
                            layerNames.Add(layer.NameU);
                        }
                    }
                    finally
                    {
                        if (layer != null) Marshal.ReleaseComObject(layer);
                    }
                }

                return layerNames;
            }
            finally
            {
                // Release COM objects
                if (layers != null) Marshal.ReleaseComObject(layers);
            }
        }

        /// <summary>
        /// Visio page CreateLayerAndLock, létrehoz egy layert, és beállítja, hogy nem nyomtatható, és lezárt.
        /// </summary>
        public static Layer CreateLayerAndLock(this Page page, string name)
        {
            Cell printCell = null;
            Cell lockCell = null;

            try
            {
                // An existing layer of the same name is deleted first together with its shapes, so
                // the returned layer always starts without members.
                if (page.LayerExists(name))
                {
                    DeleteLayer(page, name);
                }

                var layer = page.AddLayer(name);
                printCell = layer[CELL_LAYER_PRINT];
                // Print is turned off and lock on; the Layer is not released here because it is
                // the return value.
                printCell.ResultIU = 0;
                lockCell = layer[CELL_LAYER_LOCK];
                lockCell.ResultIU = 1;
                return layer;
            }
            finally
            {
                // Release COM objects
                if (lockCell != null) Marshal.ReleaseComObject(lockCell);
                if (printCell != null) Marshal.ReleaseComObject(printCell);
            }
        }

        /// <summary>
        /// Delete the layer if it exists, create a new layer and set the print option to false
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public static Layer GetDisplayEndsLayer(this Page page)
        {
            // Same recreate-and-lock sequence as CreateLayerAndLock, fixed to the name
            // "Display.Ends.Layer" and addressing the cells through VisCellIndices instead of the
            // local constants.
            if (LayerExists(page, "Display.Ends.Layer"))
            {
                DeleteLayer(page, "Display.Ends.Layer");
            }

            Layer layer = AddLayer(page, "Display.Ends.Layer");
            layer[(short)VisCellIndices.visLayerPrint].ResultIU = 0;
            layer[(short)VisCellIndices.visLayerLock].ResultIU = 1;

            return layer;
        }

        /// <summary>
        /// Visio layer ShowLayer, a kapott layer láthatóvá tétele.
        /// </summary>
        public static void ShowLayer(this Layer layer)
        {
            Cell visibleCell = null;

            try
            {
                // Writes 1, the value LayerIsVisible checks for; a null layer throws when indexed.
                visibleCell = layer[CELL_LAYER_VISIBLE];
                visibleCell.ResultIU = 1;
            }
            finally
            {
                // Release COM objects
                if (visibleCell != null) Marshal.ReleaseComObject(visibleCell);
            }
        }

        /// <summary>
        /// Visio page GetLines lekérdezése
        /// </summary>
        public static IEnumerable<Shape> GetLines(this Page page, IEnumerable<string> ignoreLayers)
        {
            Microsoft.Office.Interop.Visio.Shapes shapes = null;

            try
            {
                var lines = new List<Shape>();
                shapes = page.Shapes;

                var allShapes = shapes.GetAllShapes();

                foreach (var shape in allShapes)
                {
                    // Lines that are on none of the ignored layers are kept and returned
                    // unreleased; every other shape is released at once. The list is built
                    // completely before the collection is released in finally.
                    if (shape.IsLine() && !shape.InLayer(ignoreLayers))
                    {
                        lines.Add(shape);
                    }
                    else
                    {
                        Marshal.ReleaseComObject(shape);
                    }
                }

                return lines;
            }
            finally
            {
                // Release COM objects
                if (shapes != null) Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// Visio page GetLayerBounds lekérdezése: a megadott layerek shape-jeinek közös befoglaló téglalapja.
        /// </summary>
        public static Rect? GetLayerBounds(this Page page, IEnumerable<string> layerNames)
        {
            Rect? bounds = null;

            // Layers that do not exist or have no shapes are skipped; when none contributes, the
            // result is null rather than an empty rectangle.
            foreach (var layerName in layerNames)
            {
                if (page.LayerExists(layerName))
                {
                    Layer layer = null;
                    Selection layerSelection = null;
                    try
                    {
                        layer = page.GetLayer(layerName);
                        // The layer object itself is the selection argument for visSelTypeByLayer,
                        // and the skip-super mode keeps the selection at top level.
                        layerSelection = page.CreateSelection(VisSelectionTypes.visSelTypeByLayer, VisSelectMode.visSelModeSkipSuper, layer);
                        if (layerSelection.Count > 0)
                        {
                            var sizePosition = new SizePosition(layerSelection, false);
                            // Bounds grow by union: layers covering (0, 0)–(2, 1) and (1, 3)–(4,
                            // 4) together give (0, 0)–(4, 4).
                            if (bounds.HasValue)
                                bounds = Rect.Union(bounds.Value, sizePosition.RectBounds);
                            else
                                bounds = sizePosition.RectBounds;
                            layerSelection.DeselectAll();
                        }
                    }
                    finally
                    {
                        // Release COM objects
                        if (layerSelection != null) Marshal.ReleaseComObject(layerSelection);
                        if (layer != null) Marshal.ReleaseComObject(layer);
                    }
                }
            }

            return bounds;
        }

        /// <summary>
        /// A megadott layerek eltávolítása az oldal shape-jeiről.
        /// </summary>
        public static void RemoveLayersFromShapes(this Page page, IEnumerable<string> layerNames)
        {
            Shapes shapes = null;

            try
            {
                shapes = page.Shapes;

                for (var i = 1; i <= shapes.Count; i++)
                {
                    var shape = default(Shape);
                    try
                    {
                        var val = shapes[i];
                        shape = val;
                        // Each top-level shape receives the full name list; the layers themselves
                        // stay on the page.
                        shape.RemoveFromLayer(layerNames);
                    }
                    finally
                    {
                        if (shape != null)
                        {
                            Marshal.ReleaseComObject(shape);
                        }
                    }
                }
            }
            finally
            {
                if (shapes != null)
                {
                    Marshal.ReleaseComObject(shapes);
                }
            }
        }

        /// <summary>
        /// Visio page RemoveLayers: az összes layer feloldása és törlése.
        /// </summary>
        public static void RemoveLayers(this Page page)
        {
            Layers layers = null;

            try
            {
                layers = page.Layers;
                // Deletes from the last index down, because removing a layer renumbers the layers
                // after it and a forward loop would skip every second one.
                for (var i = layers.Count; i >= 1; --i)
                {
                    Layer layer = null;
                    Cell lockCell = null;

                    try
                    {
                        layer = layers[i];
                        lockCell = layer[CELL_LAYER_LOCK];
                        // Each layer is unlocked, then Delete(0) removes it while its shapes stay
                        // on the page.
                        lockCell.ResultIU = 0;
                        layer.Delete(0);
                    }
                    finally
                    {
                        // Release COM objects
                        if (lockCell != null) Marshal.ReleaseComObject(lockCell);
                        if (layer != null) Marshal.ReleaseComObject(layer);
                    }
                }
            }
            finally
            {
                // Release COM objects
                if (layers != null) Marshal.ReleaseComObject(layers);
            }
        }

        /// <summary>
        /// Visio page RemoveLayers: a megadott nevű layerek törlése.
        /// </summary>
        public static void RemoveLayers(this Page page, IEnumerable<string> fieldLayers)
        {
            // A null list is a no-op; each named layer that exists is deleted by universal name
            // together with its shapes, the same path RemoveLayer takes.
            if (fieldLayers != null)
            {
                foreach (var layer in fieldLayers)
                {
                    if (page.LayerExists(layer))
                    {
                        DeleteLayer(page, layer);
                    }
                }
            }
        }

        /// <summary>
        /// Egy oldal méretének beállítása.
        /// </summary>
        public static void SetPageSizeInInchesFast(this Page page, Size size)
        {
            Shape pageSheet = null;

            try
            {
                pageSheet = page.PageSheet;

                if (pageSheet != null)
                {
                    // All four cells are written in one ShapeFormulaBatch on the page sheet; sizes
                    // are formatted with the invariant culture, so 8.5 becomes " 8.5 in" whatever
                    // the current decimal separator. The draw size and resize types get the same
                    // values SetPageSizeInInches writes.
                    new VisioShapeExtensions.ShapeFormulaBatch()
                        .Add(OBJ_SECTION, ROW_PAGE, CELL_PAGE_HEIGHT, string.Format(CultureInfo.InvariantCulture, " {0} in", size.Height))
                        .Add(OBJ_SECTION, ROW_PAGE, CELL_PAGE_WIDTH, string.Format(CultureInfo.InvariantCulture, " {0} in", size.Width))
                        .Add(OBJ_SECTION, ROW_PAGE, CELL_PAGE_DRAW_SIZE_TYPE, "3")
                        .Add(OBJ_SECTION, ROW_PAGE, CELL_PAGE_DRAW_RESIZE_TYPE, "2")
                        .Apply(pageSheet, true);
                }
            }
            finally
            {
                if (pageSheet != null) Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Egy oldal méretének beállítása cellánként.
        /// </summary>
        public static void SetPageSizeInInches(this Page page, Size size)
        {
            Shape pageSheet = null;
            Cell height = null;
            Cell width = null;
            Cell pageDrawSizeType = null;
            Cell pageDrawResizeType = null;

            try
            {
                pageSheet = page.PageSheet;

                if (pageSheet != null)
                {
                    height = pageSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_HEIGHT];
                    width = pageSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_WIDTH];
                    pageDrawSizeType = pageSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_DRAW_SIZE_TYPE];
                    pageDrawResizeType = pageSheet[OBJ_SECTION, ROW_PAGE, CELL_PAGE_DRAW_RESIZE_TYPE];

                    // FormulaForce and ResultIUForce write even to guarded cells, which a plain
                    // FormulaU or ResultIU assignment would not.
                    height.FormulaForce = $" {size.Height} in";
                    width.FormulaForce = $" {size.Width} in";
                    pageDrawSizeType.ResultIUForce = 3;
                    pageDrawResizeType.ResultIUForce = 2;
                }
            }
            finally
            {
                // Release COM objects
                if (pageDrawResizeType != null) Marshal.ReleaseComObject(pageDrawResizeType);
                if (pageDrawSizeType != null) Marshal.ReleaseComObject(pageDrawSizeType);
                if (width != null) Marshal.ReleaseComObject(width);
                if (height != null) Marshal.ReleaseComObject(height);
                if (pageSheet != null) Marshal.ReleaseComObject(pageSheet);
            }
        }

        /// <summary>
        /// Az oldal összes shape-jének tükrözése.
        /// </summary>
        public static void FlipShapes(this Page page)
        {
            Selection selection = null;
            try
            {
                selection = page.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper, Type.Missing);
                selection.FlipShapes();
            }
            finally
            {
                if (selection != null) Marshal.ReleaseComObject(selection);
            }
        }

        /// <summary>
        /// Flips the page shapes horizontally.
        /// </summary>
        public static void FlipShapesHorizontal(this Page page)
        {
            Selection selection = null;
            try
            {
                selection = page.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper, Type.Missing);
                selection.FlipShapesHorizontal();
            }
            finally
            {
                if (selection != null) Marshal.ReleaseComObject(selection);
            }
        }

        /// <summary>
        /// Flips the page shapes around the page center.
        /// Vertical flip flips both directions; horizontal flip leaves the "Background" layer out.
        /// </summary>
        public static void FlipPlay(this Page page, bool flipHorizontal, bool flipVertical)
        {
            // With both flags false the method returns before any COM call.
            if (!flipHorizontal && !flipVertical)
                return;

            Selection selection = null;
            try
            {
                selection = page.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper, Type.Missing);
                if (selection == null || selection.Count == 0)
                    return;

                // Flips pivot on the page centre: on an 8.5 × 11 page that is (4.25, 5.5), so a
                // shape pinned at (1, 2) ends at (7.5, 9) after the vertical and horizontal pair.
                var pageSize = page.GetSize();
                var pageCenterW = pageSize.Width / 2;
                var pageCenterH = pageSize.Height / 2;

                if (flipVertical)
                {
                    // A vertical request flips vertically and then horizontally, which together
                    // turn the whole selection 180 degrees about the page centre, background
                    // included.
                    selection.Flip(VisFlipDirection.visFlipVertical, VisFlipTypes.visFlipSelectionWithPin, true, pageCenterW, pageCenterH);
                    selection.Flip(VisFlipDirection.visFlipHorizontal, VisFlipTypes.visFlipSelectionWithPin, true, pageCenterW, pageCenterH);
                }

                if (flipHorizontal)
                {
                    // Background-layer shapes are taken out of the selection only for the
                    // horizontal flip; when both flags are set, the background has already taken
                    // part in the 180-degree turn above.
                    selection.RemoveLayer("Background");
                    if (selection.Count == 0)
                        return;  // Only the background present, no flip needed.

                    selection.Flip(VisFlipDirection.visFlipHorizontal, VisFlipTypes.visFlipSelectionWithPin, true, pageCenterW, pageCenterH);
                }
            }
            finally
            {
                // Release COM objects
                if (selection != null) Marshal.ReleaseComObject(selection);
            }
        }

        /// <summary>
        /// Egyik lap tartalmának átmásolása egy másikra, szükség esetén a vágólap tartalmának megőrzésével.
        /// </summary>
        public static void CopyTo(this Page fromPage, Page toPage, bool clipboard = true)
        {
            // Page Setup is cell-driven, not selection-driven: apply it on every path,
            // including the empty-page early exit below.
            toPage.ApplyPageSetup(fromPage);

            // An empty page skips the clipboard entirely; IsPageEmpty counts a page with guides
            // only as empty, so those guides are not copied.
            if (fromPage.IsPageEmpty())
            {
                // Page-level user properties are copied even without shapes.
                fromPage.CopyUserProperties(toPage);
                return;
            }

            Dictionary<string, object> settings = null;

            // With clipboard false the caller's clipboard content is stored first and restored in
            // finally, even when the copy or the paste throws.
            if (!clipboard)
            {
                settings = ServiceRegistry.ClipboardService.Store();
            }

            try
            {
                // NoTranslate on both sides pastes the shapes at their source coordinates, which
                // match the target because the page setup was applied first.
                fromPage.CopyRetry(VisCutCopyPasteCodes.visCopyPasteNoTranslate);
                toPage.PasteRetry(VisCutCopyPasteCodes.visCopyPasteNoTranslate);
            }
            finally
            {
                if (settings != null)
                {
                    ServiceRegistry.ClipboardService.Restore(settings);
                }
            }

            // User properties are copied only after a successful paste; when copy or paste throws
            // they are skipped.
            fromPage.CopyUserProperties(toPage);
        }

        /// <summary>
        /// A Page szintű User tulajdonságok átmásolása.
        /// </summary>
        public static void CopyUserProperties(this Page fromPage, Page toPage)
        {
            Shape fromPageSheet = null;
            Shape toPageSheet = null;
            try
            {
                fromPageSheet = fromPage.PageSheet;
                toPageSheet = toPage.PageSheet;

                // The User section is walked by row index, and rows that do not exist locally on
                // the source sheet are skipped through visExistsLocally.
                short rowCount = fromPageSheet.get_RowCount((short)VisSectionIndices.visSectionUser);
                for (short i = 0; i < rowCount; i++)
                {
                    if (fromPageSheet.get_RowExists((short)VisSectionIndices.visSectionUser, i, (short)VisExistsFlags.visExistsLocally) == 0)
                        continue;

                    Cell cell = null;
                    try
                    {
                        cell = fromPageSheet[(short)VisSectionIndices.visSectionUser, i, (short)VisCellIndices.visUserValue];
                        // The row name is the property key; rows without a name or with an empty
                        // value are not copied, so an empty source value never overwrites the
                        // target.
                        string propertyName = cell.RowNameU;
                        if (string.IsNullOrEmpty(propertyName)) continue;

                        string value = fromPageSheet.GetUserPropertyAsString(propertyName);
                        if (string.IsNullOrEmpty(value)) continue;

                        toPageSheet.SetUserProperty(propertyName, value);
                    }
                    finally
                    {
                        if (cell != null) Marshal.ReleaseComObject(cell);
                    }
                }
            }
            finally
            {
                if (toPageSheet != null) Marshal.ReleaseComObject(toPageSheet);
                if (fromPageSheet != null) Marshal.ReleaseComObject(fromPageSheet);
            }
        }

        /// <summary>
        /// Oldal exportálása képként, a nyomtató felbontásával.
        /// </summary>
        public static void ExportPageAsPngScaled(this Application app, Page page, string outputPath)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            ApplicationSettings settings = null;
            Microsoft.Office.Interop.Visio.VisRasterExportResolution previousResMode = VisRasterExportResolution.visRasterUseScreenResolution;
            double previousResX = 0;
            double previousResY = 0;
            VisRasterExportResolutionUnits previousResUnit = VisRasterExportResolutionUnits.visRasterPixelsPerInch;

            try
            {
                // Raster resolution is an application-wide setting: the current values are saved,
                // the mode is switched to printer resolution with the old X, Y and unit kept, and
                // the finally restores the saved mode even when the export fails.
                settings = app.Settings;  // Application-level API
                settings.GetRasterExportResolution(
                    out previousResMode,
                    out previousResX,
                    out previousResY,
                    out previousResUnit);

                settings.SetRasterExportResolution(
                    VisRasterExportResolution.visRasterUsePrinterResolution,
                    previousResX,
                    previousResY,
                    previousResUnit);

                // rasterDpi 0 makes ExportRetry leave the raster settings alone, so its own 300
                // dpi override does not replace the printer resolution set here.
                page.ExportRetry(outputPath, rasterDpi: 0);
            }
            finally
            {
                if (settings != null)
                {
                    settings.SetRasterExportResolution(previousResMode, previousResX, previousResY, previousResUnit);
                    Marshal.ReleaseComObject(settings);
                }
            }
        }

        /// <summary>
        /// Ungroup az összes csoport a kapott selectionben.
        /// </summary>
        public static Selection UngroupSelection(this Page page, Selection selection)
        {
            // IDs are captured before ungrouping, so the shapes released from their groups can be
            // found by difference afterwards.
            var shapeIds = page.GetShapeIds();

            for (var i = selection.Count; i >= 1; --i)
            {
                Shape shape = null;
                Shapes shapes = null;

                try
                {
                    // A shape that can no longer be read is skipped instead of aborting the whole loop.
                    try { shape = selection[i]; }
                    catch { shape = null; }

                    if (shape == null) continue;

                    // Only ungroup if the shape is actually a group with content.
                    try { shapes = shape.Shapes; }
                    catch { shapes = null; }

                    // Only shapes with sub-shapes are ungrouped; any failure while reading or
                    // ungrouping a shape is swallowed and that shape stays as it was.
                    if (shapes != null && shapes.Count > 0)
                    {
                        try { shape.Ungroup(); } catch { }
                    }
                }
                finally
                {
                    // Release COM objects
                    if (shapes != null)
                    {
                        try { Marshal.ReleaseComObject(shapes); } catch { }
                        shapes = null;
                    }
                    if (shape != null)
                    {
                        try { Marshal.ReleaseComObject(shape); } catch { }
                        shape = null;
                    }
                }
            }

            // Shapes created by the ungroup are selected by their new IDs.
            var newSelection = page.CreateSelectionForNewShapes(shapeIds);
            // When ungrouping produced new top-level shapes, the input selection is released and a
            // selection of only those new shapes is returned, leaving out original shapes that
            // were not groups; otherwise the input selection comes back. Either way the caller
            // owns the result and must not use the old reference after a replacement.
            if (newSelection.Count > 0)
            {
                Marshal.ReleaseComObject(selection);
                return newSelection;
            }

            return selection;
        }

        /// <summary>
        /// Kitöltés és látható keret nélküli téglalapot rajzol a rajz köré, hogy az EMF export a teljes tartalmat lefedje.
        /// </summary>
        public static Shape EnsureCorrectEMFExport(this Page page)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            Selection sel = null;
            try
            {
                sel = page.CreateSelection(
                    VisSelectionTypes.visSelTypeAll,
                    VisSelectMode.visSelModeSkipSuper,
                    Type.Missing);

                // With nothing to measure, the page rectangle is used instead, after a debug log
                // entry.
                if (!sel.TryGetRectangleF(out var r))
                {
                    LogEmptyBoundingBox(page, nameof(EnsureCorrectEMFExport));

                    var size = page.GetSizeF();
                    r = new RectangleF(0, 0, size.Width, size.Height);
                }

                // Unlike the box in ExportToEmf this one has no margin and no text and lies
                // exactly on the drawing bounds; the caller receives it and deletes it after
                // exporting, as ExportRetry and ExportAsSelectionRetry do.
                var shapeRect = page.DrawRectangle(r.X, r.Y, r.Right, r.Bottom);
                shapeRect.NoFill();
                shapeRect.MakeBorderTransparent();

                shapeRect.SendToBack();
                return shapeRect;
            }
            finally
            {
                if (sel != null) Marshal.ReleaseComObject(sel);
            }
        }

        // Logs the "nothing to measure" case only when debug logging is enabled.
        private static void LogEmptyBoundingBox(Page page, string caller)
        {
            try
            {
                // Returns early unless a logging service is registered with debug enabled, so the
                // page's name and index are read only when an entry will be written.
                if (!ServiceRegistry.TryGet<IAddInLoggingService>(out var log) || !log.IsDebugEnabled)
                {
                    return;
                }

                string pageName = null;
                short pageIndex = 0;
                try
                {
                    pageName = page.Name;
                    pageIndex = page.Index;
                }
                catch (COMException)
                {
                    // Page was closed meanwhile; the diagnostic log entry is best-effort.
                }

                // When the page could not be read, the entry still goes out with a null name and
                // index 0.
                log.AddDebug($"{caller}: page '{pageName}' (index {pageIndex}) has nothing to measure; using the page rectangle.");
            }
            catch (Exception)
            {
                // Diagnostics must never break the export path.
            }
        }

        /// <summary>
        /// EMF exportálás előtt a bitmap shape-ek EMF-be csomagolása. Visszaadja a megnyitott undo scope azonosítóját.
        /// </summary>
        public static int ConvertBitmapShapesToEmf(this Page page, double exportDpi = 300)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            Application application = null;
            ApplicationSettings settings = null;
            Shapes shapes = null;
            int undoScopeId = -1;
            VisRasterExportResolution savedResMode = VisRasterExportResolution.visRasterUseScreenResolution;
            double savedResX = 0;
            double savedResY = 0;
            VisRasterExportResolutionUnits savedResUnit = VisRasterExportResolutionUnits.visRasterPixelsPerInch;
            VisRasterExportSize savedSizeMode = VisRasterExportSize.visRasterFitToScreenSize;
            double savedW = 0;
            double savedH = 0;
            VisRasterExportSizeUnits savedSizeUnit = VisRasterExportSizeUnits.visRasterPixel;
            bool savedTransparencyUse = false;
            uint savedTransparencyColor = 0;

            try
            {
                application = page.Application;
                // The undo scope is opened here but not closed; its ID is returned so the caller
                // can end it, and ExportRetry ends it with commit false after exporting, which
                // reverts the converted pictures.
                undoScopeId = application.BeginUndoScope("ConvertBitmapShapesToEmf");
                settings = application.Settings;

                // Resolution, size mode and transparency are application-wide, so they are saved
                // before the temporary export values are set and restored in finally even when
                // conversion fails.
                settings.GetRasterExportResolution(
                    out savedResMode, out savedResX, out savedResY, out savedResUnit);
                settings.GetRasterExportSize(
                    out savedSizeMode, out savedW, out savedH, out savedSizeUnit);

                // Bitmaps are exported at exportDpi pixels per inch, 300 by default, at their
                // source size: a 2 × 1 in picture becomes 600 × 300 px.
                settings.SetRasterExportResolution(
                    VisRasterExportResolution.visRasterUseCustomResolution,
                    exportDpi, exportDpi, VisRasterExportResolutionUnits.visRasterPixelsPerInch);
                settings.SetRasterExportSize(
                    VisRasterExportSize.visRasterFitToSourceSize,
                    savedW, savedH, savedSizeUnit);

                savedTransparencyUse = settings.RasterExportUseTransparencyColor;
                savedTransparencyColor = settings.RasterExportTransparencyColor;
                // White (0xFFFFFF) is set as the raster export transparency colour for the
                // duration of the conversion.
                settings.RasterExportUseTransparencyColor = true;
                settings.RasterExportTransparencyColor = 0xFFFFFF;

                shapes = page.Shapes;
                ConvertBitmapShapesRecursive(shapes);
            }
            finally
            {
                // Restore settings and release COM objects
                if (settings != null)
                {
                    settings.SetRasterExportResolution(savedResMode, savedResX, savedResY, savedResUnit);
                    settings.SetRasterExportSize(savedSizeMode, savedW, savedH, savedSizeUnit);
                    settings.RasterExportUseTransparencyColor = savedTransparencyUse;
                    settings.RasterExportTransparencyColor = savedTransparencyColor;
                    Marshal.ReleaseComObject(settings);
                }

                if (shapes != null) Marshal.ReleaseComObject(shapes);
                if (application != null) Marshal.ReleaseComObject(application);
            }

            return undoScopeId;
        }

        /// <summary>
        /// Visio page ConvertBitmapShapesRecursive
        /// </summary>
        private static void ConvertBitmapShapesRecursive(Microsoft.Office.Interop.Visio.Shapes shapes)
        {
            var count = shapes.Count;

            for (var i = 1; i <= count; i++)
            {
                Shape shape = null;
                try
                {
                    shape = shapes[i];

                    var shapeType = Convert.ToInt32(shape.Type);

                    // A bitmap is a foreign object whose ForeignType has the bitmap flag set;
                    // cropped bitmaps are left alone, since conversion ends with ResetImageCrop,
                    // which would stretch the image back to the full frame.
                    if (shapeType == (int)VisShapeTypes.visTypeForeignObject &&
                        (shape.ForeignType & (int)VisForeignObjTypes.visTypeBitmap) != 0)
                    {
                        if (!IsImageCropped(shape))
                        {
                            ConvertSingleBitmapShapeToEmf(shape);
                        }
                    }
                    else
                    {
                        // Every other shape, groups included, is searched for sub-shapes; a shape
                        // whose Shapes collection cannot be read is skipped.
                        Shapes subShapes = null;

                        try
                        {
                            try
                            {
                                subShapes = shape.Shapes;
                                if (subShapes != null && subShapes.Count > 0)
                                {
                                    ConvertBitmapShapesRecursive(subShapes);
                                }
                            }
                            catch (COMException)
                            {
                                // Shape Shapes collection is invalid
                            }
                        }
                        finally
                        {
                            if (subShapes != null) Marshal.ReleaseComObject(subShapes);
                        }
                    }
                }
                finally
                {
                    if (shape != null)
                        Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// A megadott, létező cellák értékének kiolvasása
        /// </summary>
        private static List<KeyValuePair<string, double>> CaptureCellValues(Shape shape, string[] cellNames)
        {
            // Returns name and value pairs in the order of cellNames, skipping cells that do not
            // exist or cannot be read; the values are results in internal units, not formulas.
            var result = new List<KeyValuePair<string, double>>(cellNames.Length);
            foreach (var name in cellNames)
            {
                Cell cell = null;
                try
                {
                    if (shape.get_CellExistsU(name, (short)VisExistsFlags.visExistsAnywhere) == 0)
                        continue;
                    cell = shape.get_CellsU(name);
                    result.Add(new KeyValuePair<string, double>(name, cell.ResultIU));
                }
                catch (COMException)
                {
                }
                finally
                {
                    if (cell != null) Marshal.ReleaseComObject(cell);
                }
            }
            return result;
        }

        /// <summary>
        /// A megadott cellaértékek visszaírása
        /// </summary>
        private static void RestoreCellValues(Shape shape, List<KeyValuePair<string, double>> values)
        {
            if (values == null) return;
            foreach (var kv in values)
            {
                Cell cell = null;
                try
                {
                    // Values are written as results, which replaces any formula in the cell with
                    // that constant; cells missing on the shape or failing to write are skipped
                    // silently.
                    if (shape.get_CellExistsU(kv.Key, (short)VisExistsFlags.visExistsAnywhere) == 0)
                        continue;
                    cell = shape.get_CellsU(kv.Key);
                    cell.ResultIU = kv.Value;
                }
                catch (COMException)
                {
                }
                finally
                {
                    if (cell != null) Marshal.ReleaseComObject(cell);
                }
            }
        }

        /// <summary>
        /// A kép vágásának visszaállítása a shape méretére
        /// </summary>
        private static void ResetImageCrop(Shape shape)
        {
            var frameValues = CaptureCellValues(shape, new[] { "Width", "Height" });
            double w = 0, h = 0;
            foreach (var kv in frameValues)
            {
                if (kv.Key == "Width") w = kv.Value;
                else if (kv.Key == "Height") h = kv.Value;
            }

            // A missing or non-positive width or height leaves the image cells untouched;
            // otherwise the image is stretched to the frame, so a 3 × 2 shape gets ImgWidth 3,
            // ImgHeight 2 and both offsets 0.
            if (w <= 0 || h <= 0) return;

            RestoreCellValues(shape, new List<KeyValuePair<string, double>>
            {
                new KeyValuePair<string, double>("ImgWidth", w),
                new KeyValuePair<string, double>("ImgHeight", h),
                new KeyValuePair<string, double>("ImgOffsetX", 0),
                new KeyValuePair<string, double>("ImgOffsetY", 0)
            });
        }

        /// <summary>
        /// Megállapítja, hogy a kép vágott-e (eltolás, vagy a shape méretétől eltérő képméret)
        /// </summary>
        private static bool IsImageCropped(Shape shape)
        {
            var values = CaptureCellValues(shape, GeometryCellNames);

            double width = 0, height = 0;
            double imgWidth = 0, imgHeight = 0, offsetX = 0, offsetY = 0;
            bool hasImgWidth = false, hasImgHeight = false;

            foreach (var kv in values)
            {
                switch (kv.Key)
                {
                    case "Width": width = kv.Value; break;
                    case "Height": height = kv.Value; break;
                    case "ImgWidth": imgWidth = kv.Value; hasImgWidth = true; break;
                    case "ImgHeight": imgHeight = kv.Value; hasImgHeight = true; break;
                    case "ImgOffsetX": offsetX = kv.Value; break;
                    case "ImgOffsetY": offsetY = kv.Value; break;
                }
            }

            // A shape with neither image size cell counts as uncropped.
            if (!hasImgWidth && !hasImgHeight)
                return false;

            // The 0.001 tolerance absorbs rounding: ImgWidth 2.0005 on a 2.0 wide shape is not
            // cropped, while an offset of 0.01 is.
            if (Math.Abs(offsetX) > 0.001 || Math.Abs(offsetY) > 0.001)
                return true;

            return Math.Abs(imgWidth - width) > 0.001 ||
                   Math.Abs(imgHeight - height) > 0.001;
        }

        /// <summary>
        /// Egy bitmap shape képének cseréje EMF-be csomagolt változatára, a geometria megtartásával
        /// </summary>
        private static void ConvertSingleBitmapShapeToEmf(Shape shape)
        {
            string tempPng = null;
            string tempEmf = null;

            Cell angleCell = null;
            Cell flipXCell = null;
            Cell flipYCell = null;
            double origAngle = 0;
            double origFlipX = 0;
            double origFlipY = 0;
            var hasTransform = false;
            List<KeyValuePair<string, double>> frameValues = null;

            try
            {
                // Two temporary files are used: the shape's own PNG export and the EMF wrapper
                // made from it; the finally deletes both whatever the outcome.
                tempPng = FileHelper.GetRandomFilePathForExtension("png");
                tempEmf = FileHelper.GetRandomFilePathForExtension("emf");

                // Frame cells are captured before anything is changed, so they can be written back
                // after ChangePicture.
                frameValues = CaptureCellValues(shape, FrameCellNames);

                try
                {
                    if (shape.get_CellExistsU("Angle", (short)VisExistsFlags.visExistsAnywhere) != 0)
                    {
                        angleCell = shape.get_CellsU("Angle");
                        origAngle = angleCell.ResultIU;
                    }

                    if (shape.get_CellExistsU("FlipX", (short)VisExistsFlags.visExistsAnywhere) != 0)
                    {
                        flipXCell = shape.get_CellsU("FlipX");
                        origFlipX = flipXCell.ResultIU;
                    }

                    if (shape.get_CellExistsU("FlipY", (short)VisExistsFlags.visExistsAnywhere) != 0)
                    {
                        flipYCell = shape.get_CellsU("FlipY");
                        origFlipY = flipYCell.ResultIU;
                    }

                    // Rotation and both flips are zeroed so the PNG is rendered untransformed;
                    // hasTransform becomes true only after all of these reads and writes
                    // succeeded.
                    if (angleCell != null) angleCell.ResultIU = 0;
                    if (flipXCell != null) flipXCell.ResultIU = 0;
                    if (flipYCell != null) flipYCell.ResultIU = 0;

                    hasTransform = true;
                }
                catch (COMException)
                {
                    // Transform could not be reset; export with the current transform.
                }

                // Export picks PNG from the file extension, and ImageHelper then wraps that PNG
                // into the EMF file.
                shape.Export(tempPng);
                ImageHelper.WrapImageInEmf(tempPng, tempEmf);

                // The transform is put back before ChangePicture, so the new picture carries the
                // shape's original rotation and flips.
                if (hasTransform)
                {
                    try
                    {
                        if (angleCell != null) angleCell.ResultIU = origAngle;
                        if (flipXCell != null) flipXCell.ResultIU = origFlipX;
                        if (flipYCell != null) flipYCell.ResultIU = origFlipY;
                    }
                    catch (COMException) { }

                    // Cleared so that the catch below does not restore the transform a second time
                    // when ChangePicture fails.
                    hasTransform = false;
                }

                shape.ChangePicture(tempEmf, 0);

                // Frame values are written back first and the image cells are then reset to that
                // frame, so the picture fills the restored size with no crop offset.
                RestoreCellValues(shape, frameValues);
                ResetImageCrop(shape);
            }
            catch (COMException)
            {
                // The original transform is restored and the shape is left unconverted.
                if (hasTransform)
                {
                    try
                    {
                        if (angleCell != null) angleCell.ResultIU = origAngle;
                        if (flipXCell != null) flipXCell.ResultIU = origFlipX;
                        if (flipYCell != null) flipYCell.ResultIU = origFlipY;
                    }
                    catch (COMException) { }
                }
            }
            finally
            {
                if (angleCell != null) Marshal.ReleaseComObject(angleCell);
                if (flipXCell != null) Marshal.ReleaseComObject(flipXCell);
                if (flipYCell != null) Marshal.ReleaseComObject(flipYCell);

                // Delete failures are ignored so cleanup never replaces the outcome of the
                // conversion.
                if (tempPng != null) { try { File.Delete(tempPng); } catch { /* ignored */ } }
                if (tempEmf != null) { try { File.Delete(tempEmf); } catch { /* ignored */ } }
            }
        }

        /// <summary>
        /// Repairs the transform matrices of an exported Visio SVG file.
        /// Unexpected cases are logged as warnings, all other diagnostics as debug entries.
        /// </summary>
        internal static void RepairSvgExport(string fileName)
        {
            try
            {
                // Anything that is not an existing .svg file returns at once, which lets the
                // export methods call this after every export whatever the format.
                if (string.IsNullOrEmpty(fileName)) return;
                if (!string.Equals(Path.GetExtension(fileName), ".svg", StringComparison.OrdinalIgnoreCase)) return;
                if (!File.Exists(fileName)) return;

                // The logger may be absent, in which case the diagnostic callback drops every
                // message.
                ServiceRegistry.TryGet<IAddInLoggingService>(out var log);
                Action<string> onDiagnostic = msg =>
                {
                    if (log == null) return;
                    // Messages containing "UNEXPECTED FACTOR" or "ABORT" become warnings tagged
                    // with the file name; every other message goes to debug without it.
                    if (msg.Contains("UNEXPECTED FACTOR") || msg.Contains("ABORT"))
                        log.AddWarning($"{msg} [{Path.GetFileName(fileName)}]");
                    else
                        log.AddDebug(msg);
                };

                var repaired = Helpers.VisioSvgMatrixRepair.RepairFile(fileName, onDiagnostic);
                // An information entry is written only when at least one matrix was repaired.
                if (repaired > 0)
                {
                    log?.AddInformation($"Repaired {repaired} Visio SVG transform matrices in {Path.GetFileName(fileName)}");
                }
            }
            catch (Exception ex)
            {
                // Never let the repair break the export pipeline: the un-repaired SVG is still usable.
                if (ServiceRegistry.TryGet<IAddInLoggingService>(out var log))
                {
                    log.AddError($"Visio SVG matrix repair failed for {fileName}; the unrepaired export was kept.", ex);
                }
            }
        }

        /// <summary>
        /// 'Visio page Export' implementálása tetszőleges számú újrapróbálkozással.
        /// </summary>
        public static void ExportRetry(
            this Page page,
            string fileName,
            bool excludeBoundingBox = false,
            int maxRetries = 5,
            int delayMs = 200,
            double rasterDpi = 300.0)
        {
            Shape boundingBox = null;
            Application application = null;
            ApplicationSettings settings = null;
            int undoScopeId = -1;

            // The format follows from the extension alone: .emf takes the EMF path, raster
            // extensions get the DPI override when rasterDpi is positive, and anything else, such
            // as .svg, is exported with the current settings.
            var extension = Path.GetExtension(fileName);
            var isEmf = string.Equals(extension, ".emf", StringComparison.OrdinalIgnoreCase);
            var isRaster = rasterDpi > 0 && RasterExtensions.Contains(extension);

            Microsoft.Office.Interop.Visio.VisRasterExportResolution savedResMode = VisRasterExportResolution.visRasterUseScreenResolution;
            double savedResX = 0, savedResY = 0;
            VisRasterExportResolutionUnits savedResUnit = VisRasterExportResolutionUnits.visRasterPixelsPerInch;
            VisRasterExportSize savedSizeMode = VisRasterExportSize.visRasterFitToScreenSize;
            double savedW = 0, savedH = 0;
            VisRasterExportSizeUnits savedSizeUnit = VisRasterExportSizeUnits.visRasterPixel;

            try
            {
                if (isEmf || isRaster)
                {
                    // The application is fetched only when an undo scope or a settings change will
                    // need it.
                    application = page.Application;
                }

                if (isEmf)
                {
                    if (ConvertBitmapsOnEmfExport)
                    {
                        // A non-positive rasterDpi never reaches the conversion; 300 is used
                        // instead.
                        undoScopeId = page.ConvertBitmapShapesToEmf(rasterDpi > 0 ? rasterDpi : 300);
                    }

                    // excludeBoundingBox lets ExportToEmf supply its own box without a second one
                    // being added here.
                    if (!excludeBoundingBox)
                    {
                        boundingBox = page.EnsureCorrectEMFExport();
                    }
                }

                if (isRaster)
                {
                    settings = application.Settings;
                    // The current resolution and size are read first so the finally can restore
                    // them; the size keeps its old width, height and unit and only its mode
                    // switches to fit-to-source.
                    settings.GetRasterExportResolution(out savedResMode, out savedResX, out savedResY, out savedResUnit);
                    settings.GetRasterExportSize(out savedSizeMode, out savedW, out savedH, out savedSizeUnit);

                    settings.SetRasterExportResolution(
                        VisRasterExportResolution.visRasterUseCustomResolution,
                        rasterDpi, rasterDpi, VisRasterExportResolutionUnits.visRasterPixelsPerInch);
                    settings.SetRasterExportSize(
                        VisRasterExportSize.visRasterFitToSourceSize,
                        savedW, savedH, savedSizeUnit);
                }

                var retryCount = 0;

                // With maxRetries 5 and delayMs 200 there are at most six Export attempts, with
                // waits of 200, 400, 600, 800 and 1000 ms between them, 3 s in all; the sixth
                // failure propagates. Only COM and SEH exceptions are retried.
                while (true)
                {
                    try
                    {
                        page.Export(fileName);
                        // Both repair passes sit inside the retried block, so a COM or SEH failure
                        // in them triggers a fresh export; RepairSvgExport catches its own errors.
                        RepairSvgExport(fileName);
                        ImageHelper.RepairEmfFrame(fileName);
                        break;
                    }
                    catch (Exception exception) when ((exception is SEHException || exception is COMException) && retryCount < maxRetries)
                    {
                        retryCount++;
                        Thread.Sleep(delayMs * retryCount);
                    }
                }
            }
            finally
            {
                // Restore Visio raster export settings
                if (settings != null)
                {
                    settings.SetRasterExportResolution(savedResMode, savedResX, savedResY, savedResUnit);
                    settings.SetRasterExportSize(savedSizeMode, savedW, savedH, savedSizeUnit);
                    Marshal.ReleaseComObject(settings);
                }

                // The temporary EMF box is deleted before the conversion undo scope is ended.
                if (boundingBox != null)
                {
                    boundingBox.Delete();
                    Marshal.ReleaseComObject(boundingBox);
                }

                // End the bitmap conversion undo scope without keeping its changes.
                if (undoScopeId >= 0)
                {
                    // application is set here, because the scope can only have been opened on the
                    // EMF path, which fetched it.
                    application.EndUndoScope(undoScopeId, false);
                }

                if (application != null) Marshal.ReleaseComObject(application);
            }
        }

        /// <summary>
        /// 'Visio page Export' implementálása selection alapján tetszőleges számú újrapróbálkozással.
        /// </summary>
        public static void ExportAsSelectionRetry(
            this Page page,
            string fileName,
            bool excludeBackground = false,
            bool excludeBoundingBox = false,
            int maxRetries = 5,
            int delayMs = 200,
            double rasterDpi = 300.0)
        {
            Selection selection = null;
            Shape shapeBoundingBox = null;
            Application application = null;
            ApplicationSettings settings = null;
            var undoScopeId = -1;
            var backgroundUndoScopeId = -1;

            var extension = Path.GetExtension(fileName);
            var isEmf = string.Equals(extension, ".emf", StringComparison.OrdinalIgnoreCase);
            var isRaster = rasterDpi > 0 && RasterExtensions.Contains(extension);

            Microsoft.Office.Interop.Visio.VisRasterExportResolution savedResMode = VisRasterExportResolution.visRasterUseScreenResolution;
            double savedResX = 0, savedResY = 0;
            VisRasterExportResolutionUnits savedResUnit = VisRasterExportResolutionUnits.visRasterPixelsPerInch;
            VisRasterExportSize savedSizeMode = VisRasterExportSize.visRasterFitToScreenSize;
            double savedW = 0, savedH = 0;
            VisRasterExportSizeUnits savedSizeUnit = VisRasterExportSizeUnits.visRasterPixel;

            try
            {
                // The application is also needed when excludeBackground is set, since that path
                // opens its own undo scope.
                if (isEmf || isRaster || excludeBackground)
                    application = page.Application;

                if (excludeBackground)
                {
                    // The layer goes with its shapes only inside this undo scope, which the finally
                    // ends without keeping its changes, so the page gets its background back.
                    backgroundUndoScopeId = application.BeginUndoScope("ExcludeBackground");
                    // RemoveLayer deletes the Background layer together with its shapes, so they
                    // are absent from the selection taken below.
                    page.RemoveLayer("Background");
                }

                if (isEmf)
                {
                    if (ConvertBitmapsOnEmfExport)
                    {
                        undoScopeId = page.ConvertBitmapShapesToEmf(rasterDpi > 0 ? rasterDpi : 300);
                    }

                    if (!excludeBoundingBox)
                        shapeBoundingBox = page.EnsureCorrectEMFExport();
                }

                // The selection is taken after background removal, bitmap conversion and the
                // bounding box, so it reflects all three.
                selection = page.CreateSelection(VisSelectionTypes.visSelTypeAll, VisSelectMode.visSelModeSkipSuper, Type.Missing);

                if (isEmf && shapeBoundingBox != null)
                {
                    // Make sure the bounding box is part of the selection
                    selection.Select(shapeBoundingBox, (short)VisSelectArgs.visSelect);
                }

                if (isRaster)
                {
                    settings = application.Settings;
                    settings.GetRasterExportResolution(out savedResMode, out savedResX, out savedResY, out savedResUnit);
                    settings.GetRasterExportSize(out savedSizeMode, out savedW, out savedH, out savedSizeUnit);

                    settings.SetRasterExportResolution(
                        VisRasterExportResolution.visRasterUseCustomResolution,
                        rasterDpi, rasterDpi, VisRasterExportResolutionUnits.visRasterPixelsPerInch);
                    settings.SetRasterExportSize(
                        VisRasterExportSize.visRasterFitToSourceSize,
                        savedW, savedH, savedSizeUnit);
                }

                // Same retry timing as ExportRetry: at most six attempts with waits growing by
                // delayMs each time.
                var retryCount = 0;

                while (true)
                {
                    try
                    {
                        // Selection.Export writes only the selected shapes, so the output extent
                        // follows the selection rather than the page.
                        selection.Export(fileName);
                        RepairSvgExport(fileName);
                        ImageHelper.RepairEmfFrame(fileName);
                        break;
                    }
                    catch (Exception exception) when ((exception is SEHException || exception is COMException) && retryCount < maxRetries)
                    {
                        retryCount++;
                        Thread.Sleep(delayMs * retryCount);
                    }
                }
            }
            finally
            {
                // Restore Visio raster export settings
                if (settings != null)
                {
                    settings.SetRasterExportResolution(savedResMode, savedResX, savedResY, savedResUnit);
                    settings.SetRasterExportSize(savedSizeMode, savedW, savedH, savedSizeUnit);
                    Marshal.ReleaseComObject(settings);
                }

                if (shapeBoundingBox != null)
                {
                    shapeBoundingBox.Delete();
                    Marshal.ReleaseComObject(shapeBoundingBox);
                }

                if (selection != null) Marshal.ReleaseComObject(selection);

                // End the bitmap conversion undo scope without keeping its changes.
                if (undoScopeId >= 0)
                {
                    application.EndUndoScope(undoScopeId, false);
                }

                // The scopes are ended in reverse order of opening: the conversion scope first,
                // then the background scope opened before it, both without keeping changes, so the
                // background shapes come back last.
                if (backgroundUndoScopeId >= 0)
                {
                    application.EndUndoScope(backgroundUndoScopeId, false);
                }

                if (application != null) Marshal.ReleaseComObject(application);
            }
        }

        /// <summary>
        /// Téglalap rajzolása a nyomtatható területre; érvénytelen terület vagy hiba esetén a teljes oldalra.
        /// </summary>
        public static Shape SafeDrawRectangle(this Page page)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            // Both values come from the page sheet in inches, and each call fetches and releases
            // the sheet separately.
            var pageSize = page.GetSizeF();
            var printable = page.GetPrintableArea();

            // Fallback: nulla vagy negatív méretű nyomtatható terület esetén a teljes oldal
            bool badPrintable =
                printable.Width <= 0 ||
                printable.Height <= 0 ||
                printable.Right <= printable.Left ||
                printable.Bottom <= printable.Top;

            // Margins adding up to the page size or more make the area empty or negative: 5 in
            // left and right margins on an 8.5 in page give width -1.5, and the full page is drawn
            // instead after a warning.
            if (badPrintable)
            {
                ServiceRegistry.MessageService.HandleWarning(
                    $"Printable area is invalid (W={printable.Width}, H={printable.Height}). " +
                    $"Using full page bounds ({pageSize.Width} x {pageSize.Height}).",
                    nameof(SafeDrawRectangle), true);

                return page.DrawRectangle(0, 0, pageSize.Width, pageSize.Height);
            }

            try
            {
                // DrawRectangle takes two corners; Top here is the RectangleF's Y, the bottom
                // margin, and Bottom is Y plus height. With 8.5 × 11 in and 0.5 in margins the
                // rectangle runs from (0.5, 0.5) to (8, 10.5).
                return page.DrawRectangle(
                    printable.Left,
                    printable.Top,
                    printable.Right,
                    printable.Bottom);
            }
            catch (COMException ex)
            {
                // A COM failure on the printable rectangle falls back to the full page after a
                // warning; a failure on that second call is not caught.
                ServiceRegistry.MessageService.HandleWarning(
                    $"DrawRectangle failed with 0x{ex.ErrorCode:X8} for rect " +
                    $"({printable.Left}, {printable.Top}, {printable.Right}, {printable.Bottom}). " +
                    $"Using full page bounds (0, 0, {pageSize.Width}, {pageSize.Height}).",
                    nameof(SafeDrawRectangle), true);

                return page.DrawRectangle(0, 0, pageSize.Width, pageSize.Height);
            }
        }
    }
}
