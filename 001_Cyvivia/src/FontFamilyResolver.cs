/*
 * Turns an SVG element's CSS text styling into System.Drawing and WPF text settings: font size,
 * string format, font family, weight and decorations. Each method reads values through
 * GetStyleValue, and an argument that is not a StyledSvgElement gets a plain default instead: size
 * 12, an empty format, Arial, Normal weight or no decorations. Font family lookup shares two
 * lazily filled static caches, an Arial FontFamily and the list of installed GDI+ font names.
 * UseFallbackFont decides what an unmatched family list resolves to. CreateTextDecorations wraps
 * ApplyTextDecorations and turns an empty result into null.
 */
using System;
using System.Linq;
using System.Drawing.Text;
using System.Windows.Media;
using System.Windows;
using Cyvivia;
class FontFamilyResolver {
    /// <summary>
    /// When true, a family list with no recognised entry resolves to Arial; when false, it resolves
    /// to the first listed name.
    /// </summary>
    public static bool UseFallbackFont;
    /// <summary>
    /// A single Arial instance shared by every caller, created the first time GetFontFamily needs
    /// it.
    /// </summary>
    private static System.Windows.Media.FontFamily arialFontFamily;
    /// <summary>
    /// Stays null until EnsureInstalledFontNames fills it. After that it is never refreshed, so
    /// fonts installed later are not seen.
    /// </summary>
    private static string[] installedFontNames;
    // converts font size according to CSS standard
    public static float GetFontSize(object element) {
        if (!(element is StyledSvgElement)) {
            // default font size
            return 12.0f;
        }
        StyledSvgElement styled = element as StyledSvgElement;
        string sizeText = styled.GetStyleValue("font-size");
        float size = ParseFontSize(styled, sizeText);
        // Raises tiny or non-positive results to 0.004. For example, a parsed size of 0 comes back
        // as 0.004.
        if (size < 0.004f) {
            size = 0.004f;
        }
        return size;
    }
    public static float ParseFontSize(SvgElementBase element, string sizeText) {
        try {
            if (string.IsNullOrEmpty(sizeText)) {
                // default font size
                return 12.0f;
            }
            // If building the SvgLength throws, the catch below swallows the exception and returns
            // 12.
            return (float)new SvgLength(element, "font-size", LengthUsage.Other, sizeText, "12px").Value;
        } catch {
            // default font size
            return 12.0f;
        }
    }
    // creates the string format from text anchor, direction and writing mode
    public static System.Drawing.StringFormat CreateStringFormat(object element) {
        System.Drawing.StringFormat format = new System.Drawing.StringFormat();
        if (!(element is StyledSvgElement)) {
            return format;
        }
        StyledSvgElement styled = element as StyledSvgElement;
        bool useAnchor = true;
        // A tspan or text run honours text-anchor only when its own x is set.
        // Otherwise it keeps Near alignment.
        if (styled is SvgTSpanElement || styled is SvgTextContainer) {
            if (!((SvgTextContainer)(object)styled).X.IsSet) {
                useAnchor = false;
            }
        }
        if (useAnchor) {
            string anchor = styled.GetStyleValue("text-anchor");
            if (anchor == "middle") {
                format.Alignment = global::System.Drawing.StringAlignment.Center;
            }
            if (anchor == "end") {
                format.Alignment = global::System.Drawing.StringAlignment.Far;
            }
        }
        // Right-to-left mirrors start and end: Near becomes Far and Far becomes Near. Center, from
        // text-anchor "middle", stays unchanged.
        if (styled.GetStyleValue("direction") == "rtl") {
            if (format.Alignment == global::System.Drawing.StringAlignment.Far) {
                format.Alignment = global::System.Drawing.StringAlignment.Near;
            } else if (format.Alignment == global::System.Drawing.StringAlignment.Near) {
                format.Alignment = global::System.Drawing.StringAlignment.Far;
            }
            // Plain assignment is enough here because no flags have been set yet; the later flags
            // are OR-ed on top.
            format.FormatFlags = global::System.Drawing.StringFormatFlags.DirectionRightToLeft;
        }
        if (styled.GetStyleValue("writing-mode") == "tb") {
            format.FormatFlags |= global::System.Drawing.StringFormatFlags.DirectionVertical;
        }
        // This makes trailing spaces count toward measured string widths.
        format.FormatFlags |= global::System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
        return format;
    }
    public static void EnsureInstalledFontNames() {
        if (installedFontNames == null) {
            installedFontNames = System.Drawing.FontFamily.Families.Select(family => family.Name).ToArray();
        }
    }
    // converts font family from CSS standard
    public static System.Windows.Media.FontFamily GetFontFamily(object element) {
        global::System.Windows.Media.FontFamily result = null;
        StyledSvgElement styled = element as StyledSvgElement;
        if (styled == null) {
            if (arialFontFamily == null) {
                arialFontFamily = new global::System.Windows.Media.FontFamily("Arial");
            }
            return arialFontFamily;
        }
        // Example: "'My Font', serif" splits into "'My Font'" and " serif". The first part is
        // trimmed and unquoted to My Font and kept as firstName. If no installed font has that
        // name, the next part, serif, maps to the GDI+ generic serif family.
        string[] familyNames = styled.GetStyleValue("font-family").Split(',');
        string firstName = null;
        foreach (string part in familyNames) {
            // The loop stops at the first entry that resolved to a family.
            if (result != null) {
                break;
            }
            if (!string.IsNullOrWhiteSpace(part)) {
                string name = part.Trim();
                // Removes at most one leading and one trailing quote of either kind, without
                // checking that they match.
                if (name.StartsWith("\"") || name.StartsWith("'")) {
                    name = name.Substring(1);
                }
                if (name.EndsWith("\"") || name.EndsWith("'")) {
                    name = name.Substring(0, name.Length - 1);
                }
                if (firstName == null) {
                    firstName = name;
                }
                // Any exception here is swallowed, so a bad entry simply leaves result null and
                // the loop moves on to the next one.
                try {
                    if (name.Equals("serif", StringComparison.OrdinalIgnoreCase)) {
                        result = new global::System.Windows.Media.FontFamily(System.Drawing.FontFamily.GenericSerif.Name);
                    } else if (name.Equals("sans-serif", StringComparison.OrdinalIgnoreCase)) {
                        result = new global::System.Windows.Media.FontFamily(System.Drawing.FontFamily.GenericSansSerif.Name);
                    } else if (name.Equals("monospace", StringComparison.OrdinalIgnoreCase)) {
                        result = new global::System.Windows.Media.FontFamily(System.Drawing.FontFamily.GenericMonospace.Name);
                    } else if (name.Equals("times", StringComparison.OrdinalIgnoreCase)) {
                        result = new global::System.Windows.Media.FontFamily("Times New Roman");
                    } else if (name.Equals("arial", StringComparison.OrdinalIgnoreCase)) {
                        if (arialFontFamily == null) {
                            arialFontFamily = new global::System.Windows.Media.FontFamily("Arial");
                        }
                        result = arialFontFamily;
                    } else {
                        EnsureInstalledFontNames();
                        for (int i = 0; i < installedFontNames.Length; i++) {
                            // The comparison ignores case under the current culture, but the
                            // FontFamily is built from the name as written in the style.
                            if (installedFontNames[i].Equals(name, global::System.StringComparison.CurrentCultureIgnoreCase)) {
                                result = new global::System.Windows.Media.FontFamily(name);
                                break;
                            }
                        }
                    }
                } catch {
                }
            }
        }
        // firstName is null only when every part was blank; in that case the method returns null.
        if (result == null && firstName != null) {
            if (UseFallbackFont) {
                if (arialFontFamily == null) {
                    arialFontFamily = new global::System.Windows.Media.FontFamily("Arial");
                }
                result = arialFontFamily;
            } else {
                // The first listed name is used here even though it matched no installed font.
                result = new global::System.Windows.Media.FontFamily(firstName);
            }
        }
        return result;
    }
    // converts font weight from CSS standard
    public static System.Windows.FontWeight GetFontWeight(object element) {
        if (!(element is StyledSvgElement)) {
            return FontWeights.Normal;
        }
        string weightText = (element as StyledSvgElement).GetStyleValue("font-weight");
        FontWeight weight = FontWeights.Normal;
        // Values are compared exactly, so text such as "Bold" or "650" falls through to Normal.
        // "bolder" and "lighter" map to fixed weights, not weights relative to the parent.
        switch (weightText) {
        case "bold":
        case "600":
        case "700":
            weight = FontWeights.Bold;
            break;
        case "bolder":
        case "800":
        case "900":
            weight = FontWeights.ExtraBold;
            break;
        case "lighter":
        case "100":
        case "200":
        case "300":
            weight = FontWeights.Light;
            break;
        case "normal":
        case "400":
        case "500":
        default:
            weight = FontWeights.Normal;
            break;
        }
        return weight;
    }
    // adds the element's text decorations to the collection
    public static void ApplyTextDecorations(object element, TextDecorationCollection decorations) {
        TextDecorationCollection toAdd = null;
        StyledSvgElement styled = element as StyledSvgElement;
        if (styled == null) {
            return;
        }
        string decorationText = styled.GetStyleValue("text-decoration");
        if (decorationText == "line-through") {
            toAdd = TextDecorations.Strikethrough;
        } else if (decorationText == "underline") {
            toAdd = TextDecorations.Underline;
        } else if (decorationText == "none") {
            // "none" clears whatever the caller's collection already holds rather than adding
            // anything.
            decorations.Clear();
        }
        if (toAdd != null) {
            foreach (TextDecoration decoration in toAdd) {
                // The Contains check stops the same decoration from being added twice when this
                // runs again on the same collection.
                if (!decorations.Contains(decoration)) {
                    decorations.Add(decoration);
                }
            }
        }
    }
    // retrieves text decoration
    public static TextDecorationCollection CreateTextDecorations(object element) {
        TextDecorationCollection decorations = null;
        decorations = new TextDecorationCollection();
        ApplyTextDecorations(element, decorations);
        // An empty collection is returned as null. For example, text-decoration "none", or a value
        // that is not recognised, yields null.
        if (decorations.Count == 0) {
            decorations = null;
        }
        return decorations;
    }
}
