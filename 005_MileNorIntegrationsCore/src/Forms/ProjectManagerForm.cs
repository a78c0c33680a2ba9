/*
 * Shows a modal dialog listing one partner's cutup projects, where the user can create, rename and
 * delete projects, edit a project's game list and filter string, and pick a project to return.
 * Manage builds the form, shows it, and hands back _selectedProject only when the dialog ends with
 * OK. Focusing a project row loads the matching controller project into _currentProject and fills
 * the games grid. The rename, game and filter actions work on _currentProject and persist through
 * _controller.SaveProject. The filter editor comes from an invisible grid whose columns are built
 * from the controller's available columns.
 */
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using PlayDataTypes = MileNor.Core.Models.PlayVideoData.PlayDataTypes;

namespace MileNor.Integrations.Core.Forms
{
    public partial class ProjectManagerForm : XtraForm
    {
        /// <summary>
        /// Source of projects, available columns and every create, rename, delete and save; several
        /// calls act on it immediately.
        /// </summary>
        private readonly ICutupGeneratorController _controller;
        /// <summary>
        /// Partner key. LoadData compares it with case ignored, but the game-selector switch
        /// matches it exactly.
        /// </summary>
        private readonly string _partner;
        /// <summary>
        /// Rebuilt wholesale by LoadData; the Games count on each row is updated by hand after game
        /// edits.
        /// </summary>
        private BindingList<ProjectViewModel> _projects;
        /// <summary>
        /// Created once and bound once in the constructor. Later code clears and refills this same
        /// instance, so the games grid keeps its binding.
        /// </summary>
        private BindingList<GameViewModel> _games;
        /// <summary>
        /// Set only by SelectCurrentProject and read by Manage after the dialog closes.
        /// </summary>
        private CutupProject _selectedProject;
        /// <summary>
        /// Null when no row is focused, when the focused row has no matching project, or right
        /// after a delete.
        /// </summary>
        private CutupProject _currentProject;  // project whose games are showing in the games panel

        // Hidden grid used only to invoke ShowFilterEditor
        private DevExpress.XtraGrid.GridControl _hiddenFilterGrid;
        /// <summary>
        /// Its ActiveFilterString carries the project's filter into the editor and back out again.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView _hiddenFilterView;

        /// <summary>
        /// Row shape for the projects grid. The designer binds Name as editable and Games as
        /// read-only.
        /// </summary>
        internal class ProjectViewModel
        {
            /// <summary>
            /// Editing this cell raises CellValueChanged, which handles the rename.
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Game count shown in the grid, with 0 when the project's Games list is null.
            /// </summary>
            public int Games { get; set; }
        }

        /// <summary>
        /// Row shape for the read-only games grid.
        /// </summary>
        internal class GameViewModel
        {
            /// <summary>
            /// Display name copied from the project's game entry.
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Removing a game matches project games by this ID, not by name.
            /// </summary>
            public string GameId { get; set; }
        }

        /// <summary>
        /// Private so that the form is only created through Manage.
        /// </summary>
        private ProjectManagerForm(ICutupGeneratorController controller, string partner)
        {
            // Creates the designer controls, which the later steps bind to and wire up.
            InitializeComponent();
            // Stored before LoadData and SetupHiddenFilterGrid, since both read from the
            // controller.
            _controller = controller;
            _partner = partner;

            // _games is bound before LoadData because giving the projects grid its DataSource can
            // focus the first row, and FocusedRowChanged then fills _games.
            _games = new BindingList<GameViewModel>();
            // Later code refills this list in place rather than replacing it.
            gridControlGames.DataSource = _games;

            // Wire the filter button click
            btnFilterProject.Click += BtnFilterProject_Click;

            // Builds the filter grid's columns from the controller's AvailableColumns once, when
            // the form is created.
            SetupHiddenFilterGrid();
            // Loading the projects last means every field used by the focus handler is already
            // set.
            LoadData();
        }

