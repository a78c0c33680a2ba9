using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Forms;
using MileNor.Helpers;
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
        private IRibbonUI ribbon = null;

        /// <summary>
        /// The fill options of the Play group's check boxes and alignment, read at each use so that a
        /// handler always works with what the ribbon shows.
        /// </summary>
        public FillOptions FillOptions
        {
            get
            {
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
                };
            }
        }

        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            licenseManager = new LicenseManager();
            licenseManager.OnlineLicenseCheckCompleted += (s, args) => PostMessage(WM_USER_LICENSECHECKCOMPLETE, IntPtr.Zero, IntPtr.Zero);
            licenseManager.LoadLicense();

            LibraryFileManager = new LibraryFileManager(false);
            PanelMenuController = PanelMenuControllerFactory.Create(HostType, adxPowerPointTaskPanesManager, adxRibbonTabMain, adxRibbonTabTemplate);
            PlaybookController = PlayBookControllerFactory.Create(HostType, HostApplication, licenseManager, PanelMenuController, LibraryFileManager);
            TemplateController = TemplateControllerFactory.Create(HostType, HostApplication, licenseManager, PanelMenuController);
            switch (HostType)
            {
                case ADXOfficeHostApp.ohaVisio:
                    PlayController = new VisioPlayController(VisioApp, ApplicationHelper.IsOfficeAppInstalledByProdId("Powerpoint.Application"));
                    PlayEditorController = new VisioPlayEditorController();
                    LANTATRAImportController = new VisioLANTATRAImportController(VisioApp, licenseManager);
                    PMPImportController = new VisioPMPImportController(VisioApp, licenseManager);
                    GAEImportController = new VisioGAEImportController(VisioApp, licenseManager);
                    TwoMWImportController = new VisioTwoMWImportController(VisioApp, licenseManager);
                    break;
                case ADXOfficeHostApp.ohaPowerPoint:
                    PlayController = new PowerPointPlayController(PowerPointApp, ApplicationHelper.IsOfficeAppInstalledByProdId("Visio.Application"));
                    PlayEditorController = new PowerPointPlayEditorController();
                    LANTATRAImportController = new PowerPointLANTATRAImportController(PowerPointApp, licenseManager);
                    PMPImportController = new PowerPointPMPImportController(PowerPointApp, licenseManager);
                    GAEImportController = new PowerPointGAEImportController(PowerPointApp, licenseManager);
                    break;
            }
            LogMessageHandler = new LogMessage(PlaybookController, licenseManager, Path.GetDirectoryName(Settings.FilePath), Settings.FilePath, null);
        }

        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            adxRibbonCheckBoxUseFilename.Pressed = Settings.Default.UseFileNameForTitle;
            adxRibbonCheckBoxDoNotResizeFont.Pressed = Settings.Default.DoNotResuzeFont;
            adxRibbonCheckBoxUsePlayTitleStyle.Pressed = Settings.Default.UsePlayTitleStyle;
            adxRibbonCheckBoxUseLettering.Pressed = Settings.Default.UseLettering;
            adxRibbonCheckBoxResetNumbering.Pressed = Settings.Default.ResetNumbering;
            // The licence decides what is enabled: an unlicensed copy keeps the panels closed.
            licenseManager.CheckLicense();
            this.Enabled = licenseManager.IsLicensed;
            UpdateMenuUI();
        }

        private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
        {
            shuttingDown = true;
            Settings.Default.Save();
            PlaybookController?.Unload();
        }

        private void AddinModule_OnError(ADXErrorEventArgs e)
        {
            MessageHandler.HandleException(Utility.HostTypeToString(HostType), e.ADXError.Message, e.ADXError);
            e.Handled = true;
        }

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
            if (shuttingDown || licenseManager == null) return;
            bool licensed = licenseManager.IsLicensed;
            adxRibbonButtonLicensing.Visible = !licensed || licenseManager.IsTrial;
            adxRibbonButtonExpire.Visible = adxRibbonSeparatorExpiring.Visible = licenseManager.ShowExpiringLicense;
            adxRibbonButtonNewVersion.Visible = adxRibbonSeparatorNewVersion.Visible = licenseManager.ShowUpdateAvailable;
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
            if (PlayController != null)
            {
                adxRibbonButtonEditPlay.Enabled = licensed;
            }
            if (TemplateController != null)
            {
                adxRibbonEditBoxGroupNo.Text = TemplateController.ActiveGroupNo;
                adxRibbonComboBoxType.Text = TemplateController.ActiveType;
                adxRibbonComboBoxTypePlayInfo.Text = TemplateController.ActiveTypePlayInfo;
            }
            ribbon?.Invalidate();
        }

        /// <summary>The folder of the host's page templates.</summary>
        public string TemplatePath => TemplateController.TemplateFolder;

        internal void UpdateHudlTab(bool supportsUpload)
        {
            adxRibbonButtonHudlUploadPlaybook.Visible = supportsUpload;
            adxRibbonButtonHudlViewJobs.Visible = adxRibbonButtonHudlJobsSeparator.Visible = supportsUpload;
        }

        private void adxRibbonMenuOptions_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            if (settingsButton != null) return;
            settingsButton = new ADXRibbonButton(this.components) { Caption = "Settings", Id = "adxRibbonButtonMenuSettings" };
            settingsButton.OnClick += (s, c, p) => ShowApplicationSettings();
            messageButton = new ADXRibbonButton(this.components) { Caption = "Send Log", Id = "adxRibbonButtonMenuMessage" };
            messageButton.OnClick += (s, c, p) => LogMessageHandler.SendLog();
            downloadButton = new ADXRibbonButton(this.components) { Caption = "Downloads", Id = "adxRibbonButtonMenuDownload", Visible = licenseManager.ShowDownloads };
            downloadButton.OnClick += (s, c, p) => DownloadFile?.ShowDownloads();
            knowledgebaseButton = new ADXRibbonButton(this.components) { Caption = "Knowledge Base", Id = "adxRibbonButtonMenuKnowledgebase" };
            adxRibbonMenuOptions.Controls.Add(settingsButton);
            adxRibbonMenuOptions.Controls.Add(messageButton);
            adxRibbonMenuOptions.Controls.Add(downloadButton);
            adxRibbonMenuOptions.Controls.Add(knowledgebaseButton);
        }

        private void ShowApplicationSettings()
        {
            using (var form = new MileNor.Forms.ApplicationSettings())
            {
                if (form.ShowDialog() == DialogResult.OK) Settings.Default.Save();
            }
        }

        #region Host events
        private void adxPowerPointAppEvents_NewPresentation(object sender, object hostObj) { PanelMenuController.OpenHostObj(hostObj, null, null, null); UpdateMenuUI(); }
        private void adxPowerPointAppEvents_PresentationOpen(object sender, object hostObj) { PanelMenuController.OpenHostObj(hostObj, null, null, null); UpdateMenuUI(); }
        private void adxPowerPointAppEvents_WindowSelectionChange(object sender, object hostObj) { SelectionChanged(hostObj); }
        private void adxVisioAppEvents_WindowOpened(object sender, object hostObj) { PanelMenuController.OpenHostObj(hostObj, null, null, null); UpdateMenuUI(); }
        private void adxVisioAppEvents_BeforeWindowClosed(object sender, object hostObj) { PanelMenuController.CloseHostObj(hostObj); }
        private void adxVisioAppEvents_WindowActivated(object sender, object hostObj) { PlaybookController.ViewChanged(hostObj); UpdateMenuUI(); }
        private void adxVisioAppEvents_WindowTurnedToPage(object sender, object hostObj) { PlaybookController.ViewChanged(hostObj); UpdateMenuUI(); }
        private void adxVisioAppEvents_SelectionChanged(object sender, object hostObj) { SelectionChanged(hostObj); }

        private void SelectionChanged(object hostObj)
        {
            PlaybookController.SelectionChanged(hostObj);
            TemplateController.SelectionChanged(hostObj);
            PlayController?.SelectionChanged(hostObj);
            PlayEditorController?.SelectionChanged(hostObj);
            UpdateMenuUI();
        }
        #endregion

        #region Home and panels
        private void adxRibbonButtonToggle_OnClick(object sender, IRibbonControl control, bool pressed) { PanelMenuController.MainVisible = !PanelMenuController.MainVisible; }
        private void adxRibbonButtonTemplate_OnClick(object sender, IRibbonControl control, bool pressed) { PanelMenuController.TemplateVisible = !PanelMenuController.TemplateVisible; }
        private void adxRibbonButtonPlayEditor_OnClick(object sender, IRibbonControl control, bool pressed) { PanelMenuController.ToggleShapesDrawings(ActiveWindowId); }
        private void adxRibbonButtonLicensing_OnClick(object sender, IRibbonControl control, bool pressed) { licenseManager.ManageLicense(Settings.Default.CloudEnvironment); this.Enabled = licenseManager.IsLicensed; UpdateMenuUI(); }
        private void adxRibbonButtonNewVersion_OnClick(object sender, IRibbonControl control, bool pressed) { DownloadFile?.InstallNewVersion(); }
        #endregion

        #region Template
        private void adxRibbonGalleryTemplate_OnAction(object sender, IRibbonControl Control, string selectedId, int selectedIndex)
        {
            var files = new DirectoryInfo(TemplateController.TemplateFolder).GetFiles(TemplateController.TemplateSearchFilter);
            if (selectedIndex >= 0 && selectedIndex < files.Length) TemplateController.OpenTemplate(files[selectedIndex]);
        }
        private void adxRibbonButtonAddTemplate_OnClick(object sender, IRibbonControl control, bool pressed) { PlaybookController.AddTemplate(); }
        private void adxRibbonButtonUpdateTemplate_OnClick(object sender, IRibbonControl control, bool pressed) { PlaybookController.UpdateTemplate(); }
        private void adxRibbonButtonAddContainer_OnClick(object sender, IRibbonControl control, bool pressed) { TemplateController.AddContainer(); }
        private void adxRibbonButtonApply_OnClick(object sender, IRibbonControl control, bool pressed) { TemplateController.Apply(adxRibbonEditBoxGroupNo.Text, adxRibbonComboBoxType.Text, adxRibbonComboBoxTypePlayInfo.Text); }
        private void adxRibbonButtonClear_OnClick(object sender, IRibbonControl control, bool pressed) { TemplateController.Clear(); }
        private void adxRibbonEditBoxGroupNo_OnChange(object sender, IRibbonControl Control, string text) { adxRibbonEditBoxGroupNo.Text = text; }
        private void adxRibbonComboBoxType_OnChange(object sender, IRibbonControl Control, string text) { adxRibbonComboBoxType.Text = text; }
        private void adxRibbonComboBoxTypePlayInfo_OnChange(object sender, IRibbonControl Control, string text) { adxRibbonComboBoxTypePlayInfo.Text = text; }
        private void adxRibbonDialogBoxLauncherTemplate_OnAction(object sender, IRibbonControl control, bool pressed) { adxRibbonButtonTemplate_OnClick(sender, control, pressed); }
        #endregion

        #region Page and play
        private void adxRibbonEditBoxStartNumber_OnChange(object sender, IRibbonControl Control, string text) { PlaybookController.UpdateNumbering(adxRibbonCheckBoxUseLettering.Pressed, text); }
        private void adxRibbonCheckBoxResetNumbering_OnClick(object sender, IRibbonControl control, bool pressed) { Settings.Default.ResetNumbering = pressed; Settings.Default.Save(); }
        private void adxRibbonCheckBoxResetNumberingAllPages_OnClick(object sender, IRibbonControl control, bool pressed) { PlaybookController.UpdateNumbering(adxRibbonCheckBoxUseLettering.Pressed, adxRibbonEditBoxStartNumber.Text); }
        private void adxRibbonCheckBoxSkipPlayNumbering_OnClick(object sender, IRibbonControl control, bool pressed) { PlaybookController.UpdateNumbering(adxRibbonCheckBoxUseLettering.Pressed, adxRibbonEditBoxStartNumber.Text); }
        private void adxRibbonCheckBoxUseFilename_OnClick(object sender, IRibbonControl control, bool pressed) { Settings.Default.UseFileNameForTitle = pressed; Settings.Default.Save(); }
        private void adxRibbonCheckBoxDoNotResizeFont_OnClick(object sender, IRibbonControl control, bool pressed) { Settings.Default.DoNotResuzeFont = pressed; Settings.Default.Save(); }
        private void adxRibbonCheckBoxUsePlayTitleStyle_OnClick(object sender, IRibbonControl control, bool pressed) { Settings.Default.UsePlayTitleStyle = pressed; Settings.Default.Save(); }
        private void adxRibbonComboBoxAlign_OnChange(object sender, IRibbonControl Control, string text) { Settings.Default.Alignment = text; Settings.Default.Save(); }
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
    }
}
