/*
 * Ribbon click and change handlers for the partner tabs, each turning a button press into calls on
 * the play and playbook controllers, the partner API services and the saved user settings. Most
 * handlers that reach a partner service first check for an internet connection, then log in
 * through that partner's API service, then show a dialog and pass its result to PlaybookController
 * or PlayController. The panel buttons act as toggles: a hidden panel is shown only when every
 * required login succeeds, and a visible one is simply hidden. Settings.Default is shared state,
 * read to fill dialogs and written back, and saved, after an accepted dialog. The Excel export
 * builds a DataTable from each play's data and hands it to a registered export service.
 */
using AddinExpress.MSO;
using System;
using System.IO;
using System.Windows.Forms;
using AddinExpress.PP;
using MileNor.Helpers;
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Hudl;
using System.Linq;
using System.Collections.Generic;
using MileNor.Forms;
using AddinExpress.Loader;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Windows.Documents;
using System.Windows.Interop;
using MileNor.Core.Models;
using System.Windows;
using MileNor.Core.ThunderCloud;
using MileNor.Core.QwikCut;
using Newtonsoft.Json;
using MileNor.Core.PlayParser;
using System.Xml.Serialization;
using MileNor.Core.TwoMinuteWarning;
using System.Media;
using Zuby.ADGV;
using System.ServiceModel;

namespace MileNor
{
    public partial class AddinModule : ADXAddinModule
    {
        private void adxRibbonTabGoArmyEdgeShowEnds_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // With no PlayController nothing is toggled, but the menu is still refreshed below.
            if (this.PlayController != null)
            {
                if (this.PlayController.IsLineEndsVisible)
                {
                    this.PlayController.HideLineEnds();
                }
                else
                {
                    // The parser settings may be null, in which case the null-conditional access
                    // below passes null as the ignored layers.
                    var settings = this.PlayController.GetParserSettings();
                    this.PlayController.ShowLineEnds(settings?.IgnoreLayers);
                }
            }
            // Runs in both branches and when there is no controller, so the ribbon state follows
            // IsLineEndsVisible after every click.
            this.UpdateMenuUI();
        }

