/*
 * Hosts a PowerPoint task pane whose only content is a MultiViewControl with six named pages, the
 * first being a loading page. The constructor registers the views, adds the control and selects
 * its default. After that, ShowTaskPane, HideTaskPane and ToggleTaskPane change visibility and
 * pass Showing or Hiding to the control, and the ITaskPane members pass view switches, parameters
 * and reloads to it. Showing is gated by a one-shot flag: AllowShow sets it, and the before-show
 * handler hides the pane unless it was set, then clears it, so each show needs its own AllowShow
 * call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AddinExpress.PP;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Interfaces;
using MileNor.Core.Pages;
using static MileNor.Core.ServiceRegistry;
using MileNor.Integrations.Core.Pages;

namespace MileNor.Playbook.Addin.Taskpanes
{
    /// <summary>
    /// Task pane for the Integration add-in.
    /// </summary>
    public class IntegrationTaskPane : ADXPowerPointTaskPane, ITaskPane
    {

        /// <summary>
        /// The one child control; view switches, parameters, reloads and show or hide notifications
        /// all go to it.
        /// </summary>
        private readonly MultiViewControl _multiViewControl;
        /// <summary>
        /// Set by AllowShow and cleared by the before-show handler, whether or not that show was
        /// allowed.
        /// </summary>
        private bool _userRequestedShow = false;
        private System.ComponentModel.IContainer components = null;

        public IntegrationTaskPane()
        {
            InitializeComponent();

            try
            {
                // Initialize the visible property to false.
                this.Visible = false;

                _multiViewControl = new MultiViewControl
                {
                    Dock = DockStyle.Fill,
                    BackColor = this.BackColor
                };

                // Each view is given as a factory lambda, so a page is built only when the control
                // calls its factory. Each page receives the control it lives in.
                var views = new List<ViewDefinition>
                {
                    new ViewDefinition("Loading", () => new LoadingPage(_multiViewControl)),
                    new ViewDefinition("Hudl", () => new HudlPage(_multiViewControl)),
                    new ViewDefinition("QwikCut", () => new QwikCutPage(_multiViewControl)),
                    new ViewDefinition("Catapult", () => new CatapultPage(_multiViewControl)),
                    new ViewDefinition("CutupGenerator", () => new CutupGeneratorPage(_multiViewControl)),
                    new ViewDefinition("HudlIq", () => new HudlIqPage(_multiViewControl)),
                };

                _multiViewControl.SetViews(views, null, "Loading");

                this.Controls.Add(_multiViewControl);

                _multiViewControl.SetDefault();
            }
            catch (Exception ex)
            {
                // Before the registry is initialized, the registry-backed handler is skipped and
                // the failure goes to the static logging method instead.
                if (ServiceRegistry.IsInitialized)
                    MessageService.HandleException("An unexpected error occurred while initializing the Integrations Task Pane", ex);
                else
                    MileNor.Core.Services.MessageService.LogMessageHandlingFailure(ex, null);
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        public void HideTaskPane()
        {
            try
            {
                // The Visible check means Hiding reaches the control only on a real change from
                // visible to hidden, so repeated calls do nothing.
                if (Visible)
                {
                    Visible = false;
                    _multiViewControl.Hiding();
                }
            }
            catch (Exception ex)
            {
                MessageService.HandleException("An unexpected error occurred while hiding the Integrations Task Pane", ex);
            }
        }

        public void ShowTaskPane()
        {
            try
            {
                if (!Visible)
                {
                    Visible = true;

                    // Logs one activity for each change to visible, not for each call.
                    ActivityService.AddActivity(ActivityType.Integrations);

                    _multiViewControl.Showing();
                }
            }
            catch (Exception ex)
            {
                MessageService.HandleException("An unexpected error occurred while showing the Integrations Task Pane", ex);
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
            _multiViewControl.SetParam<T>(param);
        }
        void ITaskPane.RefreshActiveView()
        {
            _multiViewControl.ReloadView();
        }
        bool ITaskPane.HandleKeyDown(int keyDown)
        {
            return false;
        }

        /// <summary>
        /// Example: ToggleTaskPane with no earlier AllowShow leaves the flag false, so this handler
        /// sets Visible back to false. After AllowShow the show goes through and the flag is
        /// cleared, so the next show without a request is blocked again.
        /// </summary>
        private void IntegrationTaskPane_ADXBeforeTaskPaneShow(object sender, ADXBeforeTaskPaneShowEventArgs e)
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(IntegrationTaskPane));
            this.SuspendLayout();
            // 
            // IntegrationTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "IntegrationTaskPane";
            this.Text = "JALRITEC Integration";
            this.ADXBeforeTaskPaneShow += new ADXBeforeTaskPaneShowEventHandler(this.IntegrationTaskPane_ADXBeforeTaskPaneShow);
            this.ResumeLayout(false);
        }
    }
}
