/*
 * Supplies product-specific configuration to the shared ConfigurationService base through two
 * subclasses whose overrides are identical except for the product id they report. Each returns the
 * user's logo from settings or the base logo, a fixed two-page first-run walkthrough built from
 * embedded image resources, and a licensing check for library install pages. Both read
 * ServiceRegistry for settings and licensing on every call, so the registry must be populated
 * before these overrides run.
 */
using MileNor.Core;
namespace MileNor.PlayEditor.Services {
    using MileNor.Core.Interfaces;
    using MileNor.Core.Models;
    using MileNor.Core.Services;
    using MileNor.PlayEditor.Properties;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Variant that reports the Visio product id; otherwise it matches
    /// PlayEditorConfigurationService line for line, so a change to one usually needs the same
    /// change in the other.
    /// </summary>
    public class PlayEditorConfigurationServiceForVisio : ConfigurationService {

        protected override int ProductId => (int)Product.PlayEditorVisio;

        protected override byte[] GetUserLogo() {
            // The logo is stored in settings as Base64 text; a string that is not valid Base64
            // makes Convert.FromBase64String throw a FormatException instead of reaching the base
            // fallback.
            var settings = ServiceRegistry.SettingsService.Default;
            // Check if the user has uploaded a logo
            if (!string.IsNullOrEmpty(settings.UserLogo)) {
                // User has a logo, convert from Base64 string to byte array
                return Convert.FromBase64String(settings.UserLogo);
            } else {
                // No user logo, fallback to the base logic
                return base.GetUserLogo();
            }
        }

        /// <summary>
        /// Builds a new list on every call, so callers may modify the result without affecting
        /// later calls.
        /// </summary>
        protected override List<PagePlayData> GetFirstTimePages() {
            return new List<PagePlayData>() {
                    new PagePlayData() { Title = "Included Materials", ImageBytes = Resources.Page1,
                        ListItems = new List<string>() { "Field Backgrounds for NFL, College, CFL & High School",
                            "Templates such as Scout Cards, Practice Scripts & Presentations" } },
                    new PagePlayData() { Title = "Build Drawings Quickly", ImageBytes = Resources.Page2,
                        ListItems = new List<string>() { "Create first drawing and 'Save As' to build out additional drawings",
                            "Search for your drawings quickly using Search Bar" } }
                };
        }

        /// <summary>
        /// Only these three install page names depend on the extension license, and the names must
        /// match exactly and case-sensitively; any other page, including null, is treated as
        /// licensed.
        /// </summary>
        protected override bool IsLibraryLicensed(string installPage) {
            switch (installPage) {
                case "Template":
                case "Excel Template":
                case "Acces Column Set":
                    return ServiceRegistry.LicensingService.HasAccelExtension;
                default:
                    return true;
            }
        }
    }

    /// <summary>
    /// Standard product variant; apart from ProductId it repeats the Visio class above.
    /// </summary>
    public class PlayEditorConfigurationService : ConfigurationService {

        protected override int ProductId => (int)Product.PlayEditor;

        /// <summary>
        /// Same Base64 rule as the Visio class: an empty or null setting falls back to the base
        /// logo, and malformed text throws.
        /// </summary>
        protected override byte[] GetUserLogo() {
            var settings = ServiceRegistry.SettingsService.Default;
            // Check if the user has uploaded a logo
            if (!string.IsNullOrEmpty(settings.UserLogo)) {
                // User has a logo, convert from Base64 string to byte array
                return Convert.FromBase64String(settings.UserLogo);
            } else {
                // No user logo, fallback to the base logic
                return base.GetUserLogo();
            }
        }

        protected override List<PagePlayData> GetFirstTimePages() {
            return new List<PagePlayData>() {
                    new PagePlayData() { Title = "Included Materials", ImageBytes = Resources.Page1,
                        ListItems = new List<string>() { "Field Backgrounds for NFL, College, CFL & High School",
                            "Templates such as Scout Cards, Practice Scripts & Presentations" } },
                    new PagePlayData() { Title = "Build Drawings Quickly", ImageBytes = Resources.Page2,
                        ListItems = new List<string>() { "Create first drawing and 'Save As' to build out additional drawings",
                            "Search for your drawings quickly using Search Bar" } }
                };
        }

        /// <summary>
        /// Pages other than these three case-sensitive names are always reported as licensed.
        /// </summary>
        protected override bool IsLibraryLicensed(string installPage) {
            switch (installPage) {
                case "Template":
                case "Excel Template":
                case "Acces Column Set":
                    return ServiceRegistry.LicensingService.HasAccelExtension;
                default:
                    return true;
            }
        }
    }
}
