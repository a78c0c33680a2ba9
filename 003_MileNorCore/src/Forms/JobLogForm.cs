using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PlayListJob = MileNor.Core.Models.PlayVideoData.PlayListJob;

namespace MileNor.Core.Forms
{
    /// <summary>
    /// A partner's play list upload jobs (or cutup jobs), newest first (name, folder, created, status,
    /// message), with the log of the chosen job; Refresh asks the partner again. Titled "{partner} {kind} Jobs".
    /// </summary>
    public class JobLogForm : XtraForm
    {
        private readonly string _partner;
        private readonly string _kind;
        private readonly Func<IEnumerable<PlayListJob>> _getJobs;
        private readonly DataGridView _jobs = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, MultiSelect = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        private readonly ListBox _log = new ListBox { Dock = DockStyle.Bottom, Height = 120, IntegralHeight = false };

        public JobLogForm(string partner, string kind, Func<IEnumerable<PlayListJob>> getJobs)
        {
            _partner = partner;
            _kind = kind;
            _getJobs = getJobs;
            Text = $"{partner} {kind} Jobs";
            Size = new Size(760, 480);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            foreach (var column in new[] { ("Name", nameof(PlayListJob.Name)), ("Folder", nameof(PlayListJob.FolderName)), ("Created", nameof(PlayListJob.CreatedLocalTime)), ("Status", nameof(PlayListJob.Status)), ("Message", nameof(PlayListJob.Message)) })
                _jobs.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = column.Item1, DataPropertyName = column.Item2, AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells });
            _jobs.SelectionChanged += (s, e) => ShowLog();

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var close = new SimpleButton { Text = "Close", DialogResult = DialogResult.OK };
            var refresh = new SimpleButton { Text = "Refresh" };
            refresh.Click += (s, e) => LoadJobs();
            buttons.Controls.Add(close);
            buttons.Controls.Add(refresh);
            CancelButton = close;

            Controls.Add(_jobs);
            Controls.Add(_log);
            Controls.Add(buttons);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadJobs();
        }

        /// <summary>A failed request is reported and shows none.</summary>
        private void LoadJobs()
        {
            IEnumerable<PlayListJob> jobs = null;
            try
            {
                jobs = _getJobs();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"Could not read the {_partner} {_kind.ToLower()} jobs.", ex);
            }
            _jobs.DataSource = (jobs ?? Enumerable.Empty<PlayListJob>()).OrderByDescending(x => x.Created).ToList();
        }

        private void ShowLog()
        {
            _log.Items.Clear();
            if (_jobs.CurrentRow?.DataBoundItem is PlayListJob job && job.Log != null)
            {
                foreach (var entry in job.Log.OrderBy(x => x.LogDate))
                    _log.Items.Add($"{entry.LogDateLocalTime:g}  {entry.Message}");
            }
        }
    }
}
