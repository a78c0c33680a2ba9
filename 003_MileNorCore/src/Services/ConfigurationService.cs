/*
 * Builds and applies a custom DevExpress WXI SVG palette from an accent colour and a dark colour,
 * and exposes colours, CSS, logos and icons for the rest of the program through
 * IConfigurationService. LoadPalette calls InitializePalette, which stores the chosen colours in
 * instance fields that the colour properties and GetAlertCss read afterwards, so those return
 * null-based values until LoadPalette has run. Button CSS comes from a separate static table of
 * named colours, and a caller-supplied map can override entries in it. Subclasses supply the
 * product id, the first-time pages, and optionally logos, licence checks and legacy file details.
 */
using DevExpress.Skins;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Properties;
using MileNor.Core.Structs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace MileNor.Core.Services
{
    public abstract class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// Fallback accent and dark colours, used when LoadPalette receives null for either
        /// argument.
        /// </summary>
        private const string JALRITECColor = "#CCE18C";
        private const string JALRITECBlack = "#242424";
        private const string Red = "#FF0000";
        private const string Green = "#008000";
        private const string Blue = "#0000FF";
        private const string Yellow = "#FFFF00";
        private const string Black = "#000000";
        private const string Gray = "#808080";
        private const string White = "#FFFFFF";

        /// <summary>
        /// These four fields stay null until InitializePalette runs, and GetAlertCss and the
        /// Success/Information colour properties read them directly.
        /// </summary>
        private string _windowText;
        private string _window;
        private string _configuredColor;
        private string _configuredBlack;

        protected abstract List<PagePlayData> GetFirstTimePages();

        protected abstract int ProductId { get; }

        /// <summary>
        /// Collects every palette entry in one list in a fixed order: seven plain colours, then the
        /// accent variations, the dark variations and two gradients. The palette is built from that
        /// list, and it also records the window text and window colours for the alert CSS.
        /// </summary>
        private SvgPalette InitializePalette(string color, string black)
        {
            // Null falls back to the constants, but an empty string passes through unchanged to
            // WxiColorGenerator.
            _configuredColor = color ?? JALRITECColor;
            _configuredBlack = black ?? JALRITECBlack;

            // Start with standard colors
            List<SvgColorData> colors = new List<SvgColorData>
                                            {
                                                new SvgColorData("Red", Red),
                                                new SvgColorData("Green", Green),
                                                new SvgColorData("Blue", Blue),
                                                new SvgColorData("Yellow", Yellow),
                                                new SvgColorData("Black", Black),
                                                new SvgColorData("Gray", Gray),
                                                new SvgColorData("White", White)
                                            };

            // Add brightness-based color variations
            Dictionary<string, string> additionalColors = WxiColorGenerator.GenerateColors(_configuredColor);
            colors.AddRange(additionalColors.Select(x => new SvgColorData(x.Key, x.Value)));

            // Add black color variations
            Dictionary<string, string> additionalBlackColors = WxiColorGenerator.GenerateBlackColors(_configuredBlack);
            colors.AddRange(additionalBlackColors.Select(x => new SvgColorData(x.Key, x.Value)));

            // Only the values are kept, so the code depends on the generator's ordering: entries
            // 0–2 feed the first gradient and 3–5 the second, and at least six are needed.
            string[] gradient = WxiColorGenerator.GenerateGradientColors(_configuredBlack).Select(x => x.Value).ToArray();

            // A horizontal gradient from x 0% to 100% at y 0%. Its stops at offsets 0, 0.1 and 1
            // become 0%, 10% and 100% in CreatePaletteFromColors.
            colors.Add(new SvgColorData("Line Gradient 100", SvgCoordinateUnits.UserSpaceOnUse, SvgGradientSpreadMethod.Pad, new SvgUnit(SvgUnitType.Percentage, 0), new SvgUnit(SvgUnitType.Percentage, 0), new SvgUnit(SvgUnitType.Percentage, 100), new SvgUnit(SvgUnitType.Percentage, 0), new List<GradientStopData> { new GradientStopData(0, gradient[0]), new GradientStopData(0.1f, gradient[1]), new GradientStopData(1, gradient[2]) }));

            colors.Add(new SvgColorData("Line Gradient 50", SvgCoordinateUnits.UserSpaceOnUse, SvgGradientSpreadMethod.Pad, new SvgUnit(SvgUnitType.Percentage, 0), new SvgUnit(SvgUnitType.Percentage, 0), new SvgUnit(SvgUnitType.Percentage, 100), new SvgUnit(SvgUnitType.Percentage, 0), new List<GradientStopData> { new GradientStopData(0, gradient[3]), new GradientStopData(0.1f, gradient[4]), new GradientStopData(1, gradient[5]) }));

            // FirstOrDefault takes the first entry with this name, so the first match in the list
            // wins. If the generators produce no such name, the fallbacks on the following lines
            // apply.
            SvgColorData windowTextData = colors.FirstOrDefault(x => x.Name == "Foreground 100");

            _windowText = windowTextData == null ? JALRITECBlack : windowTextData.HexColor;

            SvgColorData windowData = colors.FirstOrDefault(x => x.Name == "Background 100");
            _window = windowData == null ? White : windowData.HexColor;

            return CreatePaletteFromColors(colors);
        }

        /// <summary>
        /// Public static entry point for building a palette from arbitrary entries, without
        /// touching instance state or the current skin.
        /// </summary>
        public static SvgPalette CreateCustomPalette(IEnumerable<SvgColorData> colors)
        {
            return CreatePaletteFromColors(colors);
        }

        /// <summary>
        /// Entries with a blank name are dropped. A single colour is added only when it has a hex
        /// string, and a gradient only when its stop list is not null; any other combination is
        /// skipped silently instead of throwing.
        /// </summary>
        private static SvgPalette CreatePaletteFromColors(IEnumerable<SvgColorData> colors)
        {
            SvgPalette palette = new SvgPalette();

            foreach (SvgColorData colorData in colors)
            {
                if (string.IsNullOrWhiteSpace(colorData.Name)) continue;

                switch (colorData.Type)
                {
                    case ColorType.SingleColor when !string.IsNullOrEmpty(colorData.HexColor):
                        // ColorTranslator.FromHtml parses strings such as "#CCE18C" and throws on
                        // text it cannot parse.
                        palette.Colors.Add(new SvgColor(colorData.Name, ColorTranslator.FromHtml(colorData.HexColor)));
                        break;

                    case ColorType.Gradient when colorData.Stops != null:
                        SvgLinearGradient gradient = SvgLinearGradient.Create(
                            colorData.GradientUnits,
                            colorData.SpreadMethod,
                            colorData.StartX,
                            colorData.StartY,
                            colorData.EndX,
                            colorData.EndY
                        );

                        foreach (GradientStopData stop in colorData.Stops)
                        {
                            // Stop offsets are fractions, so they are scaled to percentages here;
                            // for example, 0.1 becomes 10%.
                            gradient.Stops.Add(SvgGradientStop.Create(
                                new SvgUnit(SvgUnitType.Percentage, stop.Offset * 100),
                                stop.StopColor,
                                stop.Opacity
                            ));
                        }

                        palette.Colors.Add(new SvgColor(colorData.Name, gradient));
                        break;
                }
            }

            return palette;
        }

        /// <summary>
        /// Returns null by default, so UserLogoAsImage yields null unless a subclass supplies
        /// bytes.
        /// </summary>
        protected virtual byte[] GetUserLogo()
        {
            return null;
        }

        int IConfigurationService.ProductId => ProductId;

        protected virtual byte[] GetAddInLogo()
        {
            return Resources.MileNorLogo;
        }

        /// <summary>
        /// The legacy members default to "nothing to migrate" and are exposed unchanged through the
        /// explicit interface properties below.
        /// </summary>
        protected virtual bool HasLegacyLicense => false;

        protected virtual bool HasLegacySettings => false;

        protected virtual string LegacyLicenseFile => null;

        protected virtual string LegacySettingsFile => null;

        bool IConfigurationService.HasLegacyLicense => HasLegacyLicense;

        bool IConfigurationService.HasLegacySettings => HasLegacySettings;

        string IConfigurationService.LegacyLicenseFile => LegacyLicenseFile;

        string IConfigurationService.LegacySettingsFile => LegacySettingsFile;

        protected virtual byte[] GetAddInIcon()
        {
            return Resources.MileNorIcon;
        }

        List<PagePlayData> IConfigurationService.GetFirstTimePages()
        {
            return GetFirstTimePages();
        }

        /// <summary>
        /// The order matters. The WXI style is set first, so that GetSkin returns the WXI skin. Any
        /// palette with the same name is removed before adding, because repeated calls would
        /// otherwise collide on the name. Finally, the style is set again with the palette name so
        /// that the palette is applied.
        /// </summary>
        void IConfigurationService.LoadPalette(string color, string black)
        {
            string paletteName = "CustomWxiPalette";

            WindowsFormsSettings.SetPerMonitorDpiAware();
            SkinManager.EnableFormSkins();
            WindowsFormsSettings.AllowRoundedWindowCorners = DevExpress.Utils.DefaultBoolean.True;
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.WXI);
            Skin skin = CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
            // The key's index is the palette count at this moment, read before any same-named
            // entry is removed.
            SvgPaletteKey paletteKey = new SvgPaletteKey(skin.CustomSvgPalettes.Count, paletteName);
            // This call also sets the four colour fields as a side effect.
            SvgPalette palette = InitializePalette(color, black);

            SvgPaletteKey existingKey = skin.CustomSvgPalettes.Keys.FirstOrDefault(x => x.Name == paletteName);

            if (existingKey != null)
            {
                skin.CustomSvgPalettes.Remove(existingKey);
            }

            skin.CustomSvgPalettes.Add(paletteKey, palette);

            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.WXI, paletteName);
        }

        /// <summary>
        /// Lazily cached. If GetAddInLogo returns null or an empty array, the cache stays null and
        /// the conversion runs again on each access.
        /// </summary>
        Image _addInLogo = null;
        Image IConfigurationService.AddInLogoAsImage
        {
            get
            {
                if (_addInLogo == null)
                {
                    _addInLogo = ByteArrayToImage(GetAddInLogo());
                }

                return _addInLogo;
            }
        }

        /// <summary>
        /// Not cached, so each access decodes the bytes again and returns a new Bitmap.
        /// </summary>
        Image IConfigurationService.UserLogoAsImage => ByteArrayToImage(GetUserLogo());

        Icon _addInIcon = null;
        Icon IConfigurationService.AddInIcon
        {
            get
            {
                if (_addInIcon == null)
                {
                    _addInIcon = ByteArrayToIcon(GetAddInIcon());
                }

                return _addInIcon;
            }
        }

        /// <summary>
        /// Null or empty input gives null. GDI+ needs the source stream to stay open for an image
        /// loaded from it, so the image is copied into a new Bitmap, and the stream and the
        /// original can then be disposed.
        /// </summary>
        private Image ByteArrayToImage(byte[] byteArray)
        {
            if (byteArray == null || byteArray.Length == 0) return null;

            using (MemoryStream ms = new MemoryStream(byteArray))
            using (Image image = Image.FromStream(ms))
            {
                return new Bitmap(image);
            }
        }

        private Icon ByteArrayToIcon(byte[] bytes)
        {
            using (var ms = new MemoryStream(bytes))
            {
                return new Icon(ms);
            }
        }

        /// <summary>
        /// These return null until LoadPalette has run. Warning and Error always use the fixed
        /// yellow and red constants.
        /// </summary>
        string IConfigurationService.SuccessColor => _configuredColor;

        string IConfigurationService.WarningColor => Yellow;

        string IConfigurationService.ErrorColor => Red;

        string IConfigurationService.InformationColor => _configuredBlack;

        /// <summary>
        /// Static, so every instance shares the first CSS built. Once it is set, later
        /// SetCustomColorMap calls do not change the returned text.
        /// </summary>
        static string _buttonCss = null;

        string IConfigurationService.GetButtonCss()
        {
            if (string.IsNullOrEmpty(_buttonCss))
            {
                // Each token in the template is replaced with its colour from
                // cssTokenColorMapping. Every occurrence of a token is replaced.
                StringBuilder cssBuilder = new StringBuilder(Resources.ButtonCssTemplate);

                foreach (var kvp in cssTokenColorMapping)
                {
                    cssBuilder.Replace(kvp.Key, kvp.Value);
                }

                _buttonCss = cssBuilder.ToString();
            }

            return _buttonCss;
        }

        /// <summary>
        /// Builds its palette only from the fixed default map. Neither the custom map nor the
        /// LoadPalette colours affect it.
        /// </summary>
        SvgPalette IConfigurationService.GetPalette()
        {
            SvgPalette palette = new SvgPalette();

            foreach (KeyValuePair<string, string> kvp in _defaultColorMap)
            {
                palette.Colors.Add(new SvgColor(kvp.Key, ColorTranslator.FromHtml(kvp.Value)));
            }

            return palette;
        }
        /// <summary>
        /// Declared before cssTokenColorMapping so that it is initialised first. The static
        /// initialisers run in textual order, and CssColors.GetColor indexes this dictionary while
        /// the mapping below is being built.
        /// </summary>
        private static readonly Dictionary<string, string> _defaultColorMap = new Dictionary<string, string>
        {
            { "Paint", "#FFFFFF" },
            { "Paint High", "#FFFFFF" },
            { "Paint Shadow", "#D5E6A0" },
            { "Paint Deep Shadow", "#DEDEDE" },
            { "Brush", "#404040" },
            { "Brush High", "#404040" },
            { "Brush Light", "#333333" },
            { "Brush Major", "#B4B4B4" },
            { "Brush Minor", "#D2D2D2" },
            { "Accent Paint", "#CCE18C" },
            { "Accent Paint Dark", "#D5E6A0" },
            { "Accent Paint Light", "#DDEBB3" },
            { "Accent Paint Lighter", "#E5F0C6" },
            { "Accent Brush", "#FFFFFF" },
            { "Accent Brush Light", "#5194E0" },
            { "Red", "#E23642" },
            { "Green", "#3C925C" },
            { "Blue", "#3A74C2" },
            { "Yellow", "#FCA90A" },
            { "Black", "#7A7A7A" },
            { "Gray", "#BEC0BF" },
            { "White", "#FFFFFF" }
        };

        /// <summary>
        /// Static and shared by all instances. It holds the caller's dictionary reference, not a
        /// copy.
        /// </summary>
        private static Dictionary<string, string> _customColorMap = null;
        /// <summary>
        /// Each CssColors property is evaluated once, when this static dictionary is created, so
        /// the stored colour strings are fixed at that point.
        /// </summary>
        private static readonly Dictionary<string, string> cssTokenColorMapping = new Dictionary<string, string>
        {
            { CssTokens.Color, CssColors.Color },
            { CssTokens.ColorBorder, CssColors.ColorBorder },
            { CssTokens.ColorText, CssColors.ColorText },
            { CssTokens.ColorSelected, CssColors.ColorSelected },
            { CssTokens.ColorHover, CssColors.ColorHover },
            { CssTokens.ColorFocused, CssColors.ColorFocused },
            { CssTokens.ColorActive, CssColors.ColorActive }
        };

        private struct CssColors
        {
            public static string Color => GetColor("Gray");

            public static string ColorBorder => GetColor("Brush Light");

            public static string ColorText => GetColor("Brush");

            public static string ColorSelected => GetColor("Accent Paint Dark");

            public static string ColorHover => GetColor("Accent Paint Lighter");

            public static string ColorFocused => GetColor("Accent Paint Light");

            public static string ColorActive => GetColor("Accent Paint");

            public static string ColorSuccess => GetColor("Accent Paint Dark");

            public static string ColorWarning => GetColor("Yellow");

            public static string ColorError => GetColor("Red");

            public static string ColorInformation => GetColor("Black");

            /// <summary>
            /// A name in the custom map overrides the default. A name in neither dictionary makes
            /// the default indexer throw KeyNotFoundException.
            /// </summary>
            private static string GetColor(string name)
            {
                return _customColorMap?.ContainsKey(name) == true ? _customColorMap[name] : _defaultColorMap[name];
            }
        }

        /// <summary>
        /// Null or empty maps are rejected. A partial map is accepted, because missing names fall
        /// back to the defaults in GetColor.
        /// </summary>
        void IConfigurationService.SetCustomColorMap(Dictionary<string, string> colorMap)
        {
            if (colorMap == null || colorMap.Count == 0)
            {
                throw new ArgumentException("Custom color map cannot be null or empty.", nameof(colorMap));
            }

            _customColorMap = colorMap;
        }

        string IConfigurationService.GetAlertHtml()
        {
            return Resources.AlertHtmlTemplate;
        }

        /// <summary>
        /// Picks the notification colour by type, with the dark colour as the default for
        /// Information and any other value. For example, Error gives "#FF0000" and Success gives
        /// the accent colour passed to LoadPalette. The colour is then substituted into the
        /// template along with the window text and window colours.
        /// </summary>
        string IConfigurationService.GetAlertCss(NotificationTypes notificationType)
        {
            string notification = _configuredBlack;

            switch (notificationType)
            {
                case NotificationTypes.Success:
                    notification = _configuredColor;
                    break;
                case NotificationTypes.Warning:
                    notification = Yellow;
                    break;
                case NotificationTypes.Error:
                    notification = Red;
                    break;
            }

            string result = Resources.AlertCssTemplate;
            result = HtmlHelper.ReplaceCssVariable(result, "Notification", notification);
            result = HtmlHelper.ReplaceCssVariable(result, "WindowText", _windowText);
            result = HtmlHelper.ReplaceCssVariable(result, "Window", _window);

            return result;
        }

        bool IConfigurationService.IsLibraryLicensed(string installPage)
        {
            return IsLibraryLicensed(installPage);
        }

        /// <summary>
        /// Licensed by default. Subclasses override this to apply their own check for the given
        /// install page.
        /// </summary>
        protected virtual bool IsLibraryLicensed(string installPage)
        {
            return true;
        }

        protected virtual void MigrateLegacyLicense(string legacyLicenseFile)
        {

        }

        void IConfigurationService.MigrateLegacySettings(string legacySettingsFile)
        {
            MigrateLegacyLicense(legacySettingsFile);
        }
    }
}
