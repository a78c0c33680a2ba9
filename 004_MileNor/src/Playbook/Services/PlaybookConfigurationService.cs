/*
 * Supplies the Playbook-specific values that the shared configuration service asks for: a product
 * id, a logo, two first-run pages, and the locations of an older install's settings and license
 * files. Legacy settings count as present only when a flag in the registered playbook settings is
 * on and the file exists; a legacy license also has to pass the licensing service's check.
 * Migration reads the license file as JSON into the legacy settings type, tolerates bad value
 * conversions, and copies the result into the current settings. Any failure is reported through
 * the message service instead of being thrown.
 */
using Newtonsoft.Json;

using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Services;
using MileNor.Legacy;
using MileNor.Playbook.Interfaces;
using MileNor.Playbook.Properties;

using System;
using System.Collections.Generic;
using System.IO;

namespace MileNor.Playbook.Services
{
    /// <summary>
    /// Playbook's overrides of the shared configuration service: product id, logo, first-run pages,
    /// and where the older JALRITEC4 install kept its settings and licence.
    /// </summary>
    public class PlaybookConfigurationService : ConfigurationService
    {
        protected override int ProductId => 1; // Playbook

        protected override byte[] GetUserLogo()
        {
            var settings = ServiceRegistry.SettingsService.Default;
            // A non-empty UserLogo is decoded as base64 image bytes; a null or empty one falls
            // back to the shared default logo.
            if (!string.IsNullOrEmpty(settings.UserLogo))
            {
                return Convert.FromBase64String(settings.UserLogo);
            }

            return base.GetUserLogo();
        }

        protected override List<PagePlayData> GetFirstTimePages()
        {
            return new List<PagePlayData>
            {
                new PagePlayData
                {
                    Title = "Included Materials",
                    ImageBytes = Resources.Page1,
                    ListItems = new List<string>
                    {
                       "Field Backgrounds for NFL, College, CFL & High School",
                       "Templates such as Scout Cards, Practice Scripts & Presentations"
                    }
                },
                new PagePlayData
                {
                    Title = "Build Drawings Quickly",
                    ImageBytes = Resources.Page2,
                    ListItems = new List<string>
                    {
                       "Create first drawing and 'Save As' to build out additional drawings",
                       "Search for your drawings quickly using Search Bar"
                    }
                }
            };
        }

        // ─── JALRITEC4 Legacy Support ───────────────────────────────

        static readonly string legacySettingsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "JALRITEC", "MileNor4");

        /// <summary>
        /// Settings sit under local application data, while the license below sits under roaming
        /// application data, so the two legacy files live under different roots.
        /// </summary>
        static readonly string legacySettingsFile = Path.Combine(legacySettingsPath, "settings.json");

        //full path for license file location
        // leaving like it was, because that is the way JALRITEC4 was built
        static readonly string legacyLicensePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "MileNor");

        static readonly string legacyLicenseFile = Path.Combine(legacyLicensePath, "licesnse.lic");

        protected override bool HasLegacySettings
        {
            get
            {
                var playbookSettings = ServiceRegistry.Get<IPlaybookSettings>();
                // The && short-circuits, so File.Exists only runs when legacy detection is
                // switched on.
                return playbookSettings.CheckForLegacySettings && File.Exists(legacySettingsFile);
            }
        }

        protected override string LegacySettingsFile => legacySettingsFile;

        protected override bool HasLegacyLicense
        {
            get
            {
                // Each step here is optional: a missing settings or licensing service, a cleared
                // flag, or a missing file all give false rather than an error.
                if (ServiceRegistry.TryGet<IPlaybookSettings>(out var playbookSettings))
                {
                    if (playbookSettings.CheckForLegacyLicense && File.Exists(legacyLicenseFile))
                    {
                        if (ServiceRegistry.TryGet<ILicensingService>(out var licensingService))
                        {
                            return licensingService.LegacyLicenseIsValid(legacyLicenseFile);
                        }
                    }
                }

                return false;
            }
        }

        protected override string LegacyLicenseFile => legacyLicenseFile;
        /// <summary>
        /// The parameter shadows the static field of the same name, so the path that is read is
        /// always the one passed in.
        /// </summary>
        protected override void MigrateLegacyLicense(string legacyLicenseFile)
        {
            // Read the legacy license file
            try
            {
                var licenseContent = File.ReadAllText(legacyLicenseFile);
                
                // The handler only absorbs JsonSerializationExceptions caused by cast, format or
                // overflow failures; any other error still escapes to the catch below.
                var jsonSerializerSettings = new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        if (args.ErrorContext.Error is JsonSerializationException jsonErr &&
                    (jsonErr.InnerException is InvalidCastException ||
                    jsonErr.InnerException is FormatException ||
                    jsonErr.InnerException is OverflowException))
                        {
                            var obj = args.ErrorContext.OriginalObject;
                            var prop = args.ErrorContext.Member?.ToString();

                            if (obj != null && !string.IsNullOrEmpty(prop))
                            {
                                var pi = obj.GetType().GetProperty(prop);
                                // Only writable value-type properties are reset, because for those
                                // the bad value can be replaced with the type's default.
                                if (pi != null && pi.CanWrite && pi.PropertyType.IsValueType)
                                {
                                    try
                                    {
                                        // For a value type this yields its default, so a legacy
                                        // int holding "abc" becomes 0 and a bool becomes false.
                                        var fallback = Activator.CreateInstance(pi.PropertyType);
                                        pi.SetValue(obj, fallback);
                                    }
                                    catch { }
                                }
                            }

                            // Marked handled even when the reset failed, so one bad member is
                            // skipped and deserialization carries on with the rest.
                            args.ErrorContext.Handled = true;
                        }
                    }
                };

                // Deserialize the legacy license settings
                try
                {
                    var legacySettings = JsonConvert.DeserializeObject<SettingsLegacy>(licenseContent, jsonSerializerSettings);

                    // Apply the license settings to the current settings
                    if (ServiceRegistry.TryGet<IPlaybookSettings>(out var playbookSettings))
                    {
                        Settings currentSettings = playbookSettings as Settings;

                        legacySettings.Migrate(currentSettings);
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred while migrating your settings from a previous version of MileNor.", ex);
                    // Returning here keeps a deserialization failure from being reported a second
                    // time by the outer catch.
                    return;
                }
            }
            catch (Exception ex)
            {
                // Reached when reading the file itself fails, for example if it is missing or
                // locked; the user sees the same message as for a failed deserialization.
                ServiceRegistry.MessageService.HandleException("An error occurred while migrating your settings from a previous version of MileNor.", ex);
            }
        }
    }
}
