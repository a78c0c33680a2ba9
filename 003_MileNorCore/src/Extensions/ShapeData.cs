using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;

namespace MileNor.Core.Extensions
{
    // Represents extracted shape data, including bounding box and
    // dimensions, and maintains an optional reference to the original Visio shape object        
    // Implements IDisposable to release the underlying COM object, ensuring deterministic cleanup        
    public class ShapeData : IDisposable
    {
        public Shape Shape { get; private set; }
        public double Left { get; }
        public double Right { get; }
        public double Bottom { get; }
        public double Top { get; }
        public double Width { get; }
        public double Height { get; }
        public double PinX { get; }
        public double PinY { get; }

        /// <summary>
        /// Arguments come as left, bottom, right, top, not in property order.
        /// </summary>
        public ShapeData(Shape shape, double left, double bottom, double right, double top)
        {
            Shape = shape;
            Left = left;
            Bottom = bottom;
            Right = right;
            Top = top;
            // Abs keeps the size non-negative if the corners arrive swapped.
            Width = Math.Abs(right - left);
            Height = Math.Abs(top - bottom);
            
            // Calculate pin (center) coordinates directly
            PinX = left + (Width / 2);
            // For example, bottom 2 and top 6 give Height 4 and PinY 4.
            PinY = bottom + (Height / 2);
        }

        // Convert to RectangleF for compatibility with existing code
        public RectangleF ToRectangleF() => new RectangleF((float)Left, (float)Bottom, (float)Width, (float)Height);

        /// <summary>
        /// Releases the COM reference once; Shape is then null, so repeat calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (Shape != null)
            {
                Marshal.ReleaseComObject(Shape);
                Shape = null;
            }
        }
    }
}
