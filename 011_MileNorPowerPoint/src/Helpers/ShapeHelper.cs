/*
 * Helpers that drive Visio and PowerPoint through COM interop: they prune and mirror Visio shapes,
 * edit layers and User-section cells, and style, search, flip, copy and paste PowerPoint shapes.
 * Almost every method takes a COM object from a property or indexer, uses it, and then frees it
 * with Marshal.ReleaseComObject, so callers only own the shapes these helpers hand back, such as
 * the result of FindTitleShape or PasteSpecial. COM collections are walked with 1-based indices.
 * Where items are deleted, the code either collects them first and deletes after the scan, or
 * walks backward. The class keeps no state between calls beyond its constant cell indexes.
 */
using Microsoft.Office.Core;
using MileNor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using Drawing = System.Drawing;
using System.Windows.Media;
using System.Linq;

namespace MileNor.PowerPoint.Helpers
{
    using Visio = Microsoft.Office.Interop.Visio;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    internal static class ShapeHelper
    {
        /// <summary>
        /// Section, row and cell indexes for the page-sheet cells that RemoveShapesNotOnPage reads
        /// for page width and height; that method also passes pageRow to get_RowCount and
        /// get_RowType, and compares the row type with infiniteLine.
        /// </summary>
        const short pageSection = 1;
        const short pageRow = 10;
        const short pageWidthCell = 0;
        const short pageHeightCell = 1;
        const short infiniteLine = 141;

        /// <summary>
        /// Together with the entries of resizeCellLocks, these address the cells that
        /// AllowSelectResize resets on each shape.
        /// </summary>
        const short sectionObject = 1;
        const short rowLock = 15;

        /// <summary>
        /// Deletes from the given collection each shape that either passes the infiniteLine row
        /// check or has bounds that fall fully outside the page rectangle while not sitting on a
        /// layer named "Background". Shapes inside or touching the page are kept.
        /// </summary>
        internal static void RemoveShapesNotOnPage(this Visio.Page page, Visio.Shapes shapes)
        {
            var pageSheet = page.PageSheet;
            var pageHeight = pageSheet[pageSection, pageRow, pageHeightCell].ResultIU;
            var pageWidth = pageSheet[pageSection, pageRow, pageWidthCell].ResultIU;
            // The page is modelled as a rectangle anchored at the origin in internal units; a page
            // 8.5 wide and 11 high gives Rect(0, 0, 8.5, 11), and each shape's bounds are tested
            // against it.
            var pageRect = new Rect(0, 0, pageWidth, pageHeight);

            // The page sheet is only needed for the two size reads, so it is freed before the
            // shape loop starts.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pageSheet);

            var shapesToRemove = new List<Visio.Shape>();

            // Nothing is deleted inside this loop, so index i keeps pointing at the same shapes
            // while shapes.Count is re-read on each pass.
            for (var i = 1; i <= shapes.Count; ++i)
            {
                var shape = shapes[i];
                // A shape counts here when the pageRow section has more than one row and row 1 has
                // the infiniteLine type; such a shape is queued for removal without any bounds
                // test.
                if (shape.get_RowCount(pageRow) > 1 && shape.get_RowType(pageRow, 1) == infiniteLine)
                {
                    shapesToRemove.Add(shape);
                    continue;
                }

                // Bounds come from SizePosition with its second argument true, and the shape is
                // removed only when it misses the page and is not a background-layer shape.
                var shapePosition = new SizePosition(shape, true);
                if (!pageRect.IntersectsWith(shapePosition.RectBounds) && !IsBackgroundShape(shape))
                {
                    shapesToRemove.Add(shape);
                }
                else
                {
                    // Kept shapes are released at once; queued shapes keep their reference until
                    // Delete has run on them below.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
            }

            // Deletion waits until the scan ends because removing a shape during the indexed loop
            // would shift the later shapes down and some would be skipped.
            foreach (var shape in shapesToRemove)
            {
                shape.Delete();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
        }

        #region -- Style --
        /// <summary>
        /// Packs a WPF color into the integer Office expects, with red in the low byte and blue in
        /// the high byte; alpha is dropped. Example: R=255, G=0, B=0 gives 255, and R=0, G=0, B=255
        /// gives 255*65536 = 16711680.
        /// </summary>
        internal static int ToRGB(this Color color)
        {
            return (color.B * 65536 + color.G * 256 + color.R);
        }

        /// <summary>
        /// Writes only the fill's fore color, converted by ToRGB; the fill's type and visibility
        /// are left as they are.
        /// </summary>
        internal static void SetFillColor(this PowerPoint.Shape shape, Color color)
        {
            var fillFormat = shape.Fill;
            var colorFormat = fillFormat.ForeColor;
            colorFormat.RGB = ToRGB(color);

            System.Runtime.InteropServices.Marshal.ReleaseComObject(colorFormat);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(fillFormat);
        }

        /// <summary>
        /// Patterned is called before the color is written, so the pattern type is already in place
        /// when its fore color is set.
        /// </summary>
        internal static void SetFillPattern(this PowerPoint.Shape shape, MsoPatternType patternType, Color color)
        {
            var fillFormat = shape.Fill;
            fillFormat.Patterned(patternType);
            var colorFormat = fillFormat.ForeColor; // Only affects the foreground of the pattern.
            colorFormat.RGB = ToRGB(color);

            System.Runtime.InteropServices.Marshal.ReleaseComObject(colorFormat);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(fillFormat);
        }

        /// <summary>
        /// Hides the outline by turning the line's visibility off; weight and color stay as they
        /// were, and SetLine or SetLineColor can still change them.
        /// </summary>
        internal static void HideLine(this PowerPoint.Shape shape)
        {
            var lineFormat = shape.Line;
            lineFormat.Visible = MsoTriState.msoFalse;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
        }

        /// <summary>
        /// Turns the fill's visibility off and leaves its color and pattern settings unchanged.
        /// </summary>
        internal static void NoFill(this PowerPoint.Shape shape)
        {
            var fillFormat = shape.Fill;
            fillFormat.Visible = MsoTriState.msoFalse;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(fillFormat);
        }

        /// <summary>
        /// Changes only the line's fore color; SetLine below also sets the weight.
        /// </summary>
        internal static void SetLineColor(this PowerPoint.Shape shape, Color color)
        {
            var lineFormat = shape.Line;
            var colorFormat = lineFormat.ForeColor;
            colorFormat.RGB = ToRGB(color);

            System.Runtime.InteropServices.Marshal.ReleaseComObject(colorFormat);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
        }

        /// <summary>
        /// Sets the weight before the color, both on the same LineFormat, which is freed after the
        /// color format.
        /// </summary>
        internal static void SetLine(this PowerPoint.Shape shape, Color color, float weight)
        {
            var lineFormat = shape.Line;
            lineFormat.Weight = weight;
            var colorFormat = lineFormat.ForeColor;
            colorFormat.RGB = ToRGB(color);

            System.Runtime.InteropServices.Marshal.ReleaseComObject(colorFormat);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
        }
        #endregion

        #region -- set text --
        /// <summary>
        /// Puts the text in through TextEffect rather than TextRange, then turns off word wrap and
        /// zeroes all four margins so the text sits against the shape's edges. Alignment is left
        /// alone here, unlike in SetTextFrame.
        /// </summary>
        internal static void SetText(this PowerPoint.Shape shape, string text)
        {
            var textEffectFormat = shape.TextEffect;
            textEffectFormat.Text = text;

            var textFrame = shape.TextFrame;
            textFrame.WordWrap = MsoTriState.msoFalse;
            textFrame.MarginLeft = 0;
            textFrame.MarginRight = 0;
            textFrame.MarginTop = 0;
            textFrame.MarginBottom = 0;

            var textRange = textFrame.TextRange;

            System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(textEffectFormat);
        }

        /// <summary>
        /// Turns off wrapping, zeroes the margins, and centers the text both vertically and
        /// horizontally before it writes the text through TextRange.
        /// </summary>
        internal static void SetTextFrame(this PowerPoint.Shape shape, string text)
        {
            var textFrame = shape.TextFrame;
            textFrame.WordWrap = MsoTriState.msoFalse;
            textFrame.MarginLeft = 0;
            textFrame.MarginRight = 0;
            textFrame.MarginTop = 0;
            textFrame.MarginBottom = 0;
            textFrame.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
            textFrame.HorizontalAnchor = MsoHorizontalAnchor.msoAnchorCenter;

            var textRange = textFrame.TextRange;
            textRange.Text = text;

            System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame);
        }

        internal static void SetFontColor(this PowerPoint.Shape shape, Drawing.Font font, Color color)
        {
            // Splits the System.Drawing font style flags into three booleans with StyleSetBool.
            // Strikeout is not passed on, and the color comes from the parameter, not the font.
            // Example: Bold | Italic gives bold=true, italic=true, underline=false.
            SetFontColor(shape, font.Name, font.Size, StyleSetBool(font.Style, Drawing.FontStyle.Bold), StyleSetBool(font.Style, Drawing.FontStyle.Italic), StyleSetBool(font.Style, Drawing.FontStyle.Underline), color);
        }

        /// <summary>
        /// Formats the entire TextRange of the shape's frame: name, size, bold, italic, underline
        /// and color all apply to whatever text the frame holds when the call is made.
        /// </summary>
        internal static void SetFontColor(this PowerPoint.Shape shape, string name, float size, bool bold, bool italic, bool underline, Color color)
        {
            var textFrame = shape.TextFrame;
            var textRange = textFrame.TextRange;
            var pfont = textRange.Font;

            var colorFormat = pfont.Color;

            pfont.Name = name;
            pfont.Size = size;
            // The booleans map onto MsoTriState, so a value of false clears the style instead of
            // leaving it mixed.
            pfont.Bold = bold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            pfont.Italic = italic ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            pfont.Underline = underline ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            colorFormat.RGB = ToRGB(color);

            System.Runtime.InteropServices.Marshal.ReleaseComObject(colorFormat);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pfont);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame);
        }
        #endregion

