/*
 * Helpers for Aspose.Diagram pages: finding, unlocking and removing layers, walking shapes,
 * picking a title shape, clearing two user cells, dropping shapes that lie off the page, shrinking
 * a page to its shapes, and reading JSON kept in page user cells. SizePosition turns a page, or a
 * shape's pin and size, into edges. Its static GetSize fits a drawing rectangle into an
 * Aspose.Slides placeholder. CalculatePageBounds builds a PageBounds that AdjustPageToShapeBounds
 * then uses. Call them in that order on one page, with no shape moves in between, or the shift and
 * the new size will not match the shapes.
 */
using Aspose.Diagram;
using MileNor.Core.Models;
using MileNor.Core.LANTATRA;
using MileNor.Visio.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace MileNor.Visio.AsposeHelpers
{
    internal static class PageHelper
    {
        /// <summary>
        /// Clears the Lock cell of every non-null layer in the page sheet, so shapes on those
        /// layers can be edited again; a null page, sheet or collection does nothing.
        /// </summary>
        public static void UnlockLayers(this Page fromPage)
        {
            if (fromPage != null && fromPage.PageSheet != null)
            {
                Aspose.Diagram.LayerCollection layers = fromPage.PageSheet.Layers;
                if (layers != null)
                {
                    foreach (Layer layer in layers)
                    {
                        if (layer != null)
                        {
                            layer.Lock.Value = Aspose.Diagram.BOOL.False;
                        }
                    }
                }
            }
        }

       
        /// <summary>
        /// Always tries to remove the "Display.Ends.Layer" layer, then each name in fieldLayers.
        /// Lookups go through TryGetLayer, so matching ignores case and removes only the first
        /// layer with that name; names that are not found are skipped.
        /// </summary>
        public static void RemoveLayers(this Page page, IEnumerable<string> fieldLayers = null)
        {
            if (page != null && page.PageSheet != null)
            {
                // Remove ends layer
                if (TryGetLayer(page, "Display.Ends.Layer", out Layer ends))
                {
                    page.PageSheet.Layers.Remove(ends);
                }
                // Remove field layers if provided
                if (fieldLayers != null)
                {
                    foreach (string name in fieldLayers)
                    {
                        if (TryGetLayer(page, name, out Layer layer))
                        {
                            page.PageSheet.Layers.Remove(layer);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Returns the first layer whose name matches layerName, ignoring case, and sets layer to
        /// null when there is none. A null page, null sheet or empty name returns false without
        /// searching.
        /// </summary>
        public static bool TryGetLayer(Page page, string layerName, out Layer layer)
        {
            bool result = false;
            layer = null;
            if (page != null && page.PageSheet != null && !string.IsNullOrEmpty(layerName))
            {
                Aspose.Diagram.LayerCollection layers = page.PageSheet.Layers;
                if (layers != null)
                {
                    foreach (Layer lay in layers)
                    {
                        if (lay != null && lay.Name != null && lay.Name.Value.Equals(layerName, StringComparison.OrdinalIgnoreCase))
                        {
                            layer = lay;
                            return true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same case-insensitive match as TryGetLayer, but it only reports whether a layer exists
        /// and does not return it.
        /// </summary>
        public static bool LayerExists(Page page, string layerName)
        {
            if (!(page != null && page.PageSheet != null) || string.IsNullOrEmpty(layerName))
            {
                return false;
            }

            Aspose.Diagram.LayerCollection layers = page.PageSheet.Layers;
            if (layers != null)
            {
                return layers.Cast<Layer>().Any(layer => layer != null &&
                                                        layer.Name.Value.Equals(layerName, StringComparison.OrdinalIgnoreCase));
            }
            else return false;
        }

        /// <summary>
        /// Chooses the highest shape, by PinY, among all shapes including nested ones whose first
        /// Txt text item, once trimmed, is longer than 3 characters. Because y starts at -1, a
        /// shape with PinY at or below -1 is never chosen. On equal PinY the earlier shape in
        /// depth-first order is kept.
        /// </summary>
        internal static Shape FindTitleShape(Page page)
        {
            Shape result = null;
            double y = -1;
            IEnumerable<Shape> shapes = GetAllShapes(page);

            if (shapes != null)
            {
                foreach (Shape shape in shapes)
                {
                    double x = shape.XForm.PinX.Value;
                    double newY = shape.XForm.PinY.Value;
                    string text = null;

                    // Only the first Txt entry in the text value is read; other kinds of text
                    // entries before it are skipped.
                    for (int i = 0; i < shape.Text.Value.Count; i++)
                    {
                        if (shape.Text.Value[i] is Txt en)
                        {
                            text = en.Text?.Trim();
                            break;
                        }
                    }

                    if (newY > y && !string.IsNullOrEmpty(text) && text.Length > 3)
                    {
                        y = newY;
                        result = shape;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns a flat list in depth-first pre-order: each shape comes before its children. A
        /// null page gives an empty list, not null.
        /// </summary>
        internal static IEnumerable<Shape> GetAllShapes(Page page)
        {
            List<Shape> list = new List<Shape>();
            if (page != null)
            {
                GetAllShapes(page.Shapes, ref list);
            }
            return list;
        }

        /// <summary>
        /// Recurses through every group's Shapes collection, so the depth of nesting is limited
        /// only by the call stack.
        /// </summary>
        private static void GetAllShapes(ShapeCollection shapes, ref List<Shape> list)
        {
            if (shapes != null && shapes.Count > 0)
            {
                foreach (Shape shape in shapes)
                {
                    list.Add(shape);
                    GetAllShapes(shape.Shapes, ref list);
                }
            }
        }

        /// <summary>
        /// The shape's text is cleared only when at least one of the two MileNor user cells was
        /// found and blanked.
        /// </summary>
        public static void ClearUserDefinedCells(Shape shape, bool clear = true)
        {

            if (shape != null)
            {
                bool changed = false;
                // Each user cell is tested against both names with a case-sensitive match, and
                // every matching cell is blanked.
                foreach (User user in shape.Users)
                {
                    if (user.Name.Equals("User.MileNorType"))
                    {
                        user.Value.Val = "";
                        changed = true;
                    }
                    if (user.Name.Equals("User.MileNorValue"))
                    {
                        user.Value.Val = "";
                        changed = true;
                    }
                }

                if (changed)
                {
                    shape.Text.Value.Clear();
                }
            }
        }

        /// <summary>
        /// Removes the first and last characters whatever they are, so "\"ab\"" becomes "ab". The
        /// value needs at least two characters: with one character the second Remove gets index -1
        /// and throws, and a null value throws too.
        /// </summary>
        internal static string UnQuoteString(this string value)
        {
            StringBuilder result = new StringBuilder(value);
            result.Remove(0, 1);
            result.Remove(result.Length - 1, 1);
            return result.ToString();
        }

        /// <summary>
        /// Wraps the value in double quotes with no escaping, so "a\"b" becomes "\"a\"b\"".
        /// </summary>
        internal static string QuoteString(this string value)
        {
            StringBuilder result = new StringBuilder();
            result.Append("\"");
            result.Append(value);
            result.Append("\"");
            return result.ToString();
        }

        /// <summary>
        /// Works only on top-level shapes. Every group is removed, and other shapes are removed
        /// when their box does not meet the page rectangle and they are not on the Background
        /// layer. Page and shape boxes are both in inches (the shape SizePosition uses dpi 1), with
        /// the origin at the bottom-left. Example: on an 11x8.5 page, a shape with PinX 13, width
        /// 2, spans 12..14 and is removed.
        /// </summary>
        public static void RemoveShapesNotOnPage(this Page page)
        {
            if (page == null || page.PageSheet == null)
            {
                return;
            }
            SizePosition pageSize = new SizePosition(page);
            Rect rectPage = pageSize.RectBounds;

            // Collect shapes to remove
            List<Shape> shapesToRemove = new List<Shape>();

            // Removals are only collected here and done in the second loop, so the collection is
            // not changed while it is being enumerated.
            foreach (Shape shape in page.Shapes)
            {
                if (shape.Type == Aspose.Diagram.TypeValue.Group)
                {
                    shapesToRemove.Add(shape);
                }
                else if (IsInfiniteLineShape(shape))
                {
                    shapesToRemove.Add(shape);
                }
                else
                {
                    SizePosition shapeSize = new SizePosition(shape);
                    if (!rectPage.IntersectsWith(shapeSize.RectBounds)
                        && !IsBackgroundShape(shape))
                    {
                        shapesToRemove.Add(shape);
                    }
                }
            }
            // Remove shapes after enumeration
            foreach (Shape shape in shapesToRemove)
            {
                page.Shapes.Remove(shape);
            }
        }

        /// <summary>
        /// LayerMember holds layer indices separated by ';'. For example "0;3" means the shape is
        /// on the Background layer when that layer's IX is 3. A shape with no membership, or a page
        /// with no Background layer, gives false.
        /// </summary>
        public static bool IsBackgroundShape(Shape shape)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(shape?.LayerMem?.LayerMember?.Value))
            {
                if (TryGetLayer(shape.Page, "Background", out Layer layer))
                {
                    string[] lst = shape.LayerMem.LayerMember.Value.Split(';');
                    result = lst.Contains(layer.IX.ToString());
                }
            }
            return result;
        }

        private static bool IsInfiniteLineShape(Shape shape)
        {
            if (!(shape != null && shape.Geoms != null) || shape.Geoms.Count == 0)
            {
                return false;
            }
            foreach (Geom geom in shape.Geoms)
            {
            }
            return false;
        }

        public static void ShapesTo2D(Aspose.Slides.IShapeCollection shapes, bool ensureLineStyle = true)
        {
            List<ShapeLineStyle> lineStyles = ShapesTo2DInternal(shapes, ensureLineStyle);
        }

        private static List<ShapeLineStyle> ShapesTo2DInternal(Aspose.Slides.IShapeCollection shapes, bool ensureLineStyle)
        {
            List<ShapeLineStyle> lineStyle = new List<ShapeLineStyle>();
            if (shapes == null || !(shapes.Count > 0))
            {
                return lineStyle;
            }

            for (int i = 0; i < shapes.Count; i++)
            {
                Aspose.Slides.IShape shape = shapes[i];
                if (Marshal.IsComObject(shape))
                    Marshal.ReleaseComObject(shape);
            }

            return lineStyle;
        }

        /// <summary>
        /// Measures the shape at 72 units per inch, which is points, so it matches the
        /// placeholder's units before fitting it with the align mode.
        /// </summary>
        internal static System.Drawing.RectangleF GetSize(Aspose.Slides.IShape placeholder, Shape shape, string align)
        {
            SizePosition shapePos = new SizePosition(shape, 72);
            RectangleF rectPlace = new RectangleF(placeholder.X, placeholder.Y, placeholder.Width, placeholder.Height);
            RectangleF rectDraw = new RectangleF((float)shapePos.Left, (float)shapePos.Top, (float)shapePos.Width, (float)shapePos.Height);
            return SizePosition.GetSize(rectPlace, rectDraw, align);
        }

        /// <summary>
        /// Uses only top-level shapes with an XForm, and takes each box as the pin plus or minus
        /// half the width and height. Example: PinX 3, Width 2 gives the range 2..4. With no usable
        /// shapes it returns a 0..1 box with HasShapes false.
        /// </summary>
        public static PageBounds CalculatePageBounds(Aspose.Diagram.Page page)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            double xMin = double.MaxValue, xMax = double.MinValue;
            double yMin = double.MaxValue, yMax = double.MinValue;
            bool hasShapes = false;

            foreach (Aspose.Diagram.Shape shape in page.Shapes)
            {
                if (shape.XForm == null)
                    continue;

                double width = shape.XForm.Width.Value;
                double height = shape.XForm.Height.Value;
                double pinX = shape.XForm.PinX.Value;
                double pinY = shape.XForm.PinY.Value;

                double x = pinX - width / 2;
                double xRightTemp = pinX + width / 2;
                double y = pinY - height / 2;
                double yTopTemp = pinY + height / 2;

                xMin = Math.Min(xMin, x);
                xMax = Math.Max(xMax, xRightTemp);

                yMin = Math.Min(yMin, y);
                yMax = Math.Max(yMax, yTopTemp);

                hasShapes = true;
            }

            if (!hasShapes)
            {
                xMin = 0;
                xMax = 1;
                yMin = 0;
                yMax = 1;
            }

            return new PageBounds(xMin, xMax, yMin, yMax, hasShapes);
        }

        /// <summary>
        /// Moves every top-level shape by (MinX - padding, MinY - padding), so the lowest edge
        /// lands at the padding. The page then becomes the shapes' extent plus padding on both
        /// sides, at least 1 inch in each direction. Example: MinX 2, MaxX 6, padding 0.5 gives
        /// width 5, and a shape with PinX 3 moves to 1.5. Negative padding throws before anything
        /// changes.
        /// </summary>
        public static void AdjustPageToShapeBounds(Aspose.Diagram.Page page, PageBounds pageBounds, double paddingInches = 0)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));

            if (paddingInches < 0)
                throw new ArgumentException("Padding cannot be negative.", nameof(paddingInches));

            // Compute extents
            double boundingWidth = pageBounds.MaxX - pageBounds.MinX + 2 * paddingInches;
            double boundingHeight = pageBounds.MaxY - pageBounds.MinY + 2 * paddingInches;

            // Ensure reasonable minimum size to avoid zero-dimension pages
            boundingWidth = Math.Max(boundingWidth, 1.0);
            // When HasShapes is false no shape moves, and the 0..1 fallback bounds give a page of
            // 1 + 2*padding.
            boundingHeight = Math.Max(boundingHeight, 1.0);

            if (pageBounds.HasShapes)
            {

                // Adjust all shape positions to align with new page origin
                foreach (Aspose.Diagram.Shape shape in page.Shapes)
                {
                    if (shape.XForm != null)
                    {
                        shape.XForm.PinX.Value -= (pageBounds.MinX - paddingInches);
                        shape.XForm.PinY.Value -= (pageBounds.MinY - paddingInches);
                    }
                }
            }

            // Resize the page sheet
            page.PageSheet.PageProps.PageWidth.Value = boundingWidth;
            page.PageSheet.PageProps.PageHeight.Value = boundingHeight;

        }
        /// <summary>
        /// The PlayInfo user cell stores JSON with '|' in place of double quotes. The quotes are
        /// restored and the text is read as PlayInfoSvg. An empty or missing value returns null.
        /// </summary>
        public static IPlayInfo GetPlayInfo(this Aspose.Diagram.Page page)
        {
            string value = GetUserPropertyAsString(page, "PlayInfo");
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Replace("|", "\"");
                PlayInfoSvg pattern = Newtonsoft.Json.JsonConvert.DeserializeObject<PlayInfoSvg>(value);
                return pattern;
            }
            return null;
        }

        /// <summary>
        /// The null-conditional gives null when GetUser returns no cell; the page's PageSheet must
        /// not be null.
        /// </summary>
        private static string GetUserPropertyAsString(Aspose.Diagram.Page page, string propertyName)
        {
            Aspose.Diagram.User patternInfo = page.PageSheet.Users.GetUser(propertyName);
            return patternInfo?.Value.Val;
        }

        public static System.Collections.Generic.Dictionary<string, string> GetPlayData(this Aspose.Diagram.Page page)
        {
            return GetDictionary(page, "PlayData");
        }

        /// <summary>
        /// The order of the replacements matters. First every '|' becomes a double quote, then
        /// "!$!" becomes a literal '|'. So {|a|:|x!$!y|} becomes {"a":"x|y"}. Swapping the two
        /// steps would turn the restored pipes into quotes.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> GetDictionary(Aspose.Diagram.Page page, string property)
        {
            string value = GetUserPropertyAsString(page, property);
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Replace("|", "\"");
                value = value.Replace("!$!", "|");
                System.Collections.Generic.Dictionary<string, string> pattern = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(value);
                return pattern;
            }
            return null;
        }
    }
    /// <summary>
    /// Immutable result of CalculatePageBounds, in page inches. When HasShapes is false the bounds
    /// are the 0..1 fallback and not real shape extents.
    /// </summary>
    internal struct PageBounds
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
    /// Axis-aligned box with Top at or above Bottom, so y grows upward. RectBounds builds a WPF
    /// Rect from the two corner points, and that Rect covers both corners whatever their order.
    /// </summary>
    internal class SizePosition
    {

        public double Height { get; private set; }

        public double Width { get; private set; }

        public double PinX { get; private set; }

        public double PinY { get; private set; }

        public double Top { get; private set; }
        public double Bottom { get; private set; }

        public double Left { get; private set; }
        public double Right { get; private set; }
        public int shapeCount { get; private set; }

        public Rect RectBounds
        {
            get
            {
                return new Rect(new System.Windows.Point(Left, Top), new System.Windows.Point(Right, Bottom));
            }
        }
        /// <summary>
        /// "No Resize" keeps the drawing's size and puts it at the placeholder's top-left.
        /// Otherwise the aspect ratio is kept: if scaling to the placeholder height would make it
        /// too wide, the width is fixed and Top/Bottom/centre set Y; else the height is fixed and
        /// Left/Right/centre set X. Example: a 400x300 placeholder and a 200x100 drawing give
        /// 300/100*200 = 600 &gt; 400, so the size is 400x200, centred at Top + 50.
        /// </summary>
        public static RectangleF GetSize(RectangleF placeholder, RectangleF drawing, string align)
        {
            RectangleF rectangleF = default(RectangleF);
            if (align == "No Resize")
            {
                rectangleF.Height = drawing.Height;
                rectangleF.Width = drawing.Width;
                rectangleF.X = placeholder.Left;
                rectangleF.Y = placeholder.Top;
            }
            else if (placeholder.Height / drawing.Height * drawing.Width > placeholder.Width)
            {
                rectangleF.Height = placeholder.Width / drawing.Width * drawing.Height;
                rectangleF.Width = placeholder.Width;
                rectangleF.X = placeholder.Left;
                switch (align)
                {
                    case "Bottom":
                        rectangleF.Y = placeholder.Top + (placeholder.Height - rectangleF.Height);
                        break;
                    case "Top":
                        rectangleF.Y = placeholder.Top;
                        break;
                    default:
                        rectangleF.Y = placeholder.Top + (placeholder.Height - rectangleF.Height) / 2f;
                        break;
                }
            }
            else
            {
                rectangleF.Height = placeholder.Height;
                rectangleF.Width = placeholder.Height / drawing.Height * drawing.Width;
                rectangleF.Y = placeholder.Top;
                switch (align)
                {
                    case "Right":
                        rectangleF.X = placeholder.Left + (placeholder.Width - rectangleF.Width);
                        break;
                    case "Left":
                        rectangleF.X = placeholder.Left;
                        break;
                    default:
                        rectangleF.X = placeholder.Left + (placeholder.Width - rectangleF.Width) / 2f;
                        break;
                }
            }

            return rectangleF;
        }

        public SizePosition()
        {
            shapeCount = 0;
            Height = 0;
            Width = 0;
            PinX = 0;
            PinY = 0;
            Top = 0;
            Bottom = 0;
            Left = 0;
            Right = 0;


        }

        /// <summary>
        /// shapeCount is 1 even for a null shape, which leaves every edge at zero. A dpi of 1 keeps
        /// the values in inches.
        /// </summary>
        public SizePosition(Shape shape, double dpi = 1) : this()
        {
            shapeCount = 1;
            if (shape != null)
            {
                InitializeBoundingBox(shape, dpi);
            }
        }

        /// <summary>
        /// The page box always starts at origin 0,0 and spans PageWidth by PageHeight, so Top is
        /// the page height and Bottom is 0.
        /// </summary>
        public SizePosition(Page page, bool useOld = false) : this()
        {
            if (page != null && page.PageSheet != null)
            {
                Aspose.Diagram.DoubleValue width = page.PageSheet.PageProps.PageWidth;
                Aspose.Diagram.DoubleValue height = page.PageSheet.PageProps.PageHeight;
                double minX = 0;
                double minY = 0;
                double maxX = width.Value;
                double maxY = height.Value;

                Height = Math.Abs(maxY - minY);
                Width = Math.Abs(maxX - minX);
                PinX = minX + Width / 2;
                PinY = minY + Height / 2;
                Top = maxY;
                Bottom = minY;
                Left = minX;
                Right = maxX;

            }
        }

        /// <summary>
        /// Scales the pin and size by dpi, then takes the edges as the pin plus or minus half the
        /// size. Example: Width 2, PinX 3, dpi 72 gives Left 144, Right 288 and PinX 216. A dpi of
        /// zero or less throws.
        /// </summary>
        private void InitializeBoundingBox(Shape shape, double dpi)
        {
            if (shape == null)
                throw new ArgumentNullException(nameof(shape));

            if (dpi <= 0)
                throw new ArgumentException("DPI must be positive.", nameof(dpi));

            // Get shape dimensions and position
            double width = shape.XForm.Width.Value;  // inches
            double height = shape.XForm.Height.Value; // inches
            double pinX = shape.XForm.PinX.Value;     // inches
            double pinY = shape.XForm.PinY.Value;     // inches

            // Convert to pixels
            double widthPx = width * dpi;
            double heightPx = height * dpi;
            double pinXPx = pinX * dpi;
            double pinYPx = pinY * dpi;

            // Compute edges in pixel space
            double xLeftPx = pinXPx - widthPx / 2;
            double xRightPx = pinXPx + widthPx / 2;
            double yBottomPx = pinYPx - heightPx / 2;
            double yTopPx = pinYPx + heightPx / 2;

            Height = Math.Abs(yTopPx - yBottomPx);
            Width = Math.Abs(xRightPx - xLeftPx);
            PinX = xLeftPx + (Width / 2);
            PinY = yBottomPx + (Height / 2);
            Top = yTopPx;
            Bottom = yBottomPx;
            Left = xLeftPx;
            Right = xRightPx;
        }
    }
}
