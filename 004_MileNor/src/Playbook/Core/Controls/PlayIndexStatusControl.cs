using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Interfaces;

namespace MileNor.Playbook.Core.Controls
{
    /// <summary>
    /// One line that shows the play index's state (with its progress while it builds) and a link
    /// to the index settings. Attach it to the index service; it follows the service's events until
    /// it is detached.
    /// </summary>
    public class PlayIndexStatusControl : XtraUserControl
    {
        private readonly LabelControl _lblStatus;
        private readonly ProgressBar _progress;
        private readonly LinkLabel _lnkSettings;
        private IPlayLibraryIndexService _index;
        private bool _refreshing;

        /// <summary>Raised on the UI thread whenever the shown status changes.</summary>
        public event EventHandler StatusChanged;

        public PlayIndexStatusControl()
        {
            _lblStatus = new LabelControl { Dock = DockStyle.Fill, AutoSizeMode = LabelAutoSizeMode.None };
            _progress = new ProgressBar { Dock = DockStyle.Right, Width = 80, Visible = false };
            _lnkSettings = new LinkLabel { Dock = DockStyle.Right, Text = "Settings", AutoSize = true, Visible = false };
            _lnkSettings.LinkClicked += (s, e) => OpenSettings?.Invoke();
            Controls.Add(_lblStatus);
            Controls.Add(_progress);
            Controls.Add(_lnkSettings);
            Size = new Size(300, 26);
            UpdateStatus();
        }

        /// <summary>Opens the index settings; the link shows only when this is set.</summary>
        public Action OpenSettings { get; set; }

        /// <summary>True while the index loads or builds, or while a refresh is marked.</summary>
        public bool IsBusy => _refreshing || (_index != null && (_index.State == PlayIndexState.Loading || _index.State == PlayIndexState.Building));

        /// <summary>Follows the given index; a null index shows that none is available.</summary>
        public void Attach(IPlayLibraryIndexService index)
        {
            Detach();
            _index = index;
            if (_index != null)
            {
                _index.StateChanged += Index_StateChanged;
                _index.ProgressChanged += Index_ProgressChanged;
            }
            UpdateStatus();
        }

        public void Detach()
        {
            if (_index != null)
            {
                _index.StateChanged -= Index_StateChanged;
                _index.ProgressChanged -= Index_ProgressChanged;
                _index = null;
            }
        }

        /// <summary>Shows the busy state at once, before the index reports it.</summary>
        public void MarkRefreshing()
        {
            _refreshing = true;
            OnUiThread(UpdateStatus);
        }

        public void ClearRefreshing()
        {
            _refreshing = false;
            OnUiThread(UpdateStatus);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Detach();
            base.Dispose(disposing);
        }

        private void Index_StateChanged(object sender, EventArgs e) => OnUiThread(UpdateStatus);

        private void Index_ProgressChanged(object sender, PlayIndexProgressEventArgs e)
        {
            OnUiThread(() =>
            {
                if (e.Total > 0)
                {
                    _progress.Maximum = e.Total;
                    _progress.Value = Math.Max(0, Math.Min(e.Current, e.Total));
                }
                _lblStatus.Text = $"Indexing plays {e.Current} of {e.Total}";
            });
        }

        private void UpdateStatus()
        {
            var index = _index;
            string text;
            if (index == null)
                text = "Play index not available";
            else if (index.State == PlayIndexState.Loading)
                text = "Loading the play index...";
            else if (index.State == PlayIndexState.Building)
                text = "Indexing plays...";
            else if (index.State == PlayIndexState.Failed)
                text = "Play index could not be built";
            else if (index.State == PlayIndexState.Ready)
                text = _refreshing ? $"{index.FileCount} plays indexed, refreshing..." : $"{index.FileCount} plays indexed";
            else
                text = _refreshing ? "Indexing plays..." : "Play index not built";

            _lblStatus.Text = text;
            _progress.Visible = index != null && index.State == PlayIndexState.Building;
            _lnkSettings.Visible = OpenSettings != null;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }

        // The index raises its events on worker threads.
        private void OnUiThread(Action action)
        {
            if (IsDisposed) return;
            if (InvokeRequired)
            {
                if (IsHandleCreated) BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
