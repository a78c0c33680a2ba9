/*
 * Holds the resolved text settings of an SVG element and combines a parent's settings with an
 * element's. The constructor reads every setting from one element's own style. Merge builds a
 * fresh style that takes each setting from the element when the element's style names that
 * property, and otherwise from the parent style. A non-styled element yields an all-default style
 * from the constructor and the parent unchanged from Merge.
 */
using System.Windows;
using System.Windows.Media;

internal class TextStyle
{
    public Brush FillBrush;

    public Brush StrokeBrush;

    public double StrokeWidth;

    public FontFamily FontFamily;

    public double FontSize;

    public FontWeight FontWeight;

    public FontStyle FontStyle;

    public TextAlignment TextAlignment;

    public TextDecorationCollection TextDecorations;

    public string TextAnchor;

    public double BaselineShift;

    public bool IsEnabled;

    public TextStyle()
    {
    }

    public TextStyle(object element)
    {
        StyledSvgElement styledElement = element as StyledSvgElement;
        if (styledElement == null)
        {
            return;
        }
        // FontSize is set first because GetBaselineShift below takes it as input.
        FontSize = FontFamilyResolver.GetFontSize(element);
        FontFamily = FontFamilyResolver.GetFontFamily(element);
        Rect bounds;
        bounds = default(Rect);
        FillBrush = BrushFactory.CreateFillBrush(styledElement, bounds, false, null);
        StrokeBrush = BrushFactory.CreateStrokeBrush(styledElement, bounds, false, null);
        string strokeWidthText = styledElement.GetStyle("").GetValue("stroke-width");
        SvgLength strokeWidthLength;
        // StrokeWidth stays 0 when the style has no stroke-width or its length is not set.
        if (!string.IsNullOrEmpty(strokeWidthText))
        {
            strokeWidthLength = new SvgLength(styledElement, "stroke-width", LengthUsage.Other, strokeWidthText);
            if (strokeWidthLength.IsSet)
            {
                StrokeWidth = strokeWidthLength.Value;
            }
        }
        // Maps the System.Drawing alignment onto WPF: Center to Center, Far to Right, and Near or
        // anything else to Left.
        System.Drawing.StringAlignment alignment = FontFamilyResolver.CreateStringFormat(element).Alignment;
        switch (alignment)
        {
            case System.Drawing.StringAlignment.Center:
                TextAlignment = TextAlignment.Center;
                break;
            case System.Drawing.StringAlignment.Far:
                TextAlignment = TextAlignment.Right;
                break;
            default:
                TextAlignment = TextAlignment.Left;
                break;
        }
        TextAnchor = styledElement.GetStyleValue("text-anchor");
        TextDecorations = FontFamilyResolver.CreateTextDecorations(element);
        FontWeight = FontFamilyResolver.GetFontWeight(element);
        if (element is ScalableTextElement)
        {
            BaselineShift = ((ScalableTextElement)element).GetBaselineShift(FontSize);
        }
        else
        {
            BaselineShift = 0d;
        }
        string fontStyleText = styledElement.GetStyleValue("font-style");
        // Only these two values change FontStyle; any other value leaves the field at its default.
        if (fontStyleText == "italic" || fontStyleText == "oblique")
        {
            FontStyle = FontStyles.Italic;
        }
    }

    /// <summary>
    /// Needs a non-null parentStyle whenever element is styled, since every fallback reads it. A
    /// non-styled element returns the same parentStyle instance, not a copy, so changes to the
    /// result alter the parent.
    /// </summary>
    public static TextStyle Merge(TextStyle parentStyle, object element)
    {
        StyledSvgElement styledElement = element as StyledSvgElement;
        if (styledElement == null)
        {
            return parentStyle;
        }
        TextStyle result = new TextStyle();
        TextStyle elementStyle = new TextStyle(element);
        // Each property takes the element's value only when the element's own style sets it, e.g.
        // with a parent FontSize of 12, an element whose font-size is empty gets 12.
        if (styledElement.GetStyleValue("font-size") != "")
        {
            result.FontSize = elementStyle.FontSize;
        }
        else
        {
            result.FontSize = parentStyle.FontSize;
        }
        if (styledElement.GetStyleValue("font-family") != "")
        {
            result.FontFamily = elementStyle.FontFamily;
        }
        else
        {
            result.FontFamily = parentStyle.FontFamily;
        }
        if (styledElement.GetStyleValue("fill") != "")
        {
            result.FillBrush = elementStyle.FillBrush;
        }
        else
        {
            result.FillBrush = parentStyle.FillBrush;
        }
        if (styledElement.GetStyleValue("stroke") != "")
        {
            result.StrokeBrush = elementStyle.StrokeBrush;
        }
        else
        {
            result.StrokeBrush = parentStyle.StrokeBrush;
        }
        if (styledElement.GetStyleValue("stroke-width") != "")
        {
            result.StrokeWidth = elementStyle.StrokeWidth;
        }
        else
        {
            result.StrokeWidth = parentStyle.StrokeWidth;
        }
        // TextAlignment follows the element only when the element sets text-anchor.
        if (styledElement.GetStyleValue("text-anchor") != "")
        {
            result.TextAlignment = elementStyle.TextAlignment;
        }
        else
        {
            result.TextAlignment = parentStyle.TextAlignment;
        }
        // This test is for null rather than an empty string, so an empty text-anchor from the
        // element still replaces the parent's.
        if (elementStyle.TextAnchor != null)
        {
            result.TextAnchor = elementStyle.TextAnchor;
        }
        else
        {
            result.TextAnchor = parentStyle.TextAnchor;
        }
        if (styledElement.GetStyleValue("font-weight") != "")
        {
            result.FontWeight = elementStyle.FontWeight;
        }
        else
        {
            result.FontWeight = parentStyle.FontWeight;
        }
        if (styledElement.GetStyleValue("font-style") != "")
        {
            result.FontStyle = elementStyle.FontStyle;
        }
        else
        {
            result.FontStyle = parentStyle.FontStyle;
        }
        if (styledElement.GetStyleValue("baseline-shift") != "")
        {
            result.BaselineShift = elementStyle.BaselineShift;
        }
        else
        {
            result.BaselineShift = parentStyle.BaselineShift;
        }
        // Decorations start as a copy of the parent's collection, so ApplyTextDecorations can
        // change it without touching the parent's collection; an empty result becomes null.
        TextDecorationCollection decorations = new TextDecorationCollection();
        if (parentStyle.TextDecorations != null)
        {
            foreach (TextDecoration decoration in parentStyle.TextDecorations)
            {
                decorations.Add(decoration);
            }
        }
        FontFamilyResolver.ApplyTextDecorations(element, decorations);
        if (decorations.Count == 0)
        {
            decorations = null;
        }
        result.TextDecorations = decorations;
        return result;
    }
}
