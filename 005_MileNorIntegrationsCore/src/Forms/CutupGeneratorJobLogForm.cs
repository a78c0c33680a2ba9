using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.PlayVideoData;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// A partner's cutup generator jobs, newest first (name, folder, created, status, message),
    /// with the log of the chosen job; Refresh asks the partner again.
    /// </summary>
    public class CutupGeneratorJobLogForm : XtraForm
    {
        private readonly string _partner;
        private readonly DataGridView _jobs = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, MultiSelect = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        private readonly ListBox _log = new ListBox { Dock = DockStyle.Bottom, Height = 120, IntegralHeight = false };

        private CutupGeneratorJobLogForm(string partner)
        {
            _partner = partner;
            Text = $"{partner} Cutup Jobs";
            Size = new Size(760, 480);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            foreach (var column in new[] { ("Name", nameof(CutupGeneratorJob.Name)), ("Folder", nameof(CutupGeneratorJob.FolderName)), ("Created", nameof(CutupGeneratorJob.CreatedLocalTime)), ("Status", nameof(CutupGeneratorJob.Status)), ("Message", nameof(CutupGeneratorJob.Message)) })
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

        /// <summary>Shows the partner's cutup jobs; a failed request is reported and shows none.</summary>
        public static void ShowJobLogForm(string partner)
        {
            using (var form = new CutupGeneratorJobLogForm(partner))
            {
                form.ShowDialog();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadJobs();
        }

        private List<CutupGeneratorJob> GetJobs()
        {
            switch (_partner)
            {
                case "QwikCut":
                    return ServiceRegistry.TryGet<IQwikCutAPIService>(out var qwikCut) ? qwikCut.GetGenerateCutupJobs() : null;
                case "Catapult":
                    return ServiceRegistry.TryGet<ICatapultAPIService>(out var catapult) ? catapult.GetGenerateCutupJobs() : null;
                case "Hudl":
                    return ServiceRegistry.TryGet<IHudlAPIService>(out var hudl) ? hudl.GetGenerateCutupJobs() : null;
                default:
                    return null;
            }
        }

        private void LoadJobs()
        {
            List<CutupGeneratorJob> jobs = null;
            try
            {
                jobs = GetJobs();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"Could not read the {_partner} cutup jobs.", ex);
            }
            _jobs.DataSource = (jobs ?? new List<CutupGeneratorJob>()).OrderByDescending(x => x.Created).ToList();
        }

        private void ShowLog()
        {
            _log.Items.Clear();
            if (_jobs.CurrentRow?.DataBoundItem is CutupGeneratorJob job && job.Log != null)
            {
                foreach (var entry in job.Log.OrderBy(x => x.LogDate))
                    _log.Items.Add($"{entry.LogDateLocalTime:g}  {entry.Message}");
            }
        }
    }
}
