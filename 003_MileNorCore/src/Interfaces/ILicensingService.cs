/*
 * Contract for the app's license state: validation flags, UI display flags, the key, extensions,
 * errors and messages, plus activation, deactivation and validation. Extension access comes both
 * per ExtensionTypes value and as shortcut flags, and Integrations holds a bool per extension
 * type. Two events announce activation and deactivation, and further members migrate or check a
 * legacy license file and fetch the user account.
 */
using MileNor.Core.Enums;
using MileNor.Core.Models.Licensing;
using System;
using System.Collections.Generic;

namespace MileNor.Core.Interfaces
{
    public interface ILicensingService
    {
        // Properties for validation
        bool IsLicensed { get; }
        bool IsTrial { get; }
        bool IsMonthly { get; }
        bool IsBetaTester { get; }

        // Properties for UI display state
        bool ShowDownloads { get; }
        bool ShowUpdateAvailable { get; }
        bool CheckForNewVersion { get; }

        // Properties for license access
        string Key { get; }
        string[] Extensions { get; }
        bool HasError { get; }
        string ValidationMessage { get; }

        // Methods for license management
        bool Activate(string email, string key);
        /// <summary>
        /// Unlike Activate, this returns a Task, so callers must await it to know deactivation has
        /// finished.
        /// </summary>
        System.Threading.Tasks.Task Deactivate();
        void ValidateLicense();
        string GetLicenseEmail();

        // Extension access methods
        bool HasExtension(ExtensionTypes extension);
        bool HasAccelExtension { get; }
        bool HasIntegrationExtension { get; }
        bool HasVideoExtension { get; }
        Dictionary<ExtensionTypes, bool> Integrations { get; }
        bool HasPlayEditorExtension { get; }

        bool ShowExpiringLicense { get; }
        string LicenseExpiredCaption { get; }
        string LicenseMessage { get; }

        /// <summary>
        /// Plain EventHandler events, so subscribers get no license data in the arguments and read
        /// it from this service's properties.
        /// </summary>
        event EventHandler LicenseActivated;
        event EventHandler LicenseDeactivated;

        // New methods for legacy migration
        void MigrateLicense(string legacyLicenseFile);
        void DisplayUserAccount();

        // Additional methods for Settings page
        ProductAccountUser GetUserAccount();
        /// <summary>
        /// Takes the same legacy file argument as MigrateLicense and returns a bool.
        /// </summary>
        bool LegacyLicenseIsValid(string legacyLicenseFile);
    }
}
