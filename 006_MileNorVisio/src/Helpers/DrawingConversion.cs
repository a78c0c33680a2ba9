/*
 * Scales a selection of Visio shapes so that it fits a container. One FontMultiplier, derived from
 * the two sizes, is applied to text cells, margins, size cells, control handles and line cells.
 * The constructor picks the best-fit dimension, and the public Resize and Compress methods then
 * walk a Selection or a Shapes collection, which is 1-based, releasing each item after use. All of
 * them except ResizeShape also recurse into each shape's child Shapes. The computed values are set
 * only in the constructor, so every call multiplies the current cell values again.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace MileNor.Visio.Helpers
{
    internal class DrawingConversion
    {
        public double BestFitResizeDistance { get; private set; }
        public double BestFitWidth { get; private set; }
        public double BestFitHeight { get; private set; }
        public double FontMultiplier { get; private set; }
        public double WidthDiff { get; private set; }
        public double HeightDiff { get; private set; }

        /// <summary>
        /// Named indices that ResizeRowControls uses to walk the controls section row by row and to
        /// read its X and Y cells.
        /// </summary>
        private static readonly short visSectionControls = 9;
        private static readonly short visRowControl = 0;
        private static readonly short visCtlX = 0;
        private static readonly short visCtlY = 1;
        /// <summary>
        /// Cell indices of section 1, row 1 that ResizeShape scales, visited in this order.
        /// </summary>
        private static readonly short[] shapeSizes = new short[] { 0, 1, 3, 2 };
        private static readonly short[] oneDimensionSizes = new short[] { 0, 1, 2, 3 };
        private static readonly short[] oneDimensionTransform = new short[] { 0, 1, 2 };
        /// <summary>
        /// Cell indices of section 1, row 11 that the font methods scale, either as point values or
        /// in internal units.
        /// </summary>
        private static readonly short[] textBlockMargins = new short[] { 0, 3, 1, 2 };

        public DrawingConversion(SizePosition containerSize, SizePosition selectionSize)
        {
            var widthDiff = containerSize.Width - selectionSize.Width;
            var heightDiff = containerSize.Height - selectionSize.Height;
            // A difference is null when either of its sizes is missing, and in that case every
            // property stays 0, so later multiplications by FontMultiplier give 0. When both
            // differences are non-null, all four sizes have values, so the .Value reads below
            // cannot throw.
            if (widthDiff != null && heightDiff != null)
            {
                WidthDiff = widthDiff.Value;
                HeightDiff = heightDiff.Value;
                // The selection is scaled to the container's height, and if that width overflows
                // the container, width is the limiting side. Example: a container of 4×10 with a
                // 2×2 selection gives ratio 5 and width 10 > 4, so width is matched: best fit 4×4,
                // distance 2, multiplier 2. A container of 10×5 gives width 5 ≤ 10, so height is
                // matched: best fit 5×5, distance 3, multiplier 2.5.
                var aspectRatio = containerSize.Height / selectionSize.Height;
                var convertedWidth = aspectRatio * selectionSize.Width;
                if (convertedWidth > containerSize.Width)
                {
                    // Best fit is to match width
                    BestFitWidth = containerSize.Width.Value;
                    BestFitHeight = containerSize.Width.Value / selectionSize.Width.Value * selectionSize.Height.Value;
                    BestFitResizeDistance = widthDiff.Value;
                    // FontMultiplier equals the scale of the matched side, so every cell the other
                    // methods touch grows or shrinks with the fitted drawing.
                    FontMultiplier = containerSize.Width.Value / selectionSize.Width.Value;
                }
                else
                {
                    // Best fit is to match height
                    BestFitHeight = containerSize.Height.Value;
                    BestFitWidth = containerSize.Height.Value / selectionSize.Height.Value * selectionSize.Width.Value;
                    BestFitResizeDistance = heightDiff.Value;
                    FontMultiplier = containerSize.Height.Value / selectionSize.Height.Value;
                }
            }
        }

        /// <summary>
        /// Each shape's COM reference is released after ResizeFont has finished with it and with
        /// all of its children.
        /// </summary>
        public void ResizeShapesFont(Selection shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];
                    ResizeFont(shape);
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// ResizeFont calls this overload for a shape's children, which makes the font pass
        /// recursive.
        /// </summary>
        public void ResizeShapesFont(Shapes shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];
                    ResizeFont(shape);
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Makes three passes over one shape and then its children: column 7 of each section 3 row,
        /// the textBlockMargins cells of section 1 row 11, and column 1 of the section 4 rows whose
        /// column 7 is positive.
        /// </summary>
        private void ResizeFont(Shape shape)
        {
            short i = 0;
            // Rows are visited from 0 up to the first missing row, so the loop stops at the end of
            // the section.
            while (shape.get_CellsSRCExists(3, (short)(0 + i), 7, 0) != 0)
            {
                var cell = shape.get_CellsSRC(3, (short)(0 + i), 7);
                if (cell != null)
                {
                    // Point sizing includes units
                    var formula = cell.FormulaU;
                    // A "number pt" formula is rewritten as whole points, floored and never below
                    // 1. Example: 10 pt at multiplier 0.75 gives 7.5 and becomes "7 pt", while 1
                    // pt at 0.5 floors to 0 and is raised to "1 pt". Any other formula, such as
                    // another unit or an expression, is replaced by its scaled value. The Force
                    // setters write even into guarded cells.
                    if (TryGetPointSize(formula, out var size))
                    {
                        var scaled = size * FontMultiplier;
                        var whole = (int)Math.Floor(scaled);
                        if (whole < 1) whole = 1;
                        cell.FormulaForceU = whole.ToString() + " pt";
                    }
                    else
                    {
                        // ResultIU reads the value in internal units, so the scaling does not
                        // depend on the unit the formula was written in.
                        var local = cell.ResultIU;
                        cell.ResultIUForce = local * FontMultiplier;
                    }
                    Marshal.ReleaseComObject(cell);
                    i++;
                }
            }
            // Margins follow the same rule as the text cells above, except that no minimum
            // applies, so a margin can floor to "0 pt".
            foreach (var row in textBlockMargins)
            {
                if (shape.get_CellsSRCExists(1, 11, row, 0) != 0)
                {
                    var cell = shape.get_CellsSRC(1, 11, row);
                    if (cell != null)
                    {
                        // Point sizing includes units
                        var formula = cell.FormulaU;
                        if (TryGetPointSize(formula, out var size))
                        {
                            var scaled = size * FontMultiplier;
                            var whole = (int)Math.Floor(scaled);
                            cell.FormulaForceU = whole.ToString() + " pt";
                        }
                        else
                        {
                            var local = cell.ResultIU;
                            cell.ResultIUForce = local * FontMultiplier;
                        }
                        Marshal.ReleaseComObject(cell);
                    }
                }
            }
            i = 0;
            // In section 4, column 1 of a row is scaled only when column 7 of that row is greater
            // than 0; other rows keep column 1 unchanged.
            while (shape.get_CellsSRCExists(4, (short)(0 + i), 7, 0) != 0)
            {
                var cell = shape.get_CellsSRC(4, (short)(0 + i), 7);
                if (cell != null)
                {
                    if (cell.ResultIU > 0)
                    {
                        var visible = shape.get_CellsSRC(4, (short)(0 + i), 1);
                        if (visible != null)
                        {
                            var original = visible.ResultIU;
                            visible.ResultIUForce = original * FontMultiplier;
                        }
                    }
                    Marshal.ReleaseComObject(cell);
                    i++;
                }
            }
            // Child shapes go through ResizeShapesFont, which calls ResizeFont again, so nested
            // groups are scaled at every depth.
            var childs = shape.Shapes;
            ResizeShapesFont(childs);
            Marshal.ReleaseComObject(childs);
        }

        /// <summary>
        /// Acts only when FontMultiplier is below 1, that is, when the matched container side is
        /// smaller than the selection's. At 1 or above, nothing is changed.
        /// </summary>
        public void CompressShapesFont(Selection shapes)
        {
            if (FontMultiplier < 1)
            {
                if (shapes != null)
                {
                    for (int i = 1; i <= shapes.Count; i++)
                    {
                        var shape = shapes[i];
                        CompressFont(shape);
                        Marshal.ReleaseComObject(shape);
                    }
                }
            }
        }

        public void CompressShapesFont(Shapes shapes)
        {
            if (FontMultiplier < 1)
            {
                if (shapes != null)
                {
                    for (int i = 1; i <= shapes.Count; i++)
                    {
                        var shape = shapes[i];
                        CompressFont(shape);
                        Marshal.ReleaseComObject(shape);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ResizeFont, this method overwrites column 16 of each section 3 row with a fixed
        /// value instead of scaling column 7. Margins and section 4 are scaled exactly as in
        /// ResizeFont.
        /// </summary>
        private void CompressFont(Shape shape)
        {
            short i = 0;
            while (shape.get_CellsSRCExists(3, (short)(0 + i), 16, 0) != 0)
            {
                var cell = shape.get_CellsSRC(3, (short)(0 + i), 16);
                if (cell != null)
                {
                    // -0.5pt is a trigger to shrink
                    cell.FormulaForceU = "-0.5 pt";
                    Marshal.ReleaseComObject(cell);
                    i++;
                }
            }
            foreach (var row in textBlockMargins)
            {
                if (shape.get_CellsSRCExists(1, 11, row, 0) != 0)
                {
                    var cell = shape.get_CellsSRC(1, 11, row);
                    if (cell != null)
                    {
                        // Point sizing includes units
                        var formula = cell.FormulaU;
                        if (TryGetPointSize(formula, out var size))
                        {
                            var scaled = size * FontMultiplier;
                            var whole = (int)Math.Floor(scaled);
                            cell.FormulaForceU = whole.ToString() + " pt";
                        }
                        else
                        {
                            var local = cell.ResultIU;
                            cell.ResultIUForce = local * FontMultiplier;
                        }
                        Marshal.ReleaseComObject(cell);
                    }
                }
            }
            i = 0;
            while (shape.get_CellsSRCExists(4, (short)(0 + i), 7, 0) != 0)
            {
                var cell = shape.get_CellsSRC(4, (short)(0 + i), 7);
                if (cell != null)
                {
                    if (cell.ResultIU > 0)
                    {
                        var visible = shape.get_CellsSRC(4, (short)(0 + i), 1);
                        if (visible != null)
                        {
                            var original = visible.ResultIU;
                            visible.ResultIUForce = original * FontMultiplier;
                        }
                    }
                    Marshal.ReleaseComObject(cell);
                    i++;
                }
            }
            // Child shapes are passed to ResizeShapesFont, which applies ResizeFont's scaling to
            // them.
            var childs = shape.Shapes;
            ResizeShapesFont(childs);
            Marshal.ReleaseComObject(childs);
        }

        /// <summary>
        /// Expects exactly "number unit", as in "12 pt". Only the pt unit is accepted, and parsing uses
        /// the invariant culture.
        /// </summary>
        private bool TryGetPointSize(string description, out double size)
        {
            // Splitting on a single space means that "12pt" or "12  pt" (with two spaces) does not
            // give exactly two parts, so it is rejected. A parsed float is widened to double.
            var components = description.Split(' ');
            if (components.Length == 2 && string.Equals(components[1], "pt", StringComparison.OrdinalIgnoreCase)
                && float.TryParse(components[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var point))
            {
                size = point;
                return true;
            }
            size = 0;
            return false;
        }

        /// <summary>
        /// Each shape gets ResizeShape; unlike the font, control and line methods, this does not
        /// descend into child shapes.
        /// </summary>
        public void ResizeShapes(Selection shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];
                    ResizeShape(shape);
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        public void ResizeShapes(Shapes shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];
                    ResizeShape(shape);
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// When cell 0 of section 1 row 4 exists, ShapeHelper.ShapeTo2D runs first. Then each cell
        /// listed in shapeSizes is multiplied by FontMultiplier in internal units, and missing
        /// cells are skipped. Example: a value of 2 at multiplier 1.5 becomes 3.
        /// </summary>
        public void ResizeShape(Shape shape)
        {
            if (shape.get_CellsSRCExists(1, 4, 0, 0) != 0)
            {
                ShapeHelper.ShapeTo2D(shape, true);
            }
            foreach (var row in shapeSizes)
            {
                if (shape.get_CellsSRCExists(1, 1, row, 0) != 0)
                {
                    var cell = shape.get_CellsSRC(1, 1, row);
                    var original = cell.ResultIU;
                    cell.ResultIUForce = original * FontMultiplier;
                    Marshal.ReleaseComObject(cell);
                }
            }
        }

        public void ResizeRowControls(Selection shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];
                    ResizeRowControls(shape);
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        public void ResizeRowControls(Shapes shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];
                    ResizeRowControls(shape);
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Walks the controls section from row 0 until a row has no X cell. Only the Y cell is
        /// scaled, while the X cell is read and released unchanged. Child shapes are handled the
        /// same way through the Shapes overload.
        /// </summary>
        public void ResizeRowControls(Shape shape)
        {
            short r = 0;
            while (shape.get_CellsSRCExists(visSectionControls, (short)(visRowControl + r), visCtlX, 0) != 0)
            {
                var xCell = shape.get_CellsSRC(visSectionControls, (short)(visRowControl + r), visCtlX);
                var yCell = shape.get_CellsSRC(visSectionControls, (short)(visRowControl + r), visCtlY);
                var original = yCell.ResultIU;
                yCell.ResultIUForce = original * FontMultiplier;
                Marshal.ReleaseComObject(xCell);
                Marshal.ReleaseComObject(yCell);
                r++;
            }
            var childs = shape.Shapes;
            ResizeRowControls(childs);
            Marshal.ReleaseComObject(childs);
        }

        public void ResizeLinesWidth(Selection shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];
                    ResizeLineWidth(shape);
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        public void ResizeLinesWidth(Shapes shapes)
        {
            if (shapes != null)
            {
                for (int i = 1; i <= shapes.Count; i++)
                {
                    var shape = shapes[i];
                    ResizeLineWidth(shape);
                    Marshal.ReleaseComObject(shape);
                }
            }
        }

        /// <summary>
        /// Reports whether cell 2 of section 1 row 2 holds a formula beginning with "USE", compared
        /// without regard to case. An absent cell or an empty formula counts as false.
        /// </summary>
        private bool IsLinePattern(Shape shape)
        {
            bool isPattern = false;
            if (shape.get_CellsSRCExists(1, 2, 2, 0) != 0)
            {
                var cell = shape.get_CellsSRC(1, 2, 2);
                if (cell != null)
                {
                    var formula = cell.FormulaU;
                    isPattern = (!string.IsNullOrEmpty(formula) && formula.StartsWith("USE", StringComparison.InvariantCultureIgnoreCase));
                    Marshal.ReleaseComObject(cell);
                }
            }
            return isPattern;
        }

        /// <summary>
        /// Applies the same "USE" test as IsLinePattern to the cell given by end; ResizeLineWidth
        /// passes 5 and 6.
        /// </summary>
        private bool IsCustomLineEnd(Shape shape, short end)
        {
            bool isCustom = false;
            if (shape.get_CellsSRCExists(1, 2, end, 0) != 0)
            {
                var cell = shape.get_CellsSRC(1, 2, end);
                if (cell != null)
                {
                    var formula = cell.FormulaU;
                    isCustom = (!string.IsNullOrEmpty(formula) && formula.StartsWith("USE", StringComparison.InvariantCultureIgnoreCase));
                    Marshal.ReleaseComObject(cell);
                }
            }
            return isCustom;
        }

        /// <summary>
        /// Cell 0 of section 1 row 2 is divided by FontMultiplier when IsLinePattern is true and
        /// multiplied otherwise. Example: 0.02 at multiplier 2 gives 0.01 for a pattern and 0.04
        /// otherwise.
        /// </summary>
        private void ResizeLineWidth(Shape shape)
        {
            if (IsLinePattern(shape))
            {
                if (shape.get_CellsSRCExists(1, 2, 0, 0) != 0)
                {
                    var cell = shape.get_CellsSRC(1, 2, 0);
                    if (cell != null)
                    {
                        var original = cell.ResultIU;
                        cell.ResultIUForce = original / FontMultiplier;
                        Marshal.ReleaseComObject(cell);
                    }
                }
            }
            else
            {
                if (shape.get_CellsSRCExists(1, 2, 0, 0) != 0)
                {
                    var cell = shape.get_CellsSRC(1, 2, 0);
                    if (cell != null)
                    {
                        var original = cell.ResultIU;
                        cell.ResultIUForce = original * FontMultiplier;
                        Marshal.ReleaseComObject(cell);
                    }
                }
            }
            if (!IsCustomLineEnd(shape, 5))
            {
                if (shape.get_CellsSRCExists(1, 2, 8, 0) != 0)
                {
                    var cell = shape.get_CellsSRC(1, 2, 8);
                    if (cell != null)
                    {
                        var original = cell.ResultIU;
                        // Cell 8 is scaled by FontMultiplier × 0.6, floored and clamped to 0..6,
                        // and it is skipped when cell 5 holds a "USE" formula. Example: 3 at
                        // multiplier 2 gives 3.6, which is stored as 3; 6 at multiplier 3 gives
                        // 10.8, which is capped at 6.
                        var value = (int)Math.Floor(original * FontMultiplier * 0.6);
                        if (value < 0) value = 0;
                        else if (value > 6) value = 6;
                        cell.ResultIUForce = value;
                        Marshal.ReleaseComObject(cell);
                    }
                }
            }
            // Cell 4 follows the same rule as cell 8, but it is guarded by cell 6 instead of cell
            // 5.
            if (!IsCustomLineEnd(shape, 6))
            {
                if (shape.get_CellsSRCExists(1, 2, 4, 0) != 0)
                {
                    var cell = shape.get_CellsSRC(1, 2, 4);
                    if (cell != null)
                    {
                        var original = cell.ResultIU;
                        var value = (int)Math.Floor(original * FontMultiplier * 0.6);
                        if (value < 0) value = 0;
                        else if (value > 6) value = 6;
                        cell.ResultIUForce = value;
                        Marshal.ReleaseComObject(cell);
                    }
                }
            }
            // Recursion through ResizeLinesWidth gives every nested shape the same treatment.
            var childs = shape.Shapes;
            ResizeLinesWidth(childs);
            Marshal.ReleaseComObject(childs);
        }

        /// <summary>
        /// Looks up each name in the document's Masters collection and resizes that master's
        /// top-level shapes with ResizeShapes. Each master is released as it is finished, and the
        /// collection is released at the end.
        /// </summary>
        internal void ResizeLinePatterns(Document document, IEnumerable<string> renamedLinePatterns)
        {
            var masters = document.Masters;
            foreach (var name in renamedLinePatterns)
            {
                var master = masters[name];
                var shapes = master.Shapes;
                ResizeShapes(shapes);
                Marshal.ReleaseComObject(shapes);
                Marshal.ReleaseComObject(master);
            }
            Marshal.ReleaseComObject(masters);
        }
    }
}
