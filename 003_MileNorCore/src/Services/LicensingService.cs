/*
 * Keeps one machine license for the add-in, obtains it from a licensing API, stores it on disk as
 * Base64-encoded JSON in a hidden file, and answers license and extension queries from it.
 * Activate and the background part of ValidateLicense fetch a license and persist it through
 * SaveLicenseFile. ValidateLicense first reads the stored file through LoadLicenseFile, and
 * Deactivate deletes that file. Every query reads the static MachineLicense, and a license counts
 * as active only while DaysToExpire is above zero. Legacy license files can be checked against the
 * server or copied into the current license location.
 */
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Licensing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using MileNor.Core.Enums;
using MileNor.Core.Extensions;
using MileNor.Shared.Extensions;
using MileNor.Core.Forms;
using MileNor.Core.Helpers;

namespace MileNor.Core.Services
{
    /// <inheritdoc/>
    public class LicensingService : ILicensingService
    {
        #region Fields

        private readonly ILicensingAPI _licensingAPI;
        /// <summary>
        /// Static, so every instance of the service shares the same license. It is written by
        /// Activate, Deactivate, LoadLicenseFile and the background task in ValidateLicense. Null
        /// means no license is held.
        /// </summary>
        private static MachineLicense MachineLicense;
        /// <summary>
        /// Raised after a successful activation, and also by background validation when the set of
        /// enabled extensions differs from the one loaded from disk.
        /// </summary>
        public event EventHandler LicenseActivated;
        public event EventHandler LicenseDeactivated;

        /// <summary>
        /// Lazily built cache behind the Integrations property. It is reset to null only after a
        /// successful background validation, so the next read rebuilds it from the new license.
        /// </summary>
        private Dictionary<ExtensionTypes, bool> _integrations = null;
        /// <summary>
        /// Both this and _validationMessage are set only by the background validation in
        /// ValidateLicense, so they keep their initial values until that task gets a server result.
        /// </summary>
        private bool _hasError = false;
        private string _validationMessage = string.Empty;
        #endregion Fields

        #region Constructors

        public LicensingService(ILicensingAPI licensingAPI)
        {
            _licensingAPI = licensingAPI;
        }

        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Copies a legacy license file to the current license file path, creating the target
        /// folder first because the copy cannot create directories. Only
        /// UnauthorizedAccessException is reported to the user; any other exception reaches the
        /// caller.
        /// </summary>
        void ILicensingService.MigrateLicense(string legacyLicenseFile)
        {
            try
            {
                //First be sure the folder exists
                string licensePath = Path.GetDirectoryName(ServiceRegistry.AddInEnvironment.AppLicenseFile);

                if (!Directory.Exists(licensePath))
                {
                    Directory.CreateDirectory(licensePath);
                }

                FileHelper.CopyWithRetry(legacyLicenseFile, ServiceRegistry.AddInEnvironment.AppLicenseFile);
            }
            catch (UnauthorizedAccessException ex)
            {
                // This error usually occurs when the user opens the document in "Protected" mode.  Alert them what the error possibly is.
                ServiceRegistry.MessageService.HandleException("Unable to migrate legacy license. This may occur when the document is opened in Protected View.", ex);
            }            
        }

        /// <summary>
        /// Returns false without a message when the account type cannot be read. A legacy account
        /// gets a warning instead of an activation. On success the new license replaces the shared
        /// one, is written to disk, and LicenseActivated is raised, in that order, so handlers see
        /// the saved license.
        /// </summary>
        bool ILicensingService.Activate(string email, string key)
        {
            var isLicensed = false;

            //Get the account type for the user
            var isLegacyAccount = false;
            if (_licensingAPI.TryGetAccountType(email, out isLegacyAccount))
            {
                //Won't activate a legacy account
                if (!isLegacyAccount)
                {
                    //Attempt to get the machine email
                    string machineEmail = email;
                    // The signed-in Office email, when the environment can supply it, is sent as
                    // the machine email in place of the typed email. The typed email is still sent
                    // as the account email.
                    if (ServiceRegistry.AddInEnvironment.TryGetUserEmail(out string office365Email))
                        machineEmail = office365Email;

                    //Gather the machine and user information to be sent to the server
                    var machine = new RegisterMachine
                    {
                        Email = email?.Trim(),
                        Password = key?.Trim(),
                        MachineEmail = machineEmail?.Trim(),
                        MachineName = Environment.MachineName,
                        Platform = Environment.OSVersion.VersionString,
                        Username = Environment.UserName,
                        ProductId = ServiceRegistry.ConfigurationService.ProductId
                    };

                    //Request the license
                    if (_licensingAPI.TryActivateMachine(machine, out MachineLicense license))
                    {
                        //Save the license
                        MachineLicense = license;
                        SaveLicenseFile();
                        isLicensed = true;
                        LicenseActivated?.Invoke(this, EventArgs.Empty);
                    }
                }
                else
                {
                    ServiceRegistry.MessageService.HandleWarning("Your account must be migrated before activating your " + ServiceRegistry.AddInEnvironment.AppName + " license.  Please contact MileNor Support to have your account migrated.", null, false);
                }
            }

            return isLicensed;
        }

