// Stands in for DevExpress.Utils.Svg (SvgImage, palettes, gradients) and DevExpress.Skins /
// DevExpress.LookAndFeel. An SvgImage keeps its SVG text and is drawn with the Svg package
// (3.4.7); skins and palettes are kept as values (WinForms draws its own look).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace DevExpress.Utils.Svg
{
    public enum SvgUnitType { None, Pixel, Percentage, User, Point }
    public enum SvgCoordinateUnits { ObjectBoundingBox, UserSpaceOnUse }
    public enum SvgGradientSpreadMethod { Pad, Reflect, Repeat }

    public class SvgUnit
    {
        public SvgUnit(SvgUnitType type, double value) { UnitType = type; Value = value; }
        public SvgUnitType UnitType { get; }
        public double Value { get; }
        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + (UnitType == SvgUnitType.Percentage ? "%" : string.Empty);
    }

    public class SvgGradientStop
    {
        public SvgUnit Offset { get; private set; }
        public string StopColor { get; private set; }
        internal double StopOpacity { get; private set; }
        public static SvgGradientStop Create(SvgUnit offset, string stopColor, double opacity) =>
            new SvgGradientStop { Offset = offset, StopColor = stopColor, StopOpacity = opacity };
    }

    public class SvgLinearGradient
    {
        public SvgCoordinateUnits GradientUnits { get; private set; }
        public SvgGradientSpreadMethod SpreadMethod { get; private set; }
        public SvgUnit X1 { get; private set; }
        public SvgUnit Y1 { get; private set; }
        public SvgUnit X2 { get; private set; }
        public SvgUnit Y2 { get; private set; }
        public List<SvgGradientStop> Stops { get; } = new List<SvgGradientStop>();

        public static SvgLinearGradient Create(SvgCoordinateUnits units, SvgGradientSpreadMethod spread, SvgUnit x1, SvgUnit y1, SvgUnit x2, SvgUnit y2) =>
            new SvgLinearGradient { GradientUnits = units, SpreadMethod = spread, X1 = x1, Y1 = y1, X2 = x2, Y2 = y2 };
    }

    /// <summary>A named colour or gradient of a palette.</summary>
    public class SvgColor
    {
        public SvgColor(string name, Color value) { Name = name; Value = value; }
        public SvgColor(string name, SvgLinearGradient gradient) { Name = name; Gradient = gradient; }
        public string Name { get; }
        public Color Value { get; }
        public SvgLinearGradient Gradient { get; }
    }

    public class SvgColorCollection : List<SvgColor> { }

    public class SvgPalette
    {
        public SvgColorCollection Colors { get; } = new SvgColorCollection();
    }

    public class SvgPaletteKey
    {
        public SvgPaletteKey(int index, string name) { Index = index; Name = name; }
        public int Index { get; }
        public string Name { get; }
    }

    /// <summary>An SVG picture, kept as its text and drawn with the Svg package.</summary>
    public class SvgImage
    {
        private readonly string xml;
        private global::Svg.SvgDocument document;

        public SvgImage(Stream stream)
        {
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 4096, true))
                xml = reader.ReadToEnd();
        }

        public static SvgImage FromStream(Stream stream) => new SvgImage(stream);

        private global::Svg.SvgDocument Document
        {
            get
            {
                if (document == null)
                {
                    try { document = global::Svg.SvgDocument.FromSvg<global::Svg.SvgDocument>(xml); }
                    catch (Exception) { document = null; }
                }
                return document;
            }
        }

        public double Width => Document?.Width.Value ?? 0;
        public double Height => Document?.Height.Value ?? 0;

        private readonly Dictionary<Size, Image> rendered = new Dictionary<Size, Image>();

        /// <summary>Draws the picture into a bitmap of the given size (kept per size); a blank bitmap when it cannot be read.</summary>
        internal Image Render(Size size)
        {
            int w = Math.Max(1, size.Width), h = Math.Max(1, size.Height);
            var key = new Size(w, h);
            if (rendered.TryGetValue(key, out var image)) return image;
            try { image = Document?.Draw(w, h); }
            catch (Exception) { image = null; }
            return rendered[key] = image ?? new Bitmap(w, h);
        }

        public override string ToString() => xml;
    }

    public static class CommonSvgImages { }

    public interface ISvgPaletteProvider { }

    /// <summary>Draws an SvgImage into a bitmap at a scale.</summary>
    public class SvgBitmap
    {
        private readonly SvgImage image;
        public SvgBitmap(SvgImage image) { this.image = image; }

        /// <summary>
        /// The palette, useDefaultPalette and allowGrayed arguments are ignored here, so the
        /// picture keeps its own colours; DevExpress recolours it from the palette and can draw it
        /// grayed.
        /// </summary>
        public Image Render(ISvgPaletteProvider palette, double scale, Utils.DefaultBoolean useDefaultPalette, Utils.DefaultBoolean allowGrayed)
        {
            var w = Math.Max(1, (int)Math.Round(image.Width * scale));
            var h = Math.Max(1, (int)Math.Round(image.Height * scale));
            return image.Render(new Size(w, h));
        }
    }
}

namespace DevExpress.Skins
{
    using DevExpress.Utils.Svg;

    public class Skin
    {
        public Dictionary<SvgPaletteKey, SvgPalette> CustomSvgPalettes { get; } = new Dictionary<SvgPaletteKey, SvgPalette>();
    }

    public static class CommonSkins
    {
        private static readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
        /// <summary>
        /// Gives an empty Skin, one per skin name and shared by every caller, holding only the
        /// custom palettes added to it; a DevExpress skin carries the loaded skin's elements and
        /// colours.
        /// </summary>
        public static Skin GetSkin(LookAndFeel.UserLookAndFeel lookAndFeel)
        {
            string name = lookAndFeel?.SkinName ?? string.Empty;
            if (!skins.TryGetValue(name, out var skin)) skins[name] = skin = new Skin();
            return skin;
        }
    }

    public static class SkinManager
    {
        internal static bool FormSkinsEnabled { get; private set; }
        /// <summary>
        /// Only sets a flag here, while DevExpress draws form title bars and borders with the skin.
        /// </summary>
        public static void EnableFormSkins() => FormSkinsEnabled = true;
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    public static class SkinStyle
    {
        public const string WXI = "WXI";
        public const string Basic = "Basic";
    }

    /// <summary>The look-and-feel settings; kept as values.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        internal string SkinName { get; set; } = SkinStyle.Basic;
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;

        public void SetSkinStyle(string skinName) => SetSkinStyle(skinName, null);
        /// <summary>
        /// Only the skin name is kept; the palette name is ignored and nothing is repainted, unlike
        /// DevExpress, which applies the skin and palette to the controls.
        /// </summary>
        public void SetSkinStyle(string skinName, string paletteName)
        {
            SkinName = skinName;
        }
    }
}
