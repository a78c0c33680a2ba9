using ClosedXML.Excel;
using ClosedXML.Excel.Drawings;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace MileNor.Helpers.Extensions
{
    public static class ClosedXMLRangeExtensions
    {
        /// <summary>
        /// Copies range from source to destination and will also copy RowHeights, ColumnWidths, borders, and images.
        /// Embedded pictures inside the source range are also duplicated so they move together with the data.
        /// Note.. this is for ClosedXML.
        /// </summary>
        public static IXLRange CopyToWithDimensions(this IXLRange source, IXLRange destination, bool copyRowHeights = true, bool copyColumnWidths = true)
        {
            // CopyTo does the value and style copy. The steps below map each source row, column,
            // cell and picture onto the result by its offset from the top-left corner.
            var copiedRange = source.CopyTo(destination);

            // Calculate offsets between source and destination
            var sourceFirstRow = source.RangeAddress.FirstAddress.RowNumber;
            var sourceFirstCol = source.RangeAddress.FirstAddress.ColumnNumber;
            var destFirstRow = copiedRange.RangeAddress.FirstAddress.RowNumber;
            var destFirstCol = copiedRange.RangeAddress.FirstAddress.ColumnNumber;

            // Copy row heights
            if (copyRowHeights)
            {
                foreach (var sourceRow in source.Rows())
                {
                    int sourceRowNumber = sourceRow.RowNumber();
                    // Example: copying source B3:D5 to F10 gives destFirstRow 10, so source row 4
                    // lands on row 11.
                    int destRowNumber = destFirstRow + (sourceRowNumber - sourceFirstRow);

                    // Each row is tried on its own, so one failure does not stop the remaining
                    // heights.
                    try
                    {
                        copiedRange.Worksheet.Row(destRowNumber).Height = source.Worksheet.Row(sourceRowNumber).Height;
                    }
                    catch { }
                }
            }

            // Copy column widths
            if (copyColumnWidths)
            {
                foreach (var sourceCol in source.Columns())
                {
                    int sourceColNumber = sourceCol.ColumnNumber();
                    int destColNumber = destFirstCol + (sourceColNumber - sourceFirstCol);

                    try
                    {
                        copiedRange.Worksheet.Column(destColNumber).Width = source.Worksheet.Column(sourceColNumber).Width;
                    }
                    catch { }
                }
            }

            // Range-level borders are written before the cell loop, so per-cell borders applied
            // afterwards win where they differ.
            try
            {
                // range-level borders
                var sourceBorder = source.Style.Border;
                var destBorder = copiedRange.Style.Border;

                destBorder.SetTopBorder(sourceBorder.TopBorder);
                // A null colour is not copied, so the destination keeps whatever colour it already
                // had for that side.
                if (sourceBorder.TopBorderColor != null) destBorder.SetTopBorderColor(sourceBorder.TopBorderColor);

                destBorder.SetBottomBorder(sourceBorder.BottomBorder);
                if (sourceBorder.BottomBorderColor != null) destBorder.SetBottomBorderColor(sourceBorder.BottomBorderColor);

                destBorder.SetLeftBorder(sourceBorder.LeftBorder);
                if (sourceBorder.LeftBorderColor != null) destBorder.SetLeftBorderColor(sourceBorder.LeftBorderColor);

                destBorder.SetRightBorder(sourceBorder.RightBorder);
                if (sourceBorder.RightBorderColor != null) destBorder.SetRightBorderColor(sourceBorder.RightBorderColor);

                // preserve cell-level borders (A cell can override the range style)
                foreach (var srcCell in source.Cells())
                {
                    int relRow = srcCell.Address.RowNumber - sourceFirstRow;
                    int relCol = srcCell.Address.ColumnNumber - sourceFirstCol;

                    int destRow = destFirstRow + relRow;
                    int destCol = destFirstCol + relCol;

                    var destCell = copiedRange.Worksheet.Cell(destRow, destCol);

                    var srcBorder = srcCell.Style?.Border;
                    if (srcBorder == null) continue;

                    // Only set if not XLBorderStyleValues.None to avoid clobbering custom border
                    if (srcBorder.TopBorder != XLBorderStyleValues.None)
                    {
                        destCell.Style.Border.SetTopBorder(srcBorder.TopBorder);
                        if (srcBorder.TopBorderColor != null) destCell.Style.Border.SetTopBorderColor(srcBorder.TopBorderColor);
                    }
                    if (srcBorder.BottomBorder != XLBorderStyleValues.None)
                    {
                        destCell.Style.Border.SetBottomBorder(srcBorder.BottomBorder);
                        if (srcBorder.BottomBorderColor != null) destCell.Style.Border.SetBottomBorderColor(srcBorder.BottomBorderColor);
                    }
                    if (srcBorder.LeftBorder != XLBorderStyleValues.None)
                    {
                        destCell.Style.Border.SetLeftBorder(srcBorder.LeftBorder);
                        if (srcBorder.LeftBorderColor != null) destCell.Style.Border.SetLeftBorderColor(srcBorder.LeftBorderColor);
                    }
                    if (srcBorder.RightBorder != XLBorderStyleValues.None)
                    {
                        destCell.Style.Border.SetRightBorder(srcBorder.RightBorder);
                        if (srcBorder.RightBorderColor != null) destCell.Style.Border.SetRightBorderColor(srcBorder.RightBorderColor);
                    }
                    if (srcBorder.DiagonalBorder != XLBorderStyleValues.None)
                    {
                        destCell.Style.Border.SetDiagonalBorder(srcBorder.DiagonalBorder);
                        if (srcBorder.DiagonalBorderColor != null) destCell.Style.Border.SetDiagonalBorderColor(srcBorder.DiagonalBorderColor);
                        // DiagonalUp and DiagonalDown are only ever switched on here, never
                        // cleared on the destination.
                        if (srcBorder.DiagonalUp) destCell.Style.Border.SetDiagonalUp(true);
                        if (srcBorder.DiagonalDown) destCell.Style.Border.SetDiagonalDown(true);
                    }
                }
            }
            catch { /* best-effort only */ }

            // Duplicate embedded pictures anchored inside the source range
            try
            {
                var sourceWs = source.Worksheet;
                var destWs = copiedRange.Worksheet;

                // iterate pictures on the source worksheet and duplicate those anchored inside the source range
                foreach (var pic in sourceWs.Pictures.ToList())
                {
                    try
                    {
                        // Anchor rules:
                        // - Use pic.TopLeftCell to decide membership.
                        // - Copy ALL pictures anchored inside the range, no matter the size.
                        var topLeft = pic.TopLeftCell;
                        // A picture that starts outside the range is skipped even if it overlaps
                        // it. One that starts inside is copied whole even if it extends beyond it.
                        if (!source.Contains(topLeft))
                        {
                            continue;
                        }

                        // Compute offsets from the anchor cell -> destination cell.
                        int anchorRow = topLeft.Address.RowNumber;
                        int anchorCol = topLeft.Address.ColumnNumber;

                        int rowOffset = anchorRow - sourceFirstRow;
                        int colOffset = anchorCol - sourceFirstCol;

                        int destRow = destFirstRow + rowOffset;
                        int destCol = destFirstCol + colOffset;

                        // The anchor keeps its offset within the range, as rows and columns do
                        // above.
                        var destTopLeft = destWs.Cell(destRow, destCol);

                        // Copy picture bytes into a NEW MemoryStream
                        using (var ms = new MemoryStream())
                        {
                            try
                            {
                                // The bytes are copied into a stream owned by the new picture. A
                                // null or empty source skips the picture, and the using block
                                // still disposes ms on each continue.
                                var src = pic.ImageStream;
                                if (src == null)
                                {
                                    continue;
                                }

                                // best-effort: reset position if supported
                                try { src.Position = 0; } catch { }

                                // Rewinding first matters when the stream has been read before. A
                                // stream that cannot seek is copied from wherever it stands.
                                src.CopyTo(ms);

                                if (ms.Length == 0)
                                {
                                    continue;
                                }
                            }
                            catch
                            {
                                // A failure reading the source stream skips only this picture.
                                continue;
                            }

                            // seek to beginning for AddPicture
                            ms.Seek(0, SeekOrigin.Begin);

                            // Create the picture in destination
                            var newPic = destWs.AddPicture(ms);

                            // Move the new picture to the same anchor and position as the original,
                            // Also ensure size is preserved (width/height adjustments after move).
                            try
                            {
                                newPic.MoveTo(destTopLeft, pic.Left, pic.Top);

                                // Some ClosedXML versions need WithSize to persist Width/Height
                                try
                                {
                                    newPic.WithSize(pic.Width, pic.Height);
                                }
                                catch
                                {
                                    // Fallback: try setting Width/Height properties directly if WithSize isn't available
                                    try
                                    {
                                        newPic.Width = pic.Width;
                                        newPic.Height = pic.Height;
                                    }
                                    catch { }
                                }
                            }
                            catch
                            {
                                // If MoveTo fails for some reason, leave the picture where AddPicture placed it.
                            }
                        } // end using ms
                    }
                    catch
                    {
                        // per-picture failure should not stop copying other pictures
                    }
                } // end foreach pic
            }
            catch
            {
                // Best-effort: do not fail the whole copy if picture handling has issues.
            }

            // Failures in heights, widths, borders and pictures are swallowed. The returned range
            // may lack some of them without any signal to the caller.
            return copiedRange;
        }

        /// <summary>
        /// Writes a C# value into a ClosedXML cell without throwing “type not supported” errors.
        /// - Clears the cell contents first.
        /// - Handles nulls (cell stays empty) and DBNull (written as blank).
        /// - Other values are converted with the current culture.
        /// </summary>
        public static void SetCellValue(this IXLCell cell, object value)
        {
            // Only contents are cleared, so formatting stays, and a null value leaves the cell
            // empty instead of keeping its old value.
            cell.Clear(XLClearOptions.Contents);

            if (value != null)
            {
                cell.Value = value.ToXLCellValue();
            }
        }

        private static XLCellValue ToXLCellValue(this object value)
        {
            if (value == System.DBNull.Value)
            {
                // DBNull becomes Blank rather than reaching FromObject.
                return Blank.Value;
            }
            // The current culture is passed, so the same value may convert differently under other
            // regional settings.
            return XLCellValue.FromObject(value, CultureInfo.CurrentCulture);
        }
    }
}
