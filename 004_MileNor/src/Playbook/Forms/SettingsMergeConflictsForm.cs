/*
 * A modal dialog lists library merge conflicts from a backup in an editable grid and records the
 * user's choices on the LibraryMergeConflict objects it is given: the resolution, a new name and a
 * content folder. TryResolve builds and shows the form, and only after an OK result does it wrap
 * that same list in SettingsMergeResolutions; any other result gives false and null. The grid
 * handlers share one rule set: CanEditName and CanEditFolder decide both whether an editor may
 * open and whether a cell is greyed. The display-text handler shows derived defaults in cells that
 * hold no value. Continue checks new names within each destination, then checks folder paths,
 * before closing with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Playbook.Archive;

namespace MileNor.Playbook.Forms
{
    /// <summary>
    /// Shows the conflicting libraries from a backup and lets the user decide, per library, what to do:
    /// bring the backup's version in (replacing the one in use), keep both, or leave the one in use
    /// alone.
    /// </summary>
    public class SettingsMergeConflictsForm : XtraForm
    {
        private const string Caption = "Restore Your JALRITEC Settings";

        /// <summary>
        /// A BindingList built over a List&lt;T&gt; uses that list as its store. Grid edits
        /// therefore change the same objects, in the same list, that TryResolve later passes to
        /// SettingsMergeResolutions.
        /// </summary>
        private readonly BindingList<LibraryMergeConflict> _rows;
        /// <summary>
        /// The settings in use now. They are read only in BtnOk_Click, to seed the names already
        /// taken. If they are null or have no entries, no names start out taken.
        /// </summary>
        private readonly Settings _live;
        /// <summary>
        /// True only for a deep extract with at least one content-root row. It sets both the folder
        /// column's visibility and the wider starting width.
        /// </summary>
        private readonly bool _showFolder;

        private readonly GridControl _grid;
        private readonly GridView _view;
        private readonly GridColumn _colCategory;
        private readonly GridColumn _colIncoming;
        private readonly GridColumn _colConflict;
        private readonly GridColumn _colAction;
        private readonly GridColumn _colNewName;
        private readonly GridColumn _colFolder;
        private readonly RepositoryItemImageComboBox _actionEditor;
        /// <summary>
        /// Same choices without "Overwrite mine". View_CustomRowCellEdit swaps it in for rows whose
        /// CanOverwrite is false.
        /// </summary>
        private readonly RepositoryItemImageComboBox _actionEditorNoOverwrite;
        private readonly RepositoryItemTextEdit _nameEditor;
        private readonly RepositoryItemButtonEdit _folderEditor;

        private SettingsMergeConflictsForm(List<LibraryMergeConflict> conflicts, Settings live, bool deepExtract)
        {
            _rows = new BindingList<LibraryMergeConflict>(conflicts);
            _live = live;
            // For example, a deep extract whose conflicts are all non-root rows still hides the
            // folder column, because Any finds no IsContentRoot.
            _showFolder = deepExtract && conflicts.Any(c => c.IsContentRoot);

            Text = Caption;
            IconOptions.Icon = ServiceRegistry.ConfigurationService.AddInIcon;
            StartPosition = FormStartPosition.CenterScreen;
            MinimumSize = new Size(900, 480);
            // The 160 extra pixels make room for the 240-wide folder column when it is shown.
            Size = new Size(_showFolder ? 1100 : 940, 560);
            MinimizeBox = false;
            ShowInTaskbar = false;

            var explain = new LabelControl
            {
                Dock = DockStyle.Top,
                Padding = new Padding(12, 10, 12, 6),
                AutoSizeMode = LabelAutoSizeMode.Vertical,
                Text =
                    $"The backup contains {conflicts.Count} librar{(conflicts.Count == 1 ? "y" : "ies")} " +
                    $"that match something already on this computer.  Choose what to do with each one.  " +
                    $"Everything else in the backup will be added to your settings.\n\n" +
                    $"Overwrite mine replaces your library with the one from the backup.  " +
                    $"Keep both adds the backup's library alongside yours (under the new name when the names clash).  " +
                    $"Skip leaves yours alone and ignores the backup's."
            };
            explain.Appearance.TextOptions.WordWrap = WordWrap.Wrap;

            _actionEditor = CreateActionEditor(true);
            _actionEditorNoOverwrite = CreateActionEditor(false);

            // Typed new names are capped at 128 characters.
            _nameEditor = new RepositoryItemTextEdit { MaxLength = 128 };
            _folderEditor = new RepositoryItemButtonEdit();
            // The preset buttons are cleared so that the ellipsis is the only button on the folder
            // cell.
            _folderEditor.Buttons.Clear();
            _folderEditor.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            _folderEditor.NullText = string.Empty;
            _folderEditor.ButtonClick += FolderEditor_ButtonClick;

            _grid = new GridControl { Dock = DockStyle.Fill };
            _view = new GridView(_grid);
            _grid.MainView = _view;
            // Editors are registered with the grid so the columns and the per-row swap can use
            // them.
            _grid.RepositoryItems.AddRange(new RepositoryItem[]
                { _actionEditor, _actionEditorNoOverwrite, _nameEditor, _folderEditor });

            _view.OptionsBehavior.Editable = true;
            _view.OptionsBehavior.AutoSelectAllInEditor = true;
            _view.OptionsView.ShowGroupPanel = false;
            _view.OptionsView.ShowIndicator = false;
            // Row auto height together with each column's word wrap lets the multi-line conflict
            // description show in full.
            _view.OptionsView.RowAutoHeight = true;
            _view.OptionsView.ColumnAutoWidth = true;
            _view.OptionsSelection.EnableAppearanceFocusedRow = false;
            // Sorting, grouping and filtering are turned off, so rows stay in list order.
            _view.OptionsCustomization.AllowSort = false;
            _view.OptionsCustomization.AllowGroup = false;
            _view.OptionsCustomization.AllowFilter = false;
            _view.OptionsMenu.EnableColumnMenu = false;

            _colCategory = AddColumn("Type", nameof(LibraryMergeConflict.DisplayCategory), 110, true);
            _colIncoming = AddColumn("From backup", nameof(LibraryMergeConflict.IncomingName), 150, true);

            // "ConflictDescription" is not a property of the row. The column is unbound, and
            // View_CustomUnboundColumnData fills it each time it is read.
            _colConflict = AddColumn("Conflicts with", "ConflictDescription", 260, true);
            _colConflict.UnboundType = UnboundColumnType.String;

            // Bound to the row's Resolution. The editor set here is the default, which
            // View_CustomRowCellEdit may replace per row.
            _colAction = AddColumn("Action", nameof(LibraryMergeConflict.Resolution), 150, false);
            _colAction.ColumnEdit = _actionEditor;

            _colNewName = AddColumn("New name", nameof(LibraryMergeConflict.NewName), 150, false);
            _colNewName.ColumnEdit = _nameEditor;

            _colFolder = AddColumn("Restore content to", nameof(LibraryMergeConflict.Folder), 240, false);
            _colFolder.ColumnEdit = _folderEditor;
            // Hidden unless some row can be given a content folder.
            _colFolder.Visible = _showFolder;

            _view.CustomUnboundColumnData += View_CustomUnboundColumnData;
            _view.CustomRowCellEdit += View_CustomRowCellEdit;
            _view.ShowingEditor += View_ShowingEditor;
            _view.RowCellStyle += View_RowCellStyle;
            _view.CustomColumnDisplayText += View_CustomColumnDisplayText;
            _view.CellValueChanged += View_CellValueChanged;
            _view.ValidatingEditor += View_ValidatingEditor;

            // Choosing an option should apply straight away, not on the next click elsewhere
            _actionEditor.EditValueChanged += (s, e) => _view.PostEditor();
            _actionEditorNoOverwrite.EditValueChanged += (s, e) => _view.PostEditor();

            _grid.DataSource = _rows;

            var content = new PanelControl { Dock = DockStyle.Fill, BorderStyle = BorderStyles.NoBorder, Padding = new Padding(12, 2, 12, 6) };
            content.Controls.Add(_grid);

            var buttonPanel = new PanelControl { Dock = DockStyle.Bottom, Height = 48, BorderStyle = BorderStyles.NoBorder };
            var setAllLabel = new LabelControl { Text = "Set all to:", Location = new Point(12, 16) };
            var setAllOverwrite = new SimpleButton { Text = "Overwrite mine", Location = new Point(80, 10), Width = 110 };
            var setAllNew = new SimpleButton { Text = "Keep both", Location = new Point(196, 10), Width = 90 };
            var setAllSkip = new SimpleButton { Text = "Skip", Location = new Point(292, 10), Width = 70 };
            setAllOverwrite.Click += (s, e) => SetAll(MergeResolution.Overwrite);
            setAllNew.Click += (s, e) => SetAll(MergeResolution.AddAsNew);
            setAllSkip.Click += (s, e) => SetAll(MergeResolution.Skip);

            var btnOk = new SimpleButton { Text = "Continue", Width = 100 };
            var btnCancel = new SimpleButton { Text = "Cancel", Width = 90 };
            btnOk.Click += BtnOk_Click;
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };

            buttonPanel.Controls.AddRange(new Control[] { setAllLabel, setAllOverwrite, setAllNew, setAllSkip, btnOk, btnCancel });
            // Keeps Continue and Cancel right-aligned as the panel resizes. At a client width of
            // 900, Cancel sits at x=798 (900-12-90) and Continue at x=690 (798-8-100).
            buttonPanel.Resize += (s, e) =>
            {
                btnCancel.Location = new Point(buttonPanel.ClientSize.Width - 12 - 90, 10);
                btnOk.Location = new Point(btnCancel.Left - 8 - 100, 10);
            };

            // Pressing Escape clicks Cancel, which closes with DialogResult.Cancel.
            CancelButton = btnCancel;

            // Dock order matters: fill first, then bottom bar, then top label
            Controls.Add(content);
            Controls.Add(buttonPanel);
            Controls.Add(explain);
        }

        /// <summary>
        /// Returns <c>false</c> if the user cancelled - the whole import should then not happen.
        /// </summary>
        public static bool TryResolve(IWin32Window owner, List<LibraryMergeConflict> conflicts, Settings live,
            bool deepExtract, out SettingsMergeResolutions resolutions)
        {
            // Stays null whenever the method returns false.
            resolutions = null;
            using (var form = new SettingsMergeConflictsForm(conflicts, live, deepExtract))
            {
                // Only BtnOk_Click sets OK, after its checks pass. Closing the window or
                // cancelling gives false. The using block disposes the form either way.
                if (form.ShowDialog(owner) != DialogResult.OK) return false;
                // Built from the caller's list, which now holds the user's edits.
                resolutions = new SettingsMergeResolutions(conflicts);
                return true;
            }
        }

        private GridColumn AddColumn(string caption, string fieldName, int width, bool readOnly)
        {
            var column = _view.Columns.AddVisible(fieldName, caption);
            column.Width = width;
            // Read-only columns also refuse focus. The focused column is therefore always an
            // editable one, which View_ShowingEditor and View_ValidatingEditor rely on.
            column.OptionsColumn.AllowEdit = !readOnly;
            column.OptionsColumn.ReadOnly = readOnly;
            column.OptionsColumn.AllowFocus = !readOnly;
            column.AppearanceCell.TextOptions.WordWrap = WordWrap.Wrap;
            return column;
        }

        private static RepositoryItemImageComboBox CreateActionEditor(bool includeOverwrite)
        {
            // The text box is disabled, so the cell can only take one of the listed
            // MergeResolution values.
            var editor = new RepositoryItemImageComboBox { TextEditStyle = TextEditStyles.DisableTextEditor };
            if (includeOverwrite)
                editor.Items.Add(new ImageComboBoxItem("Overwrite mine", MergeResolution.Overwrite));
            editor.Items.Add(new ImageComboBoxItem("Keep both (add as new)", MergeResolution.AddAsNew));
            editor.Items.Add(new ImageComboBoxItem("Skip", MergeResolution.Skip));
            return editor;
        }

        /// <summary>
        /// Yields null when the handle does not point at a LibraryMergeConflict.
        /// </summary>
        private LibraryMergeConflict RowAt(int rowHandle) =>
            _view.GetRow(rowHandle) as LibraryMergeConflict;

        /// <summary>
        /// A new name applies only when the row is added as new and the conflict includes a name
        /// match. Otherwise the incoming name goes in unchanged.
        /// </summary>
        private static bool CanEditName(LibraryMergeConflict row) =>
            row != null
            && row.Resolution == MergeResolution.AddAsNew
            && row.HasReason(MergeConflictReasons.NameMatch);

        /// <summary>
        /// A folder can be chosen only for content-root rows that are not skipped.
        /// </summary>
        private static bool CanEditFolder(LibraryMergeConflict row) =>
            row != null
            && row.IsContentRoot
            && row.Resolution != MergeResolution.Skip;

        private void View_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // Only reads are answered. Values written to the column are ignored, so it can never
            // be edited.
            if (ReferenceEquals(e.Column, _colConflict) && e.IsGetData
                && e.Row is LibraryMergeConflict row)
            {
                e.Value = BuildConflictDescription(row);
            }
        }

        /// <summary>
        /// Builds the multi-line text for the "Conflicts with" column, joined with \n. A wizard row
        /// gets one line only. If ExistingByName and ExistingByPath are the same object, you get
        /// "Same name as your "X" (path)" followed by "Same folder as well".
        /// </summary>
        private static string BuildConflictDescription(LibraryMergeConflict row)
        {
            var lines = new List<string>();
            if (row.IsWizard)
            {
                lines.Add("You already have a Play Wizard named \"" + row.IncomingName + "\".");
            }
            else
            {
                if (row.ExistingByName != null)
                    lines.Add("Same name as your \"" + row.ExistingByName.Name + "\""
                        + (string.IsNullOrWhiteSpace(row.ExistingByName.Path) ? string.Empty : " (" + row.ExistingByName.Path + ")"));
                // Reference comparison tells a second, different library in the same folder apart
                // from the one already named above.
                if (row.ExistingByPath != null && !ReferenceEquals(row.ExistingByPath, row.ExistingByName))
                    lines.Add("Same folder as your \"" + row.ExistingByPath.Name + "\"");
                else if (row.ExistingByPath != null)
                    lines.Add("Same folder as well");
                if (row.HasReason(MergeConflictReasons.FolderExists))
                    lines.Add("Folder already exists and is not empty: " + row.PlannedPath);
                if (!row.CanOverwrite)
                    lines.Add("Overwrite is not offered because two different libraries would be affected.");
                if (row.BoundToRootPath != null)
                    lines.Add("Content is restored inside \""
                        + Path.GetFileName(row.BoundToRootPath.TrimEnd('\\')) + "\".");
            }
            return string.Join("\n", lines);
        }

        private void View_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (ReferenceEquals(e.Column, _colAction))
            {
                var row = RowAt(e.RowHandle);
                // A missing row falls back to the full editor. Rows that cannot be overwritten get
                // the list without Overwrite.
                e.RepositoryItem = row != null && !row.CanOverwrite ? _actionEditorNoOverwrite : _actionEditor;
            }
        }

        private void View_ShowingEditor(object sender, CancelEventArgs e)
        {
            // New name and folder are only editable when they apply
            var row = RowAt(_view.FocusedRowHandle);
            if (ReferenceEquals(_view.FocusedColumn, _colNewName) && !CanEditName(row))
            {
                e.Cancel = true;
            }
            else if (ReferenceEquals(_view.FocusedColumn, _colFolder) && !CanEditFolder(row))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Greys cells on two separate grounds. Name or folder cells that are not editable are
        /// greyed, and on a skipped row every cell except Action is greyed so the choice stays
        /// readable.
        /// </summary>
        private void View_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            var row = RowAt(e.RowHandle);
            if (row == null) return;

            // Show at a glance which name and folder cells are not editable on this row
            bool locked =
                (ReferenceEquals(e.Column, _colNewName) && !CanEditName(row))
                || (ReferenceEquals(e.Column, _colFolder) && !CanEditFolder(row));
            if (locked)
                e.Appearance.ForeColor = Color.Gray;

            if (row.Resolution == MergeResolution.Skip && !ReferenceEquals(e.Column, _colAction))
                e.Appearance.ForeColor = Color.Gray;
        }

        private void View_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Indexes _rows by list-source index instead of by row handle. The bounds check
            // returns early for non-data rows, whose index is negative.
            var row = e.ListSourceRowIndex >= 0 && e.ListSourceRowIndex < _rows.Count
                ? _rows[e.ListSourceRowIndex] : null;
            if (row == null) return;

            // When the name cannot be edited, the shown text replaces any stored NewName, so a
            // stale value from an earlier choice is not displayed.
            if (ReferenceEquals(e.Column, _colNewName) && !CanEditName(row))
            {
                // For a Wizard nothing is live to avoid, so there is no rename to show
                e.DisplayText = row.Resolution == MergeResolution.AddAsNew && !row.IsWizard ? row.IncomingName : string.Empty;
            }
            else if (ReferenceEquals(e.Column, _colFolder))
            {
                // The folder cell is worked out in order: blank when skipped, the bound root when
                // the row is bound to one, and a computed default for a content root with no
                // folder chosen. A typed folder is shown as it is.
                if (row.Resolution == MergeResolution.Skip)
                {
                    e.DisplayText = string.Empty;
                }
                else if (row.BoundToRootPath != null)
                {
                    e.DisplayText = "(inside " + Path.GetFileName(row.BoundToRootPath.TrimEnd('\\')) + ")";
                }
                else if (row.IsContentRoot && string.IsNullOrWhiteSpace(row.Folder))
                {
                    var parent = row.PlannedParentFolder;
                    // Overwrite restores in place, so it shows PlannedPath. Otherwise, for
                    // example, parent "D:\Content" with EffectiveName "Lib2" shows
                    // "D:\Content\Lib2", after the name is passed through
                    // FileHelper.MakeValidFileName with "_".
                    e.DisplayText = row.Resolution == MergeResolution.Overwrite
                        ? row.PlannedPath
                        : string.IsNullOrEmpty(parent)
                            ? row.PlannedPath
                            : Path.Combine(parent, FileHelper.MakeValidFileName(row.EffectiveName, "_"));
                }
            }
        }

        private void View_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (ReferenceEquals(e.Column, _colAction) || ReferenceEquals(e.Column, _colNewName))
            {
                // A new action or name changes other cells on the row, such as greying, the
                // default folder text and the shown name, so the row is redrawn.
                _view.RefreshRow(e.RowHandle);
            }
        }

        private void View_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            // Only folder cells are checked here. Other columns pass through unchanged.
            if (!ReferenceEquals(_view.FocusedColumn, _colFolder)) return;

            // Empty means "use the default"; a typed path has to be a full path
            string text = (e.Value as string)?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                // A blank entry becomes null, so Folder holds no whitespace and the display falls
                // back to the default path.
                e.Value = null;
            }
            else if (!IsRootedPath(text))
            {
                // Rejecting the value shows ErrorText and keeps the editor open until the path is
                // fixed or cleared.
                e.Valid = false;
                e.ErrorText = "Please enter a full folder path.";
            }
        }

        private void FolderEditor_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var row = RowAt(_view.FocusedRowHandle);
            var edit = sender as ButtonEdit;
            if (edit == null || row == null) return;

            var picker = new FolderPicker
            {
                Title = "Select the folder to restore \"" + row.EffectiveName + "\" to",
                InputPath = edit.EditValue as string ?? row.PlannedParentFolder
            };
            // The result is a nullable bool. Only true writes the path back.
            if (picker.ShowDialog(Handle, false) == true)
            {
                edit.EditValue = picker.ResultPath;
                // Posts the picked path to the row at once rather than waiting for focus to leave
                // the cell.
                _view.PostEditor();
            }
        }

        private void SetAll(MergeResolution resolution)
        {
            // An open editor is posted and closed first, so its pending value cannot land on a row
            // after the bulk change.
            _view.CloseEditor();
            foreach (var row in _rows)
            {
                // Rows that cannot be overwritten keep their current choice
                if (resolution == MergeResolution.Overwrite && !row.CanOverwrite) continue;
                row.Resolution = resolution;
            }
            // The properties were set directly on the objects, so all rows are redrawn with the
            // new values and the styling that depends on them.
            _view.RefreshData();
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            _view.CloseEditor();
            // If the focused row cannot be committed, the dialog stays open.
            if (!_view.UpdateCurrentRow()) return;

            // New names are checked within each destination
            foreach (var group in _rows.GroupBy(r => r.FolderType))
            {
                // Case-insensitive, so "Lib" and "lib" count as the same name.
                var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                if (group.Key == "Configs")
                {
                    foreach (string name in _live?.Configs?.Keys ?? Enumerable.Empty<string>()) used.Add(name);
                }
                else
                {
                    foreach (var library in _live?.Libraries?[group.Key] ?? new List<JALRITECLibrary>())
                        if (!string.IsNullOrWhiteSpace(library.Name)) used.Add(library.Name.Trim());
                }

                // Whatever the user overwrote supplies its backup name
                foreach (var row in group.Where(r => r.Resolution == MergeResolution.Overwrite))
                {
                    // The library that gets replaced frees its name, preferring the one matched by
                    // path. For example, with live names {A} and an overwrite of A by incoming B,
                    // the set becomes {B}, and a later add-as-new row may take the name A.
                    if (row.ExistingByPath != null) used.Remove(row.ExistingByPath.Name ?? string.Empty);
                    else if (row.ExistingByName != null) used.Remove(row.ExistingByName.Name ?? string.Empty);
                    used.Add(row.IncomingName);
                }

                // Add-as-new rows are checked after every overwrite has been applied to the set,
                // so they are tested against the final set of names.
                foreach (var row in group.Where(r => r.Resolution == MergeResolution.AddAsNew))
                {
                    if (CanEditName(row))
                    {
                        string name = row.NewName?.Trim();
                        if (string.IsNullOrEmpty(name))
                        {
                            Warn($"Please enter a new name for \"{row.IncomingName}\" ({row.DisplayCategory}), or choose Overwrite mine or Skip.");
                            return;
                        }
                        // Wizard names are not passed through the file-name check. Other library
                        // names are.
                        if (!row.IsWizard && !FileHelper.IsFileNameValid(name))
                        {
                            Warn($"\"{name}\" contains characters that are not allowed in a library name.");
                            return;
                        }
                        // A failed Add means the name is already live, already taken by an
                        // overwrite, or already picked by an earlier row in this group.
                        if (!used.Add(name))
                        {
                            Warn($"The name \"{name}\" ({row.DisplayCategory}) is already in use.  Please choose another.");
                            return;
                        }
                        // The trimmed name is stored back on the row.
                        row.NewName = name;
                    }
                    else if (!used.Add(row.IncomingName))
                    {
                        Warn($"The name \"{row.IncomingName}\" ({row.DisplayCategory}) would be used twice.  Please rename or skip one of them.");
                        return;
                    }
                }
            }

            // Checked again here because folder values may have been set without passing through
            // View_ValidatingEditor. Skipped rows and blank folders are not checked.
            foreach (var row in _rows.Where(r => r.Resolution != MergeResolution.Skip && !string.IsNullOrWhiteSpace(r.Folder)))
            {
                // A chosen folder has to be a full path
                if (!IsRootedPath(row.Folder.Trim()))
                {
                    Warn($"The folder for \"{row.EffectiveName}\" must be a full path.");
                    return;
                }
            }

            // Only reached when every check has passed. The OK result is what TryResolve looks
            // for.
            DialogResult = DialogResult.OK;
            Close();
        }

        private static bool IsRootedPath(string path)
        {
            try
            {
                // Any exception from the path calls counts as not rooted.
                return Path.IsPathRooted(path) && Path.GetFullPath(path).Length > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Every validation warning goes out through the message service under the dialog's
        /// caption.
        /// </summary>
        private static void Warn(string message) =>
            ServiceRegistry.MessageService.HandleWarning(message, Caption, false);
    }
}
