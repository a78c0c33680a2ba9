using System.Drawing;

/// <summary>
/// Resolves an element's fill or stroke. A colour gives a GDI+ solid brush (its opacity folded
/// into the alpha), a linear gradient a GDI+ gradient brush; radial gradients and patterns give a
/// WPF brush directly (HasWpfBrush), as they have no GDI+ form that the converter reads.
/// </summary>
internal class PaintContext
{
    private readonly StyledSvgElement _element;
    private readonly string _property;

    public PaintContext(StyledSvgElement element, string property)
    {
        _element = element;
        _property = property;
    }

    public bool HasWpfBrush { get; set; }

    public System.Windows.Media.Brush WpfBrush { get; set; }

    /// <summary>
    /// True when the paint server's coordinates are in user space (gradientUnits="userSpaceOnUse").
    /// </summary>
    public bool IsUserSpace { get; private set; }

    /// <summary>
    /// The shape bounds that the last CreateBrush call was given.
    /// </summary>
    public RectangleF Bounds { get; private set; }

    /// <summary>
    /// The gradient, pattern or marker that a url() paint referenced.
    /// </summary>
    public PaintSource Source { get; private set; }

    /// <summary>
    /// An unset fill is black and an unset stroke none; "none" and unknown values give null.
    /// </summary>
    public Brush CreateBrush(System.Windows.Rect bounds)
    {
        Bounds = bounds.IsEmpty ? RectangleF.Empty : new RectangleF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
        if (_element == null)
            return null;

        string value = _element.GetStyleValue(_property);
        if (value == "")
            value = _property == "fill" ? "black" : "none";

        if (value.StartsWith("url("))
        {
            int close = value.IndexOf(')');
            if (close < 0)
                return null;

            Source = PaintSource.ResolvePaint(_element.OwnerSvgDocument, _element.GetReferenceId(value.Substring(0, close + 1)));

            var gradient = Source as GradientPaint;
            if (gradient != null)
            {
                IsUserSpace = gradient.Element.GradientUnits.EnumValue == CoordinateUnits.UserSpaceOnUse;
                if (gradient.Element is RadialGradientElement)
                {
                    WpfBrush = CreateRadialBrush((RadialGradientElement)gradient.Element);
                    HasWpfBrush = true;
                    return null;
                }

                return gradient.CreateBrush(Bounds);
            }

            var pattern = Source as PatternPaint;
            if (pattern != null)
            {
                WpfBrush = pattern.BuildVisualBrush();
                HasWpfBrush = WpfBrush != null;
                return null;
            }

            if (Source != null)
                return Source.CreateBrush(Bounds);

            // A reference that finds nothing falls back to the colour written after it, if any.
            value = value.Substring(close + 1).Trim();
        }

        Color color;
        if (value == "none" || !SvgColor.TryParse(value, _element, out color))
            return null;

        return new SolidBrush(SvgColor.WithOpacity(color, _element.GetStyleValue(_property + "-opacity")));
    }

    private System.Windows.Media.RadialGradientBrush CreateRadialBrush(RadialGradientElement gradient)
    {
        float[] positions = null;
        Color[] colors = null;
        GradientPaint.ParseStops(gradient.Stops, ref positions, ref colors);

        var brush = new System.Windows.Media.RadialGradientBrush();
        for (int i = 0; i < positions.Length; i++)
            brush.GradientStops.Add(new System.Windows.Media.GradientStop(ColorConverter.ToMediaColor(colors[i]), positions[i]));

        brush.MappingMode = IsUserSpace ? System.Windows.Media.BrushMappingMode.Absolute : System.Windows.Media.BrushMappingMode.RelativeToBoundingBox;
        brush.Center = new System.Windows.Point(gradient.Cx.BaseVal.Value, gradient.Cy.BaseVal.Value);
        brush.GradientOrigin = new System.Windows.Point(gradient.Fx.BaseVal.Value, gradient.Fy.BaseVal.Value);
        brush.RadiusX = gradient.R.BaseVal.Value;
        brush.RadiusY = gradient.R.BaseVal.Value;

        ushort spread = gradient.SpreadMethod.EnumValue;
        brush.SpreadMethod = spread == 1 ? System.Windows.Media.GradientSpreadMethod.Reflect : spread == 2 ? System.Windows.Media.GradientSpreadMethod.Repeat : System.Windows.Media.GradientSpreadMethod.Pad;

        TransformElement transform = gradient.GradientTransform.BaseVal;
        if (!transform.IsIdentity)
            brush.Transform = new System.Windows.Media.MatrixTransform(TransformReader.ToMatrix(transform));

        return brush;
    }
}
