/*
 * Renders a WPF element into a bitmap, either at its own layout size or scaled to fit a requested
 * pixel size. RenderToBitmap and RenderFitted fix the DPI at 96 and delegate to their DPI
 * variants, and RenderFittedAtDpi falls back to RenderAtDpi when no resizing is asked for. Both
 * DPI variants lay out an element that has never been arranged before reading its size, and paint
 * an optional background beneath it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

internal class ElementRenderer
{
    public static BitmapSource RenderToBitmap(FrameworkElement element, Brush background)
    {
        return RenderAtDpi(element, background, 96);
    }

    public static BitmapSource RenderAtDpi(FrameworkElement element, Brush background, int dpi)
    {
        if (element == null)
        {
            return null;
        }
        // An element not yet laid out has ActualWidth 0 or NaN; measuring with unlimited space and
        // arranging at the desired size gives it real dimensions to render.
        if (element.ActualWidth == 0 || double.IsNaN(element.ActualWidth))
        {
            element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            FrameworkElement arrangedElement = element;
            double left = 0;
            double top = 0;
            var desiredSize = element.DesiredSize;
            double desiredWidth = desiredSize.Width;
            desiredSize = element.DesiredSize;
            arrangedElement.Arrange(new Rect(left, top, desiredWidth, desiredSize.Height));
        }
        int pixelWidth, pixelHeight;
        // Pixel size scales the 96-per-inch layout size by dpi, e.g. 200 x 100 at 192 dpi gives
        // 400 x 200; Convert.ToInt32 rounds to the nearest integer.
        if (dpi == 96)
        {
            pixelWidth = System.Convert.ToInt32(element.ActualWidth);
            pixelHeight = System.Convert.ToInt32(element.ActualHeight);
        }
        else
        {
            pixelWidth = System.Convert.ToInt32(element.ActualWidth * dpi / 96d);
            pixelHeight = System.Convert.ToInt32(element.ActualHeight * dpi / 96d);
        }
        RenderTargetBitmap bitmap = new RenderTargetBitmap(pixelWidth, pixelHeight, dpi, dpi, PixelFormats.Pbgra32);
        // Brush comparison here is by reference, so only the shared Brushes.Transparent instance
        // skips the background; the background is rendered first so the element composites over
        // it.
        if (background != null && background != Brushes.Transparent)
        {
            Rectangle backgroundRectangle = new Rectangle();
            backgroundRectangle.Width = pixelWidth;
            backgroundRectangle.Height = pixelHeight;
            backgroundRectangle.Fill = background;
            backgroundRectangle.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            backgroundRectangle.Arrange(new Rect(0, 0, pixelWidth, pixelHeight));
            bitmap.Render(backgroundRectangle);
        }
        bitmap.Render(element);
        return bitmap;
    }

    public static BitmapSource RenderFitted(FrameworkElement element, int width, int height, Brush background)
    {
        return RenderFittedAtDpi(element, width, height, 96, background);
    }

    public static BitmapSource RenderFittedAtDpi(FrameworkElement element, int width, int height, int dpi, Brush background)
    {
        if (element == null)
        {
            return null;
        }
        // A Panel with no background, given directly or as a Viewbox's child, gets a transparent
        // one so its whole area, not only its drawn children, is part of what the VisualBrush
        // below scales. The change stays on the caller's element.
        Panel panel = element as Panel;
        Viewbox viewbox;
        if (panel == null)
        {
            viewbox = element as Viewbox;
            if (viewbox != null)
            {
                panel = viewbox.Child as Panel;
            }
        }
        if (panel != null && panel.Background == null)
        {
            panel.Background = Brushes.Transparent;
        }
        if (element.ActualWidth == 0 || double.IsNaN(element.ActualWidth))
        {
            element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            FrameworkElement arrangedElement = element;
            double left = 0;
            double top = 0;
            var desiredSize = element.DesiredSize;
            double desiredWidth = desiredSize.Width;
            desiredSize = element.DesiredSize;
            arrangedElement.Arrange(new Rect(left, top, desiredWidth, desiredSize.Height));
        }
        int elementWidth = System.Convert.ToInt32(element.ActualWidth);
        int elementHeight = System.Convert.ToInt32(element.ActualHeight);
        // Returns the plain render when each requested side is unset (0 or less) or already equal
        // to the element's size; any other request is scaled below.
        if (width <= 0 || width == elementWidth)
        {
            if (height <= 0 || height == elementHeight)
            {
                return RenderAtDpi(element, background, dpi);
            }
        }
        double elementAspectRatio, targetAspectRatio, fittedHeight;
        Rect contentRect;
        double fittedWidth;
        Rect bitmapRect;
        // With both sides given, the content keeps its aspect ratio and is centred. E.g. a 200 x
        // 100 element into 100 x 100 is the wider one (2 > 1), so fittedHeight = 1 / 2 * 100 = 50
        // and the content sits at (0, 25, 100, 50).
        if (width > 0 && height > 0)
        {
            elementAspectRatio = (double)elementWidth / (double)elementHeight;
            targetAspectRatio = (double)width / (double)height;
            if (elementAspectRatio > targetAspectRatio)
            {
                fittedHeight = targetAspectRatio / elementAspectRatio * height;
                contentRect = new Rect(0, (height - fittedHeight) / 2, width, fittedHeight);
            }
            else
            {
                fittedWidth = elementAspectRatio / targetAspectRatio * width;
                contentRect = new Rect((width - fittedWidth) / 2, 0, fittedWidth, height);
            }
            bitmapRect = new Rect(0, 0, width, height);
        }
        else if (width > 0)
        {
            // With only width given, height follows the element's ratio, e.g. 200 x 100 at width
            // 50 gives 25, and the bitmap takes that size.
            var scaledHeight = (double)width / (double)elementWidth * elementHeight;
            contentRect = new Rect(0, 0, width, scaledHeight);
            bitmapRect = new Rect(0, 0, width, scaledHeight);
        }
        else
        {
            // Only height is given here, since a request with both sides unset returned earlier.
            var scaledWidth = (double)height / (double)elementHeight * elementWidth;
            contentRect = new Rect(0, 0, scaledWidth, height);
            bitmapRect = new Rect(0, 0, scaledWidth, height);
        }
        int pixelWidth = (int)bitmapRect.Width;
        int pixelHeight = (int)bitmapRect.Height;
        double dpiScale;
        // The drawing is in 96-per-inch units that the bitmap maps to dpi / 96 pixels each, so
        // both rectangles shrink by 96 / dpi; e.g. 200 pixels at 192 dpi are drawn as 100 units.
        // The pixel size above is truncated, unlike the rounding in RenderAtDpi.
        if (dpi != 96)
        {
            dpiScale = 96d / dpi;
            contentRect = new Rect(contentRect.Left * dpiScale, contentRect.Top * dpiScale, contentRect.Width * dpiScale, contentRect.Height * dpiScale);
            bitmapRect = new Rect(0, 0, bitmapRect.Width * dpiScale, bitmapRect.Height * dpiScale);
        }
        DrawingVisual drawingVisual = new DrawingVisual();
        using (DrawingContext drawingContext = drawingVisual.RenderOpen())
        {
            if (background != null && background != Brushes.Transparent)
            {
                drawingContext.DrawRectangle(background, null, bitmapRect);
            }
            // The VisualBrush stretches the element's render into contentRect, drawn after the
            // background so it lies on top.
            VisualBrush visualBrush = new VisualBrush(element);
            drawingContext.DrawRectangle(visualBrush, null, contentRect);
        }
        RenderTargetBitmap bitmap = new RenderTargetBitmap(pixelWidth, pixelHeight, dpi, dpi, PixelFormats.Default);
        bitmap.Render(drawingVisual);
        return bitmap;
    }
}
