using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Integrations.Core.Interfaces;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;
using PlayListJobLogMessage = MileNor.Core.Models.PlayVideoData.PlayListJobLogMessage;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// A partner's playlist upload jobs (name, folder, when created, status and message), newest first,
    /// and the log of the job focused; Refresh asks the partner again.
    /// </summary>
    public class IntegrationJobLogForm : XtraForm
    {
        private readonly IIntegrationController _controller;

        private IntegrationJobLogForm(IIntegrationController controller)
        {
            _controller = controller;
            InitializeComponent();
            Text = $"{controller.PartnerName} Upload Jobs";
            gridViewJobs.FocusedRowChanged += (s, e) => ShowLog();
        }

        public static void ShowJobLogForm(IIntegrationController controller)
        {
            if (controller == null)
                return;
            using (var form = new IntegrationJobLogForm(controller))
            {
                form.ShowDialog();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadJobs();
        }

        private void LoadJobs()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                gridControlJobs.DataSource = (_controller.GetJobs() ?? Enumerable.Empty<PlayListJob>()).OrderByDescending(x => x.Created).ToList();
                ShowLog();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"Error loading the {_controller.PartnerName} jobs.", ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ShowLog()
        {
            var job = gridViewJobs.GetFocusedRow() as PlayListJob;
            gridControlLog.DataSource = (job?.Log ?? new List<PlayListJobLogMessage>()).OrderBy(x => x.LogDate).ToList();
        }

        private void InitializeComponent()
        {
            gridControlJobs = new DevExpress.XtraGrid.GridControl { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(736, 240) };
            gridViewJobs = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridControlJobs.MainView = gridViewJobs;
            gridViewJobs.OptionsBehavior.Editable = false;
            gridViewJobs.Columns.AddVisible(nameof(PlayListJob.Name), "Name");
            gridViewJobs.Columns.AddVisible(nameof(PlayListJob.FolderName), "Folder");
            gridViewJobs.Columns.AddVisible(nameof(PlayListJob.CreatedLocalTime), "Created");
            gridViewJobs.Columns.AddVisible(nameof(PlayListJob.Status), "Status");
            gridViewJobs.Columns.AddVisible(nameof(PlayListJob.Message), "Message");
            gridControlLog = new DevExpress.XtraGrid.GridControl { Location = new System.Drawing.Point(12, 264), Size = new System.Drawing.Size(736, 160) };
            gridViewLog = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridControlLog.MainView = gridViewLog;
            gridViewLog.OptionsBehavior.Editable = false;
            gridViewLog.Columns.AddVisible(nameof(PlayListJobLogMessage.LogDateLocalTime), "Date");
            gridViewLog.Columns.AddVisible(nameof(PlayListJobLogMessage.Message), "Message");
            gridViewLog.Columns.AddVisible(nameof(PlayListJobLogMessage.IsError), "Error");
            gridViewLog.Columns.AddVisible(nameof(PlayListJobLogMessage.ExceptionMessage), "Exception");
            btnRefresh = new SimpleButton { Text = "Refresh", Location = new System.Drawing.Point(582, 436), Size = new System.Drawing.Size(80, 23) };
            btnRefresh.Click += (s, e) => LoadJobs();
            btnClose = new SimpleButton { Text = "Close", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(668, 436), Size = new System.Drawing.Size(80, 23) };
            Controls.AddRange(new Control[] { gridControlJobs, gridControlLog, btnRefresh, btnClose });
            CancelButton = btnClose;
            ClientSize = new System.Drawing.Size(760, 471);
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        private DevExpress.XtraGrid.GridControl gridControlJobs;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewJobs;
        private DevExpress.XtraGrid.GridControl gridControlLog;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewLog;
        private SimpleButton btnRefresh;
        private SimpleButton btnClose;
    }
}
