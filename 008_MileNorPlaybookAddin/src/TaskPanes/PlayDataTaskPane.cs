/*
 * Hosts a PowerPoint task pane holding one PlayDataPage, which InitializeComponent creates and
 * docks to fill the pane. ShowTaskPane and HideTaskPane change visibility only on a real
 * transition and tell the page it is showing or hiding, while the view-related ITaskPane members
 * do nothing. AllowShow sets a one-shot flag that the before-show handler checks: it hides the
 * pane unless the flag was set, then clears it.
 */
using AddinExpress.PP;
using MileNor.Core;
using MileNor.Core.Interfaces;
using static MileNor.Core.ServiceRegistry;

namespace MileNor.Playbook.Addin.TaskPanes
{
    /// <summary>
    /// Task pane for the Play Data editor.
    /// Displays the PlayDataPage for selecting and editing a play.
    /// </summary>
    public class PlayDataTaskPane : ADXPowerPointTaskPane, ITaskPane
    {
        /// <summary>
        /// Assigned only in InitializeComponent, which the constructor runs, so it is set before
        /// any show or hide call.
        /// </summary>
        private PlayEditor.Pages.PlayDataPage playDataPage;
        private bool _userRequestedShow = false;
        private System.ComponentModel.IContainer components = null;

        public PlayDataTaskPane()
        {
            InitializeComponent();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        public void ToggleTaskPane()
        {
            if (Visible)
                HideTaskPane();
            else
                ShowTaskPane();
        }

        public void ShowTaskPane()
        {
            try
            {
                if (!Visible)
                {
                    Visible = true;
                    // The page is told it is showing before the activity is logged. If Showing
                    // throws, the catch block runs, the activity entry is skipped and the pane
                    // stays visible.
                    playDataPage.Showing();
                    ActivityService.AddActivity(ActivityType.PlayData);
                }
            }
            catch (System.Exception ex)
            {
                MessageService.HandleException("An unexpected error occurred while showing the Play Data Task Pane", ex);
            }
        }

        public void HideTaskPane()
        {
            try
            {
                if (Visible)
                {
                    Visible = false;
                    playDataPage.Hiding();
                }
            }
            catch (System.Exception ex)
            {
                MessageService.HandleException("An unexpected error occurred while hiding the Play Data Task Pane", ex);
            }
        }

        void ITaskPane.SetActiveView(string viewName)
        {
            // PlayDataTaskPane doesn't use MultiViewControl, so this is a no-op
        }

        void ITaskPane.SetParam<T>(T param)
        {
            // No-op
        }

        void ITaskPane.RefreshActiveView()
        {
            // No-op
        }

        bool ITaskPane.HandleKeyDown(int keyDown)
        {
            return false;
        }

        public void AllowShow()
        {
            _userRequestedShow = true;
        }

        /// <summary>
        /// Runs on every show. Clearing the flag here means one AllowShow allows exactly one show.
        /// </summary>
        private void PlayDataTaskPane_ADXBeforeTaskPaneShow(object sender, ADXBeforeTaskPaneShowEventArgs e)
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayDataTaskPane));
            this.playDataPage = new PlayEditor.Pages.PlayDataPage();
            this.SuspendLayout();
            // 
            // playDataPage
            // 
            this.playDataPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.playDataPage.Location = new System.Drawing.Point(0, 0);
            this.playDataPage.Name = "playDataPage";
            this.playDataPage.Size = new System.Drawing.Size(300, 300);
            this.playDataPage.TabIndex = 0;
            // 
            // PlayDataTaskPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.Controls.Add(this.playDataPage);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "PlayDataTaskPane";
            this.Text = "JALRITEC Accel Data";
            this.ADXBeforeTaskPaneShow += new ADXBeforeTaskPaneShowEventHandler(this.PlayDataTaskPane_ADXBeforeTaskPaneShow);
            this.ResumeLayout(false);
        }
    }
}
