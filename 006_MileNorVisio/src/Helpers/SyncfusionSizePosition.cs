/*
 * Copies a Syncfusion shape's size and edges once at construction and derives its center; later
 * changes to the shape are not reflected.
 */
using Syncfusion.Presentation;

namespace MileNor.Visio.Helpers
{
    public class SyncfusionSizePosition
    {
        public SyncfusionSizePosition(IShape shape)
        {
            Height = shape.Height;
            Width = shape.Width;
            // Example: Left 10 and Width 40 give PinX 30 and Right 50.
            PinX = shape.Left + (Width / 2);
            PinY = shape.Top + (Height / 2);
            Left = shape.Left;
            Right = shape.Left + Width;
            Top = shape.Top;
            Bottom = shape.Top + Height;
        }

        public double Height { get; set; }
        public double Width { get; set; }
        public double PinX { get; set; }
        public double PinY { get; set; }

        public double Top { get; set; }
        public double Bottom { get; set; }
        public double Left { get; set; }
        public double Right { get; set; }
    }
}