        /// <summary>
        /// Does nothing when no license is held. The server call is awaited before the file is
        /// deleted, so an exception from the API leaves both the file and the in-memory license in
        /// place.
        /// </summary>
        async Task ILicensingService.Deactivate()
        {
            if (MachineLicense != null)
            {
                MachineKey toDeactivate = new MachineKey
                {
                    Key = MachineLicense.Key,
                    MachineName = Environment.MachineName
                };

                //Deactivate with the license manager
                await _licensingAPI.Deactivate(toDeactivate);

                //Remove the license file
                RemoveLicenseFile();
                // Cleared before the event is raised, so LicenseDeactivated handlers already see
                // the service as unlicensed.
                MachineLicense = null;
                LicenseDeactivated?.Invoke(this, EventArgs.Empty);
                ServiceRegistry.AlertService.ShowSuccess("Your license for " + ServiceRegistry.AddInEnvironment.AppName + " has been deactivated!");
            }
        }

        /// <summary>
        /// Any exception is swallowed, including bad Base64 or JSON in the legacy file, so the
        /// result is simply false. A license with DaysToExpire at zero or below is rejected locally
        /// without asking the server.
        /// </summary>
        bool ILicensingService.LegacyLicenseIsValid(string legacyLicenseFile)
        {
            try
            {
                if (TryLoadLegacyLicenseFile(legacyLicenseFile, out MachineLicense machineLicense))
                {
                    if (machineLicense != null && machineLicense.DaysToExpire > 0)
                    {
                        return IsLegacyLicenseValid(machineLicense);
                    }
                }
            }
            catch { /*Do nothing - do not want to bug out */ }

            return false;
        }

