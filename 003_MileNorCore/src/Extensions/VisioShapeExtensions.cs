/*
 * Wraps ShapeSheet access of Visio shapes behind extension methods. Most members reach a Cell
 * through get_CellsSRC or get_CellsU, read or write its ResultIU (Visio's internal units, inches
 * and radians) or its formula, and release the Cell in a finally block. Shapes handed out by
 * GetAllShapes, selection indexers and TryGetOwnerWithUserProperty are left for the caller to
 * release. User cells may be named with or without "User." and hold quoted strings that Unquote
 * reads back. ShapesTo2DInternal and SetShapeLineStyles work as a pair: the styles recorded by the
 * first are put back by the second, matched by NameU.
 */
using MileNor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;

namespace MileNor.Core.Extensions
{
    /// <summary>
    /// Visio Shape, Shapes and Selection extensions: user cells, layers, line and fill cells,
    /// flips and the 2D conversion that the page and document extensions build on.
    /// </summary>
    public static class VisioShapeExtensions
    {
        /// <summary>
        /// Matched with case by InLayer, so a layer called "background" does not count.
        /// </summary>
        private const string BackgroundLayer = "Background";

        /// <summary>
        /// Cells of the lock row. Besides size, move, delete and select, this also covers the
        /// aspect-ratio lock.
        /// </summary>
        private static readonly short[] ResizeLocks =
        {
            (short)VisCellIndices.visLockHeight, (short)VisCellIndices.visLockWidth, (short)VisCellIndices.visLockMoveX,
            (short)VisCellIndices.visLockMoveY, (short)VisCellIndices.visLockDelete, (short)VisCellIndices.visLockAspect,
            (short)VisCellIndices.visLockSelect
        };

        // ─── User cells ─────────────────

        /// <summary>
        /// Writes the value as a quoted string into User.property, adding the row when missing.
        /// </summary>
        public static void SetUserProperty(this Shape shape, string property, string value)
        {
            // Null when the shape or property is missing, so the call then does nothing.
            var cell = GetOrAddUserCell(shape, property);
            if (cell == null) return;
            try
            {
                // Doubling inner quotes keeps the formula a string literal: a"b is written as
                // "a""b". Unquote reverses this.
                cell.FormulaU = "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
            }
            finally
            {
                Marshal.ReleaseComObject(cell);
            }
        }

        /// <summary>
        /// A null value clears the cell.
        /// </summary>
        public static void SetUserProperty(this Shape shape, string property, int? value)
        {
            var cell = GetOrAddUserCell(shape, property);
            if (cell == null) return;
            try
            {
                // An empty formula clears the cell. Digits are written with the invariant culture.
                cell.FormulaU = value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
            }
            finally
            {
                Marshal.ReleaseComObject(cell);
            }
        }

        /// <summary>
        /// The unquoted value of User.property, or null when the shape has no such cell.
        /// </summary>
        public static string GetUserPropertyAsString(this Shape shape, string property)
        {
            if (shape == null || string.IsNullOrEmpty(property)) return null;
            var name = UserCellName(property);
            // visExistsAnywhere also counts a row inherited from a master, so an inherited value
            // is read as well.
            if (shape.get_CellExistsU(name, (short)VisExistsFlags.visExistsAnywhere) == 0) return null;

            Cell cell = null;
            try
            {
                cell = shape.get_CellsU(name);
                // A formula that is not a quoted string, such as 5 or TRUE, comes back as written.
                return Unquote(cell.FormulaU);
            }
            finally
            {
                if (cell != null) Marshal.ReleaseComObject(cell);
            }
        }

        /// <summary>
        /// The JSON kept (tag-encoded) in the user cell, as written by SetJsonUserProperty.
        /// </summary>
        public static string GetJsonUserProperty(this Shape shape, string property)
        {
            return JsonTagHelper.TagToJson(shape.GetUserPropertyAsString(property));
        }

        public static void SetJsonUserProperty(this Shape shape, string property, string json)
        {
            shape.SetUserProperty(property, JsonTagHelper.JsonToTag(json));
        }

        /// <summary>
        /// Deletes the user row when the shape has it.
        /// </summary>
        public static void RemoveUserProperty(this Shape shape, string property)
        {
            if (shape == null || string.IsNullOrEmpty(property)) return;
            var name = UserCellName(property);
            // Only a row the shape holds locally can be deleted. An inherited one is left alone.
            if (shape.get_CellExistsU(name, (short)VisExistsFlags.visExistsLocally) == 0) return;
            // Deletes the whole user row, found by the cell's name, not just its value.
            shape.DeleteRow((short)VisSectionIndices.visSectionUser, shape.get_CellsRowIndex(name));
        }

        /// <summary>
        /// The shape's user rows (full cell name, "User." and the row name) and their values.
        /// </summary>
        public static Dictionary<string, string> TagsToDictionary(this Shape shape)
        {
            var tags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            short section = (short)VisSectionIndices.visSectionUser;
            // Rows are counted from 0, and only the Value column of each is read.
            for (short row = 0; row < shape.get_RowCount(section); row++)
            {
                Cell cell = null;
                try
                {
                    cell = shape.get_CellsSRC(section, row, (short)VisCellIndices.visUserValue);
                    // The dictionary ignores case, so two rows whose names differ only by case
                    // leave the last one read.
                    tags["User." + cell.RowNameU] = Unquote(cell.FormulaU);
                }
                finally
                {
                    if (cell != null) Marshal.ReleaseComObject(cell);
                }
            }
            return tags;
        }

