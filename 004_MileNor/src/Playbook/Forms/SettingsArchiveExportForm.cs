/*
 * Shows a modal dialog where the user picks settings groups from a checkbox tree, can add the
 * other Office host's settings and a deep archive with extra playbook folders, and then writes a
 * backup file. The constructor lays out the controls and calls LoadTree, which fills the tree from
 * SettingsArchiveGroups.All and tags each node with its group id. The check handlers keep parent
 * and child checks consistent and refresh the summary. _groupsWithoutData is shared by loading,
 * checking, styling and bulk checking, so empty groups stay unchecked and grey. BtnExport_Click
 * turns the selection into SettingsArchiveExportOptions, runs SettingsArchiveService.Export and
 * closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Playbook.Archive;

namespace MileNor.Playbook.Forms
{
    public class SettingsArchiveExportForm : XtraForm
    {
        private readonly TreeList _tree;
        private readonly LabelControl _lblSummary;
        private readonly CheckEdit _chkOtherHost;
        private readonly CheckEdit _chkDeepArchive;
        private readonly LabelControl _lblEstimate;
        private readonly LabelControl _lblPlaybookFolders;
        private readonly ListBoxControl _lstPlaybookFolders;
        private readonly SimpleButton _btnAddPlaybookFolder;
        private readonly SimpleButton _btnRemovePlaybookFolder;
        private readonly SimpleButton _btnCheckAll;
        private readonly SimpleButton _btnUncheckAll;
        private readonly SimpleButton _btnExport;
        private readonly SimpleButton _btnCancel;

        private readonly string _otherHost;     // "ppt" or "vis"
        private readonly string _otherHostName; // "PowerPoint" or "Visio"
        /// <summary>
        /// Holds the ids of groups whose HasData returned false. Only LoadTree fills it, and the
        /// check handlers, the cell styling and SetAllChecked use it to skip those nodes.
        /// </summary>
        private readonly HashSet<string> _groupsWithoutData = new HashSet<string>();

        private SettingsArchiveExportForm()
        {
            // The other host is the opposite of the current one. Any OfficeType other than "ppt"
            // makes PowerPoint the other host.
            _otherHost = AddInSettings.OfficeType == "ppt" ? "vis" : "ppt";
            _otherHostName = AddInSettings.OfficeType == "ppt" ? "Visio" : "PowerPoint";

            // InitializeComponent sets the icon and a small ClientSize, and the Size assigned just
            // below replaces that size.
            InitializeComponent();
            Text = "Backup Your JALRITEC Settings";
            MinimumSize = new System.Drawing.Size(880, 480);
            Size = new System.Drawing.Size(920, 540);
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            var lblIntro = new LabelControl
            {
                Dock = DockStyle.Top,
                Padding = new Padding(12, 10, 12, 6),
                AutoSizeMode = LabelAutoSizeMode.Vertical
            };
            lblIntro.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            lblIntro.Text = "Choose the settings groups to include in the backup file.";

            var treePanel = new PanelControl { Dock = DockStyle.Fill, BorderStyle = BorderStyles.NoBorder, Padding = new Padding(12, 2, 8, 10) };
            _tree = new TreeList { Dock = DockStyle.Fill };
            _tree.Columns.Add(new TreeListColumn { Caption = "Settings Group", VisibleIndex = 0, OptionsColumn = { AllowEdit = false } });
            _tree.OptionsView.ShowCheckBoxes = true;
            _tree.OptionsView.ShowColumns = false;
            _tree.OptionsView.ShowIndicator = false;
            _tree.OptionsView.ShowHorzLines = false;
            _tree.OptionsView.ShowVertLines = false;
            _tree.OptionsBehavior.Editable = false;
            // Recursive checking is off so that Tree_AfterCheckNode decides which children follow
            // a parent, and it can leave groups without data unchecked.
            _tree.OptionsBehavior.AllowRecursiveNodeChecking = false;
            _tree.BeforeCheckNode += Tree_BeforeCheckNode;
            _tree.AfterCheckNode += Tree_AfterCheckNode;
            _tree.NodeCellStyle += Tree_NodeCellStyle;

            var optionsPanel = new PanelControl { Dock = DockStyle.Right, Width = 560, BorderStyle = BorderStyles.NoBorder };

            // y is a running vertical cursor for the absolutely positioned options column. Each
            // row adds its own height, so the folder list ends up at y = 6+32+26+24+24+20 = 132.
            int y = 6;
            _lblSummary = new LabelControl { Location = new System.Drawing.Point(12, y), Text = string.Empty };
            _btnCheckAll = new SimpleButton { Text = "Check All", Width = 90, Location = new System.Drawing.Point(360, y - 3) };
            _btnCheckAll.Click += (s, e) => SetAllChecked(true);
            _btnUncheckAll = new SimpleButton { Text = "Uncheck All", Width = 90, Location = new System.Drawing.Point(458, y - 3) };
            _btnUncheckAll.Click += (s, e) => SetAllChecked(false);

            y += 32;
            _chkOtherHost = new CheckEdit { Location = new System.Drawing.Point(12, y), Width = 536, Text = "Also include " + _otherHostName + " settings" };
            // The checkbox is enabled and pre-checked only when the other host's settings file
            // exists. The export later needs both Checked and Enabled, so a missing file can never
            // turn the option on.
            bool otherHostExists = File.Exists(Settings.GetHostSettingsFilePath(_otherHost));
            _chkOtherHost.Enabled = otherHostExists;
            _chkOtherHost.Checked = otherHostExists;
            if (!otherHostExists) _chkOtherHost.Text += " (no settings found)";

            y += 26;
            _chkDeepArchive = new CheckEdit { Location = new System.Drawing.Point(12, y), Width = 536, Text = "Include play libraries and content files (Deep Archive)" };
            _chkDeepArchive.CheckedChanged += ChkDeepArchive_CheckedChanged;

            y += 24;
            _lblEstimate = new LabelControl { Location = new System.Drawing.Point(32, y), Text = string.Empty };

            y += 24;
            // The folder label, list and buttons start disabled, and only
            // ChkDeepArchive_CheckedChanged enables them.
            _lblPlaybookFolders = new LabelControl { Location = new System.Drawing.Point(12, y), Text = "Playbook folders to include (finished playbooks built from JALRITEC templates):", Enabled = false };
            y += 20;
            _lstPlaybookFolders = new ListBoxControl { Location = new System.Drawing.Point(12, y), Size = new System.Drawing.Size(438, 92), Enabled = false };
            _btnAddPlaybookFolder = new SimpleButton { Text = "Add…", Width = 90, Location = new System.Drawing.Point(458, y), Enabled = false };
            _btnAddPlaybookFolder.Click += BtnAddPlaybookFolder_Click;
            _btnRemovePlaybookFolder = new SimpleButton { Text = "Remove", Width = 90, Location = new System.Drawing.Point(458, y + 32), Enabled = false };
            _btnRemovePlaybookFolder.Click += (s, e) =>
            {
                if (_lstPlaybookFolders.SelectedItem != null)
                {
                    _lstPlaybookFolders.Items.Remove(_lstPlaybookFolders.SelectedItem);
                    UpdateEstimate();
                }
            };

            _btnExport = new SimpleButton { Text = "Backup…", Width = 100 };
            _btnExport.Click += BtnExport_Click;
            _btnCancel = new SimpleButton { Text = "Cancel", Width = 90 };
            _btnCancel.Click += (s, e) => Close();

            optionsPanel.Controls.Add(_lblSummary);
            optionsPanel.Controls.Add(_btnCheckAll);
            optionsPanel.Controls.Add(_btnUncheckAll);
            optionsPanel.Controls.Add(_chkOtherHost);
            optionsPanel.Controls.Add(_chkDeepArchive);
            optionsPanel.Controls.Add(_lblEstimate);
            optionsPanel.Controls.Add(_lblPlaybookFolders);
            optionsPanel.Controls.Add(_lstPlaybookFolders);
            optionsPanel.Controls.Add(_btnAddPlaybookFolder);
            optionsPanel.Controls.Add(_btnRemovePlaybookFolder);
            optionsPanel.Controls.Add(_btnExport);
            optionsPanel.Controls.Add(_btnCancel);
            // Pins the two buttons 10 pixels above the bottom edge and stretches the folder list
            // down to them, with a floor of 60. Example: client height 400 gives btnY 362 and a
            // list height of max(60, 362 - 8 - 132) = 222.
            optionsPanel.Resize += (s, e) =>
            {
                int btnY = optionsPanel.ClientSize.Height - 28 - 10;
                _btnCancel.Location = new System.Drawing.Point(458, btnY);
                _btnExport.Location = new System.Drawing.Point(350, btnY);
                _lstPlaybookFolders.Height = Math.Max(60, btnY - 8 - _lstPlaybookFolders.Top);
            };

            treePanel.Controls.Add(_tree);
            // WinForms docks from the last added control backwards. lblIntro therefore takes the
            // full-width top strip, optionsPanel takes the right side below it, and treePanel
            // fills what remains.
            Controls.Add(treePanel);
            Controls.Add(optionsPanel);
            Controls.Add(lblIntro);

            // LoadTree has to run before UpdateSummary, because the summary counts checked nodes
            // and sets whether Backup is enabled.
            LoadTree();
            UpdateSummary();
        }

        /// <summary>
        /// Returns true only when a backup was written, because BtnExport_Click is the only place
        /// that sets DialogResult.OK. Cancel and the close box return false.
        /// </summary>
        public static bool TryExport(IWin32Window owner)
        {
            using (var form = new SettingsArchiveExportForm())
                return form.ShowDialog(owner) == DialogResult.OK;
        }

        private void LoadTree()
        {
            var settings = Settings.Default;
            var nodesById = new Dictionary<string, TreeListNode>();

            _tree.BeginUnboundLoad();
            try
            {
                // A group's parent is found only if that parent was appended earlier in
                // SettingsArchiveGroups.All. If the parent comes later or was skipped as
                // unlicensed, parent stays null and the group becomes a root node.
                foreach (var def in SettingsArchiveGroups.All)
                {
                    // A null IsLicensed or HasData delegate counts as licensed or as having data.
                    bool licensed = def.IsLicensed == null || def.IsLicensed();
                    if (!licensed) continue;

                    TreeListNode parent = null;
                    if (def.ParentId != null) nodesById.TryGetValue(def.ParentId, out parent);

                    bool hasData = def.HasData == null || def.HasData(settings);
                    var node = _tree.AppendNode(new object[] { hasData ? def.DisplayName : def.DisplayName + " (no data)" }, parent);
                    node.Tag = def.Id;
                    // A group starts checked only when it has data and its definition asks for a
                    // default check, so groups marked "(no data)" always start unchecked.
                    node.Checked = hasData && def.CheckedByDefault;
                    if (!hasData) _groupsWithoutData.Add(def.Id);

                    nodesById[def.Id] = node;
                }

                _tree.ExpandAll();
            }
            finally
            {
                _tree.EndUnboundLoad();
            }
        }

        /// <summary>
        /// Vetoes a user check change in two cases: any change on a group without data, and
        /// checking a child whose parent is unchecked. Unchecking a child under an unchecked parent
        /// is still allowed.
        /// </summary>
        private void Tree_BeforeCheckNode(object sender, CheckNodeEventArgs e)
        {
            string groupId = e.Node.Tag as string;
            if (groupId != null && _groupsWithoutData.Contains(groupId))
            {
                e.CanCheck = false;
                return;
            }

            if (e.State == CheckState.Checked && e.Node.ParentNode != null && !e.Node.ParentNode.Checked)
                e.CanCheck = false;
        }

        /// <summary>
        /// When a node with children is toggled, its direct children take the same state, except
        /// groups without data. Grandchildren are not touched here.
        /// </summary>
        private void Tree_AfterCheckNode(object sender, NodeEventArgs e)
        {
            if (e.Node.HasChildren)
            {
                foreach (TreeListNode child in e.Node.Nodes)
                {
                    string childId = child.Tag as string;
                    if (childId == null || _groupsWithoutData.Contains(childId)) continue;
                    child.Checked = e.Node.Checked;
                }

                // Invalidate repaints the tree so that Tree_NodeCellStyle re-greys or un-greys the
                // children, whose look depends on the parent's new check state.
                _tree.Invalidate();
            }

            UpdateSummary();
        }

        /// <summary>
        /// Greying is visual only. A node is grey when its group has no data or its parent is
        /// unchecked, and Tree_BeforeCheckNode is what actually blocks checking.
        /// </summary>
        private void Tree_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            string groupId = e.Node.Tag as string;
            bool disabled = (groupId != null && _groupsWithoutData.Contains(groupId))
                || (e.Node.ParentNode != null && !e.Node.ParentNode.Checked);

            if (disabled)
                e.Appearance.ForeColor = System.Drawing.Color.Gray;
        }

        /// <summary>
        /// Sets every node with data to the same state, children included, without applying the
        /// parent-first rule from Tree_BeforeCheckNode. BeginUpdate and EndUpdate group the
        /// repaint.
        /// </summary>
        private void SetAllChecked(bool isChecked)
        {
            _tree.BeginUpdate();
            try
            {
                foreach (TreeListNode node in _tree.GetNodeList())
                {
                    string groupId = node.Tag as string;
                    if (groupId == null || _groupsWithoutData.Contains(groupId)) continue;
                    node.Checked = isChecked;
                }
            }
            finally
            {
                _tree.EndUpdate();
            }

            UpdateSummary();
        }

        /// <summary>
        /// Goes through every node in the tree and collects the tags of the checked ones. A HashSet
        /// keeps each group id once.
        /// </summary>
        private HashSet<string> GetSelectedGroupIds()
        {
            var ids = new HashSet<string>();
            foreach (TreeListNode node in _tree.GetNodeList())
            {
                if (!node.Checked) continue;
                string id = node.Tag as string;
                if (id != null) ids.Add(id);
            }

            return ids;
        }

        private void UpdateSummary()
        {
            int count = GetSelectedGroupIds().Count;
            // Example: 1 gives "1 group selected" and 3 gives "3 groups selected". With zero
            // selected, the Backup button is disabled.
            _lblSummary.Text = string.Format("{0} group{1} selected", count, count == 1 ? string.Empty : "s");
            _btnExport.Enabled = count > 0;
        }

        private void ChkDeepArchive_CheckedChanged(object sender, EventArgs e)
        {
            bool on = _chkDeepArchive.Checked;
            _lblPlaybookFolders.Enabled = on;
            _lstPlaybookFolders.Enabled = on;
            _btnAddPlaybookFolder.Enabled = on;
            _btnRemovePlaybookFolder.Enabled = on;
            // Turning deep archive off clears the estimate label, and turning it on starts a fresh
            // estimate.
            UpdateEstimate();
        }

        private void BtnAddPlaybookFolder_Click(object sender, EventArgs e)
        {
            var picker = new FolderPicker { Title = "Select Playbook Folder" };
            // Returns without change when the picker is cancelled or gives a blank path.
            if (!picker.ShowDialog(Handle, false).GetValueOrDefault() || string.IsNullOrWhiteSpace(picker.ResultPath))
                return;

            string folder = picker.ResultPath;
            // The duplicate check ignores case, so "C:\Plays" and "c:\plays" count as one folder.
            bool alreadyListed = _lstPlaybookFolders.Items.Cast<object>()
                .Any(item => string.Equals(item != null ? item.ToString() : null, folder, StringComparison.OrdinalIgnoreCase));

            if (!alreadyListed)
            {
                _lstPlaybookFolders.Items.Add(folder);
                UpdateEstimate();
            }
        }

        /// <summary>
        /// Blank or null list items are dropped, so only non-empty strings reach the export options
        /// and the estimate.
        /// </summary>
        private List<string> GetPlaybookFolders()
        {
            return _lstPlaybookFolders.Items.Cast<object>()
                .Select(item => item != null ? item.ToString() : null)
                .Where(f => !string.IsNullOrWhiteSpace(f))
                .ToList();
        }

        /// <summary>
        /// Each folder becomes a candidate named after its last path segment after trailing
        /// separators are trimmed. For example, "C:\Plays\Q1\" becomes "Q1".
        /// </summary>
        private IEnumerable<ContentRootCandidate> GetPlaybookFolderCandidates()
        {
            return GetPlaybookFolders().Select(f => new ContentRootCandidate
            {
                Path = f,
                DisplayName = Path.GetFileName(f.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)),
                GroupId = "PlaybookFolders",
                Category = "PlaybookFolders",
                IsPlaybookFolder = true
            });
        }

        private void UpdateEstimate()
        {
            if (!_chkDeepArchive.Checked)
            {
                _lblEstimate.Text = string.Empty;
                return;
            }

            _lblEstimate.Text = "Estimating size…";
            // The selection and folder list are copied on the UI thread before Task.Run, because
            // the worker must not read the controls itself.
            var selected = GetSelectedGroupIds();
            var extras = GetPlaybookFolderCandidates().ToList();
            Task.Run(() =>
            {
                try
                {
                    int fileCount;
                    long bytes = ContentArchiver.EstimateSize(Settings.Default, selected, extras, out fileCount);
                    // The IsDisposed check avoids posting to a form that has already closed while
                    // the estimate was running.
                    if (IsDisposed) return;
                    BeginInvoke(new Action(() =>
                    {
                        // This re-check drops a result that arrives after deep archive was
                        // switched off, so the cleared label stays empty.
                        if (_chkDeepArchive.Checked)
                            _lblEstimate.Text = string.Format("≈ {0}, {1:N0} file{2}", FormatBytes(bytes), fileCount, fileCount == 1 ? string.Empty : "s");
                    }));
                }
                catch
                {
                    // estimate is best-effort only
                }
            });
        }

        private void BtnExport_Click(object sender, EventArgs e)
        {
            var selected = GetSelectedGroupIds();
            if (selected.Count == 0) return;

            bool deep = _chkDeepArchive.Checked;
            string filePath;
            using (var dialog = new SaveFileDialog())
            {
                dialog.Title = "Backup Your JALRITEC Settings";
                // AddExtension is off, so EnsureSingleExtension below supplies the compound
                // extension that matches the chosen mode.
                dialog.AddExtension = false;
                dialog.Filter = deep ? "JALRITEC Deep Backup|*.jalritec.backup" : "JALRITEC Settings Backup|*.jalritec.settings";
                // The suggested name combines the machine name and today's date. MakeValidFileName
                // replaces characters a file name cannot hold with "_".
                dialog.FileName = FileHelper.MakeValidFileName(string.Format(
                    "JALRITEC Backup {0} {1:yyyy-MM-dd}", Environment.MachineName, DateTime.Now), "_");

                if (dialog.ShowDialog(this) != DialogResult.OK) return;

                filePath = FileHelper.EnsureSingleExtension(dialog.FileName, deep ? "jalritec.backup" : "jalritec.settings");
            }

            var options = new SettingsArchiveExportOptions
            {
                ArchiveFilePath = filePath,
                SelectedGroupIds = selected,
                IncludeOtherHost = _chkOtherHost.Checked && _chkOtherHost.Enabled,
                DeepArchive = deep,
                PlaybookFolders = deep ? GetPlaybookFolders() : null
            };

            var service = new SettingsArchiveService();
            SettingsArchiveManifest manifest = null;
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Backing up settings…");
                // Export runs synchronously on the UI thread and cannot be cancelled. The wait
                // panel is hidden in finally whether it succeeds or fails.
                manifest = service.Export(options, new WaitingServiceProgress("Backing up"), CancellationToken.None);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Failed to create the settings backup.", ex);
                // On failure the error is reported and the dialog stays open, so the user can
                // change the choices and try again.
                return;
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }

            if (manifest != null && manifest.SkippedFiles.Count > 0)
            {
                // At most 10 skipped paths are listed. For example, 13 skipped files show 10 paths
                // followed by "…and 3 more".
                var sample = manifest.SkippedFiles.Take(10).ToList();
                string msg = string.Format("{0} file(s) could not be added to the backup (locked, cloud-only, unreadable, or a path of {1} characters or more):\n\n",
                    manifest.SkippedFiles.Count, 260) + string.Join("\n", sample);
                if (manifest.SkippedFiles.Count > sample.Count)
                    msg += "\n…and " + (manifest.SkippedFiles.Count - sample.Count) + " more";
                ServiceRegistry.MessageService.HandleWarning(msg, Text);
            }

            ServiceRegistry.AlertService.ShowSuccess("Settings backup created.");
            if (XtraMessageBox.Show(this, "The backup has been created.  Did you want to view the file location?",
                    Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                FileHelper.ViewInFolder(filePath);
            }

            // Setting OK here is what makes TryExport return true.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Divides by 1024 until the value is under 1024 or the unit reaches TB, then formats with
        /// at most one decimal. Examples: 500 gives "500 B", 1536 gives "1.5 KB", and 2^50 bytes
        /// gives "1024 TB".
        /// </summary>
        private static string FormatBytes(long bytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double value = bytes;
            int i = 0;
            while (value >= 1024.0 && i < units.Length - 1)
            {
                value /= 1024.0;
                i++;
            }

            return string.Format("{0:0.#} {1}", value, units[i]);
        }

        /// <summary>
        /// Loads the form icon from the resource file and centres the form on screen. The
        /// constructor then replaces this ClientSize with its own Size.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsArchiveExportForm));
            SuspendLayout();
            ClientSize = new System.Drawing.Size(298, 268);
            IconOptions.Image = (System.Drawing.Image)resources.GetObject("SettingsArchiveExportForm.IconOptions.Image");
            Name = "SettingsArchiveExportForm";
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
        }
    }
}
