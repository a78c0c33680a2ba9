/*
 * Hosts the Play Editor task pane. It shows a panel wait while it builds a MultiViewControl of
 * install, import, package and editor pages. Most definitions name a follow-on view as their third
 * argument, which links ShapeInstall through DrawingInstall, WalkThroughInstall, TemplateInstall,
 * ExcelTemplateInstall and ScoutColumnSetInstall to ConfigurationCompletePage. Once the views are
 * registered and the control is added, SetDefault selects the starting view. Show, hide and toggle
 * pass the change to the control only on a real visibility change, and key presses go to the
 * control. A one-shot flag set by AllowShow decides whether the next show is allowed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AddinExpress.PP;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Interfaces;
using MileNor.Core.Pages;
using MileNor.PlayEditor.Pages;
using static MileNor.Core.ServiceRegistry;
namespace MileNor.Playbook.Addin.Taskpanes
{
    /// <summary>
    /// Task pane for the Play Editor.
    /// </summary>
    public class PlayEditorTaskPane : ADXPowerPointTaskPane, ITaskPane
    {
        private readonly MultiViewControl _multiViewControl;
        private bool _userRequestedShow = false;
        private System.ComponentModel.IContainer components = null;

        public PlayEditorTaskPane()
        {
            InitializeComponent();

            try
            {
                // The only Hide call in this constructor is in the catch block, so a successful
                // construction leaves this wait in place.
                WaitingService.ShowPanelWait("Loading Play Editor...");

                // Create MultiViewControl with pages
                _multiViewControl = new MultiViewControl
                {
                    Dock = DockStyle.Fill,
                    BackColor = this.BackColor
                };

                // Factories delay building each page until the control calls them. InstallPage is
                // reused for four libraries and differs only by the two strings it receives.
                // ScoutColumnSetInstall uses ImportSettingsPage but stays in the same chain.
                var views = new List<ViewDefinition>
                {
                    new ViewDefinition("FirstTimePage", () => new FirstTimePage(_multiViewControl), "GetStartedPage"),

                    new ViewDefinition("ShapeInstall", () => new InstallPage(_multiViewControl, "ShapeLibrary", "Shape"), "DrawingInstall"),
                    new ViewDefinition("DrawingInstall", () => new InstallPage(_multiViewControl, "DrawingLibrary", "Drawing"), "WalkThroughInstall"),
                    new ViewDefinition("WalkThroughInstall", () => new InstallPage(_multiViewControl, "WalkThroughLibrary", "Walk Through"), "TemplateInstall"),

                    new ViewDefinition("TemplateInstall", () => new InstallPage(_multiViewControl, "Templates", "Template"), "ExcelTemplateInstall"),
                    new ViewDefinition("ExcelTemplateInstall", () => new InstallPage(_multiViewControl, "ExcelTemplates", "Excel Template"), "ScoutColumnSetInstall"),
                    new ViewDefinition("ScoutColumnSetInstall", () => new ImportSettingsPage(_multiViewControl, "ScoutColumnSets", "Accel Column Set"), "ConfigurationCompletePage"),

                    new ViewDefinition("PackagesPage", () => new InstallPackagesPage(_multiViewControl), "ConfigurationCompletePage"),

                    new ViewDefinition("PlayEditor", () => new PlayEditorPage(_multiViewControl))
                };
                // Besides the PlayEditor view, this call passes ShapeInstall, which is the head of
                // the install chain above.
                _multiViewControl.SetViews(views, null, "PlayEditor", "ShapeInstall", 6);

                Controls.Add(_multiViewControl);

                // Runs after Controls.Add, so the control is already inside the pane when its
                // starting view is chosen.
                _multiViewControl.SetDefault();
            }
            catch (Exception ex)
            {
                WaitingService.Hide(); // ensure spinner is hidden when initialization fails

                if (ServiceRegistry.IsInitialized)
                    MessageService.HandleException("An unexpected error occurred while initializing the Play Editor Task Pane", ex);
                else
                    MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex, null);
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public void HideTaskPane()
        {
            try
            {
                // The Visible check means Hiding reaches the control only on a real change from
                // visible to hidden.
                if (Visible)
                {
                    Visible = false;
                    _multiViewControl.Hiding();
                }
            }
            catch (Exception ex)
            {
                MessageService.HandleException("An unexpected error occurred while hiding the Play Editor Task Pane", ex);
            }
        }

        public void ShowTaskPane()
        {
            try
            {
                if (!Visible)
                {
                    Visible = true;
                    ActivityService.AddActivity(ActivityType.Integrations);
                    _multiViewControl.Showing();
                }
            }
            catch (Exception ex)
            {
                MessageService.HandleException("An unexpected error occurred while showing the Play Editor Task Pane", ex);
            }
        }

        public void ToggleTaskPane()
        {
            if (Visible)
                HideTaskPane();
            else
                ShowTaskPane();
        }

        void ITaskPane.SetActiveView(string viewName)
        {
            _multiViewControl.SetActiveView(viewName);
        }
        /// <summary>
        /// Left empty, so parameters sent to this pane are dropped and never reach the control.
        /// </summary>
        void ITaskPane.SetParam<T>(T param)
        {
        }
        void ITaskPane.RefreshActiveView()
        {
            _multiViewControl.ReloadView();
        }
        /// <summary>
        /// Returns what the control reports instead of a fixed false.
        /// </summary>
        bool ITaskPane.HandleKeyDown(int keyDown)
        {
            return _multiViewControl.HandleKeyDown(keyDown);
        }

        public void AllowShow()
        {
            _userRequestedShow = true;
        }

        /// <summary>
        /// Example: a show with no earlier AllowShow finds the flag false and is hidden again.
        /// After AllowShow, one show goes through and the flag is cleared for the next one.
        /// </summary>
        private void PlayEditorTaskPane_ADXBeforeTaskPaneShow(object sender, ADXBeforeTaskPaneShowEventArgs e)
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

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayEditorTaskPane));
            this.SuspendLayout();
            // 
            // PlayEditorTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(370, 300);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "PlayEditorTaskPane";
            this.Text = "JALRITEC Play Editor";
            this.ADXBeforeTaskPaneShow += new ADXBeforeTaskPaneShowEventHandler(this.PlayEditorTaskPane_ADXBeforeTaskPaneShow);
            this.ResumeLayout(false);
        }
    }
}
