/*
 * Presents a modal dialog that restores a settings backup. TryImport picks a file, reads and
 * version-checks its manifest, then opens the form. The constructor lays out a checkable group
 * tree on the left and restore options on the right, showing only the options the manifest makes
 * relevant. Clicking Restore gathers the checked group ids, the chosen mode and the destination
 * folders into one options object. It then drives the archive service in order: Inspect, merge
 * planning and conflict resolution when merging, user confirmation, Prepare, relocation of missing
 * roots, then Apply. Any failure or cancellation returns early and leaves the dialog open; only a
 * completed Apply sets DialogResult.OK, which TryImport reports to its caller as true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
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
    /// <summary>Restore dialog for a settings archive.</summary>
    public class SettingsArchiveImportForm : XtraForm
    {
        /// <summary>
        /// Path chosen in TryImport, passed unchanged into the import options so the service reads
        /// the same file the manifest came from.
        /// </summary>
        private readonly string _archiveFilePath;
        /// <summary>
        /// Manifest read before the form was built; it decides which groups appear in the tree and
        /// which optional controls are visible.
        /// </summary>
        private readonly SettingsArchiveManifest _manifest;
        /// <summary>
        /// Display name of the other Office host, worked out from the current host type in the
        /// constructor and used only in the checkbox caption.
        /// </summary>
        private readonly string _otherHostName;

        /// <summary>
        /// Each group node carries its group id in Tag, which is how checked nodes are turned back
        /// into ids for the restore.
        /// </summary>
        private readonly TreeList _tree;
        private readonly LabelControl _banner;
        private readonly RadioGroup _rgMode;
        private readonly CheckEdit _chkOtherHost;
        private readonly LabelControl _lblNotifyEmail;
        private readonly TextEdit _editNotifyEmail;
        private readonly CheckEdit _chkKeepOriginal;
        private readonly ButtonEdit _editTargetRoot;
        private readonly LabelControl _lblTargetRoot;
        private readonly CheckEdit _chkCustomizeTargets;
        private readonly PanelControl _pnlCategoryTargets;
        /// <summary>
        /// One folder editor per content category found in the manifest, keyed by category; the
        /// keys are also the category list handed to the default-target builder.
        /// </summary>
        private readonly Dictionary<string, ButtonEdit> _categoryEdits = new Dictionary<string, ButtonEdit>();
        /// <summary>
        /// Controls laid out beneath the hidden per-category panel. They move down or up by the
        /// panel height whenever it is shown or hidden, because the options column uses fixed
        /// coordinates rather than a flow layout.
        /// </summary>
        private readonly List<Control> _controlsBelowCategories = new List<Control>();
        private readonly SimpleButton _btnRestore;
        private readonly SimpleButton _btnCancel;

        /// <summary>
        /// Private, so the only way in is TryImport, which makes sure a manifest has been read and
        /// accepted before any control is built. The options column uses a running y coordinate,
        /// and each optional row adds its height only when it is visible, so hidden rows leave no
        /// gap.
        /// </summary>
        private SettingsArchiveImportForm(string archiveFilePath, SettingsArchiveManifest manifest)
        {
            _archiveFilePath = archiveFilePath;
            _manifest = manifest;
            _otherHostName = AddInSettings.OfficeType == "ppt" ? "Visio" : "PowerPoint";

            Text = "Restore Your JALRITEC Settings";
            IconOptions.Icon = ServiceRegistry.ConfigurationService.AddInIcon;
            StartPosition = FormStartPosition.CenterScreen;
            MinimumSize = new Size(880, 620);
            Size = new Size(920, 680);
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            // The banner starts with the Replace text to match the radio group's initial value and
            // is rebuilt whenever the mode changes.
            _banner = new LabelControl
            {
                Dock = DockStyle.Top,
                Padding = new Padding(12, 10, 12, 6),
                AutoSizeMode = LabelAutoSizeMode.Vertical,
                Text = BuildBannerText(manifest, SettingsRestoreMode.Replace)
            };
            _banner.Appearance.TextOptions.WordWrap = WordWrap.Wrap;

            // Categorized tree on the left.
            var treePanel = new PanelControl
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyles.NoBorder,
                Padding = new Padding(12, 2, 8, 10)
            };
            _tree = new TreeList { Dock = DockStyle.Fill };
            _tree.Columns.Add(new TreeListColumn
            {
                Caption = "Settings Group",
                VisibleIndex = 0,
                OptionsColumn = { AllowEdit = false }
            });
            _tree.OptionsView.ShowCheckBoxes = true;
            _tree.OptionsView.ShowColumns = false;
            _tree.OptionsView.ShowIndicator = false;
            _tree.OptionsView.ShowHorzLines = false;
            _tree.OptionsView.ShowVertLines = false;
            _tree.OptionsBehavior.Editable = false;
            // Automatic recursive checking is off. Propagating a parent's state to its children,
            // and refusing to check a child under an unchecked parent, are done by the
            // BeforeCheckNode and AfterCheckNode handlers.
            _tree.OptionsBehavior.AllowRecursiveNodeChecking = false;
            _tree.BeforeCheckNode += Tree_BeforeCheckNode;
            _tree.AfterCheckNode += Tree_AfterCheckNode;
            _tree.NodeCellStyle += Tree_NodeCellStyle;

            // Options column on the right.
            var optionsPanel = new PanelControl
            {
                Dock = DockStyle.Right,
                Width = 560,
                BorderStyle = BorderStyles.NoBorder
            };
            // Running vertical position in pixels for the next row of the options column.
            int y = 6;

            _rgMode = new RadioGroup
            {
                Location = new Point(8, y),
                Size = new Size(540, 60)
            };
            _rgMode.Properties.Appearance.BackColor = Color.Transparent;
            _rgMode.Properties.Appearance.Options.UseBackColor = true;
            _rgMode.Properties.BorderStyle = BorderStyles.NoBorder;
            _rgMode.Properties.Columns = 1;
            _rgMode.Properties.Items.AddRange(new[]
            {
                new RadioGroupItem(SettingsRestoreMode.Replace, "Replace my settings with the backup (overwrite)"),
                new RadioGroupItem(SettingsRestoreMode.Merge, "Merge with my existing settings (add libraries, ask about conflicts)")
            });
            _rgMode.EditValue = SettingsRestoreMode.Replace;
            // Keeps the banner's description of the chosen mode in step with the radio selection.
            _rgMode.SelectedIndexChanged += (s, e) => _banner.Text = BuildBannerText(_manifest, SelectedMode);
            y += 66;

            // Shown and pre-checked only when the backup contains the other host's settings;
            // Restore also requires it to be visible, so a hidden box never requests the other
            // host.
            _chkOtherHost = new CheckEdit
            {
                Location = new Point(12, y),
                Width = 536,
                Text = "Also restore " + _otherHostName + " settings (close " + _otherHostName + " first)",
                Checked = manifest.IncludesOtherHost,
                Visible = manifest.IncludesOtherHost
            };
            // When the checkbox is hidden, the next row takes its place.
            if (manifest.IncludesOtherHost) y += 26;

            // Notification email (only when a related settings group is present in the backup).
            bool showNotifyEmail = (manifest.IncludedGroupIds ?? new List<string>())
                .Any(id => id == "Hudl.Identity" ||
                           id == "QwikCut.Identity" ||
                           id == "Catapult.Identity");
            _lblNotifyEmail = new LabelControl { Text = "Notification email:", Visible = showNotifyEmail };
            _editNotifyEmail = new TextEdit
            {
                Width = 428,
                Visible = showNotifyEmail,
                ToolTip = "Used for Hudl/Catapult/QwikCut notifications on this computer.  Leave blank to keep the email from the backup."
            };
            if (showNotifyEmail)
            {
                _lblNotifyEmail.Location = new Point(12, y + 3);
                _editNotifyEmail.Location = new Point(120, y);
                // Pre-filled with the first non-blank notification email already configured on
                // this computer, or empty.
                _editNotifyEmail.EditValue = GetCurrentNotifyEmail();
                y += 30;
            }

            // Image/media target (deep archives only).
            _chkKeepOriginal = new CheckEdit
            {
                Location = new Point(12, y),
                Width = 536,
                Text = "Libraries are still at their original locations — don't extract content",
                Visible = manifest.IsDeepArchive
            };
            // Ticking this disables every destination control, since no content will be extracted.
            _chkKeepOriginal.CheckedChanged += (s, e) => UpdateTargetRootEnabled();

            _lblTargetRoot = new LabelControl
            {
                Text = "Restore content to:",
                Visible = manifest.IsDeepArchive
            };
            _editTargetRoot = new ButtonEdit { Width = 428, Visible = manifest.IsDeepArchive };
            _editTargetRoot.Properties.Buttons.Clear();
            _editTargetRoot.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            _editTargetRoot.Properties.ButtonClick += EditTargetRoot_ButtonClick;

            _chkCustomizeTargets = new CheckEdit
            {
                Width = 536,
                Text = "Customize destination folders by library type",
                Visible = manifest.IsDeepArchive
            };
            _chkCustomizeTargets.CheckedChanged += ChkCustomizeTargets_CheckedChanged;

            _pnlCategoryTargets = new PanelControl
            {
                Width = 560,
                BorderStyle = BorderStyles.NoBorder,
                Visible = false
            };
            // Builds one label and folder editor per category in a panel kept hidden until the
            // user asks to customize. Rows are 36 pixels apart, so three categories give a
            // 108-pixel panel.
            var categories = ArchiveContentCategories.CategoriesIn(manifest);
            int ty = 0;
            foreach (var category in categories)
            {
                // Offset 5 pixels down so the label text lines up with the editor beside it.
                var lbl = new LabelControl
                {
                    Location = new Point(30, ty + 5),
                    Text = ArchiveContentCategories.DisplayName(category) + ":"
                };
                var edit = new ButtonEdit { Location = new Point(170, ty), Width = 378 };
                edit.Properties.Buttons.Clear();
                edit.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
                edit.Properties.ButtonClick += CategoryEdit_ButtonClick;
                _pnlCategoryTargets.Controls.Add(lbl);
                _pnlCategoryTargets.Controls.Add(edit);
                _categoryEdits[category] = edit;
                ty += 36;
            }
            // The height equals the total row height and is the distance the controls below move
            // when the panel is toggled.
            _pnlCategoryTargets.Height = ty;

            if (manifest.IsDeepArchive)
            {
                // Steps past the keep-original checkbox, which was placed at the earlier y.
                y += 26;
                _lblTargetRoot.Location = new Point(12, y + 3);
                _editTargetRoot.Location = new Point(120, y);
                // The default destination is the add-in's documents folder.
                _editTargetRoot.EditValue = ServiceRegistry.AddInEnvironment.AppDocumentsPath;
                y += 30;
                _chkCustomizeTargets.Location = new Point(12, y);
                y += 24;
                // y is not advanced past the panel because it starts hidden. Anything placed next
                // sits where the panel would be, and is registered in the list of controls that
                // move when the panel appears.
                _pnlCategoryTargets.Location = new Point(0, y);

                if (manifest.SkippedFiles != null && manifest.SkippedFiles.Count > 0)
                {
                    var lblSkipped = new LabelControl
                    {
                        Location = new Point(12, y),
                        Text = string.Format("Note: {0} file(s) were skipped when this backup was created.",
                            manifest.SkippedFiles.Count)
                    };
                    optionsPanel.Controls.Add(lblSkipped);
                    _controlsBelowCategories.Add(lblSkipped);
                    y += 22;
                }
            }

            _btnRestore = new SimpleButton { Text = "Restore…", Width = 100 };
            _btnRestore.Click += BtnRestore_Click;
            _btnCancel = new SimpleButton { Text = "Cancel", Width = 90 };
            _btnCancel.Click += (s, e) => Close();

            optionsPanel.Controls.Add(_rgMode);
            optionsPanel.Controls.Add(_chkOtherHost);
            optionsPanel.Controls.Add(_lblNotifyEmail);
            optionsPanel.Controls.Add(_editNotifyEmail);
            optionsPanel.Controls.Add(_chkKeepOriginal);
            optionsPanel.Controls.Add(_lblTargetRoot);
            optionsPanel.Controls.Add(_editTargetRoot);
            optionsPanel.Controls.Add(_chkCustomizeTargets);
            optionsPanel.Controls.Add(_pnlCategoryTargets);
            optionsPanel.Controls.Add(_btnRestore);
            optionsPanel.Controls.Add(_btnCancel);
            // Buttons are repositioned on each resize so they stay 10 pixels above the panel's
            // bottom edge, allowing for their 28-pixel height.
            optionsPanel.Resize += (s, e) =>
            {
                int buttonY = optionsPanel.ClientSize.Height - 28 - 10;
                _btnCancel.Location = new Point(458, buttonY);
                _btnRestore.Location = new Point(350, buttonY);
            };

            treePanel.Controls.Add(_tree);
            // The banner is added last so docking processes it first: it spans the full width at
            // the top, the options panel then takes the right side, and the tree panel fills the
            // rest.
            Controls.Add(treePanel);
            Controls.Add(optionsPanel);
            Controls.Add(_banner);

            // The tree must be loaded before UpdateButtons, which enables Restore only while at
            // least one group is checked.
            LoadTree();
            UpdateButtons();
        }

        /// <summary>Picks a backup file and runs the restore dialog.</summary>
        /// <returns>True if a restore was completed (the caller should refresh navigators and may advise restart).</returns>
        public static bool TryImport(IWin32Window owner)
        {
            string path;
            using (var ofd = new OpenFileDialog())
            {
                ofd.Title = "Restore Your JALRITEC Settings";
                ofd.Filter = "JALRITEC Backups|*.jalritec.settings;*.jalritec.backup|All Files|*.*";
                // Cancelling the file dialog returns false without any message.
                if (ofd.ShowDialog(owner) != DialogResult.OK) return false;
                path = ofd.FileName;
            }

            SettingsArchiveManifest manifest;
            // A read failure is reported and treated like a cancel, and so is a null manifest,
            // which means the file is not a settings backup.
            try
            {
                manifest = SettingsArchiveService.ReadManifest(path);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("The selected file could not be read as a JALRITEC settings backup.", ex);
                return false;
            }

            if (manifest == null)
            {
                ServiceRegistry.MessageService.HandleWarning("The selected file is not a JALRITEC settings backup.", "Restore Your JALRITEC Settings");
                return false;
            }
            // Manifests with a schema version above 1 are refused before the form is built, so the
            // dialog only sees versions it can lay out.
            if (manifest.SchemaVersion > 1)
            {
                ServiceRegistry.MessageService.HandleWarning("This backup was created by a newer version of MileNor.  Please update before restoring it.", "Restore Your JALRITEC Settings");
                return false;
            }

            using (var form = new SettingsArchiveImportForm(path, manifest))
            {
                // True only when BtnRestore_Click finished Apply and set DialogResult.OK; closing
                // or cancelling the form gives any other result.
                return form.ShowDialog(owner) == DialogResult.OK;
            }
        }

        /// <summary>
        /// A missing or non-mode EditValue falls back to Replace, the same default the radio group
        /// starts with.
        /// </summary>
        private SettingsRestoreMode SelectedMode =>
            _rgMode.EditValue is SettingsRestoreMode mode ? mode : SettingsRestoreMode.Replace;

        /// <summary>
        /// Describes the backup's kind, then its creation time converted to local time in the
        /// general short format, the machine, user, version and source host, and finally the text
        /// for the given mode.
        /// </summary>
        private static string BuildBannerText(SettingsArchiveManifest manifest, SettingsRestoreMode mode)
        {
            string kind = manifest.IsDeepArchive ? "Deep backup" : "Settings backup";
            // Any source host value other than "vis" is labeled with the first host name.
            string sourceHost = manifest.SourceHost == "vis" ? "Visio" : "PowerPoint";
            string modeText = mode == SettingsRestoreMode.Merge
                ? "Merging adds the backup's libraries to yours and asks what to do when a library already exists.  Preferences in the selected groups are still replaced."
                : "Restoring overwrites the selected groups on this computer.";
            return string.Format(
                    "{0} created {1:g} on {2} by {3} ", kind, manifest.CreatedUtc.ToLocalTime(), manifest.SourceMachine, manifest.SourceUser)
                + "(version " + manifest.AppVersion + ", " + sourceHost + ").\n\nChoose the settings groups to restore.  " + modeText;
        }

        /// <summary>
        /// Walks the fixed group catalogue in its own order, skips groups the backup does not
        /// contain, and appends each remaining group as a checked node under its parent. A parent
        /// is found only if it was appended earlier in the walk. If the parent is missing from the
        /// backup or comes later, TryGetValue leaves parent null and the group becomes a top-level
        /// node.
        /// </summary>
        private void LoadTree()
        {
            var availableIds = new HashSet<string>(_manifest.IncludedGroupIds ?? new List<string>());
            var nodesById = new Dictionary<string, TreeListNode>();

            // Begin and EndUnboundLoad bracket the bulk appends, and the finally makes sure the
            // tree leaves load mode even if an append throws.
            _tree.BeginUnboundLoad();
            try
            {
                foreach (var group in SettingsArchiveGroups.All)
                {
                    if (!availableIds.Contains(group.Id)) continue;

                    TreeListNode parent = null;
                    if (group.ParentId != null)
                    {
                        nodesById.TryGetValue(group.ParentId, out parent);
                    }

                    TreeListNode node = _tree.AppendNode(new object[] { group.DisplayName }, parent);
                    // The group id stored in Tag is what GetSelectedGroupIds reads back.
                    node.Tag = group.Id;
                    node.Checked = true;
                    nodesById[group.Id] = node;
                }
                _tree.ExpandAll();
            }
            finally
            {
                _tree.EndUnboundLoad();
            }
        }

        /// <summary>
        /// Takes the first non-blank email among the three identity settings, in the order listed.
        /// It returns empty when settings are missing or all three values are blank.
        /// </summary>
        private static string GetCurrentNotifyEmail()
        {
            var settings = Settings.Default;
            if (settings == null) return string.Empty;

            return new[]
            {
                settings.HudlSettings?.NotifyEmail,
                settings.CatapultSettings?.NotifyEmail,
                settings.QwikCutSettings?.NotifyEmail
            }.FirstOrDefault(email => !string.IsNullOrWhiteSpace(email)) ?? string.Empty;
        }

        /// <summary>
        /// Visits every node in the flat node list, not only top-level ones, and collects the Tag
        /// ids of checked nodes; nodes whose Tag is not a string are ignored. The set is empty when
        /// nothing is checked, which disables Restore.
        /// </summary>
        private HashSet<string> GetSelectedGroupIds()
        {
            var ids = new HashSet<string>();
            foreach (TreeListNode node in _tree.GetNodeList())
            {
                string id;
                if (node.Checked && (id = node.Tag as string) != null)
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        /// <summary>
        /// Vetoes checking a node whose parent is unchecked, so a child group cannot be selected
        /// without its parent; unchecking is always allowed.
        /// </summary>
        private void Tree_BeforeCheckNode(object sender, CheckNodeEventArgs e)
        {
            if (e.State == CheckState.Checked && e.Node.ParentNode != null && !e.Node.ParentNode.Checked)
            {
                e.CanCheck = false;
            }
        }

        /// <summary>
        /// Copies the node's new state to its direct children, so unchecking a parent clears them
        /// and checking it selects them again, then redraws so the gray styling updates. Restore's
        /// enabled state is refreshed after every check change.
        /// </summary>
        private void Tree_AfterCheckNode(object sender, NodeEventArgs e)
        {
            if (e.Node.HasChildren)
            {
                foreach (TreeListNode child in e.Node.Nodes)
                {
                    child.Checked = e.Node.Checked;
                }
                _tree.Invalidate();
            }
            UpdateButtons();
        }

        /// <summary>
        /// Grays the children of an unchecked parent, the nodes BeforeCheckNode will not let the
        /// user check.
        /// </summary>
        private void Tree_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (e.Node.ParentNode != null && !e.Node.ParentNode.Checked)
            {
                e.Appearance.ForeColor = Color.Gray;
            }
        }

        /// <summary>
        /// Recomputed from the tree on each call rather than tracked as a running count.
        /// </summary>
        private void UpdateButtons()
        {
            _btnRestore.Enabled = GetSelectedGroupIds().Count > 0;
        }

        /// <summary>
        /// Called from the keep-original checkbox. The per-category panel is disabled too, even
        /// while hidden, so it is already in the right state when shown.
        /// </summary>
        private void UpdateTargetRootEnabled()
        {
            bool enabled = !_chkKeepOriginal.Checked;
            _lblTargetRoot.Enabled = enabled;
            _editTargetRoot.Enabled = enabled;
            _chkCustomizeTargets.Enabled = enabled;
            _pnlCategoryTargets.Enabled = enabled;
        }

        /// <summary>
        /// Returns early when the panel's visibility already matches, so the controls below are
        /// never shifted twice in the same direction. Showing the panel refills every category
        /// editor from the current root, replacing earlier entries, and moves the controls below
        /// down by the panel height; hiding moves them back up by the same amount.
        /// </summary>
        private void ChkCustomizeTargets_CheckedChanged(object sender, EventArgs e)
        {
            bool show = _chkCustomizeTargets.Checked;
            if (_pnlCategoryTargets.Visible == show) return;

            if (show)
            {
                PrefillCategoryTargets();
            }

            int delta = _pnlCategoryTargets.Height * (show ? 1 : -1);
            _pnlCategoryTargets.Visible = show;
            foreach (var control in _controlsBelowCategories)
            {
                control.Top += delta;
            }
        }

        /// <summary>
        /// Asks for default folders under the root for the known categories and falls back to the
        /// root itself for any category the defaults leave out; a null root becomes an empty
        /// string.
        /// </summary>
        private void PrefillCategoryTargets()
        {
            string root = _editTargetRoot.EditValue as string ?? string.Empty;
            var defaults = ArchiveContentCategories.BuildDefaultTargets(
                root, _categoryEdits.Keys.ToList());
            foreach (var kvp in _categoryEdits)
            {
                kvp.Value.EditValue = defaults.TryGetValue(kvp.Key, out string folder)
                    ? folder
                    : root;
            }
        }

        /// <summary>
        /// The picker opens at the current root; only a true result updates the editor, so a
        /// cancelled or null result leaves it unchanged.
        /// </summary>
        private void EditTargetRoot_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var picker = new FolderPicker
            {
                Title = "Select Restore Folder",
                InputPath = _editTargetRoot.EditValue as string
            };
            if (picker.ShowDialog(Handle) == true)
            {
                _editTargetRoot.EditValue = picker.ResultPath;
            }
        }

        /// <summary>
        /// Shared by every category editor; the sender identifies which editor to fill.
        /// </summary>
        private void CategoryEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var edit = sender as ButtonEdit;
            if (edit == null) return;

            var picker = new FolderPicker
            {
                Title = "Select Destination Folder",
                InputPath = edit.EditValue as string
            };
            if (picker.ShowDialog(Handle) == true)
            {
                edit.EditValue = picker.ResultPath;
            }
        }

        /// <summary>
        /// Runs between Prepare and Apply, so any mapping is applied to the prepared data before it
        /// is written. Unresolved paths are grouped by a shared root, and for each group the user
        /// is asked to locate the folder or skip it.
        /// </summary>
        private void PromptForRelocatedRoots(SettingsArchivePrepared prepared)
        {
            if (prepared.HealResult.UnresolvedPaths.Count == 0) return;

            var groups = SettingsRootRelocator.GroupStaleRoots(prepared.HealResult.UnresolvedPaths);
            foreach (var group in groups)
            {
                // Shows at most five example paths: a group of 8 lists 5 and adds "…and 3 more".
                var sample = group.Paths.Take(5).ToList();
                string message =
                    string.Format("{0} file/folder location{1} from the backup could not be found under:\n\n",
                        group.Paths.Count, group.Paths.Count == 1 ? string.Empty : "s") +
                    group.Root + "\n\nFor example:\n" + string.Join("\n", sample) +
                    (group.Paths.Count > sample.Count ? string.Format("\n…and {0} more", group.Paths.Count - sample.Count) : string.Empty) +
                    "\n\nIf this shared folder is synced to a different location on this computer " +
                    "(common with Google Drive and SharePoint/OneDrive), you can point MileNor at it now.";

                // Loops until the user picks Skip, cancels the folder picker, or a mapping is
                // derived and changes at least one path. When the chosen folder matches nothing,
                // the message is replaced with a retry prompt and the question is asked again.
                while (ServiceRegistry.MessageService.Confirm(message, "Restore Your JALRITEC Settings", "Locate Folder…", "Skip"))
                {
                    var picker = new FolderPicker
                    {
                        Title = "Select the new location of \"" +
                                System.IO.Path.GetFileName(group.Root.TrimEnd('\\')) + "\""
                    };
                    if (picker.ShowDialog(Handle) != true)
                        break;

                    // Both steps must succeed: a mapping that is derived but updates zero paths
                    // counts as a miss and leads to the retry prompt.
                    if (SettingsRootRelocator.TryDeriveMapping(group, picker.ResultPath, out var mapping) &&
                        SettingsRootRelocator.ApplyMapping(prepared, mapping) > 0)
                    {
                        // logOnly writes the relocation to the log without showing it to the user.
                        ServiceRegistry.MessageService.HandleInformation(
                            "[SettingsArchive] Relocated root \"" + mapping.SourceRoot + "\" → \"" + mapping.NewRoot + "\".",
                            null, logOnly: true);
                        break;
                    }

                    message = "None of the backup locations were found under the folder you selected:\n\n" +
                              picker.ResultPath + "\n\nMake sure you pick the folder that matches the backup's \"" +
                              group.Root + "\" (for example, the same library or team folder). Try again?";
                }
            }
        }

        /// <summary>
        /// Each validation or service failure returns without closing, so the user can adjust the
        /// options and try again.
        /// </summary>
        private void BtnRestore_Click(object sender, EventArgs e)
        {
            var selectedIds = GetSelectedGroupIds();
            // Guard for a click with nothing checked, although the button is normally disabled in
            // that state.
            if (selectedIds.Count == 0) return;

            // Content is extracted only for deep archives, and only when the user has not said the
            // libraries are still at their original locations.
            bool deep = _manifest.IsDeepArchive && !_chkKeepOriginal.Checked;
            string targetRoot = _editTargetRoot.EditValue as string;
            Dictionary<string, string> categoryTargetRoots = null;
            if (deep)
            {
                // A blank root stops the restore before any folder is created.
                if (string.IsNullOrWhiteSpace(targetRoot))
                {
                    ServiceRegistry.MessageService.HandleWarning("Please select a folder to restore the content to.", "Restore Your JALRITEC Settings");
                    return;
                }

                // With customization on, every category needs a non-blank folder, and the first
                // blank one stops the restore with a message naming that category. Category values
                // are trimmed, whereas the root is used as typed.
                if (_chkCustomizeTargets.Checked)
                {
                    categoryTargetRoots = new Dictionary<string, string>();
                    foreach (var kvp in _categoryEdits)
                    {
                        string value = (kvp.Value.EditValue as string)?.Trim();
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            ServiceRegistry.MessageService.HandleWarning(
                                "Please select a folder for " +
                                ArchiveContentCategories.DisplayName(kvp.Key) + ".",
                                "Restore Your JALRITEC Settings");
                            return;
                        }
                        categoryTargetRoots[kvp.Key] = value;
                    }
                }
                else
                {
                    // Without customization the defaults are rebuilt from the root, so leftover
                    // entries in the hidden editors are ignored.
                    categoryTargetRoots = ArchiveContentCategories.BuildDefaultTargets(
                        targetRoot, _categoryEdits.Keys.ToList());
                }

                // All destination folders are created before inspection. Directory.CreateDirectory
                // succeeds on folders that already exist, and the case-insensitive Distinct skips
                // repeats, such as two categories sharing one folder.
                try
                {
                    System.IO.Directory.CreateDirectory(targetRoot);
                    foreach (string folder in categoryTargetRoots.Values.Distinct(System.StringComparer.OrdinalIgnoreCase))
                    {
                        System.IO.Directory.CreateDirectory(folder);
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("The restore folder could not be created.", ex);
                    return;
                }
            }

            var mode = SelectedMode;
            // ContentTargetRoot and CategoryTargetRoots are null unless content is being
            // extracted. ApplyOtherHost needs the checkbox both visible and checked, and
            // NotifyEmailOverride is null when the email row is hidden, otherwise the trimmed
            // text.
            var options = new SettingsArchiveImportOptions
            {
                ArchiveFilePath = _archiveFilePath,
                Manifest = _manifest,
                SelectedGroupIds = selectedIds,
                ApplyOtherHost = _chkOtherHost.Visible && _chkOtherHost.Checked,
                ContentTargetRoot = deep ? targetRoot : null,
                CategoryTargetRoots = deep ? categoryTargetRoots : null,
                KeepOriginalLocations = _manifest.IsDeepArchive && _chkKeepOriginal.Checked,
                NotifyEmailOverride = _editNotifyEmail.Visible ? _editNotifyEmail.Text?.Trim() : null,
                Mode = mode
            };

            var service = new SettingsArchiveService();

            // Inspect the backup first.
            SettingsArchiveInspection inspection;
            // The wait panel is hidden in finally whether Inspect returns or throws.
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Reading backup…");
                inspection = service.Inspect(options);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Failed to read the settings backup.", ex);
                return;
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }

            // Build the merge plan (needs the inspection) before confirming.
            string confirmTitle, confirmBody;
            // Merge planning needs the inspection result, so it runs after Inspect and before the
            // user confirms, letting the confirmation state the resolution counts.
            if (mode == SettingsRestoreMode.Merge)
            {
                List<LibraryMergeConflict> mergeConflicts;
                SettingsMergeResolutions resolutions;
                try
                {
                    mergeConflicts = SettingsMergePlanner.Plan(inspection, Settings.Default, options);
                    ServiceRegistry.MessageService.HandleInformation(
                        $"[SettingsArchive] Merge: {mergeConflicts.Count} conflict(s) found for groups [{string.Join(", ", selectedIds)}].",
                        null, logOnly: true);
                    // When there are conflicts, the user resolves them in a separate dialog, and
                    // declining that dialog abandons the restore. With no conflicts, an empty
                    // resolution set is built from the empty list.
                    if (mergeConflicts.Count > 0)
                    {
                        if (!SettingsMergeConflictsForm.TryResolve(this, mergeConflicts, Settings.Default, deep, out resolutions))
                            return;
                    }
                    else
                    {
                        resolutions = new SettingsMergeResolutions(mergeConflicts);
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Failed to check the backup for conflicting libraries.", ex);
                    return;
                }
                options.MergeResolutions = resolutions;

                confirmTitle = "Merge Settings";
                confirmBody =
                    "Merging will ADD the libraries from the backup to the ones on this computer.";
                if (mergeConflicts.Count > 0)
                {
                    // Example: 3 conflicts resolved as 1 overwrite, 1 add-as-new and 1 skip read
                    // "Of the 3 matching libraries: 1 will be overwritten, 1 kept alongside yours,
                    // 1 skipped."; a single conflict uses "library".
                    confirmBody +=
                        string.Format("  Of the {0} matching librar{1}: ",
                            mergeConflicts.Count, mergeConflicts.Count == 1 ? "y" : "ies") +
                        string.Format("{0} will be overwritten, {1} kept alongside yours, {2} skipped.",
                            resolutions.OverwriteCount, resolutions.AddAsNewCount, resolutions.SkipCount);
                }
                confirmBody += "  Preferences in the selected groups will be replaced with the values from the backup.";
            }
            else
            {
                confirmTitle = "Overwrite Settings";
                confirmBody = "Restoring will OVERWRITE the selected settings groups on this computer with the values from the backup file.";
            }

            if (deep)
            {
                confirmBody += _chkCustomizeTargets.Checked
                    ? "  Library content will be extracted to \"" + targetRoot + "\" (with custom folders per library type)."
                    : "  Library content will be extracted to \"" + targetRoot + "\".";
            }
            confirmBody += "\n\nThis action cannot be undone.";

            // Declining the confirmation returns before Prepare, so nothing has been restored yet.
            if (!ServiceRegistry.MessageService.Confirm(confirmBody, "Restore Your JALRITEC Settings", confirmTitle, "Cancel"))
                return;

            SettingsArchivePrepared prepared = null;
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Restoring settings…");
                // Prepare runs with CancellationToken.None, so it cannot be cancelled once
                // started; its progress is shown on the wait panel under the "Restoring" label.
                prepared = service.Prepare(options, inspection, new WaitingServiceProgress("Restoring"), System.Threading.CancellationToken.None);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Failed to restore the settings backup.", ex);
                return;
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }

            // Missing roots: let the user locate the folders the backup can't find here.
            PromptForRelocatedRoots(prepared);

            try
            {
                // If Apply throws, the form stays open and DialogResult is not set.
                service.Apply(prepared, options);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Failed to apply the restored settings.", ex);
                return;
            }

            // Files whose new full path would reach 260 characters were left out by Prepare; up to
            // ten are listed, followed by a count of the rest.
            if (prepared.SkippedContentFiles.Count > 0)
            {
                var sample = prepared.SkippedContentFiles.Take(10).ToList();
                ServiceRegistry.MessageService.HandleWarning(
                    string.Format("{0} file(s) from the backup were not restored because their full path at the new location ", prepared.SkippedContentFiles.Count) +
                    string.Format("would be {0} characters or more.  Everything else was restored.  ", 260) +
                    "To bring these back, restore again to a content folder with a shorter path:\n\n" + string.Join("\n", sample) +
                    (prepared.SkippedContentFiles.Count > sample.Count ? string.Format("\n…and {0} more", prepared.SkippedContentFiles.Count - sample.Count) : string.Empty),
                    "Restore Your JALRITEC Settings");
            }

            // Playbook files whose play file references could not be rewritten are listed the same
            // way, capped at ten.
            if (prepared.MetadataFailedFiles.Count > 0)
            {
                var sample = prepared.MetadataFailedFiles.Take(10).ToList();
                ServiceRegistry.MessageService.HandleWarning(
                    string.Format("{0} playbook file(s) could not have their play file references updated ", prepared.MetadataFailedFiles.Count) +
                    "(they will still resolve through path mapping):\n\n" + string.Join("\n", sample) +
                    (prepared.MetadataFailedFiles.Count > sample.Count ? string.Format("\n…and {0} more", prepared.MetadataFailedFiles.Count - sample.Count) : string.Empty),
                    "Restore Your JALRITEC Settings");
            }

            // Paths listed as unresolved in the heal result are reported with up to ten examples;
            // the restore still counts as done.
            var healResult = prepared.HealResult;
            if (healResult.UnresolvedPaths.Count > 0)
            {
                var sample = healResult.UnresolvedPaths.Take(10).ToList();
                ServiceRegistry.MessageService.HandleWarning(
                    string.Format("{0} stored file/folder location(s) from the backup could not be found on this computer.  ", healResult.UnresolvedPaths.Count) +
                    "The settings were restored anyway and the locations can be fixed later from the library screens:\n\n" + string.Join("\n", sample) +
                    (healResult.UnresolvedPaths.Count > sample.Count ? string.Format("\n…and {0} more", healResult.UnresolvedPaths.Count - sample.Count) : string.Empty),
                    "Restore Your JALRITEC Settings");
            }

            // Here "vis" names the current host, whereas the constructor tested for "ppt" to name
            // the other one.
            string hostName = AddInSettings.OfficeType == "vis" ? "Visio" : "PowerPoint";
            // A count of 1 reads "location was", any larger count reads "locations were", and zero
            // adds nothing.
            string healedLine = healResult.HealedCount > 0
                ? string.Format("  {0} stored file/folder location{1} automatically updated for this computer.",
                    healResult.HealedCount, healResult.HealedCount == 1 ? " was" : "s were")
                : string.Empty;
            string verb = mode == SettingsRestoreMode.Merge ? "Settings merged." : "Settings restored.";
            ServiceRegistry.MessageService.HandleInformation(
                verb + healedLine + "  Some settings only take effect after restarting " + hostName + " — we recommend restarting now.",
                "Restore Your JALRITEC Settings");

            // Setting DialogResult.OK is what makes TryImport return true.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
