/*
 * Static helpers that read and write Visio ShapeSheet cells through the COM interop API, plus a
 * few routines for Syncfusion presentation shapes. Most methods fetch a Cell by name or by
 * section, row and cell index, read or set ResultIU or a formula, then release the Cell with
 * Marshal.ReleaseComObject. Most walking methods index Shapes and Selection collections from 1 and
 * recurse into each shape's child Shapes. Custom data lives in User-section rows: string values
 * are stored quoted by QuoteString and read back with UnQuoteString, and the container centre data
 * written by GetCenterShapeIfExists is read by GetCenterPositionIfExists and deleted by
 * CleanContainer. Removal routines collect shapes first and delete them in a second pass, and the
 * 2D conversion records line patterns before changing OneD and writes them back afterwards inside
 * one undo scope.
 */
using IVisio = Microsoft.Office.Interop.Visio;
using MileNor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Syncfusion.Presentation;
using Shapes = Microsoft.Office.Interop.Visio.Shapes;
using Shape = Microsoft.Office.Interop.Visio.Shape;
using Rect = System.Windows.Rect;
using Application = System.Windows.Forms.Application;
using System.Text;
using System.Threading;
using Microsoft.Office.Interop.Visio;

namespace MileNor.Visio.Helpers;

internal static class ShapeHelper
{
    #region Private Fields

    /// <summary>
    /// Cell indices within the object section's lock row that AllowSelectResize visits; each one
    /// holding exactly 1 is reset to 0.
    /// </summary>
    private static readonly short[] resizeCellLocks = { 1, 0, 2, 3, 5, 4, 15 };

    /// <summary>
    /// Section, row and cell indices passed straight to get_CellsSRC, get_CellsSRCExists,
    /// get_RowCount and get_RowType by the methods that do not use the interop enums; their names
    /// are the only description given here.
    /// </summary>
    private static readonly short rowXFormOut = 1;
    private static readonly short rowLine = 2;
    private static readonly short rowFill = 3;
    private static readonly short rowShapeLayout = 23;
    private static readonly short lineEndArrow = 6;
    private static readonly short rowXForm1D = 4;
    private static readonly short oneDBeginX = 0;
    private static readonly short sectionFirstComponent = 10;

    /// <summary>
    /// Cell indices inside a geometry or controls row: x and y read vertex and control-point
    /// coordinates, and a and b are the extra arc cells that ConvertThreeDotArc fills.
    /// </summary>
    private static readonly short x = 0;
    private static readonly short y = 1;
    private static readonly short a = 2;
    private static readonly short b = 3;

    private static readonly short xFormHeight = 3;
    private static readonly short xFormWidth = 2;

    private static readonly short lineColor = 1;

    private static readonly short fillPattern = 2;
    private static readonly short fillForegnd = 0;
    private static readonly short fillForegndTrans = 6;
    private static readonly short fillBkgndTrans = 7;

    private static readonly short xFormFlipX = 7;
    private static readonly short xFormFlipY = 8;
    private static readonly short xFormAngle = 6;
    private static readonly short sloDisplayLevel = 22;
    /// <summary>
    /// Row-type codes compared with get_RowType results: FindCenterShape expects a moveTo row
    /// followed by lineTo rows, and ConvertThreeDotArc expects moveTo followed by ellipticalArcTo.
    /// </summary>
    private static readonly short lineTo = 139;
    private static readonly short moveTo = 138;
    private static readonly short ellipticalArcTo = 144;
    /// <summary>
    /// Point formula templates; SetFontSize and SetLineWidth format with the invariant culture, so
    /// 10.5 becomes "10.5 pt" on every locale. zeroPt is the value RemoveTextBlockMargins forces
    /// into each margin cell.
    /// </summary>
    private static readonly string ptSizeFormat = "{0} pt";
    private static readonly string zeroPt = "0.01 pt";

    private static readonly short sectionControl = 9;
    private static readonly short sectionConnectionPts = 7;
    private static readonly short rowVertex = 1;
    private static readonly short rowMiscellaneous = 17;
    private static readonly short cellNoObjHandles = 0;
    private static readonly short cellNoAlignBox = 3;
    private static readonly short cellUpdateAlignBox = 4;
    private static readonly short cellComment = 16;

    private const short sectionObject = 1;
    private const short rowLock = 15;

    private const short pageSection = 1;
    private const short pageRow = 10;
    private const short pageWidthCell = 0;
    private const short pageHeightCell = 1;

    /// <summary>
    /// Row-type code that RemoveShapesNotOnPage looks for at row 1 of the first geometry section; a
    /// match marks the shape for deletion.
    /// </summary>
    private const short infiniteLine = 141;

    /// <summary>
    /// Keys are the User row names handed to AddNamedRow, which takes no prefix; the User.-prefixed
    /// twins are the full cell names used for existence checks and row-index lookups.
    /// </summary>
    private const string CenterShapePinX = "CenterPinX";
    private const string CenterShapePinY = "CenterPinY";
    private const string CenterShapeTop = "CenterTop";
    private const string FileNameIndex = "MileNorFileName";
    private const string UserCenterShapePinX = "User.CenterPinX";
    private const string UserCenterShapePinY = "User.CenterPinY";
    private const string UserCenterShapeTop = "User.CenterTop";
    private const string UserFileNameIndex = "User.MileNorFileName";

    /// <summary>
    /// The three cells GetCenterShapeIfExists writes on a container, mapped from row name to full
    /// cell name; the switch there matches on these keys.
    /// </summary>
    private static readonly Dictionary<string, string> userCells = new Dictionary<string, string>
    {
        [CenterShapePinX] = UserCenterShapePinX,
        [CenterShapePinY] = UserCenterShapePinY,
        [CenterShapeTop] = UserCenterShapeTop
    };

    /// <summary>
    /// Everything CleanContainer deletes and IsContainerClean checks: the three centre cells plus
    /// the file-name row, which no method in this class writes.
    /// </summary>
    private static readonly Dictionary<string, string> cellsToClean = new Dictionary<string, string>
    {
        [CenterShapePinX] = UserCenterShapePinX,
        [CenterShapePinY] = UserCenterShapePinY,
        [CenterShapeTop] = UserCenterShapeTop,
        [FileNameIndex] = UserFileNameIndex
    };

    private static readonly string[] sizeProperties = new[] { "PinX", "PinY", "Width", "Height" };

    #endregion Private Fields

    #region Public Methods

    /// <summary>
    /// Returns Width and Height in internal units; a cell that does not exist leaves its dimension
    /// at 0, so a shape without a Width cell reports Size(0, h). Each Cell wrapper is released
    /// right after it is read.
    /// </summary>
    public static System.Windows.Size GetShapeSize(this IVisio.Shape shape)
    {
        double height = 0;
        double width = 0;
        if (shape.get_CellExistsU("Height", (short)VisExistsFlags.visExistsAnywhere) != 0)
        {
            IVisio.Cell heightCell = shape.get_CellsU("Height");
            height = heightCell.ResultIU;
            Marshal.ReleaseComObject(heightCell);
        }
        if (shape.get_CellExistsU("Width", (short)VisExistsFlags.visExistsAnywhere) != 0)
        {
            IVisio.Cell widthCell = shape.get_CellsU("Width");
            width = widthCell.ResultIU;
            Marshal.ReleaseComObject(widthCell);
        }
        return new System.Windows.Size(width, height);
    }

    /// <summary>
    /// Reads PinX and PinY in the same way as GetShapeSize; the pin is expressed in the parent's
    /// coordinates, and a missing cell gives 0.
    /// </summary>
    public static System.Windows.Point GetShapePin(IVisio.Shape shape)
    {
        double pinX = 0;
        double pinY = 0;
        if (shape.get_CellExistsU("PinX", (short)VisExistsFlags.visExistsAnywhere) != 0)
        {
            IVisio.Cell heightCell = shape.get_CellsU("PinX");
            pinX = heightCell.ResultIU;
            Marshal.ReleaseComObject(heightCell);
        }
        if (shape.get_CellExistsU("PinY", (short)VisExistsFlags.visExistsAnywhere) != 0)
        {
            IVisio.Cell widthCell = shape.get_CellsU("PinY");
            pinY = widthCell.ResultIU;
            Marshal.ReleaseComObject(widthCell);
        }
        return new System.Windows.Point(pinX, pinY);
    }

    /// <summary>
    /// Reads LocPinX and LocPinY, the pin measured inside the shape's own box, each defaulting to 0
    /// when absent.
    /// </summary>
    public static System.Windows.Point GetShapeLocalPin(IVisio.Shape shape)
    {
        double pinX = 0;
        double pinY = 0;
        if (shape.get_CellExistsU("LocPinX", (short)VisExistsFlags.visExistsAnywhere) != 0)
        {
            IVisio.Cell heightCell = shape.get_CellsU("LocPinX");
            pinX = heightCell.ResultIU;
            Marshal.ReleaseComObject(heightCell);
        }
        if (shape.get_CellExistsU("LocPinY", (short)VisExistsFlags.visExistsAnywhere) != 0)
        {
            IVisio.Cell widthCell = shape.get_CellsU("LocPinY");
            pinY = widthCell.ResultIU;
            Marshal.ReleaseComObject(widthCell);
        }
        return new System.Windows.Point(pinX, pinY);
    }

    /// <summary>
    /// Bounding box of the direct members only: the first member seeds Left, Right, Top and Bottom
    /// and later members can only widen it, with Top kept as the larger Y and Bottom as the
    /// smaller. PinX and PinY become the plain average of the member pins, not the box centre; pins
    /// (1,1) and (3,5) give PinX 2 and PinY 3. Null or empty input returns null, and nested
    /// children are not visited.
    /// </summary>
    public static SizePosition GetShapesSize(IVisio.Shapes shapes)
    {
        SizePosition sizePosition = null;
        if (shapes != null && shapes.Count > 0)
        {
            bool isFirst = true;
            double? totalPinX = 0.0;
            double? totalPinY = 0.0;
            for (int s = 1; s <= shapes.Count; s++)
            {
                var subShape = shapes[s];
                if (isFirst)
                {
                    sizePosition = new SizePosition(subShape);
                    // The running pin sums start from the first member's pins; a null pin turns
                    // the nullable sum null for the rest of the loop, and the averaged pin then
                    // comes out null.
                    totalPinX = sizePosition.PinX;
                    totalPinY = sizePosition.PinY;
                    isFirst = false;
                }
                else
                {
                    var subSizePosition = new SizePosition(subShape);

                    if (subSizePosition.Left < sizePosition.Left)
                        sizePosition.Left = subSizePosition.Left;

                    if (subSizePosition.Right > sizePosition.Right)
                        sizePosition.Right = subSizePosition.Right;

                    if (subSizePosition.Top > sizePosition.Top)
                        sizePosition.Top = subSizePosition.Top;

                    if (subSizePosition.Bottom < sizePosition.Bottom)
                        sizePosition.Bottom = subSizePosition.Bottom;

                    totalPinX += subSizePosition.PinX;
                    totalPinY += subSizePosition.PinY;
                }
                Marshal.ReleaseComObject(subShape);
            }
            // Width and Height are derived from the final edges, so they describe the widened box
            // rather than any single member.
            sizePosition.Width = sizePosition.Right - sizePosition.Left;
            sizePosition.Height = sizePosition.Top - sizePosition.Bottom;
            sizePosition.PinX = totalPinX / shapes.Count;
            sizePosition.PinY = totalPinY / shapes.Count;
        }
        return sizePosition;
    }

    /// <summary>
    /// Unlike GetShapesSize, starts from an empty SizePosition and folds in every shape at every
    /// nesting depth through UpdateShapesSize, so group children count too; the result is never
    /// null.
    /// </summary>
    public static SizePosition GetShapesSize2(IVisio.Selection shapes)
    {
        SizePosition sizePosition = new SizePosition();
        UpdateShapesSize(shapes, ref sizePosition);
        return sizePosition;
    }

    /// <summary>
    /// Depth-first walk: each member is merged into sizePosition with Apply, then its child Shapes
    /// collection is walked by the Shapes overload, which recurses the same way. The ref parameter
    /// carries one accumulator through the whole tree.
    /// </summary>
    public static void UpdateShapesSize(IVisio.Selection shapes, ref SizePosition sizePosition)
    {
        if (shapes != null && shapes.Count > 0)
        {
            for (int i = 1; i <= shapes.Count; i++)
            {
                var subShape = shapes[i];
                var subSizePosition = new SizePosition(subShape);

                sizePosition.Apply(subSizePosition);

                UpdateShapesSize(subShape.Shapes, ref sizePosition);

                Marshal.ReleaseComObject(subShape);
            }
        }
    }