        /// <summary>
        /// Returns the chosen project, or null when the dialog is closed with Close, Escape or the
        /// window button.
        /// </summary>
        public static CutupProject Manage(ICutupGeneratorController controller, string partner)
        {
            // The using block disposes the form once the result has been read.
            using (var form = new ProjectManagerForm(controller, partner))
            {
                // Open and a successful double-click both produce OK. If the focused row has no
                // matching project, _selectedProject stays null and null is returned.
                if (form.ShowDialog() == DialogResult.OK)
                    return form._selectedProject;
            }
            // Reached for any result other than OK.
            return null;
        }

        /// <summary>
        /// Keeps only projects whose Partner equals _partner with case ignored, so "abc" and "ABC"
        /// both match.
        /// </summary>
        private void LoadData()
        {
            // Games falls back to 0 when a project's Games list is null.
            _projects = new BindingList<ProjectViewModel>(
                _controller.Projects
                    .Where(p => string.Equals(p.Partner, _partner, StringComparison.OrdinalIgnoreCase))
                    .Select(p => new ProjectViewModel { Name = p.Name, Games = p.Games?.Count ?? 0 })
                    .ToList());

            // Assigning a new list replaces all rows in the projects grid.
            gridControlProjects.DataSource = _projects;
        }

        /// <summary>
        /// Asks for a name, rejects blanks and names already listed, then creates and focuses the
        /// new project.
        /// </summary>
        private void BarButtonItemNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // A cancelled prompt is treated the same as an empty name and adds nothing.
            string name = XtraInputBox.Show("Enter project name:", "New Project", "");
            // A name of only spaces is ignored without showing any message.
            if (string.IsNullOrWhiteSpace(name)) return;
            // The check covers only this partner's rows, with case ignored. For example, "Week 1"
            // blocks "WEEK 1".
            if (_projects.Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                XtraMessageBox.Show($"A project named '{name}' already exists.", "Duplicate Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The row takes its name from the returned project rather than from the raw input.
            var project = _controller.CreateProject(name, _partner);
            // The new project starts with 0 games in the list.
            _projects.Add(new ProjectViewModel { Name = project.Name, Games = 0 });
            // The new row is appended at the end, so focusing RowCount - 1 selects it and
            // FocusedRowChanged loads it as _currentProject.
            gridViewProjects.FocusedRowHandle = gridViewProjects.RowCount - 1;
        }

        /// <summary>
        /// Handles in-grid renames of the Name column and reverts the cell when the new name
        /// clashes.
        /// </summary>
        private void GridViewProjects_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // The Games column is read-only, so only the Name column can reach this handler.
            if (e.Column.FieldName != "Name") return;
            // The trimmed value is used, so "  Alpha " is checked and saved as "Alpha".
            string newName = e.Value?.ToString()?.Trim();
            // Clearing the cell is ignored, and the row keeps the blank value it was given.
            if (string.IsNullOrWhiteSpace(newName)) return;
            // The rename applies to _currentProject, the project loaded for the focused row.
            if (_currentProject == null || string.IsNullOrEmpty(_currentProject.Name)) return;
            // Captured before any change so that it can be restored on a clash and passed to
            // RenameProject.
            string originalName = _currentProject.Name;
            // An unchanged name is no rename. A change only in letter case renames the project, so
            // that the grid row and the project keep the same name.
            if (originalName == newName) return;

            // The row being edited, which already holds newName, is skipped. Any other row
            // matching, with case ignored, counts as a duplicate.
            if (_projects.Any(p => p != gridViewProjects.GetRow(e.RowHandle) && string.Equals(p.Name, newName, StringComparison.OrdinalIgnoreCase)))
            {
                // The warning is shown before the row is reverted.
                XtraMessageBox.Show($"A project named '{newName}' already exists.", "Duplicate Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The row already holds the rejected name, so it is reset to the original name.
                var row = gridViewProjects.GetRow(e.RowHandle) as ProjectViewModel;
                if (row != null) row.Name = originalName;
                // Redraws the grid so that the reverted name appears.
                gridViewProjects.RefreshData();
            }
            else
            {
                // The model is updated before the controller calls, so SaveProject writes the new
                // name.
                _currentProject.Name = newName;
                // The controller renames by the old name first, then saves the updated project.
                _controller.RenameProject(originalName, newName);
                _controller.SaveProject(_currentProject);
            }
        }

        /// <summary>
        /// Deletes the focused project after a Yes/No confirmation.
        /// </summary>
        private void BarButtonItemDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Works on the focused grid row, not on _currentProject.
            var selected = gridViewProjects.GetFocusedRow() as ProjectViewModel;
            if (selected == null) return;
            if (XtraMessageBox.Show($"Delete project '{selected.Name}'?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The controller deletes by name, then the row is removed from the bound list.
                _controller.DeleteProject(selected.Name);
                _projects.Remove(selected);
                // After the delete, the games panel is empty and no project is current until focus
                // moves again.
                _currentProject = null;
                _games.Clear();
            }
        }

        /// <summary>
        /// Each focus change, including focus moving to no row, reloads the games panel.
        /// </summary>
        private void GridViewProjects_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            var selected = gridViewProjects.GetFocusedRow() as ProjectViewModel;
            LoadGamesForProject(selected);
        }

