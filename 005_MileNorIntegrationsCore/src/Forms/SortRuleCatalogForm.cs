/*
 * Shows a modal dialog that lists a column set's sort rules and lets the user add, edit and remove
 * them through SortRuleEditorForm. Manage builds the form, and its constructor wraps each SortRule
 * in a catalog item bound to the grid. After each add, edit or delete, the column set's SortRules
 * list is replaced with the rules in grid order, so closing the dialog needs no save step.
 * Deleting a rule also clears SortRuleId on any folder rule in the column set that pointed at it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models.PlayVideoData;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Master CRUD form for managing sort rules attached to a column set.
    /// Displays a grid of sort rules with New, Edit, and Remove actions.
    /// </summary>
    public partial class SortRuleCatalogForm : XtraForm
    {
        private readonly JALRITECColumnSet _columnSet;
        private readonly IEnumerable<DataColumn> _availableColumns;

        /// <summary>
        /// Backs the grid. FlushToColumnSet writes this list's membership and order back, so rules
        /// added to or removed from the column set's list elsewhere while the dialog is open would
        /// be overwritten on the next flush.
        /// </summary>
        private BindingList<SortRuleCatalogItem> _catalogItems;

        // Controls
        private GridControl gridControlCatalog;
        private GridView gridViewCatalog;
        private GridColumn colName;
        private GridColumn colDescription;

        private Panel panelButtons;
        private SimpleButton btnClose;

        // Toolbar
        private BarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private Bar barCRUD;
        private StandaloneBarDockControl standaloneBarDockControlCRUD;
        private BarButtonItem barButtonItemNew;
        private BarButtonItem barButtonItemEdit;
        private BarButtonItem barButtonItemDelete;

        private SortRuleCatalogForm(JALRITECColumnSet columnSet, IEnumerable<DataColumn> availableColumns)
        {
            _columnSet = columnSet;
            _availableColumns = availableColumns;

            InitializeComponent();

            // Reads _columnSet.Name without a null check; Manage's early return is what keeps a
            // null column set from reaching here.
            Text = $"{_columnSet.Name} Sort Rules";

            LoadCatalog();
        }

        /// <summary>
        /// A null column set shows nothing. The form is disposed on close, and by then every change
        /// has already been written into columnSet.
        /// </summary>
        public static void Manage(JALRITECColumnSet columnSet, IEnumerable<DataColumn> availableColumns)
        {
            if (columnSet == null) return;

            using (var catalog = new SortRuleCatalogForm(columnSet, availableColumns))
            {
                catalog.ShowDialog();
            }
        }

        #region Data Loading

        private void LoadCatalog()
        {
            // A null SortRules list gives an empty grid; the column set only gets a list on the
            // first flush.
            var items = (_columnSet.SortRules ?? new List<SortRule>())
                .Select(s => new SortRuleCatalogItem(s, _availableColumns, _columnSet))
                .ToList();

            _catalogItems = new BindingList<SortRuleCatalogItem>(items);
            gridControlCatalog.DataSource = _catalogItems;

            UpdateButtonState();
        }

        private void FlushToColumnSet()
        {
            // Builds a new list rather than editing the old one. For example, removing the second
            // of three rules leaves a list holding the first and the third.
            _columnSet.SortRules = _catalogItems.Select(c => c.Rule).ToList();
        }

        private void UpdateButtonState()
        {
            // With no rows there is no focused row, so Edit and Remove both end up disabled on an
            // empty catalog.
            var selected = gridViewCatalog.GetFocusedRow() as SortRuleCatalogItem;

            barButtonItemEdit.Enabled = selected != null;
            barButtonItemDelete.Enabled = selected != null;
        }

        #endregion

        #region Grid Events

        private void GridViewCatalog_DoubleClick(object sender, EventArgs e)
        {
            EditSelectedRule();
        }

        private void EditSelectedRule()
        {
            if (!(gridViewCatalog.GetFocusedRow() is SortRuleCatalogItem selected))
                return;

            var editResult = SortRuleEditorForm.Edit(_columnSet, _availableColumns, selected.Rule);

            if (editResult != null)
            {
                // Only Name and Columns are copied back into the existing SortRule object. The
                // item keeps the same rule instance and Id, so folder rules referencing that Id
                // stay linked.
                editResult.Id = selected.Rule.Id;
                selected.Rule.Name = editResult.Name;
                selected.Rule.Columns = editResult.Columns;

                // Description is computed only when asked, so it must be rebuilt and the grid
                // refreshed before the new columns appear in the row.
                selected.UpdateDescription(_availableColumns, _columnSet);
                gridViewCatalog.RefreshData();

                FlushToColumnSet();
            }
        }

        private void GridViewCatalog_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            UpdateButtonState();
        }

        #endregion

        #region Button Events

        private void barButtonItemNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Passing null asks the editor for a new rule; a null result means the editor produced
            // no rule, and nothing is added.
            var newRule = SortRuleEditorForm.Edit(_columnSet, _availableColumns, null);

            if (newRule != null)
            {
                _catalogItems.Add(new SortRuleCatalogItem(newRule, _availableColumns, _columnSet));
                FlushToColumnSet();
            }
        }

        private void barButtonItemEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            EditSelectedRule();
        }

        private void barButtonItemDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!(gridViewCatalog.GetFocusedRow() is SortRuleCatalogItem selected))
                return;

            var result = XtraMessageBox.Show(
                $"Are you sure you want to delete the sort rule '{selected.Name}'?\n\nAny folder rules referencing this sort rule will have their sort assignment cleared.",
                "Delete Sort Rule",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                // Clear sort rule references from any folder rules
                if (_columnSet.Rules != null)
                {
                    foreach (var rule in _columnSet.Rules)
                    {
                        // Runs before the item is removed, while selected.Rule is still the rule
                        // being deleted.
                        if (rule.SortRuleId == selected.Rule.Id)
                            rule.SortRuleId = null;
                    }
                }

                _catalogItems.Remove(selected);
                FlushToColumnSet();
                // Called here because removing the last row leaves no focused row, and the buttons
                // must go disabled.
                UpdateButtonState();
            }
        }

        #endregion

        #region Disposal

        /// <summary>
        /// The components container owns barManager, so disposing it also releases the toolbar.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
