using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

/// <summary>
/// Sets a shape's stroke from the element's stroke properties.
/// </summary>
internal static class StyleApplier
{
    /// <summary>
    /// A stroke the style leaves unset keeps what the shape already has; "none" removes it.
    /// overrideMiterLimit, when above 0, replaces stroke-miterlimit.
    /// </summary>
    public static void ApplyStroke(Shape shape, StyledSvgElement element, Rect bounds, bool useDrawingImage, double overrideMiterLimit, List<BitmapSource> bitmaps)
    {
        if (shape == null || element == null)
            return;

        // An empty stroke value leaves the shape's stroke brush as it is.
        if (element.GetStyleValue("stroke") != "")
            shape.Stroke = BrushFactory.CreateStrokeBrush(element, bounds, useDrawingImage, bitmaps);

        string width = element.GetStyleValue("stroke-width");
        if (width != "")
        {
            var length = new SvgLength(element, "stroke-width", LengthUsage.Other, width);
            // The width is applied only when SvgLength reports it as set.
            if (length.IsSet)
                shape.StrokeThickness = length.Value;
        }

        // Unknown values leave the caps unchanged. One value sets the start, end and dash caps
        // alike, and "butt" maps to Flat.
        switch (element.GetStyleValue("stroke-linecap"))
        {
            case "round":
                shape.StrokeStartLineCap = shape.StrokeEndLineCap = shape.StrokeDashCap = PenLineCap.Round;
                break;
            case "square":
                shape.StrokeStartLineCap = shape.StrokeEndLineCap = shape.StrokeDashCap = PenLineCap.Square;
                break;
            case "butt":
                shape.StrokeStartLineCap = shape.StrokeEndLineCap = shape.StrokeDashCap = PenLineCap.Flat;
                break;
        }

        switch (element.GetStyleValue("stroke-linejoin"))
        {
            case "round":
                shape.StrokeLineJoin = PenLineJoin.Round;
                break;
            case "bevel":
                shape.StrokeLineJoin = PenLineJoin.Bevel;
                break;
            case "miter":
                shape.StrokeLineJoin = PenLineJoin.Miter;
                break;
        }

        double miterLimit;
        // The override wins even when stroke-miterlimit is given. Unreadable text keeps the
        // shape's existing limit.
        if (overrideMiterLimit > 0)
            shape.StrokeMiterLimit = overrideMiterLimit;
        else if (double.TryParse(element.GetStyleValue("stroke-miterlimit"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out miterLimit))
            shape.StrokeMiterLimit = miterLimit;

        // SVG dashes are in user units, WPF dashes in multiples of the stroke thickness.
        var dashes = new SvgNumberList(element.GetStyleValue("stroke-dasharray"));
        // This must follow the thickness step, because dashes are divided by the thickness. For
        // example, "6 3" with width 3 gives 2 and 1. Zero thickness skips dashes altogether.
        if (dashes.NumberOfItems > 0 && shape.StrokeThickness > 0)
        {
            var dashArray = new DoubleCollection();
            for (int i = 0; i < dashes.NumberOfItems; i++)
                dashArray.Add(dashes.GetItem(i).Value / shape.StrokeThickness);

            shape.StrokeDashArray = dashArray;

            var offset = new SvgNumberList(element.GetStyleValue("stroke-dashoffset"));
            // Only the first number of stroke-dashoffset is used.
            if (offset.NumberOfItems > 0)
                shape.StrokeDashOffset = offset.GetItem(0).Value / shape.StrokeThickness;
        }
    }
}