        /// <summary>
        /// Closes the dialog with OK only when a matching project is found.
        /// </summary>
        private void GridViewProjects_DoubleClick(object sender, EventArgs e)
        {
            if (SelectCurrentProject())
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clears the games panel and _currentProject, then reloads both from the controller for
        /// the given row.
        /// </summary>
        private void LoadGamesForProject(ProjectViewModel projectVm)
        {
            // Cleared first so that a null row or a failed lookup leaves an empty panel.
            _games.Clear();
            _currentProject = null;
            if (projectVm == null)
            {
                // Clears the filter memo because _currentProject is now null.
                UpdateProjectFilterUI();
                return;
            }

            // Takes the first project in _controller.Projects whose name equals the row's name
            // exactly, with case counted.
            _currentProject = _controller.Projects.FirstOrDefault(p => p.Name == projectVm.Name);
            // Updated before the games check, so a project with no games still shows its filter.
            UpdateProjectFilterUI();
            // Covers both a failed lookup and a project whose Games list is null.
            if (_currentProject?.Games == null) return;
            foreach (var g in _currentProject.Games)
            {
                _games.Add(new GameViewModel { Name = g.Name, GameId = g.GameId });
            }
        }

        /// <summary>
        /// Same flow as barButtonItemGameAdd_ItemClick: choose games for _currentProject, then save
        /// the result and show it.
        /// </summary>
        private void BtnAddGames_Click(object sender, EventArgs e)
        {
            if (_currentProject == null)
            {
                XtraMessageBox.Show("Please select a project first.", "No Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            List<GameSelection> result = null;
            // Two named partners use GameSelectorForm, a third uses the selector that needs no
            // controller, and any other value goes to the default case.
            switch (_partner)
            {
                case "QwikCut":
                    result = GameSelectorForm.SelectGames(_controller, _currentProject.Games);
                    break;
                case "Hudl":
                    result = GameSelectorForm.SelectGames(_controller, _currentProject.Games);
                    break;
                case "Catapult":
                    result = CatapultGameSelectorForm.SelectGames(_currentProject.Games);
                    break;
                default:
                    // In the default case, _currentProject is made the controller's ActiveProject
                    // for the call, then the previous one is put back.
                    var prevProject = _controller.ActiveProject;
                    _controller.ActiveProject = _currentProject;
                    result = GameSelectorForm.SelectGames(_controller, _currentProject.Games);
                    _controller.ActiveProject = prevProject;
                    break;
            }

            // A null result means nothing is saved or changed.
            if (result != null)
            {
                // The selector's list replaces the project's games as a whole.
                _currentProject.Games = result;
                _controller.SaveProject(_currentProject);
                _games.Clear();
                foreach (var g in result) _games.Add(new GameViewModel { Name = g.Name, GameId = g.GameId });
                var row = gridViewProjects.GetFocusedRow() as ProjectViewModel;
                if (row != null)
                {
                    // Updates the count shown on the focused project row.
                    row.Games = result.Count;
                    gridViewProjects.RefreshData();
                }
            }
        }

        /// <summary>
        /// Same flow as barButtonItem1_ItemClick.
        /// </summary>
        private void BtnRemoveGame_Click(object sender, EventArgs e)
        {
            if (_currentProject == null) return;
            var selected = gridViewGames.GetFocusedRow() as GameViewModel;
            if (selected == null) return;
            _currentProject.Games.RemoveAll(g => g.GameId == selected.GameId);
            _controller.SaveProject(_currentProject);
            _games.Remove(selected);
            var row = gridViewProjects.GetFocusedRow() as ProjectViewModel;
            if (row != null) { row.Games = _currentProject.Games.Count; gridViewProjects.RefreshData(); }
        }

        /// <summary>
        /// Runs before the form applies the button's OK result. SelectCurrentProject sets
        /// DialogResult to None when no row is focused, which keeps the dialog open.
        /// </summary>
        private void BtnOpen_Click(object sender, EventArgs e)
        {
            SelectCurrentProject();
        }

        /// <summary>
        /// Returns true only when the focused row maps to a controller project. It is shared by
        /// Open and double-click.
        /// </summary>
        private bool SelectCurrentProject()
        {
            var selected = gridViewProjects.GetFocusedRow() as ProjectViewModel;
            if (selected == null)
            {
                XtraMessageBox.Show("Please select a project.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Cancels the pending OK from the Open button, so the form does not close.
                DialogResult = DialogResult.None;
                return false;
            }
            // Uses the same exact, case-sensitive name lookup as LoadGamesForProject.
            _selectedProject = _controller.Projects.FirstOrDefault(p => p.Name == selected.Name);
            return _selectedProject != null;
        }

        /// <summary>
        /// Lets the user pick games for _currentProject, then saves the result, refills the games
        /// grid and updates the row's count.
        /// </summary>
        private void barButtonItemGameAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_currentProject == null)
            {
                XtraMessageBox.Show("Please select a project first.", "No Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            List<GameSelection> result = null;
            // The switch uses exact string matching, so a partner stored in different letter case
            // goes to the default case.
            switch (_partner)
            {
                case "QwikCut":
                    result = GameSelectorForm.SelectGames(_controller, _currentProject.Games);
                    break;
                case "Hudl":
                    result = GameSelectorForm.SelectGames(_controller, _currentProject.Games);
                    break;
                case "Catapult":
                    result = CatapultGameSelectorForm.SelectGames(_currentProject.Games);
                    break;
                default:
                    // The controller's ActiveProject is swapped to _currentProject only for the
                    // selector call, then the previous value is restored.
                    var prevProject = _controller.ActiveProject;
                    _controller.ActiveProject = _currentProject;
                    result = GameSelectorForm.SelectGames(_controller, _currentProject.Games);
                    _controller.ActiveProject = prevProject;
                    break;
            }

            // A null result from the selector leaves the project and both grids unchanged.
            if (result != null)
            {
                // The chosen list replaces the old one; it is not merged with it.
                _currentProject.Games = result;
                // Saved before the grids are refreshed.
                _controller.SaveProject(_currentProject);
                _games.Clear();
                // The games grid is rebuilt from the result so that it matches what was saved.
                foreach (var g in result) _games.Add(new GameViewModel { Name = g.Name, GameId = g.GameId });
                var row = gridViewProjects.GetFocusedRow() as ProjectViewModel;
                if (row != null)
                {
                    // The count comes from the result, so picking 3 games shows 3.
                    row.Games = result.Count;
                    gridViewProjects.RefreshData();
                }
            }
        }

        /// <summary>
        /// Removes the focused game from _currentProject, saves, and lowers the row's count.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_currentProject == null) return;
            var selected = gridViewGames.GetFocusedRow() as GameViewModel;
            if (selected == null) return;
            // Removes every project game with this GameId, so two entries sharing an ID both go.
            _currentProject.Games.RemoveAll(g => g.GameId == selected.GameId);
            _controller.SaveProject(_currentProject);
            // Removes only the focused view row from the games grid.
            _games.Remove(selected);
            var row = gridViewProjects.GetFocusedRow() as ProjectViewModel;
            // The count is read back from the project after removal.
            if (row != null) { row.Games = _currentProject.Games.Count; gridViewProjects.RefreshData(); }
        }

        /// <summary>
        /// Opens the filter editor on the current project's filter string, then saves and shows
        /// whatever the editor leaves.
        /// </summary>
        private void BtnFilterProject_Click(object sender, EventArgs e)
        {
            if (_currentProject == null)
            {
                XtraMessageBox.Show("Please select a project first.", "No Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // If the stored string is rejected on assignment, the editor opens with an empty
            // filter instead.
            try { _hiddenFilterView.ActiveFilterString = _currentProject.FilterString ?? string.Empty; }
            catch { _hiddenFilterView.ActiveFilterString = string.Empty; }
            // The cast picks the overload that takes a GridColumn. The call blocks until the
            // editor is closed.
            _hiddenFilterView.ShowFilterEditor(null as DevExpress.XtraGrid.Columns.GridColumn);

            // Read after the modal editor closes, so it holds the user's final filter.
            string newFilter = _hiddenFilterView.ActiveFilterString;
            // A blank filter is stored as null, so the memo shows empty text.
            _currentProject.FilterString = string.IsNullOrWhiteSpace(newFilter) ? null : newFilter;
            // The project is saved on every close of the editor, whether or not the filter
            // changed.
            _controller.SaveProject(_currentProject);
            UpdateProjectFilterUI();
        }

        /// <summary>
        /// Builds the invisible grid whose columns give the filter editor its field list, names and
        /// types.
        /// </summary>
        private void SetupHiddenFilterGrid()
        {
            // The grid is created here, once per form.
            _hiddenFilterGrid = new DevExpress.XtraGrid.GridControl();
            _hiddenFilterView = new DevExpress.XtraGrid.Views.Grid.GridView(_hiddenFilterGrid);

            // The view mode is set as the default and again on each created editor, so that both
            // the visual and the text editor are offered.
            _hiddenFilterView.OptionsFilter.DefaultFilterEditorView = FilterEditorViewMode.VisualAndText;
            _hiddenFilterView.FilterEditorCreated += (s, e) =>
            {
                // Only an editor of this control type gets its mode forced; any other editor keeps
                // the default.
                if (e.IFilterEditor is DevExpress.DataAccess.UI.FilterEditorControl fec)
                    fec.ViewMode = DevExpress.XtraEditors.FilterEditorViewMode.VisualAndText;
            };

            _hiddenFilterGrid.MainView = _hiddenFilterView;
            // Hidden from view, but added to Controls below so that it has a parent form.
            _hiddenFilterGrid.Visible = false;
            Controls.Add(_hiddenFilterGrid);

            // DataTable columns must exist before ShowFilterEditor
            var dt = new System.Data.DataTable();
            // If the controller returns null, the table has no columns and the editor offers no
            // fields.
            var availableCols = _controller.AvailableColumns;
            if (availableCols != null)
            {
                foreach (var col in availableCols)
                {
                    // Only the first entry for a FieldKey creates a column, so its DataType sets
                    // the column type.
                    if (!dt.Columns.Contains(col.FieldKey))
                    {
                        // Falls back to string when DataType has no entry in PlayDataTypes.Types.
                        Type colType = typeof(string);
                        Type mappedType;
                        if (PlayDataTypes.Types.TryGetValue(col.DataType, out mappedType))
                            colType = mappedType;
                        dt.Columns.Add(col.FieldKey, colType);
                    }
                }
            }
            // Binding the table gives the view one column per DataTable column, named by field
            // key.
            _hiddenFilterGrid.DataSource = dt;

            // Set proper captions (column name instead of field key)
            if (availableCols != null)
            {
                // This loop runs for every entry, so with duplicate keys the last Name wins. For
                // example, key "X" with names "A" then "B" gets the caption "B".
                foreach (var col in availableCols)
                {
                    // Returns null when no column exists for the key, and that entry is skipped.
                    var gridCol = _hiddenFilterView.Columns[col.FieldKey];
                    if (gridCol != null)
                        gridCol.Caption = col.Name;
                }
            }
        }

        /// <summary>
        /// The memo is read-only, so this is the only place that changes its text.
        /// </summary>
        private void UpdateProjectFilterUI()
        {
            // Shows empty text when no project is current or its filter is null.
            memoEditProjectFilter.Text = _currentProject?.FilterString ?? string.Empty;
        }
    }
}
