/*
 * Geometry helpers for Aspose.Slides. The GetSize overloads turn a placeholder and the content to
 * place into rectangles and hand both, with an alignment, to SizePosition.GetSize. Other helpers
 * strip off-page or named shapes and pick a likely title shape. AsposeSizePosition records a
 * shape's edges and center.
 */
using Aspose.Slides;
using System.Collections.Generic;
using System.Drawing;
using MileNor.Core.Models;


namespace MileNor.Visio.AsposeHelpers
{
    internal static class SlideHelper
    {
        /// <summary>
        /// The overloads differ only in where the content size comes from: an image, a measured
        /// video rectangle or another shape. Each passes the placeholder bounds first.
        /// </summary>
        public static RectangleF GetSize(IShape placeholder, IPPImage drawing, string align)
        {
            RectangleF iS = new RectangleF(placeholder.X, placeholder.Y, placeholder.Width, placeholder.Height);
            RectangleF iD = new RectangleF(drawing.X, drawing.Y, drawing.Width, drawing.Height);

            return SizePosition.GetSize(iS, iD, align);
        }

        public static RectangleF GetSize(IShape placeholder, RectangleF video, string align)
        {
            RectangleF iS = new RectangleF(placeholder.X, placeholder.Y, placeholder.Width, placeholder.Height);
            RectangleF iD = new RectangleF(video.X, video.Y, video.Width, video.Height);

            return SizePosition.GetSize(iS, iD, align);
        }

        public static RectangleF GetSize(IShape placeholder, IShape shape, string align)
        {
            RectangleF iS = new RectangleF(placeholder.X, placeholder.Y, placeholder.Width, placeholder.Height);
            RectangleF iD = new RectangleF(shape.X, shape.Y, shape.Width, shape.Height);

            return SizePosition.GetSize(iS, iD, align);
        }

        /// <summary>
        /// Only top-level shapes are checked, and a shape is removed if any edge crosses the slide
        /// border, even partly. Example: slide width 720, shape X 700 and width 40 give Right 740,
        /// so the shape is removed.
        /// </summary>
        internal static void RemoveShapesNotOnPage(this ISlide slide, ISlideSize slideSize)
        {
            // Make a list of shapes that are not on the page
            List<IShape> shapesToBeRemoved = new List<IShape>();
            foreach (IShape shape in slide.Shapes)
            {
                AsposeSizePosition sizePosition = new AsposeSizePosition(shape);
                if (sizePosition.Bottom > slideSize.Size.Height || sizePosition.Top < 0 || sizePosition.Left < 0 || sizePosition.Right > slideSize.Size.Width)
                {
                    shapesToBeRemoved.Add(shape);
                }
            }

            // In a collection the counting changes as you add or delete. This even when the Collection is an array.
            foreach (IShape VShape in shapesToBeRemoved)
            {
                slide.Shapes.Remove(VShape);
            }

        }

        /// <summary>
        /// The loop stops at the first match, so later shapes with the same name stay.
        /// </summary>
        internal static void RemoveShapeByName(this ISlide slide, string name)
        {
            // Find the first shape with the given name
            List<IShape> shapesToBeRemoved = new List<IShape>();
            foreach (IShape shape in slide.Shapes)
            {
                if (shape.Name == name)
                {
                    shapesToBeRemoved.Add(shape);
                    break;
                }
            }

            // In a collection the counting changes as you add or delete. This even when the Collection is an array.
            foreach (IShape VShape in shapesToBeRemoved)
            {
                slide.Shapes.Remove(VShape);
            }

        }

        /// <summary>
        /// Searches all non-group shapes, including those inside groups, for the AutoShape with the
        /// smallest Y whose text is longer than three characters. Ties keep the first one found
        /// because the test is strict. Example: "Title" at Y 40 beats "Subtitle" at Y 90, while
        /// "Hi" at Y 10 is skipped as too short.
        /// </summary>
        internal static AutoShape FindTitleShape(IShapeCollection shapes)
        {
            AutoShape firstTitleAs = null;
            double bestPositionSoFar = double.MaxValue;
            var allShapes = GetAllShapes(shapes);

            if (shapes != null)
            {
                foreach (IShape shape in allShapes)
                {
                    if (shape is AutoShape pickShape)
                    {
                        string text = pickShape.TextFrame.Text;
                        if (pickShape.Y < bestPositionSoFar && !string.IsNullOrEmpty(text) && text.Length > 3)
                        {
                            bestPositionSoFar = pickShape.Y;
                            firstTitleAs = pickShape;
                        }
                    }
                }
            }
            return firstTitleAs;
        }

        /// <summary>
        /// Flattens nested groups depth-first; group shapes themselves are left out and only their
        /// non-group descendants are returned.
        /// </summary>
        internal static IEnumerable<IShape> GetAllShapes(IShapeCollection shapes)
        {
            List<IShape> result = new List<IShape>();

            foreach (IShape shape in shapes)
            {
                if (shape is GroupShape groupShape)
                {
                    result.AddRange(GetAllShapes(groupShape.Shapes));
                }
                else
                {
                    result.Add(shape);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Values are computed once from X, Y, Width and Height, with Y growing downward; setting one
    /// later does not update the others. Example: X 10, Y 20, width 100 and height 50 give Left 10,
    /// Right 110, Top 20, Bottom 70 and center 60, 45.
    /// </summary>
    public class AsposeSizePosition
    {
        public AsposeSizePosition(IShape shape)
        {
            Height = shape.Height;
            Width = shape.Width;
            PinX = shape.X + (Width / 2);
            PinY = shape.Y + (Height / 2);
            Left = shape.X;
            Right = shape.X + Width;
            Top = shape.Y;
            Bottom = shape.Y + Height;
        }

        // Layout in terms of coordinates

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
