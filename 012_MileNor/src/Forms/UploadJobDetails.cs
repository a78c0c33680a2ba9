using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.Hudl;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.QwikCut;

namespace MileNor.Forms
{
    /// <summary>The partner whose upload jobs the job list shows.</summary>
    public enum JobTypes
    {
        Hudl,
        QwikCut
    }

    /// <summary>
    /// The partner's playlist upload jobs (name, folder, when created, status and message) and the log of the
    /// job selected; Refresh asks the partner again. Written from the add-in module's calls; no file held it.
    /// </summary>
    public class UploadJobDetails : Form
    {
        private readonly JobTypes jobType;
        private readonly DataGridView gridJobs = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoGenerateColumns = false, MultiSelect = false };
        private readonly ListBox listLog = new ListBox { Dock = DockStyle.Bottom, Height = 120, IntegralHeight = false };

        public UploadJobDetails(JobTypes jobType)
        {
            this.jobType = jobType;
            Text = $"{jobType} Upload Jobs";
            Size = new Size(760, 480);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            AddColumn("Name", nameof(PlayListJob.Name));
            AddColumn("Folder", nameof(PlayListJob.FolderName));
            AddColumn("Created", nameof(PlayListJob.CreatedLocalTime));
            AddColumn("Status", nameof(PlayListJob.Status));
            AddColumn("Message", nameof(PlayListJob.Message));
            gridJobs.SelectionChanged += (s, e) => ShowLog();

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var close = new Button { Text = "Close", DialogResult = DialogResult.OK };
            var refresh = new Button { Text = "Refresh", Name = "btnRefresh" };
            refresh.Click += (s, e) => LoadJobs();
            buttons.Controls.AddRange(new Control[] { close, refresh });
            CancelButton = close;

            Controls.Add(gridJobs);
            Controls.Add(listLog);
            Controls.Add(buttons);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            LoadJobs();
        }

        /// <summary>The newest job first; none when the partner returns nothing.</summary>
        private void LoadJobs()
        {
            IEnumerable<PlayListJob> jobs = jobType == JobTypes.Hudl ? HudlAPIService.GetJobs() : QwikCutAPIService.GetJobs();
            gridJobs.DataSource = (jobs ?? Enumerable.Empty<PlayListJob>()).OrderByDescending(x => x.Created).ToList();
        }

        private void ShowLog()
        {
            listLog.Items.Clear();
            if (gridJobs.CurrentRow?.DataBoundItem is PlayListJob job && job.Log != null)
            {
                foreach (var entry in job.Log.OrderBy(x => x.LogDate))
                {
                    listLog.Items.Add($"{entry.LogDateLocalTime:g}  {entry.Message}");
                }
            }
        }

        private void AddColumn(string header, string property)
        {
            gridJobs.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = header, DataPropertyName = property, AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells });
        }
    }
}
