/*
 * Keeps a process-wide map from interface type to one service instance and hands those instances
 * out by interface, so the add-in has a single lookup point for shared services. The static
 * constructor applies the Diagram and Slides licenses, registers bundled fonts and sets long-path
 * switches before any member is used. Initialize registers the built-in services, hooks the global
 * exception events, runs one-time license and settings migration, validates the license and loads
 * the palette. Get and TryGet refuse to work until that has set the initialized flag.
 * BeginShutdown unhooks the handlers and disposes registered services that implement IDisposable,
 * and one lock object guards both the map and the flag.
 */
using MileNor.Core.ClientAPIs;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MileNor.Core
{
    public static class ServiceRegistry
    {
        /// <summary>
        /// Services stored by their interface type
        /// Fowler:Service Locator
        /// </summary>
        private static readonly Dictionary<Type, object> _services = [];
        /// <summary>
        /// Set only at the end of InitializeBuiltInServices. Get and TryGet throw until it is true,
        /// while Add ignores it, so services can be registered before Initialize.
        /// </summary>
        private static bool _initialized = false;
        /// <summary>
        /// Guards both _services and _initialized. The Monitor lock is re-entrant, which lets
        /// InitializeBuiltInServices hold it while calling IsInitialized and Add, which take it
        /// again.
        /// </summary>
        private static readonly object _lock = new object();

        //  Apply the third-party licenses and register bundled fonts
        //  before any code path can touch Diagram or Slides.
        static ServiceRegistry()
        {
            new Aspose.Diagram.License().SetLicense("Aspose.Diagram.NET.lic");
            new Aspose.Slides.License().SetLicense("Aspose.Slides.NET.lic");
            LoadBundledFonts();

            // Must run before any FileInfo/Directory.Exists touches a path,
            // hence the static ctor placement.
            ConfigureLongPathSupport();

            _services.Clear();
        }

        // // // // // // // // public methods // // // // // // // // 
        public static bool IsInitialized
        {
            get
            {
                lock (_lock)
                {
                    return _initialized;
                }
            }
        }
        /// <summary>
        /// Precondition: IConfigurationService and IAddInEnvironment are not among the built-in
        /// services, so they must already be registered with Add. ConfigurationService is always
        /// reached at the palette step, and if it is missing, Get throws KeyNotFoundException.
        /// </summary>
        public static void Initialize(IAddInSettings addInSettings)
        {
            // Registration comes first because the migration steps and both exception handlers
            // resolve services through Get, which throws until the built-in services have set
            // _initialized.
            InitializeBuiltInServices(addInSettings);

            System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // License migration runs before settings migration.
            if (!LicensingService.IsLicensed &&
                !addInSettings.LicenseMigrated &&
                !File.Exists(AddInEnvironment.AppLicenseFile) &&
                ConfigurationService.HasLegacyLicense)
            {
                LicensingService.MigrateLicense(ConfigurationService.LegacyLicenseFile);
                // Legacy license migration runs only when all four conditions hold: no valid
                // license now, the flag not yet set, no current license file and a legacy license
                // present. The flag is set right after, so a later start skips this block.
                addInSettings.LicenseMigrated = true;
                TrySave(addInSettings);
            }

            // The settings flag is checked separately from the license flag, so either migration
            // can happen in a session without the other.
            if (!addInSettings.SettingsMigrated && ConfigurationService.HasLegacySettings)
            {
                ConfigurationService.MigrateLegacySettings(ConfigurationService.LegacySettingsFile);
                addInSettings.SettingsMigrated = true;
                TrySave(addInSettings);
            }

            // Validation follows both migrations, so a license brought over from the legacy file
            // is the one checked.
            LicensingService.ValidateLicense();

            ConfigurationService.LoadPalette(addInSettings.PalletColor, null);

            ProcessResourceProbe.Log("at startup");
        }

        // A failed save is logged; in-memory state still drives the session.
        private static void TrySave(IAddInSettings addInSettings)
        {
            try
            {
                // Only UnauthorizedAccessException is caught, and any other exception from Save
                // propagates out of Initialize. When the save fails, the migrated flags stay true
                // in memory only.
                addInSettings.Save();
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageService.HandleException("Unable to save settings. This may occur when the document is opened in Protected View.", ex, null, true, null);
            }
        }

        public static void StartupComplete()
        {
        }

        #region Dispose
        public static void BeginShutdown()
        {
            // A registry that never finished initializing has no built-in services to dispose, and
            // MessageService could not be resolved, so shutdown returns at once.
            if (!IsInitialized) return;

            MessageService.ShuttingDown();

            // Because the handlers are removed before disposal, an exception raised while services
            // are being disposed no longer reaches MessageService.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            System.Windows.Forms.Application.ThreadException -= Application_ThreadException;

            foreach (var service in _services.Values)
            {
                if (service is IDisposable disposableService)
                {
                    // Each Dispose is wrapped separately, so a failing service is written to the
                    // console and the loop goes on to the rest. The map itself is left as it is.
                    try
                    {
                        disposableService.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Error disposing service {service.GetType().FullName}: {ex.Message}");
                    }
                }
            }
        }
        #endregion

        #region AddService
        public static void Add<T>(T instance) where T : class
        {
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            
            // Registration is keyed by T, not by the runtime type. Add<IClipboardService>(new
            // ClipboardService()) stores under IClipboardService, while Add<ClipboardService>(...)
            // throws ArgumentException.
            Type interfaceType = typeof(T);

            //  The generic T must be an interface, not a concrete class.
            if (!interfaceType.IsInterface)
            {
                throw new ArgumentException($"T must be an interface type.", nameof(T));
            }

            Type concreteType = instance.GetType();

            //  The instance MUST implement the interface defined by T.
            if (!interfaceType.IsAssignableFrom(concreteType))
            {
                throw new ArgumentException(
                    $"The provided instance of type '{concreteType.FullName}' does not implement the interface '{interfaceType.FullName}'.");
            }

            lock (_lock)
            {
                // A second Add for the same interface replaces the earlier instance instead of
                // throwing, so the last registration wins.
                if (_services.ContainsKey(interfaceType))
                {
                    _services[interfaceType] = instance;
                }
                else
                {
                    _services.Add(interfaceType, instance);
                }
            }
        }
        #endregion

        #region Get
        /// <summary>
        /// Resolves only the instance registered under exactly T, so a service registered under
        /// another interface it also implements is not found. Throws InvalidOperationException
        /// before initialization, ArgumentException for a non-interface T and KeyNotFoundException
        /// when nothing is registered.
        /// </summary>
        public static T Get<T>() where T : class
        {
            if (!_initialized)
                throw new InvalidOperationException("ServiceRegistry has not been initialized.  Please call Initialize<T> before attempting to access registered services.");

            Type interfaceType = typeof(T);

            if (!interfaceType.IsInterface)
            {
                throw new ArgumentException($"T must be an interface type.", nameof(T));
            }

            lock (_lock)
            {
                if (_services.TryGetValue(interfaceType, out object? value))
                {
                    // The cast holds for entries made by Add, which checked that the instance
                    // implements the key interface.
                    return (T)value;
                }
            }

            throw new KeyNotFoundException($"No service registered for interface '{interfaceType.FullName}'.");
        }

        /// <summary>
        /// Only a missing registration yields false with value null. Calling before initialization
        /// or with a non-interface T still throws, as in Get.
        /// </summary>
        public static bool TryGet<T>(out T value) where T : class
        {
            value = null;

            if (!_initialized)
                throw new InvalidOperationException("ServiceRegistry has not been initialized.  Please call Initialize<T> before attempting to access registered services.");

            Type interfaceType = typeof(T);

            if (!interfaceType.IsInterface)
            {
                throw new ArgumentException($"T must be an interface type.", nameof(T));
            }

            lock (_lock)
            {
                if (_services.TryGetValue(interfaceType, out object? instance))
                {
                    value = (T)instance;
                    return true;
                }
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Each property calls Get on every access, so nothing is cached here and a later Add for
        /// the same interface is seen at once. Each property throws like Get when its service is
        /// absent.
        /// </summary>
        public static ISettingsService SettingsService => Get<ISettingsService>();
        public static IInstallService InstallService => Get<IInstallService>();
        public static IConfigurationService ConfigurationService => Get<IConfigurationService>();
        public static IAddInEnvironment AddInEnvironment => Get<IAddInEnvironment>();
        public static IAddInLoggingService AddInLogService => Get<IAddInLoggingService>();
        public static IFontAndStyleService FontAndStyleService => Get<IFontAndStyleService>();
        public static IWindowService WindowService => Get<IWindowService>();
        public static IWaitingService WaitingService => Get<IWaitingService>();
        public static IMessageService MessageService => Get<IMessageService>();
        public static IAlertService AlertService => Get<IAlertService>();
        public static IClipboardService ClipboardService => Get<IClipboardService>();
        public static IHostService HostService => Get<IHostService>();
        public static ILicensingService LicensingService => Get<ILicensingService>();
        public static ITicketService TicketService => Get<ITicketService>();
        public static IActivityService ActivityService => Get<IActivityService>();
        public static IExportService ExportService => Get<IExportService>();
        public static ICredentialService CredentialService => Get<ICredentialService>();
        public static IHelpService HelpService => Get<IHelpService>();

        #endregion

        #region Private Methods
        /// <summary>
        /// Double-checked: the outer test skips the lock once initialized, and the inner test stops
        /// a thread that waited on the lock from registering everything a second time.
        /// </summary>
        private static void InitializeBuiltInServices(IAddInSettings addInSettings)
        {
            if (!IsInitialized)
            {
                lock (_lock)
                {
                    if (!IsInitialized)
                    {
                        Add<IFontAndStyleService>(new FontAndStyleService());
                        Add<IClipboardService>(new ClipboardService());
                        Add<IWindowService>(new WindowService());
                        Add<IAddInLoggingService>(new AddInLoggingService());
                        Add<IWaitingService>(new WaitingService());
                        Add<IMessageService>(new MessageService());
                        Add<IAlertService>(new AlertService());
                        
                        Add<IHostService>(new HostService());

                        // Each service that talks to a client API gets its own new API object, so
                        // these API objects are not shared between services.
                        ActivityAPI activityAPI = new ActivityAPI();
                        Add<IActivityService>(new ActivityService(activityAPI));

                        LicensingAPI licensingAPI = new LicensingAPI();
                        Add<ILicensingService>(new LicensingService(licensingAPI));

                        DownloadAPI downloadAPI = new DownloadAPI();
                        Add<IInstallService>(new InstallService(downloadAPI));

                        TicketAPI ticketAPI = new TicketAPI();
                        Add<ITicketService>(new TicketService(ticketAPI));

                        // SettingsService wraps the same settings object passed to Initialize, so
                        // the migration flags set later are on that instance.
                        Add<ISettingsService>(new SettingsService(addInSettings));
                        
                        Add<ICredentialService>(new CredentialService());

                        Add<IHelpService>(new HelpService(new MileNor.Core.ClientAPIs.HelpAPI()));

                        // Set last, after every built-in service is in the map, so Get only starts
                        // working once registration is complete.
                        _initialized = true;
                    }
                }
            }
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            MessageService.HandleException($"An unhandled thread exception occurred in the application {e.Exception.Message}.", e.Exception, null, false, null);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception. In that case exception is null, the
            // message falls back to fixed text and null is passed on.
            Exception? exception = e.ExceptionObject as Exception;
            string excMessage = exception?.Message ?? "Exception not Defined!";
            MessageService.HandleException($"An unhandled exception occurred in the application {excMessage}. Is terminating {e.IsTerminating}.", exception, null, true, null);
        }

        // Registers the bundled font folder with Aspose.Slides, if present.
        private static void LoadBundledFonts()
        {
            try
            {
                // Location can be empty for an assembly not loaded from a file, which leaves the
                // directory null or empty and skips font loading.
                string assemblyDir = Path.GetDirectoryName(typeof(ServiceRegistry).Assembly.Location);
                if (string.IsNullOrEmpty(assemblyDir))
                {
                    return;
                }

                // Fonts are looked up in Resources/Fonts beside the assembly, and a missing folder
                // is not an error.
                string fontsDir = Path.Combine(assemblyDir, "Resources", "Fonts");
                if (!Directory.Exists(fontsDir))
                {
                    return;
                }

                Aspose.Slides.FontsLoader.LoadExternalFonts([fontsDir]);
            }
            catch (Exception)
            {
                /*  A failure here is not fatal.  */
            }
        }

        // Must run before anything resolves a path.
        private static void ConfigureLongPathSupport()
        {
            try
            {
                // Setting both switches to false turns off legacy path normalization and the block
                // on paths longer than the old length limit.
                AppContext.SetSwitch("Switch.System.IO.UseLegacyPathHandling", false);
                AppContext.SetSwitch("Switch.System.IO.BlockLongPaths", false);
            }
            catch (Exception)
            {
                // A failure here is not fatal.
            }
        }
        #endregion
    }
}
