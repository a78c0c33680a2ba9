/*
 * Contract for branding and configuration: the product id, logo images and add-in icon, SVG
 * palette loading and retrieval, and HTML and CSS for buttons and alerts. Status colors come back
 * as strings. It also covers a license check per install page and migration of a legacy settings
 * file, with flags and file strings for the legacy license and settings.
 */
using DevExpress.Utils.Svg;
using MileNor.Core.Enums;
using MileNor.Core.Models;
using System.Collections.Generic;
using System.Drawing;

namespace MileNor.Core.Interfaces
{
    public interface IConfigurationService
    {
        int ProductId { get; }
        Image AddInLogoAsImage { get; }
        Image UserLogoAsImage { get; }

        /// <summary>
        /// Both palette arguments default to null.
        /// </summary>
        void LoadPalette(string color = null, string black = null);
        string GetButtonCss();
        List<PagePlayData> GetFirstTimePages();
        SvgPalette GetPalette();
        void SetCustomColorMap(Dictionary<string, string> colorMap);
        bool IsLibraryLicensed(string installPage);
        string SuccessColor { get; }
        string WarningColor { get; }
        string ErrorColor { get; }
        string InformationColor { get; }
        Icon AddInIcon { get; }
        string GetAlertHtml();
        /// <summary>
        /// Unlike GetAlertHtml, which takes no argument, the CSS is requested per NotificationTypes
        /// value.
        /// </summary>
        string GetAlertCss(NotificationTypes notificationType);

        // Settings migration methods
        void MigrateLegacySettings(string legacySettingsFile);
        bool HasLegacyLicense { get; }
        bool HasLegacySettings { get; }
        string LegacyLicenseFile { get; }
        string LegacySettingsFile { get; }
    }
}
