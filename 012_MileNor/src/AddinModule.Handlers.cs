/*
 * Connects the add-in's life cycle, host events and ribbon to its controllers. AddinInitialize
 * must run first: it registers the services, starts the licence manager and builds the Visio or
 * PowerPoint controllers that every later handler calls. Host events and ribbon clicks each pass
 * the work to PlaybookController, TemplateController, PlayController, an import controller or
 * PanelMenuController, and most then call UpdateMenuUI so the ribbon follows the licence and the
 * selection. Settings.Default is the shared store: handlers read their options from it and usually
 * save right after a change. The online licence check reports back later as a posted window
 * message, which re-enables the ribbon.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Hudl;
using MileNor.Core.Models;
using MileNor.Core.QwikCut;
using MileNor.Core.ThunderCloud;
using MileNor.Forms;
using MileNor.Helpers;
using MileNor.TaskPanels;
using MileNor.PowerPoint.Controllers;
using MileNor.Visio.Controllers;
using PPT = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Visio;

namespace MileNor
{
    // The module's start, shutdown, messages and the ribbon handlers that the Designer wires and no
    // other partial holds. Each hands on to the controllers that the Helpers/ factories create.
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Stays null until the ribbon has loaded, so UpdateMenuUI's Invalidate does nothing before
        /// that.
        /// </summary>
        private IRibbonUI ribbon = null;

        /// <summary>
        /// The fill options of the Play group's check boxes and alignment, read at each use so that a
        /// handler always works with what the ribbon shows.
        /// </summary>
        public FillOptions FillOptions
        {
            // Example for LantatraPlayId: with a mapping of lantatra.lantatra_playid to PlayID the
            // column is PlayID. With no mapping dictionary the ?. yields null, null == true is
            // false, and the key itself is used.
            get
            {
                // A new FillOptions is built on every read. LearnToWin and video export set
                // FlipDrawingLos on their own copy, and the next read starts again from the ribbon
                // and settings.
                return new FillOptions()
                {
                    UseFileName = adxRibbonCheckBoxUseFilename.Pressed,
                    DoNotResizeFont = adxRibbonCheckBoxDoNotResizeFont.Pressed,
                    UsePlayTitleStyle = adxRibbonCheckBoxUsePlayTitleStyle.Pressed,
                    AlignPlay = Settings.Default.Alignment,
                    UsePerformanceFeatures = Settings.Default.UsePerformanceFeatures,
                    EnsureLineStyle = Settings.Default.EnsureLineStyle,
                    SkipMarginResize = Settings.Default.SkipMarginResize,
                    UseLegacySizeCalculation = Settings.Default.UseLegacySizeCalculation,
                    BringPlayToFront = Settings.Default.BringPlayToFront,
                    SendPlayToBack = Settings.Default.SendPlayToBack,
                    PlayFullScreen = Settings.Default.PlayVideoFullScreen,
                    AddBackground = Settings.Default.AddBackgroundImage,
                    ExcludeBackground = Settings.Default.ExcludeBackgroundImage,
                    ShowRefresh = Settings.Default.ShowRefresh,
                    ExportSlideSize = Settings.Default.VideoExportSlideSize,
                    // The play data column holding the LANTATRA play id, by which Catapult's Refresh Play Data finds the play, as Data File Settings names it (its default until set).
                    LantatraPlayId = Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings?.TryGetValue("lantatra.lantatra_playid", out string playIdColumn) == true ? playIdColumn : "lantatra.lantatra_playid",
                };
            }
        }

        /// <summary>
        /// The order matters. Services go into ServiceRegistry before Initialize and before the
        /// licence manager that reads them. PanelMenuController comes before the factories that
        /// receive it. PlaybookController and TemplateController come before DownloadFile, which
        /// reads their folders.
        /// </summary>
        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            // The services that the licence manager reads through ServiceRegistry, as the Playbook add-in's Startup registers them.
            string version = GetType().Assembly.GetName().Version.ToString();
            // Under Visio the environment gets HostApplication cast to the Visio Application;
            // every other host type takes the PowerPointApp branch.
            MileNor.Core.ServiceRegistry.Add<MileNor.Core.Interfaces.IAddInEnvironment>(HostType == ADXOfficeHostApp.ohaVisio
                ? new MileNor.Playbook.Addin.AddInEnvironment((Microsoft.Office.Interop.Visio.Application)HostApplication, AddinName, version, AddinName)
                : new MileNor.Playbook.Addin.AddInEnvironment(PowerPointApp, AddinName, version, AddinName));
            MileNor.Core.ServiceRegistry.Add<MileNor.Core.Interfaces.IConfigurationService>(new MileNor.Services.MileNorConfigurationService());
            // The partners' Export Data writes its workbook through the export service, as Startup registers it.
            MileNor.Core.ServiceRegistry.Add<MileNor.Core.Interfaces.IExportDataTableService>(new MileNor.Core.Services.ExportDataTableService());
            // The host application, as Startup hands it: the settings dialog lists the Visio stencils of its install.
            MileNor.Core.ServiceRegistry.Add<MileNor.Core.Interfaces.IOfficeApplicationService>(HostType == ADXOfficeHostApp.ohaVisio
                ? new MileNor.Core.Services.OfficeApplicationService((Microsoft.Office.Interop.Visio.Application)HostApplication) : new MileNor.Core.Services.OfficeApplicationService(PowerPointApp));
            // Initialize is called only after the four Add calls above and is handed the saved
            // settings object.
            MileNor.Core.ServiceRegistry.Initialize(Settings.Default);
            // MessageHandler keeps both host applications as static state, set before any
            // controller that reports through it is created.
            MessageHandler.PowerPointApp = PowerPointApp;
            MessageHandler.VisioApp = VisioApp;

            // The completion handler is attached before LoadLicense, so no completion raised from
            // there is missed.
            licenseManager = new LicenseManager();
            // PostMessage queues the result on the add-in's own message window instead of touching
            // the ribbon from the check's callback. AddinModule_OnSendMessage picks it up.
            licenseManager.OnlineLicenseCheckCompleted += (s, args) => PostMessage(WM_USER_LICENSECHECKCOMPLETE, IntPtr.Zero, IntPtr.Zero);
            licenseManager.LoadLicense();

            LibraryFileManager = new LibraryFileManager(false);
            // The panes manager and both ribbon tabs are handed to the factory, and the controller
            // it returns is passed on to the playbook and template factories below.
            PanelMenuController = PanelMenuControllerFactory.Create(HostType, adxPowerPointTaskPanesManager, adxRibbonTabMain, adxRibbonTabTemplate);
            PlaybookController = PlayBookControllerFactory.Create(HostType, HostApplication, licenseManager, PanelMenuController, LibraryFileManager);
            TemplateController = TemplateControllerFactory.Create(HostType, HostApplication, licenseManager, PanelMenuController);
            // Only the Visio and PowerPoint hosts get controllers here. For any other host type
            // these six controllers are not set by this switch.
            switch (HostType)
            {
                case ADXOfficeHostApp.ohaVisio:
                    // Each host's play controller is told whether the other Office application is
                    // installed, checked by its ProgID.
                    PlayController = new VisioPlayController(VisioApp, ApplicationHelper.IsOfficeAppInstalledByProgId("Powerpoint.Application"));
                    PlayEditorController = new VisioPlayEditorController(VisioApp, licenseManager);
                    LANTATRAImportController = new VisioLANTATRAImportController(VisioApp, licenseManager);
                    PMPImportController = new VisioPMPImportController(VisioApp, licenseManager);
                    GAEImportController = new VisioGAEImportController(VisioApp, licenseManager);
                    TwoMWImportController = new VisioTwoMWImportController(VisioApp, licenseManager);
                    break;
                case ADXOfficeHostApp.ohaPowerPoint:
                    PlayController = new PowerPointPlayController(PowerPointApp, ApplicationHelper.IsOfficeAppInstalledByProgId("Visio.Application"));
                    PlayEditorController = new PowerPointPlayEditorController(PowerPointApp, licenseManager);
                    LANTATRAImportController = new PowerPointLANTATRAImportController(PowerPointApp, licenseManager);
                    PMPImportController = new PowerPointPMPImportController(PowerPointApp, licenseManager);
                    GAEImportController = new PowerPointGAEImportController(PowerPointApp, licenseManager);
                    TwoMWImportController = new PowerPointTwoMWImportController(PowerPointApp, licenseManager);
                    break;
            }
            // The log handler gets the folder and path of the settings file. From the next line
            // on, MessageHandler logs through this instance.
            LogMessageHandler = new LogMessage(PlaybookController, licenseManager, Path.GetDirectoryName(Settings.FilePath), Settings.FilePath, null);
            MessageHandler.LogMessage = LogMessageHandler;
            // Downloads go under Documents\MileNor4\Downloads. The drawing, template, images,
            // shape library and drawing library folders are passed as their values at this moment.
            DownloadFile = new DownloadFile(licenseManager, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor4", "Downloads"),
                PlaybookController.DrawingFolder, TemplateController.TemplateFolder, Settings.Default.ImagesPath,
                Settings.Default.PlayEditorSettings.ShapeLibraryFolder, Settings.Default.PlayEditorSettings.DrawingLibraryFolder, null);
            // Any later change of TemplateFolder, from the settings dialog or the folder launcher,
            // reloads the template gallery through this handler.
            TemplateController.TemplatePathChanged += (s, args) => LoadTemplateGallery();
            // The Type combo gets the slot types once, at start. Only the heading combos are
            // filled again later.
            Fill(adxRibbonComboBoxType, TemplateController.GetTypes());
        }

        /// <summary>
        /// The ribbon check boxes take their saved states here, once start-up is complete.
        /// CheckLicense then sets Enabled before the gallery and the ribbon state are loaded.
        /// </summary>
        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            adxRibbonCheckBoxUseFilename.Pressed = Settings.Default.UseFileNameForTitle;
            adxRibbonCheckBoxDoNotResizeFont.Pressed = Settings.Default.DoNotResuzeFont;
            adxRibbonCheckBoxUsePlayTitleStyle.Pressed = Settings.Default.UsePlayTitleStyle;
            // UseLettering is not part of FillOptions: the Start Number handler reads the box
            // directly. ResetNumbering is also written back by its own click handler.
            adxRibbonCheckBoxUseLettering.Pressed = Settings.Default.UseLettering;
            adxRibbonCheckBoxResetNumbering.Pressed = Settings.Default.ResetNumbering;
            // The licence decides what is enabled: an unlicensed copy keeps the panels closed.
            licenseManager.CheckLicense();
            // This Enabled value can change again when the online check posts its completion
            // message.
            this.Enabled = licenseManager.IsLicensed;
            LoadTemplateGallery();
            UpdateMenuUI();
        }

        /// <summary>
        /// shuttingDown is set first, so a licence message or an UpdateMenuUI call during shutdown
        /// no longer touches the ribbon. Settings are saved before the playbook controller unloads.
        /// </summary>
        private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
        {
            shuttingDown = true;
            Settings.Default.Save();
            PlaybookController?.Unload();
        }

        /// <summary>
        /// Every error that Add-in Express reports goes to MessageHandler with the host's name.
        /// Marking it handled keeps it from going on to the framework's own handling.
        /// </summary>
        private void AddinModule_OnError(ADXErrorEventArgs e)
        {
            MessageHandler.HandleException(Utility.HostTypeToString(HostType), e.ADXError.Message, e.ADXError);
            e.Handled = true;
        }

        /// <summary>
        /// Only the licence-complete message posted from AddinInitialize is acted on. After
        /// shutdown has begun it is ignored.
        /// </summary>
        private void AddinModule_OnSendMessage(object sender, ADXSendMessageEventArgs e)
        {
            if (e.Message == WM_USER_LICENSECHECKCOMPLETE && !shuttingDown)
            {
                this.Enabled = licenseManager.IsLicensed;
                UpdateMenuUI();
            }
        }

        private void AddinModule_OnRibbonLoaded(object sender, IRibbonUI ribbon)
        {
            this.ribbon = ribbon;
        }

        /// <summary>
        /// Brings the ribbon in step with the licence, its extensions and the host's selection.
        /// </summary>
        internal void UpdateMenuUI()
        {
            // Returns while shutting down, or before AddinInitialize has created the licence
            // manager.
            if (shuttingDown || licenseManager == null) return;
            bool licensed = licenseManager.IsLicensed;
            // The licensing button shows when the copy is unlicensed or on trial. A full licence
            // hides it.
            adxRibbonButtonLicensing.Visible = !licensed || licenseManager.IsTrial;
            adxRibbonButtonExpire.Visible = adxRibbonSeparatorExpiring.Visible = licenseManager.ShowExpiringLicense;
            adxRibbonButtonNewVersion.Visible = adxRibbonSeparatorNewVersion.Visible = licenseManager.ShowUpdateAvailable;
            // Each partner tab needs both a valid licence and its own extension flag, so an
            // unlicensed copy hides them all whatever the flags say.
            adxRibbonTabStatusPro.Visible = licensed && licenseManager.AllowStatusProExtension;
            adxRibbonTabJALRITECExtensions.Visible = licensed && licenseManager.AllowJALRITECExtension;
            adxRibbonTabLearnToWin.Visible = licensed && licenseManager.AllowLearnToWinExtension;
            adxRibbonTabLANTATRAImport.Visible = licensed && licenseManager.AllowLANTATRAExtension;
            adxRibbonTabPlayMakePro.Visible = licensed && licenseManager.AllowPlayMakerProExtension;
            adxRibbonTabGoArmyEdge.Visible = licensed && licenseManager.AllowGoArmyEdgeExtension;
            adxRibbonTabHudl.Visible = licensed && licenseManager.AllowHudlExtension;
            adxRibbonTabCatapult.Visible = licensed && licenseManager.AllowCatapultExtension;
            adxRibbonTabQwikCut.Visible = licensed && licenseManager.AllowQuickCutExtension;
            adxRibbonButtonPlayEditor.Visible = licensed && licenseManager.AllowPlayEditorExtension;
            // These edit buttons are set only when the host switch built a PlayController.
            if (PlayController != null)
            {
                adxRibbonButtonEditPlay.Enabled = licensed;
                // JALRITEC's drawing edits are enabled as Go Army Edge's of the same kind (the tab is the licence's).
                adxRibbonButtonJALRITECExtensionsSwapEnds.Enabled = adxRibbonButtonJALRITECExtensionsViewEnds.Enabled = adxRibbonButtonJALRITECExtensionsFlip.Enabled = adxRibbonButtonJALRITECExtensionsSettings.Enabled = true;
            }
            // Only the concrete PlayBookController takes FillOptions. Each refresh pushes the
            // ribbon's current choices to it.
            if (PlaybookController is PlayBookController playBookController)
            {
                playBookController.FillOptions = FillOptions;
            }
            if (TemplateController != null)
            {
                // The template editor: a selected box takes the group and type typed in, and the heading of the data
                // source that the type names (its combo shows for that type only).
                adxRibbonButtonAddContainer.Enabled = true;
                // Apply, Clear, the group number and the type combo are enabled only when
                // IsOneShapeSelected reports exactly one shape. Add Container stays enabled in all
                // cases.
                adxRibbonButtonApply.Enabled = adxRibbonButtonClear.Enabled = adxRibbonEditBoxGroupNo.Enabled = adxRibbonComboBoxType.Enabled = TemplateController.IsOneShapeSelected;
                // Example: with Type set to Hudl only the Hudl headings combo is shown and
                // enabled. With Type set to Title no key matches, and all five combos are hidden.
                foreach (var heading in Headings) heading.Value.Visible = heading.Value.Enabled = heading.Key == adxRibbonComboBoxType.Text;
                // A heading combo is filled when its type is shown and it is still empty. A
                // service that is not connected gives null, which leaves the combo empty, so a
                // later refresh tries again.
                if (Heading(adxRibbonComboBoxType.Text) is ADXRibbonComboBox shown && shown.Items.Count == 0) Fill(shown, HeadingItems(adxRibbonComboBoxType.Text));
            }
            // Invalidate makes the host read every control's state again. Before the ribbon loads,
            // the null check skips it.
            ribbon?.Invalidate();
        }

        /// <summary>The folder of the host's page templates.</summary>
        public string TemplatePath => TemplateController.TemplateFolder;

        /// <summary>
        /// Upload Playbook, View Jobs and the jobs separator follow the flag the caller passes.
        /// </summary>
        internal void UpdateHudlTab(bool supportsUpload)
        {
            adxRibbonButtonHudlUploadPlaybook.Visible = supportsUpload;
            adxRibbonButtonHudlViewJobs.Visible = adxRibbonButtonHudlJobsSeparator.Visible = supportsUpload;
        }

        /// <summary>
        /// The options menu is built once: later creations return at the settingsButton check, so
        /// no button is added twice. The Downloads button's visibility is taken from the licence at
        /// that first creation only.
        /// </summary>
        private void adxRibbonMenuOptions_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            if (settingsButton != null) return;
            settingsButton = new ADXRibbonButton(this.components) { Caption = "Settings", Id = "adxRibbonButtonMenuSettings" };
            settingsButton.OnClick += (s, c, p) => ShowApplicationSettings();
            messageButton = new ADXRibbonButton(this.components) { Caption = "Send Log", Id = "adxRibbonButtonMenuMessage" };
            // Send Log uses the LogMessage instance made in AddinInitialize.
            messageButton.OnClick += (s, c, p) => LogMessageHandler.SendLog();
            downloadButton = new ADXRibbonButton(this.components) { Caption = "Downloads", Id = "adxRibbonButtonMenuDownload", Visible = licenseManager.ShowDownloads };
            downloadButton.OnClick += (s, c, p) => DownloadFile?.ShowDownloads();
            knowledgebaseButton = new ADXRibbonButton(this.components) { Caption = "Knowledge Base", Id = "adxRibbonButtonMenuKnowledgebase" };
            adxRibbonMenuOptions.Controls.Add(settingsButton);
            adxRibbonMenuOptions.Controls.Add(messageButton);
            adxRibbonMenuOptions.Controls.Add(downloadButton);
            adxRibbonMenuOptions.Controls.Add(knowledgebaseButton);
        }

        /// <summary>
        /// The settings dialog, filled from this host's settings; OK writes its values back, saves them and puts them in
        /// effect (the template and drawing folders, the ribbon's check boxes); Cancel changes nothing.
        /// </summary>
        private void ShowApplicationSettings()
        {
            // visio decides which host-specific settings (template path, default template, drawing
            // path, stencils) the dialog shows and gets back. All other values are shared by both
            // hosts.
            var visio = HostType == ADXOfficeHostApp.ohaVisio;
            var settings = Settings.Default;
            using (var form = new MileNor.Forms.ApplicationSettings())
            {
                form.TemplateSearchFilter = TemplateController.TemplateSearchFilter;
                form.TemplatePath = TemplatePath;
                form.UserDefaultTemplate = visio ? settings.UseDefaultTemplateVisio : settings.UseDefaultTemplatePowerPoint;
                form.DefaultTemplate = visio ? settings.DefaultTemplateVisio : settings.DefaultTemplatePowerPoint;
                form.PlayPath = PlaybookController.DrawingFolder;
                form.ResetNumberingAllPages = settings.ResetNumbering;
                form.UseFilenameforTitle = settings.UseFileNameForTitle;
                form.DoNotResisizeFont = settings.DoNotResuzeFont;
                form.UsePlayTitleStyle = settings.UsePlayTitleStyle;
                form.UsePerformanceFeatures = settings.UsePerformanceFeatures;
                form.EnsureLineStyle = settings.EnsureLineStyle;
                form.SkipMarginResize = settings.SkipMarginResize;
                form.UseLegacySizeCalculation = settings.UseLegacySizeCalculation;
                form.ShowRefresh = settings.ShowRefresh;
                form.BringPlayToFront = settings.BringPlayToFront;
                form.SendPlayToBack = settings.SendPlayToBack;
                form.Align = settings.Alignment;
                form.ShowPreview = settings.ShowPreview;
                form.ImagesPath = settings.ImagesPath;
                form.VideosPath = settings.VideosPath;
                form.PlayVideoFullScreen = settings.PlayVideoFullScreen;
                form.PlayBackgroundImage = settings.BackgroundImage;
                form.AddBackgroundImage = settings.AddBackgroundImage;
                form.ExcludeBackgroundImage = settings.ExcludeBackgroundImage;
                form.PrefixHubImageNames = settings.PrefixHubImageNames;
                form.UseRemote = settings.FFMpegUseRemote;
                form.LogVideo = settings.FFMpegLogVideo;
                form.UseShellExecute = settings.FFMpegUseShellExecute;
                // PowerPoint-only settings are enabled only outside Visio, and stencil selection
                // only in Visio.
                form.EnablePowerPointSettings = !visio;
                form.AllowStencilSelection = visio;
                // Each stencil found is marked Selected when its file path is in the saved
                // SelectedStencils.
                if (visio) form.Stencils = MileNor.Visio.Helpers.VisioStencilHelper.GetStencils().Select(s => { s.Selected = settings.SelectedStencils.Contains(s.FilePath); return s; }).ToList();
                // Any result but OK returns here, before any setting is written.
                if (form.ShowDialog() != DialogResult.OK) return;

                // Only the active host's template, default template, drawing path and stencil
                // settings are written. The other host's values are kept.
                if (visio) { settings.TemplatePathVisio = form.TemplatePath; settings.UseDefaultTemplateVisio = form.UserDefaultTemplate; settings.DefaultTemplateVisio = form.DefaultTemplate; settings.DrawingPathVisio = form.PlayPath; settings.SelectedStencils = form.SelectedStencils; }
                else { settings.TemplatePathPowerPoint = form.TemplatePath; settings.UseDefaultTemplatePowerPoint = form.UserDefaultTemplate; settings.DefaultTemplatePowerPoint = form.DefaultTemplate; settings.DrawingPathPowerPoint = form.PlayPath; }
                settings.ResetNumbering = form.ResetNumberingAllPages;
                settings.UseFileNameForTitle = form.UseFilenameforTitle;
                settings.DoNotResuzeFont = form.DoNotResisizeFont;
                settings.UsePlayTitleStyle = form.UsePlayTitleStyle;
                settings.UsePerformanceFeatures = form.UsePerformanceFeatures;
                settings.EnsureLineStyle = form.EnsureLineStyle;
                settings.SkipMarginResize = form.SkipMarginResize;
                settings.UseLegacySizeCalculation = form.UseLegacySizeCalculation;
                settings.ShowRefresh = form.ShowRefresh;
                settings.BringPlayToFront = form.BringPlayToFront;
                settings.SendPlayToBack = form.SendPlayToBack;
                settings.Alignment = form.Align;
                settings.ShowPreview = form.ShowPreview;
                settings.ImagesPath = form.ImagesPath;
                settings.VideosPath = form.VideosPath;
                settings.PlayVideoFullScreen = form.PlayVideoFullScreen;
                settings.BackgroundImage = form.PlayBackgroundImage;
                settings.AddBackgroundImage = form.AddBackgroundImage;
                settings.ExcludeBackgroundImage = form.ExcludeBackgroundImage;
                settings.PrefixHubImageNames = form.PrefixHubImageNames;
                settings.FFMpegUseRemote = form.UseRemote;
                settings.FFMpegLogVideo = form.LogVideo;
                settings.FFMpegUseShellExecute = form.UseShellExecute;
                // All values are saved in one go, before the lines below put them into effect.
                settings.Save();

                // Setting TemplateFolder raises TemplatePathChanged, which reloads the gallery,
                // even when the path has not changed.
                TemplateController.TemplateFolder = form.TemplatePath;
                PlaybookController.DrawingFolder = form.PlayPath;
                // The ribbon boxes and the alignment combo are set from the saved values so that
                // they match the dialog. UseLettering is not in the dialog and keeps its state.
                adxRibbonCheckBoxUseFilename.Pressed = settings.UseFileNameForTitle;
                adxRibbonCheckBoxDoNotResizeFont.Pressed = settings.DoNotResuzeFont;
                adxRibbonCheckBoxUsePlayTitleStyle.Pressed = settings.UsePlayTitleStyle;
                adxRibbonCheckBoxResetNumbering.Pressed = settings.ResetNumbering;
                adxRibbonComboBoxAlign.Text = settings.Alignment;
                UpdateMenuUI();
            }
        }

        #region Host events
        /// <summary>
        /// A new or opened presentation gets its panels registered. Its panels are task panes of
        /// the PowerPoint panes manager, so the three frames are null.
        /// </summary>
        private void adxPowerPointAppEvents_NewPresentation(object sender, object hostObj) { PanelMenuController.OpenHostObj(hostObj, null, null, null); UpdateMenuUI(); }
        private void adxPowerPointAppEvents_PresentationOpen(object sender, object hostObj) { PanelMenuController.OpenHostObj(hostObj, null, null, null); UpdateMenuUI(); }
        /// <summary>
        /// PowerPoint and Visio selection changes both go through SelectionChanged below.
        /// </summary>
        private void adxPowerPointAppEvents_WindowSelectionChange(object sender, object hostObj) { SelectionChanged(hostObj); }
        /// <summary>
        /// Visio has no task panes of its own: each drawing window gets frames holding the add-in's panels.
        /// </summary>
        private void adxVisioAppEvents_WindowOpened(object sender, object hostObj)
        {
            // Each opened drawing window gets new panel instances in their own frames: first main,
            // template and shapes, then one frame for each partner panel, registered under its
            // ExtensionTypes value.
            PanelMenuController.OpenHostObj(hostObj, new VisioPanelFrame(new MainPanel()), new VisioPanelFrame(new TemplatePanel()), new VisioPanelFrame(new ShapesPanel()));
            PanelMenuController.OpenHostObj(hostObj, ExtensionTypes.Catapult, new VisioPanelFrame(new CatapultPanel()));
            PanelMenuController.OpenHostObj(hostObj, ExtensionTypes.Hudl, new VisioPanelFrame(new HudlPanel()));
            PanelMenuController.OpenHostObj(hostObj, ExtensionTypes.QwikCut, new VisioPanelFrame(new QwikCutPanel()));
            UpdateMenuUI();
        }
        /// <summary>
        /// Closing a window lets the panel controller free that window's frames.
        /// </summary>
        private void adxVisioAppEvents_BeforeWindowClosed(object sender, object hostObj) { PanelMenuController.CloseHostObj(hostObj); }
        /// <summary>
        /// Changing the window or the page tells the playbook controller which view is now current,
        /// then refreshes the ribbon.
        /// </summary>
        private void adxVisioAppEvents_WindowActivated(object sender, object hostObj) { PlaybookController.ViewChanged(hostObj); UpdateMenuUI(); }
        private void adxVisioAppEvents_WindowTurnedToPage(object sender, object hostObj) { PlaybookController.ViewChanged(hostObj); UpdateMenuUI(); }
        private void adxVisioAppEvents_SelectionChanged(object sender, object hostObj) { SelectionChanged(hostObj); }

        /// <summary>
        /// Every controller sees the new selection before the ribbon reads TemplateController's
        /// active group and type, because those values describe the shape just selected.
        /// </summary>
        private void SelectionChanged(object hostObj)
        {
            PlaybookController.SelectionChanged(hostObj);
            TemplateController.SelectionChanged(hostObj);
            PlayController?.SelectionChanged(hostObj);
            PlayEditorController?.SelectionChanged(hostObj);
            adxRibbonEditBoxGroupNo.Text = TemplateController.ActiveGroupNo;
            adxRibbonComboBoxType.Text = TemplateController.ActiveType;
            // The heading combo of the selected box's type shows the box's extended type. Types
            // without a combo, such as Count or Title, set none.
            if (Heading(TemplateController.ActiveType) is ADXRibbonComboBox heading) heading.Text = TemplateController.ActiveTypePlayInfo;
            UpdateMenuUI();
        }

        /// <summary>The heading combo of each data source that a box's type can name.</summary>
        private Dictionary<string, ADXRibbonComboBox> Headings => new Dictionary<string, ADXRibbonComboBox>
        {
            { "PlayInfo", adxRibbonComboBoxTypePlayInfo }, { "Catapult", adxRibbonComboBoxCatapultHeadings }, { "Hudl", adxRibbonComboBoxHudlHeadings },
            { "QwikCut", adxRibbonComboBoxQwikCutHeadings }, { "DataFile", adxRibbonComboBoxDataFileHeadings },
        };

        /// <summary>
        /// Looks up a type's heading combo, giving null for a null or unknown type instead of
        /// throwing. Headings builds a new dictionary on every call.
        /// </summary>
        private ADXRibbonComboBox Heading(string type) => type != null && Headings.TryGetValue(type, out var heading) ? heading : null;

        /// <summary>
        /// The headings that a type's combo lists: a LANTATRA play's info, the columns of the signed-in Catapult, Hudl
        /// and QwikCut services (those their panels show), the LANTATRA data file's columns.
        /// </summary>
        private IEnumerable<string> HeadingItems(string type)
        {
            // This is reached only through UpdateMenuUI for one of the five Headings keys, so the
            // default case serves DataFile.
            switch (type)
            {
                case "PlayInfo": return TemplateController.GetTypesLANTATRA();
                // Only the keys, the headings themselves, are listed. GetTypes drops empty and
                // duplicate field keys, so each heading appears once.
                case "Catapult": return ThunderCloudAPIService.IsConnected ? TemplateController.GetTypesCatapult(ThunderCloudAPIService.Columns.Select(c => c.FieldKey)).Keys : null;
                case "Hudl": return HudlAPIService.IsConnected ? TemplateController.GetTypesHudl(HudlAPIService.Columns.Select(c => c.FieldKey)).Keys : null;
                case "QwikCut": return QwikCutAPIService.IsConnected ? TemplateController.GetTypesQwikCut(QwikCutAPIService.Columns.Select(c => c.FieldKey)).Keys : null;
                // With no LANTATRA settings the ?. gives null, and Fill leaves the combo empty.
                default: return Settings.Default.LANTATRASettings?.DataFileColumns;
            }
        }

        /// <summary>
        /// Clears first, so a refill replaces the items. Ids are the combo's id plus the item's
        /// index: the first item of combo X gets X_0, the third X_2. Null items leave the combo
        /// empty.
        /// </summary>
        private static void Fill(ADXRibbonComboBox comboBox, IEnumerable<string> items)
        {
            comboBox.Items.Clear();
            foreach (var item in items ?? Enumerable.Empty<string>())
                comboBox.Items.Add(new ADXRibbonItem { Caption = item, Id = comboBox.Id + "_" + comboBox.Items.Count });
        }
        #endregion

        #region Home and panels
        /// <summary>
        /// Each toggle flips the controller's visibility from its current value. The pressed
        /// argument is not used.
        /// </summary>
        private void adxRibbonButtonToggle_OnClick(object sender, IRibbonControl control, bool pressed) { PanelMenuController.MainVisible = !PanelMenuController.MainVisible; }
        private void adxRibbonButtonTemplate_OnClick(object sender, IRibbonControl control, bool pressed) { PanelMenuController.TemplateVisible = !PanelMenuController.TemplateVisible; }
        /// <summary>
        /// The shapes and drawings panel toggles in the active window only, found by its id.
        /// </summary>
        private void adxRibbonButtonPlayEditor_OnClick(object sender, IRibbonControl control, bool pressed) { PanelMenuController.ToggleShapesDrawings(ActiveWindowId); }
        /// <summary>
        /// After the licence dialog closes, Enabled and the ribbon are refreshed from the licence's
        /// new state.
        /// </summary>
        private void adxRibbonButtonLicensing_OnClick(object sender, IRibbonControl control, bool pressed) { licenseManager.ManageLicense(Settings.Default.CloudEnvironment); this.Enabled = licenseManager.IsLicensed; UpdateMenuUI(); }
        private void adxRibbonButtonNewVersion_OnClick(object sender, IRibbonControl control, bool pressed) { DownloadFile?.InstallNewVersion(); }
        #endregion

        #region Template
        /// <summary>
        /// The gallery lists the page templates of the template folder; the one picked is the template that
        /// new pages of the playbook get.
        /// </summary>
        private void adxRibbonGalleryTemplate_OnAction(object sender, IRibbonControl Control, string selectedId, int selectedIndex)
        {
            // The template list is read again on each pick, so the index is checked against it. If
            // the folder changed since the gallery was filled, an index past the list's end is
            // ignored.
            var templates = GetPageTemplates();
            if (selectedIndex >= 0 && selectedIndex < templates.Count)
            {
                ((PlayBookController)PlaybookController).SelectedTemplate = templates[selectedIndex];
                adxRibbonGalleryTemplate.ScreenTip = Path.GetFileNameWithoutExtension(templates[selectedIndex].Filename);
            }
        }

        private List<TemplateFile> GetPageTemplates()
        {
            // A missing template folder gives an empty list instead of a directory error.
            return Directory.Exists(TemplatePath) ? TemplateFile.GetPageTemplates(TemplatePath, TemplateController.TemplateSearchFilter).ToList() : new List<TemplateFile>();
        }

        private void LoadTemplateGallery()
        {
            // The gallery is rebuilt from scratch. Ids follow the item index (template0,
            // template1, ...), so OnAction's selectedIndex matches the position in
            // GetPageTemplates as long as the folder has not changed.
            adxRibbonGalleryTemplate.Items.Clear();
            foreach (var template in GetPageTemplates())
            {
                adxRibbonGalleryTemplate.Items.Add(new ADXRibbonItem { Caption = Path.GetFileNameWithoutExtension(template.Filename), Id = "template" + adxRibbonGalleryTemplate.Items.Count });
            }
        }
        private void adxRibbonButtonAddTemplate_OnClick(object sender, IRibbonControl control, bool pressed) { PlaybookController.AddTemplate(); }
        private void adxRibbonButtonUpdateTemplate_OnClick(object sender, IRibbonControl control, bool pressed) { PlaybookController.UpdateTemplate(); }
        private void adxRibbonButtonAddContainer_OnClick(object sender, IRibbonControl control, bool pressed) { TemplateController.AddContainer(); }
        /// <summary>
        /// Apply sends the heading combo's text as the extended type for types that have a combo,
        /// and null for the others.
        /// </summary>
        private void adxRibbonButtonApply_OnClick(object sender, IRibbonControl control, bool pressed) { TemplateController.Apply(adxRibbonEditBoxGroupNo.Text, adxRibbonComboBoxType.Text, Heading(adxRibbonComboBoxType.Text)?.Text); }
        private void adxRibbonButtonClear_OnClick(object sender, IRibbonControl control, bool pressed) { TemplateController.Clear(); }
        /// <summary>
        /// The edit box and combos store the text typed in, because other handlers read it later. A
        /// change of type also refreshes which heading combo is shown.
        /// </summary>
        private void adxRibbonEditBoxGroupNo_OnChange(object sender, IRibbonControl Control, string text) { adxRibbonEditBoxGroupNo.Text = text; }
        private void adxRibbonComboBoxType_OnChange(object sender, IRibbonControl Control, string text) { adxRibbonComboBoxType.Text = text; UpdateMenuUI(); }
        private void adxRibbonComboBoxTypePlayInfo_OnChange(object sender, IRibbonControl Control, string text) { adxRibbonComboBoxTypePlayInfo.Text = text; }
        /// <summary>Selects the template file location: the host's setting and the template controller keep it, and the gallery is loaded from it.</summary>
        private void adxRibbonDialogBoxLauncherTemplate_OnAction(object sender, IRibbonControl control, bool pressed)
        {
            // The picker starts in the current template folder. Anything but a confirmed choice
            // changes nothing.
            var folderDialog = new FolderPicker { Title = "Select Template Folder Location", InputPath = TemplatePath };
            if (folderDialog.ShowDialog() != true) return;
            // Only the active host's path setting is written and saved. Setting TemplateFolder
            // next reloads the gallery.
            if (HostType == ADXOfficeHostApp.ohaVisio) Settings.Default.TemplatePathVisio = folderDialog.ResultPath;
            else Settings.Default.TemplatePathPowerPoint = folderDialog.ResultPath;
            Settings.Default.Save();
            TemplateController.TemplateFolder = folderDialog.ResultPath;
        }
        #endregion

        #region Page and play
        /// <summary>
        /// Renumbers while the start number is typed, passing the Use Lettering box's state along
        /// with the text.
        /// </summary>
        private void adxRibbonEditBoxStartNumber_OnChange(object sender, IRibbonControl Control, string text) { PlaybookController.UpdateNumbering(adxRibbonCheckBoxUseLettering.Pressed, text); }
        /// <summary>
        /// The choice is saved in the settings and, when a playbook is open, also set on that
        /// playbook.
        /// </summary>
        private void adxRibbonCheckBoxResetNumbering_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            Settings.Default.ResetNumbering = pressed;
            Settings.Default.Save();
            if (PlaybookController.ActivePlayBook != null) PlaybookController.ActivePlayBook.ResetNumbering = pressed;
        }
        /// <summary>
        /// Reset on all pages goes only onto the open playbook and is not saved in the settings.
        /// </summary>
        private void adxRibbonCheckBoxResetNumberingAllPages_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (PlaybookController.ActivePlayBook != null) PlaybookController.ActivePlayBook.ResetNumberingAllPages = pressed;
        }
        private void adxRibbonCheckBoxSkipPlayNumbering_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // Without a selected slot nothing happens. Otherwise the slot's flag changes and the
            // whole playbook is renumbered at once.
            if (PlaybookController.ActiveSlot != null)
            {
                PlaybookController.ActiveSlot.IsNumberingSkipped = pressed;
                PlaybookController.ActivePlayBook.UpdateNumbering();
            }
        }
        /// <summary>
        /// These handlers only store and save the setting. FillOptions reads the Pressed state of
        /// the boxes each time it is used.
        /// </summary>
        private void adxRibbonCheckBoxUseFilename_OnClick(object sender, IRibbonControl control, bool pressed) { Settings.Default.UseFileNameForTitle = pressed; Settings.Default.Save(); }
        private void adxRibbonCheckBoxDoNotResizeFont_OnClick(object sender, IRibbonControl control, bool pressed) { Settings.Default.DoNotResuzeFont = pressed; Settings.Default.Save(); }
        private void adxRibbonCheckBoxUsePlayTitleStyle_OnClick(object sender, IRibbonControl control, bool pressed) { Settings.Default.UsePlayTitleStyle = pressed; Settings.Default.Save(); }
        private void adxRibbonComboBoxAlign_OnChange(object sender, IRibbonControl Control, string text) { Settings.Default.Alignment = text; Settings.Default.Save(); }
        /// <summary>
        /// Edit and Save As pass a list copy of the saved stencils and the current fill options.
        /// </summary>
        private void adxRibbonButtonEditPlay_OnClick(object sender, IRibbonControl control, bool pressed) { PlaybookController.EditActivePlay(Settings.Default.SelectedStencils.ToList(), FillOptions); }
        private void adxRibbonButtonSaveAsPlay_OnClick(object sender, IRibbonControl control, bool pressed) { PlaybookController.SaveAsActivePlay(Settings.Default.SelectedStencils.ToList(), FillOptions); }
        private void adxRibbonDialogBoxLauncherPlay_OnAction(object sender, IRibbonControl control, bool pressed) { ShowApplicationSettings(); }
        private void adxRibbonButtonFlipPlaybook_OnClick(object sender, IRibbonControl control, bool pressed) { PlaybookController.FlipPlaysLos(FillOptions); }
        private void adxRibbonButtonFlipPlaybookHorizontal_OnClick(object sender, IRibbonControl control, bool pressed) { PlaybookController.FlipPlaysHash(FillOptions); }
        #endregion

        #region Drawing edit (StatusPro, JALRITEC and Go Army Edge tabs)
        private void adxRibbonButtonJALRITECExtensionsFlip_OnClick(object sender, IRibbonControl control, bool pressed) { PlayController.FlipDrawing(); }
        private void adxRibbonTabGoArmyEdgeFlipLineEndPts_OnClick(object sender, IRibbonControl control, bool pressed) { PlayController?.FlipLineEnds(); }
        #endregion

        #region Play drawing, StatusPro and JALRITEC extensions
        /// <summary>Flips the selected slot's drawing over the line of scrimmage and draws it again.</summary>
        private void adxRibbonButtonFlipDrawing_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            var slot = PlaybookController.ActiveSlot;
            // Only a filled slot can flip. The flag is toggled and RefreshActivePlay redraws with
            // it, so a second click restores the first orientation.
            if (slot != null && slot.IsFilled)
            {
                slot.IsFlippedLos = !slot.IsFlippedLos;
                PlaybookController.RefreshActivePlay(FillOptions);
            }
        }

        /// <summary>Flips the selected slot's drawing across the field (hash to hash) and draws it again.</summary>
        private void adxRibbonButtonFlipDrawingHorizontal_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            var slot = PlaybookController.ActiveSlot;
            if (slot != null && slot.IsFilled)
            {
                slot.IsFlippedHash = !slot.IsFlippedHash;
                PlaybookController.RefreshActivePlay(FillOptions);
            }
        }

        private void adxRibbonButtonStatusProSettings_OnClick(object sender, IRibbonControl control, bool pressed) { EditPlaySettings("Update StatusPro Settings"); }
        private void adxRibbonButtonJALRITECExtensionsSettings_OnClick(object sender, IRibbonControl control, bool pressed) { EditPlaySettings("Update Play Settings"); }

        /// <summary>
        /// Edits the play and parser settings stored on the active play, as the Go Army Edge settings button does
        /// with its own; Clear drops both.
        /// </summary>
        private void EditPlaySettings(string title)
        {
            // The dialog opens with the active play's own layers, play settings and parser
            // settings. OK writes both sets back together; Cancel writes nothing.
            using (var updateSettings = new PlayParserSettings(SettingsType.Play, true))
            {
                updateSettings.AvailableLayers = PlayController.AvalableLayers;
                updateSettings.Text = title;
                updateSettings.PlaySettings = PlayController.GetPlaySettings();
                updateSettings.ParserSettings = PlayController.GetParserSettings();
                if (updateSettings.ShowDialog() == DialogResult.OK)
                {
                    PlayController.SetPlaySettings(updateSettings.Clear ? null : updateSettings.PlaySettings);
                    PlayController.SetParserSettings(updateSettings.Clear ? null : updateSettings.ParserSettings);
                }
            }
        }

        private void adxRibbonGroupStatusProRoutes_OnClick(object sender, IRibbonControl control, bool pressed) { EditRouteSettings(); }
        private void adxRibbonButtonJALRITECExtensionsWRSplits_OnClick(object sender, IRibbonControl control, bool pressed) { EditRouteSettings(); }

        /// <summary>Edits the receivers' splits and route depth stored on the active play.</summary>
        private void EditRouteSettings()
        {
            // Only the route settings are shown. On OK, Clear stores null, otherwise the edited
            // receivers' settings.
            using (var updateSettings = new PlayParserSettings(SettingsType.Routes, true))
            {
                updateSettings.Text = "Update Route Settings";
                updateSettings.WRSettings = PlayController.GetWRSettings();
                if (updateSettings.ShowDialog() == DialogResult.OK)
                {
                    PlayController.SetWRSettings(updateSettings.Clear ? null : updateSettings.WRSettings);
                }
            }
        }

        /// <summary>
        /// Exports plays to StatusPro: the pages chosen, or the active play, with the saved export settings, which
        /// the dialog's choices replace.
        /// </summary>
        private void adxRibbonButtonStatusProExport_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // The dialog starts from the saved folder and settings, and it is told the page count
            // and whether LANTATRA is licensed.
            using (var playParserSettings = new PlayParserSettings(SettingsType.Play, false))
            {
                playParserSettings.Text = "Export Plays to StatusPro";
                playParserSettings.AllowLANTATRA = licenseManager.AllowLANTATRAExtension;
                playParserSettings.PageCount = ActivePageOrSlideCount;
                playParserSettings.AvailableLayers = PlaybookController.AvalableLayers;
                playParserSettings.ExportFolder = Settings.Default.StatusProExportFolder;
                playParserSettings.PlaySettings = Settings.Default.PlaySettings;
                playParserSettings.ParserSettings = Settings.Default.ParserSettings;
                if (playParserSettings.ShowDialog() == DialogResult.OK)
                {
                    // The choices are saved before exporting, so they are the defaults next time,
                    // and PlaybookController gets the same folder.
                    Settings.Default.StatusProExportFolder = playParserSettings.ExportFolder;
                    PlaybookController.StatusProExportFolder = playParserSettings.ExportFolder;
                    Settings.Default.PlaySettings = playParserSettings.PlaySettings;
                    Settings.Default.ParserSettings = playParserSettings.ParserSettings;
                    Settings.Default.Save();
                    // The first saved import settings are used, or a new default object when the
                    // list is null or empty.
                    var playDiagramSettings = Settings.Default.ImportSettings?.FirstOrDefault() ?? new PlayDiagramSettings();
                    // The chosen pages become file names. When none come back, the active play is
                    // exported instead.
                    IEnumerable<string> pageFiles = PlaybookController.GetFileNames(playParserSettings.PagesToExport, false);
                    // The app controller lives only for this export and is disposed once the SVG
                    // conversion and the export are done.
                    using (var appController = PlaybookController.CreateAppController())
                    {
                        // A null or empty file list takes the active-play branch. Count() runs
                        // through the sequence once just to test it.
                        if (pageFiles != null && pageFiles.Count() > 0)
                        {
                            // The saved Go Army Edge settings go into the conversion along with
                            // the dialog's play and parser settings.
                            var svgPlays = SVGHelper.ToSVG(pageFiles, playParserSettings.PlaySettings, Settings.Default.GAESettings, playParserSettings.ParserSettings, FillOptions, appController);
                            PlaybookController.ExportToStatusPro(svgPlays, playDiagramSettings);
                        }
                        else
                        {
                            // A null page array makes ToSVG work on the active play, which
                            // PlayController writes to the chosen export folder.
                            var svgPlays = SVGHelper.ToSVG((int[])null, playParserSettings.PlaySettings, Settings.Default.GAESettings, playParserSettings.ParserSettings, FillOptions, appController);
                            PlayController.ExportToStatusPro(svgPlays, playParserSettings.ExportFolder, playDiagramSettings);
                        }
                    }
                }
            }
        }

        /// <summary>Opens the viewer on the active play, parsed with its own (or the saved, else the export dialog's default) settings.</summary>
        private void adxRibbonButtonJALRITECExtensionsView3D_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            using (var appController = PlaybookController.CreateAppController())
            {
                // Settings that were never saved are replaced by new default objects, so the
                // conversion always gets values.
                var svgPlays = SVGHelper.ToSVG((int[])null, Settings.Default.PlaySettings ?? new MileNor.Core.PlayParser.PlaySettings(), Settings.Default.GAESettings, Settings.Default.ParserSettings ?? new MileNor.Core.PlayParser.ParserSettings(), FillOptions, appController);
                // The plays go to the 3D viewer with null as the second argument.
                PlayController.ExportTo3DViewer(svgPlays, null);
            }
        }

        /// <summary>A hidden developer button; no file says what it ran, so it does nothing.</summary>
        private void adxRibbonButtonTester_OnClick(object sender, IRibbonControl control, bool pressed)
        {
        }

        /// <summary>The hidden button hides itself.</summary>
        private void adxRibbonButtonHideMe_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            adxRibbonButtonHideMe.Visible = false;
        }
        #endregion

        #region LANTATRA
        /// <summary>
        /// Draws exported LANTATRA play files (SVG), or the plays of a play data file, into the LANTATRA settings' save
        /// folder with the saved LANTATRA import settings and the data file's column mappings; unset import settings are
        /// named first.
        /// </summary>
        private void adxRibbonButtonJALRITECExtensionsImportLANTATRAFile_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // Import options combine the LANTATRA save folder, the host's file extension and the
            // saved column mappings.
            var importOptions = Settings.Default.LANTATRASettings.GetImportOptions(Settings.Default.LANTATRASettings.SaveFilesFolder, Extension, true, Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings);
            // With incomplete settings the handler warns and returns before any file dialog opens.
            if (!importOptions.IsSetup)
            {
                MessageHandler.HandleWarning(Utility.HostTypeToString(HostType), "Please setup your Import Settings before trying to import a LANTATRA Play Diagram.");
                return;
            }
            // SVG play files and CSV or Excel data files can be picked together, several at once.
            // ImportFiles receives every chosen name in one call.
            using (var dialog = new OpenFileDialog { Title = "Import LANTATRA Play Files", Filter = "LANTATRA Play Files|*.svg|LANTATRA Data Files|*.csv;*.xls;*.xlsx", Multiselect = true })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    ((LANTATRAImportController)LANTATRAImportController).ImportFiles(dialog.FileNames, importOptions);
                }
            }
        }

        /// <summary>Edits how the columns of a LANTATRA data file map to the play's fields.</summary>
        private void adxRibbonButtonLANTATRAImportSettings_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            using (var mappings = new ThunderCloudLANTATRAMappings())
            {
                // Saved mappings are shown only when some exist. Otherwise the dialog keeps the
                // mappings it starts with.
                if (Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings != null)
                    mappings.ColumnMappings = Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings;
                if (mappings.ShowDialog() == DialogResult.OK)
                {
                    // OK replaces the whole mapping dictionary. FillOptions' LantatraPlayId and
                    // the LANTATRA import read it on their next use.
                    Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings = mappings.ColumnMappings;
                    Settings.Default.Save();
                }
            }
        }
        #endregion

        #region Convert, merge and export
        /// <summary>
        /// Writes the document's plays onto the template picked in the Select Template gallery, as a new file.
        /// </summary>
        private void adxRibbonButtonTransferTemplate_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            var template = PlaybookController.SelectedTemplate;
            // A template must be picked in the gallery first; without one the handler warns and
            // returns.
            if (template == null)
            {
                MessageHandler.HandleWarning(ApplicationName, "Select the template to convert to in the Select Template gallery first.");
                return;
            }
            // The new file is named after the document and the template. For example, document
            // Plays with template Base gives "Plays (Base)" plus the host's extension.
            using (var dialog = new SaveFileDialog { Title = "Convert Template", Filter = $"{ApplicationName} Files|*{Extension}", FileName = Path.GetFileNameWithoutExtension(ActiveFilename) + " (" + Path.GetFileNameWithoutExtension(template.Filename) + ")" + Extension })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Every page from 1 to the active count is converted with no export
                    // conversion. Example: 4 slides give PagesToExport 1, 2, 3, 4.
                    var options = new ExportOptions { ConvertType = ExportConversion.None, PagesToExport = Enumerable.Range(1, ActivePageOrSlideCount).ToArray() };
                    PlaybookController.ConvertTemplate(dialog.FileName, template.Filename, FillOptions, options);
                }
            }
        }

        /// <summary>Appends the pages or slides of other playbooks to the active one.</summary>
        private void adxRibbonButtonMergeFiles_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            using (var dialog = new OpenFileDialog { Title = "Merge Files", Filter = $"{ApplicationName} Files|*{Extension}", Multiselect = true })
            {
                // Nothing is merged unless a playbook is active.
                if (dialog.ShowDialog() == DialogResult.OK && PlaybookController.ActivePlayBook != null)
                {
                    var fileNo = 0;
                    foreach (var file in dialog.FileNames)
                    {
                        // Files are numbered 1, 2, ... in the dialog's order. Numbering is redone
                        // once, after all of them are appended.
                        PlaybookController.ActivePlayBook.AppendFile(new FileInfo(file), ++fileNo, false);
                    }
                    PlaybookController.ActivePlayBook.UpdateNumbering();
                }
            }
        }

        /// <summary>Writes the Visio playbook as a PowerPoint presentation on the default (or chosen) PowerPoint template.</summary>
        private void adxRibbonButtonConvertToPowerPoint_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // The default PowerPoint template is used only when its setting is on and it names a
            // file. Otherwise the user picks one, and cancelling stops the conversion.
            var template = Settings.Default.UseDefaultTemplatePowerPoint ? Settings.Default.DefaultTemplatePowerPoint : null;
            if (string.IsNullOrEmpty(template))
            {
                using (var dialog = new OpenFileDialog { Title = "Select the PowerPoint Template", Filter = "PowerPoint Templates|*.ppt*", InitialDirectory = Settings.Default.TemplatePathPowerPoint })
                {
                    if (dialog.ShowDialog() != DialogResult.OK) return;
                    template = dialog.FileName;
                }
            }
            // The dialog proposes the document's name with .pptx. The new-Visio-fill setting is
            // passed to the conversion.
            using (var dialog = new SaveFileDialog { Title = "Convert To PowerPoint", Filter = "PowerPoint Presentation|*.pptx", FileName = Path.GetFileNameWithoutExtension(ActiveFilename) + ".pptx" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    PlaybookController.ConvertToPowerPoint(dialog.FileName, template, Settings.Default.UseNewVisioFill, FillOptions);
                }
            }
        }

        /// <summary>Exports the chosen pages to a LearnToWin folder.</summary>
        private void adxRibbonButtonLearnToWinExport_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // The dialog lists the page templates of the template folder and is given the active
            // page count.
            using (var learnToWin = new Learn2WinSettings(TemplateFile.GetPageTemplates(TemplatePath, TemplateController.TemplateSearchFilter)))
            {
                learnToWin.PageCount = ActivePageOrSlideCount;
                if (learnToWin.ShowDialog() == DialogResult.OK)
                {
                    var options = learnToWin.GetOptions();
                    var fillOptions = FillOptions;
                    // The dialog's flip choice is set only on this copy of the fill options.
                    fillOptions.FlipDrawingLos = options.TransformFlipDrawing;
                    PlaybookController.ExportToFolder(fillOptions, options);
                }
            }
        }

        /// <summary>Exports every page as the saved video export settings say.</summary>
        private void adxRibbonButtonVideoExport_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // host is true in Visio. It decides which host's transform template and transform flag
            // apply.
            var host = HostType == ADXOfficeHostApp.ohaVisio;
            var template = host ? Settings.Default.VideoTransformTemplateVisio : Settings.Default.VideoTransformTemplatePowerPoint;
            // A transform runs only when the host's transform setting is on and a template is
            // named. With the setting on but no template, TransformExport is false.
            var options = new ExportOptions
            {
                ConvertType = ExportConversion.PowerPointImages,
                ExportFolder = Settings.Default.VideoExportFolder,
                ExportFormat = Settings.Default.VideoExportFormat,
                ExportOneFile = Settings.Default.VideoExportOneFile,
                ExportSelection = Settings.Default.VideoExportSelection,
                UsePageName = Settings.Default.UsePageName,
                SlideSize = Settings.Default.VideoExportSlideSize,
                TransformExport = (host ? Settings.Default.VideoTransformExportVisio : Settings.Default.VideoTransformExportPowerPoint) && !string.IsNullOrEmpty(template),
                TransformTemplate = template,
                TransformFlipDrawing = Settings.Default.VideoTransformFlipDrawing,
                PagesToExport = Enumerable.Range(1, ActivePageOrSlideCount).ToArray(),
            };
            // Without an existing export folder the settings dialog opens instead. The export does
            // not run after it closes, so the user clicks Export again.
            if (string.IsNullOrEmpty(options.ExportFolder) || !Directory.Exists(options.ExportFolder))
            {
                adxRibbonButtonVideoSettings_OnClick(sender, control, pressed);
                return;
            }
            var fillOptions = FillOptions;
            fillOptions.FlipDrawingLos = options.TransformFlipDrawing;
            PlaybookController.ExportToFolder(fillOptions, options);
        }

        /// <summary>Edits the video export settings.</summary>
        private void adxRibbonButtonVideoSettings_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // The dialog gets the page templates and the host type. This handler copies no value
            // from it: OK only calls Save.
            using (var videoSettings = new VideoExportSettings(TemplateFile.GetPageTemplates(TemplatePath, TemplateController.TemplateSearchFilter), HostType))
            {
                if (videoSettings.ShowDialog() == DialogResult.OK)
                {
                    Settings.Default.Save();
                }
            }
        }
        #endregion

        #region PlayMaker Pro
        /// <summary>Writes each play of a PlayMaker Pro playbook as a drawing in the library.</summary>
        private void adxRibbonButtonPlayMakerProImport_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            using (var dialog = new OpenFileDialog { Title = "Import PlayMaker Pro File", Filter = "PlayMaker Pro Football Documents|*.fbd" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // PMPImportSettings() gives the saved settings, creating defaults the first
                    // time.
                    PMPImportController.Import(dialog.FileName, PMPImportSettings());
                }
            }
        }

        /// <summary>Imports every PlayMaker Pro playbook of a folder into the library.</summary>
        private void adxRibbonButtonPlayMakerProImportFolder_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            using (var dialog = new FolderBrowserDialog { Description = "Import PlayMaker Pro Folder" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The whole chosen folder is imported with the same settings as a single file.
                    PMPImportController.ImportFolder(dialog.SelectedPath, PMPImportSettings());
                }
            }
        }

        /// <summary>The saved PlayMaker Pro import settings; the library gets the plays when none are saved.</summary>
        private Core.PlayMakerPro.PMPImportSettings PMPImportSettings()
        {
            // Defaults go to a PlayMaker Pro folder under the drawing folder, with a subfolder per
            // page and title detection on. They are stored in Settings.Default but not saved here.
            if (Settings.Default.PMPImportSettings == null)
            {
                Settings.Default.PMPImportSettings = new Core.PlayMakerPro.PMPImportSettings { ExportFolder = Path.Combine(PlaybookController.DrawingFolder, "PlayMaker Pro"), CreateSubFolderForPage = true, TryToFindTitle = true };
            }
            return Settings.Default.PMPImportSettings;
        }

        /// <summary>One to one conversion of a PlayMaker Pro playbook into an editable presentation.</summary>
        private void adxRibbonButtonPlayMakerProConvertPPT_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            using (var convert = new PlayMakerProConvert())
            {
                if (convert.ShowDialog() == DialogResult.OK)
                {
                    // The conversion gets the chosen file and the dialog's DrawOvalOs choice.
                    PMPImportController.Convert(convert.FileName, convert.DrawOvalOs);
                }
            }
        }

        /// <summary>Puts the plays of a PlayMaker Pro playbook onto a page template, for presenting.</summary>
        private void adxRibbonButtonPlayMakerProExport_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            using (var export = new PlayMakerProConvertTemplate { TemplatePath = TemplatePath, TemplateSearchFilter = TemplateController.TemplateSearchFilter })
            {
                if (export.ShowDialog() == DialogResult.OK)
                {
                    // Each export gets its own temporary folder under MileNorPMP, named by a new
                    // GUID, so runs never share drawings. The plays are imported there first, then
                    // put onto the chosen template.
                    var exportPath = Path.Combine(Path.GetTempPath(), "MileNorPMP", Guid.NewGuid().ToString());
                    PMPImportController.Import(export.FileName, new Core.PlayMakerPro.PMPImportSettings { ExportFolder = exportPath, DrawOvalOs = export.DrawOvalOs });
                    // MakeCopy leaves the ribbon's options untouched. The background image is
                    // passed only when the dialog asks for one, otherwise null.
                    var fillOptions = FillOptions.MakeCopy(export.AddBackgroundImage ? export.PlayBackgroundImage : null);
                    PMPImportController.Export(export.Template, exportPath, fillOptions, export.FlipDrawings);
                }
            }
        }
        #endregion
    }
}
