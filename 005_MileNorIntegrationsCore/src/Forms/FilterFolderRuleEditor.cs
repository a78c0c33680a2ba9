/*
 * A modal dialog for editing a folder rule that is driven by a filter, plus an optional sort rule
 * and title-page settings. The static Edit method builds the form, shows it and, on OK, returns
 * the rule with the chosen sort rule id, the title-page flag and the title-page config; any other
 * result returns null. A hidden grid gets one typed column per data column so that the DevExpress
 * filter editor can offer those fields. The filter string that editor produces is stored in
 * _currentFilterString, shown in a read-only memo, and checked before the rule is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.DataAccess.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models.PlayVideoData;
using PlayDataTypes = MileNor.Core.Models.PlayVideoData.PlayDataTypes;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;

namespace MileNor.Integrations.Core.Forms
{
    public class FilterFolderRuleEditor : XtraForm
    {
        /// <summary>
        /// Never shown; it only hosts the filter editor and holds the active filter string.
        /// </summary>
        private GridControl _hiddenGrid;
        private GridView _hiddenView;
        private FilterFolderRule _result;
        private readonly IEnumerable<DataColumn> _columns;
        private readonly IList<SortRule> _sortRules;
        /// <summary>
        /// Keeps the incoming id until OK, where it is replaced by the selected rule's Id, or null
        /// for "(None)".
        /// </summary>
        private string _selectedSortRuleId;
        /// <summary>
        /// The filter that is saved and validated; the memo only displays it.
        /// </summary>
        private string _currentFilterString;
        private bool _generateTitlePage;
        private TitlePageConfig _titlePageConfig;
        private LabelControl lblName;
        private TextEdit txtName;
        private LabelControl lblFolderName;
        private TextEdit txtFolderName;
        private LabelControl lblFilter;
        private MemoEdit memoFilter;
        private SimpleButton btnEditFilter;
        private LabelControl lblSortRule;
        private ComboBoxEdit cmbSortRule;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private CheckEdit chkGenerateTitlePage;
        private SimpleButton btnTitlePageSettings;
        private IContainer components = null;

        /// <summary>
        /// Fields are set before SetupHiddenGrid and LoadData because both read them, and
        /// InitializeComponent must run first because both also touch controls.
        /// </summary>
        private FilterFolderRuleEditor(IEnumerable<DataColumn> columns, FilterFolderRule existing, IList<SortRule> sortRules, string currentSortRuleId, bool currentGenerateTitlePage, TitlePageConfig currentTitlePageConfig)
        {
            _columns = columns;
            _sortRules = sortRules;
            _selectedSortRuleId = currentSortRuleId;
            _currentFilterString = existing?.FilterString;
            _generateTitlePage = currentGenerateTitlePage;
            _titlePageConfig = currentTitlePageConfig;
            InitializeComponent();
            SetupHiddenGrid();
            LoadData(existing);
            // LoadData set Checked before the handler below was attached, so the button's initial
            // state has to be synced here.
            btnTitlePageSettings.Enabled = chkGenerateTitlePage.Checked;
            chkGenerateTitlePage.CheckedChanged += (s, e) => btnTitlePageSettings.Enabled = chkGenerateTitlePage.Checked;
        }

        /// <summary>
        /// The checkbox state is read after ShowDialog returns but before the using block disposes
        /// the form. The title-page config is the one passed in unless its settings dialog returned
        /// a new one.
        /// </summary>
        public static FolderRuleEditResult<FilterFolderRule> Edit(IEnumerable<DataColumn> columns, FilterFolderRule existing = null, IList<SortRule> sortRules = null, string currentSortRuleId = null, bool currentGenerateTitlePage = false, TitlePageConfig currentTitlePageConfig = null)
        {
            using (var form = new FilterFolderRuleEditor(columns, existing, sortRules, currentSortRuleId, currentGenerateTitlePage, currentTitlePageConfig))
            {
                if (form.ShowDialog() == DialogResult.OK)
                    return new FolderRuleEditResult<FilterFolderRule> { Config = form._result, SortRuleId = form._selectedSortRuleId, GenerateTitlePage = form.chkGenerateTitlePage.Checked, TitlePageConfig = form._titlePageConfig };
                return null;
            }
        }

        /// <summary>
        /// The selected item is null-cast when "(None)" is chosen, because that item is a string. A
        /// null return from TitlePageConfigForm.Edit keeps the previous config.
        /// </summary>
        private void BtnTitlePageSettings_Click(object sender, EventArgs e)
        {
            var currentRule = new FolderRule
            {
                Type = FolderRuleType.Filter,
                Name = txtName.Text?.Trim()
            };
            var sortRule = cmbSortRule.SelectedItem as SortRule;
            var updated = TitlePageConfigForm.Edit(_titlePageConfig, currentRule, sortRule, null);
            if (updated != null)
                _titlePageConfig = updated;
        }

        /// <summary>
        /// Duplicate FieldKeys keep only the first column's type, and unmapped DataTypes fall back
        /// to string. Captions are set for every entry, so the last duplicate wins: keys "X","X"
        /// with names "A","B" give one X column captioned "B".
        /// </summary>
        private void SetupHiddenGrid()
        {
            _hiddenGrid = new GridControl();
            _hiddenView = new GridView(_hiddenGrid);
            _hiddenGrid.MainView = _hiddenView;
            _hiddenGrid.Visible = false;
            // The mode is set both as the default and on each created editor.
            _hiddenView.OptionsFilter.DefaultFilterEditorView = FilterEditorViewMode.VisualAndText;
            _hiddenView.FilterEditorCreated += (s, e) =>
            {
                if (e.IFilterEditor is FilterEditorControl editorControl)
                    editorControl.ViewMode = FilterEditorViewMode.VisualAndText;
            };
            // As a child control, the grid is disposed along with the form.
            Controls.Add(_hiddenGrid);

            var dt = new System.Data.DataTable();
            if (_columns != null)
            {
                foreach (var col in _columns)
                {
                    if (!dt.Columns.Contains(col.FieldKey))
                    {
                        var type = typeof(string);
                        if (PlayDataTypes.Types.TryGetValue(col.DataType, out var mappedType))
                            type = mappedType;
                        dt.Columns.Add(col.FieldKey, type);
                    }
                }
            }
            _hiddenGrid.DataSource = dt;

            if (_columns != null)
            {
                foreach (var col in _columns)
                {
                    // Columns that the view did not create from the table are skipped by the null
                    // check.
                    var gridCol = _hiddenView.Columns[col.FieldKey];
                    if (gridCol != null)
                        gridCol.Caption = col.Name;
                }
            }

            if (!string.IsNullOrEmpty(_currentFilterString))
            {
                // An unparseable stored filter is ignored here, so the grid stays unfiltered.
                // _currentFilterString and the memo still hold the stored text, so OK saves it
                // unchanged.
                try { _hiddenView.ActiveFilterString = _currentFilterString; } catch { }
            }
        }

        private void LoadData(FilterFolderRule existing)
        {
            // For a new rule the text fields stay empty.
            if (existing != null)
            {
                txtName.Text = existing.Name ?? string.Empty;
                txtFolderName.Text = existing.FolderName ?? string.Empty;
                memoFilter.Text = existing.FilterString ?? string.Empty;
            }
            LoadSortRules();
            chkGenerateTitlePage.Checked = _generateTitlePage;
        }

        /// <summary>
        /// Index 0 is always the "(None)" string. An id that matches no rule also falls back to it.
        /// </summary>
        private void LoadSortRules()
        {
            cmbSortRule.Properties.Items.Clear();
            cmbSortRule.Properties.Items.Add("(None)");
            if (_sortRules != null)
            {
                foreach (var sr in _sortRules)
                    cmbSortRule.Properties.Items.Add(sr);
            }

            if (!string.IsNullOrEmpty(_selectedSortRuleId) && _sortRules != null)
            {
                var existing = _sortRules.FirstOrDefault(s => s.Id == _selectedSortRuleId);
                if (existing != null)
                    cmbSortRule.SelectedItem = existing;
                else
                    cmbSortRule.SelectedIndex = 0;
            }
            else
            {
                cmbSortRule.SelectedIndex = 0;
            }
        }

        private void BtnEditFilter_Click(object sender, EventArgs e)
        {
            // Modal call. Afterwards, whatever filter the view now holds becomes current; an empty
            // filter makes OK refuse.
            _hiddenView.ShowFilterEditor(null);
            _currentFilterString = _hiddenView.ActiveFilterString;
            memoFilter.Text = _currentFilterString ?? string.Empty;
        }

        /// <summary>
        /// Checks run in order, and the first failure shows a warning and keeps the dialog open.
        /// Names are trimmed; the filter string is stored as is.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                XtraMessageBox.Show("Please enter a filter name.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (string.IsNullOrWhiteSpace(txtFolderName.Text))
            {
                XtraMessageBox.Show("Please enter a folder name.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (string.IsNullOrWhiteSpace(_currentFilterString))
            {
                XtraMessageBox.Show("Please define a filter expression.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            _result = new FilterFolderRule
            {
                Name = txtName.Text.Trim(),
                FolderName = txtFolderName.Text.Trim(),
                FilterString = _currentFilterString
            };

            var sr = cmbSortRule.SelectedItem as SortRule;
            // "(None)" is a string, so the cast gives null and no sort rule id is returned.
            _selectedSortRuleId = sr?.Id;

            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// The memo is read-only, so the filter changes only through Edit Filter. The combo
        /// disables typing, so only listed items can be picked. OK has no DialogResult of its own,
        /// so closing with OK depends on BtnOK_Click passing validation, while Cancel closes
        /// directly.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FilterFolderRuleEditor));
            lblName = new LabelControl();
            txtName = new TextEdit();
            lblFolderName = new LabelControl();
            txtFolderName = new TextEdit();
            lblFilter = new LabelControl();
            memoFilter = new MemoEdit();
            btnEditFilter = new SimpleButton();
            lblSortRule = new LabelControl();
            cmbSortRule = new ComboBoxEdit();
            btnOK = new SimpleButton();
            btnCancel = new SimpleButton();
            chkGenerateTitlePage = new CheckEdit();
            btnTitlePageSettings = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)txtName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtFolderName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)memoFilter.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cmbSortRule.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkGenerateTitlePage.Properties).BeginInit();
            SuspendLayout();
            // 
            // lblName
            // 
            lblName.Location = new System.Drawing.Point(20, 20);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(58, 13);
            lblName.TabIndex = 0;
            lblName.Text = "Filter Name:";
            // 
            // txtName
            // 
            txtName.Location = new System.Drawing.Point(120, 17);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(360, 20);
            txtName.TabIndex = 1;
            // 
            // lblFolderName
            // 
            lblFolderName.Location = new System.Drawing.Point(20, 55);
            lblFolderName.Name = "lblFolderName";
            lblFolderName.Size = new System.Drawing.Size(64, 13);
            lblFolderName.TabIndex = 2;
            lblFolderName.Text = "Folder Name:";
            // 
            // txtFolderName
            // 
            txtFolderName.Location = new System.Drawing.Point(120, 52);
            txtFolderName.Name = "txtFolderName";
            txtFolderName.Size = new System.Drawing.Size(360, 20);
            txtFolderName.TabIndex = 3;
            // 
            // lblFilter
            // 
            lblFilter.Location = new System.Drawing.Point(20, 90);
            lblFilter.Name = "lblFilter";
            lblFilter.Size = new System.Drawing.Size(28, 13);
            lblFilter.TabIndex = 4;
            lblFilter.Text = "Filter:";
            // 
            // memoFilter
            // 
            memoFilter.Location = new System.Drawing.Point(120, 87);
            memoFilter.Name = "memoFilter";
            memoFilter.Properties.ReadOnly = true;
            memoFilter.Size = new System.Drawing.Size(360, 80);
            memoFilter.TabIndex = 5;
            // 
            // btnEditFilter
            // 
            btnEditFilter.Location = new System.Drawing.Point(120, 175);
            btnEditFilter.Name = "btnEditFilter";
            btnEditFilter.Size = new System.Drawing.Size(100, 28);
            btnEditFilter.TabIndex = 6;
            btnEditFilter.Text = "Edit Filter...";
            btnEditFilter.Click += BtnEditFilter_Click;
            // 
            // lblSortRule
            // 
            lblSortRule.Location = new System.Drawing.Point(20, 220);
            lblSortRule.Name = "lblSortRule";
            lblSortRule.Size = new System.Drawing.Size(48, 13);
            lblSortRule.TabIndex = 7;
            lblSortRule.Text = "Sort Rule:";
            // 
            // cmbSortRule
            // 
            cmbSortRule.Location = new System.Drawing.Point(120, 217);
            cmbSortRule.Name = "cmbSortRule";
            cmbSortRule.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            cmbSortRule.Size = new System.Drawing.Size(360, 20);
            cmbSortRule.TabIndex = 8;
            // 
            // chkGenerateTitlePage
            // 
            chkGenerateTitlePage.Location = new System.Drawing.Point(20, 252);
            chkGenerateTitlePage.Name = "chkGenerateTitlePage";
            chkGenerateTitlePage.Properties.Caption = "Generate Title Page";
            chkGenerateTitlePage.Size = new System.Drawing.Size(130, 20);
            chkGenerateTitlePage.TabIndex = 11;
            // 
            // btnTitlePageSettings
            // 
            btnTitlePageSettings.Location = new System.Drawing.Point(160, 252);
            btnTitlePageSettings.Name = "btnTitlePageSettings";
            btnTitlePageSettings.Size = new System.Drawing.Size(145, 23);
            btnTitlePageSettings.TabIndex = 12;
            btnTitlePageSettings.Text = "Title Page Settings...";
            btnTitlePageSettings.Click += BtnTitlePageSettings_Click;
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(405, 287);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 24);
            btnOK.TabIndex = 9;
            btnOK.Text = "OK";
            btnOK.Click += BtnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(324, 287);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 24);
            btnCancel.TabIndex = 10;
            btnCancel.Text = "Cancel";
            // 
            // FilterFolderRuleEditor
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(500, 325);
            Controls.Add(lblName);
            Controls.Add(txtName);
            Controls.Add(lblFolderName);
            Controls.Add(txtFolderName);
            Controls.Add(lblFilter);
            Controls.Add(memoFilter);
            Controls.Add(btnEditFilter);
            Controls.Add(lblSortRule);
            Controls.Add(cmbSortRule);
            Controls.Add(chkGenerateTitlePage);
            Controls.Add(btnTitlePageSettings);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            IconOptions.Image = ((System.Drawing.Image)resources.GetObject("FilterFolderRuleEditor.IconOptions.Image"));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FilterFolderRuleEditor";
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "Filter Folder Settings";
            ((System.ComponentModel.ISupportInitialize)txtName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtFolderName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)memoFilter.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cmbSortRule.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkGenerateTitlePage.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        /// <summary>
        /// Only designer components are disposed here; the form's controls, including the hidden
        /// grid, are left to base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