        /// <summary>
        /// Asks the server about the legacy key for this machine. It returns false when there is no
        /// internet connection, when the call fails, or when the result is null, so being offline
        /// always counts as invalid.
        /// </summary>
        private bool IsLegacyLicenseValid(MachineLicense legacyLicense)
        {
            var machineKey = new MachineKey
            {
                Key = legacyLicense.Key,
                MachineName = Environment.MachineName
            };

            if (ServiceRegistry.AddInEnvironment.IsInternetAvailable())
            {
                if (_licensingAPI.TryGetLicense(machineKey, out MachineResult result))
                {
                    if (result != null)
                    {
                        return result.IsSuccessful;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Loads the stored license synchronously, then starts an unawaited background task to
        /// refresh it, so the method returns before the server answers. HasError, ValidationMessage
        /// and MachineLicense can therefore change after the caller has continued.
        /// </summary>
        void ILicensingService.ValidateLicense()
        {
            try
            {
                LoadLicenseFile();
            }
            catch (UnauthorizedAccessException ex)
            {
                // This error usually occurs when the user opens the document in "Protected" mode.  Alert them what the error possibly is.
                ServiceRegistry.MessageService.HandleException("Unable to read license file. This may occur when the document is opened in Protected View.", ex);
            }

            if (MachineLicense != null)
            {
                // Capture key/machine for background thread, and snapshot
                // the previous extensions so we can detect changes after the
                // background validation updates MachineLicense
                var licenseKey = MachineLicense.Key;
                var machineName = Environment.MachineName;
                var previousExtensions = MachineLicense.Extensions != null
                    ? new Dictionary<ExtensionTypes, bool>(MachineLicense.Extensions)
                    : new Dictionary<ExtensionTypes, bool>();

                Task.Run(() =>
                {
                    try
                    {
                        // Without internet nothing changes, and the loaded license stays in use as
                        // it is.
                        if (ServiceRegistry.AddInEnvironment.IsInternetAvailable())
                        {
                            var machineKey = new MachineKey
                            {
                                Key = licenseKey,
                                MachineName = machineName
                            };

                            if (_licensingAPI.TryGetLicense(machineKey, out MachineResult result))
                            {
                                if (result != null)
                                {
                                    _validationMessage = result.ResultDescription;
                                    _hasError = !result.IsSuccessful;
                                    if (result.IsSuccessful)
                                    {
                                        // A successful result replaces the license and rewrites
                                        // the file, which also extends the stored expiry data.
                                        // Clearing _integrations makes the integration flags be
                                        // recomputed from the new license.
                                        MachineLicense = result.License;
                                        SaveLicenseFile();
                                        _integrations = null;

                                        // Only notify if extensions changed
                                        if (ExtensionsChanged(previousExtensions, MachineLicense.Extensions))
                                        {
                                            LicenseActivated?.Invoke(this, EventArgs.Empty);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // When the API call itself fails, the license is dropped in memory
                                // only. The file on disk stays, and no event is raised.
                                MachineLicense = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException("An error occurred while validating the license in the background.", ex);
                    }
                });
            }
        }

        /// <summary>
        /// Only entries whose value is true decide the result, so a key that is missing and a key
        /// set to false count the same. For example, previous {A:true, B:false} against current
        /// {A:true} gives false, while current {A:true, C:true} gives true because C became
        /// enabled.
        /// </summary>
        private static bool ExtensionsChanged(
            Dictionary<ExtensionTypes, bool> previous,
            Dictionary<ExtensionTypes, bool> current)
        {
            if (previous == null && current == null) return false;
            if (previous == null || current == null) return true;

            // New extension enabled
            foreach (var kvp in current)
            {
                if (kvp.Value)
                {
                    if (!previous.TryGetValue(kvp.Key, out var wasEnabled) || !wasEnabled)
                        return true;
                }
            }

            // Extension disabled
            foreach (var kvp in previous)
            {
                if (kvp.Value)
                {
                    if (!current.TryGetValue(kvp.Key, out var isEnabled) || !isEnabled)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when offline or when the API reports no user. A timeout is shown as a
        /// warning and also yields null, while other exceptions reach the caller.
        /// </summary>
        string ILicensingService.GetLicenseEmail()
        {
            string email = null;

            MachineKey key = new MachineKey
            {
                Key = MachineLicense.Key,
                MachineName = Environment.MachineName
            };

            try
            {
                if (ServiceRegistry.AddInEnvironment.IsInternetAvailable() && _licensingAPI.TryGetLicensedUser(key, out var user))
                {
                    email = user.Email;
                }
            }
            catch (RestException ex) when (ex.IsTimeout)
            {
                ServiceRegistry.MessageService.HandleWarning(ex.Message, null, true);
            }

            return email;
        }

        /// <summary>
        /// Only an active license can trigger the alert. A trial shows it at 3 days or fewer left,
        /// and a non-monthly license at 7 or fewer. For example, a non-trial, non-monthly license
        /// with 5 days left returns true, and a monthly non-trial license never does.
        /// </summary>
        bool ILicensingService.ShowExpiringLicense
        {
            get
            {
                if (IsLicensedInternal)
                {
                    return
                        (IsTrialInternal && MachineLicense.DaysToExpire <= 3)       //Show alert 3 days before a trial expires
                        ||
                        (!IsMonthlyInternal && MachineLicense.DaysToExpire <= 7);   //Show alert 7 days before license expires
                }

                return false;
            }
        }

        /// <summary>
        /// The caption depends only on the licensed and trial flags, not on the day count. Callers
        /// are expected to use it only when ShowExpiringLicense is true or the license has lapsed.
        /// </summary>
        string ILicensingService.LicenseExpiredCaption
        {
            get
            {
                if (IsLicensedInternal)
                {
                    //This can only occur 3 days or less to expiration - the check is for abundance of caution
                    if (IsTrialInternal) 
                    { 
                        return "Trial Expiring Soon!";
                    }
                    else
                    { 
                        return "License Expiring Soon";                      
                    }
                }
                else
                {
                    if (IsTrialInternal)
                    {
                        return "Trial Expired!";
                    }
                    else
                    {
                        return "License Expired!";
                    }
                }
            }
        }

        /// <summary>
        /// While the license is active, the day count in the message comes straight from
        /// DaysToExpire. Once it reaches zero or below, the expired wording is used instead.
        /// </summary>
        string ILicensingService.LicenseMessage
        {
            get
            {
                if (IsLicensedInternal)
                {
                    if (IsTrialInternal)
                    {
                        return $"We hope you’ve enjoyed your MileNor experience! Your trial will be expiring in {MachineLicense.DaysToExpire} days. Please email contact@vendor.example to learn about subscription options";
                    }
                    else
                    {
                        return $"Your MileNor license is expiring in {MachineLicense.DaysToExpire} day(s).  Please email contact@vendor.example to renew your license.";
                    }
                }
                else
                {
                    if (IsTrialInternal)
                    {
                        return "We hope you’ve enjoyed your MileNor experience! Your trial has expired. Please email contact@vendor.example to learn about subscription options";
                    }
                    else
                    {
                        return "Your MileNor has expired.  Please email contact@vendor.example to renew your license.";
                    }
                }
            }
        }

        

        /// <summary>
        /// Lists the names of the enabled extensions only. An unlicensed or expired machine gets a
        /// single "None" entry rather than an empty array.
        /// </summary>
        string[] ILicensingService.Extensions
        {
            get
            {
                if (((ILicensingService)this).IsLicensed)
                {
                    return MachineLicense.Extensions.Where(x => x.Value).Select(x => x.Key.ToString()).ToArray();
                }
                else
                {
                    return new string[] { "None" };
                }
            }
        }

        bool ILicensingService.IsLicensed => IsLicensedInternal;

        bool ILicensingService.IsTrial => IsTrialInternal;

        bool ILicensingService.IsMonthly => IsMonthlyInternal;

        bool ILicensingService.IsBetaTester => IsBetaTesterInternal;

        bool ILicensingService.ShowDownloads => ShowDownloadsInternal;

        /// <summary>
        /// ShowUpdateAvailable and CheckForNewVersion both read the license's CheckForNewVersion
        /// flag, and both are false without a license.
        /// </summary>
        bool ILicensingService.ShowUpdateAvailable => ShowUpdateAvailableInternal;
        bool ILicensingService.CheckForNewVersion => CheckForNewVersionInternal;

        string ILicensingService.Key => KeyInternal;

        /// <summary>
        /// True when any one of the three Accel extension types is enabled.
        /// </summary>
        bool ILicensingService.HasAccelExtension => HasExtension(ExtensionTypes.AccelPE) || HasExtension(ExtensionTypes.AccelPB) || HasExtension(ExtensionTypes.AccelPEV);

        /// <summary>
        /// Inside a PowerPoint host this returns true whatever the license says. When no
        /// environment is registered, it falls back to the license flag.
        /// </summary>
        bool ILicensingService.HasPlayEditorExtension
        {
            get
            {
                // If they're in PowerPoint they can also use the PlayEditor add-in
                if (ServiceRegistry.TryGet<IAddInEnvironment>(out var environment))
                {
                    if (environment.OfficeApplicationType == Structs.OfficeApplicationTypes.PowerPoint)
                    {
                        return true;
                    }
                }

                return HasExtension(ExtensionTypes.PlayEditor);                
            }
        }

        bool ILicensingService.HasIntegrationExtension => Integrations.Any(x => x.Value == true);

        Dictionary<ExtensionTypes, bool> ILicensingService.Integrations => Integrations;

        /// <summary>
        /// Built once and then reused, so later changes to MachineLicense are not seen until
        /// _integrations is reset. Each value is computed through HasExtension, so every entry is
        /// false while unlicensed.
        /// </summary>
        private Dictionary<ExtensionTypes, bool> Integrations
        {
            get
            {
                if (_integrations == null)
                {
                    _integrations = new Dictionary<ExtensionTypes, bool>
                        {
                            { ExtensionTypes.Hudl, HasExtension(ExtensionTypes.Hudl) },
                            { ExtensionTypes.QwikCut, HasExtension(ExtensionTypes.QwikCut) },
                            { ExtensionTypes.Catapult, HasExtension(ExtensionTypes.Catapult) },
                            { ExtensionTypes.LANTATRAImport, HasExtension(ExtensionTypes.LANTATRAImport) },
                            { ExtensionTypes.LearnToWin, HasExtension(ExtensionTypes.LearnToWin) },
                            { ExtensionTypes.GoArmyEdge, HasExtension(ExtensionTypes.GoArmyEdge) },
                            { ExtensionTypes.GoRoutPB, HasExtension(ExtensionTypes.GoRoutPB) },
                            { ExtensionTypes.CutupGenerator, HasExtension(ExtensionTypes.CutupGenerator) },
                            { ExtensionTypes.HudlIq, HasExtension(ExtensionTypes.HudlIq) }
                        };
                }

                return _integrations;
            }
        }

        bool ILicensingService.HasVideoExtension => VideoExtensions.Any(x => x.Value == true);
        /// <summary>
        /// Unlike Integrations, this dictionary is rebuilt on every read, so it always reflects the
        /// current license.
        /// </summary>
        private Dictionary<ExtensionTypes, bool> VideoExtensions
        {
            get
            {
                return new Dictionary<ExtensionTypes, bool>
                {
                    { ExtensionTypes.Hudl, HasExtension(ExtensionTypes.Hudl) },
                    { ExtensionTypes.QwikCut, HasExtension(ExtensionTypes.QwikCut) },
                    { ExtensionTypes.Catapult, HasExtension(ExtensionTypes.Catapult) },
                };
            }
        }

        bool ILicensingService.HasExtension(ExtensionTypes extension)
        {
            return HasExtension(extension);
        }
        #endregion Public Methods

        /// <summary>
        /// An extension counts only while the license is active and the key is present with a true
        /// value. A missing key, an expired license or no license all give false.
        /// </summary>
        private bool HasExtension(ExtensionTypes extension)
        {
            if (IsLicensedInternal)
            {
                if (MachineLicense.Extensions.ContainsKey(extension))
                {
                    return MachineLicense.Extensions[extension];
                }
            }

            return false;
        }

        /// <summary>
        /// Expiry is judged from DaysToExpire as stored in the license, with no local date check. A
        /// value of zero already counts as unlicensed.
        /// </summary>
        private bool IsLicensedInternal => MachineLicense != null && MachineLicense.DaysToExpire > 0;

        private bool IsTrialInternal => MachineLicense != null && MachineLicense.IsTrial;

        private bool IsMonthlyInternal => MachineLicense != null && MachineLicense.IsMonthly;

        private bool IsBetaTesterInternal => MachineLicense != null && MachineLicense.IsBetaTester;

        private bool ShowDownloadsInternal => MachineLicense?.EnableDownloads ?? false;

        private bool ShowUpdateAvailableInternal => MachineLicense?.CheckForNewVersion ?? false;
        private bool CheckForNewVersionInternal => MachineLicense != null && MachineLicense.CheckForNewVersion;

        private string KeyInternal => MachineLicense?.Key;

        bool ILicensingService.HasError => _hasError;

        string ILicensingService.ValidationMessage => _validationMessage;

        /// <summary>
        /// Stored form is JSON, converted to ASCII bytes, then Base64-encoded, and LoadLicenseFile
        /// reverses these steps. The default System.Text.Json encoder escapes non-ASCII characters,
        /// so the ASCII step keeps the content intact.
        /// </summary>
        private void SaveLicenseFile()
        {
            if (MachineLicense != null)
            {
                var encoded = Convert.ToBase64String(Encoding.ASCII.GetBytes(JsonSerializer.Serialize(MachineLicense)));

                //Create folder if it doesn't exist
                if (!Directory.Exists(ServiceRegistry.AddInEnvironment.AppLicensePath))
                {
                    Directory.CreateDirectory(ServiceRegistry.AddInEnvironment.AppLicensePath);
                }

                string licenseFile = ServiceRegistry.AddInEnvironment.AppLicenseFile;

                try
                {
                    // If the file exists, check if it's hidden and clear that attribute first
                    if (File.Exists(licenseFile))
                    {
                        FileAttributes attributes = File.GetAttributes(licenseFile);

                        // Clear the hidden attribute if present
                        if ((attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                        {
                            FileHelper.SetAttributesWithRetry(licenseFile, attributes & ~FileAttributes.Hidden);
                        }
                    }

                    // Write the file
                    FileHelper.WriteAllTextWithRetry(licenseFile, encoded);

                    // Set it back to hidden
                    FileHelper.SetAttributesWithRetry(licenseFile, FileAttributes.Hidden);
                }
                catch (UnauthorizedAccessException ex)
                {
                    // This error usually occurs when the user opens the document in "Protected" mode.  Alert them what the error possibly is.
                    ServiceRegistry.MessageService.HandleException("Unable to save license file: " + licenseFile + ". This may occur when the document is opened in Protected View.", ex);
                }
            }
        }

        /// <summary>
        /// A missing file, or one that decodes to an empty string, leaves MachineLicense as it was.
        /// UnauthorizedAccessException is rethrown so that ValidateLicense can show the Protected
        /// View hint. Bad Base64 or JSON is reported here and does not stop validation.
        /// </summary>
        private void LoadLicenseFile()
        {
            try
            {
                if (File.Exists(ServiceRegistry.AddInEnvironment.AppLicenseFile))
                {
                    var license = Encoding.ASCII.GetString(Convert.FromBase64String(FileHelper.ReadAllTextWithRetry(ServiceRegistry.AddInEnvironment.AppLicenseFile)));
                    
                    if (!string.IsNullOrEmpty(license))
                    {
                        MachineLicense = JsonSerializer.Deserialize<MachineLicense>(license);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                throw; // just re-throw
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Unable to load the license file.", ex);
            }
        }

        /// <summary>
        /// Uses the same decoding as LoadLicenseFile but does not catch anything. Decoding or
        /// parsing errors go to the caller, which in LegacyLicenseIsValid swallows them.
        /// </summary>
        private bool TryLoadLegacyLicenseFile(string legacyLicenseFile, out MachineLicense machineLicense)
        {
            if (File.Exists(legacyLicenseFile))
            {
                var license = Encoding.ASCII.GetString(Convert.FromBase64String(FileHelper.ReadAllTextWithRetry(legacyLicenseFile)));

                if (!string.IsNullOrEmpty(license))
                {
                    machineLicense = JsonSerializer.Deserialize<MachineLicense>(license);
                    return true;
                }
            }

            machineLicense = null;
            return false;
        }

        /// <summary>
        /// Attributes are reset to Normal before deleting, because File.Delete refuses a read-only
        /// file.
        /// </summary>
        private void RemoveLicenseFile()
        {
            // Check if file exists
            if (File.Exists(ServiceRegistry.AddInEnvironment.AppLicenseFile))
            {
                // Ensure file is not read-only
                FileHelper.SetAttributesWithRetry(ServiceRegistry.AddInEnvironment.AppLicenseFile, FileAttributes.Normal);

                // Delete the file
                File.Delete(ServiceRegistry.AddInEnvironment.AppLicenseFile);
            }
        }

        /// <summary>
        /// Opening the account form needs an internet connection. A REST timeout is shown as a
        /// warning under the "My Account" caption, and any other exception is reported as an error.
        /// </summary>
        void ILicensingService.DisplayUserAccount()
        {
            try
            {
                if (ServiceRegistry.AddInEnvironment.IsInternetAvailable())
                {
                    UserAccountForm.ShowUserAccount();
                }
                else
                {
                    ServiceRegistry.MessageService.HandleWarning("An internet connection is required to display the user account information.", null, false);
                }
            }
            catch (RestException ex) when (ex.IsTimeout)
            {
                ServiceRegistry.MessageService.HandleWarning(ex.Message, "My Account", false);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred displaying the user account information.", ex, null, false);
            }
        }

        /// <summary>
        /// The boolean result of the API call is ignored, so the caller receives whatever account
        /// value the API supplied through its out parameter.
        /// </summary>
        ProductAccountUser ILicensingService.GetUserAccount()
        {
            var machineKey = new MachineKey
            {
                Key = MachineLicense?.Key, // an unlicensed machine asks without a key
                MachineName = Environment.MachineName
            };

            _licensingAPI.TryGetUserAccount(machineKey, out var account);

            return account;
        }
    }
}
