/*
 * Holds an axis-aligned box (left, right, bottom, top, width, height and centre pin) for Visio
 * pages, selections and shapes, and computes how to fit one rectangle inside another. Constructors
 * read the box from Visio, picking VisualBoundingBox or BoundingBox by application version, or
 * from a shape's Height, Width, PinX and PinY cells, and every such path ends in UpdateBounds.
 * Apply grows the box to cover another, which the selection constructor uses to merge shapes one
 * by one when whole-selection calls fail. Height is computed as Top minus Bottom.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;
using System.Drawing;

namespace MileNor.Core.Helpers
{
    public class SizePosition
    {
        public double? Height { get; set; }

        public double? Width { get; set; }

        public double? PinX { get; set; }

        public double? PinY { get; set; }

        public double? Top { get; set; }

        public double? Bottom { get; set; }

        public double? Left { get; set; }

        public double? Right { get; set; }

        /// <summary>
        /// Uses Left and Top as the corner with Width and Height, a missing value becoming 0;
        /// ToRectangleF uses Bottom in place of Top.
        /// </summary>
        public RectangleF Bounds => new RectangleF(Left.HasValue ? (float)Left.Value : 0, Top.HasValue ? (float)Top.Value : 0,
            Width.HasValue ? (float)Width.Value : 0, Height.HasValue ? (float)Height.Value : 0);

        /// <summary>
        /// Built from two corner points, so it depends on Left, Top, Right and Bottom rather than
        /// Width and Height.
        /// </summary>
        public System.Windows.Rect RectBounds => new System.Windows.Rect(new System.Windows.Point(Left.GetValueOrDefault(), Top.GetValueOrDefault()),
            new System.Windows.Point(Right.GetValueOrDefault(), Bottom.GetValueOrDefault()));

        /// <summary>
        /// Passed unchanged as the flags argument to every BoundingBox and VisualBoundingBox call.
        /// </summary>
        private const short Flags = 24583;

		/// <summary>
		/// Starts with inverted extremes (Left max, Right min, Bottom max, Top min) so the first
		/// Apply of a real box replaces every edge; a null page or shape, or a null or empty
		/// selection, leaves this state.
		/// </summary>
		public SizePosition()
        {
            Left = double.MaxValue;
            Right = double.MinValue;
            Bottom = double.MaxValue;
            Top = double.MinValue;

            Height = 0;
            Width = 0;
            PinX = 0;
            PinY = 0;
        }

        public SizePosition(Page page, bool useOld = false) : this()
        {
            if (page == null) return;

            double left, bottom, right, top;
            Application app = page.Application;
            // The version string is parsed with the invariant culture; below 15, or with useOld
            // set, BoundingBox is used, otherwise VisualBoundingBox.
            if (useOld || double.Parse(app.Version, CultureInfo.InvariantCulture) < 15)
            {
                page.BoundingBox(Flags, out left, out bottom, out right, out top);
            }
            else
            {
                page.VisualBoundingBox(Flags, out left, out bottom, out right, out top);
            }


            UpdateBounds(left, bottom, right, top);
        }

        public SizePosition(Selection selection, bool useOld = false) : this()
        {
            if (selection == null || selection.Count == 0) return;

            double left, bottom, right, top;
            Application app = selection.Application;
            try
            {
                if (useOld || double.Parse(app.Version, CultureInfo.InvariantCulture) < 15)
                {
                    selection.BoundingBox(Flags, out left, out bottom, out right, out top);
                }
                else
                {
                    selection.VisualBoundingBox(Flags, out left, out bottom, out right, out top);
                }


                UpdateBounds(left, bottom, right, top);
            }
            catch
            {
                // If the version-dependent call throws, BoundingBox is tried on the whole
                // selection; if that throws too, each shape's own box is merged in with Apply.
                try
                {
                    selection.BoundingBox(Flags, out left, out bottom, out right, out top);
                    UpdateBounds(left, bottom, right, top);
                }
                catch
                {
                    // Selection items are indexed from 1; each shape is released in finally even
                    // when reading its box throws.
                    for (int i = 1; i <= selection.Count; i++)
                    {
                        Shape shape = null;
                        try
                        {
                            shape = selection[i];
                            // Passing true selects InitializeBoundingBox, which itself falls back
                            // to the shape's cells.
                            SizePosition sz = new SizePosition(shape, true);

                            this.Apply(sz);
                        }
                        finally
                        {
                            if (shape != null) Marshal.ReleaseComObject(shape);
                        }
                    }
                }
            }
        }

        public SizePosition(Shape shape, bool boundingBox = false) : this()
        {
            if (shape == null) return;
            if (boundingBox)
            {
                InitializeBoundingBox(shape);
            }
            else
            {
                InitializeCells(shape);
            }
        }

        public RectangleF ToRectangleF()
        {
            return new RectangleF((float)Left.GetValueOrDefault(), (float)Bottom.GetValueOrDefault(), (float)Width.GetValueOrDefault(), (float)Height.GetValueOrDefault());
        }

        private void InitializeCells(Shape shape)
        {
            double height=0, width=0, pinx=0, piny=0;
            // A cell that does not exist counts as 0.
            if (shape.CellExistsU["Height", 1] != 0)
            {
                Cell cell = shape.CellsU["Height"];
                height = cell.ResultIU;
                Marshal.ReleaseComObject(cell);
            }
            if (shape.CellExistsU["Width", 1] != 0)
            {
                Cell cell = shape.CellsU["Width"];
                width = cell.ResultIU;
                Marshal.ReleaseComObject(cell);
            }
            if (shape.CellExistsU["PinX", 1] != 0)
            {
                Cell cell = shape.CellsU["PinX"];
                pinx = cell.ResultIU;
                Marshal.ReleaseComObject(cell);
			}
            if (shape.CellExistsU["PinY", 1] != 0)
            {
                Cell cell = shape.CellsU["PinY"];
                piny = cell.ResultIU;
                Marshal.ReleaseComObject(cell);
			}

			double halfHeight = (double)height / 2.0;
            double halfWidth = (double)width / 2.0;
            // The box is centred on the pin: PinX 4 and Width 2 give Left 3 and Right 5.
            UpdateBounds(pinx - halfWidth, piny - halfHeight, pinx + halfWidth, piny + halfHeight);
        }

        private void InitializeBoundingBox(Shape shape)
		{
            try
            {
                double left, bottom, right, top;
                if (double.Parse(shape.Application.Version, CultureInfo.InvariantCulture) < 15)
                {
                    shape.BoundingBox(Flags, out left, out bottom, out right, out top);
                }
                else
                {
                    shape.VisualBoundingBox(Flags, out left, out bottom, out right, out top);
                }


                UpdateBounds(left, bottom, right, top);
            }
            catch
            {
                //If the bounding box fails, just use the cells to initialize
                InitializeCells(shape);
            }
        }


        /// <summary>
        /// Sets all eight values from the edges: left 1, bottom 2, right 5, top 8 give Width 4,
        /// Height 6, PinX 3, PinY 5.
        /// </summary>
        private void UpdateBounds(double left, double bottom, double right, double top)
        {
            Left = left;
            Right = right;
            Bottom = bottom;
            Top = top;
            Width = right - left;
            Height = top - bottom;
            PinX = left + (Width.Value/2.0);
            PinY = bottom + (Height.Value/2.0);
        }

        public void Apply(SizePosition sizePosition)
        {
            // A null argument, or one without Left, changes nothing.
            if (sizePosition == null || !sizePosition.Left.HasValue) return;

            // Edges only move outward, so the result covers both boxes: merging X 0..4 into X 2..6
            // gives Left 0, Right 6, Width 6, PinX 3.
            if (sizePosition.Left < Left && sizePosition.Left.HasValue && Left.HasValue) Left = sizePosition.Left;
            if (sizePosition.Right > Right && sizePosition.Right.HasValue && Right.HasValue) Right = sizePosition.Right;
            if (sizePosition.Top > Top && sizePosition.Top.HasValue && Top.HasValue) Top = sizePosition.Top;
            if (sizePosition.Bottom < Bottom && sizePosition.Bottom.HasValue && Bottom.HasValue) Bottom = sizePosition.Bottom;

            // Width, Height and both pins are recomputed from the merged edges.
            Width = (Right.HasValue && Left.HasValue) ? (Right.Value - Left.Value) : (double?)null;
            Height = (Top.HasValue && Bottom.HasValue) ? (Top.Value - Bottom.Value) : (double?)null;

            var halfWidht = Width.Value / 2;
            PinX = Left.HasValue ? Left + halfWidht : (double?)null;
            var halfHeight = Height.Value / 2;
            PinY = Bottom.HasValue ? Bottom + halfHeight : (double?)null;
        }

        /// <summary>
        /// Scales drawing by one factor so it fits inside placeholder without distortion, then
        /// places it by align; "No Resize" keeps the drawing's size at the placeholder's top-left
        /// corner.
        /// </summary>
        public static RectangleF GetSize(RectangleF placeholder, RectangleF drawing, string align)
		{
            if (align == "No Resize")
            {
                return new RectangleF(placeholder.Left, placeholder.Top, drawing.Width, drawing.Height);
            }
            float widthFactor = placeholder.Width / drawing.Width;
            float heightFactor = placeholder.Height / drawing.Height;
            // The smaller factor fits; for a 100x50 placeholder and a 40x40 drawing the factors
            // are 2.5 and 1.25, giving 50x50.
            var factor = Math.Min(widthFactor, heightFactor);

            var untrimmedWidth = drawing.Width * factor;
            var untrimmedHeight = drawing.Height * factor;
            var left = placeholder.Left;
            var top = placeholder.Top;


            // When width limits the fit, width is filled and only vertical alignment (Bottom, Top
            // or centred) applies; equal factors also take this branch.
            if (factor == widthFactor)
            {
                switch (align)
                {
                    case "Bottom":
                        top = (placeholder.Bottom) - untrimmedHeight;
                        break;
                    case "Top":
                        top = placeholder.Top;
                        break;
                    default:
                        top = placeholder.Top + ((placeholder.Height - untrimmedHeight) / 2F);
                        break;
                }
            }
            else
            {
                // Otherwise height is filled and align picks Right, Left or centre; the example
                // above centres at left = 0 + (100 - 50) / 2 = 25.
                switch (align)
                {
                    case "Right":
                        left = (placeholder.Right) - untrimmedWidth;
                        break;
                    case "Left":
                        left = placeholder.Left;
                        break;
                    default:
                        left = placeholder.Left + ((placeholder.Width - untrimmedWidth) / 2F);
                        break;

                }
            }


            return new RectangleF(left, top, untrimmedWidth, untrimmedHeight);

        }
    }
}
