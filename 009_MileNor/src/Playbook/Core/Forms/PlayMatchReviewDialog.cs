/*
 * A modal review dialog built from a PlayMatchReviewOptions. It matches the rows once it is on
 * screen, lets the user adjust them, and hands back the confirmed rows. Rows flow from
 * options.Rows into _rows, through PlayMatchService.MatchAsync, then through PlayMatchStatus.Apply
 * for their statuses, and finally through PlayMatchStatus.Confirmed when Add closes the dialog.
 * _rows is the shared state: every step reads it, and a column change replaces it. Add and Match
 * again stay disabled while a match runs, and closing the form cancels the shared token.
 */
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace MileNor.Playbook.Core.Forms
{
    /// <summary>
    /// The play match review: matches the rows against the play library when it opens, shows each
    /// row's status and match, and lets the user check rows, pick another match or browse for a
    /// file, change the play-name column or the match terms, and re-run the match. OK returns the
    /// checked rows (each file once, unless OneRowPerFile is off).
    /// </summary>
    public sealed class PlayMatchReviewForm : XtraForm
    {
        /// <summary>
        /// Kept by reference: Reparse writes NameColumn back onto it, so the caller's options
        /// object records the column the user chose.
        /// </summary>
        private readonly PlayMatchReviewOptions _options;
        /// <summary>
        /// One token source serves every run for the life of the form, including re-runs. It is
        /// cancelled only when the form closes.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        /// <summary>
        /// Not readonly because Reparse swaps in a freshly parsed list. The grid, the statuses and
        /// the confirmation always read this field, so they see the current list.
        /// </summary>
        private IList<PlayMatchRow> _rows;

        private readonly DataGridView _grid = new DataGridView();
        private readonly LabelControl _header = new LabelControl();
        private readonly LabelControl _status = new LabelControl();
        private readonly ComboBox _nameColumn = new ComboBox();
        private readonly CheckedListBox _fields = new CheckedListBox();
        private readonly CheckedListBox _libraries = new CheckedListBox();
        private readonly SimpleButton _rematch = new SimpleButton();
        private readonly SimpleButton _pick = new SimpleButton();
        private readonly SimpleButton _browse = new SimpleButton();
        private readonly SimpleButton _ok = new SimpleButton();
        private readonly SimpleButton _cancel = new SimpleButton();

        private PlayMatchReviewForm(PlayMatchReviewOptions options)
        {
            _options = options;
            // A null list becomes an empty one, so the matching and status calls never receive
            // null.
            _rows = options.Rows ?? new List<PlayMatchRow>();

            Text = options.Title;
            Width = 900;
            Height = 600;
            StartPosition = FormStartPosition.CenterParent;

            _header.Text = options.HeaderText;
            _header.Dock = DockStyle.Top;
            _header.AutoSize = true;

            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            // The picker appears only when there is a real choice and a way to reparse. Reparse
            // indexes NameColumnChoices and calls ReparseWithColumn without checks, so it must
            // never run otherwise.
            if (options.NameColumnChoices != null && options.NameColumnChoices.Count > 1 && options.ReparseWithColumn != null)
            {
                _nameColumn.DropDownStyle = ComboBoxStyle.DropDownList;
                _nameColumn.Width = 250;
                _nameColumn.Items.AddRange(options.NameColumnChoices.Select(c => (object)c.Value).ToArray());
                // FindIndex gives -1 when the current column is not among the choices, and
                // Math.Max turns that into the first entry. The index is set before the handler is
                // attached, so construction does not trigger a reparse.
                _nameColumn.SelectedIndex = Math.Max(0, options.NameColumnChoices.ToList().FindIndex(c => c.Key == options.NameColumn));
                _nameColumn.SelectedIndexChanged += (s, e) => Reparse();
                top.Controls.Add(new Label { Text = options.QueryCaption + " column", AutoSize = true });
                top.Controls.Add(_nameColumn);
            }
            AddChoices(top, _fields, options.FieldChoices, "Match terms");
            AddChoices(top, _libraries, options.LibraryChoices, "Libraries");

            _grid.Dock = DockStyle.Fill;
            _grid.AutoGenerateColumns = false;
            _grid.AllowUserToAddRows = false;
            _grid.RowHeadersVisible = false;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Selected is the only editable column; the others are read-only.
            _grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = nameof(PlayMatchRow.Selected), HeaderText = "", Width = 30 });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlayMatchRow.QueryText), HeaderText = options.QueryCaption, ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlayMatchRow.Status), HeaderText = "Status", ReadOnly = true, Width = 120 });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlayMatchRow.MatchedDisplay), HeaderText = "Matched play", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            // A check box cell stays in edit mode until focus leaves it. Committing on click
            // raises CellValueChanged at once, so a disallowed check is undone immediately.
            _grid.CellContentClick += (s, e) => { if (e.ColumnIndex == 0) _grid.CommitEdit(DataGridViewDataErrorContexts.Commit); };
            _grid.CellValueChanged += Grid_CellValueChanged;

            _rematch.Text = "Match again";
            _rematch.Click += async (s, e) => await MatchAsync();
            _pick.Text = "Pick another…";
            _pick.Click += (s, e) => PickAlternative();
            _browse.Text = "Browse…";
            // Browse() calls the callback without a null check, so the button is disabled when
            // there is none.
            _browse.Enabled = options.Browse != null;
            _browse.Click += (s, e) => Browse();
            _ok.Text = "Add";
            _ok.Click += Ok_Click;
            _cancel.Text = "Cancel";
            // Escape and Cancel close with Cancel. OK is set only in Ok_Click, after validation.
            _cancel.DialogResult = DialogResult.Cancel;
            CancelButton = _cancel;

            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // With right-to-left flow, Cancel sits at the far right and the status label at the
            // far left.
            bottom.Controls.AddRange(new Control[] { _cancel, _ok, _browse, _pick, _rematch, _status });

            // WinForms docks from the last-added control backwards. The bottom bar, the header and
            // then the options row claim their edges, with the header above the options, and the
            // grid fills what is left.
            Controls.Add(_grid);
            Controls.Add(top);
            Controls.Add(_header);
            Controls.Add(bottom);
        }

        /// <summary>
        /// Shows the review modally. True with the confirmed rows on Add; false (rows untouched)
        /// when the review is cancelled.
        /// </summary>
        public static bool TryGetRows(IWin32Window owner, PlayMatchReviewOptions options, ref List<PlayMatchRow> rows)
        {
            using (var form = new PlayMatchReviewForm(options))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;

                // Reads the form's current _rows, which after a column change is the reparsed
                // list, not options.Rows.
                rows = PlayMatchStatus.Confirmed(form._rows, options.OneRowPerFile);
                return true;
            }
        }

        /// <summary>
        /// Writes a debug line to the add-in log, when there is one.
        /// </summary>
        public static void LogDebug(string message)
        {
            // With no logging service registered, or with debug off, the message is dropped.
            if (ServiceRegistry.TryGet<IAddInLoggingService>(out var log) && log.IsDebugEnabled)
                log.AddDebug(message, null);
        }

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The Shown callback runs before the first match starts.
            _options.Shown?.Invoke();
            await MatchAsync();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Cancels a match still in progress, whose catch then returns without touching the
            // controls.
            _cts.Cancel();
            base.OnFormClosed(e);
        }

        private static void AddChoices(FlowLayoutPanel panel, CheckedListBox list, IList<CheckChoice> choices, string caption)
        {
            if (choices == null || choices.Count == 0) return;
            list.CheckOnClick = true;
            list.Height = 80;
            list.Width = 200;
            foreach (var choice in choices)
                list.Items.Add(choice.DisplayName ?? choice.Name, choice.Checked);
            panel.Controls.Add(new Label { Text = caption, AutoSize = true });
            panel.Controls.Add(list);
        }

        /// <summary>
        /// Returns Names, not display names. For example, choices [A, B, C] with B and C checked
        /// give ["B", "C"].
        /// </summary>
        private static List<string> Checked(CheckedListBox list, IList<CheckChoice> choices)
            => choices == null ? new List<string>() : list.CheckedIndices.Cast<int>().Select(i => choices[i].Name).ToList();

        private PlayMatchRow SelectedRow => _grid.CurrentRow?.DataBoundItem as PlayMatchRow;

        private void ShowRows()
        {
            _grid.DataSource = null;
            // Clearing the source forces a rebind. ToList copies the list but not the rows, so
            // grid edits change the rows in _rows.
            _grid.DataSource = _rows.ToList();
        }

        private void ApplyStatus()
        {
            // Row properties change without notification, so the grid is redrawn by hand after
            // statuses are recomputed.
            PlayMatchStatus.Apply(_rows, _options.ExistingPaths, _options.OneRowPerFile);
            _grid.Refresh();
        }

        private async System.Threading.Tasks.Task MatchAsync()
        {
            // Without both the callback and field choices, each row keeps its QueryText.
            if (_options.RebuildQuery != null && _options.FieldChoices != null)
            {
                var terms = Checked(_fields, _options.FieldChoices);
                foreach (var row in _rows)
                    row.QueryText = _options.RebuildQuery(row, terms);
            }

            PlayMatchStatus.MarkMatching(_rows);
            ShowRows();
            // Disabled for the whole run, so the user can neither start a second run nor confirm
            // half-matched rows.
            _rematch.Enabled = _ok.Enabled = false;
            try
            {
                var progress = new Progress<string>(text => _status.Text = text);
                // Row updates are posted to the UI thread and skipped once the form is disposed.
                // Each published result re-applies the statuses, so the grid fills in as the run
                // goes on.
                var info = await PlayMatchService.MatchAsync(_rows, _options.Query, progress, _cts.Token,
                    apply => { if (!IsDisposed) BeginInvoke(apply); },
                    published => ApplyStatus());
                // The form closed during the run, so the label is left alone.
                if (IsDisposed) return;
                _status.Text = info.Message;
            }
            catch (OperationCanceledException)
            {
                // Returns before ApplyStatus, so after a cancel the buttons stay disabled.
                return;
            }
            finally
            {
                // Runs on every exit path, including cancellation and errors.
                PlayMatchStatus.EndRun(_rows);
            }

            ApplyStatus();
            _rematch.Enabled = _ok.Enabled = true;
        }

        private async void Reparse()
        {
            var choice = _options.NameColumnChoices[_nameColumn.SelectedIndex];
            _options.NameColumn = choice.Key;
            // A null result becomes an empty list, and the new rows are then matched from scratch.
            _rows = _options.ReparseWithColumn(choice.Key) ?? new List<PlayMatchRow>();
            await MatchAsync();
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A row can only be checked when it has a file to add.
            if (e.ColumnIndex != 0 || !(_grid.Rows[e.RowIndex].DataBoundItem is PlayMatchRow row)) return;
            // IsCheckable decides. Unchecking writes back to the row, and the refresh shows it.
            if (row.Selected && !PlayMatchStatus.IsCheckable(row))
            {
                row.Selected = false;
                _grid.Refresh();
            }
        }

        private void PickAlternative()
        {
            var row = SelectedRow;
            // Only candidates with a file are offered. With no current row, or no such candidate,
            // nothing happens.
            var alternatives = row?.Alternatives?.Where(c => c?.FilePath != null).ToList();
            if (alternatives == null || alternatives.Count == 0) return;

            var menu = new ContextMenuStrip();
            foreach (var candidate in alternatives)
            {
                // Each item captures its own candidate and the row that was current when the menu
                // opened, so a later click still targets that row.
                menu.Items.Add(candidate.ToString(), null, (s, e) => SetManual(row, candidate.FilePath));
            }
            menu.Show(_pick, 0, _pick.Height);
        }

        private void Browse()
        {
            var row = SelectedRow;
            if (row == null) return;
            var path = _options.Browse(row);
            // A null or empty result leaves the row unchanged.
            if (!string.IsNullOrEmpty(path))
                SetManual(row, path);
        }

        private void SetManual(PlayMatchRow row, string path)
        {
            row.ChosenPath = path;
            row.IsManual = true;
            row.Selected = true;
            // Statuses are recomputed so the row's status reflects the newly chosen path.
            ApplyStatus();
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // Uses the same Confirmed call as TryGetRows, so Add is refused exactly when it would
            // return no rows, unless AllowNoRows is set.
            if (!_options.AllowNoRows && PlayMatchStatus.Confirmed(_rows, _options.OneRowPerFile).Count == 0)
            {
                XtraMessageBox.Show("Check at least one matched play to add.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The checked field and library names are saved before the dialog closes; this is the
            // only place the library list is read.
            _options.SaveChoices?.Invoke(Checked(_fields, _options.FieldChoices), Checked(_libraries, _options.LibraryChoices));
            DialogResult = DialogResult.OK;
        }
    }
}
