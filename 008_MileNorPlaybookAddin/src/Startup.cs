/*
 * Sets up the add-in's service registry at load time for a PowerPoint or a Visio host, then keeps
 * it in step with license changes. Each public Initialize overload builds host-specific services
 * around the host application object and registers them. It then calls the shared
 * Initialize(string), which loads settings for the office type, initializes the registry,
 * registers the license-gated extension services and finally asks the registered playbook UI
 * controller to build its UI. Product name and version are read once in the static constructor and
 * feed both the environment and the message texts. License activation re-runs extension
 * registration and refreshes the UI; deactivation turns off auto-open settings and hides editor
 * and integration panes.
 */
using AddinExpress.MSO;
using AddinExpress.PP;
using MileNor.Core;
using MileNor.Core.ClientAPIs;
using MileNor.Core.Controllers;
using MileNor.Core.Interfaces;
using MileNor.Core.Services;
using MileNor.Integrations.Core.ClientAPIs;
using MileNor.Integrations.Core.Controllers;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Services;
using MileNor.Playbook.Controllers;
using MileNor.Playbook.Core.Controllers;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Services;
using MileNor.Playbook.Core.Template;
using MileNor.Playbook.Interfaces;
using MileNor.Playbook.Services;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Visio;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace MileNor.Playbook.Addin
{
    static class Startup
    {
        /// <summary>
        /// These fields hold the same instances that are also registered in ServiceRegistry; only
        /// one of the two UI controller fields is set, depending on which Initialize overload the
        /// host called.
        /// </summary>
        static PowerPointPlaybookUIController _powerPointUIController = null;
        static VisioPlaybookUIController _visioUIController = null;
        static OfficeApplicationService _officeApplicationService = null;

        /// <summary>
        /// Set once by the static constructor, from the assembly's file version info or from fixed
        /// fallbacks, and shared by both host overloads.
        /// </summary>
        static readonly string AddInName;
        const string AddInFolder = "JALRITECPlaybook";
        static readonly string AddInSuccessMessage;
        static readonly string AddInPackageMessage;
        static readonly string AddInVersion;

        /// <summary>
        /// Runs before Startup is first used, so the name, version and both messages are ready
        /// before either Initialize overload builds its AddInEnvironment.
        /// </summary>
        static Startup()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            // Location is empty for an assembly loaded from a byte array, and may name a file that
            // is gone, so version info is read only when the file exists; otherwise the fixed name
            // and the placeholder version are used.
            if(!String.IsNullOrEmpty(assembly.Location) && System.IO.File.Exists(assembly.Location))
            {
                var versionInfo = FileVersionInfo.GetVersionInfo(assembly?.Location);
                // The two values fall back separately: a file with a product name but no file
                // version gives the real name with the placeholder version.
                AddInName = versionInfo.ProductName ?? "JALRITEC Playbook";
                AddInVersion = versionInfo.FileVersion ?? "??.??.??.??";
            }
            else
            {
                AddInName = "JALRITEC Playbook";
                AddInVersion = "??.??.??.??";
            }
            // Both messages are built from the resolved name, so they follow the fallback as well.
            AddInSuccessMessage = $"You are almost ready to begin using {AddInName}, but first we need configure your master and template libraries.";
            AddInPackageMessage = $"Select the package you would like installed: A package contains a set of Play and Template Libraries to assist you in using {AddInName}.";
        }

        /// <summary>
        /// PowerPoint entry point. Every host-specific service, above all the
        /// IPlaybookUIController, must be registered before Initialize(string) runs, because that
        /// method ends by fetching the UI controller and calling InitializeUI.
        /// </summary>
        public static void Initialize(_Application app, Dictionary<string, ADXPowerPointTaskPanesCollectionItem> taskpanes, ADXRibbonTab ribbonTab, Dictionary<string, ADXRibbonButton> buttons)
        {
            // The environment is registered first, so later services and the shared initialization
            // can read the name, version, folder and the two message texts through the registry.
            IAddInEnvironment addInEnvironment = new AddInEnvironment(app, AddInName, AddInVersion, AddInFolder);
            addInEnvironment.AddText("SuccessMessage", AddInSuccessMessage);
            addInEnvironment.AddText("PackageMessage", AddInPackageMessage);
            ServiceRegistry.Add<IAddInEnvironment>(addInEnvironment);

            ServiceRegistry.Add<IExportService>(new ExportPowerPointService((app)));
            // Kept in a field as well as registered, so Startup holds a reference to the same
            // instance it put in the registry.
            _officeApplicationService = new OfficeApplicationService(app);
            ServiceRegistry.Add<IOfficeApplicationService>(_officeApplicationService);

            ServiceRegistry.Add<IActiveFileController>(new PowerPointActiveFileController(app));

            ServiceRegistry.Add<IPlaybookController>(new PowerPointPlayBookController(app));
            // The UI controller gets the caller's task panes, ribbon tab and buttons; the same
            // instance goes into the field and the registry.
            _powerPointUIController = new PowerPointPlaybookUIController(AddInName, taskpanes, ribbonTab, buttons);
            ServiceRegistry.Add<IPlaybookUIController>(_powerPointUIController);

            ServiceRegistry.Add<ITemplateExportService>(new PowerPointTemplateExportService(app));
            ServiceRegistry.Add<ITemplateEditorController>(new PowerPointTemplateEditorController(app));

            // Play Editor Services - PowerPoint
            ServiceRegistry.Add<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>(new MileNor.PlayEditor.Controllers.PowerPointPlayEditorUIController(taskpanes));
            ServiceRegistry.Add<MileNor.PlayEditor.Interfaces.IPlayEditorController>(new MileNor.PlayEditor.Controllers.PowerPointPlayEditorController(app));

            ServiceRegistry.Add<ITemplateService>(new PowerPointTemplateService());

            // In PowerPoint the integration and cut-up generator controllers take the task pane
            // dictionary as passed in.
            ServiceRegistry.Add<IIntegrationUIController>(new PowerPointIntegrationUIController(taskpanes, ribbonTab));
            ServiceRegistry.Add<ICutupGeneratorUIController>(new PowerPointCutupGeneratorUIController(taskpanes));
            ServiceRegistry.Add<ILineService>(new PowerPointLineService(app));
            ServiceRegistry.Add<IOfficeFileService>(new OfficeFileService());

            ServiceRegistry.Add<IDrawingController>(new PowerPointDrawingController(app));

            // The office type is set globally before settings load, and the same code is passed on
            // to pick which settings Initialize(string) loads.
            MileNor.Core.Models.AddInSettings.SetOfficeType("ppt");
            Initialize("ppt");

            // In PowerPoint the Play Editor button is shown and enabled whenever the ribbon
            // defines it, with no license check; if the "PlayEditor" key is missing, nothing
            // changes.
            if (buttons.TryGetValue("PlayEditor", out var btnPE))
            {
                btnPE.Visible = btnPE.Enabled = true;
            }


            // Data Service - PowerPoint (for Play Data tab)
            ServiceRegistry.Add<MileNor.PlayEditor.Interfaces.IPlayDataController>(new MileNor.PlayEditor.Controllers.PowerPointPlayDataController(app));
        }

        /// <summary>
        /// Visio entry point, following the same order as the PowerPoint overload so that the UI
        /// controller is registered before Initialize(string) needs it.
        /// </summary>
        public static void Initialize(Microsoft.Office.Interop.Visio.Application app, Dictionary<string, VisioTaskPaneDefinition> taskpanes, ADXRibbonTab ribbonTab, Dictionary<string, ADXRibbonButton> buttons)
        {
            IAddInEnvironment addInEnvironment = new AddInEnvironment(app, AddInName, AddInVersion, AddInFolder);
            addInEnvironment.AddText("SuccessMessage", AddInSuccessMessage);
            addInEnvironment.AddText("PackageMessage", AddInPackageMessage);
            ServiceRegistry.Add<IAddInEnvironment>(addInEnvironment);

            ServiceRegistry.Add<IExportService>(new ExportVisioService(app));
            _officeApplicationService = new OfficeApplicationService(app);
            ServiceRegistry.Add<IOfficeApplicationService>(_officeApplicationService);

            ServiceRegistry.Add<IActiveFileController>(new VisioActiveFileController(app));

            ServiceRegistry.Add<IPlaybookController>(new VisioPlayBookController(app));
            // Unlike the PowerPoint version, the Visio UI controller also takes the application
            // object along with the pane definitions.
            _visioUIController = new VisioPlaybookUIController(app, AddInName, taskpanes, ribbonTab, buttons);
            ServiceRegistry.Add<IPlaybookUIController>(_visioUIController);
            ServiceRegistry.Add<ITemplateExportService>(new VisioTemplateExportService(app));

            ServiceRegistry.Add<ITemplateEditorController>(new VisioTemplateEditorController(app));

            // Play Editor Services - Visio
            ServiceRegistry.Add<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>(new MileNor.PlayEditor.Controllers.VisioPlayEditorUIController(app, taskpanes));
            ServiceRegistry.Add<MileNor.PlayEditor.Interfaces.IPlayEditorController>(new MileNor.PlayEditor.Controllers.VisioPlayEditorController(app));

            ServiceRegistry.Add<ITemplateService>(new VisioTemplateService());

            // One integration pane a window, shared by the integrations' views and the cutup generator, as in PowerPoint.
            var integrationPanes = VisioTaskPane.FromDictionary(app, taskpanes);
            ServiceRegistry.Add<IIntegrationUIController>(new VisioIntegrationUIController(integrationPanes, ribbonTab));
            ServiceRegistry.Add<ICutupGeneratorUIController>(new VisioCutupGeneratorUIController(integrationPanes));
            ServiceRegistry.Add<ILineService>(new VisioLineService(app));
            ServiceRegistry.Add<IOfficeFileService>(new OfficeFileService());

            ServiceRegistry.Add<IDrawingController>(new VisioDrawingController(app));

            // "vis" makes both the global office type and the settings loaded by
            // Initialize(string) the Visio ones.
            MileNor.Core.Models.AddInSettings.SetOfficeType("vis");
            Initialize("vis");

            // Here the button depends on the license: it is visible and enabled only when the
            // licensing service reports the Play Editor extension. The check comes after
            // Initialize("vis"), so it runs once the registry has been initialized.
            if (buttons.TryGetValue("PlayEditor", out var btnPE))
            {
                btnPE.Visible = btnPE.Enabled = ServiceRegistry.LicensingService.HasPlayEditorExtension;
            }

            // Data Service - Visio (for Play Data tab)
            ServiceRegistry.Add<MileNor.PlayEditor.Interfaces.IPlayDataController>(new MileNor.PlayEditor.Controllers.VisioPlayDataController(app));
        }

        /// <summary>
        /// Shared second half of startup for both hosts. Settings are loaded and registered under
        /// their interfaces before ServiceRegistry.Initialize and before RegisterExtensionServices,
        /// because extension blocks register Settings.Default under more interfaces and subscribe
        /// to IPlaybookSettings.LibraryChanged.
        /// </summary>
        private static void Initialize(string officeType)
        {
            // These four services do not depend on the host and are the same for PowerPoint and
            // Visio.
            ServiceRegistry.Add<IExportDataTableService>(new ExportDataTableService());
            ServiceRegistry.Add<IConfigurationService>(new PlaybookConfigurationService());
            ServiceRegistry.Add<IExportPartnerUIController>(new ExportPartnerUIController());
            ServiceRegistry.Add<IImportPartnerUIController>(new ImportPartnerUIController());

            // Load settings for the appropriate Office type (ppt or vis)
            Settings.Load(officeType);
            // Registered only after Settings.Load, so each interface receives the settings for the
            // given office type.
            ServiceRegistry.Add<IPlaybookSettings>(Settings.Default);
            ServiceRegistry.Add<MileNor.PlayEditor.Interfaces.IPlayEditorSettings>(Settings.Default);
            ServiceRegistry.Add<MileNor.Core.Interfaces.IPathMappingSettings>(Settings.Default);

            // Registry initialization receives the loaded settings and comes before extension
            // registration, which reads ServiceRegistry.LicensingService throughout.
            ServiceRegistry.Initialize(Settings.Default);

            // Migrate legacy cut-up definitions
            Settings.MigrateCutupDefinitions();

            // Extension services for the license state at startup are registered here; later
            // changes reach the registry through the two handlers subscribed below.
            RegisterExtensionServices();

            // Subscribe to license state changes
            ILicensingService licensingService = ServiceRegistry.LicensingService;
            licensingService.LicenseActivated += LicensingService_LicenseActivated;
            licensingService.LicenseDeactivated += LicensingService_LicenseDeactivated;

            // Last step. All host and extension services are registered by now, so the UI
            // controller can look them up while building the UI. The host's IPlayDataController is
            // registered by the calling overload only after this returns.
            ServiceRegistry.Get<IPlaybookUIController>().InitializeUI();
        }

        /// <summary>
        /// Invoked when the license is deactivated.
        /// </summary>
        private static void LicensingService_LicenseDeactivated(object sender, EventArgs e)
        {
            // The first open WinForms form is the target for marshalling to the UI thread; Invoke
            // blocks until the action has run. With no open form, or a disposed one, the action
            // runs on whatever thread raised the event.
            if (System.Windows.Forms.Application.OpenForms is not null && System.Windows.Forms.Application.OpenForms.Count > 0)
            {
                var mainForm = System.Windows.Forms.Application.OpenForms[0];
                if (mainForm is not null && !mainForm.IsDisposed)
                {
                    if (mainForm.InvokeRequired)
                        mainForm.Invoke(new Action(ActionLicensingService_LicenseDeactivated));
                    else
                        ActionLicensingService_LicenseDeactivated();
                }
                else
                    ActionLicensingService_LicenseDeactivated();
            }
            else
                ActionLicensingService_LicenseDeactivated();
        }

        /// <summary>
        /// Invoked when the license is activated.
        /// </summary>
        private static void LicensingService_LicenseActivated(object sender, EventArgs e)
        {
            // Same marshalling as the deactivation handler, here running the activation action.
            if (System.Windows.Forms.Application.OpenForms is not null && System.Windows.Forms.Application.OpenForms.Count > 0)
            {
                var mainForm = System.Windows.Forms.Application.OpenForms[0];
                if (mainForm is not null && !mainForm.IsDisposed)
                {
                    if (mainForm.InvokeRequired)
                        mainForm.Invoke(new Action(ActionLicensingService_LicenseActivated));
                    else
                        ActionLicensingService_LicenseActivated();
                }
                else
                    ActionLicensingService_LicenseActivated();
            }
            else
                ActionLicensingService_LicenseActivated();
        }

        /// <summary>
        /// Each block registers services only when the matching extension is licensed, so callers
        /// should use TryGet for these services. Several blocks share a service across extensions:
        /// LANTATRA export is registered for Telestrator or HUDLIQ, and the LANTATRA API for Telestrator or
        /// Profiler.
        /// </summary>
        public static void RegisterExtensionServices()
        {
            // Libraries
            ILibraryFileService libraryFileService = new LibraryFileService(ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.Libraries));
            // Registered whatever the license state; the Libraries check only feeds the
            // constructor flag, so a lookup of ILibraryFileService succeeds after any call.
            ServiceRegistry.Add<ILibraryFileService>(libraryFileService);

            // Video Player Controller
            if (ServiceRegistry.LicensingService.HasVideoExtension)
            {
                // Video playback services depend only on the licensing service's video flag.
                IVideoService videoService = new VideoService();
                ServiceRegistry.Add<IVideoService>(videoService);
            }

            // Hudl API Controller
            if (ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.Hudl))
            {
                // This extension's API service and controller are registered together, so either
                // both are present or neither is.
                IHudlAPIService hudlAPIService = new HudlAPIService();
                ServiceRegistry.Add<IHudlAPIService>(hudlAPIService);
                IHudlController hudlController = new HudlController();
                ServiceRegistry.Add<IHudlController>(hudlController);
            }

            // Qwik-Cut API Controller
            if (ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.QwikCut))
            {
                IQwikCutAPIService qwikCutAPIService = new QwikCutAPIService();
                ServiceRegistry.Add<IQwikCutAPIService>(qwikCutAPIService);
                IQwikCutController qwikCutController = new QwikCutController();
                ServiceRegistry.Add<IQwikCutController>(qwikCutController);
            }

            // Catapult
            if (ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.Telestrator))
            {
                // Settings.Default doubles as this extension's settings interface, registered
                // before its API service and controller.
                ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.ICatapultSettings>(Settings.Default);
                // Register the same CatapultAPIService instance under both the
                // ICatapultAPIService and the ICatapultUrlsAPIService slots.
                MileNor.Integrations.Core.ClientAPIs.CatapultAPIService catapultSharedService =
                    new MileNor.Integrations.Core.ClientAPIs.CatapultAPIService();
                ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.ICatapultAPIService>(catapultSharedService);
                ServiceRegistry.Add<MileNor.Playbook.Core.Interfaces.ICatapultUrlsAPIService>(catapultSharedService);
                MileNor.Integrations.Core.Interfaces.ICatapultController catapultController =
                    new MileNor.Integrations.Core.Controllers.CatapultController();
                ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.ICatapultController>(catapultController);
            }

            // LANTATRA Diagram Export (Catapult OR HUDL IQ)
            if (ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.Telestrator)
                || ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.HudlIq))
            {
                // Registered when either of the two extensions is licensed; a user holding both
                // still gets a single registration from this block on each call.
                MileNor.Integrations.Core.Interfaces.IPFFDiagramExportController lantatraDiagramExportController =
                    new MileNor.Integrations.Core.Controllers.LANTATRADiagramExportController();
                ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.IPFFDiagramExportController>(lantatraDiagramExportController);
            }

            // IQ Service (HUDL Play Data). When JALRITEC_HUDLIQ_FAKES=1 is set in the environment,
            // fake services are registered instead of the real ones.
            if (ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.HudlIq))
            {
                // Only the exact value "1" selects the fakes; an unset, empty or other value
                // registers the real API and play-card render services. Both services switch
                // together, and the controller below is the same in either case.
                if (Environment.GetEnvironmentVariable("JALRITEC_HUDLIQ_FAKES") == "1")
                {
                    ServiceRegistry.Add<IHudlIqAPIService>(new HudlIqFakeAPIService());
                    ServiceRegistry.Add<IPlayCardRenderService>(new PlayCardRenderFakeService());
                }
                else
                {
                    ServiceRegistry.Add<IHudlIqAPIService>(new HudlIqAPIService());
                    ServiceRegistry.Add<IPlayCardRenderService>(new PlayCardRenderService());
                }
                ServiceRegistry.Add<IHudlIqController>(new HudlIqController());
            }

            // LANTATRA API Controller (Catapult OR Profiler)
            if (ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.Telestrator)
                || ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.Profiler))
            {
                // Gated on Telestrator or Profiler, a different pair from the diagram export block
                // above, so either service can be present without the other.
                IPFFAPIService lantatraAPIService = new PFFAPIService();
                ServiceRegistry.Add<IPFFAPIService>(lantatraAPIService);
                IPFFController lantatraController = new LANTATRAController();
                ServiceRegistry.Add<IPFFController>(lantatraController);
            }

            // Diagram Configuration Manager
            if (ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.Profiler) ||
                ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.Telestrator) ||
                ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.Coaches) ||
                ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.HudlIq))
            {
                // The local is typed as the interface, so generic inference in Add registers
                // Settings.Default under IDiagramConfigurationManager rather than under its
                // concrete type. Any one of four extensions enables it.
                MileNor.Integrations.Core.Interfaces.IDiagramConfigurationManager diagramConfigManager = Settings.Default;
                ServiceRegistry.Add(diagramConfigManager);
            }

            // Go-Rout API Controller
            if (ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.PlayGenius))
            {
                // Settings.Default also serves as this extension's settings interface, registered
                // before the API service and controller that go with it.
                ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.IGoRoutSettings>(Settings.Default);
                IGoRoutAPIService goRoutAPIService = new GoRoutAPIService();
                ServiceRegistry.Add<IGoRoutAPIService>(goRoutAPIService);
                IGoRoutController goRoutController = new GoRoutPBController();
                ServiceRegistry.Add<IGoRoutController>(goRoutController);
            }

            // GoArmyEdge Controller
            if (ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.Coaches))
            {
                ServiceRegistry.Add<IGoArmyEdgeSettings>(Settings.Default);
                IGoArmyEdgeController goArmyEdgeController = new GoArmyEdgeController();
                ServiceRegistry.Add<IGoArmyEdgeController>(goArmyEdgeController);
            }

            // Content API
            if (ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.ContentAdmin))
            {
                // Folder and package APIs plus the package service are registered only for the
                // content admin extension.
                ServiceRegistry.Add<MileNor.Core.ClientAPIs.IFolderAPI>(new FolderAPI());
                ServiceRegistry.Add<MileNor.Core.ClientAPIs.IPackageAPI>(new PackageAPI());
                ServiceRegistry.Add<IPackageService>(new PackageService());
            }

            // AI model API
            bool isPlayIndexExtension = ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.PlayIndex);
            // Both flags are read once and reused below: the AI model API serves either extension,
            // while the play index and Library AI services need PlayIndex.
            bool isLibraryExtension = ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.Libraries);

            if ((isLibraryExtension) || (isPlayIndexExtension))
            {
                ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.IAIModelAPIService>(new AIModelAPIService());
            }

            if (isPlayIndexExtension)
            {
                // Library AI — keyword index over the "Library" folder libraries.
                MileNor.Core.Interfaces.IPlayLibraryIndexService existingIndex;

                // The guard means that a repeated call, such as the one after license activation,
                // keeps the first index and does not subscribe Settings_LibraryChanged a second
                // time; without it each activation would add another handler.
                if (!ServiceRegistry.TryGet<MileNor.Core.Interfaces.IPlayLibraryIndexService>(out existingIndex))
                {
                    // The library and column-set catalog are passed as delegates, so the index
                    // reads the current settings each time it calls them instead of values
                    // captured now. The catalog skips null column-set lists and flattens the rest:
                    // lists {A,B}, null and {C} yield A, B, C.
                    var index = new MileNor.Core.Indexing.PlayLibraryIndexService(
                        libraryProvider: () => ServiceRegistry.SettingsService.Default.Libraries["Library"],
                        appLocalDataPath: ServiceRegistry.AddInEnvironment.AppLocalDataPath,
                        columnSetCatalogProvider: () =>
                            ServiceRegistry.SettingsService.Default.AddInColumnSets.Values
                                           .Where(static v => v != null)
                                           .SelectMany(static v => v),
                        fileReader: new MileNor.Core.Indexing.AsposePlayFileReader(),
                        log: null,
                        documentsPath: ServiceRegistry.AddInEnvironment.AppDocumentsPath);

                    ServiceRegistry.Add<MileNor.Core.Interfaces.IPlayLibraryIndexService>(index);
                    // Subscribed after the index is registered, so the handler's TryGet can find
                    // it when a library changes.
                    ServiceRegistry.Get<MileNor.Playbook.Interfaces.IPlaybookSettings>()
                        .LibraryChanged += Settings_LibraryChanged;
                }

                // Sits outside the guard, so it is added on every call while PlayIndex is
                // licensed.
                ServiceRegistry.Add<MileNor.Core.Interfaces.ILibraryAIService>(new LibraryAIService());
            }

            // Cut-Up Generator
            if (ServiceRegistry.LicensingService.HasExtension(MileNor.Core.Enums.ExtensionTypes.CutupGenerator))
            {
                // The cut-up generator controller is registered only for its own extension; the
                // matching UI controller was registered by the host overload regardless of
                // license.
                ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.ICutupGeneratorController>(new CutupGeneratorController());
            }
        }

        /// <summary>
        /// Only changes to the "Library" folder mark the index stale. A null e makes FolderType
        /// null, which fails the comparison, and an unregistered index service is skipped.
        /// </summary>
        private static void Settings_LibraryChanged(object sender, MileNor.Core.Models.LibraryChangeEventArgs e)
        {
            // Filter to library folder only — other folder changes do not invalidate the play index
            if ((e?.FolderType == "Library") &&
                (ServiceRegistry.TryGet<MileNor.Core.Interfaces.IPlayLibraryIndexService>(out var svc)))
            {
                svc.MarkStale();
            }
        }

        /// <summary>
        /// Passes the host's startup-complete signal on to the registry.
        /// </summary>
        public static void StartupComplete()
        {
            ServiceRegistry.StartupComplete();
        }

        /// <summary>
        /// Passes the start of shutdown on to the registry.
        /// </summary>
        internal static void BeginShutdown()
        {
            ServiceRegistry.BeginShutdown();
        }

        /// <summary>
        /// Runs on the UI thread when a form exists. Turning off both auto-open flags and saving
        /// keeps the panes from reopening on the next start; each step uses TryGet, so a service
        /// that was never registered is simply skipped.
        /// </summary>
        static void ActionLicensingService_LicenseDeactivated()
        {
            if (ServiceRegistry.TryGet<IPlaybookSettings>(out var playbookSettings))
            {
                playbookSettings.AlwaysOpenPlaybook = false;
                playbookSettings.AlwaysOpenPlayEditor = false;
                playbookSettings.Save();
            }

            if (ServiceRegistry.TryGet<IPlaybookUIController>(out var uiController))
                uiController.UpdateUI();

            if (ServiceRegistry.TryGet<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>(out var peController))
            {
                peController.HidePlayDataPane();
                peController.HidePlayEditorPane();
            }

            // Hides the integration panes of four extension kinds; panes of other extensions, such
            // as Profiler, are not touched here.
            if (ServiceRegistry.TryGet<IIntegrationUIController>(out var intController))
            {
                intController.Hide(MileNor.Core.Enums.ExtensionTypes.Hudl);
                intController.Hide(MileNor.Core.Enums.ExtensionTypes.QwikCut);
                intController.Hide(MileNor.Core.Enums.ExtensionTypes.Telestrator);
                intController.Hide(MileNor.Core.Enums.ExtensionTypes.HudlIq);
            }
        }

        /// <summary>
        /// Re-running RegisterExtensionServices adds services for extensions the new license
        /// enables, and the PlayIndex guard keeps the index and its LibraryChanged handler from
        /// being added twice. UpdateUI then refreshes the UI against the new license.
        /// </summary>
        static void ActionLicensingService_LicenseActivated()
        {
            RegisterExtensionServices();

            if (ServiceRegistry.TryGet<IPlaybookUIController>(out var uiController))
                uiController.UpdateUI();
        }
    }
}
