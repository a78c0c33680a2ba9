/*
 * Shows one partner's Two Minute Warning jobs in a read-only grid and reloads them on load and on
 * Refresh. Each load logs in, fetches the partner's jobs and rebinds the grid to a fresh list of
 * JobRow objects, which flatten each job and reduce its plays to a count. Close and Escape both
 * end the dialog with OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.TwoMinuteWarning;

namespace MileNor.Forms
{
    /// <summary>
    /// The Two Minute Warning analysis jobs sent from the partner's panel (name, league, analysis for, email
    /// and how many plays); Refresh asks Two Minute Warning again. Written from the Hudl and QwikCut panels'
    /// calls; no file held it.
    /// </summary>
    public class TwoMinuteWarningManageJobs : Form
    {
        private readonly string partner;
        /// <summary>
        /// AutoGenerateColumns is off, so only the five columns added in the constructor show, each
        /// bound by DataPropertyName to a JobRow property.
        /// </summary>
        private readonly DataGridView gridJobs = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoGenerateColumns = false, MultiSelect = false };

        public TwoMinuteWarningManageJobs(string partner)
        {
            this.partner = partner;
            Text = $"{partner} Two Minute Warning Jobs";
            Size = new Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            // nameof ties each column to its JobRow property, so renaming a property keeps the
            // binding in step.
            AddColumn("Name", nameof(JobRow.Name));
            AddColumn("League", nameof(JobRow.League));
            AddColumn("Analysis For", nameof(JobRow.AnalysisFor));
            AddColumn("Email", nameof(JobRow.Email));
            AddColumn("Plays", nameof(JobRow.Plays));

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var close = new Button { Text = "Close", DialogResult = DialogResult.OK };
            var refresh = new Button { Text = "Refresh", Name = "btnRefresh" };
            refresh.Click += (s, e) => LoadJobs();
            buttons.Controls.AddRange(new Control[] { close, refresh });
            CancelButton = close;

            Controls.Add(gridJobs);
            Controls.Add(buttons);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            LoadJobs();
        }

        private void LoadJobs()
        {
            // When login fails the method returns, and the grid keeps whatever it showed before,
            // which is nothing on the first load.
            if (!TwoMinuteWarningAPIService.Login()) return;
            IEnumerable<CreateJob> jobs = TwoMinuteWarningAPIService.GetJobs(partner);
            // A null Plays list counts as 0. ToList gives the grid an IList it can bind rows to; a
            // lazy query would not bind.
            gridJobs.DataSource = jobs.Select(x => new JobRow { Name = x.Name, League = x.League, AnalysisFor = x.AnalysisFor, Email = x.Email, Plays = x.Plays?.Count ?? 0 }).ToList();
        }

        private void AddColumn(string header, string property)
        {
            gridJobs.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = header, DataPropertyName = property, AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells });
        }

        /// <summary>A job as the grid shows it.</summary>
        private class JobRow
        {
            public string Name { get; set; }
            public string League { get; set; }
            public string AnalysisFor { get; set; }
            public string Email { get; set; }
            public int Plays { get; set; }
        }
    }
}
