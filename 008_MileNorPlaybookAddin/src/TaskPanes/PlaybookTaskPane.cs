/*
 * Hosts the main playbook task pane. Its MultiViewControl covers a first-run wizard, a license
 * error page, library and template installs, the play selector and its variants, and several
 * import and download pages. The constructor makes this pane the owner of alerts and the wait
 * panel, registers the views and adds the control, but does not select a starting view. OnLoad
 * picks that view from the licensing and settings state. Show and hide pass the change to the
 * control only on a real visibility change, and AllowShow sets a one-shot flag that the
 * before-show handler checks and clears.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AddinExpress.PP;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Interfaces;
using MileNor.Core.Pages;
using MileNor.Playbook.Pages;
using MileNor.Playbook.Core.Pages;
using static MileNor.Core.ServiceRegistry;
namespace MileNor.Playbook.Addin.Taskpanes
{
    /// <summary>
    /// Task pane for the Playbook add-in.
    /// </summary>
    public class PlaybookTaskPane : ADXPowerPointTaskPane, ITaskPane
    {
        private readonly MultiViewControl _multiViewControl;
        private bool _userRequestedShow = false;
        private System.ComponentModel.IContainer components = null;

        public PlaybookTaskPane()
        {
            InitializeComponent();

            try
            {
                // Configure services
                AlertService.SetOwner(this, DevExpress.XtraBars.Alerter.AlertFormLocation.BottomRight);
                // Set here, before OnLoad shows and hides the panel wait through this service.
                WaitingService.SetOwner(this);

                // Create MultiViewControl with pages
                _multiViewControl = new MultiViewControl
                {
                    Dock = DockStyle.Fill,
                    BackColor = this.BackColor
                };

                // FirstTimePage links to GetStartedPage, then ActivateSuccessPage, LibraryInstall,
                // TemplateInstall, ConfigurationCompletePage and finally PlaySelector.
                // TemplateEditor, the selector variants, the download page and the two import
                // pages all link back to PlaySelector, while ErrorPage and PlaySelector name no
                // follow-on view.
                var views = new List<ViewDefinition>
                {
                    new ViewDefinition("FirstTimePage", () => new FirstTimePage(_multiViewControl), "GetStartedPage"),
                    new ViewDefinition("GetStartedPage", () => new GetStartedPage(_multiViewControl), "ActivateSuccessPage"),
                    new ViewDefinition("ActivateSuccessPage", () => new ActivateSuccessPage(_multiViewControl), "LibraryInstall"),

                    new ViewDefinition("ErrorPage", () => new LicenseErrorPage(_multiViewControl)),
                    new ViewDefinition("LibraryInstall", () => new InstallPage(_multiViewControl, "Library", "Play"), "TemplateInstall"),
                    new ViewDefinition("TemplateInstall", () => new InstallPage(_multiViewControl, "Templates", "Template"), "ConfigurationCompletePage"),
                    new ViewDefinition("PackagesPage", () => new InstallPackagesPage(_multiViewControl), "ConfigurationCompletePage"),
                    new ViewDefinition("ConfigurationCompletePage", () => new ConfigurationCompletePage(_multiViewControl), "PlaySelector"),
                    new ViewDefinition("PlaySelector", () => new PlaySelectorPage(_multiViewControl)),
                    new ViewDefinition("TemplateEditor", () => new TemplateEditorPage(_multiViewControl), "PlaySelector"),
                    new ViewDefinition("PlaySelectorAdvanced", () => new PlaySelectorAdvancedPage(_multiViewControl), "PlaySelector"),
                    new ViewDefinition("PlaySelectorAI", () => new PlaySelectorAIPage(_multiViewControl), "PlaySelector"),
                    new ViewDefinition("DownloadPage", () => new DownloadPage(_multiViewControl, "Backgrounds", "Background"), "PlaySelector"),
                    new ViewDefinition("LANTATRAConfigurationInstall", () => new ImportSettingsPage(_multiViewControl, "LANTATRAImport", "LANTATRA Configuration"), "PlaySelector"),
                    new ViewDefinition("CutupGeneratorInstall", () => new ImportSettingsPage(_multiViewControl, "CutupDefinitions", "Cutup Definitions"), "PlaySelector")
                };

                // No SetDefault call follows this one. OnLoad makes that choice once the licensing
                // state can be checked.
                _multiViewControl.SetViews(views, "FirstTimePage", "PlaySelector", "LibraryInstall");

                Controls.Add(_multiViewControl);
            }
            catch (Exception ex)
            {
                if (ServiceRegistry.IsInitialized)
                    MessageService.HandleException("An unexpected error occurred while initializing the MileNor Playbook Task Pane", ex);
                else
                    MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex, null);
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }
        /// <summary>
        /// Chooses the first view. Trace: if HasError is true, ErrorPage is shown whatever the
        /// license says. Otherwise a licensed and configured install gets SetDefault, a licensed
        /// but unconfigured one gets StartConfiguration, and an unlicensed one gets StartWizard.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            try
            {
                WaitingService.ShowPanelWait("Loading Playbook...");

                // There are no braces, so the final else pairs with the IsLicensed test, not with
                // IsConfigured, because the inner if already has its own else.
                if (LicensingService.HasError)
                    _multiViewControl.SetActiveView("ErrorPage");
                else if (LicensingService.IsLicensed)
                    if (ServiceRegistry.SettingsService.Default.IsConfigured)
                        _multiViewControl.SetDefault();
                    else
                        _multiViewControl.StartConfiguration();
                else
                    _multiViewControl.StartWizard();
            }
            catch (Exception ex)
            {
                MessageService.HandleException("An unexpected error occurred while loading the MileNor Playbook Task Pane", ex);
            }
            finally
            {
                WaitingService.Hide(); // ensure spinner is hidden when load completes
            }
        }

        public void HideTaskPane()
        {
            try
            {
                if (Visible)
                {
                    Visible = false;
                    _multiViewControl.Hiding();
                }
            }
            catch (Exception ex)
            {
                MessageService.HandleException("An unexpected error occurred while hiding the Playbook Task Pane", ex);
            }
        }

        public void ShowTaskPane()
        {
            try
            {
                if (!Visible)
                {
                    Visible = true;

                    // Logs one Playbook activity for each change to visible, not for each call.
                    ActivityService.AddActivity(ActivityType.Playbook);

                    _multiViewControl.Showing();
                }
            }
            catch (Exception ex)
            {
                MessageService.HandleException("An unexpected error occurred while showing the Playbook Task Pane", ex);
            }
        }

        public void ToggleTaskPane()
        {
            if (Visible)
                HideTaskPane();
            else
                ShowTaskPane();
        }

        public void AllowShow()
        {
            _userRequestedShow = true;
        }

        void ITaskPane.SetActiveView(string viewName)
        {
            _multiViewControl.SetActiveView(viewName);
        }
        void ITaskPane.SetParam<T>(T param)
        {
        }
        void ITaskPane.RefreshActiveView()
        {
            _multiViewControl.ReloadView();
        }
        bool ITaskPane.HandleKeyDown(int keyDown)
        {
            // Key presses are never handled by this pane; it always returns false.
            return false;
        }

        /// <summary>
        /// Example: a show with no earlier AllowShow finds the flag false and sets Visible back to
        /// false. After AllowShow one show goes through, and clearing the flag blocks the next show
        /// that was not requested.
        /// </summary>
        private void PlaybookTaskPane_ADXBeforeTaskPaneShow(object sender, ADXBeforeTaskPaneShowEventArgs e)
        {
            if (!_userRequestedShow)
                Visible = false;

            _userRequestedShow = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides setting the size, icon and title, this wires ADXBeforeTaskPaneShow to the
        /// handler above; that handler is the only place the AllowShow flag is read.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaybookTaskPane));
            this.SuspendLayout();
            // 
            // PlaybookTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(370, 300);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "PlaybookTaskPane";
            this.Text = "JALRITEC Playbook";
            this.ADXBeforeTaskPaneShow += new ADXBeforeTaskPaneShowEventHandler(this.PlaybookTaskPane_ADXBeforeTaskPaneShow);
            this.ResumeLayout(false);
        }
    }
}