        /// <summary>
        /// The shape itself or the nearest group above it that has the cell; the found shape
        /// belongs to the caller.
        /// </summary>
        public static bool TryGetOwnerWithUserProperty(this Shape shape, string property, out Shape owner)
        {
            var name = UserCellName(property);
            // The shape itself is checked first. Finding the cell there returns it unchanged.
            owner = shape;
            while (owner != null)
            {
                if (owner.get_CellExistsU(name, (short)VisExistsFlags.visExistsAnywhere) != 0) return true;
                // A top-level shape's Parent is a page, not a Shape. The cast then gives null, so
                // the method returns false with owner null.
                owner = owner.Parent as Shape;
            }
            return false;
        }

        public static int? GetUserPropertyAsInt(this Shape shape, string property)
        {
            var value = shape.GetUserPropertyAsString(property);
            // Works on the unquoted value: both 5 and "5" give 5, while an empty or missing cell
            // gives null.
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : (int?)null;
        }

        public static bool? GetUserPropertyAsBool(this Shape shape, string property)
        {
            var value = shape.GetUserPropertyAsString(property);
            // Accepts true or false in any case, as in Visio's TRUE formula. Anything else gives
            // null.
            return bool.TryParse(value, out var result) ? result : (bool?)null;
        }

        /// <summary>
        /// Callers name a user cell with or without its "User." prefix.
        /// </summary>
        private static string UserCellName(string property)
        {
            // For example, "Foo" becomes "User.Foo". "user.Foo" is kept as it is.
            return property.StartsWith("User.", StringComparison.OrdinalIgnoreCase) ? property : "User." + property;
        }

        private static string Unquote(string formula)
        {
            // Only a value quoted at both ends is stripped. For example, "a""b" in quotes becomes
            // a"b, while a lone quote character is returned unchanged.
            if (formula != null && formula.Length >= 2 && formula.StartsWith("\"") && formula.EndsWith("\""))
                return formula.Substring(1, formula.Length - 2).Replace("\"\"", "\"");
            return formula;
        }

        private static Cell GetOrAddUserCell(Shape shape, string property)
        {
            if (shape == null || string.IsNullOrEmpty(property)) return null;
            var name = UserCellName(property);
            // A missing row is added under the bare row name (the "User." part cut off). An
            // existing or inherited row is found by its index.
            short row = shape.get_CellExistsU(name, (short)VisExistsFlags.visExistsAnywhere) == 0
                ? shape.AddNamedRow((short)VisSectionIndices.visSectionUser, name.Substring("User.".Length), 0)
                : shape.get_CellsRowIndex(name);
            // The caller releases this Cell.
            return shape.get_CellsSRC((short)VisSectionIndices.visSectionUser, row, (short)VisCellIndices.visUserValue);
        }

        // ─── Layers ─────────────────

        public static bool InLayer(this Shape shape, string layerName)
        {
            return shape.InLayer(new[] { layerName });
        }

        /// <summary>
        /// True when the shape belongs to one of the layers (NameU, matched with case).
        /// </summary>
        public static bool InLayer(this Shape shape, IEnumerable<string> layerNames)
        {
            if (shape == null || layerNames == null) return false;
            var names = layerNames.ToList();
            // Layer indices run from 1 to LayerCount.
            for (short i = 1; i <= shape.LayerCount; i++)
            {
                Layer layer = null;
                try
                {
                    layer = shape.get_Layer(i);
                    // List.Contains compares ordinally, so layer names must match with case.
                    if (names.Contains(layer.NameU)) return true;
                }
                finally
                {
                    if (layer != null) Marshal.ReleaseComObject(layer);
                }
            }
            return false;
        }

        public static bool IsBackgroundShape(this Shape shape)
        {
            return shape.InLayer(BackgroundLayer);
        }

        /// <summary>
        /// Takes the shape out of each of the named layers it belongs to.
        /// </summary>
        public static void RemoveFromLayer(this Shape shape, IEnumerable<string> layerNames)
        {
            if (shape == null || layerNames == null) return;
            var names = layerNames.ToList();
            // Walks backwards because removing the shape from a layer lowers LayerCount and shifts
            // the later indices.
            for (short i = shape.LayerCount; i >= 1; i--)
            {
                Layer layer = null;
                try
                {
                    layer = shape.get_Layer(i);
                    // The 0 removes the shape from the layer without deleting it.
                    if (names.Contains(layer.NameU)) layer.Remove(shape, 0);
                }
                finally
                {
                    if (layer != null) Marshal.ReleaseComObject(layer);
                }
            }
        }

        public static void RemoveLayer(this Selection selection, string layerName)
        {
            selection.RemoveLayerFromSelection(layerName);
        }

        /// <summary>
        /// Drops the shapes of the named layer from the selection.
        /// </summary>
        public static void RemoveLayerFromSelection(this Selection selection, string layerName)
        {
            if (selection == null) return;
            // Backwards, since deselecting lowers Count and would shift the indices still to
            // visit.
            for (int i = selection.Count; i >= 1; i--)
            {
                var shape = selection[i];
                if (shape.InLayer(layerName)) selection.Select(shape, (short)VisSelectArgs.visDeselect);
            }
        }

        // ─── Text, size and position ─────────────────

        public static string GetText(this Shape shape)
        {
            return shape.Text;
        }

        public static void SetText(this Shape shape, string text)
        {
            shape.Text = text ?? string.Empty;
        }

        public static void ClearText(this Shape shape)
        {
            shape.Text = string.Empty;
        }