        private void adxRibbonTabGoArmyEdgeSettings_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (this.PlayController != null)
            {
                // The current play, parser and GAE settings are read before the dialog opens so it
                // starts from the values already in effect.
                var playSettings = this.PlayController.GetPlaySettings();
                var parserSettings = this.PlayController.GetParserSettings();
                var gaeSettings = this.PlayController.GetGAESettings();
                using (PlayParserSettings updateSettings = new PlayParserSettings(SettingsType.PlayGAE, true))
                {
                    updateSettings.AvailableLayers = this.PlaybookController.AvalableLayers;
                    updateSettings.Text = "Update Go Army Edge Settings";
                    updateSettings.PlaySettings = playSettings;
                    updateSettings.ParserSettings = parserSettings;
                    updateSettings.GAESettings = gaeSettings;
                    // Cancelling the dialog leaves all three settings as they were; only OK writes
                    // anything back.
                    if (updateSettings.ShowDialog() == DialogResult.OK)
                    {
                        // Clear resets all three settings to null together, and otherwise all
                        // three are replaced by the dialog's values, so they are always written as
                        // a set.
                        if (updateSettings.Clear)
                        {
                            this.PlayController.SetPlaySettings(null);
                            this.PlayController.SetParserSettings(null);
                            this.PlayController.SetGAESettings(null);
                        }
                        else
                        {
                            this.PlayController.SetPlaySettings(updateSettings.PlaySettings);
                            this.PlayController.SetParserSettings(updateSettings.ParserSettings);
                            this.PlayController.SetGAESettings(updateSettings.GAESettings);
                        }
                    }
                }
            }
        }

        private void adxRibbonTabGoArmyEdgeDrillNotes_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            using (var drillnotes = new GAEDrillNotes())
            {
                // The dialog starts from the current drill settings and returns its edits through
                // the same property.
                drillnotes.DrillSettings = this.PlayController.GetGAEDrillSettings();
                var pageFiles = this.PlaybookController.GetFileNames(null, false);
                var onlyPlays = this.PlaybookController.GetFileNames(true);
                // When the playbook has no play files, the list is replaced by a single "Play"
                // entry so the dialog never gets an empty list.
                if(!(onlyPlays.Count() > 0))
                {
                    onlyPlays = new List<string>() { "Play" };
                }
                drillnotes.Plays = onlyPlays;
                
                // Only OK stores the drill settings; cancelling leaves PlayController unchanged.
                if(drillnotes.ShowDialog() == DialogResult.OK)
                {
                    this.PlayController.SetGAEDrillSettings(drillnotes.DrillSettings);
                }
            }
        }

        private void adxRibbonTabGoArmyEdgeExport_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // The dialog is filled from the saved defaults in Settings.Default, unlike the
            // settings handler above, which starts from the PlayController values.
            using (PlayParserSettings playParserSettings = new PlayParserSettings(SettingsType.PlayGAE, false))
            {
                playParserSettings.Text = "Export Plays to Go Army Edge";
                playParserSettings.AllowLANTATRA = this.licenseManager.AllowLANTATRAExtension;
                playParserSettings.PageCount = this.ActivePageOrSlideCount;
                playParserSettings.AvailableLayers = this.PlaybookController.AvalableLayers;
                playParserSettings.ExportFolder = Settings.Default.StatusProExportFolder;
                playParserSettings.PlaySettings = Settings.Default.PlaySettings;
                playParserSettings.ParserSettings = Settings.Default.ParserSettings;
                playParserSettings.GAESettings = Settings.Default.GAESettings;
                // Settings are written and saved before any export runs, so the choices persist
                // even if the export below throws.
                if (playParserSettings.ShowDialog() == DialogResult.OK)
                {
                    Settings.Default.StatusProExportFolder = playParserSettings.ExportFolder;
                    // The chosen folder is also pushed into PlaybookController, whose
                    // ExportToGoArmyEdge overload below takes no folder argument.
                    this.PlaybookController.StatusProExportFolder = playParserSettings.ExportFolder;
                    Settings.Default.PlaySettings = playParserSettings.PlaySettings;
                    Settings.Default.ParserSettings = playParserSettings.ParserSettings;
                    Settings.Default.GAESettings = playParserSettings.GAESettings;
                    Settings.Default.Save();
                    IEnumerable<string> pageFiles = this.PlaybookController.GetFileNames(playParserSettings.PagesToExport, false);
                    using (var appController = this.PlaybookController.CreateAppController())
                    {
                        // With pages found, the playbook exports those page files; with a null or
                        // empty list, the active play is converted and exported by PlayController
                        // to the dialog's folder.
                        if (pageFiles != null && pageFiles.Count() > 0)
                        {
                            var svgPlays = SVGHelper.ToSVG(pageFiles, playParserSettings.PlaySettings, playParserSettings.GAESettings, playParserSettings.ParserSettings, this.FillOptions, appController);
                            this.PlaybookController.ExportToGoArmyEdge(svgPlays, ".json");
                        }
                        else
                        {
                            // The cast to int[] makes the call pick the ToSVG overload that takes
                            // page numbers rather than file names, with null as the argument.
                            var svgPlays = SVGHelper.ToSVG((int[])null, playParserSettings.PlaySettings, playParserSettings.GAESettings, playParserSettings.ParserSettings, this.FillOptions, appController);
                            this.PlayController.ExportToGoArmyEdge(svgPlays, playParserSettings.ExportFolder, ".json");
                        }
                    }
                }
            }
        }

        private void adxRibbonTabGoArmyEdgeImport_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            using(ImportGAEFile importGAEFile = new ImportGAEFile())
            {
                if (importGAEFile.ShowDialog() == DialogResult.OK)
                {
                    // The import options come from the saved GAE settings, and their file
                    // extension is then overwritten with this add-in's Extension.
                    var options =  Settings.Default.GAESettings.GetImportOptions();
                    options.FileExtension = this.Extension;
                    this.GAEImportController.ImportPlays(importGAEFile.FileToImport, options);
                }
            }
        }

        private void adxRibbonButtonHudlPanel_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // Without an internet connection the panel state is left alone and only a warning is
            // shown.
            if (ApplicationHelper.IsInternetAvailable())
            {
                try
                {
                    // The wait cursor covers the logins, and the finally block restores it even if
                    // a login throws; exceptions are not caught here.
                    Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    if (!PanelMenuController.HudlVisible)
                    {
                        // Both logins run: roomLogin stays true when Allow2MWExtension is off, and
                        // the non-short-circuit & below shows the panel only if both results are
                        // true.
                        var hudlLogin = HudlAPIService.Login(licenseManager);
                        var roomLogin = true;
                        if (licenseManager.Allow2MWExtension)
                        {
                            roomLogin = TwoMinuteWarningAPIService.Login();
                        }
                        PanelMenuController.HudlVisible = hudlLogin & roomLogin;
                    }
                    else
                    {
                        // A visible panel is hidden without calling any service.
                        PanelMenuController.HudlVisible = false;
                    }
                    // Activity is recorded only when the panel ends up visible, not when it is
                    // hidden.
                    if (PanelMenuController.HudlVisible) this.licenseManager.AddActivity((int)ActivityType.OpenHudlPanel);
                }
                finally
                {
                    Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to use Hudl Integration.");
            }
        }

        private void adxRibbonButtonHudlUploadPlaybook_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                // A failed login ends the handler with no further message from this code.
                if (HudlAPIService.Login(licenseManager))
                {
                    // DoEvents processes queued window messages before the upload dialog is built.
                    System.Windows.Forms.Application.DoEvents();
                    // When the subscription does not allow uploads, the warning is shown and
                    // UpdateHudlTab is called with the same false flag.
                    if (HudlAPIService.UploadConfig.SupportsUpload)
                    {
                        // The dialog receives the page templates found under TemplatePath with the
                        // template controller's search filter.
                        using (HudlUploadPlaybook uploadPlaybook = new HudlUploadPlaybook(TemplateFile.GetPageTemplates(this.TemplatePath, this.TemplateController.TemplateSearchFilter), this.HostType, true, true))
                        {
                            uploadPlaybook.PageCount = this.ActivePageOrSlideCount;
                            uploadPlaybook.EditName = Path.GetFileNameWithoutExtension(this.ActiveFilename);
                            uploadPlaybook.Node = this.PanelMenuController.GetSelectedNode(3);
                            if (uploadPlaybook.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                var options = uploadPlaybook.GetOptions();
                                var fillOptions = this.FillOptions;
                                // The dialog's flip choice is written into the fill options before
                                // they are passed to ExportToFolder.
                                fillOptions.FlipDrawingLos = options.TransformFlipDrawing;
                                PlaybookController.ExportToFolder(fillOptions, options);
                            }
                        }
                    }
                    else
                    {
                        MessageHandler.HandleWarning(Utility.HostTypeToString(this.HostType), "Your Hudl subscription does not support uploading slides.");
                        UpdateHudlTab(HudlAPIService.UploadConfig.SupportsUpload);
                    }
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Upload to Hudl.");
            }
        }

        private void adxRibbonButtonHudlViewJobs_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                if (HudlAPIService.Login(licenseManager))
                {
                    // The job list opens only after a successful login; no result is read from the
                    // dialog.
                    using(UploadJobDetails jobDetails = new UploadJobDetails(MileNor.Forms.JobTypes.Hudl))
                    {
                        jobDetails.ShowDialog();
                    }
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to view Hudl Upload Jobs.");
            }
        }

        private void adxRibbonButtonHudlPresent_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                if (HudlAPIService.Login(licenseManager))
                {
                    System.Windows.Forms.Application.DoEvents();
                    // Null player settings are passed here, whereas the Catapult present handler
                    // passes settings from ThunderCloudSettings; a false result means the file has
                    // no videos to download.
                    if (!PlaybookController.PrepareVideoForPresentation(null, this.FillOptions))
                    {
                        MessageHandler.HandleWarning(Utility.HostTypeToString(HostType), "The file does not contain videos for download, you may use normal presentation functionality.");
                    }
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Prepare and Present.");
            }
        }

        private void adxRibbonButtonHudlOffline_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                if (HudlAPIService.Login(licenseManager))
                {
                    System.Windows.Forms.Application.DoEvents();
                    try
                    {
                        FolderPicker folderDialog = new FolderPicker();
                        folderDialog.Title = "Hudl - Select Offline Presentation Folder Location";
                        // Without saved Hudl settings the picker starts at
                        // HudlSettings.DefaultOfflineFolder, and the chosen folder is then not
                        // stored anywhere.
                        if (Settings.Default.HudlSettings == null)
                        {
                            folderDialog.InputPath = HudlSettings.DefaultOfflineFolder;
                        }
                        else
                        {
                            folderDialog.InputPath = Settings.Default.HudlSettings.OfflineFolder;
                        }
                        // The start folder is created when missing, so the picker always opens on
                        // an existing directory.
                        if (!Directory.Exists(folderDialog.InputPath))
                        {
                            Directory.CreateDirectory(folderDialog.InputPath);
                        }
                        // ShowDialog returns a nullable bool, so the comparison with true treats
                        // both false and null as cancel.
                        if (folderDialog.ShowDialog(this.NativeWindowHandle, false) == true)
                        {
                            // The picker's InputPath is stored as the next starting folder, while
                            // ResultPath is the one passed to PrepareVideoForOffline.
                            if (Settings.Default.HudlSettings != null)
                            {
                                Settings.Default.HudlSettings.OfflineFolder = folderDialog.InputPath;
                                Settings.Default.Save();
                            }

                            if (!PlaybookController.PrepareVideoForOffline(folderDialog.ResultPath, Utility.HostTypeToString(this.HostType), this.FillOptions))
                            {
                                MessageHandler.HandleWarning(Utility.HostTypeToString(HostType), "The file does not contain videos for download, you may use normal presentation functionality.");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures in folder creation, the picker or the preparation are reported
                        // here rather than leaving the click handler.
                        MessageHandler.HandleException(Utility.HostTypeToString(HostType), ex.Message, ex);
                    }
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Prepare for Offline.");
            }
        }

        private void adxRibbonButtonQwikCutPanel_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // Same toggle as the Hudl panel, but using QwikCutAPIService and the QwikCutVisible
            // flag.
            if (ApplicationHelper.IsInternetAvailable())
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    if (!PanelMenuController.QwikCutVisible)
                    {
                        // QwikCutAPIService.Login and, when Allow2MWExtension is on, the room
                        // login both run, and the panel shows only if both succeed.
                        var qwikCutLogin = QwikCutAPIService.Login(licenseManager);
                        var roomLogin = true;
                        if (licenseManager.Allow2MWExtension)
                        {
                            roomLogin = TwoMinuteWarningAPIService.Login();
                        }
                        PanelMenuController.QwikCutVisible = qwikCutLogin & roomLogin;
                    }
                    else
                    {
                        PanelMenuController.QwikCutVisible = false;
                    }
                    // Only opening the panel is recorded as activity.
                    if (PanelMenuController.QwikCutVisible) this.licenseManager.AddActivity((int)ActivityType.OpenQwikCutPanel);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to use QwikCut Integration.");
            }
        }

        private void adxRibbonButtonQwikCutUploadPlaybook_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                // Unlike the Hudl upload, no SupportsUpload check is made after login.
                if (QwikCutAPIService.Login(licenseManager))
                {
                    System.Windows.Forms.Application.DoEvents();
                    using (QwikCutUploadPlaybook uploadPlaybook = new QwikCutUploadPlaybook(TemplateFile.GetPageTemplates(this.TemplatePath, this.TemplateController.TemplateSearchFilter), this.HostType, true, true))
                    {
                        uploadPlaybook.PageCount = this.ActivePageOrSlideCount;
                        uploadPlaybook.EditName = Path.GetFileNameWithoutExtension(this.ActiveFilename);
                        // The selected node is taken with argument 4 here, compared with 3 in the
                        // Hudl upload.
                        uploadPlaybook.Node = this.PanelMenuController.GetSelectedNode(4);
                        if (uploadPlaybook.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            var options = uploadPlaybook.GetOptions();
                            var fillOptions = this.FillOptions;
                            // The flip choice from the dialog is copied into the fill options
                            // before export, as in the Hudl upload.
                            fillOptions.FlipDrawingLos = options.TransformFlipDrawing;
                            PlaybookController.ExportToFolder(fillOptions, options);
                        }
                    }
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Upload to QwikCut.");
            }
        }

        private void adxRibbonButtonQwikCutViewJobs_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                if (QwikCutAPIService.Login(licenseManager))
                {
                    // The job list uses the QwikCut job type and opens only after a successful
                    // login.
                    using(UploadJobDetails jobDetails = new UploadJobDetails(MileNor.Forms.JobTypes.QwikCut))
                    {
                        jobDetails.ShowDialog();
                    }
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to View Job Status.");
            }
        }

        private void adxRibbonButtonQwikCutPresent_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                if (QwikCutAPIService.Login(licenseManager))
                {
                    System.Windows.Forms.Application.DoEvents();
                    // As in the Hudl present handler, null player settings are passed, and false
                    // means there are no videos to download.
                    if (!PlaybookController.PrepareVideoForPresentation(null, this.FillOptions))
                    {
                        MessageHandler.HandleWarning(Utility.HostTypeToString(HostType), "The file does not contain videos for download, you may use normal presentation functionality.");
                    }
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Prepare and Present.");
            }
        }

        private void adxRibbonButtonQwikCutOffline_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                if (QwikCutAPIService.Login(licenseManager))
                {
                    System.Windows.Forms.Application.DoEvents();
                    try
                    {
                        FolderPicker folderDialog = new FolderPicker();
                        folderDialog.Title = "QwikCut - Select Offline Presentation Folder Location";
                        // Missing QwikCut settings fall back to
                        // QwikCutSettings.DefaultOfflineFolder, and the chosen folder is then not
                        // saved.
                        if (Settings.Default.QwikCutSettings == null)
                        {
                            folderDialog.InputPath = QwikCutSettings.DefaultOfflineFolder;
                        }
                        else
                        {
                            folderDialog.InputPath = Settings.Default.QwikCutSettings.OfflineFolder;
                        }
                        // The starting folder is created first so the picker can open on it.
                        if (!Directory.Exists(folderDialog.InputPath))
                        {
                            Directory.CreateDirectory(folderDialog.InputPath);
                        }
                        if (folderDialog.ShowDialog(this.NativeWindowHandle, false) == true)
                        {
                            // Only an existing QwikCutSettings object receives the new folder
                            // before Settings.Default is saved.
                            if (Settings.Default.QwikCutSettings != null)
                            {
                                Settings.Default.QwikCutSettings.OfflineFolder = folderDialog.InputPath;
                                Settings.Default.Save();
                            }

                            if (!PlaybookController.PrepareVideoForOffline(folderDialog.ResultPath, Utility.HostTypeToString(this.HostType), this.FillOptions))
                            {
                                MessageHandler.HandleWarning(Utility.HostTypeToString(HostType), "The file does not contain videos for download, you may use normal presentation functionality.");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from folder handling or preparation is reported with the
                        // host name as the caption.
                        MessageHandler.HandleException(Utility.HostTypeToString(HostType), ex.Message, ex);
                    }
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Prepare For Offline.");
            }
        }

        private void adxRibbonButtonCatapultPanel_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    if (!PanelMenuController.CatapultVisible)
                    {
                        // ThunderCloudAPIService handles the login for this panel, which is
                        // tracked by CatapultVisible.
                        var catapultLogin = ThunderCloudAPIService.Login(licenseManager);
                        var roomLogin = true;
                        if (licenseManager.Allow2MWExtension)
                        {
                            roomLogin = TwoMinuteWarningAPIService.Login();
                        }
                        // Both login results must be true; roomLogin defaults to true when
                        // Allow2MWExtension is off.
                        PanelMenuController.CatapultVisible = catapultLogin & roomLogin;
                    }
                    else
                    {
                        PanelMenuController.CatapultVisible = false;
                    }
                    // Activity is logged only when the panel is shown.
                    if (PanelMenuController.CatapultVisible) this.licenseManager.AddActivity((int)ActivityType.OpenCatapultPanel);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to use Catapult Integration.");
            }
        }

        private void adxRibbonButtonCatapultUploadPlaybook_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                if (ThunderCloudAPIService.Login(licenseManager))
                {
                    System.Windows.Forms.Application.DoEvents();
                    // This dialog takes only the templates and host type, and no selected node is
                    // given to it.
                    using (ThunderCloudUploadPlaybook uploadPlaybook = new ThunderCloudUploadPlaybook(TemplateFile.GetPageTemplates(this.TemplatePath, this.TemplateController.TemplateSearchFilter), this.HostType))
                    {
                        uploadPlaybook.PageCount = this.ActivePageOrSlideCount;
                        uploadPlaybook.EditName = Path.GetFileNameWithoutExtension(this.ActiveFilename);
                        if (uploadPlaybook.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            var options = uploadPlaybook.GetOptions();
                            var fillOptions = this.FillOptions;
                            // The dialog's flip choice goes into the fill options before export,
                            // as in the other upload handlers.
                            fillOptions.FlipDrawingLos = options.TransformFlipDrawing;
                            PlaybookController.ExportToFolder(fillOptions, options);
                        }
                    }
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Upload to Catapult.");
            }
        }

        private void adxRibbonButtonCatapultPresent_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                if (ThunderCloudAPIService.Login(licenseManager))
                {
                    System.Windows.Forms.Application.DoEvents();
                    // The player settings come from the saved ThunderCloudSettings, which this
                    // line reads without a null check.
                    if (!PlaybookController.PrepareVideoForPresentation(Settings.Default.ThunderCloudSettings.GetPlayerSettings(), this.FillOptions))
                    {
                        MessageHandler.HandleWarning(Utility.HostTypeToString(HostType), "The file does not contain videos for download, you may use normal presentation functionality.");
                    }
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Prepare and Present.");
            }
        }

        /// <summary>
        /// Reimports every LANTATRA play diagram in the playbook using the Catapult field mappings. It
        /// needs internet but does not log in here.
        /// </summary>
        private void adxRibbonButtonCatapultReimportAllPlayDrawings_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                try
                {
                    // The inner finally restores the cursor before the outer catch runs, so any
                    // error message appears with the normal cursor.
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        // Import options come from the saved LANTATRA settings, with this add-in's
                        // Extension and the Catapult field mappings from ThunderCloudSettings.
                        var importOptions = Settings.Default.LANTATRASettings.GetImportOptions(null, this.Extension, true, Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings);
                        // The fill options are copied with the import's background file, so the
                        // add-in's own FillOptions are not passed on directly.
                        var fillOptions = this.FillOptions.MakeCopy(importOptions.BackgroundFile);
                        // The LANTATRA import controller is passed in so the playbook controller
                        // can run the import for each play diagram.
                        this.PlaybookController.ReimportLANTATRAPlayDiagrams(this.LANTATRAImportController, importOptions, fillOptions);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                catch (Exception ex)
                {
                    MessageHandler.HandleException(Utility.HostTypeToString(HostType), ex.Message, ex);
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Reimport All LANTATRA Play Diagrams.");
            }
        }

        private void adxRibbonButtonCatapultRefreshAllPlayData_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                try
                {
                    // Login is tried only when not already connected, and its return value is
                    // ignored.
                    if (!ThunderCloudAPIService.IsConnected)
                    {
                        ThunderCloudAPIService.Login(licenseManager);
                    }

                    // IsConnected is checked again instead, so a failed login skips the refresh
                    // without any message from this handler.
                    if (ThunderCloudAPIService.IsConnected)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            // The wait cursor is set only around the refresh itself, after the
                            // connection is settled.
                            this.PlaybookController.RefreshPlayData(this.FillOptions);
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageHandler.HandleException(Utility.HostTypeToString(HostType), ex.Message, ex);
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Refresh Play Data for All Drawings.");
            }

        }

        /// <summary>
        /// Reimports only the active LANTATRA play diagram, with the same option and fill handling as
        /// the reimport-all handler.
        /// </summary>
        private void adxRibbonButtonCatapultReimportPlayDrawing_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        // These import options and fill options are built exactly as in the
                        // reimport-all handler.
                        var importOptions = Settings.Default.LANTATRASettings.GetImportOptions(null, this.Extension, true, Settings.Default.ThunderCloudSettings.CatapultLANTATRAFieldMappings);
                        var fillOptions = this.FillOptions.MakeCopy(importOptions.BackgroundFile);
                        // Only the active diagram is reimported, through the same LANTATRA import
                        // controller.
                        this.PlaybookController.ReimportActiveLANTATRAPlayDiagram(this.LANTATRAImportController, importOptions, fillOptions);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }

                }
                catch (Exception ex)
                {
                    MessageHandler.HandleException(Utility.HostTypeToString(HostType), ex.Message, ex);
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Reimport LANTATRA Play Diagram.");
            }
        }

        private void adxRibbonButtonCatapultRefreshPlayData_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (ApplicationHelper.IsInternetAvailable())
            {
                try
                {
                    // Connects only when no connection is open, as the refresh-all handler does.
                    if (!ThunderCloudAPIService.IsConnected)
                    {
                        ThunderCloudAPIService.Login(licenseManager);
                    }

                    // When the login did not connect, the handler ends without a message and
                    // without refreshing.
                    if (ThunderCloudAPIService.IsConnected)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            // Only the active play's data is refreshed, using the current fill
                            // options.
                            this.PlaybookController.RefreshActivePlayData(this.FillOptions);
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }

                    }
                }
                catch (Exception ex)
                {
                    MessageHandler.HandleException(Utility.HostTypeToString(HostType), ex.Message, ex);
                }
            }
            else
            {
                MessageHandler.HandleWarning("Internet", "No internet connection was detected, an internet connection is required to Refresh Play Data.");
            }

        }

        private void adxRibbonComboBoxHudlHeadings_OnChange(object sender, IRibbonControl control, string text)
        {
            // Choosing a different heading only triggers a ribbon refresh; the chosen text is not
            // read here.
            this.UpdateMenuUI();
        }

        private void adxRibbonComboBoxCatapultHeadings_OnChange(object sender, IRibbonControl control, string text)
        {
            // Like the other heading boxes, a change only refreshes the menu state.
            this.UpdateMenuUI();
        }

        private void adxRibbonComboBoxQwikCutHeadings_OnChange(object sender, IRibbonControl control, string text)
        {
            // The text argument goes unused; UpdateMenuUI reads whatever state it needs itself.
            this.UpdateMenuUI();
        }

        /// <summary>
        /// Exports the play data of the playbook's plays to a workbook, a row a play, as the partner panels' Export
        /// does: the dialog gives its name, folder and options; the columns are those the plays hold (all Catapult's
        /// too when asked), headed by Catapult's names when signed in and asked.
        /// </summary>
        private void adxRibbonButtonCatapultExportExcel_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                // The inner finally resets the cursor before the outer catch reports any error,
                // including one thrown by the export dialog or the service.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // With no active playbook the slot list is empty; each slot uses its loaded
                    // PlayData or else reads the file, and nulls are dropped. This runs before the
                    // dialog opens, so play files are read even if the export is then cancelled.
                    var plays = (this.PlaybookController.ActivePlayBook?.GetSlotInfo(null, false) ?? Enumerable.Empty<SlotInfo>()).Select(x => x.Slot?.PlayData ?? PlayDataOf(x.Filename)).Where(x => x != null).ToList();
                    using (var exportSettings = new PlayDataExport(false))
                    {
                        // The default export name is the active file's name without its extension,
                        // passed through MakeValidFileName.
                        exportSettings.ExportName = PlayFile.MakeValidFileName(Path.GetFileNameWithoutExtension(this.ActiveFilename));
                        if (exportSettings.ShowDialog() == DialogResult.OK)
                        {
                            // Captions come from the service's columns only while connected;
                            // otherwise the map is empty, ExportAllColumns adds nothing and every
                            // caption is the raw key. ToDictionary throws on a repeated FieldKey,
                            // which the outer catch reports.
                            var names = ThunderCloudAPIService.IsConnected ? ThunderCloudAPIService.Columns.ToDictionary(x => x.FieldKey, x => x.Name) : new Dictionary<string, string>();
                            var table = new System.Data.DataTable();
                            // Column order is all known field keys first (when ExportAllColumns is
                            // on), then keys in the order the plays hold them, with Distinct
                            // keeping the first occurrence. Example: names {A:"Alpha"}, plays
                            // [{B}, {A, B}], all columns on, gives columns A then B.
                            foreach (var key in (exportSettings.ExportAllColumns ? names.Keys : Enumerable.Empty<string>()).Concat(plays.SelectMany(x => x.Keys)).Distinct())
                            {
                                // The column name is always the key, so the rows below can index
                                // by key; only the caption changes. Continuing the example with
                                // ExportFieldName on, the captions are "Alpha" and "B".
                                table.Columns.Add(new System.Data.DataColumn(key) { Caption = exportSettings.ExportFieldName && names.TryGetValue(key, out var name) ? name : key });
                            }
                            foreach (var play in plays)
                            {
                                var row = table.NewRow();
                                // Each play fills only the columns it has, so other cells stay
                                // DBNull; every key already has a column because plays were
                                // included in the loop above.
                                foreach (var item in play) row[item.Key] = item.Value;
                                table.Rows.Add(row);
                            }
                            // The export service is looked up in ServiceRegistry when it is needed
                            // and receives the dialog's full path, the export name and the
                            // finished table.
                            ServiceRegistry.Get<Core.Interfaces.IExportDataTableService>().WriteDataTable(exportSettings.ExportFullPath, exportSettings.ExportName, table);
                        }
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(HostType), ex.Message, ex);
            }
        }

        /// <summary>The play data kept in a play file of this host (on its first page or slide, where Refresh Play Data writes it); null for another file.</summary>
        private Dictionary<string, string> PlayDataOf(string filename)
        {
            // Visio files are read only when Visio is the host, using the Visio playbook
            // controller; this cast holds only under that host check.
            if (this.HostType == ADXOfficeHostApp.ohaVisio && PlayFile.GetTypeForFile(filename) == Core.Enums.PlayFileType.Visio)
                return ((MileNor.Visio.Controllers.VisioPlayBookController)this.PlaybookController).GetPlayData(filename);
            // PowerPoint files are read only when PowerPoint is the host; a file of the other
            // type, or any other host, falls through to null.
            if (this.HostType == ADXOfficeHostApp.ohaPowerPoint && PlayFile.GetTypeForFile(filename) == Core.Enums.PlayFileType.PowerPoint)
            {
                // The Open arguments open the file read-only, not as untitled, and without a
                // window.
                var presentation = this.PowerPointApp.Presentations.Open(filename, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                // Slides are indexed from 1, so this reads the first slide, and the finally block
                // closes the presentation even when reading throws.
                try { return MileNor.PowerPoint.Helpers.PlayHelper.GetPlayData(presentation.Slides[1]); }
                finally { presentation.Close(); }
            }
            // A null here is filtered out by the caller, so such a file adds no row to the export.
            return null;
        }
    }

}