    /// <summary>
    /// Shapes counterpart of the Selection walk; a null or empty collection ends the recursion.
    /// </summary>
    internal static void UpdateShapesSize(Shapes shapes, ref SizePosition sizePosition)
    {
        if (shapes != null && shapes.Count > 0)
        {
            for (int i = 1; i <= shapes.Count; i++)
            {
                var subShape = shapes[i];
                var subSizePosition = new SizePosition(subShape);

                sizePosition.Apply(subSizePosition);

                UpdateShapesSize(subShape.Shapes, ref sizePosition);

                Marshal.ReleaseComObject(subShape);
            }
        }
    }

    /// <summary>
    /// Selection version of GetShapesSize with the same rule: the first member seeds the box, later
    /// ones widen it, and the pins are averaged. Returns null for a null or empty selection.
    /// </summary>
    internal static SizePosition GetShapesSize(this IVisio.Selection shapes)
    {
        SizePosition sizePosition = null;
        if (shapes != null && shapes.Count > 0)
        {
            bool isFirst = true;
            double? totalPinX = 0.0;
            double? totalPinY = 0.0;
            for (int s = 1; s <= shapes.Count; s++)
            {
                var subShape = shapes[s];
                if (isFirst)
                {
                    sizePosition = new SizePosition(subShape);
                    totalPinX = sizePosition.PinX;
                    totalPinY = sizePosition.PinY;
                    isFirst = false;
                }
                else
                {
                    var subSizePosition = new SizePosition(subShape);

                    if (subSizePosition.Left < sizePosition.Left)
                        sizePosition.Left = subSizePosition.Left;

                    if (subSizePosition.Right > sizePosition.Right)
                        sizePosition.Right = subSizePosition.Right;

                    if (subSizePosition.Top > sizePosition.Top)
                        sizePosition.Top = subSizePosition.Top;

                    if (subSizePosition.Bottom < sizePosition.Bottom)
                        sizePosition.Bottom = subSizePosition.Bottom;

                    totalPinX += subSizePosition.PinX;
                    totalPinY += subSizePosition.PinY;
                }
                Marshal.ReleaseComObject(subShape);
            }
            sizePosition.Width = sizePosition.Right - sizePosition.Left;
            sizePosition.Height = sizePosition.Top - sizePosition.Bottom;
            sizePosition.PinX = totalPinX / shapes.Count;
            sizePosition.PinY = totalPinY / shapes.Count;
        }
        return sizePosition;
    }

    /// <summary>
    /// Picks, among all shapes at every depth, the one whose pin lies highest on the page and whose
    /// text has at least four characters. XYToPage converts the pin so shapes inside groups are
    /// compared in page coordinates. Every other wrapper is released and the returned one is left
    /// for the caller; null when nothing qualifies.
    /// </summary>
    internal static IVisio.Shape FindTitleShape(this IVisio.Shapes shapes)
    {
        IVisio.Shape titleShape = null;
        // Because the comparison is strict and starts from -1, a candidate whose page Y is -1 or
        // lower is never chosen.
        double top = -1;
        var allShapes = GetAllShapes(shapes);
        if (allShapes != null)
        {
            foreach (IVisio.Shape shape in allShapes)
            {
                SizePosition sizePosition = new SizePosition(shape);
                // PinX and PinY are read with .Value, which throws if SizePosition left either one
                // null.
                shape.XYToPage(sizePosition.PinX.Value, sizePosition.PinY.Value, out double pageX, out double pageY);
                var text = shape.Text;
                if (pageY > top && !string.IsNullOrEmpty(shape.Text) && shape.Text.Length > 3)
                {
                    top = pageY;
                    titleShape = shape;
                }
            }
        }
        // Releasing happens after the search, once the winner is known; reference comparison keeps
        // only that wrapper alive.
        foreach (IVisio.Shape shape in allShapes)
        {
            if (shape != titleShape)
            {
                Marshal.ReleaseComObject(shape);
            }
        }
        return titleShape;
    }

    /// <summary>
    /// True when width, height and both pin coordinates each differ from the title's by less than
    /// 0.5 internal units. Missing title values default to double.MaxValue and missing shape values
    /// to 0, so any null makes that difference huge and the test fail. Example: title width 4.0
    /// against shape width 4.3 differs by 0.3 and passes that check.
    /// </summary>
    private static bool IsSimilarShape(SizePosition titlePos, SizePosition shapePos)
    {
        double titleW = titlePos.Width.GetValueOrDefault(double.MaxValue);
        double sizeW = shapePos.Width.GetValueOrDefault(0.0);

        double titleH = titlePos.Height.GetValueOrDefault(double.MaxValue);
        double sizeH = shapePos.Height.GetValueOrDefault(0.0);

        double titleX = titlePos.PinX.GetValueOrDefault(double.MaxValue);
        double sizeX = shapePos.PinX.GetValueOrDefault(0.0);

        double titleY = titlePos.PinY.GetValueOrDefault(double.MaxValue);
        double sizeY = shapePos.PinY.GetValueOrDefault(0.0);

        var dW = System.Math.Abs(titleW - sizeW);
        var dH = System.Math.Abs(titleH - sizeH);
        var dX = System.Math.Abs(titleX - sizeX);
        var dY = System.Math.Abs(titleY - sizeY);
        return dW < 0.5 && dH < 0.5 && dX < 0.5 && dY < 0.5;
    }

    /// <summary>
    /// True when the shape is about the size of playBounds, width and height each within 1 unit. A
    /// shape lacking Width or Height falls back to double.MaxValue and never matches.
    /// </summary>
    private static bool IsBoundingBox(SizePosition shapePos, Rect playBounds)
    {
        double shapeW = shapePos.Width.GetValueOrDefault(double.MaxValue);
        double shapeH = shapePos.Height.GetValueOrDefault(double.MaxValue);
        double dW = System.Math.Abs(shapeW - playBounds.Width);
        double dH = System.Math.Abs(shapeH - playBounds.Height);
        return dW < 1 && dH < 1;
    }

    /// <summary>
    /// Scans the direct members for a shape other than the title that has no child shapes and a
    /// Type other than 2, and that either matches the title's size and pin, matches playBounds in
    /// size, or has a pin Y outside the range from playBounds.Top to playBounds.Bottom. Every
    /// collected wrapper except the returned one is released.
    /// </summary>
    internal static IVisio.Shape FindShapesToDelete(IVisio.Selection selection, IVisio.Shape title, Rect playBounds)
    {
        IVisio.Shape dupeShape = null;
        var titlePos = new SizePosition(title);
        var shapes = new List<IVisio.Shape>();
        if (shapes != null)
        {
            for (int i = 1; i <= selection.Count; i++)
            {
                var shape = selection[i];
                shapes.Add(shape);
                var shapePos = new SizePosition(shape);
                // Groups are excluded from every test below, so they are never returned, though
                // their wrappers are still released at the end.
                bool hasSubShapes = shape.Shapes.Count > 0 || shape.Type == 2;
                bool isSimilarShape = !hasSubShapes && IsSimilarShape(titlePos, shapePos);
                bool isSimilarBoundry = !hasSubShapes && IsBoundingBox(shapePos, playBounds);
                bool onDiagramBelow = shapePos.PinY.HasValue && shapePos.PinY.Value > playBounds.Bottom && !hasSubShapes;
                bool onDiagramAbove = shapePos.PinY.HasValue && shapePos.PinY.Value < playBounds.Top && !hasSubShapes;
                // Later matches overwrite earlier ones, so with several candidates the last one in
                // selection order wins; null when none matches.
                if (shape.ID != title.ID && (isSimilarShape || onDiagramBelow || onDiagramAbove || isSimilarBoundry))
                {
                    dupeShape = shape;
                }

            }
        }

        foreach (IVisio.Shape shape in shapes)
        {
            if (shape != dupeShape)
            {
                Marshal.ReleaseComObject(shape);
            }
        }
        return dupeShape;
    }

    /// <summary>
    /// Syncfusion slide counterpart: slide coordinates grow downwards, so the title is the shape
    /// with the smallest Top whose text is longer than three characters. Ties keep the earlier
    /// shape because the comparison is strict; null when none qualifies.
    /// </summary>
    internal static IShape FindTitleShape(this IShapes shapes)
    {
        IShape titleShape = null;
        double top = double.MaxValue;
        foreach (IShape shape in shapes)
        {
            var text = shape.TextBody.Text;
            if (shape.Top < top && !string.IsNullOrEmpty(text) && text.Length > 3)
            {
                top = shape.Top;
                titleShape = shape;
            }
        }
        return titleShape;
    }

    /// <summary>
    /// Takes the smallest Left and Top and the largest Right (Left + Width) and Bottom (Top +
    /// Height) over all shapes, then pads the box by 1 on each side, growing width and height by 2.
    /// Example: one shape at Left 10, Top 20, 30 wide and 40 high spans 10..40 and 20..60 and is
    /// reported as 32 by 42. The rectangle's X holds the top edge minus 1 and its Y the left edge
    /// minus 1. An empty collection leaves the float seeds in place.
    /// </summary>
    internal static System.Drawing.RectangleF GetBounds(this IShapes shapes)
    {
        double left = float.MaxValue;
        double top = float.MaxValue;
        double right = float.MinValue;
        double bottom = float.MinValue;
        foreach (IShape shape in shapes)
        {
            if (shape.Top < top)
            {
                top = shape.Top;
            }
            if (shape.Left < left)
            {
                left = shape.Left;
            }
            double sRight = shape.Width + shape.Left;
            if (sRight > right)
            {
                right = sRight;
            }
            double sBottom = shape.Height + shape.Top;
            if (sBottom > bottom)
            {
                bottom = sBottom;
            }
        }
        return new System.Drawing.RectangleF((float)top - 1, (float)left - 1, (float)right - (float)left + 2, (float)bottom - (float)top + 2);
    }


