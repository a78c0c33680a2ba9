using MileNor.Core.ClientAPIs;
using MileNor.Core.Enums;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using Microsoft.Win32;
using System;
using System.Threading.Tasks;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// The older add-in's licence manager. It holds no licence of its own: every answer is read
    /// through the add-in's LicensingService (ServiceRegistry), so the older add-in runs behind
    /// the same licence checks as the Playbook add-in.
    /// </summary>
    public class LicenseManager : ILicenseManager
    {
        public event EventHandler OnlineLicenseCheckCompleted;

        private static ILicensingService Licensing => ServiceRegistry.LicensingService;

        /// <summary>
        /// Reads the stored licence; its online validation runs in the background.
        /// </summary>
        public void LoadLicense() => Licensing.ValidateLicense();

        /// <summary>
        /// Validates the licence off the calling thread and raises OnlineLicenseCheckCompleted on
        /// that thread when done, so handlers must marshal back to the UI themselves.
        /// </summary>
        public void CheckLicense()
        {
            Task.Run(() => Licensing.ValidateLicense())
                .ContinueWith(task => OnlineLicenseCheckCompleted?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>
        /// Points the licence calls at the given server environment, then shows the user's account.
        /// </summary>
        public string ManageLicense(string environment)
        {
            ServiceRegistry.SettingsService.Default.SetHostEnvironment("Application", environment);
            Licensing.DisplayUserAccount();
            return LicenseStatus;
        }

        public void ActivateMachineLicense(string email, string password) => Licensing.Activate(email, password);

        public void DeactivateMachineLicense() => Licensing.Deactivate().Wait();

        public bool TryGetAccountType(string email, out bool isLegacy) => ((ILicensingAPI)new LicensingAPI()).TryGetAccountType(email, out isLegacy);

        public void AddActivity(int activityType, string details = null) => ServiceRegistry.ActivityService.AddActivity(activityType, details);

        public string LicenseStatus => Licensing.IsLicensed ? (Licensing.IsTrial ? "Trial" : "Licensed") : Licensing.HasError ? Licensing.ValidationMessage : "Unlicensed";

        public bool IsLicensed => Licensing.IsLicensed;
        public bool IsTrial => Licensing.IsTrial;
        public bool IsMonthly => Licensing.IsMonthly;
        public bool IsLegacy => IsLicensed && TryGetAccountType(GetLicenseEmail(), out bool isLegacy) && isLegacy;
        public bool IsBetaTester => Licensing.IsBetaTester;
        public bool ShowDownloads => Licensing.ShowDownloads;
        public bool ShowUpdateAvailable => Licensing.ShowUpdateAvailable;
        public string GetLicenseEmail() => Licensing.GetLicenseEmail();
        public int AppId => ServiceRegistry.ConfigurationService.ProductId;
        public string Key => Licensing.Key ?? string.Empty; // no licence: a blank key, which RestSharp 108 sends (it refuses a null header value)
        public string Version => ServiceRegistry.AddInEnvironment.AppVersion;
        public bool CheckForNewVersion => Licensing.CheckForNewVersion;
        public string InstallFolder => ServiceRegistry.AddInEnvironment.AppExecutingPath;
        public string[] Extensions => Licensing.Extensions;
        public bool ShowExpiringLicense => Licensing.ShowExpiringLicense;
        public string LicenseExpiredCaption => Licensing.LicenseExpiredCaption;
        public string LicenseMessage => Licensing.LicenseMessage;

        public bool AllowLANTATRAExtension => Licensing.HasExtension(ExtensionTypes.LANTATRAImport);
        public bool AllowStatusProExtension => Licensing.HasExtension(ExtensionTypes.StatusPro);
        public bool AllowLearnToWinExtension => Licensing.HasExtension(ExtensionTypes.LearnToWin);
        public bool AllowGoArmyEdgeExtension => Licensing.HasExtension(ExtensionTypes.GoArmyEdge);
        public bool AllowPlayMakerProExtension => Licensing.HasExtension(ExtensionTypes.PlayMakerPro);
        public bool AllowHudlExtension => Licensing.HasExtension(ExtensionTypes.Hudl);
        public bool AllowCatapultExtension => Licensing.HasExtension(ExtensionTypes.Catapult);
        public bool Allow2MWExtension => Licensing.HasExtension(ExtensionTypes.TwoMinuteWarning);
        public bool AllowQuickCutExtension => Licensing.HasExtension(ExtensionTypes.QwikCut);
        public bool AllowJALRITECExtension => Licensing.HasExtension(ExtensionTypes.JALRITECDevelopment);
        public bool AllowEliteExtension => Licensing.HasExtension(ExtensionTypes.Elite);
        public bool AllowPlayEditorExtension => Licensing.HasPlayEditorExtension;
        /// <summary>
        /// Hublisher, the Hub's desktop publisher that playlists are handed to, registers its
        /// executable under Windows' App Paths when installed.
        /// </summary>
        public bool HublisherInstalled
        {
            get
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Hublisher.exe"))
                    return key != null;
            }
        }
    }
}
