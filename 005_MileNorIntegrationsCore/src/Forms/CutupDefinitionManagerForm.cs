/*
 * Lets the user edit a working set of cutup definitions and each one's ordered list of folder
 * rules, writing them to the partner settings only when Save is pressed. The constructor copies
 * the controller's definitions into a bound list, so adding, copying, editing and deleting
 * definitions act on clones until BtnSave_Click writes the named ones back and saves. Focusing a
 * definition row first writes the visible rule order back into the previously selected
 * definition's RuleIds, then rebuilds the rule grid from the new definition's ids, resolved
 * against the column set whose name matches ignoring case. Rule rows are view models that hold the
 * FolderRule object itself, so editing or copying a rule changes the column set directly. Import
 * and export move a definition together with its column set through a file.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using DevExpress.Utils.DragDrop;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Settings;
using MileNor.Core.Services;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Forms {
    public partial class CutupDefinitionManagerForm : XtraForm {
        /// <summary>
        /// Supplies available columns, column sets, definitions and partner settings, and receives
        /// saves.
        /// </summary>
        private readonly ICutupGeneratorController _controller;
        private readonly IEnumerable<DataColumn> _columns;
        /// <summary>
        /// Used for every column set lookup by name; after column sets are managed it is refilled
        /// in place, so this same list instance stays in use.
        /// </summary>
        private readonly List<JALRITECColumnSet> _columnSets;
        /// <summary>
        /// Clones of the controller's definitions bound to the left grid; row handles are used as
        /// indexes into this list.
        /// </summary>
        private BindingList<CutupDefinition> _definitions;
        /// <summary>
        /// Rows of the right grid for _selectedDefinition; the order of this list is what gets
        /// written back to RuleIds.
        /// </summary>
        private BindingList<FolderRuleViewModel> _rules;
        /// <summary>
        /// The definition whose rules are shown in _rules; FlushRulesToDefinition writes into it,
        /// so it must be reassigned only after a flush.
        /// </summary>
        private CutupDefinition _selectedDefinition;

        /// <summary>
        /// Private so that Manage is the way in. LoadData assigns grid data sources and so runs
        /// after InitializeComponent; a controller without column sets gets an empty list so
        /// lookups never meet null.
        /// </summary>
        private CutupDefinitionManagerForm(ICutupGeneratorController controller) {
            InitializeComponent();
            _controller = controller;
            _columns = controller.AvailableColumns;
            _columnSets = controller.ColumnSets ?? new List<JALRITECColumnSet>();
            LoadData();

            // Lets rule rows be reordered by dragging inside the rule grid; the Order numbers are
            // fixed up afterwards in DragDropBehavior_DragDrop.
            behaviorManager.Attach<DragDropBehavior>(gridViewRules, behavior => {
                behavior.Properties.AllowDrop = true;
                behavior.Properties.InsertIndicatorVisible = true;
                behavior.Properties.PreviewVisible = true;
                behavior.DragDrop += DragDropBehavior_DragDrop;
            });
        }

        /// <summary>
        /// Opens the manager modally and returns the focused definition if the form closed with OK,
        /// which only Save sets; otherwise null. The returned object is the clone held in the
        /// form's list, the same one written to settings on save.
        /// </summary>
        public static CutupDefinition Manage(ICutupGeneratorController controller, CutupDefinition selectedDefinition = null) {
            using var form = new CutupDefinitionManagerForm(controller);

            if (selectedDefinition != null) {
                // Matched by name, ignoring case, because selectedDefinition is not one of the
                // clones. The list index is used as the row handle, e.g. definitions "A" and "b"
                // with selected "B" give index 1. Setting the handle raises FocusedRowChanged,
                // which loads that definition's rules.
                var index = form._definitions.ToList().FindIndex(d =>
                    d.Name != null && d.Name.Equals(selectedDefinition.Name, StringComparison.OrdinalIgnoreCase));
                if (index >= 0)
                    form.gridViewDefinitions.FocusedRowHandle = index;
            }

            // The focused row is read before the using block disposes the form.
            return form.ShowDialog() == DialogResult.OK
                ? form.gridViewDefinitions.GetFocusedRow() as CutupDefinition
                : null;
        }

        /// <summary>
        /// _rules is created and bound first because LoadRulesForDefinition, reached from the focus
        /// event, adds to it without a null check.
        /// </summary>
        private void LoadData() {
            _rules = new BindingList<FolderRuleViewModel>();
            gridControlRules.DataSource = _rules;
            // Cloning keeps the controller's definitions unchanged until Save replaces them.
            _definitions = new BindingList<CutupDefinition>(
                _controller.Definitions.Select(CloneDefinition).ToList());
            gridControlDefinitions.DataSource = _definitions;
        }

        // --- Definition CRUD ---

        private void BarButtonItemNew_ItemClick(object sender, ItemClickEventArgs e) {
            // A null result means the editor was cancelled. Focusing the appended last row loads
            // its rules into the right grid.
            var newDef = CutupDefinitionEditorForm.CreateNew(_columnSets);
            if (newDef != null) {
                _definitions.Add(newDef);
                gridViewDefinitions.FocusedRowHandle = gridViewDefinitions.RowCount - 1;
            }
        }

        /// <summary>
        /// CloneDefinition gives the copy its own RuleIds list, so reordering one never affects the
        /// other. "Base" becomes "Copy of Base"; no uniqueness check is made here.
        /// </summary>
        private void BarButtonItemCopy_ItemClick(object sender, ItemClickEventArgs e) {
            if (gridViewDefinitions.GetFocusedRow() is CutupDefinition source) {
                var copy = CloneDefinition(source);
                copy.Name = "Copy of " + copy.Name;
                _definitions.Add(copy);
                gridViewDefinitions.FocusedRowHandle = gridViewDefinitions.RowCount - 1;
            }
        }

        /// <summary>
        /// After removal, focus is clamped to the last row: deleting the last of three rows leaves
        /// RowCount 2, so focus becomes at most 1. With no rows left focus is not touched.
        /// </summary>
        private void BarButtonItemDelete_ItemClick(object sender, ItemClickEventArgs e) {
            if (gridViewDefinitions.GetFocusedRow() is CutupDefinition definition) {
                _definitions.Remove(definition);
                if (gridViewDefinitions.RowCount > 0) {
                    gridViewDefinitions.FocusedRowHandle =
                        Math.Min(gridViewDefinitions.FocusedRowHandle, gridViewDefinitions.RowCount - 1);
                }
            }
        }

        /// <summary>
        /// The flush must come before _selectedDefinition is reassigned, or the previous
        /// definition's reordering would be written into the new one.
        /// </summary>
        private void GridViewDefinitions_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
            // Save rule order from previous definition before switching
            FlushRulesToDefinition();

            _selectedDefinition = gridViewDefinitions.GetFocusedRow() as CutupDefinition;
            LoadRulesForDefinition(_selectedDefinition);
        }

        /// <summary>
        /// Edits the selected definition in place. Rules are reloaded only when the column set name
        /// changed ignoring case, since rule ids resolve against the column set; RuleIds are kept,
        /// so ids missing from the new set drop out of the grid and then out of RuleIds at the next
        /// flush.
        /// </summary>
        private void GridViewDefinitions_DoubleClick(object sender, EventArgs e) {
            try {
                if (_selectedDefinition == null) return;
                var previousColumnSetName = _selectedDefinition.ColumnSetName;
                if (CutupDefinitionEditorForm.Edit(_selectedDefinition, _columnSets)) {
                    gridViewDefinitions.RefreshData();
                    if (!string.Equals(previousColumnSetName, _selectedDefinition.ColumnSetName, StringComparison.OrdinalIgnoreCase)) {
                        LoadRulesForDefinition(_selectedDefinition);
                    }
                }
            } catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException("Error Editing Definition", ex);
            }
        }

        // --- Rules ---

        private void LoadRulesForDefinition(CutupDefinition definition) {
            _rules?.Clear();

            // With no rule ids, or no matching column set, the grid stays empty; a later flush
            // then writes an empty RuleIds to the definition.
            if (definition?.RuleIds == null || definition.RuleIds.Count == 0) {
                UpdateRuleButtonState();
                return;
            }

            var columnSet = _columnSets.FirstOrDefault(cs =>
                cs.Name != null && cs.Name.Equals(definition.ColumnSetName, StringComparison.OrdinalIgnoreCase));
            if (columnSet?.Rules == null) {
                UpdateRuleButtonState();
                return;
            }

            // Order counts only ids that resolve: ids [x, unknown, y] give rows x=1 and y=2.
            var order = 1;
            foreach (var ruleId in definition.RuleIds) {
                var rule = columnSet.Rules.FirstOrDefault(r => r.Id == ruleId);
                if (rule != null)
                    _rules.Add(FolderRuleViewModel.FromRule(rule, order++, columnSet.SortRules));
            }

            UpdateRuleButtonState();
        }

        /// <summary>
        /// Replaces RuleIds with the ids in grid order; runs before switching definitions and
        /// before saving.
        /// </summary>
        private void FlushRulesToDefinition() {
            if (_selectedDefinition == null) return;
            _selectedDefinition.RuleIds = _rules.Select(r => r.RuleId).ToList();
        }

        /// <summary>
        /// Edit, Copy and Remove for rules are enabled only while a rule row is focused; Add is
        /// left as is.
        /// </summary>
        private void UpdateRuleButtonState() {
            var hasRule = gridViewRules.GetFocusedRow() is FolderRuleViewModel;
            barButtonItemEditFolderRule.Enabled =
                barButtonItemCopyFolderRule.Enabled = barButtonItemRemove.Enabled = hasRule;
        }

        private void GridViewRules_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
            UpdateRuleButtonState();
        }

        private void BtnMoveUp_Click(object sender, EventArgs e) {
            var index = gridViewRules.FocusedRowHandle;
            if (index <= 0) return;

            var item = _rules[index];
            _rules.RemoveAt(index);
            _rules.Insert(index - 1, item);
            gridViewRules.FocusedRowHandle = index - 1;
            ReorderRules();
        }

        private void BtnMoveDown_Click(object sender, EventArgs e) {
            var index = gridViewRules.FocusedRowHandle;
            if (index < 0 || index >= _rules.Count - 1) return;

            var item = _rules[index];
            _rules.RemoveAt(index);
            _rules.Insert(index + 1, item);
            gridViewRules.FocusedRowHandle = index + 1;
            ReorderRules();
        }

        /// <summary>
        /// Renumbers Order from list positions, e.g. removing the second of three rows leaves
        /// orders 1 and 2, then refreshes the grid and button state.
        /// </summary>
        private void ReorderRules() {
            for (var i = 0; i < _rules.Count; i++)
                _rules[i].Order = i + 1;
            gridViewRules.RefreshData();
            UpdateRuleButtonState();
        }

        private void DragDropBehavior_DragDrop(object sender, DragDropEventArgs e) {
            // Queued on the message loop so renumbering runs after this handler and the behavior's
            // own handling of the drop have returned.
            BeginInvoke(new Action(ReorderRules));
        }

        /// <summary>
        /// Flushes first so the current definition's visible order is saved. Definitions with blank
        /// names are left out of the saved list; the list is assigned only for
        /// IntegrationDataSettings, though Save is called for any settings object. On an exception
        /// the form stays open.
        /// </summary>
        private void BtnSave_Click(object sender, EventArgs e) {
            try {
                FlushRulesToDefinition();

                if (_controller.PartnerSettings is IntegrationDataSettings settings)
                    settings.CutupDefinitions = _definitions.Where(d => !string.IsNullOrWhiteSpace(d.Name)).ToList();

                _controller.PartnerSettings?.Save();
                DialogResult = DialogResult.OK;
                Close();
            } catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException("Error Saving Definitions", ex);
            }
        }

        // --- Cloning & Import ---

        private static CutupDefinition CloneDefinition(CutupDefinition source) {
            if (source == null) return null;

            return new CutupDefinition {
                Name = source.Name,
                Partner = source.Partner,
                ColumnSetName = source.ColumnSetName,
                RuleIds = source.RuleIds?.ToList() ?? new List<string>(),
                SortPrefix = source.SortPrefix
            };
        }

        private static FolderRule CloneFolderRule(FolderRule source) {
            if (source == null) return null;

            // A JSON round trip gives a deep copy; the new Guid id lets clone and source sit in
            // the same column set. An unnamed Games rule becomes "Copy of Games".
            var clone = JsonSerializer.Deserialize<FolderRule>(JsonSerializer.Serialize(source));
            clone.Id = Guid.NewGuid().ToString();
            clone.Name = "Copy of " + (clone.Name ?? clone.Type.ToString());
            return clone;
        }

        /// <summary>
        /// Needs the definition's column set by name. Chosen rules already present by id are
        /// skipped, others are appended, then all rows are renumbered.
        /// </summary>
        private void barButtonItemAdd_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (_selectedDefinition == null) return;

                var columnSet = _columnSets.FirstOrDefault(cs =>
                    cs.Name != null && cs.Name.Equals(_selectedDefinition.ColumnSetName, StringComparison.OrdinalIgnoreCase));

                if (columnSet == null) {
                    XtraMessageBox.Show("No column set is assigned to this definition. Edit the definition to assign one.", "No Column Set", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                var selected = ColumnSetRuleSelectorForm.SelectRules(columnSet, _columns);
                if (selected == null || selected.Count == 0) return;

                foreach (var rule in selected) {
                    if (_rules.Any(r => r.RuleId == rule.Id)) continue;
                    _rules.Add(FolderRuleViewModel.FromRule(rule, _rules.Count + 1, columnSet.SortRules));
                }

                ReorderRules();
            } catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException("Error Adding Rules", ex);
            }
        }

        /// <summary>
        /// When the column set name changes, the definition's rule ids are cleared in place, so it
        /// starts with no rules in the new set.
        /// </summary>
        private void barButtonItemEdit_ItemClick(object sender, ItemClickEventArgs e) {
            if (_selectedDefinition == null) return;
            var previousColumnSetName = _selectedDefinition.ColumnSetName;
            if (CutupDefinitionEditorForm.Edit(_selectedDefinition, _columnSets)) {
                gridViewDefinitions.RefreshData();
                if (!string.Equals(previousColumnSetName, _selectedDefinition.ColumnSetName, StringComparison.OrdinalIgnoreCase)) {
                    _selectedDefinition.RuleIds?.Clear();
                    LoadRulesForDefinition(_selectedDefinition);
                }
            }
        }

        /// <summary>
        /// Only removes the rule from this definition's list; the column set still holds the rule.
        /// </summary>
        private void barButtonItemRemove_ItemClick(object sender, ItemClickEventArgs e) {
            if (gridViewRules.GetFocusedRow() is FolderRuleViewModel rule) {
                _rules.Remove(rule);
                ReorderRules();
            }
        }

        /// <summary>
        /// Does nothing without a partner controller and settings. On OK the shared column set list
        /// is refilled from the controller and the current definition's rules are rebuilt from its
        /// RuleIds against the updated sets.
        /// </summary>
        private void btnColumnSets_Click(object sender, EventArgs e) {
            try {
                var controller = _controller.PartnerController;
                var settings = _controller.PartnerSettings;
                if (controller == null || settings == null) return;

                if (IntegrationColumnSetsForm.ManageColumnSets(controller, null, settings, true)) {
                    _columnSets.Clear();
                    _columnSets.AddRange(_controller.ColumnSets);
                    LoadRulesForDefinition(_selectedDefinition);
                }
            } catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException("Error Managing Column Sets", ex);
            }
        }

        private void barButtonItemEditFolderRule_ItemClick(object sender, ItemClickEventArgs e) {
            EditSelectedFolderRule();
        }

        private void gridViewRules_DoubleClick(object sender, EventArgs e) {
            EditSelectedFolderRule();
        }

        /// <summary>
        /// The row's FolderRule is edited in place, so the column set's rule changes directly; a
        /// fresh view model with the same Order supplies the new name and description for the row.
        /// </summary>
        private void EditSelectedFolderRule() {
            try {
                if (!(gridViewRules.GetFocusedRow() is FolderRuleViewModel vm) || vm.Rule == null) return;
                if (_selectedDefinition == null) return;

                var columnSet = _columnSets.FirstOrDefault(cs =>
                    cs.Name != null && cs.Name.Equals(_selectedDefinition.ColumnSetName, StringComparison.OrdinalIgnoreCase));
                if (columnSet == null) return;

                var rule = vm.Rule;
                if (FolderRuleEditorDispatcher.Edit(rule, columnSet, _columns)) {
                    var refreshed = FolderRuleViewModel.FromRule(rule, vm.Order, columnSet.SortRules);
                    vm.Name = refreshed.Name;
                    vm.Description = refreshed.Description;
                    gridViewRules.RefreshData();
                }
            } catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException("Error Editing Folder Rule", ex);
            }
        }

        private void barButtonItemImport_ItemClick(object sender, ItemClickEventArgs e) {
            var cutupDefinition = gridViewDefinitions.GetFocusedRow() as CutupDefinition;
            if (cutupDefinition == null) 
                return;

            // The chosen file is read, clashing column set and definition names are given numbered
            // suffixes, the definition is appended, the column set is added to the partner
            // settings and saved, the definition goes to the controller, and the new row is
            // focused.
            if (openFileDialog.ShowDialog() == DialogResult.OK) {
                try {
                    this.Cursor = Cursors.WaitCursor;
                    var cutupDefinitionFile = CutupDefinitionFile.FromFile(openFileDialog.FileName);

                    // check for naming conflicts
                    if (NeedNewColumnSetName(cutupDefinitionFile.ColumnSet.Name, out var csName)) {
                        cutupDefinitionFile.RenameColumnSet(csName);
                    }

                    if (NeedNewCutupDefinitionName(cutupDefinitionFile.Definition.Name, out var cdName)) {
                        cutupDefinitionFile.Definition.Name = cdName;
                    }

                    // add to the list of definitions ready for edit
                    _definitions.Add(cutupDefinitionFile.Definition);

                    // save the column set to the partner's settings
                    var settings = _controller.PartnerSettings;
                    if (settings != null) {
                        settings.ColumnSets.Add(cutupDefinitionFile.ColumnSet);
                        settings.Save();
                    }

                    // and add to the list of available cutup definitions
                    _controller.SaveDefinition(cutupDefinitionFile.Definition);
                    gridViewDefinitions.FocusedRowHandle = gridViewDefinitions.RowCount - 1;
                } catch (Exception ex) {
                    ServiceRegistry.MessageService.HandleException("Failed to import column set.", ex);
                } finally {
                    // Runs on success and failure alike, so the wait cursor never stays.
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Export needs the definition's column set by name; the file name defaults to the
        /// definition name, and without a column set a warning is shown instead.
        /// </summary>
        private void barButtonItemExport_ItemClick(object sender, ItemClickEventArgs e) {
            var selected = gridViewDefinitions.GetFocusedRow() as CutupDefinition;
            if (selected != null) {
                var columnSetName = selected.ColumnSetName;

                var columnSet = _columnSets.FirstOrDefault(cs =>
                    cs.Name != null && cs.Name.Equals(columnSetName, StringComparison.OrdinalIgnoreCase));

                if (columnSet != null) {
                    saveFileDialog.FileName = selected.Name;

                    if (saveFileDialog.ShowDialog() == DialogResult.OK) {
                        try {
                            // The ".jalritec.cd" extension is appended by the helper rather than
                            // the dialog, because AddExtension is off.
                            var filename = FileHelper.EnsureSingleExtension(saveFileDialog.FileName, "jalritec.cd");
                            CutupDefinitionFile.ToFile(filename, _controller.Partner, selected, columnSet);
                        } catch (Exception ex) {
                            ServiceRegistry.MessageService.HandleException($"Failed to export cutup definition: {selected}", ex);
                        }
                    }
                } else {
                    ServiceRegistry.MessageService.HandleWarning("Cannot export definition without a valid column set. Please edit the definition to assign a column set before exporting.");
                }
            }
        }

        /// <summary>
        /// Compares ignoring case against _columnSets. A free name returns false with null;
        /// otherwise the first free of "name (1)", "name (2)", … is returned, e.g. with "Std" and
        /// "Std (1)" taken the result is "Std (2)".
        /// </summary>
        private bool NeedNewColumnSetName(string name, out string newName) {

            var names = new HashSet<string>(_columnSets.Where(cs => cs.Name != null).Select(cs => cs.Name), StringComparer.OrdinalIgnoreCase);
            if (!names.Contains(name)) {
                newName = null;
                return false;
            }

            var suffix = 1;
            string candidate;

            do {
                candidate = $"{name} ({suffix})";
                suffix++;
            } while (names.Contains(candidate));

            newName = candidate;
            return true;
        }

        /// <summary>
        /// Same suffix scheme as NeedNewColumnSetName, checked against the names in _definitions.
        /// </summary>
        private bool NeedNewCutupDefinitionName(string name, out string newName) {

            var names = new HashSet<string>(_definitions.Where(d => d.Name != null).Select(d => d.Name), StringComparer.OrdinalIgnoreCase);
            if (!names.Contains(name)) {
                newName = null;
                return false;
            }

            var suffix = 1;
            string candidate;
            do {
                candidate = $"{name} ({suffix})";
                suffix++;
            } while (names.Contains(candidate));

            newName = candidate;
            return true;
        }

        /// <summary>
        /// The clone is added to the column set and to the rule list only if its editor returns
        /// true; cancelling discards it. It is appended last and then renumbered.
        /// </summary>
        private void barButtonItemCopyFolderRule_ItemClick(object sender, ItemClickEventArgs e) {
            try {
                if (!(gridViewRules.GetFocusedRow() is FolderRuleViewModel vm) || vm.Rule == null) return;
                if (_selectedDefinition == null) return;

                var columnSet = _columnSets.FirstOrDefault(cs =>
                    cs.Name != null && cs.Name.Equals(_selectedDefinition.ColumnSetName, StringComparison.OrdinalIgnoreCase));
                if (columnSet == null) return;

                var clone = CloneFolderRule(vm.Rule);
                if (clone == null) return;

                if (FolderRuleEditorDispatcher.Edit(clone, columnSet, _columns)) {
                    columnSet.Rules.Add(clone);
                    _rules.Add(FolderRuleViewModel.FromRule(clone, _rules.Count + 1, columnSet.SortRules));
                    ReorderRules();
                }
            } catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException("Error Copying Folder Rule", ex);
            }
        }

        /// <summary>
        /// One row of the rule grid; the public properties feed the columns by FieldName, and
        /// RuleId is what a flush writes back.
        /// </summary>
        internal class FolderRuleViewModel {
            public string RuleId { get; set; }
            public int Order { get; set; }
            public string Name { get; set; }
            public FolderRuleType Type { get; set; }
            public bool Enabled { get; set; }
            public string Description { get; set; }

            /// <summary>The underlying FolderRule. Set by FromRule.</summary>
            internal FolderRule Rule { get; set; }

            /// <summary>
            /// Name falls back to the rule type. Description depends on the type, and types not
            /// listed leave it null. A matching sort rule name is appended, e.g. a Column rule with
            /// prefix "Qtr", column "Quarter" and sort rule "Asc" reads "Qtr: Quarter | Sort: Asc".
            /// </summary>
            public static FolderRuleViewModel FromRule(FolderRule rule, int order, IList<SortRule> sortRules = null) {
                var vm = new FolderRuleViewModel {
                    RuleId = rule.Id,
                    Order = order,
                    Name = rule.Name ?? rule.Type.ToString(),
                    Type = rule.Type,
                    Enabled = rule.Enabled,
                    Rule = rule
                };

                switch (rule.Type) {
                    case FolderRuleType.Games:
                        vm.Description = "Group by game";
                        break;
                    case FolderRuleType.DownDistance:
                        vm.Description = string.Format("{0} ranges", rule.DownDistanceConfig?.Ranges?.Count ?? 0);
                        break;
                    case FolderRuleType.FieldPosition:
                        vm.Description = string.Format("{0} ranges", rule.FieldPositionConfig?.Ranges?.Count ?? 0);
                        break;
                    case FolderRuleType.Column:
                        vm.Description = rule.ColumnConfig != null
                            ? (string.IsNullOrEmpty(rule.ColumnConfig.Prefix)
                                ? rule.ColumnConfig.ColumnName
                                : rule.ColumnConfig.Prefix + ": " + rule.ColumnConfig.ColumnName)
                            : "";
                        break;
                    case FolderRuleType.Filter:
                        vm.Description = rule.FilterConfig != null
                            ? rule.FilterConfig.FolderName + ": " + rule.FilterConfig.FilterString
                            : "";
                        break;
                    case FolderRuleType.AdHoc:
                        if (rule.AdHocConfig != null) {
                            var folderCount = CountAdHocFolders(rule.AdHocConfig.Folders);
                            vm.Description = $"{rule.AdHocConfig.FolderName}: {folderCount} folder(s)";
                        } else {
                            vm.Description = "";
                        }
                        break;
                }

                if (!string.IsNullOrEmpty(rule.SortRuleId) && sortRules != null) {
                    var sortRule = sortRules.FirstOrDefault(s => s.Id == rule.SortRuleId);
                    if (sortRule != null)
                        vm.Description = string.IsNullOrEmpty(vm.Description) ? "Sort: " + sortRule.Name : vm.Description + " | Sort: " + sortRule.Name;
                }

                return vm;
            }

            /// <summary>
            /// Counts nodes at every depth recursively; two top folders with one child each give 4,
            /// and a null list gives 0.
            /// </summary>
            private static int CountAdHocFolders(IEnumerable<AdHocFolderNode> nodes) {
                var count = 0;
                if (nodes == null) return count;
                foreach (var node in nodes) {
                    count++;
                    count += CountAdHocFolders(node.Children);
                }
                return count;
            }
        }
    }
}
