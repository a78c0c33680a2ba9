/*
 * A modal DevExpress dialog for editing a column-based folder rule: a name, a data column, a
 * prefix, a sort order, an optional sort rule and filter rule, and title-page settings. The static
 * Edit builds the form, and the constructor calls LoadData to fill the combos from the passed-in
 * lists and preselect the existing values. When OK is pressed with a column chosen, BtnOk_Click
 * builds the rule and captures the chosen rule ids. Edit packs these into a FolderRuleEditResult,
 * or returns null when the dialog is cancelled. Title-page settings are edited in a separate
 * dialog and held in a field until Edit reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MileNor.Integrations.Core.Models;

namespace MileNor.Integrations.Core.Forms
{
	public class ColumnFolderRuleEditor : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// InitializeComponent must run first, because LoadData writes into the controls and reads
		/// the fields assigned below it.
		/// </summary>
		private ColumnFolderRuleEditor( IEnumerable< MileNor.Core.Models.PlayVideoData.DataColumn > columns , 
			MileNor.Core.Models.Settings.ColumnFolderRule existing, string currentName,
			IList<MileNor.Core.Models.Settings.SortRule> sortRules, string currentSortRuleId,
			IList<MileNor.Core.Models.Settings.FolderRule> filterRules, string currentFilterRuleId,
			bool currentGenerateTitlePage, MileNor.Core.Models.Settings.TitlePageConfig currentTitlePageConfig )
		{
			InitializeComponent();
			_columns = columns;
			_sortRules = sortRules;
			_selectedSortRuleId = currentSortRuleId;
			_filterRules = filterRules;
			_selectedFilterRuleId = currentFilterRuleId;
			_currentName = currentName;
			_generateTitlePage = currentGenerateTitlePage;
			_titlePageConfig = currentTitlePageConfig;
			LoadData( existing );
			// The handler is attached only after LoadData has set the checkbox, so that setting
			// never raised it; this line sets the button's initial state.
			btnTitlePageSettings.Enabled = chkGenerateTitlePage.Checked;
			chkGenerateTitlePage.CheckedChanged += ( s, e ) => btnTitlePageSettings.Enabled = chkGenerateTitlePage.Checked;
		}

		/// <summary>
		/// Name is trimmed. The sort and filter rule ids are null when "(None)" is chosen, and
		/// TitlePageConfig stays the passed-in object unless the settings dialog returned a new
		/// one.
		/// </summary>
		public static FolderRuleEditResult< MileNor.Core.Models.Settings.ColumnFolderRule > Edit(
			IEnumerable< MileNor.Core.Models.PlayVideoData.DataColumn > columns, 
			MileNor.Core.Models.Settings.ColumnFolderRule existing = null,
			string currentName = null,
			IList<MileNor.Core.Models.Settings.SortRule> sortRules = null,
			string currentSortRuleId = null,
			IList<MileNor.Core.Models.Settings.FolderRule> filterRules = null,
			string currentFilterRuleId = null,
			bool currentGenerateTitlePage = false,
			MileNor.Core.Models.Settings.TitlePageConfig currentTitlePageConfig = null )
		{
			using ( var form = new ColumnFolderRuleEditor( columns, existing, currentName, sortRules, currentSortRuleId, filterRules, currentFilterRuleId, currentGenerateTitlePage, currentTitlePageConfig ))
			{
				// btnOk's DialogResult is OK, but BtnOk_Click resets it to None when no column is
				// chosen, so reaching OK here means _result has been built.
				if ( form.ShowDialog() == DialogResult.OK )
					return new FolderRuleEditResult< MileNor.Core.Models.Settings.ColumnFolderRule >
					{
						Config = form._result,
						SortRuleId = form._selectedSortRuleId,
						Name = form.txtName.Text?.Trim(),
						FilterRuleId = form._selectedFilterRuleId,
						GenerateTitlePage = form.chkGenerateTitlePage.Checked,
						TitlePageConfig = form._titlePageConfig
					};
				return null;
			}
		}

		private void BtnTitlePageSettings_Click( object sender, EventArgs e )
		{
			// This throwaway rule reflects the unsaved inputs so the title-page dialog can use
			// them. ColumnName is null if no column is selected yet.
			var tempRule = new MileNor.Core.Models.Settings.FolderRule
			{
				Type = MileNor.Core.Models.Settings.FolderRuleType.Column,
				Name = txtName.Text?.Trim(),
				ColumnConfig = new MileNor.Core.Models.Settings.ColumnFolderRule
				{
					ColumnName = ( cmbColumn.SelectedItem as MileNor.Core.Models.PlayVideoData.DataColumn )?.FieldKey
				}
			};
			var tempSortRule = cmbSortRule.SelectedItem as MileNor.Core.Models.Settings.SortRule;
			// A null return is treated as cancel, and the current config is kept.
			var tp = TitlePageConfigForm.Edit( _titlePageConfig, tempRule, tempSortRule, null );
			if ( tp != null )
				_titlePageConfig = tp;
		}

		private void LoadData( MileNor.Core.Models.Settings.ColumnFolderRule existing )
		{
			txtName.Text = _currentName ?? string.Empty;
			if ( _columns != null )
			{
				foreach ( var col in _columns )
				{
					cmbColumn.Properties.Items.Add( col );
				}
			}

			// Add sort order options
			cmbSortOrder.Properties.Items.AddRange( new object[] { "Ascending", "Descending", "Most Frequent", "Least Frequent" } );

			if ( existing != null )
			{
				// The match on FieldKey ignores case. If nothing matches, the column combo stays
				// empty and the user must pick one before OK succeeds.
				var column = _columns?.FirstOrDefault( c =>
					c.FieldKey != null && c.FieldKey.Equals( existing.ColumnName, StringComparison.OrdinalIgnoreCase ) );
				if ( column != null )
					cmbColumn.SelectedItem = column;

				txtPrefix.Text = existing.Prefix;
				// The enum's numeric value is used directly as the item index, so the four strings
				// above must stay in the same order as ColumnRuleSortOrder. BtnOk_Click casts the
				// index back the same way.
				cmbSortOrder.SelectedIndex = (int) existing.SortOrder;
			}
			else
			{
				cmbSortOrder.SelectedIndex = 0; // Default to Ascending
			}

			// These calls run after the column and sort-order setup and rebuild their combos from
			// scratch.
			LoadSortRules();
			LoadFilterRules();
			chkGenerateTitlePage.Checked = _generateTitlePage;
		}

		/// <summary>
		/// "(None)" always sits at index 0. A saved id that is empty or absent from the list falls
		/// back to it, and the Id match is exact and case-sensitive.
		/// </summary>
		private void LoadSortRules()
		{
			cmbSortRule.Properties.Items.Clear();
			cmbSortRule.Properties.Items.Add( "(None)" );
			if ( _sortRules != null )
			{
				foreach ( var rule in _sortRules )
					cmbSortRule.Properties.Items.Add( rule );
			}
			if ( !string.IsNullOrEmpty( _selectedSortRuleId ) && _sortRules != null )
			{
				var match = _sortRules.FirstOrDefault( s => s.Id == _selectedSortRuleId );
				if ( match != null )
					cmbSortRule.SelectedItem = match;
				else
					cmbSortRule.SelectedIndex = 0;
			}
			else
			{
				cmbSortRule.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Mirrors LoadSortRules for filter rules, with the same "(None)" fallback at index 0.
		/// </summary>
		private void LoadFilterRules()
		{
			cmbFilterRule.Properties.Items.Clear();
			cmbFilterRule.Properties.Items.Add( "(None)" );
			if ( _filterRules != null )
			{
				foreach ( var rule in _filterRules )
					cmbFilterRule.Properties.Items.Add( rule );
			}
			if ( !string.IsNullOrEmpty( _selectedFilterRuleId ) && _filterRules != null )
			{
				var match = _filterRules.FirstOrDefault( f => f.Id == _selectedFilterRuleId );
				if ( match != null )
					cmbFilterRule.SelectedItem = match;
				else
					cmbFilterRule.SelectedIndex = 0;
			}
			else
			{
				cmbFilterRule.SelectedIndex = 0;
			}
		}

		private void BtnOk_Click( object sender, EventArgs e )
		{
			if ( cmbColumn.SelectedItem is MileNor.Core.Models.PlayVideoData.DataColumn column )
			{
				// SelectedIndex is -1 when nothing is chosen, which maps to 0, the first sort
				// order.
				_result = new MileNor.Core.Models.Settings.ColumnFolderRule
				{
					ColumnName = column.FieldKey,
					Prefix = txtPrefix.Text?.Trim(),
					SortOrder = ( MileNor.Core.Models.Settings.ColumnRuleSortOrder ) ( cmbSortOrder.SelectedIndex >= 0 ? cmbSortOrder.SelectedIndex : 0 )
				};
				// Capture selected sort rule
				var selectedRule = cmbSortRule.SelectedItem as MileNor.Core.Models.Settings.SortRule;
				_selectedSortRuleId = selectedRule?.Id; // null if "(None)" selected
				var selectedFilter = cmbFilterRule.SelectedItem as MileNor.Core.Models.Settings.FolderRule;
				// The "(None)" string is not a FolderRule, so the cast gives null and the id is
				// cleared.
				_selectedFilterRuleId = selectedFilter?.Id;
				DialogResult = DialogResult.OK;
			}
			else
			{
				DevExpress.XtraEditors.XtraMessageBox.Show( "Please select a column.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				// Without this reset, btnOk's OK DialogResult would close the form even though
				// validation failed.
				DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnFolderRuleEditor));
			this.lblColumn = new DevExpress.XtraEditors.LabelControl();
			this.cmbColumn = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblPrefix = new DevExpress.XtraEditors.LabelControl();
			this.txtPrefix = new DevExpress.XtraEditors.TextEdit();
			this.lblSortOrder = new DevExpress.XtraEditors.LabelControl();
			this.cmbSortOrder = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblSortRule = new DevExpress.XtraEditors.LabelControl();
			this.cmbSortRule = new DevExpress.XtraEditors.ComboBoxEdit();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.lblName = new DevExpress.XtraEditors.LabelControl();
			this.txtName = new DevExpress.XtraEditors.TextEdit();
			this.lblFilterRule = new DevExpress.XtraEditors.LabelControl();
			this.cmbFilterRule = new DevExpress.XtraEditors.ComboBoxEdit();
			this.chkGenerateTitlePage = new DevExpress.XtraEditors.CheckEdit();
			this.btnTitlePageSettings = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.cmbColumn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPrefix.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSortOrder.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSortRule.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbFilterRule.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkGenerateTitlePage.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// lblColumn
			// 
			this.lblColumn.Location = new System.Drawing.Point(15, 55);
			this.lblColumn.Name = "lblColumn";
			this.lblColumn.Size = new System.Drawing.Size(39, 13);
			this.lblColumn.TabIndex = 0;
			this.lblColumn.Text = "Column:";
			// 
			// cmbColumn
			// 
			this.cmbColumn.Location = new System.Drawing.Point(120, 52);
			this.cmbColumn.Name = "cmbColumn";
			this.cmbColumn.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cmbColumn.Size = new System.Drawing.Size(250, 20);
			this.cmbColumn.TabIndex = 1;
			// 
			// lblPrefix
			// 
			this.lblPrefix.Location = new System.Drawing.Point(15, 90);
			this.lblPrefix.Name = "lblPrefix";
			this.lblPrefix.Size = new System.Drawing.Size(32, 13);
			this.lblPrefix.TabIndex = 2;
			this.lblPrefix.Text = "Prefix:";
			// 
			// txtPrefix
			// 
			this.txtPrefix.Location = new System.Drawing.Point(120, 87);
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.Properties.NullValuePrompt = "e.g., PERS → PERS: 11";
			this.txtPrefix.Size = new System.Drawing.Size(250, 20);
			this.txtPrefix.TabIndex = 3;
			// 
			// lblSortOrder
			// 
			this.lblSortOrder.Location = new System.Drawing.Point(15, 125);
			this.lblSortOrder.Name = "lblSortOrder";
			this.lblSortOrder.Size = new System.Drawing.Size(55, 13);
			this.lblSortOrder.TabIndex = 4;
			this.lblSortOrder.Text = "Sort Order:";
			// 
			// cmbSortOrder
			// 
			this.cmbSortOrder.Location = new System.Drawing.Point(120, 122);
			this.cmbSortOrder.Name = "cmbSortOrder";
			this.cmbSortOrder.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cmbSortOrder.Size = new System.Drawing.Size(250, 20);
			this.cmbSortOrder.TabIndex = 5;
			// 
			// lblSortRule
			// 
			this.lblSortRule.Location = new System.Drawing.Point(15, 160);
			this.lblSortRule.Name = "lblSortRule";
			this.lblSortRule.Size = new System.Drawing.Size(48, 13);
			this.lblSortRule.TabIndex = 6;
			this.lblSortRule.Text = "Sort Rule:";
			// 
			// cmbSortRule
			// 
			this.cmbSortRule.Location = new System.Drawing.Point(120, 157);
			this.cmbSortRule.Name = "cmbSortRule";
			this.cmbSortRule.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cmbSortRule.Size = new System.Drawing.Size(250, 20);
			this.cmbSortRule.TabIndex = 7;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(290, 262);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 23);
			this.btnOk.TabIndex = 8;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.BtnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(204, 262);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 23);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(15, 20);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(31, 13);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(120, 17);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(250, 20);
			this.txtName.TabIndex = 1;
			// 
			// lblFilterRule
			// 
			this.lblFilterRule.Location = new System.Drawing.Point(15, 195);
			this.lblFilterRule.Name = "lblFilterRule";
			this.lblFilterRule.Size = new System.Drawing.Size(52, 13);
			this.lblFilterRule.TabIndex = 10;
			this.lblFilterRule.Text = "Filter Rule:";
			// 
			// cmbFilterRule
			// 
			this.cmbFilterRule.Location = new System.Drawing.Point(120, 192);
			this.cmbFilterRule.Name = "cmbFilterRule";
			this.cmbFilterRule.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.cmbFilterRule.Size = new System.Drawing.Size(250, 20);
			this.cmbFilterRule.TabIndex = 11;
			// 
			// chkGenerateTitlePage
			// 
			this.chkGenerateTitlePage.Location = new System.Drawing.Point(15, 227);
			this.chkGenerateTitlePage.Name = "chkGenerateTitlePage";
			this.chkGenerateTitlePage.Properties.Caption = "Generate Title Page";
			this.chkGenerateTitlePage.Size = new System.Drawing.Size(130, 20);
			this.chkGenerateTitlePage.TabIndex = 12;
			// 
			// btnTitlePageSettings
			// 
			this.btnTitlePageSettings.Location = new System.Drawing.Point(155, 227);
			this.btnTitlePageSettings.Name = "btnTitlePageSettings";
			this.btnTitlePageSettings.Size = new System.Drawing.Size(145, 23);
			this.btnTitlePageSettings.TabIndex = 13;
			this.btnTitlePageSettings.Text = "Title Page Settings...";
			this.btnTitlePageSettings.Click += new System.EventHandler(this.BtnTitlePageSettings_Click);
			// 
			// ColumnFolderRuleEditor
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 300);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblColumn);
			this.Controls.Add(this.cmbColumn);
			this.Controls.Add(this.lblPrefix);
			this.Controls.Add(this.txtPrefix);
			this.Controls.Add(this.lblSortOrder);
			this.Controls.Add(this.cmbSortOrder);
			this.Controls.Add(this.lblSortRule);
			this.Controls.Add(this.cmbSortRule);
			this.Controls.Add(this.lblFilterRule);
			this.Controls.Add(this.cmbFilterRule);
			this.Controls.Add(this.chkGenerateTitlePage);
			this.Controls.Add(this.btnTitlePageSettings);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ColumnFolderRuleEditor.IconOptions.Image")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColumnFolderRuleEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Wildcard Folder Settings";
			((System.ComponentModel.ISupportInitialize)(this.cmbColumn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPrefix.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSortOrder.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbSortRule.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbFilterRule.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkGenerateTitlePage.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		private DevExpress.XtraEditors.LabelControl lblColumn;
		private DevExpress.XtraEditors.ComboBoxEdit cmbColumn;
		private DevExpress.XtraEditors.LabelControl lblPrefix;
		private DevExpress.XtraEditors.TextEdit txtPrefix;
		private DevExpress.XtraEditors.LabelControl lblSortOrder;
		private DevExpress.XtraEditors.ComboBoxEdit cmbSortOrder;
		private DevExpress.XtraEditors.LabelControl lblSortRule;
		private DevExpress.XtraEditors.ComboBoxEdit cmbSortRule;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.LabelControl lblName;
		private DevExpress.XtraEditors.TextEdit txtName;
		private DevExpress.XtraEditors.LabelControl lblFilterRule;
		private DevExpress.XtraEditors.ComboBoxEdit cmbFilterRule;
		private DevExpress.XtraEditors.CheckEdit chkGenerateTitlePage;
		private DevExpress.XtraEditors.SimpleButton btnTitlePageSettings;
		private readonly IEnumerable< MileNor.Core.Models.PlayVideoData.DataColumn > _columns;
		/// <summary>
		/// Set only by a successful BtnOk_Click; Edit reads it after the dialog closes.
		/// </summary>
		private MileNor.Core.Models.Settings.ColumnFolderRule _result;
		private IList<MileNor.Core.Models.Settings.SortRule> _sortRules;
		/// <summary>
		/// Holds the caller's id until OK overwrites it with the current selection.
		/// </summary>
		private string _selectedSortRuleId;
		private string _currentName;
		private IList<MileNor.Core.Models.Settings.FolderRule> _filterRules;
		private string _selectedFilterRuleId;
		private bool _generateTitlePage;
		/// <summary>
		/// Replaced only when the title-page dialog returns a non-null config.
		/// </summary>
		private MileNor.Core.Models.Settings.TitlePageConfig _titlePageConfig;
	}
}