    /// <summary>
    /// Forces the formula "0.01 pt" into cells 3, 2, 0 and 1 of row 11 of the object section,
    /// releasing each Cell before the next is fetched. FormulaForceU writes even where the cell
    /// holds a GUARD formula.
    /// </summary>
    internal static void RemoveTextBlockMargins(Shape shape)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 11, 3);
        cell.FormulaForceU = zeroPt;
        Marshal.ReleaseComObject(cell);
        cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 11, 2);
        cell.FormulaForceU = zeroPt;
        Marshal.ReleaseComObject(cell);
        cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 11, 0);
        cell.FormulaForceU = zeroPt;
        Marshal.ReleaseComObject(cell);
        cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 11, 1);
        cell.FormulaForceU = zeroPt;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Writes only the first Character row, so only the text covered by that row changes size; with
    /// the invariant culture 9.5 is written as "9.5 pt" whatever the system's decimal separator.
    /// </summary>
    internal static void SetFontSize(Shape shape, float size)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionCharacter, 0, (short)VisCellIndices.visCharacterSize);
        cell.FormulaForceU = string.Format(System.Globalization.CultureInfo.InvariantCulture, ptSizeFormat, size);
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Sets Width and Height as plain results in internal units, replacing any formulas in those
    /// cells.
    /// </summary>
    internal static void SetSize(Shape shape, System.Windows.Size size)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowXFormOut, (short)VisCellIndices.visXFormWidth);
        cell.ResultIU = size.Width;
        Marshal.ReleaseComObject(cell);
        cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowXFormOut, (short)VisCellIndices.visXFormHeight);
        cell.ResultIU = size.Height;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Writes PinX and PinY in internal units of the parent's coordinate space, which moves the
    /// shape without changing its size.
    /// </summary>
    internal static void SetPinLocation(Shape shape, System.Windows.Point point)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowXFormOut, (short)VisCellIndices.visXFormPinX);
        cell.ResultIU = point.X;
        Marshal.ReleaseComObject(cell);
        cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowXFormOut, (short)VisCellIndices.visXFormPinY);
        cell.ResultIU = point.Y;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Writes an RGB formula into the first Character row's colour cell; alpha is dropped, so
    /// opaque or translucent red both become RGB(255,0,0).
    /// </summary>
    internal static void SetTextColor(Shape shape, System.Windows.Media.Color color)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionCharacter, 0, (short)VisCellIndices.visCharacterColor);
        cell.FormulaForceU = $"RGB({color.R},{color.G},{color.B})";
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Null when the first Character row has no colour cell; otherwise resolved through
    /// CellFormulaToColor, which tries the document palette first and the RGB formula second.
    /// </summary>
    internal static System.Windows.Media.Color? GetTextColor(Shape shape)
    {
        System.Windows.Media.Color? retVal = null;
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionCharacter, 0, (short)VisCellIndices.visCharacterColor, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionCharacter, 0, (short)VisCellIndices.visCharacterColor);
            retVal = CellFormulaToColor(shape, cell.ResultIU, cell.FormulaU);
            Marshal.ReleaseComObject(cell);
        }
        return retVal;
    }

    /// <summary>
    /// Turns a numeric cell result into a colour by truncating it to int and splitting it with
    /// ExtractRGBFromInteger.
    /// </summary>
    private static System.Windows.Media.Color? ValueToColor(double result)
    {
        System.Windows.Media.Color? retVal = null;
        byte red, green, blue;
        ExtractRGBFromInteger((int)result, out red, out green, out blue);
        retVal = System.Windows.Media.Color.FromRgb(red, green, blue);
        return retVal;
    }

    /// <summary>
    /// Treats colorValue as red*65536 + green*256 + blue. Example: 1193046 gives red 18 (1193046 /
    /// 65536), green 52 (4660 % 256) and blue 86 (1193046 % 256).
    /// </summary>
    public static void ExtractRGBFromInteger(int colorValue, out byte red, out byte green, out byte blue)
    {
        red = (byte)(colorValue / (256 * 256));
        green = (byte)((colorValue / 256) % 256);
        blue = (byte)(colorValue % 256);
    }

    /// <summary>
    /// Two-step lookup: the numeric result is first tried as an index into the document's Colors
    /// collection via GetColorMap, and only on a miss is the formula parsed for RGB(r,g,b).
    /// Example: "RGB(255,0,0)" yields the text between RGB( and the next ), split into 255, 0 and
    /// 0. A formula with other than three parts, or with neither match, gives null; a part outside
    /// 0..255 makes Convert.ToByte throw.
    /// </summary>
    private static System.Windows.Media.Color? CellFormulaToColor(Shape shape, double cellResult, string cellFormula)
    {
        System.Windows.Media.Color? color = null;
        var colorMap = GetColorMap(shape);
        if (colorMap.TryGetValue(cellResult, out System.Windows.Media.Color mapColor))
        {
            color = mapColor;
        }

        if (!color.HasValue &&
            !string.IsNullOrEmpty(cellFormula) &&
            cellFormula.Contains("RGB("))
        {
            // Extract RGB values from the formula like "RGB(255,0,0)"
            int start = cellFormula.IndexOf("RGB(") + 4;
            // The search for the closing parenthesis starts after RGB(, so parentheses earlier in
            // the formula are ignored.
            int end = cellFormula.IndexOf(")", start);
            string rgbValues = cellFormula.Substring(start, end - start);
            string[] parts = rgbValues.Split(',');

            if (parts.Length == 3)
            {
                byte red = Convert.ToByte(parts[0]);
                byte green = Convert.ToByte(parts[1]);
                byte blue = Convert.ToByte(parts[2]);
                color = System.Windows.Media.Color.FromRgb(red, green, blue);
            }
        }

        return color;
    }

    /// <summary>
    /// Forces fontIdx as the numeric result of the first Character row's font cell, overriding any
    /// formula there.
    /// </summary>
    internal static void SetFont(Shape shape, int fontIdx)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionCharacter, 0, (short)VisCellIndices.visCharacterFont);
        cell.ResultIUForce = fontIdx;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Builds the style value by starting at 17 for bold and adding 34 for italic and 4 for
    /// underline, then forces it into the first Character row's style cell. Example: bold italic
    /// writes 51, all three write 55, and a plain font writes 0, clearing any earlier style.
    /// </summary>
    internal static void SetTextStyle(Shape shape, System.Drawing.Font font)
    {
        int format = 0;
        if (font.Bold)
        {
            format = 17;
        }
        if (font.Italic)
        {
            format += 34;
        }
        if (font.Underline)
        {
            format += 4;
        }
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionCharacter, 0, (short)VisCellIndices.visCharacterStyle);
        cell.ResultIUForce = format;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Writes the value SetTextStyle uses for bold alone, so italic or underline previously held in
    /// that cell is replaced.
    /// </summary>
    internal static void SetFontBold(Shape shape)
    {
        int format = 17;
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionCharacter, 0, (short)VisCellIndices.visCharacterStyle);
        cell.ResultIUForce = format;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Sets the line pattern cell of object-section row 2 to 0; SetLineStyle can write another
    /// pattern back.
    /// </summary>
    internal static void HideBorder(Shape shape)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 2, (short)VisCellIndices.visLinePattern);
        cell.ResultIU = 0;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Returns the row 2 line pattern truncated to int; ShapeTo2DInternal records this value before
    /// changing OneD.
    /// </summary>
    internal static int GetLineStyle(Shape shape)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 2, (short)VisCellIndices.visLinePattern);
        var result = cell.ResultIU;
        Marshal.ReleaseComObject(cell);
        return (int)result;
    }
    internal static void SetLineStyle(Shape shape, int pattern)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 2, (short)VisCellIndices.visLinePattern);
        cell.ResultIU = pattern;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Line weight is written as a point formula in invariant culture, for example 1.5 becomes "1.5
    /// pt".
    /// </summary>
    internal static void SetLineWidth(Shape shape, double width)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 2, (short)VisCellIndices.visLineWeight);
        cell.FormulaForceU = string.Format(System.Globalization.CultureInfo.InvariantCulture, ptSizeFormat, width);
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Reads the line cap cell of row 2, truncated to int; SetLineCap writes the same cell.
    /// </summary>
    internal static int GetLineCapStyle(this Shape shape)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 2, (short)VisCellIndices.visLineCap);
        var result = cell.ResultIU;
        Marshal.ReleaseComObject(cell);
        return (int)result;
    }

    /// <summary>
    /// Writes the end-arrow value as a plain result; TryGetEndArrowType reads it back.
    /// </summary>
    internal static void SetEndArrowType(Shape shape, double arrowType)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 2, (short)VisCellIndices.visLineEndArrow);
        cell.ResultIU = arrowType;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Returns true only when the cell exists and holds a non-zero value; value still carries
    /// whatever was read, so a 0 comes back together with false.
    /// </summary>
    internal static bool TryGetEndArrowType(Shape shape, out double value)
    {
        bool retVal = false;
        value = 0;
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowLine, (short)VisCellIndices.visLineEndArrow, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, (short)VisCellIndices.visLineEndArrow);
            value = cell.ResultIU;
            retVal = value != 0;
            Marshal.ReleaseComObject(cell);
        }
        return retVal;
    }

    /// <summary>
    /// Sets the end-arrow size as a plain result in the same line row.
    /// </summary>
    internal static void SetEndArrowSize(Shape shape, double arrowSize)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 2, (short)VisCellIndices.visLineEndArrowSize);
        cell.ResultIU = arrowSize;
        Marshal.ReleaseComObject(cell);
    }

    internal static void SetLineCap(this Shape shape, int capType)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 2, (short)VisCellIndices.visLineCap);
        cell.ResultIU = capType;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Begin-arrow counterpart of SetEndArrowType, writing the same row 2.
    /// </summary>
    internal static void SetBeginArrowType(Shape shape, double arrowType)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 2, (short)VisCellIndices.visLineBeginArrow);
        cell.ResultIU = arrowType;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Same rule as TryGetEndArrowType for the begin arrow: false for a missing cell or a zero
    /// value.
    /// </summary>
    internal static bool TryGetBeginArrowType(Shape shape, out double value)
    {
        bool retVal = false;
        value = 0;
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowLine, (short)VisCellIndices.visLineBeginArrow, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, (short)VisCellIndices.visLineBeginArrow);
            value = cell.ResultIU;
            retVal = value != 0;
            Marshal.ReleaseComObject(cell);
        }
        return retVal;
    }

    /// <summary>
    /// Sets LocPinX and LocPinY as formulas rather than values, so the local pin keeps following
    /// the centre after later resizes; a 2 by 1 shape gets a local pin of (1, 0.5).
    /// </summary>
    internal static void SetCenterCenter(Shape shape)
    {
        var cell = shape.get_CellsSRC(1, (short)VisRowIndices.visRowXFormOut, (short)VisCellIndices.visXFormLocPinX);
        cell.Formula = "Width*0.5";
        Marshal.ReleaseComObject(cell);
        var cell2 = shape.get_CellsSRC(1, (short)VisRowIndices.visRowXFormOut, (short)VisCellIndices.visXFormLocPinY);
        cell2.Formula = "Height*0.5";
        Marshal.ReleaseComObject(cell2);
    }

    /// <summary>
    /// Writes 0 into the fill pattern cell; SetFillColor writes 1 into the same cell.
    /// </summary>
    internal static void NoFill(Shape shape)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowFill, (short)VisCellIndices.visFillPattern);
        cell.ResultIU = 0;
        Marshal.ReleaseComObject(cell);

    }

    /// <summary>
    /// Flips the selection vertically and then horizontally about the pin SizePosition computes for
    /// the whole selection; flipping both ways about one point places shapes as a half-turn about
    /// it would.
    /// </summary>
    internal static void FlipShapes(IVisio.Selection selection)
    {
        SizePosition sizePosition = new SizePosition(selection);
        selection.Flip(VisFlipDirection.visFlipVertical, VisFlipTypes.visFlipSelectionWithPin, true, sizePosition.PinX.Value, sizePosition.PinY.Value);
        selection.Flip(VisFlipDirection.visFlipHorizontal, VisFlipTypes.visFlipSelectionWithPin, true, sizePosition.PinX.Value, sizePosition.PinY.Value);
    }

    /// <summary>
    /// Mirrors each member through the centre of the selection's bounding box by writing cells
    /// directly instead of calling Selection.Flip: each new pin is the member's old box centre
    /// reflected through that centre, then both flip flags are toggled. Example: with the box
    /// spanning X 0 to 10, a member with Left 1 and Width 2 gets adjPinX 1 + 8 - 2 = 7 and a new
    /// PinX of 8, the reflection of its centre at 2.
    /// </summary>
    internal static void FlipShapesHidden(IVisio.Selection selection)
    {
        double xCenter, yCenter;

        SizePosition container = new SizePosition(selection);
        xCenter = (container.Left.Value + container.Right.Value) / 2;
        yCenter = (container.Top.Value + container.Bottom.Value) / 2;
        for (int s = 1; s <= selection.Count; s++)
        {
            var sub = selection[s];

            var subSize = new SizePosition(sub);
            // adjPinX is the new left edge (the old right edge reflected) and adjPinY the new top
            // edge (the old bottom edge reflected); both pass through float.
            float adjPinX = (float)(subSize.Left + (xCenter - subSize.Left) * 2 - (subSize.Width));
            float adjPinY = (float)(subSize.Top + (yCenter - subSize.Top) * 2 + (subSize.Height));

            // Adding half the width and subtracting half the height turns those edges into the
            // reflected box centre, which is written as the pin.
            SetPinLocation(sub, new System.Windows.Point(adjPinX + subSize.Width.Value / 2, adjPinY - subSize.Height.Value / 2));
            FlipShapeVerticalHidden(sub);
            FlipShapeHorizontalHidden(sub);
            Marshal.ReleaseComObject(sub);
        }
    }

    /// <summary>
    /// Toggles the FlipY cell of object-section row 1: 0 becomes 1 and any non-zero value becomes
    /// 0. Position is untouched here; FlipShapesHidden sets the pin itself.
    /// </summary>
    internal static void FlipShapeVerticalHidden(IVisio.Shape shape)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 1, (short)VisCellIndices.visXFormFlipY);
        var before = cell.ResultIU;
        if (before == 0)
        {
            cell.ResultIU = 1;
        }
        else
        {
            cell.ResultIU = 0;
        }
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// FlipX counterpart of FlipShapeVerticalHidden with the same 0 to 1, non-zero to 0 toggle.
    /// </summary>
    internal static void FlipShapeHorizontalHidden(IVisio.Shape shape)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, 1, (short)VisCellIndices.visXFormFlipX);
        var before = cell.ResultIU;
        if (before == 0)
        {
            cell.ResultIU = 1;
        }
        else
        {
            cell.ResultIU = 0;
        }
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// Flips in one direction about an explicit point, with flip type visFlipSelection.
    /// </summary>
    internal static void FlipShapes(IVisio.Selection selection, VisFlipDirection direction, System.Drawing.PointF position)
    {
        selection.Flip(direction, VisFlipTypes.visFlipSelection, true, position.X, position.Y);

    }

    /// <summary>
    /// Without a SizePosition the flip point is computed from the whole selection; passing one lets
    /// several flips share a single point.
    /// </summary>
    internal static void FlipShapes(IVisio.Selection selection, VisFlipDirection direction, SizePosition sizePosition = null)
    {
        if (sizePosition is null) sizePosition = new SizePosition(selection);
        selection.Flip(direction, VisFlipTypes.visFlipSelection, true, sizePosition.PinX.Value, sizePosition.PinY.Value);

    }
    /// <summary>
    /// Vertical flip about the supplied or computed pin, using visFlipSelection.
    /// </summary>
    internal static void FlipShapesVertical(IVisio.Selection selection, SizePosition sizePosition = null)
    {
        if (sizePosition is null) sizePosition = new SizePosition(selection);
        selection.Flip(IVisio.VisFlipDirection.visFlipVertical, VisFlipTypes.visFlipSelection, true, sizePosition.PinX.Value, sizePosition.PinY.Value);
    }

    /// <summary>
    /// Horizontal flip about the supplied or computed pin; this one passes visFlipSelectionWithPin.
    /// </summary>
    internal static void FlipShapesHorizontal(IVisio.Selection selection, SizePosition sizePosition = null)
    {
        if (sizePosition is null) sizePosition = new SizePosition(selection);
        selection.Flip(IVisio.VisFlipDirection.visFlipHorizontal, VisFlipTypes.visFlipSelectionWithPin, true, sizePosition.PinX.Value, sizePosition.PinY.Value);
    }

    /// <summary>
    /// The offsets are crossed: topLeft.Y is taken from each Left and topLeft.X from each Top.
    /// GetBounds likewise puts the top edge in its rectangle's X and the left edge in its Y.
    /// </summary>
    internal static void MoveToTopLeft(this IShapes shapes, System.Drawing.PointF topLeft)
    {
        foreach (IShape shape in shapes)
        {
            shape.Left = shape.Left - topLeft.Y;
            shape.Top = shape.Top - topLeft.X;
        }
    }

    /// <summary>
    /// Converts the float point and delegates to the System.Windows.Point overload.
    /// </summary>
    internal static void MoveToLocation(Shape shape, System.Drawing.PointF point)
    {
        MoveToLocation(shape, new System.Windows.Point(point.X, point.Y));
    }

    /// <summary>
    /// Moves by writing PinX and PinY in internal units; each write is skipped when its cell does
    /// not exist, so a shape with only one of them moves on one axis.
    /// </summary>
    internal static void MoveToLocation(Shape shape, System.Windows.Point point)
    {
        if (shape.get_CellExistsU("PinX", (short)VisExistsFlags.visExistsAnywhere) != 0)
        {
            IVisio.Cell heightCell = shape.get_CellsU("PinX");
            heightCell.ResultIU = point.X;
            Marshal.ReleaseComObject(heightCell);
        }
        if (shape.get_CellExistsU("PinY", (short)VisExistsFlags.visExistsAnywhere) != 0)
        {
            IVisio.Cell widthCell = shape.get_CellsU("PinY");
            widthCell.ResultIU = point.Y;
            Marshal.ReleaseComObject(widthCell);
        }
    }

    /// <summary>
    /// Flattens the collection and all nested child collections into one list, parent before
    /// children: a group G holding A and B, followed by C, yields G, A, B, C. No wrapper is
    /// released here; the caller owns every one in the list.
    /// </summary>
    internal static IEnumerable<Shape> GetAllShapes(Shapes shapes)
    {
        var list = new List<Shape>();
        GetAllShapes(shapes, ref list);
        return list;
    }

    private static void GetAllShapes(Shapes shapes, ref List<Shape> list)
    {
        if (shapes != null && shapes.Count > 0)
        {
            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape subShape = shapes[i];
                list.Add(subShape);
                GetAllShapes(subShape.Shapes, ref list);
            }
        }
    }

    /// <summary>
    /// Same depth-first flattening starting from a Selection; members come in selection order and
    /// their children are walked through the Shapes overload.
    /// </summary>
    public static IEnumerable<Shape> GetAllShapes(IVisio.Selection shapes)
    {
        var list = new List<Shape>();
        GetAllShapes(shapes, ref list);
        return list;
    }

    private static void GetAllShapes(IVisio.Selection shapes, ref List<Shape> list)
    {
        if (shapes != null && shapes.Count > 0)
        {
            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape subShape = shapes[i];
                list.Add(subShape);
                GetAllShapes(subShape.Shapes, ref list);
            }
        }
    }

    /// <summary>
    /// Returns whichever of the width and height differences (container minus selection) has the
    /// larger magnitude, keeping its sign; ties go to the height. Example: a 10 by 6 container and
    /// an 8 by 3 selection give 2 and 3, so 3 is returned. Any missing width or height yields 0.
    /// </summary>
    internal static double GetBestfitResizeDistance(SizePosition containerSize, SizePosition selectionSize)
    {
        double? xMoveDistance = containerSize.Width - selectionSize.Width;
        double? yMoveDistance = containerSize.Height - selectionSize.Height;

        if (xMoveDistance is not null && yMoveDistance is not null)
        {
            if (System.Math.Abs(xMoveDistance.Value) > System.Math.Abs(yMoveDistance.Value))
            {
                return xMoveDistance.Value;
            }
            else
            {
                return yMoveDistance.Value;
            }
        }
        return 0;
    }

    /// <summary>
    /// For each lock cell listed in resizeCellLocks, a value of exactly 1 is reset to 0 and other
    /// values are left as they are; the shape's children are then handled the same way, so a whole
    /// group tree is unlocked. A null shape is ignored.
    /// </summary>
    public static void AllowSelectResize(this Shape shape)
    {
        if (shape is not null)
        {

            foreach (var resizeLock in resizeCellLocks)
            {
                var lockCell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowLock, resizeLock);
                if (lockCell.ResultIU == 1)
                {
                    lockCell.ResultIU = 0;
                }
                Marshal.ReleaseComObject(lockCell);
            }
            AllowSelectResize(shape.Shapes);
        }
    }

    /// <summary>
    /// Runs AllowSelectResize on every shape in the collection, releasing each after its subtree is
    /// done.
    /// </summary>
    public static void AllowSelectResize(IVisio.Shapes shapes)
    {
        if (shapes != null && shapes.Count > 0)
        {
            for (int i = 1; i <= shapes.Count; i++)
            {
                IVisio.Shape subShape = shapes[i];
                AllowSelectResize(subShape);
                Marshal.ReleaseComObject(subShape);
            }
        }
    }

    /// <summary>
    /// Selection entry point with the same per-shape and recursive behaviour.
    /// </summary>
    public static void AllowSelectResize(this IVisio.Selection shapes)
    {
        if (shapes != null && shapes.Count > 0)
        {
            for (int i = 1; i <= shapes.Count; i++)
            {
                Shape subShape = shapes[i];
                AllowSelectResize(subShape);
                Marshal.ReleaseComObject(subShape);
            }
        }
    }

    /// <summary>
    /// Deletes from the selection guides, shapes whose first geometry section has an infiniteLine
    /// row at row 1, and shapes whose bounds miss the page rectangle unless they sit on a layer
    /// named Background. The page rectangle runs from (0,0) to the page width and height read from
    /// the page sheet. Candidates are gathered first and deleted afterwards, so deleting does not
    /// disturb the 1-based index loop; kept shapes are released at once.
    /// </summary>
    internal static void RemoveShapesNotOnPage(this IVisio.Page page, IVisio.Selection shapes)
    {
        var pageSheet = page.PageSheet;
        double height = pageSheet.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowPage, (short)VisCellIndices.visPageHeight).ResultIU;
        double width = pageSheet.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowPage, (short)VisCellIndices.visPageWidth).ResultIU;
        var pageRect = new System.Windows.Rect(0, 0, width, height);
        Marshal.ReleaseComObject(pageSheet);

        List<Shape> deleteShapes = new List<Shape>();
        for (int i = 1; i <= shapes.Count; i++)
        {
            Shape subShape = shapes[i];
            if (subShape.Type == (short)VisShapeTypes.visTypeGuide)
            {
                deleteShapes.Add(subShape);
            }
            else if (subShape.get_RowCount((short)VisSectionIndices.visSectionFirstComponent) > 1 &&
                     subShape.get_RowType((short)VisSectionIndices.visSectionFirstComponent, 1) == infiniteLine)
            {
                deleteShapes.Add(subShape);
            }
            else
            {
                // The bounds come from RectBounds of a SizePosition built with true as its second
                // argument; touching the page anywhere keeps the shape.
                SizePosition sizePosition = new SizePosition(subShape, true);
                if (!(pageRect.IntersectsWith(sizePosition.RectBounds) || IsBackgroundShape(subShape)))
                {
                    deleteShapes.Add(subShape);
                }
                else
                {
                    Marshal.ReleaseComObject(subShape);
                }
            }
        }

        foreach (var shape in deleteShapes)
        {
            // Select is called on the selection with argument 1 before each Delete, and the
            // wrapper is released after it.
            shapes.Select(shape, 1);
            shape.Delete();
            Marshal.ReleaseComObject(shape);
        }
    }

    /// <summary>
    /// Deletes direct members whose User.ExcludeFromParsing cell parses as true after unquoting,
    /// such as TRUE or "true"; a missing or unparsable cell keeps the shape. Uses the same
    /// collect-then-delete pattern as RemoveShapesNotOnPage.
    /// </summary>
    internal static void RemoveShapesMarkedAsExclude(IVisio.Selection shapes)
    {
        List<IVisio.Shape> deleteShapes = new List<IVisio.Shape>();
        for (int i = 1; i <= shapes.Count; i++)
        {
            Shape subShape = shapes[i];
            if (subShape.GetUserProperyAsBool("ExcludeFromParsing") == true)
            {
                deleteShapes.Add(subShape);
            }
            else
            {
                Marshal.ReleaseComObject(subShape);
            }
        }

        foreach (var shape in deleteShapes)
        {
            shapes.Select(shape, 1);
            shape.Delete();
            Marshal.ReleaseComObject(shape);
        }

    }


    /// <summary>
    /// Removes any shape that crosses a slide edge, not only shapes wholly outside: a Bottom past
    /// the height, a Right past the width, or a negative Top or Left. The list is built first so
    /// the Shapes collection is not changed while it is enumerated.
    /// </summary>
    internal static void RemoveShapesNotOnPage(this ISlide slide, ISlideSize slideSize)
    {
        var shapes = new List<IShape>();
        foreach (IShape shape in slide.Shapes)
        {
            var sp = new SyncfusionSizePosition(shape);
            if (sp.Bottom > slideSize.Height || sp.Top < 0 || sp.Left < 0 || sp.Right > slideSize.Width)
            {
                shapes.Add(shape);
            }
        }
        foreach (var shape in shapes)
        {
            slide.Shapes.Remove(shape);
        }
    }

    /// <summary>
    /// Removes only the first shape whose ShapeName equals name exactly, so later duplicates stay;
    /// removal happens after the loop so the collection is not changed mid-enumeration.
    /// </summary>
    internal static void RemoveShapeByName(this ISlide slide, string name)
    {
        var shapes = new List<IShape>();
        foreach (IShape shape in slide.Shapes)
        {
            if (shape.ShapeName == name)
            {
                shapes.Add(shape);
                break;
            }
        }
        foreach (var shape in shapes)
        {
            slide.Shapes.Remove(shape);
        }
    }

    /// <summary>
    /// Converts selected 1D shapes on a Visio drawing surface only to 2D.
    /// If there is a group of shapes it drills down to the Visio Shape level (not Group level as they are shapes as well..)
    /// </summary>
    /// <param name="shapes"></param>
    /// <param name="ensureLineStyle"></param>
    public static void ShapesTo2D(IVisio.Selection shapes, bool ensureLineStyle = true)
    {
        var app = shapes.Application;
        // All conversions run inside one undo scope; finally always ends it with commit set to
        // true, so work done before an exception is kept, and then releases the Application
        // wrapper.
        int id = app.BeginUndoScope("Convert to 2D Shapes");
        try
        {
            var list = ShapesTo2DInternal(shapes, ensureLineStyle);
            if (ensureLineStyle)
            {
                // A short pause precedes writing back the recorded line patterns; matching is by
                // NameU, and only the selection's direct members are looked up.
                Thread.Sleep(10);
                SetShapeLineStyles(shapes, list);
            }
        }
        finally
        {
            app.EndUndoScope(id, true);
            Marshal.ReleaseComObject(app);
        }

    }

    /// <summary>
    /// Converts each member and its descendants and concatenates the recorded line patterns; null
    /// or empty input returns an empty list.
    /// </summary>
    private static List<ShapeLineStyle> ShapesTo2DInternal(IVisio.Selection shapes, bool ensureLineStyle = true)
    {
        List<ShapeLineStyle> retVal = new List<ShapeLineStyle>();
        if (shapes == null || shapes.Count == 0)
        {
            return retVal;
        }

        for (int i = 1; i <= shapes.Count; i++)
        {
            Shape shape = shapes[i];
            retVal.AddRange(ShapeTo2DInternal(shape, ensureLineStyle));
            Marshal.ReleaseComObject(shape);
        }
        return retVal;
    }

    /// <summary>
    /// Shapes-collection version of ShapesTo2D with the same single undo scope, pause and
    /// line-pattern restore.
    /// </summary>
    public static void ShapesTo2D(this IVisio.Shapes shapes, bool ensureLineStyle = true)
    {
        var app = shapes.Application; //getting current visio instance
        int id = app.BeginUndoScope("Convert to 2D Shapes");
        try
        {
            var list = ShapesTo2DInternal(shapes, ensureLineStyle);
            if (ensureLineStyle)
            {
                Thread.Sleep(10);
                SetShapeLineStyles(shapes, list);
            }

        }
        finally
        {
            app.EndUndoScope(id, true);
            Marshal.ReleaseComObject(app);
        }
    }

    /// <summary>
    /// This walk is used both at top level and by ShapeTo2DInternal for each shape's children,
    /// which makes the conversion recursive.
    /// </summary>
    private static List<ShapeLineStyle> ShapesTo2DInternal(IVisio.Shapes shapes, bool ensureLineStyle)
    {
        List<ShapeLineStyle> retVal = new List<ShapeLineStyle>();
        if (shapes == null || shapes.Count == 0)
        {
            return retVal;
        }

        for (int i = 1; i <= shapes.Count; i++)
        {
            Shape shape = shapes[i];
            retVal.AddRange(ShapeTo2DInternal(shape, ensureLineStyle));
            Marshal.ReleaseComObject(shape);
        }
        return retVal;
    }

    /// <summary>
    /// Converts one shape tree without an undo scope; a recorded pattern is written back only to
    /// this shape itself, and with ensureLineStyle false the list is empty so nothing is restored.
    /// </summary>
    public static void ShapeTo2D(IVisio.Shape shape, bool ensureLineStyle = true)
    {
        var list = ShapeTo2DInternal(shape, ensureLineStyle);
        SetShapeLineStyles(shape, list);
    }

    /// <summary>
    /// Children are converted before their parent. For a 1D shape the line pattern is recorded
    /// under its NameU before OneD is set to 0, and DoEvents lets queued window messages run after
    /// each change. With ensureLineStyle false an empty list is returned, although the child lists
    /// were still built.
    /// </summary>
    private static List<ShapeLineStyle> ShapeTo2DInternal(IVisio.Shape shape, bool ensureLineStyle)
    {
        var retVal = ShapesTo2DInternal(shape.Shapes, ensureLineStyle);

        if (shape.OneD != 0)
        {
            if (ensureLineStyle)
            {
                var lStyle = GetLineStyle(shape);
                retVal.Add(new ShapeLineStyle(shape.NameU, lStyle));
            }
            shape.OneD = 0;
            Application.DoEvents();
        }

        return ensureLineStyle ? retVal : new List<ShapeLineStyle>();
    }

    /// <summary>
    /// Writes a recorded pattern back to each direct member whose NameU matches an entry; when
    /// names repeat, the first entry recorded wins.
    /// </summary>
    private static void SetShapeLineStyles(IVisio.Selection shapes, List<ShapeLineStyle> shapeLineStyles)
    {

        if (shapes == null || shapes.Count == 0)
        {
            return;
        }

        for (int i = 1; i <= shapes.Count; i++)
        {
            Shape shape = shapes[i];
            var result = shapeLineStyles.FirstOrDefault(x => x.NameU == shape.NameU);
            if (result != null)
            {
                SetLineStyle(shape, result.LineStyle);
            }
            Marshal.ReleaseComObject(shape);
        }
    }

    private static void SetShapeLineStyles(IVisio.Shapes shapes, List<ShapeLineStyle> shapeLineStyles)
    {
        if (shapes == null || shapes.Count == 0)
        {
            return;
        }

        for (int i = 1; i <= shapes.Count; i++)
        {
            Shape shape = shapes[i];
            var result = shapeLineStyles.FirstOrDefault(x => x.NameU == shape.NameU);
            if (result != null)
            {
                SetLineStyle(shape, result.LineStyle);
            }
            Marshal.ReleaseComObject(shape);
        }
    }

    /// <summary>
    /// Single-shape restore; DoEvents runs before the pattern is written.
    /// </summary>
    private static void SetShapeLineStyles(IVisio.Shape shape, List<ShapeLineStyle> shapeLineStyles)
    {
        var result = shapeLineStyles.FirstOrDefault(x => x.NameU == shape.NameU);
        if (result != null)
        {
            Application.DoEvents();
            SetLineStyle(shape, result.LineStyle);
        }
    }

    /// <summary>
    /// True if any of the shape's layers, numbered from 1, has the universal name Background.
    /// </summary>
    private static bool IsBackgroundShape(Shape shape)
    {
        bool retVal = false;
        for (short lc = 1; lc <= shape.LayerCount; lc++)
        {
            IVisio.Layer layer = shape.get_Layer(lc);
            if (layer.NameU == "Background")
            {
                retVal = true;
                break;
            }
            Marshal.ReleaseComObject(layer);
        }
        return retVal;
    }

    /// <summary>
    /// Treats a container with exactly one member as having a centre shape when that member has no
    /// cell at object-section row 9, cell 0 and is at most 0.25 units wide. The member's PinX, PinY
    /// and Top are then stored in User cells on the container, creating rows when missing, for
    /// GetCenterPositionIfExists to read later, and the member is returned; otherwise null.
    /// Example: a sole member 0.2 wide qualifies and one 0.3 wide does not.
    /// </summary>
    internal static Shape GetCenterShapeIfExists(this Shape container)
    {
        if (container is not null)
        {
            var shapes = container.ContainerProperties.GetMemberShapes((int)VisContainerFlags.visContainerFlagsDefault);
            if (shapes != null && shapes.Length == 1)
            {
                foreach (int index in shapes)
                {
                    // Member IDs from GetMemberShapes are resolved through the container's own
                    // Shapes collection.
                    var item = container.Shapes.get_ItemFromID(index);
                    var itemType = item.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, 9, 0, 0);
                    if (itemType == 0)
                    {
                        SizePosition itemSize = new SizePosition(item);
                        if (itemSize.Width.GetValueOrDefault() > 0.25)
                            return null;

                        foreach (var uc in userCells)
                        {
                            short r = 0;
                            if (container.get_CellExistsU(uc.Value, (short)VisExistsFlags.visExistsAnywhere) == 0)
                            {
                                r = container.AddNamedRow((short)VisSectionIndices.visSectionUser, uc.Key, 0);
                            }
                            else
                            {
                                r = container.get_CellsRowIndex(uc.Value);
                            }
                            var cell = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, r, 0);

                            switch (uc.Key)
                            {
                                case CenterShapePinX:
                                    // ResultIUForce writes the value even where the cell holds a
                                    // guarded formula.
                                    cell.ResultIUForce = itemSize.PinX.Value;
                                    break;
                                case CenterShapePinY:
                                    cell.ResultIUForce = itemSize.PinY.Value;
                                    break;
                                case CenterShapeTop:
                                    cell.ResultIUForce = itemSize.Top.Value;
                                    break;
                            }
                        }
                        return item;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Reads back the centre pin stored by GetCenterShapeIfExists; either of the two cells existing
    /// is enough to read both, and Top is not read. Null for a null container or when neither cell
    /// exists.
    /// </summary>
    internal static CenterPosition GetCenterPositionIfExists(this Shape container)
    {
        CenterPosition retVal = null;
        if (container is not null)
        {
            bool hasChildCenterSettingCells = container.get_CellExistsU(UserCenterShapePinX, (short)VisExistsFlags.visExistsAnywhere) != 0 ||
                                            container.get_CellExistsU(UserCenterShapePinY, (short)VisExistsFlags.visExistsAnywhere) != 0;
            if (hasChildCenterSettingCells)
            {
                var r = container.get_CellsRowIndex(UserCenterShapePinX);
                var s = container.get_CellsRowIndex(UserCenterShapePinY);
                var xCell = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, r, 0);
                var yCell = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, s, 0);
                retVal = new CenterPosition()
                {
                    PinX = xCell.ResultIU,
                    PinY = yCell.ResultIU
                };
            }
        }

        return retVal;
    }

    /// <summary>
    /// True as soon as a direct member has child shapes; only the top level is inspected, and each
    /// wrapper is released before its flag is tested.
    /// </summary>
    internal static bool HasGroups(IVisio.Selection selection)
    {
        bool retVal = false;
        if (selection is not null && selection.Count > 0)
        {
            for (int s = 1; s <= selection.Count; s++)
            {
                var item = selection[s];
                var itemType = item.Shapes is not null && item.Shapes.Count > 0;
                Marshal.ReleaseComObject(item);
                if (itemType)
                {
                    retVal = true;
                    break;
                }
            }
        }
        return retVal;
    }

    /// <summary>
    /// Ungroups each direct member that has children and no master; members that are master
    /// instances stay grouped, and groups nested inside an ungrouped member are not ungrouped here.
    /// </summary>
    internal static void UngroupShapes(IVisio.Selection selection)
    {
        if (selection is not null && selection.Count > 0)
        {
            for (int s = 1; s <= selection.Count; s++)
            {
                var item = selection[s];
                if (item.Shapes is not null && item.Shapes.Count > 0)
                {
                    var master = item.Master;
                    if (master is null)
                    {
                        item.Ungroup();
                    }
                    else
                    {
                        Marshal.ReleaseComObject(master);
                    }
                }
                Marshal.ReleaseComObject(item);
            }
        }
    }

    /// <summary>
    /// Recursive, innermost first: a group's child groups are ungrouped before the group itself,
    /// with no master check.
    /// </summary>
    internal static void UngroupShapes(Shapes shapes)
    {
        if (shapes is not null && shapes.Count > 0)
        {
            for (int s = 1; s <= shapes.Count; s++)
            {
                var subShape = shapes[s];
                var innerShapes = subShape.Shapes;
                if (innerShapes.Count > 0)
                {
                    UngroupShapes(innerShapes);
                    subShape.Ungroup();
                }
                Marshal.ReleaseComObject(innerShapes);
                Marshal.ReleaseComObject(subShape);
            }
        }
    }

    /// <summary>
    /// Searches every shape at any depth, in GetAllShapes order, for the first with no text or the
    /// text POP whose size fits one of the accepted forms and whose first geometry section has six
    /// rows, rows 1 to 5 being one moveTo and then four lineTo rows. Returns null when none fits.
    /// </summary>
    internal static IVisio.Shape FindCenterShape(this IVisio.Selection selection)
    {
        var allShapes = GetAllShapes(selection);
        if (allShapes is not null)
        {
            foreach (IVisio.Shape shape in allShapes)
            {
                try
                {
                    if (string.IsNullOrEmpty(shape.Text) || shape.Text == "POP") // POP is to cover a previous error
                    {
                        SizePosition sizePosition = new SizePosition(shape);
                        // Accepted sizes: height and width equal to four decimals; both rounding
                        // to 0.19; height rounding to 0.18 with width rounding to 0.19; or height
                        // and width flooring to 17 and 26 after multiplying by 100. Example:
                        // 0.1849 by 0.1851 rounds to 0.18 and 0.19 and is accepted.
                        if (sizePosition is not null &&
                            sizePosition.Height.HasValue &&
                            sizePosition.Width.HasValue &&
                            sizePosition.Height.Value > 0 &&
                            sizePosition.Width.Value > 0 &&
                            (System.Math.Round(sizePosition.Height.Value, 4) == System.Math.Round(sizePosition.Width.Value, 4) ||
                            System.Math.Round(sizePosition.Height.Value, 2) == 0.19 && System.Math.Round(sizePosition.Width.Value, 2) == 0.19 ||
                            System.Math.Round(sizePosition.Height.Value, 2) == 0.18 && System.Math.Round(sizePosition.Width.Value, 2) == 0.19 ||
                            ((Math.Floor(sizePosition.Height.Value * 100) == 17) && Math.Floor((sizePosition.Width.Value) * 100) == 26)))
                        {
                            //this shape might be the blank center shape on a container
                            var segCount = shape.get_RowCount((short)VisSectionIndices.visSectionFirstComponent);
                            if (segCount == 6) //5 points
                            {
                                if (shape.get_RowType((short)VisSectionIndices.visSectionFirstComponent, 1) == moveTo &&
                                    shape.get_RowType((short)VisSectionIndices.visSectionFirstComponent, 2) == lineTo &&
                                    shape.get_RowType((short)VisSectionIndices.visSectionFirstComponent, 3) == lineTo &&
                                    shape.get_RowType((short)VisSectionIndices.visSectionFirstComponent, 4) == lineTo &&
                                    shape.get_RowType((short)VisSectionIndices.visSectionFirstComponent, 5) == lineTo)
                                {
                                    return shape;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {

                    throw e;
                }

            }
        }

        return null;
    }

    /// <summary>
    /// Deletes the User rows listed in cellsToClean. Each row index is looked up by name just
    /// before its deletion, so rows that shift after an earlier delete are still found.
    /// </summary>
    internal static void CleanContainer(IVisio.Shape container)
    {
        if (container is not null)
        {
            foreach (var uc in cellsToClean)
            {
                short r = 0;
                if (container.get_CellExists(uc.Value, (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    r = container.get_CellsRowIndex(uc.Value);
                    container.DeleteRow((short)VisSectionIndices.visSectionUser, r);
                }
            }
        }
    }

    /// <summary>
    /// True when none of the cellsToClean cells exist; a null container also counts as clean.
    /// </summary>
    internal static bool IsContainerClean(IVisio.Shape container)
    {
        if (container is not null)
        {
            foreach (var uc in cellsToClean)
            {
                if (container.get_CellExistsU(uc.Value, (short)VisExistsFlags.visExistsAnywhere) != 0)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Copies PinX, PinY, Width and Height from sizePosition onto the title, skipping any value
    /// that is null or any cell that does not exist. Values are forced as internal-unit results,
    /// replacing formulas in those cells.
    /// </summary>
    internal static void ResizeTitle(this IVisio.Shape title, SizePosition sizePosition)
    {
        if (title.get_CellExistsU("PinX", 0) != 0 && sizePosition.PinX is not null)
        {
            IVisio.Cell widthCell = title.get_CellsU("PinX");
            widthCell.ResultIUForce = (double)sizePosition.PinX.Value;
        }
        if (title.get_CellExistsU("PinY", 0) != 0 && sizePosition.PinY is not null)
        {
            IVisio.Cell widthCell = title.get_CellsU("PinY");
            widthCell.ResultIUForce = (double)sizePosition.PinY.Value;
        }
        if (title.get_CellExistsU("Width", 0) != 0 && sizePosition.Width is not null)
        {
            IVisio.Cell widthCell = title.get_CellsU("Width");
            widthCell.ResultIUForce = (double)sizePosition.Width.Value;
        }
        if (title.get_CellExistsU("Height", 0) != 0 && sizePosition.Height is not null)
        {
            IVisio.Cell widthCell = title.get_CellsU("Height");
            widthCell.ResultIUForce = (double)sizePosition.Height.Value;
        }
    }

    /// <summary>
    /// Returns the raw User.MileNorType formula, quotes included, or null when the cell is missing.
    /// </summary>
    internal static string GetType(IVisio.Shape shape)
    {
        return GetUserRowValue(shape, "User.MileNorType");
    }

    /// <summary>
    /// Parses the raw User.MileNorValue formula as an int; a missing cell, an empty formula or a
    /// quoted value gives null. SetTypeValue writes the number unquoted, so 3 round-trips as 3.
    /// </summary>
    internal static int? GetValue(IVisio.Shape shape)
    {
        int? retVal = null;
        var strVal = GetUserRowValue(shape, "User.MileNorValue");
        if (int.TryParse(strVal, out int intVal))
        {
            retVal = intVal;
        }
        return retVal;
    }

    /// <summary>
    /// Unquotes the stored style name; null when the cell is missing or its formula is empty.
    /// </summary>
    internal static string GetTitleStyleName(this IVisio.Shape shape)
    {
        var title = GetUserRowValue(shape, "User.MileNorTitleStyle");
        if (!string.IsNullOrEmpty(title))
        {
            return UnQuoteString(title);
        }
        return null;
    }

    /// <summary>
    /// Stores the style shape's Name as a quoted string in User.MileNorTitleStyle, creating the row
    /// if needed; a null style stores an empty quoted string, and a null title does nothing.
    /// </summary>
    internal static void SetTitleStyleShape(this IVisio.Shape title, IVisio.Shape style)
    {
        if (title is not null)
        {
            var styleName = string.Empty;
            if (style is not null)
            {
                styleName = style.Name;
            }
            short r = 0;
            if (title.get_CellExistsU("User.MileNorTitleStyle", (short)VisExistsFlags.visExistsAnywhere) == 0)
            {
                r = title.AddNamedRow((short)VisSectionIndices.visSectionUser, "MileNorTitleStyle", 0);
            }
            else
            {
                r = title.get_CellsRowIndex("User.MileNorTitleStyle");
            }
            var cell = title.get_CellsSRC((short)VisSectionIndices.visSectionUser, r, 0);
            cell.FormulaU = QuoteString(styleName);
            Marshal.ReleaseComObject(cell);
        }
    }

    /// <summary>
    /// type is written as a formula exactly as given, so a text type must arrive already quoted;
    /// groupNo is written via ToString, which gives an empty formula for null. Example: groupNo 3
    /// is stored as the formula 3.
    /// </summary>
    internal static void SetTypeValue(IVisio.Shape shape, string type, int? groupNo)
    {
        short r = 0;
        if (shape.get_CellExistsU("User.MileNorType", (short)VisExistsFlags.visExistsAnywhere) == 0)
        {
            r = shape.AddNamedRow((short)VisSectionIndices.visSectionUser, "MileNorType", 0);
        }
        else
        {
            r = shape.get_CellsRowIndex("User.MileNorType");
        }
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionUser, r, 0);
        cell.FormulaU = type;
        Marshal.ReleaseComObject(cell);

        if (shape.get_CellExistsU("User.MileNorValue", (short)VisExistsFlags.visExistsAnywhere) == 0)
        {
            r = shape.AddNamedRow((short)VisSectionIndices.visSectionUser, "MileNorValue", 0);
        }
        else
        {
            r = shape.get_CellsRowIndex("User.MileNorValue");
        }
        var cell2 = shape.get_CellsSRC((short)VisSectionIndices.visSectionUser, r, 0);
        cell2.FormulaU = groupNo.ToString();
        Marshal.ReleaseComObject(cell2);
    }

    /// <summary>
    /// Each double quote becomes |~| before storing, because SetUserProperty wraps the value in
    /// quotes as a formula string; GetDrawingLibraryName reverses this, so a value that already
    /// holds |~| reads back with a quote in its place.
    /// </summary>
    internal static void SetDrawingLibraryName(this Shape shape, string library)
    {
        if (!string.IsNullOrEmpty(library)) library = library.Replace("\"", "|~|");
        SetUserProperty(shape, "DrawingLibrary", library);
    }

    internal static string GetDrawingLibraryName(this Shape shape)
    {
        string result = GetUserProperyAsString(shape, "DrawingLibrary");
        if (!string.IsNullOrEmpty(result)) result = result.Replace("|~|", "\"");
        return result;
    }


    /// <summary>
    /// Same quote escaping as SetDrawingLibraryName, stored under ShapeLibrary.
    /// </summary>
    internal static void SetShapeLibraryName(this Shape shape, string library)
    {
        if (!string.IsNullOrEmpty(library)) library = library.Replace("\"", "|~|");
        SetUserProperty(shape, "ShapeLibrary", library);
    }

    /// <summary>
    /// Reverses the |~| escaping applied by SetShapeLibraryName.
    /// </summary>
    internal static string GetShapeLibraryName(this Shape shape)
    {
        string result = GetUserProperyAsString(shape, "ShapeLibrary");
        if (!string.IsNullOrEmpty(result)) result = result.Replace("|~|", "\"");
        return result;
    }


    /// <summary>
    /// RouteShape uses the same |~| escape for double quotes; GetRouteShape reverses it.
    /// </summary>
    internal static void SetRouteShape(this Shape shape, string name)
    {
        if (!string.IsNullOrEmpty(name)) name = name.Replace("\"", "|~|");
        SetUserProperty(shape, "RouteShape", name);
    }

    internal static string GetRouteShape(this IVisio.Shape shape)
    {
        string result = GetUserProperyAsString(shape, "RouteShape");
        if (!string.IsNullOrEmpty(result)) result = result.Replace("|~|", "\"");
        return result;
    }

    /// <summary>
    /// Integer from User.visNavOrder; null when the cell is absent or its formula is not a plain
    /// integer.
    /// </summary>
    internal static int? GetNavigationOrder(this IVisio.Shape shape)
    {
        int? result = GetUserProperyAsInt(shape, "visNavOrder");

        return result;
    }

    /// <summary>
    /// Stored unquoted so GetUserProperyAsInt can parse it back.
    /// </summary>
    internal static void SetNavigationOrder(IVisio.Shape shape, int navOrder)
    {
        SetUserProperty(shape, "visNavOrder", navOrder);
    }

    /// <summary>
    /// Returns the cell's formula text exactly as stored, not its evaluated result; null when the
    /// shape or the cell is missing.
    /// </summary>
    private static string GetUserRowValue(IVisio.Shape shape, string index)
    {
        var retVal = string.Empty;
        if (shape is not null && shape.get_CellExistsU(index, (short)VisExistsFlags.visExistsAnywhere) != 0)
        {
            var r = shape.get_CellsRowIndex(index);
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionUser, r, 0);
            retVal = cell.FormulaU;
            Marshal.ReleaseComObject(cell);
            return retVal;
        }
        return null;
    }

    /// <summary>
    /// Creates User.&lt;property&gt; when missing (AddNamedRow takes the name without the User.
    /// prefix) and writes value as a quoted string formula; null becomes an empty quoted string
    /// because StringBuilder.Append(null) adds nothing. A null shape or empty property name does
    /// nothing.
    /// </summary>
    public static void SetUserProperty(this Shape shape, string property, string value)
    {
        if (shape is not null && !string.IsNullOrEmpty(property))
        {
            string k = "User." + property;
            short r;
            if (shape.get_CellExistsU(k, (short)VisExistsFlags.visExistsAnywhere) == 0)
            {
                r = shape.AddNamedRow((short)VisSectionIndices.visSectionUser, property, 0);
            }
            else
            {
                r = shape.get_CellsRowIndex(k);
            }
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionUser, r, 0);
            cell.FormulaU = QuoteString(value);
        }
    }

    /// <summary>
    /// Integer variant: writes the number unquoted, or assigns a null formula when value is null.
    /// </summary>
    public static void SetUserProperty(this Shape shape, string property, int? value)
    {
        if (shape is not null && !string.IsNullOrEmpty(property))
        {
            short r = 0;
            string k = "User." + property;
            if (shape.get_CellExistsU(k, (short)VisExistsFlags.visExistsAnywhere) == 0)
            {
                r = shape.AddNamedRow((short)VisSectionIndices.visSectionUser, property, 0);
            }
            else
            {
                r = shape.get_CellsRowIndex(k);
            }
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionUser, r, 0);
            if (value.HasValue)
            {
                cell.FormulaU = value.ToString();
            }
            else
            {
                cell.FormulaU = null;
            }
        }
    }

    /// <summary>
    /// Reads the formula of User.&lt;property&gt; and strips one pair of surrounding quotes; the
    /// existence check passes 1 as its flag. Null when the shape, name or cell is missing.
    /// </summary>
    public static string GetUserProperyAsString(this Shape container, string property)
    {
        if (container is not null && !string.IsNullOrEmpty(property))
        {
            string k = "User." + property;
            if (container.get_CellExistsU(k, 1) != 0)
            {
                var r = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, container.get_CellsRowIndex(k), 0);

                return UnQuoteString(r.FormulaU);
            }
        }
        return null;
    }

    /// <summary>
    /// Parses the raw formula, so only an unquoted integer such as 5 succeeds; a quoted "5" gives
    /// null.
    /// </summary>
    public static int? GetUserProperyAsInt(this Shape container, string property)
    {
        if (container is not null && !string.IsNullOrEmpty(property))
        {
            string k = "User." + property;
            if (container.get_CellExistsU(k, 1) != 0)
            {
                var r = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, container.get_CellsRowIndex(k), 0);

                if (int.TryParse(r.FormulaU, out int retVal))
                {
                    return retVal;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Unquotes first, then uses bool.TryParse, which ignores case: TRUE, true and a quoted "True"
    /// all give true, while anything else, including 1, gives null.
    /// </summary>
    public static bool? GetUserProperyAsBool(this Shape container, string property)
    {
        if (container is not null && !string.IsNullOrEmpty(property))
        {
            string k = "User." + property;
            if (container.get_CellExistsU(k, 1) != 0)
            {
                var r = container.get_CellsSRC((short)VisSectionIndices.visSectionUser, container.get_CellsRowIndex(k), 0);

                if (bool.TryParse(UnQuoteString(r.FormulaU), out bool retVal))
                {
                    return retVal;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Clears only the selection's direct members; child shapes are not visited.
    /// </summary>
    public static void ClearUserDefinedCells(this IVisio.Selection shapes, bool clear = true)
    {
        if (shapes is not null && shapes.Count > 0)
        {
            for (int s = 1; s <= shapes.Count; s++)
            {
                var item = shapes[s];
                item.ClearUserDefinedCells(clear);
                Marshal.ReleaseComObject(item);
            }
        }
    }

    /// <summary>
    /// Empties User.MileNorType (as an empty quoted string) and User.MileNorValue (as an empty
    /// formula) where they exist, leaving the rows in place. The shape's text is cleared only when
    /// clear is true and at least one of the two cells existed.
    /// </summary>
    public static void ClearUserDefinedCells(this Shape shape, bool clear = true)
    {
        if (shape is not null)
        {
            bool hasChanges = false;
            short r = 0;
            if (shape.get_CellExistsU("User.MileNorType", (short)VisExistsFlags.visExistsAnywhere) != 0)
            {
                r = shape.get_CellsRowIndex("User.MileNorType");
                var oldCell = shape.get_CellsSRC((short)VisSectionIndices.visSectionUser, r, 0);
                oldCell.FormulaU = QuoteString(string.Empty);
                Marshal.ReleaseComObject(oldCell);
                hasChanges = clear;
            }

            if (shape.get_CellExistsU("User.MileNorValue", (short)VisExistsFlags.visExistsAnywhere) != 0)
            {
                r = shape.get_CellsRowIndex("User.MileNorValue");
                var oldCell2 = shape.get_CellsSRC((short)VisSectionIndices.visSectionUser, r, 0);
                oldCell2.FormulaU = string.Empty;
                Marshal.ReleaseComObject(oldCell2);
                hasChanges = clear;
            }

            if (hasChanges)
            {
                shape.Text = null;
            }
        }
    }

    /// <summary>
    /// Drops one quote from each end; a value not enclosed in quotes (a plain number, an empty
    /// formula) is returned as it stands. It throws on null.
    /// </summary>
    internal static string UnQuoteString(this string value)
    {
        if (value.Length < 2 || !value.StartsWith("\"") || !value.EndsWith("\"")) return value;
        var sb = new StringBuilder(value);
        sb.Remove(0, 1);
        sb.Remove(sb.Length - 1, 1);
        return sb.ToString();
    }

    /// <summary>
    /// Wraps value in double quotes without escaping quotes it already holds: abc becomes "abc",
    /// and null becomes "".
    /// </summary>
    internal static string QuoteString(this string value)
    {
        var sb = new StringBuilder();
        sb.Append("\"");
        sb.Append(value);
        sb.Append("\"");
        return sb.ToString();
    }
    /// <summary>
    /// Applies the end-arrow replacement to each member and, through the single-shape overload, to
    /// its descendants.
    /// </summary>
    public static void ConvertToSolidArrows(IVisio.Selection shapes)
    {
        if (shapes != null && shapes.Count > 0)
        {
            foreach (IVisio.Shape shape in shapes)
            {
                ConvertToSolidArrows(shape);
            }
        }
    }

    public static void ConvertToSolidArrows(IVisio.Shapes shapes)
    {
        if (shapes != null && shapes.Count > 0)
        {
            foreach (IVisio.Shape shape in shapes)
            {
                ConvertToSolidArrows(shape);
            }
        }
    }

    /// <summary>
    /// Reads the end-arrow cell of the line row; values 1, 3, 4, 7, 12 and 13 are replaced with 2
    /// and every other value, 0 included, is left. Child shapes are then processed recursively, so
    /// a whole group is converted.
    /// </summary>
    public static void ConvertToSolidArrows(IVisio.Shape shape)
    {

        if (shape is not null)
        {
            IVisio.Cell cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineEndArrow);
            switch (cell.ResultIU)
            {
                case 1:
                case 3:
                case 7:
                case 12:
                case 4:
                case 13:
                    cell.ResultIU = 2;
                    break;
                default: break;
            }

            Marshal.ReleaseComObject(cell);
            cell = null;
            ConvertToSolidArrows(shape.Shapes);
        }
    }

    /// <summary>
    /// Retries Shape.Copy while it fails with COM error code -2032465522, calling DoEvents between
    /// tries; the eleventh such failure, or a COM error with any other code, is rethrown, wrapped
    /// in an Exception carrying the text from TryGetClipboardProcessInfo when that returns true.
    /// Exceptions other than COMException pass straight through.
    /// </summary>
    public static void Copy(IVisio.Shape shape)
    {
        int errorCount = 0;
        while (true)
        {
            try
            {
                shape.Copy();
            }
            catch (COMException e)
            {
                errorCount++;
                if (errorCount > 10 || e.ErrorCode != -2032465522)
                {
                    string debugInfo;
                    if (Core.Helpers.Clipboard.TryGetClipboardProcessInfo(out debugInfo))
                    {
                        throw new Exception(debugInfo, e);
                    }
                    throw e;
                }
                Application.DoEvents();
                continue;
            }
            break;
        }

    }

    /// <summary>
    /// A shape counts as a line when it is not a guide and either has the 1D BeginX cell, or its
    /// first geometry section ends at a different point from its first vertex row, meaning the path
    /// is open. Example: a rectangle starting at (0,0) and closing back at (0,0) is not a line.
    /// Shapes with no geometry give false.
    /// </summary>
    public static bool IsLine(IVisio.Shape shape)
    {
        var retVal = false;
        if (shape.Type != (short)VisShapeTypes.visTypeGuide)
        {
            if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowXForm1D, oneDBeginX, 0) != 0)
            {
                retVal = true;
            }
            else if (shape.GeometryCount > 0)
            {
                var count = shape.get_RowCount(sectionFirstComponent);
                short start = 1;
                // The last row is count - 1 because rows are indexed from 0.
                short end = (short)(count - 1);
                var xStartCell = shape.get_CellsSRC(sectionFirstComponent, start, x);
                var yStartCell = shape.get_CellsSRC(sectionFirstComponent, start, y);
                var xEndCell = shape.get_CellsSRC(sectionFirstComponent, end, x);
                var yEndCell = shape.get_CellsSRC(sectionFirstComponent, end, y);

                retVal = xStartCell.ResultIU != xEndCell.ResultIU || yStartCell.ResultIU != yEndCell.ResultIU;

                Marshal.ReleaseComObject(xStartCell);
                Marshal.ReleaseComObject(yStartCell);
                Marshal.ReleaseComObject(xEndCell);
                Marshal.ReleaseComObject(yEndCell);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Forces Height and then Width as internal-unit results, each only when its cell exists; the
    /// parameters come height first.
    /// </summary>
    public static void Resize(this IVisio.Shape shape, double height, double width)
    {
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowXFormOut, xFormHeight, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowXFormOut, xFormHeight);
            cell.ResultIUForce = height;
            Marshal.ReleaseComObject(cell);
        }
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowXFormOut, xFormWidth, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowXFormOut, xFormWidth);
            cell.ResultIUForce = width;
            Marshal.ReleaseComObject(cell);
        }
    }

    /// <summary>
    /// System.Drawing overload: sets only this shape's line colour and leaves children unchanged.
    /// </summary>
    public static void SetLineColor(this IVisio.Shape shape, System.Drawing.Color color)
    {
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowLine, lineColor, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineColor);
            cell.FormulaForceU = $"RGB({color.R},{color.G},{color.B})";
            Marshal.ReleaseComObject(cell);
        }
    }
    /// <summary>
    /// Media overload: sets the line colour on this shape and then on every descendant through
    /// recursion.
    /// </summary>
    public static void SetLineColor(IVisio.Shape shape, System.Windows.Media.Color color)
    {
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowLine, lineColor, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineColor);
            cell.FormulaForceU = $"RGB({color.R},{color.G},{color.B})";
            Marshal.ReleaseComObject(cell);
        }
        if (shape.Shapes.Count > 0)
        {
            for (int j = 1; j <= shape.Shapes.Count; j++)
            {
                var shape1 = shape.Shapes[j];
                SetLineColor(shape1, color);
                Marshal.ReleaseComObject(shape1);
            }
        }
    }

    /// <summary>
    /// Replaces the line colour formula with THEMEVAL(), so the colour comes from the theme again.
    /// </summary>
    public static void SetLineAsThemeValue(IVisio.Shape shape)
    {
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowLine, lineColor, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineColor);
            cell.FormulaForceU = $"THEMEVAL()";
            Marshal.ReleaseComObject(cell);
        }
    }

    /// <summary>
    /// Resolves the line colour through CellFormulaToColor; null when the cell is absent or neither
    /// a palette index nor an RGB formula matches.
    /// </summary>
    internal static System.Windows.Media.Color? GetLineColor(IVisio.Shape shape)
    {
        System.Windows.Media.Color? retVal = null;
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowLine, lineColor, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowLine, lineColor);
            retVal = CellFormulaToColor(shape, cell.ResultIU, cell.FormulaU);
            Marshal.ReleaseComObject(cell);
        }
        return retVal;
    }

    public static void SetFillColor(this IVisio.Shape shape, System.Drawing.Color color, double transparency = 0)
    {
        SetFillColor(shape, color.R, color.G, color.B, transparency);
    }

    public static void SetFillColor(IVisio.Shape shape, System.Windows.Media.Color color, double transparency = 0)
    {
        SetFillColor(shape, color.R, color.G, color.B, transparency);
    }

    /// <summary>
    /// Sets the fill pattern to 1 and the foreground colour to an RGB formula, and where the
    /// foreground-transparency cell exists writes transparency to both the foreground and
    /// background transparency cells; each step is skipped when its checked cell is missing.
    /// Example: (0,128,255) with 0.5 writes RGB(0,128,255) and 0.5 twice.
    /// </summary>
    public static void SetFillColor(this IVisio.Shape shape, byte r, byte g, byte b, double transparency = 0)
    {
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowFill, fillPattern, 0) != 0)
        {
            var cell2 = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowFill, fillPattern);
            cell2.ResultIU = 1;
            Marshal.ReleaseComObject(cell2);

        }
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowFill, fillForegnd, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowFill, fillForegnd);
            cell.FormulaForceU = $"RGB({r},{g},{b})";
            Marshal.ReleaseComObject(cell);
        }
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowFill, fillForegndTrans, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowFill, fillForegndTrans);
            cell.ResultIU = transparency;
            Marshal.ReleaseComObject(cell);
            cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowFill, fillBkgndTrans);
            cell.ResultIU = transparency;
            Marshal.ReleaseComObject(cell);
        }
    }

    /// <summary>
    /// Reads the foreground fill colour; only when that cell is missing does it pass the
    /// foreground-transparency cell through the same conversion.
    /// </summary>
    internal static System.Windows.Media.Color? GetFillColor(IVisio.Shape shape)
    {
        System.Windows.Media.Color? retVal = null;
        if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowFill, fillForegnd, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowFill, fillForegnd);
            retVal = CellFormulaToColor(shape, cell.ResultIU, cell.FormulaU);
            Marshal.ReleaseComObject(cell);
        }
        else if (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionObject, rowFill, fillForegndTrans, 0) != 0)
        {
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowFill, fillForegndTrans);
            retVal = CellFormulaToColor(shape, cell.ResultIU, cell.FormulaU);
            Marshal.ReleaseComObject(cell);
        }
        return retVal;
    }

    public static bool InLayer(IVisio.Shape shape, string layerName)
    {
        return InLayer(shape, new string[] { layerName });
    }

    /// <summary>
    /// True if any of the shape's own layers has a universal name in layerNames; children are not
    /// checked, unlike ShapeIsInLayer, and a null list gives false. The name is copied before the
    /// layer is released.
    /// </summary>
    public static bool InLayer(IVisio.Shape shape, IEnumerable<string> layerNames)
    {
        var retVal = false;
        if (layerNames is not null)
        {
            for (short lc = 1; lc <= shape.LayerCount; lc++)
            {
                var layer = shape.get_Layer(lc);
                var name = layer.NameU;
                Marshal.ReleaseComObject(layer);
                if (layerNames.Any(x => x == name))
                {
                    retVal = true;
                    break;
                }
            }
        }
        return retVal;
    }

    /// <summary>
    /// Angle in internal units, which for angles are radians.
    /// </summary>
    internal static double GetAngle(IVisio.Shape shape)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowXFormOut, (short)VisCellIndices.visXFormAngle);
        var result = cell.ResultIU;
        Marshal.ReleaseComObject(cell);
        return result;
    }

    internal static void SetAngle(IVisio.Shape shape, double angle)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowXFormOut, (short)VisCellIndices.visXFormAngle);
        cell.ResultIU = angle;
        Marshal.ReleaseComObject(cell);
    }

    /// <summary>
    /// True for any non-zero FlipX result.
    /// </summary>
    internal static bool GetFlipX(IVisio.Shape shape)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowXFormOut, (short)VisCellIndices.visXFormFlipX);
        var retVal = cell.ResultIU != 0;
        Marshal.ReleaseComObject(cell);
        return retVal;
    }

    internal static bool GetFlipY(IVisio.Shape shape)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowXFormOut, (short)VisCellIndices.visXFormFlipY);
        var retVal = cell.ResultIU != 0;
        Marshal.ReleaseComObject(cell);
        return retVal;
    }

    /// <summary>
    /// Reads the display-level cell of the shape layout row, truncated to int.
    /// </summary>
    internal static int GetZOrder(IVisio.Shape shape)
    {
        var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowShapeLayout, sloDisplayLevel);
        var result = (int)cell.ResultIU;
        Marshal.ReleaseComObject(cell);
        return result;
    }

    /// <summary>
    /// Uses the first member only; a null or empty selection gives 0.
    /// </summary>
    internal static int GetZOrder(IVisio.Selection selection)
    {
        var result = 0;
        if (selection is not null && selection.Count > 0)
        {
            var shape = selection[1];
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowShapeLayout, sloDisplayLevel);
            result = (int)cell.ResultIU;
            Marshal.ReleaseComObject(cell);
            Marshal.ReleaseComObject(shape);
        }
        return result;
    }
    /// <summary>
    /// Writes the same display level to every member of the selection.
    /// </summary>
    internal static void SetZOrder(IVisio.Selection selection, int zOrder)
    {
        for (int i = 1; i <= selection.Count; i++)
        {
            var shape = selection[i];
            var cell = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, (short)VisRowIndices.visRowShapeLayout, sloDisplayLevel);
            cell.ResultIU = zOrder;
            Marshal.ReleaseComObject(cell);
            Marshal.ReleaseComObject(shape);
        }
    }

    /// <summary>
    /// Maps each position 0..Count-1 of the document's Colors collection to its RGB value, so a
    /// colour cell's numeric result can be looked up as an index. It is rebuilt on every call,
    /// walking the whole collection over COM each time.
    /// </summary>
    private static Dictionary<double, System.Windows.Media.Color> GetColorMap(IVisio.Shape shape)
    {
        var document = shape.Document;
        var colors = document.Colors;
        var colorMap = new Dictionary<double, System.Windows.Media.Color>();
        for (int i = 0; i < colors.Count; i++)
        {
            var color = colors[i];
            colorMap.Add(i, System.Windows.Media.Color.FromRgb((byte)color.Red, (byte)color.Green, (byte)color.Blue));
            Marshal.ReleaseComObject(color);
        }
        Marshal.ReleaseComObject(colors);
        Marshal.ReleaseComObject(document);
        return colorMap;
    }

    /// <summary>
    /// True if the shape or any descendant is on one of the named layers: the shape's own layers
    /// are checked first, then the children recursively, stopping at the first hit.
    /// </summary>
    internal static bool ShapeIsInLayer(this IVisio.Shape shape, IEnumerable<string> layerNames)
    {
        var retVal = false;
        for (short lc = 1; lc <= shape.LayerCount; lc++)
        {
            var layer = shape.get_Layer(lc);
            if (layerNames.Contains(layer.NameU))
            {
                retVal = true;
                break;
            }
            Marshal.ReleaseComObject(layer);
        }
        if (!retVal)
        {
            var shapes = shape.Shapes;
            if (shapes.Count > 0)
            {
                for (int s = 1; s <= shapes.Count; s++)
                {
                    var sub = shapes[s];
                    var check = ShapeIsInLayer(sub, layerNames);
                    Marshal.ReleaseComObject(sub);
                    if (check)
                    {
                        retVal = true;
                        break;
                    }
                }
            }
            Marshal.ReleaseComObject(shapes);
        }
        return retVal;
    }

    /// <summary>
    /// True when any direct child has a line pattern of exactly 1; an empty collection gives false.
    /// The flag is overwritten on each pass, so the break is what keeps a true result.
    /// </summary>
    internal static bool CheckForSolidLines(IVisio.Shapes groupShapes)
    {
        var retVal = false;
        for (int s = 1; s <= groupShapes.Count; s++)
        {
            var sub = groupShapes[s];
            var ls = GetLineStyle(sub);
            retVal = ls == 1;
            Marshal.ReleaseComObject(sub);
            if (retVal)
            {
                break;
            }
        }
        return retVal;
    }

    /// <summary>
    /// Turns an arc driven by three control points into a plain elliptical arc, acting only on a
    /// shape with three control rows and three geometry rows whose row 1 is moveTo and row 2
    /// ellipticalArcTo. Control 1 becomes the start point, control 3 the arc end, and control 2 the
    /// arc's A and B cells, the point it passes through; the handle and alignment flags are then
    /// set to FALSE, the comment cleared, and the connection-point and control sections deleted.
    /// </summary>
    internal static void ConvertThreeDotArc(IVisio.Shape shape)
    {
        if (shape.get_RowCount((short)VisSectionIndices.visSectionControls) == 3 && shape.get_RowCount((short)VisSectionIndices.visSectionFirstComponent) == 3)
        {
            if (shape.get_RowType((short)VisSectionIndices.visSectionFirstComponent, rowVertex) == moveTo &&
                shape.get_RowType((short)VisSectionIndices.visSectionFirstComponent, (short)(rowVertex + 1)) == ellipticalArcTo)
            {
                var cx1 = shape.get_CellsSRC((short)VisSectionIndices.visSectionControls, 0, x);
                var cy1 = shape.get_CellsSRC((short)VisSectionIndices.visSectionControls, 0, y);
                var cx2 = shape.get_CellsSRC((short)VisSectionIndices.visSectionControls, 1, x);
                var cy2 = shape.get_CellsSRC((short)VisSectionIndices.visSectionControls, 1, y);
                var cx3 = shape.get_CellsSRC((short)VisSectionIndices.visSectionControls, 2, x);
                var cy3 = shape.get_CellsSRC((short)VisSectionIndices.visSectionControls, 2, y);

                var p1x = shape.get_CellsSRC((short)VisSectionIndices.visSectionFirstComponent, 1, x);
                var p1y = shape.get_CellsSRC((short)VisSectionIndices.visSectionFirstComponent, 1, y);
                var p2x = shape.get_CellsSRC((short)VisSectionIndices.visSectionFirstComponent, 2, x);
                var p2y = shape.get_CellsSRC((short)VisSectionIndices.visSectionFirstComponent, 2, y);
                var p2A = shape.get_CellsSRC((short)VisSectionIndices.visSectionFirstComponent, 2, a);
                var p2b = shape.get_CellsSRC((short)VisSectionIndices.visSectionFirstComponent, 2, b);

                // Formulas are copied before the controls section is deleted, because the cells
                // being read belong to that section.
                p1x.Formula = cx1.Formula;
                p1y.Formula = cy1.Formula;
                p2x.Formula = cx3.Formula;
                p2y.Formula = cy3.Formula;
                p2A.Formula = cx2.Formula;
                p2b.Formula = cy2.Formula;

                var nohandles = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowMiscellaneous, cellNoObjHandles);
                var noAlign = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowMiscellaneous, cellNoAlignBox);
                var updateAlign = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowMiscellaneous, cellUpdateAlignBox);
                var comment = shape.get_CellsSRC((short)VisSectionIndices.visSectionObject, rowMiscellaneous, cellComment);

                nohandles.Formula = "FALSE";
                noAlign.Formula = "FALSE";
                updateAlign.Formula = "FALSE";
                comment.Formula = "";

                shape.DeleteSection((short)VisSectionIndices.visSectionConnectionPts);
                shape.DeleteSection((short)VisSectionIndices.visSectionControls);
                Marshal.ReleaseComObject(nohandles);
                Marshal.ReleaseComObject(noAlign);
                Marshal.ReleaseComObject(updateAlign);
                Marshal.ReleaseComObject(comment);
                Marshal.ReleaseComObject(p1x);
                Marshal.ReleaseComObject(p1y);
                Marshal.ReleaseComObject(p2x);
                Marshal.ReleaseComObject(p2y);
                Marshal.ReleaseComObject(p2A);
                Marshal.ReleaseComObject(p2b);
                Marshal.ReleaseComObject(cx1);
                Marshal.ReleaseComObject(cy1);
                Marshal.ReleaseComObject(cx2);
                Marshal.ReleaseComObject(cy2);
                Marshal.ReleaseComObject(cx3);
                Marshal.ReleaseComObject(cy3);

            }
        }
    }

    /// <summary>
    /// Orders shapes for navigation: shapes on a SKIP layer, themselves or through a descendant,
    /// are left out; a shape with User.visNavOrder uses it, and the rest take the next number after
    /// the most recent one. Example: A (none), B (5), C (none), D (none) get 1, 5, 6 and 7. OrderBy
    /// is stable, so equal numbers keep collection order.
    /// </summary>
    internal static List<Shape> OrderByDiagramNavigation(Shapes shapes)
    {
        var list = new List<(Shape, int)>();
        var skippedLayers = new[] { "SKIP" };
        var index = 0;
        for (int i = 1; i <= shapes.Count; i++)
        {
            var tabIndex = 0;
            var s = shapes[i];
            if (!ShapeIsInLayer(s, skippedLayers))
            {
                var navOrder = GetNavigationOrder(s);
                if (navOrder != null)
                {
                    tabIndex = navOrder.Value;
                    index = tabIndex;
                }
                else
                {
                    index++;
                    tabIndex = index;
                }
                list.Add((s, tabIndex));
            }
        }
        return list.OrderBy(x => x.Item2).Select(x => x.Item1).ToList();
    }

    #endregion Public Methods
}
