/*
 * Pulls template slot contents off a page and builds a landscape play card from a selection.
 * GetSlotsForPage resolves each slot container's member shape ids to shapes and releases the
 * slot's container, counter and title COM objects. AddPlayShapes flips the page to landscape,
 * measures a fixed card area, scales the selection to fit it through DrawingConversion, and pastes
 * a copy centred in that area.
 */
using Microsoft.Office.Interop.Visio;
using System;
using MileNor.Core.Helpers;
using System.Windows;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using MileNor.Visio.Models;

namespace MileNor.Visio.Helpers
{
    /// <summary>
    /// A slot's file name paired with the shapes inside its container; the caller owns those
    /// shapes.
    /// </summary>
    public class ExtractedSlot
    {
        public string FileName { get; set; }

        public Shape[] Shapes { get; set; }
    }

    /// <summary>
    /// Carries the play book, file, page number, slot number and exception that describe one failed
    /// slot.
    /// </summary>
    public class ExtractedSlotError
    {
        public string PlayBookName { get; set; }

        public string FileName { get; set; }

        public int Page { get; set; }

        public int Slot { get; set; }

        public Exception Exception { get; set; }
    }

    public static class PlayBookHelper
    {
        
        /// <summary>
        /// Produces one ExtractedSlot per slot that TemplateHelper finds on the page, in the order
        /// it returns them.
        /// </summary>
        public static IEnumerable<ExtractedSlot> GetSlotsForPage(Page page)
        {
            List<ExtractedSlot> slots = new List<ExtractedSlot>();

            Shapes shapes = page.Shapes;
            IEnumerable<Slot> pageSlots = TemplateHelper.GetSlots(page, false);
            foreach (Slot pageSlot in pageSlots)
            {
                ContainerProperties properties = pageSlot.Container.ContainerProperties;
                // Member shapes are returned as shape ids, which are resolved against the page's
                // Shapes collection below.
                Array members = properties.GetMemberShapes((int)VisContainerFlags.visContainerFlagsDefault);
                List<Shape> children = new List<Shape>();
                foreach (int id in members)
                {
                    // Each resolved shape is kept alive in the result, so releasing it is up to
                    // the caller.
                    children.Add(shapes.get_ItemFromID(id));
                }
                Marshal.ReleaseComObject(properties);

                slots.Add(new ExtractedSlot
                {
                    FileName = pageSlot.FileName,
                    Shapes = children.ToArray()
                });

                // The counter and title are released only when the slot reports having them.
                Marshal.ReleaseComObject(pageSlot.Container);
                if (pageSlot.IsNumbered)
                {
                    Marshal.ReleaseComObject(pageSlot.Counter);
                }
                if (pageSlot.IsTitled)
                {
                    Marshal.ReleaseComObject(pageSlot.Title);
                }

            }

            Marshal.ReleaseComObject(shapes);

            return slots;
        }

        /// <summary>
        /// Card area corners in inches: top-left (1.5, 6.5) and bottom-right (9.5, 2.0).
        /// </summary>
        static double startX = 1.5;
        static double startY = 6.5;
        static double endX = 9.5;
        static double endY = 2.0;
        /// <summary>
        /// Centre of the card area, (1.5 + 9.5) / 2 = 5.5 and (6.5 + 2.0) / 2 = 4.25, used as the
        /// paste location.
        /// </summary>
        static double PinX = (startX + endX) / 2;
        static double PinY = (startY + endY) / 2;
        public static void AddPlayShapes(Selection selection, Page page)
        {
            // Convert any arrows to 2D
            ShapeHelper.ShapesTo2D(selection, true);

            // Switch the page to landscape
            // We set the page size so that we can resize any text without it going off the page
            Size pageSize = PageHelper.GetPageSize(page);
            // Swaps width and height, for example 8.5 x 11 becomes 11 x 8.5.
            Size newPageSize = new Size(pageSize.Height, pageSize.Width);
            PageHelper.SetPageSizeInInches(page, newPageSize);
            PageHelper.SetPageOrientation(page, (int)VisCellVals.visPPOLandscape);

            // Get the size and position of the selection
            SizePosition selectionSp = new SizePosition(selection, useOld: false);

            // Draw a temporary rectangle on the page to get the play card size and position
            Shape rectangle = page.DrawRectangle(startX, startY, endX, endY);
            // Measured while the temporary rectangle is still on the page, before it is deleted.
            SizePosition playCardSP = new SizePosition(page, false);
            rectangle.Delete();
            Marshal.ReleaseComObject(rectangle);

            // Resize the playcard text and lines
            DrawingConversion drawingConversion = new DrawingConversion(playCardSP, selectionSp);
            // Font, line width, shape size and row controls are each scaled from the selection's
            // bounds to the card's bounds.
            drawingConversion.ResizeShapesFont(selection);
            drawingConversion.ResizeLinesWidth(selection);
            drawingConversion.ResizeShapes(selection);
            drawingConversion.ResizeRowControls(selection);
            DocumentHelper.Copy(selection, VisCutCopyPasteCodes.visCopyPasteNormal);
            // The copy lands centred on (5.5, 4.25); the original selection stays where it was.
            PageHelper.PasteToLocation(page, PinX, PinY, (int)VisCutCopyPasteCodes.visCopyPasteNormal);
        }
    }
}