        /// <summary>
        /// Walks a slide's shape collection. Group shapes are searched through their GroupItems, to
        /// any depth, via the GroupShapes overload, and every other shape goes to the single-shape
        /// overload. A null collection does nothing.
        /// </summary>
        internal static void ConvertToSolidArrows(PowerPoint.Shapes shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    PowerPoint.Shape shape = shapes[i];

                    // A group's own line is never inspected; only the shapes it contains are,
                    // which keeps nested groups working.
                    if (shape.Type == MsoShapeType.msoGroup)
                    {
                        var groupItems = shape.GroupItems;
                        ConvertToSolidArrows(groupItems);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(groupItems);
                    }
                    else
                    {
                        ConvertToSolidArrows(shape);

                    }

                    // Each shape is freed after it, and any children, have been handled; the
                    // collection passed in stays the caller's.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Uses the same recursive walk as ConvertToSolidArrows, but removes end arrowheads instead
        /// of restyling them.
        /// </summary>
        internal static void RemoveEndStyle(PowerPoint.Shapes shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    PowerPoint.Shape shape = shapes[i];

                    if (shape.Type == MsoShapeType.msoGroup)
                    {
                        var groupItems = shape.GroupItems;
                        RemoveEndStyle(groupItems);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(groupItems);
                    }
                    else
                    {
                        RemoveEndStyle(shape);
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
            }
        }
        /// <summary>
        /// Deletes the top-level shapes whose ExcludeFromParsing tag reads true through GetTagBool.
        /// Shapes inside groups are not checked, and a null collection does nothing.
        /// </summary>
        internal static void RemoveShapesMarkedAsExclude(PowerPoint.Shapes shapes)
        {
            if (shapes != null)
            {
                var excludedShapes = new List<PowerPoint.Shape>();
                for (int i = 1; i <= shapes.Count; i++)
                {
                    PowerPoint.Shape shape = shapes[i];

                    if (shape.GetTagBool("ExcludeFromParsing"))
                    {
                        excludedShapes.Add(shape);
                    }
                    else
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                }
                // Deletion runs only after the indexed scan, so removing a shape cannot shift the
                // ones not yet read.
                foreach (var item in excludedShapes)
                {
                    item.Delete();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(item);
                }
            }
        }

        /// <summary>
        /// True when any of the shape's layers has the universal name "Background", compared
        /// exactly and with case. A shape on no layers gives false.
        /// </summary>
        private static bool IsBackgroundShape(Visio.Shape shape)
        {
            var isBackgroundShape = false;
            for (short i = 1; i <= shape.LayerCount; i++)
            {
                var layer = shape.get_Layer(i);
                if (layer.NameU == "Background")
                {
                    isBackgroundShape = true;
                    break;
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(layer);
            }

            return isBackgroundShape;
        }

        /// <summary>
        /// Same walk as the Shapes overload, for the children of a group; it recurses for groups
        /// nested inside groups.
        /// </summary>
        private static void ConvertToSolidArrows(PowerPoint.GroupShapes shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];

                    if (shape.Type == MsoShapeType.msoGroup)
                    {
                        var groupItems = shape.GroupItems;
                        ConvertToSolidArrows(groupItems);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(groupItems);
                    }
                    else
                    {
                        ConvertToSolidArrows(shape);

                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Only shapes that IsLine accepts are touched, and only their end arrowhead; the begin
        /// arrowhead is never changed.
        /// </summary>
        private static void ConvertToSolidArrows(PowerPoint.Shape shape)
        {
            if (IsLine(shape))
            {
                // line
                PowerPoint.LineFormat lf = shape.Line;
                // Open, stealth and mixed ends become a narrow, short triangle. Ends that are
                // already triangles, or are none, oval or diamond, are left as they are, so a call
                // on a converted line changes nothing.
                switch (lf.EndArrowheadStyle)
                {
                    case MsoArrowheadStyle.msoArrowheadStyleMixed:
                    case MsoArrowheadStyle.msoArrowheadOpen:
                    case MsoArrowheadStyle.msoArrowheadStealth:
                        lf.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadTriangle;
                        lf.EndArrowheadWidth = MsoArrowheadWidth.msoArrowheadNarrow;
                        lf.EndArrowheadLength = MsoArrowheadLength.msoArrowheadShort;
                        break;
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(lf);
            }
        }

        /// <summary>
        /// Recursive walk over a group's children for RemoveEndStyle, matching the GroupShapes
        /// overload of ConvertToSolidArrows.
        /// </summary>
        private static void RemoveEndStyle(PowerPoint.GroupShapes shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];

                    if (shape.Type == MsoShapeType.msoGroup)
                    {
                        var groupItems = shape.GroupItems;
                        RemoveEndStyle(groupItems);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(groupItems);
                    }
                    else
                    {
                        RemoveEndStyle(shape);
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Only lines as judged by IsLine are changed, and only their end arrowhead.
        /// </summary>
        private static void RemoveEndStyle(PowerPoint.Shape shape)
        {
            if (IsLine(shape))
            {
                PowerPoint.LineFormat lf = shape.Line;
                // Triangle, open, stealth, oval and mixed ends are set to none; a diamond end is
                // not in the list and stays.
                switch (lf.EndArrowheadStyle)
                {
                    case MsoArrowheadStyle.msoArrowheadStyleMixed:
                    case MsoArrowheadStyle.msoArrowheadTriangle:
                    case MsoArrowheadStyle.msoArrowheadOpen:
                    case MsoArrowheadStyle.msoArrowheadStealth:
                    case MsoArrowheadStyle.msoArrowheadOval:
                        lf.EndArrowheadStyle = MsoArrowheadStyle.msoArrowheadNone;
                        break;
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(lf);
            }
        }

        /// <summary>
        /// For each cell index in resizeCellLocks, reads the cell in section sectionObject, row
        /// rowLock, and writes 0 only when it is exactly 1. It then recurses into the shape's
        /// sub-shapes, so every level of a group is handled. A null shape does nothing.
        /// </summary>
        public static void AllowSelectResize(Visio.Shape shape)
        {
            if (shape != null)
            {
                foreach (var resizeCellLock in resizeCellLocks)
                {
                    var resizeLock = shape[sectionObject, rowLock, resizeCellLock];
                    // Only a value of exactly 1 is rewritten; any other value, including formulas
                    // that give something else, stays untouched.
                    if (resizeLock.ResultIU == 1)
                    {
                        resizeLock.ResultIU = 0;
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(resizeLock);
                }

                // This call and the Shapes overload below call each other, so the walk goes
                // depth-first through nested groups.
                var container = shape.Shapes;
                AllowSelectResize(container);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(container);
            }
        }

        /// <summary>
        /// Applies AllowSelectResize to each shape in the collection and frees each one afterward;
        /// a null or empty collection does nothing.
        /// </summary>
        public static void AllowSelectResize(this Visio.Shapes shapes)
        {
            if (shapes != null && shapes.Count > 0)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];
                    AllowSelectResize(shape);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                }
            }
        }

        // gets the first 'valid' title text shape that is closest to the top of the source drawing page
        internal static Visio.Shape FindTitleShape(this Visio.Shapes shapes)
        {
            // Visio page Y grows upward, so the highest shape is the one with the largest page Y.
            // The search starts at -1, so a shape whose pin maps to -1 or lower is never chosen.
            Visio.Shape titleShape = null;
            double lastPageY = -1;

            // The search flattens the whole tree, so text inside groups can also be chosen.
            IEnumerable<Visio.Shape> allShapes = GetAllShapes(shapes);

            if (allShapes != null)
            {
                foreach (Visio.Shape shape in allShapes)
                {
                    SizePosition sizePosition = new SizePosition(shape, false);
                    double pageX;
                    double pageY;
                    // Converts the shape's own pin coordinates into page coordinates, so shapes
                    // inside groups are compared on the same axis as top-level ones.
                    shape.XYToPage(sizePosition.PinX.Value, sizePosition.PinY.Value, out pageX, out pageY);
                    var shapeText = shape.Text;

                    // A candidate needs text at least 4 characters long. The comparison is strict,
                    // so of two shapes at the same height the one listed first wins. Example: "Q3"
                    // at Y 10 is skipped for its length, and "Title" at Y 9 beats "Agenda" at Y 5.
                    if (pageY > lastPageY && !string.IsNullOrEmpty(shape.Text) && shape.Text.Length > 3)
                    {
                        // A newly chosen shape replaces the old one, which is freed, so only the
                        // returned shape stays referenced and the caller must release it; the
                        // result is null when no shape qualifies.
                        if (titleShape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(titleShape);
                        lastPageY = pageY;
                        titleShape = shape;
                    }
                    else
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                }
            }

            return titleShape;
        }

        /// <summary>
        /// PowerPoint Top grows downward, so the top-most shape is the one with the smallest Top,
        /// and the search starts at double.MaxValue. Only top-level shapes with a text frame are
        /// considered, and the same rule of at least 4 characters applies.
        /// </summary>
        internal static PowerPoint.Shape FindTitleShape(this PowerPoint.Shapes shapes)
        {
            PowerPoint.Shape titleShape = null;
            double lastPageY = double.MaxValue;
            for (int i = 1; i <= shapes.Count; i++)
            {
                PowerPoint.Shape shape = shapes[i];
                if (shape.HasTextFrame == MsoTriState.msoTrue)
                {
                    var textEffect = shape.TextEffect;
                    var text = textEffect.Text;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(textEffect);
                    // The strict comparison keeps the first shape at a given Top. The returned
                    // shape is not released here, so it belongs to the caller.
                    if (shape.Top < lastPageY && !string.IsNullOrEmpty(text) && text.Length > 3)
                    {
                        if (titleShape != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(titleShape);
                        lastPageY = shape.Top;
                        titleShape = shape;
                    }
                    else
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    }
                }
            }

            return titleShape;
        }

        /// <summary>
        /// Deletes every layer of the page whose visLayerVisible cell is nonzero and leaves hidden
        /// layers. Delete(0) removes only the layer itself, so its shapes stay on the page.
        /// </summary>
        internal static void RemoveLayerFromShapes(this Visio.Page fromPage)
        {
            if (fromPage != null)
            {
                Visio.Layers layers = fromPage.Layers;
                if (layers != null)
                {
                    // The loop runs from the last layer to the first because each delete shifts
                    // the later layers down one index.
                    for (int i = layers.Count; i > 0; i--)
                    {
                        Visio.Layer l = layers[i];
                        if (l != null)
                        {
                            Visio.Cell visibleCell = l[visLayerVisible];
                            if (visibleCell.ResultIU != 0)
                                l.Delete(0);

                            System.Runtime.InteropServices.Marshal.ReleaseComObject(visibleCell);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(l);
                        }
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(layers);
                }
            }
        }

        /// <summary>
        /// Writes 0 into cell 7 of every layer on the page. Nothing is deleted, so the forward loop
        /// is fine.
        /// </summary>
        internal static void UnlockLayers(this Visio.Page fromPage)
        {
            if (fromPage != null)
            {
                Visio.Layers layers = fromPage.Layers;
                if (layers != null)
                {
                    for (int i = 1; i <= layers.Count; i++)
                    {
                        Visio.Layer l = layers[i];
                        if (l != null)
                        {
                            l[7].ResultIU = 0;

                            System.Runtime.InteropServices.Marshal.ReleaseComObject(l);
                        }
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(layers);
                }
            }
        }

        /// <summary>
        /// Always tries "Display.Ends.Layer" first, then each name in fieldLayers. Each existence
        /// check comes before the call to DeleteLayer, which looks the layer up by name. If a name
        /// appears twice in the list, the second check finds nothing and is skipped.
        /// </summary>
        internal static void RemoveLayers(this Visio.Page page, IEnumerable<string> fieldLayers = null)
        {
            if (page != null)
            {
                if (LayerExists(page, "Display.Ends.Layer"))
                {
                    DeleteLayer(page, "Display.Ends.Layer");
                }
                if (fieldLayers != null)
                {
                    foreach (var layerName in fieldLayers)
                    {
                        if (LayerExists(page, layerName))
                        {
                            DeleteLayer(page, layerName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the User-section value with its enclosing quotes stripped. Returns null when the
        /// shape or name is missing or the row does not exist.
        /// </summary>
        public static string GetUserProperyAsString(Visio.Shape container, string property)
        {
            if (container != null && !string.IsNullOrEmpty(property))
            {
                string name = "User." + property;

                if (container.get_CellExistsU(name, 1) != 0)
                {
                    // Reads FormulaU, not a computed result, so a string stored by SetUserProperty
                    // comes back as the literal text between its quotes; for example, the formula
                    // "Hello" with its quotes returns Hello.
                    var cell = container[242, container.get_CellsRowIndex(name), 0];
                    return UnQuoteString(cell.FormulaU);
                }
            }

            return null;
        }

        /// <summary>
        /// Creates the User row when it does not exist, then writes the value as a quoted string
        /// formula. A null or empty property name does nothing.
        /// </summary>
        public static void SetUserProperty(Visio.Shape shape, string property, string value)
        {
            if (shape != null && !string.IsNullOrEmpty(property))
            {
                string propertyName = "User." + property;
                short rowIndex;
                // The lookup uses the prefixed "User." name, while AddNamedRow is given the bare
                // property name, and the row lands in the same section that GetUserProperyAsString
                // reads.
                if (shape.get_CellExistsU(propertyName, 1) == 0)
                {
                    rowIndex = shape.AddNamedRow(242, property, 0);
                }
                else
                {
                    rowIndex = shape.get_CellsRowIndex(propertyName);
                }
                var cell = shape[242, rowIndex, 0];
                // Quoting makes the formula a string literal. A null value gives two quotes with
                // nothing between them, since StringBuilder appends nothing for null, and it reads
                // back as an empty string.
                cell.FormulaU = QuoteString(value);
            }
        }

        /// <summary>
        /// Strips one quote from each end; a value not enclosed in quotes (a plain number, an empty
        /// formula) is returned as it stands.
        /// </summary>
        internal static string UnQuoteString(string value)
        {
            // The value must not be null, because Length is read before anything else. Examples:
            // the value "x" with its quotes returns x, a pair of quotes returns an empty string,
            // and a lone quote character is returned as it stands.
            if (value.Length < 2 || !value.StartsWith("\"") || !value.EndsWith("\"")) return value;
            var sb = new System.Text.StringBuilder(value);
            sb.Remove(0, 1);
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Wraps the value in one double quote at each end without escaping anything inside. For
        /// any non-null value v, UnQuoteString(QuoteString(v)) gives back v.
        /// </summary>
        internal static string QuoteString(string value)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("\"");
            sb.Append(value);
            sb.Append("\"");
            return sb.ToString();
        }

        /// <summary>
        /// Climbs the Parent chain until it reaches a Slide. If a parent is neither a Slide nor a
        /// Shape, the as-cast yields null and the next call returns null, as it does for a null
        /// shape.
        /// </summary>
        internal static PowerPoint.Slide GetContainingSlide(this PowerPoint.Shape shape)
        {
            var parent = shape?.Parent;
            if (parent != null)
            {
                if (parent is PowerPoint.Slide)
                {
                    return (PowerPoint.Slide)parent;
                }

                // Recursion goes one parent per call, so a shape nested at any depth resolves to
                // its slide.
                return GetContainingSlide(parent as PowerPoint.Shape);
            }

            return null;
        }
        /// <summary>
        /// Line shapes and freeforms count as lines, and so do autoshapes that report no nodes;
        /// every other shape type gives false.
        /// </summary>
        internal static bool IsLine(this PowerPoint.Shape shape)
        {
            bool isLine = false;
            if (shape.Type == MsoShapeType.msoLine)
            {
                isLine = true;
            }
            // This check stands apart from the msoLine test above, and a msoLine shape still ends
            // with true because neither branch below applies to it.
            if (shape.Type == MsoShapeType.msoFreeform)
            {
                isLine = true;
            }
            else if (shape.Type == MsoShapeType.msoAutoShape)
            {
                // The node collection is read only for autoshapes, and only its count is used.
                var nodes = shape.Nodes;
                isLine = nodes.Count == 0;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(nodes);
            }

            return isLine;
        }
        /// <summary>
        /// Center of the unrotated bounding box in slide points. Example: Left 100, Width 50, Top
        /// 20, Height 10 gives (125, 25).
        /// </summary>
        internal static Drawing.PointF GetShapeCenter(PowerPoint.Shape shape)
        {
            var x = shape.Left + shape.Width / 2f;
            var y = shape.Top + shape.Height / 2f;
            return new Drawing.PointF(x, y);
        }
        /// <summary>
        /// Returns every shape in the tree as a flat list, each parent ahead of its children. The
        /// caller is left holding a reference to each shape; FindTitleShape frees the ones it does
        /// not return.
        /// </summary>
        static IEnumerable<Visio.Shape> GetAllShapes(Visio.Shapes shapes)
        {
            var list = new List<Visio.Shape>();
            GetAllShapes(shapes, ref list);
            return list;
        }
        /// <summary>
        /// Depth-first walk through each shape's sub-shapes; the list is shared by reference so
        /// that all levels append to one list.
        /// </summary>
        static void GetAllShapes(Visio.Shapes shapes, ref List<Visio.Shape> list)
        {
            if (shapes != null && shapes.Count > 0)
            {
                foreach (Visio.Shape shape in shapes)
                {
                    list.Add(shape);
                    GetAllShapes(shape.Shapes, ref list);
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on the universal name; the loop stops at the first match.
        /// </summary>
        private static bool LayerExists(Visio.Page page, string layerName)
        {
            var exists = false;

            var layers = page.Layers;
            for (int i = 1; i <= layers.Count; i++)
            {
                var layer = page.Layers[i];
                if (layer.NameU == layerName)
                {
                    exists = true;
                    break;
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(layer);
            }
            return exists;
        }

        /// <summary>
        /// Callers check LayerExists first, because the by-name indexer is used without a guard.
        /// </summary>
        private static void DeleteLayer(Visio.Page page, string layerName)
        {
            var layers = page.Layers;
            var layer = layers[layerName];
            layer[7].ResultIU = 0;
            // The argument 1 asks Visio to delete the layer's shapes along with the layer, unlike
            // the 0 passed in RemoveLayerFromShapes.
            layer.Delete(1);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(layer);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(layers);
        }

        internal static void SetLineCapSquare(this PowerPoint.Shape line)
        {
            var lineFormat = line.Line;
            // there's no msoCapSquare, odd, but toggling the line does the same
            lineFormat.DashStyle = MsoLineDashStyle.msoLineSquareDot;
            // The line always ends up solid, so any dash pattern set earlier is lost.
            lineFormat.DashStyle = MsoLineDashStyle.msoLineSolid;

            System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
        }

        internal static void SetLineJoinStyle(this PowerPoint.Shape line, MsoLineJoinStyle style)
        {
            var lineFormat = line.Line;

            System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
        }

        internal static void SetEndArrowType(this PowerPoint.Shape line, MsoArrowheadStyle arrowType)
        {
            var lineFormat = line.Line;
            lineFormat.EndArrowheadStyle = arrowType;

            System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
        }

        internal static void SetBeginArrowType(this PowerPoint.Shape line, MsoArrowheadStyle arrowType)
        {
            var lineFormat = line.Line;
            lineFormat.BeginArrowheadStyle = arrowType;

            System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
        }

        /// <summary>
        /// Weight is in points, the unit PowerPoint uses for LineFormat.Weight.
        /// </summary>
        internal static void SetLineWidth(this PowerPoint.Shape line, float lineWidth)
        {
            var lineFormat = line.Line;
            lineFormat.Weight = lineWidth;

            System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
        }

        internal static void SetDashStyle(this PowerPoint.Shape shape)
        {
            var lineFormat = shape.Line;
            //there's no msoCapSquare, odd, but toggling the line does the same
            lineFormat.DashStyle = MsoLineDashStyle.msoLineSquareDot;
            // The line ends up with the system dotted style after passing through the square-dot
            // style, the same toggle that SetLineCapSquare uses.
            lineFormat.DashStyle = MsoLineDashStyle.msoLineSysDot;

            System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
        }

        internal static void SetDashStyleLong(this PowerPoint.Shape shape)
        {
            var lineFormat = shape.Line;
            lineFormat.DashStyle = MsoLineDashStyle.msoLineLongDash;

            System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
        }

        /// <summary>
        /// Mirrors every unlocked shape across the middle of an area of the given size: always left
        /// to right, and top to bottom too when flipBoth is set. It works in three passes: record
        /// connector endpoints and detach them, move and flip the shapes, then reattach each
        /// connector to its recorded sites and free all references.
        /// </summary>
        internal static void FlipShapes(this PowerPoint.Shapes shapes, Size size, bool flipBoth)
        {
            // beginMiddle is the horizontal axis (half the height) used for vertical mirroring,
            // and endMiddle is the vertical axis (half the width) used for horizontal mirroring.
            var beginMiddle = (size.Height / 2);
            var endMiddle = (size.Width / 2);

            var states = new List<ConnectorSite>();

            for (int i = 1; i <= shapes.Count; i++)
            {
                PowerPoint.Shape shape = shapes[i];
                // One record per shape, connector or not, keeps the shape referenced until the
                // final pass frees it.
                var state = new ConnectorSite() { Shape = shape };
                if (shape.Connector == MsoTriState.msoTrue)
                {
                    var cf = shape.ConnectorFormat;
                    state.Format = cf;

                    // Each connected end records its shape and site, then is detached, so moving
                    // shapes in the second pass cannot drag or reroute the connector.
                    if (cf.BeginConnected == MsoTriState.msoTrue)
                    {
                        state.BeginShape = cf.BeginConnectedShape;
                        state.BeginSite = cf.BeginConnectionSite;
                        // temp disconnect
                        cf.BeginDisconnect();
                    }
                    if (cf.EndConnected == MsoTriState.msoTrue)
                    {
                        state.EndShape = cf.EndConnectedShape;
                        state.EndSite = cf.EndConnectionSite;
                        // temp disconnect
                        cf.EndDisconnect();
                    }
                }

                states.Add(state);
            }

            foreach (var item in states)
            {
                var shape = item.Shape;

                // Locked shapes are not moved or flipped, but their connector ends are still
                // detached and reattached.
                if (!IsLocked(shape))
                {
                    // For an arc, adjustments 1 and 2 are set to -180 and 180 while its position
                    // is written, and the recorded values are written back afterward, so the arc
                    // keeps its shape.
                    if (shape.AutoShapeType == MsoAutoShapeType.msoShapeArc)
                    {
                        var adjustments = shape.Adjustments;
                        var currentStart = adjustments[1];
                        var currentEnd = adjustments[2];

                        adjustments[1] = -180;
                        adjustments[2] = 180;

                        // Mirroring puts the new edge at 2*middle - old edge - size. Example:
                        // width 960 gives endMiddle 480, and Left 100 with Width 200 gives 100 +
                        // 760 - 200 = 660, so the right edge lands at 860, which is 960 - 100. Top
                        // changes only when flipBoth is set.
                        shape.Top = (float)(flipBoth ? (shape.Top + ((beginMiddle - shape.Top) * 2)) - (shape.Height) : (shape.Top));
                        shape.Left = (float)(shape.Left + ((endMiddle - shape.Left) * 2) - shape.Width);

                        adjustments[1] = currentStart;
                        adjustments[2] = currentEnd;

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(adjustments);
                    }
                    else
                    {
                        // A failure when writing Top is caught and ignored, so Left is still
                        // mirrored.
                        try
                        {
                            shape.Top = (float)(flipBoth ? (shape.Top + ((beginMiddle - shape.Top) * 2)) - (shape.Height) : (shape.Top));
                        }
                        catch (Exception ex)
                        {
                            var message = ex.Message;
                        }

                        shape.Left = (float)(shape.Left + ((endMiddle - shape.Left) * 2) - shape.Width);
                    }

                    // Only in the left-to-right case do freeform and mixed shapes get a 180-degree
                    // turn. A 180-degree turn combined with the vertical flip below mirrors the
                    // outline left to right.
                    if (!flipBoth &&
                        (shape.AutoShapeType == MsoAutoShapeType.msoShapeNotPrimitive || shape.AutoShapeType == MsoAutoShapeType.msoShapeMixed))
                    {
                        shape.IncrementRotation(180);
                    }

                    // Text boxes, and shapes whose frame holds text, count as text shapes and are
                    // never flipped vertically, so their text is not turned upside down.
                    var isTextShape = false;

                    if (shape.Type == MsoShapeType.msoTextBox) isTextShape = true;
                    if (shape.HasTextFrame == MsoTriState.msoTrue)
                    {
                        var textFrame = shape.TextFrame;

                        var textRange = textFrame.TextRange;
                        if (!string.IsNullOrEmpty(textRange.Text)) isTextShape = true;

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(textFrame);
                    }

                    if (!isTextShape)
                    {
                        shape.Flip(MsoFlipCmd.msoFlipVertical);
                    }

                    // With flipBoth, every moved shape, text shapes included, is also flipped
                    // horizontally.
                    if (flipBoth)
                    {
                        shape.Flip(MsoFlipCmd.msoFlipHorizontal);
                    }
                }
            }

            // The recorded Begin/End sites are reconnected here before the COM references are
            // released.
            foreach (var item in states)
            {
                // Format is set only for connectors, and BeginShape or EndShape only for the ends
                // that were connected, so unconnected ends stay free.
                if (item.Format != null)
                {
                    if (item.BeginShape != null)
                    {
                        item.Format.BeginConnect(item.BeginShape, item.BeginSite);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(item.BeginShape);
                    }
                    if (item.EndShape != null)
                    {
                        item.Format.EndConnect(item.EndShape, item.EndSite);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(item.EndShape);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(item.Format);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(item.Shape);
            }
        }

        /// <summary>
        /// Reads Locked by late binding because it is not used through the typed interface here.
        /// The value -1 is msoTrue. Any failure, or a null result, counts as unlocked.
        /// </summary>
        private static bool IsLocked(PowerPoint.Shape shape)
        {
            bool isLocked = false;
            try
            {
                var lockedObject = shape.GetType().InvokeMember("Locked", BindingFlags.GetProperty, null, shape, null);
                if (lockedObject != null)
                {
                    var locked = Convert.ToInt32(lockedObject);
                    isLocked = locked == -1;
                }
            }
            catch
            { }
            return isLocked;
        }

        /// <summary>
        /// True only when every node's segment is a curve, so a shape with no nodes also gives
        /// true; the first non-curve node ends the scan.
        /// </summary>
        private static bool NeedsRotation(PowerPoint.ShapeNodes nodes)
        {
            var needsRotation = true;
            for (int j = 1; j <= nodes.Count; j++)
            {
                PowerPoint.ShapeNode node = nodes[j];
                if (node.SegmentType != MsoSegmentType.msoSegmentCurve)
                {
                    needsRotation = false;
                    break;
                }

                System.Runtime.InteropServices.Marshal.ReleaseComObject(node);
            }

            return needsRotation;
        }

        /// <summary>
        /// Mirrors each shape in a Visio selection through the center of the selection's bounds by
        /// moving its pin, then toggles both flip cells. The bounds are read once before the loop,
        /// so moving earlier shapes does not move the axis.
        /// </summary>
        internal static void FlipShapesHidden(Visio.Selection selection)
        {
            var sizePosition = new SizePosition(selection, false);
            var boundLeft = sizePosition.Left.Value;
            var boundRight = sizePosition.Right.Value;
            // flipYMarker is the vertical axis halfway between left and right, and flipXMarker is
            // the horizontal axis halfway between top and bottom.
            var flipYMarker = ((boundLeft + boundRight) / 2);

            var boundTop = sizePosition.Top.Value;
            var boundBottom = sizePosition.Bottom.Value;
            var flipXMarker = ((boundTop + boundBottom) / 2);

            for (int i = 1; i <= selection.Count; i++)
            {
                var shape = selection[i];
                var shapeBound = new SizePosition(shape, false);

                // Example on the X axis: selection left 0 and right 10 give axis 5, and a shape at
                // left 1 with width 2 gets new left (5-1)*2 + 1 - 2 = 7, so its center moves from
                // 2 to 8.
                var itemLeft = (float)((flipYMarker - shapeBound.Left) * 2 + shapeBound.Left - shapeBound.Width);
                // Visio Y grows upward, so Top sits above Bottom. Example: axis 5 and a shape with
                // top 9 and height 2 give new top (5-9)*2 + 9 + 2 = 3, and the center moves from 8
                // to 2.
                var itemTop = (float)((flipXMarker - shapeBound.Top) * 2 + shapeBound.Top + shapeBound.Height);

                // The pin is placed at the center of the mirrored box, which matches the shape's
                // position only when its local pin is centered.
                var pinx = itemLeft + shapeBound.Width.Value / 2;
                var piny = itemTop - shapeBound.Height.Value / 2;

                // The pin is moved before the flip cells are toggled, so each flip applies at the
                // new position.
                SetPinLocation(shape, new Point(pinx, piny));
                FlipShapeVerticalHidden(shape);
                FlipShapeHorizontalHidden(shape);

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
        }
        /// <summary>
        /// Toggles the cell: 0 becomes 1, and any other value becomes 0.
        /// </summary>
        internal static void FlipShapeVerticalHidden(Visio.Shape shape)
        {
            var flipVerticalCell = shape[1, 1, 8];
            var value = flipVerticalCell.ResultIU;
            flipVerticalCell.ResultIU = value == 0 ? 1 : 0;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(flipVerticalCell);
        }

        /// <summary>
        /// Same toggle as FlipShapeVerticalHidden, on the neighboring cell that
        /// FlipShapesHiddenHash also toggles alone.
        /// </summary>
        internal static void FlipShapeHorizontalHidden(Visio.Shape shape)
        {
            var flipHorizontalCell = shape[1, 1, 7];
            var value = flipHorizontalCell.ResultIU;
            flipHorizontalCell.ResultIU = value == 0 ? 1 : 0;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(flipHorizontalCell);
        }

        /// <summary>
        /// Writes X and then Y into the shape's pin cells in internal units; both cell objects are
        /// freed straight after being written.
        /// </summary>
        internal static void SetPinLocation(Visio.Shape shape, Point point)
        {
            var pinxCell = shape[1, 1, 0];
            pinxCell.ResultIU = point.X;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pinxCell);

            pinxCell = shape[1, 1, 1];
            pinxCell.ResultIU = point.Y;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pinxCell);
        }

        /// <summary>
        /// Lets Visio flip the whole selection, vertically and then horizontally, about the
        /// selection's own pin, which is read once and used for both calls.
        /// </summary>
        internal static void FlipShapes(this Visio.Selection selection)
        {
            var sizePosition = new SizePosition(selection, false);
            selection.Flip(Visio.VisFlipDirection.visFlipVertical, Visio.VisFlipTypes.visFlipSelectionWithPin, true, sizePosition.PinX.Value, sizePosition.PinY.Value);
            selection.Flip(Visio.VisFlipDirection.visFlipHorizontal, Visio.VisFlipTypes.visFlipSelectionWithPin, true, sizePosition.PinX.Value, sizePosition.PinY.Value);
        }

        /// <summary>
        /// Gives the same result as FlipShapesHidden, with the pin writes and both flip-cell
        /// toggles written inline.
        /// </summary>
        internal static void FlipShapesHiddenLos(Visio.Selection selection)
        {
            var sizePosition = new SizePosition(selection, false);
            var boundLeft = sizePosition.Left.Value;
            var boundRight = sizePosition.Right.Value;
            var flipYMarker = ((boundLeft + boundRight) / 2);

            var boundTop = sizePosition.Top.Value;
            var boundBottom = sizePosition.Bottom.Value;
            var flipXMarker = ((boundTop + boundBottom) / 2);

            for (int i = 1; i <= selection.Count; i++)
            {
                var shape = selection[i];
                var shapeBound = new SizePosition(shape, false);

                var itemLeft = (float)((flipYMarker - shapeBound.Left) * 2 + shapeBound.Left - shapeBound.Width);
                var itemTop = (float)((flipXMarker - shapeBound.Top) * 2 + shapeBound.Top + shapeBound.Height);

                var pinx = itemLeft + shapeBound.Width.Value / 2;
                var piny = itemTop - shapeBound.Height.Value / 2;

                var cell = shape[1, 1, 0];
                cell.ResultIU = pinx;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                cell = shape[1, 1, 1];
                cell.ResultIU = piny;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);

                cell = shape[1, 1, 8];
                var value = cell.ResultIU;
                cell.ResultIU = value == 0 ? 1 : 0;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                cell = shape[1, 1, 7];
                value = cell.ResultIU;
                cell.ResultIU = value == 0 ? 1 : 0;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
        }

        /// <summary>
        /// An existing SizePosition can be passed to reuse bounds already measured; without one,
        /// the selection is measured here.
        /// </summary>
        internal static void FlipShapesHorizontal(this Visio.Selection selection, SizePosition sizePosition = null)
        {
            sizePosition = sizePosition ?? new SizePosition(selection, false);
            selection.Flip(Visio.VisFlipDirection.visFlipHorizontal, Visio.VisFlipTypes.visFlipSelectionWithPin, true, sizePosition.PinX.Value, sizePosition.PinY.Value);
        }

        /// <summary>
        /// Deselects shapes on the named layer. Walks backward because deselecting shifts the items
        /// after it.
        /// </summary>
        public static void RemoveLayerFromSelection(this Visio.Selection selection, string layerName)
        {
            for (int i = selection.Count; i >= 1; i--)
            {
                var shape = selection[i];
                if (InLayer(shape, layerName))
                {
                    selection.Select(shape, (short)Visio.VisSelectArgs.visDeselect);
                }

                // Every shape read is freed, whether it was deselected or not.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
        }

        /// <summary>
        /// Single-name form of the overload below.
        /// </summary>
        public static bool InLayer(Visio.Shape shape, string layerName)
        {
            return InLayer(shape, new[] { layerName });
        }

        /// <summary>
        /// False for a null list or for a shape with no layers. Each layer is freed once its
        /// universal name is read, and names are compared exactly. Example: a shape on "Flow" and
        /// "Notes" matches the list { "Flow" }.
        /// </summary>
        public static bool InLayer(Visio.Shape shape, IEnumerable<string> layerNames)
        {
            var exists = false;

            if (layerNames != null)
            {
                for (short i = 1; i <= shape.LayerCount; i++)
                {
                    var layer = shape.get_Layer(i);
                    var name = layer.NameU;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(layer);

                    if (layerNames.Any(x => x == name))
                    {
                        exists = true;
                        break;
                    }
                }
            }
            return exists;
        }

        /// <summary>
        /// Mirrors each shape left to right only. The vertical center stays where it was, and only
        /// the cell that FlipShapeHorizontalHidden toggles is changed.
        /// </summary>
        internal static void FlipShapesHiddenHash(Visio.Selection selection)
        {
            var sizePosition = new SizePosition(selection, false);
            var boundLeft = sizePosition.Left.Value;
            var boundRight = sizePosition.Right.Value;
            var flipYMarker = ((boundLeft + boundRight) / 2);

            var boundTop = sizePosition.Top.Value;
            var boundBottom = sizePosition.Bottom.Value;
            var flipXMarker = ((boundTop + boundBottom) / 2);

            for (int i = 1; i <= selection.Count; i++)
            {
                var shape = selection[i];
                var shapeBound = new SizePosition(shape, false);

                var itemLeft = (float)((flipYMarker - shapeBound.Left) * 2 + shapeBound.Left - shapeBound.Width);
                // Keeping the old top gives piny = top - height/2, the shape's current vertical
                // center. Example: top 9, height 2 gives piny 8.
                var itemTop = (float)(shapeBound.Top);

                var pinx = itemLeft + shapeBound.Width.Value / 2;
                var piny = itemTop - shapeBound.Height.Value / 2;

                var cell = shape[1, 1, 0];
                cell.ResultIU = pinx;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);
                cell = shape[1, 1, 1];
                cell.ResultIU = piny;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);

                cell = shape[1, 1, 7];
                var value = cell.ResultIU;
                cell.ResultIU = value == 0 ? 1 : 0;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(cell);

                System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
            }
        }

        /// <summary>
        /// Tries Copy again after each COMException. The 11th failure ends the loop, so the call is
        /// tried 11 times at most. Other exceptions pass straight through.
        /// </summary>
        internal static void Copy(PowerPoint.ShapeRange range)
        {
            var retryCount = 0;
            while (true)
            {
                try
                {
                    range.Copy();
                    break;
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    retryCount++;
                    // On the final failure, the exception is wrapped with the clipboard process
                    // details when TryGetClipboardProcessInfo finds them. Otherwise throw rethrows
                    // the original COMException with its stack intact.
                    if (retryCount > 10)
                    {
                        if (MileNor.Core.Helpers.Clipboard.TryGetClipboardProcessInfo(out var processInfo))
                        {
                            throw new Exception(processInfo, ex);
                        }

                        throw;
                    }
                    // Pumps pending Windows messages between attempts; this is the only pause,
                    // since no delay is added.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Same retry rules as the ShapeRange overload: at most 11 attempts, then the process
        /// details are wrapped in a new exception or the original is rethrown.
        /// </summary>
        internal static void Copy(PowerPoint.Shape shape)
        {
            var retryCount = 0;
            while (true)
            {
                try
                {
                    shape.Copy();
                    break;
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    retryCount++;
                    if (retryCount > 10)
                    {
                        if (MileNor.Core.Helpers.Clipboard.TryGetClipboardProcessInfo(out var processInfo))
                        {
                            throw new Exception(processInfo, ex);
                        }

                        throw;
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Pastes the clipboard into the collection, with the same retry and failure rules as Copy.
        /// </summary>
        internal static void Paste(PowerPoint.Shapes shapes)
        {
            var retryCount = 0;
            while (true)
            {
                try
                {
                    shapes.Paste();
                    break;
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    retryCount++;
                    if (retryCount > 10)
                    {
                        if (MileNor.Core.Helpers.Clipboard.TryGetClipboardProcessInfo(out var processInfo))
                        {
                            throw new Exception(processInfo, ex);
                        }

                        throw;
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Returns the ShapeRange that was pasted, with the same retry and failure rules as Copy.
        /// </summary>
        internal static PowerPoint.ShapeRange PasteSpecial(PowerPoint.Shapes shapes, PowerPoint.PpPasteDataType dataType)
        {
            var retryCount = 0;
            while (true)
            {
                try
                {
                    // The pasted content is not shown as an icon and not linked; the icon file,
                    // index and label arguments are left empty.
                    return shapes.PasteSpecial(dataType, MsoTriState.msoFalse, "", 0, "", MsoTriState.msoFalse);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    retryCount++;
                    if (retryCount > 10)
                    {
                        if (MileNor.Core.Helpers.Clipboard.TryGetClipboardProcessInfo(out var processInfo))
                        {
                            throw new Exception(processInfo, ex);
                        }

                        throw;
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// True only when every bit of toCheck is set in style. FontStyle.Regular is zero, so
        /// checking it always gives msoTrue.
        /// </summary>
        private static MsoTriState StyleSet(Drawing.FontStyle style, Drawing.FontStyle toCheck)
        {
            if ((style & toCheck) == toCheck)
            {
                return MsoTriState.msoTrue;
            }
            else
            {
                return MsoTriState.msoFalse;
            }
        }

        /// <summary>
        /// Boolean form of StyleSet. Example: with style Bold | Underline, checking Bold gives true
        /// and checking Italic gives false.
        /// </summary>
        private static bool StyleSetBool(Drawing.FontStyle style, Drawing.FontStyle toCheck)
        {
            return (style & toCheck) == toCheck;
        }

        /// <summary>
        /// Holds one shape's state across the three passes of FlipShapes, including the COM
        /// references that the final pass reconnects and frees.
        /// </summary>
        private class ConnectorSite
        {
            public PowerPoint.Shape Shape { get; set; }
            /// <summary>
            /// Non-null only for connectors; BeginShape and EndShape, with their site numbers, are
            /// set only for the ends that were connected.
            /// </summary>
            public PowerPoint.ConnectorFormat Format { get; set; }
            public PowerPoint.Shape BeginShape { get; set; }
            public int BeginSite { get; set; }
            public PowerPoint.Shape EndShape { get; set; }
            public int EndSite { get; set; }
        }

        /// <summary>
        /// Cell indexes within row rowLock of section sectionObject, visited in this order by
        /// AllowSelectResize.
        /// </summary>
        static readonly short[] resizeCellLocks = new short[] { 1, 0, 2, 3, 5, 4, 15 };

        /// <summary>
        /// Index of the layer cell that RemoveLayerFromShapes reads to decide which layers to
        /// delete.
        /// </summary>
        static short visLayerVisible = 4;
    }
}