        /// <summary>
        /// The container's own text, or else the text of the first shape inside it that has some.
        /// </summary>
        public static string GetContainerText(this Shape shape)
        {
            // Shapes inside are only searched when the container itself has no text.
            if (!string.IsNullOrEmpty(shape.Text)) return shape.Text;
            foreach (var subShape in shape.Shapes.GetAllShapes())
            {
                var text = subShape.Text;
                // Each inner shape is released right after its text is read, as GetAllShapes
                // leaves that to the caller.
                Marshal.ReleaseComObject(subShape);
                if (!string.IsNullOrEmpty(text)) return text;
            }
            return string.Empty;
        }

        /// <summary>
        /// The shape's box in inches: X is the left, Y the bottom.
        /// </summary>
        public static RectangleF GetRectangleF(this Shape shape)
        {
            return new SizePosition(shape).ToRectangleF();
        }

        /// <summary>
        /// Width and height in inches.
        /// </summary>
        public static SizeF GetSizeF(this Shape shape)
        {
            return new SizeF((float)GetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormWidth),
                (float)GetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormHeight));
        }

        /// <summary>
        /// Gives the shape the rectangle's size and places it on it (X left, Y bottom, inches).
        /// </summary>
        public static void ResizeTo(this Shape shape, RectangleF bounds)
        {
            // Width and height go first so that a LocPinX or LocPinY that follows the size, as by
            // default, is read at its new value below.
            SetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormWidth, bounds.Width);
            SetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormHeight, bounds.Height);
            // PinX marks where the local pin sits, so the left edge plus LocPinX places it. For
            // example, X 2 with LocPinX 0.5 gives PinX 2.5. This holds for an unrotated shape.
            SetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormPinX, bounds.X + GetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormLocPinX));
            SetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormPinY, bounds.Y + GetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormLocPinY));
        }

        /// <summary>
        /// Takes the width and height of the box; the shape stays where it is.
        /// </summary>
        public static void Resize(this Shape shape, SizePosition sizePosition)
        {
            // A missing width or height leaves that cell as it is.
            if (sizePosition.Width.HasValue) SetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormWidth, sizePosition.Width.Value);
            if (sizePosition.Height.HasValue) SetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormHeight, sizePosition.Height.Value);
        }

        /// <summary>
        /// Copies the shape to the clipboard, trying again while the clipboard is busy.
        /// </summary>
        public static void CopyRetry(this Shape shape, VisCutCopyPasteCodes copyCodes = VisCutCopyPasteCodes.visCopyPasteNormal)
        {
            // Counts failed attempts. The eleventh failure rethrows, so there are up to 11 tries
            // about 100 ms apart.
            var tryCount = 0;
            while (true)
            {
                try
                {
                    shape.Copy(copyCodes);
                    return;
                }
                catch (COMException e)
                {
                    if (++tryCount > 10)
                    {
                        // Wraps the COM error with a message about the process holding the
                        // clipboard when one can be found. Otherwise the original exception is
                        // rethrown.
                        if (Helpers.Clipboard.TryGetClipboardProcessInfo(out var message)) throw new Exception(message, e);
                        throw;
                    }
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Exports the shape as an image, trying again when Visio is busy.
        /// </summary>
        public static void ExportRetry(this Shape shape, string fileName, int maxRetries = 5, int delayMs = 200)
        {
            // With the defaults there are up to six attempts, waiting 200, 400, 600, 800 and 1000
            // ms between them.
            var retryCount = 0;
            while (true)
            {
                try
                {
                    shape.Export(fileName);
                    // Inside the try, so an SEH or COM error from the repair is retried together
                    // with the export.
                    ImageHelper.RepairEmfFrame(fileName);
                    return;
                }
                catch (Exception exception) when ((exception is SEHException || exception is COMException) && retryCount < maxRetries)
                {
                    retryCount++;
                    System.Threading.Thread.Sleep(delayMs * retryCount);
                }
            }
        }

        // ─── Size, angle, colours and arrows ─────────────────

        /// <summary>
        /// Width and height in inches.
        /// </summary>
        public static System.Windows.Size GetSize(this Shape shape)
        {
            return new System.Windows.Size(GetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormWidth),
                GetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormHeight));
        }

        /// <summary>
        /// The widest width and the tallest height among the shapes.
        /// </summary>
        public static System.Windows.Size GetMaxSize(this Shape[] shapes)
        {
            var sizes = shapes.Select(s => s.GetSize()).ToList();
            // An empty array gives a zero size. Width and height may come from different shapes.
            return sizes.Count == 0 ? new System.Windows.Size() : new System.Windows.Size(sizes.Max(s => s.Width), sizes.Max(s => s.Height));
        }

        /// <summary>
        /// The angle in radians.
        /// </summary>
        public static double GetAngle(this Shape shape)
        {
            return GetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormAngle);
        }

        /// <summary>
        /// Puts the shape's pin on the point (inches).
        /// </summary>
        public static void MoveToLocation(this Shape shape, PointF point)
        {
            SetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormPinX, point.X);
            SetCell(shape, VisRowIndices.visRowXFormOut, VisCellIndices.visXFormPinY, point.Y);
        }

        /// <summary>
        /// The place in the shapes' navigation order (user cell visNavOrder), if set.
        /// </summary>
        public static int? GetNavigationOrderIndex(this Shape shape)
        {
            return shape.GetUserPropertyAsInt("visNavOrder");
        }

        public static System.Windows.Media.Color? GetLineColor(this Shape shape)
        {
            return GetColor(shape, (short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowLine, (short)VisCellIndices.visLineColor);
        }

        public static System.Windows.Media.Color? GetFillColor(this Shape shape)
        {
            return GetColor(shape, (short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowFill, (short)VisCellIndices.visFillForegnd);
        }

        public static System.Windows.Media.Color? GetTextColor(this Shape shape)
        {
            // Row 0 of the Character section, that is, the formatting of the first text run.
            return GetColor(shape, (short)VisSectionIndices.visSectionCharacter, 0, (short)VisCellIndices.visCharacterColor);
        }

        public static void SetTextColor(this Shape shape, System.Windows.Media.Color color)
        {
            SetFormula(shape, (short)VisSectionIndices.visSectionCharacter, 0, (short)VisCellIndices.visCharacterColor, RgbFormula(color));
        }

        /// <summary>
        /// Colours the line of the shape and of the shapes inside it.
        /// </summary>
        public static void SetLineColor(this Shape shape, System.Windows.Media.Color color)
        {
            // The shape's own line is coloured, then every shape inside it at any depth.
            foreach (var each in new[] { shape }.Concat(shape.Shapes.GetAllShapes()))
                SetFormula(each, (short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowLine, (short)VisCellIndices.visLineColor, RgbFormula(color));
        }

        /// <summary>
        /// A solid fill of the colour, with the transparency (0 to 1) on both fill colours.
        /// </summary>
        public static void SetFillColor(this Shape shape, System.Windows.Media.Color color, double transparency = 0)
        {
            // The pattern is set to solid first so the foreground colour is actually shown.
            shape.SolidFill();
            SetFormula(shape, (short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowFill, (short)VisCellIndices.visFillForegnd, RgbFormula(color));
            shape.MakeFillTransparent(transparency);
        }

        /// <summary>
        /// Lets the line take its colour from the theme again.
        /// </summary>
        public static void SetLineAsThemeValue(this Shape shape)
        {
            SetFormula(shape, (short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowLine, (short)VisCellIndices.visLineColor, "THEMEVAL()");
        }

        /// <summary>
        /// The line weight in points.
        /// </summary>
        public static void SetLineWidth(this Shape shape, float width)
        {
            // Invariant culture keeps the decimal point, so 1.5 becomes "1.5 pt" whatever the
            // user's locale.
            SetFormula(shape, (short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowLine, (short)VisCellIndices.visLineWeight,
                string.Format(CultureInfo.InvariantCulture, "{0} pt", width));
        }

        public static void SetEndArrowType(this Shape shape, int arrowType)
        {
            // Writes the number as the cell's value, which replaces any formula there.
            SetCell(shape, VisRowIndices.visRowLine, VisCellIndices.visLineEndArrow, arrowType);
        }

        public static void SetEndArrowSize(this Shape shape, double arrowSize)
        {
            SetCell(shape, VisRowIndices.visRowLine, VisCellIndices.visLineEndArrowSize, arrowSize);
        }

        /// <summary>
        /// True when the line starts with an arrow head; value is its type.
        /// </summary>
        public static bool TryGetBeginArrowType(this Shape shape, out double value)
        {
            value = GetCell(shape, VisRowIndices.visRowLine, VisCellIndices.visLineBeginArrow);
            // 0 means no arrow head.
            return value != 0;
        }

        public static bool TryGetEndArrowType(this Shape shape, out double value)
        {
            value = GetCell(shape, VisRowIndices.visRowLine, VisCellIndices.visLineEndArrow);
            return value != 0;
        }

        private static string RgbFormula(System.Windows.Media.Color color)
        {
            // Alpha is dropped. For example, opaque red gives "RGB(255,0,0)".
            return $"RGB({color.R},{color.G},{color.B})";
        }

        /// <summary>
        /// A colour cell read as RGB(r,g,b), from its formula or else its result; null for one
        /// that names neither (a theme or table colour).
        /// </summary>
        private static System.Windows.Media.Color? GetColor(Shape shape, short section, short row, short column)
        {
            // Flag 0 accepts a cell that is local or inherited.
            if (shape.get_CellsSRCExists(section, row, column, 0) == 0) return null;
            Cell cell = null;
            try
            {
                cell = shape.get_CellsSRC(section, row, column);
                // A formula such as THEMEVAL() holds no RGB(, so the colour result string is tried
                // next.
                return ParseRgb(cell.FormulaU) ?? ParseRgb(cell.get_ResultStr(VisUnitCodes.visUnitsColor));
            }
            finally
            {
                if (cell != null) Marshal.ReleaseComObject(cell);
            }
        }

        private static System.Windows.Media.Color? ParseRgb(string text)
        {
            // Finds the first "RGB(" anywhere in the text, so "THEMEGUARD(RGB(1,2,3))" gives 1, 2,
            // 3.
            var start = text?.IndexOf("RGB(", StringComparison.OrdinalIgnoreCase) ?? -1;
            if (start < 0) return null;
            var end = text.IndexOf(')', start);
            if (end < 0) return null;
            // For "RGB(12, 34, 56)", the text between "RGB(" and the first ")" is "12, 34, 56",
            // which splits into three parts.
            var parts = text.Substring(start + 4, end - start - 4).Split(',');
            // Needs exactly three integers from 0 to 255. A value such as 256 or 1.5 gives null.
            if (parts.Length != 3 || !parts.All(p => byte.TryParse(p.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out _))) return null;
            return System.Windows.Media.Color.FromRgb(byte.Parse(parts[0].Trim(), CultureInfo.InvariantCulture),
                byte.Parse(parts[1].Trim(), CultureInfo.InvariantCulture), byte.Parse(parts[2].Trim(), CultureInfo.InvariantCulture));
        }

        private static void SetFormula(Shape shape, short section, short row, short column, string formula)
        {
            Cell cell = null;
            try
            {
                cell = shape.get_CellsSRC(section, row, column);
                // FormulaForceU also writes into cells protected by GUARD.
                cell.FormulaForceU = formula;
            }
            finally
            {
                if (cell != null) Marshal.ReleaseComObject(cell);
            }
        }

        // ─── Line, fill and text cells ─────────────────

        public static int GetLineStyle(this Shape shape)
        {
            // Truncated to an integer. Pattern 0 is no line and 1 is solid, as HideBorder and
            // CheckForSolidLines use them.
            return (int)GetCell(shape, VisRowIndices.visRowLine, VisCellIndices.visLinePattern);
        }

        public static void SetLineStyle(this Shape shape, int pattern)
        {
            SetCell(shape, VisRowIndices.visRowLine, VisCellIndices.visLinePattern, pattern);
        }

        public static void HideBorder(this Shape shape)
        {
            shape.SetLineStyle(0);
        }

        public static void NoFill(this Shape shape)
        {
            // Fill pattern 0 means no fill; SolidFill below writes 1.
            SetCell(shape, VisRowIndices.visRowFill, VisCellIndices.visFillPattern, 0);
        }

        public static void SolidFill(this Shape shape)
        {
            SetCell(shape, VisRowIndices.visRowFill, VisCellIndices.visFillPattern, 1);
        }

        /// <summary>
        /// Transparency from 0 (opaque) to 1 for the fill's both colours.
        /// </summary>
        public static void MakeFillTransparent(this Shape shape, double transparency)
        {
            // Both foreground and background transparency are set, so a patterned fill fades
            // evenly.
            SetCell(shape, VisRowIndices.visRowFill, VisCellIndices.visFillForegndTrans, transparency);
            SetCell(shape, VisRowIndices.visRowFill, VisCellIndices.visFillBkgndTrans, transparency);
        }

        /// <summary>
        /// Keeps the line but makes its colour fully transparent.
        /// </summary>
        public static void MakeBorderTransparent(this Shape shape)
        {
            Cell cell = null;
            try
            {
                // Reached by name, not by section, row and cell indices.
                cell = shape.get_CellsU("LineColorTrans");
                cell.FormulaForceU = "100%";
            }
            finally
            {
                if (cell != null) Marshal.ReleaseComObject(cell);
            }
        }

        public static void SetFontSize(this Shape shape, float size)
        {
            Cell cell = null;
            try
            {
                cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionCharacter, 0, (short)VisCellIndices.visCharacterSize);
                // Sets the size of the first character run only.
                cell.FormulaForceU = string.Format(CultureInfo.InvariantCulture, "{0} pt", size);
            }
            finally
            {
                if (cell != null) Marshal.ReleaseComObject(cell);
            }
        }

        /// <summary>
        /// A 1-D shape, or a shape whose first geometry path does not end where it starts.
        /// </summary>
        public static bool IsLine(this Shape shape)
        {
            // Guides are never counted as lines.
            if (shape == null || shape.Type == (short)VisShapeTypes.visTypeGuide) return false;
            if (shape.OneD != 0) return true;
            if (shape.GeometryCount == 0) return false;

            short section = (short)VisSectionIndices.visSectionFirstComponent;
            // Row 0 of a geometry section holds no vertex, so the path's points are in rows 1 to
            // last.
            short last = (short)(shape.get_RowCount(section) - 1);
            // A path with no vertex rows is not a line.
            if (last < 1) return false;
            // Compares X (column 0) and Y (column 1) of the first and last vertex. For a closed
            // triangle the last row repeats the first point, so it is not a line.
            return CellValue(shape, section, 1, 0) != CellValue(shape, section, last, 0)
                || CellValue(shape, section, 1, 1) != CellValue(shape, section, last, 1);
        }

        private static double GetCell(Shape shape, VisRowIndices row, VisCellIndices column)
        {
            // Every GetCell reads from the Object section.
            return CellValue(shape, (short)VisSectionIndices.visSectionObject, (short)row, (short)column);
        }

        private static double CellValue(Shape shape, short section, short row, short column)
        {
            Cell cell = null;
            try
            {
                cell = shape.get_CellsSRC(section, row, column);
                // ResultIU gives the value in internal units: inches for lengths, radians for
                // angles.
                return cell.ResultIU;
            }
            finally
            {
                if (cell != null) Marshal.ReleaseComObject(cell);
            }
        }

        private static void SetCell(Shape shape, VisRowIndices row, VisCellIndices column, double value)
        {
            Cell cell = null;
            try
            {
                cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)row, (short)column);
                // Writing ResultIU replaces the cell's formula with a plain value.
                cell.ResultIU = value;
            }
            finally
            {
                if (cell != null) Marshal.ReleaseComObject(cell);
            }
        }

        // ─── Shapes ─────────────────

        /// <summary>
        /// Every shape of the collection and, after each, the shapes inside it; the caller
        /// releases them.
        /// </summary>
        public static IEnumerable<Shape> GetAllShapes(this Shapes shapes)
        {
            // The collection of a shape that is not a group is empty, so the recursion stops
            // there.
            if (shapes == null) yield break;
            foreach (Shape shape in shapes)
            {
                // Lazy and depth first: each shape is yielded before the shapes inside it. The
                // caller must release every one it receives.
                yield return shape;
                foreach (var subShape in shape.Shapes.GetAllShapes())
                    yield return subShape;
            }
        }

        public static bool TryGetShapeByName(this Shapes shapes, string name, out Shape shape)
        {
            shape = null;
            if (shapes == null || string.IsNullOrEmpty(name)) return false;
            try
            {
                // get_ItemU matches the universal name, and a missing name throws COMException,
                // which is turned into false.
                shape = shapes.get_ItemU(name);
                return shape != null;
            }
            catch (COMException)
            {
                shape = null;
                return false;
            }
        }

        /// <summary>
        /// True when one of the shapes has a solid line (pattern 1); shapes inside them are not
        /// looked at.
        /// </summary>
        public static bool CheckForSolidLines(this Shapes shapes)
        {
            foreach (Shape shape in shapes)
            {
                // Each top-level shape is released before the loop moves on, including the one
                // that ends it early.
                var solid = shape.GetLineStyle() == 1;
                Marshal.ReleaseComObject(shape);
                if (solid) return true;
            }
            return false;
        }

        /// <summary>
        /// Ungroups every group among the shapes, inner groups first.
        /// </summary>
        public static void UngroupShapes(this Shapes shapes)
        {
            foreach (Shape shape in shapes)
            {
                if (shape.Shapes.Count > 0)
                {
                    // Inner groups are dissolved first, so by the time a group is ungrouped it
                    // holds no groups.
                    shape.Shapes.UngroupShapes();
                    shape.Ungroup();
                }
                Marshal.ReleaseComObject(shape);
            }
        }

        /// <summary>
        /// Clears the size, move, delete and select locks of the shapes and of the shapes inside them.
        /// </summary>
        public static void AllowSelectResize(this Shapes shapes)
        {
            foreach (var shape in shapes.GetAllShapes())
            {
                foreach (var resizeLock in ResizeLocks)
                {
                    Cell cell = null;
                    try
                    {
                        cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowLock, resizeLock);
                        // Only a lock set to 1 is cleared, so a lock that is already 0 is not
                        // written.
                        if (cell.ResultIU == 1) cell.ResultIU = 0;
                    }
                    finally
                    {
                        if (cell != null) Marshal.ReleaseComObject(cell);
                    }
                }
                Marshal.ReleaseComObject(shape);
            }
        }

        /// <summary>
        /// Turns the 1-D shapes (at any depth) into 2-D ones and returns their line patterns read
        /// before the change, for SetShapeLineStyles; with ensureLineStyle off the list is empty.
        /// </summary>
        internal static List<ShapeLineStyle> ShapesTo2DInternal(this Shapes shapes, bool ensureLineStyle)
        {
            var styles = new List<ShapeLineStyle>();
            // ToList walks the whole tree before any shape is changed, so the collection is not
            // read while its shapes are being converted.
            foreach (var shape in shapes.GetAllShapes().ToList())
            {
                try
                {
                    if (shape.OneD == 0) continue;
                    // The pattern is recorded before OneD is cleared. SetShapeLineStyles later
                    // restores it by NameU.
                    if (ensureLineStyle) styles.Add(new ShapeLineStyle(shape.NameU, shape.GetLineStyle()));
                    shape.OneD = 0;
                }
                finally
                {
                    // Every shape, converted or not, is released.
                    Marshal.ReleaseComObject(shape);
                }
            }
            return styles;
        }

        internal static void SetShapeLineStyles(this Shapes shapes, List<ShapeLineStyle> shapeLineStyles)
        {
            // A null or empty list, as ShapesTo2DInternal returns when ensureLineStyle is off,
            // leaves the shapes untouched.
            if (shapeLineStyles == null || shapeLineStyles.Count == 0) return;
            foreach (var shape in shapes.GetAllShapes().ToList())
            {
                // The first entry with the shape's NameU wins.
                var style = shapeLineStyles.FirstOrDefault(s => s.NameU == shape.NameU);
                if (style != null) shape.SetLineStyle(style.LineStyle);
                Marshal.ReleaseComObject(shape);
            }
        }

        // ─── Selection ─────────────────

        /// <summary>
        /// The selection's upright bounds: X is the left, Y the bottom (Visio's y grows upwards).
        /// False for an empty selection.
        /// </summary>
        public static bool TryGetRectangleF(this Selection selection, out RectangleF rectangle)
        {
            rectangle = RectangleF.Empty;
            if (selection == null || selection.Count == 0) return false;

            // visBBoxUprightWH asks for the box of the shapes as they are drawn, with right and
            // top given as coordinates.
            selection.BoundingBox((short)VisBoundingBoxArgs.visBBoxUprightWH, out var left, out var bottom, out var right, out var top);
            // For example, left 1, bottom 2, right 4, top 3 gives a rectangle at (1, 2), 3 wide
            // and 1 high. An inverted box gives false.
            if (right < left || top < bottom) return false;
            rectangle = new RectangleF((float)left, (float)bottom, (float)(right - left), (float)(top - bottom));
            return true;
        }

        /// <summary>
        /// Turns the selection 180° about its combined pin point.
        /// </summary>
        public static void FlipShapes(this Selection selection)
        {
            var sizePosition = new SizePosition(selection);
            // A vertical flip and a horizontal flip about the same pin together make the half
            // turn. A missing pin value counts as 0.
            selection.Flip(VisFlipDirection.visFlipVertical, VisFlipTypes.visFlipSelectionWithPin, true, sizePosition.PinX.GetValueOrDefault(), sizePosition.PinY.GetValueOrDefault());
            selection.Flip(VisFlipDirection.visFlipHorizontal, VisFlipTypes.visFlipSelectionWithPin, true, sizePosition.PinX.GetValueOrDefault(), sizePosition.PinY.GetValueOrDefault());
        }

        /// <summary>
        /// Flips the selection in place about the point.
        /// </summary>
        public static void FlipShapes(this Selection selection, VisFlipDirection direction, PointF position)
        {
            selection.Flip(direction, VisFlipTypes.visFlipSelection, true, position.X, position.Y);
        }

        /// <summary>
        /// Flips the selection in place about the pin point of the box, by default the
        /// selection's combined pin point.
        /// </summary>
        public static void FlipShapes(this Selection selection, VisFlipDirection direction, SizePosition sizePosition)
        {
            // A null box falls back to the selection's own box, read before the flip.
            if (sizePosition == null) sizePosition = new SizePosition(selection);
            selection.Flip(direction, VisFlipTypes.visFlipSelection, true, sizePosition.PinX.GetValueOrDefault(), sizePosition.PinY.GetValueOrDefault());
        }

        public static void FlipShapesHorizontal(this Selection selection)
        {
            var sizePosition = new SizePosition(selection);
            selection.Flip(VisFlipDirection.visFlipHorizontal, VisFlipTypes.visFlipSelectionWithPin, true, sizePosition.PinX.GetValueOrDefault(), sizePosition.PinY.GetValueOrDefault());
        }

        /// <summary>
        /// Deletes the shapes whose user cell ExcludeFromParsing is true.
        /// </summary>
        public static void RemoveShapesMarkedAsExclude(this Selection selection)
        {
            // Shapes are collected first and deleted afterwards, because deleting them during the
            // scan would shift the selection's indices.
            var excluded = new List<Shape>();
            for (int i = 1; i <= selection.Count; i++)
            {
                var shape = selection[i];
                if (shape.GetUserPropertyAsBool("ExcludeFromParsing") == true) excluded.Add(shape);
                else Marshal.ReleaseComObject(shape);
            }
            foreach (var shape in excluded)
            {
                shape.Delete();
                Marshal.ReleaseComObject(shape);
            }
        }

        /// <summary>
        /// Open and line arrow heads (types 1, 3, 4, 7, 12, 13) at line ends become the solid
        /// type 2, in the shapes and the shapes inside them.
        /// </summary>
        public static void ConvertToSolidArrows(this Selection selection)
        {
            foreach (Shape shape in selection)
            {
                foreach (var each in new[] { shape }.Concat(shape.Shapes.GetAllShapes()))
                {
                    // Only the EndArrow cell is read and changed, so begin arrows stay as they
                    // are.
                    switch ((int)GetCell(each, VisRowIndices.visRowLine, VisCellIndices.visLineEndArrow))
                    {
                        case 1: case 3: case 4: case 7: case 12: case 13:
                            SetCell(each, VisRowIndices.visRowLine, VisCellIndices.visLineEndArrow, 2);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Formulas gathered by section, row and cell and written to one sheet together.
        /// </summary>
        public sealed class ShapeFormulaBatch
        {
            /// <summary>
            /// Section, row, cell and formula, kept in the order they were added.
            /// </summary>
            private readonly List<Tuple<short, short, short, string>> _items = new List<Tuple<short, short, short, string>>();

            public ShapeFormulaBatch Add(short section, short row, short column, string formula)
            {
                _items.Add(Tuple.Create(section, row, column, formula));
                // Returns the batch itself so that calls to Add can be chained.
                return this;
            }

            /// <summary>
            /// With force, formulas also go into guarded cells.
            /// </summary>
            public void Apply(Shape sheet, bool force)
            {
                // The list is not cleared, so the same batch can be applied to several sheets.
                foreach (var item in _items)
                {
                    Cell cell = null;
                    try
                    {
                        cell = sheet.get_CellsSRC(item.Item1, item.Item2, item.Item3);
                        // Without force, a write to a cell protected by GUARD is left to Visio's
                        // own handling.
                        if (force) cell.FormulaForceU = item.Item4;
                        else cell.FormulaU = item.Item4;
                    }
                    finally
                    {
                        if (cell != null) Marshal.ReleaseComObject(cell);
                    }
                }
            }
        }

        // ─── Line ends ─────────────────

        // Cell indices of the line-end cells, as the older line's ShapeHelper names them.
        private static readonly short rowLine = 2;
        private static readonly short lineEndArrow = 6;
        private static readonly short rowXForm1D = 4;
        private static readonly short oneDBeginX = 0;
        private static readonly short sectionFirstComponent = 10;
        private static readonly short x = 0;
        private static readonly short y = 1;
        private static readonly short oneDBeginY = 1;
        private static readonly short oneDEndX = 2;
        private static readonly short oneDEndY = 3;
        private static readonly short lineBeginArrow = 5;
        private static readonly short lineBeginArrowSize = 8;
        private static readonly short lineEndArrowSize = 4;

        /// <summary>
        /// The first and last vertex of the first geometry path, converted to page coordinates. The
        /// result is null when the shape has no geometry.
        /// </summary>
        public static LinePoints GetLinePoints(this Shape shape)
        {
            LinePoints retVal = null;
            if (shape.GeometryCount > 0)
            {
                var count = shape.get_RowCount(sectionFirstComponent);
                short start = 1;
                // The last row of the section. Row 1 is the first vertex.
                short end = (short)(count - 1);
                var xStartCell = shape.get_CellsSRC(sectionFirstComponent, start, x);
                var yStartCell = shape.get_CellsSRC(sectionFirstComponent, start, y);
                var xEndCell = shape.get_CellsSRC(sectionFirstComponent, end, x);
                var yEndCell = shape.get_CellsSRC(sectionFirstComponent, end, y);
                double xStart = xStartCell.ResultIU;
                double yStart = yStartCell.ResultIU;
                double xEnd = xEndCell.ResultIU;
                double yEnd = yEndCell.ResultIU;
                // XYToPage turns the shape's local coordinates into page coordinates.
                shape.XYToPage(xStart, yStart, out double newXStart, out double newYStart);
                shape.XYToPage(xEnd, yEnd, out double newXEnd, out double newYEnd);
                retVal = new LinePoints(newXStart, newYStart, newXEnd, newYEnd);
                Marshal.ReleaseComObject(xStartCell);
                Marshal.ReleaseComObject(yStartCell);
                Marshal.ReleaseComObject(xEndCell);
                Marshal.ReleaseComObject(yEndCell);
            }
            return retVal;
        }

        /// <summary>
        /// Flips all points to the right orientation
        /// </summary>
        /// <param name="selectedLine"></param>
        public static bool FlipLine(this Shape selectedLine)
        {
            var retVal = false;
            // A 1-D shape has begin and end cells. There the endpoints and the arrow heads are
            // swapped, and FlipY is toggled.
            if (selectedLine.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowXForm1D, oneDBeginX, 0) != 0)
            {
                var startX = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowXForm1D, oneDBeginX);
                var startY = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowXForm1D, oneDBeginY);
                var endX = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowXForm1D, oneDEndX);
                var endY = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowXForm1D, oneDEndY);
                var beginArrow = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineBeginArrow);
                var beginArrowSize = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineBeginArrowSize);
                var endArrow = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineEndArrow);
                var endArrowSize = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineEndArrowSize);
                var xFormFlipY = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowXFormOut, (short)VisCellIndices.visXFormFlipY);

                //switch flip y cell
                if (xFormFlipY.ResultIU == 0)
                {
                    xFormFlipY.ResultIUForce = 1;
                }
                else
                {
                    xFormFlipY.ResultIUForce = 0;
                }

                // The begin point is saved before it is overwritten with the end point, so the end
                // can receive the old begin point.
                var iX = startX.ResultIU;
                var iY = startY.ResultIU;

                startX.ResultIUForce = endX.ResultIU;
                startY.ResultIUForce = endY.ResultIU;

                endX.ResultIUForce = iX;
                endY.ResultIUForce = iY;

                // All four formulas are read before any is written, so each swap uses the old
                // values. This keeps each arrow's type and size together.
                var baFormula = beginArrow.FormulaU;
                var basFormula = beginArrowSize.FormulaU;
                var eaFormula = endArrow.FormulaU;
                var easFormula = endArrowSize.FormulaU;

                beginArrow.FormulaForceU = eaFormula;
                beginArrowSize.FormulaForceU = easFormula;
                endArrow.FormulaForceU = baFormula;
                endArrowSize.FormulaForceU = basFormula;
                //now clean up
                Marshal.ReleaseComObject(xFormFlipY);
                Marshal.ReleaseComObject(beginArrow);
                Marshal.ReleaseComObject(beginArrowSize);
                Marshal.ReleaseComObject(endArrow);
                Marshal.ReleaseComObject(endArrowSize);
                Marshal.ReleaseComObject(startX);
                Marshal.ReleaseComObject(startY);
                Marshal.ReleaseComObject(endX);
                Marshal.ReleaseComObject(endY);
                retVal = true;
            }
            else if (selectedLine.GeometryCount > 0)
            {
                var countTo = selectedLine.get_RowCount(sectionFirstComponent);
                var cellListX = new List<Cell>();
                var cellListY = new List<Cell>();
                var valListX = new List<double>();
                var valListY = new List<double>();
                // Every value is read before any write, so the reversal never reads a row it has
                // already changed.
                for (short s = 1; s < countTo; s++)
                {
                    var cellX = selectedLine.get_CellsSRC(sectionFirstComponent, s, x);
                    var cellY = selectedLine.get_CellsSRC(sectionFirstComponent, s, y);
                    valListX.Add(cellX.ResultIU);
                    valListY.Add(cellY.ResultIU);
                    cellListX.Add(cellX);
                    cellListY.Add(cellY);
                }
                // Starts at the last list index. With countTo 4, rows 1, 2, 3 take the old points
                // of rows 3, 2, 1.
                var listIndex = countTo - 2;
                for (short s1 = 0; s1 < countTo - 1; s1++)
                {
                    cellListX[s1].ResultIUForce = valListX[listIndex];
                    cellListY[s1].ResultIUForce = valListY[listIndex];
                    listIndex--;
                }
                cellListX.ForEach(x => Marshal.ReleaseComObject(x));
                cellListY.ForEach(x => Marshal.ReleaseComObject(x));

                // As in the 1-D case, begin and end arrow formulas trade places so the heads stay
                // on the same visual ends.
                var beginArrow = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineBeginArrow);
                var beginArrowSize = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineBeginArrowSize);
                var endArrow = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineEndArrow);
                var endArrowSize = selectedLine.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineEndArrowSize);

                var baFormula = beginArrow.FormulaU;
                var basFormula = beginArrowSize.FormulaU;
                var eaFormula = endArrow.FormulaU;
                var easFormula = endArrowSize.FormulaU;

                beginArrow.FormulaForceU = eaFormula;
                beginArrowSize.FormulaForceU = easFormula;
                endArrow.FormulaForceU = baFormula;
                endArrowSize.FormulaForceU = basFormula;

                Marshal.ReleaseComObject(beginArrow);
                Marshal.ReleaseComObject(beginArrowSize);
                Marshal.ReleaseComObject(endArrow);
                Marshal.ReleaseComObject(endArrowSize);
                retVal = true;
            }
            // False when the shape has neither begin and end cells nor geometry. In that case
            // nothing is changed.
            return retVal;
        }
    }
}
