using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.Models.PlayVideoData;
using MileNor.Core.Models.Settings;

namespace MileNor.Integrations.Core.Forms
{
	/// <summary>
	/// Editor for a down and distance folder rule: its folder name, its ranges (one folder each),
	/// and the sort, filter and title page choices shared by all folder rules.
	/// </summary>
	public static class DownDistanceGroupEditor
	{
		public static FolderRuleEditResult< DownDistanceFolderRule > Edit( IEnumerable< DataColumn > columns, DownDistanceFolderRule existing, string currentName,
			IList< SortRule > sortRules, string currentSortRuleId, IList< FolderRule > filterRules, string currentFilterRuleId,
			bool currentGenerateTitlePage, TitlePageConfig currentTitlePageConfig )
		{
			return RangeGroupEditorForm.Edit( "Down & Distance Folder Settings", FolderRuleType.DownDistance, existing?.Ranges, currentName,
				sortRules, currentSortRuleId, filterRules, currentFilterRuleId, currentGenerateTitlePage, currentTitlePageConfig,
				ranges => new DownDistanceFolderRule { Ranges = ranges } );
		}
	}

	/// <summary>
	/// Editor for a field position folder rule: its folder name, its ranges (one folder each),
	/// and the sort, filter and title page choices shared by all folder rules.
	/// </summary>
	public static class FieldPositionGroupEditor
	{
		public static FolderRuleEditResult< FieldPositionFolderRule > Edit( IEnumerable< DataColumn > columns, FieldPositionFolderRule existing, string currentName,
			IList< SortRule > sortRules, string currentSortRuleId, IList< FolderRule > filterRules, string currentFilterRuleId,
			bool currentGenerateTitlePage, TitlePageConfig currentTitlePageConfig )
		{
			return RangeGroupEditorForm.Edit( "Field Position Folder Settings", FolderRuleType.FieldPosition, existing?.Ranges, currentName,
				sortRules, currentSortRuleId, filterRules, currentFilterRuleId, currentGenerateTitlePage, currentTitlePageConfig,
				ranges => new FieldPositionFolderRule { Ranges = ranges } );
		}
	}

	/// <summary>
	/// The dialog behind both range editors: one range per line, each written as its folder shows it.
	/// </summary>
	internal class RangeGroupEditorForm : DevExpress.XtraEditors.XtraForm
	{
		private readonly FolderRuleType _ruleType;
		private TitlePageConfig _titlePageConfig;

		private RangeGroupEditorForm( string title, FolderRuleType ruleType, IEnumerable< string > ranges, string currentName,
			IList< SortRule > sortRules, string currentSortRuleId, IList< FolderRule > filterRules, string currentFilterRuleId,
			bool currentGenerateTitlePage, TitlePageConfig currentTitlePageConfig )
		{
			InitializeComponent();
			Text = title;
			_ruleType = ruleType;
			_titlePageConfig = currentTitlePageConfig;
			txtName.Text = currentName ?? string.Empty;
			memoRanges.Text = string.Join( Environment.NewLine, ranges ?? Enumerable.Empty< string >() );
			// "(None)" is index 0 of both lists and reads back as a null id.
			cmbSortRule.Properties.Items.Add( "(None)" );
			foreach ( var rule in sortRules ?? new List< SortRule >() )
				cmbSortRule.Properties.Items.Add( rule );
			cmbSortRule.SelectedItem = sortRules?.FirstOrDefault( s => s.Id == currentSortRuleId ) ?? (object) "(None)";
			cmbFilterRule.Properties.Items.Add( "(None)" );
			foreach ( var rule in filterRules ?? new List< FolderRule >() )
				cmbFilterRule.Properties.Items.Add( rule );
			cmbFilterRule.SelectedItem = filterRules?.FirstOrDefault( f => f.Id == currentFilterRuleId ) ?? (object) "(None)";
			chkGenerateTitlePage.Checked = currentGenerateTitlePage;
			btnTitlePageSettings.Enabled = chkGenerateTitlePage.Checked;
			chkGenerateTitlePage.CheckedChanged += ( s, e ) => btnTitlePageSettings.Enabled = chkGenerateTitlePage.Checked;
		}

		/// <summary>
		/// Returns the ranges (blank lines dropped, each trimmed) with the other choices on OK, null on Cancel.
		/// </summary>
		public static FolderRuleEditResult< T > Edit< T >( string title, FolderRuleType ruleType, IEnumerable< string > ranges, string currentName,
			IList< SortRule > sortRules, string currentSortRuleId, IList< FolderRule > filterRules, string currentFilterRuleId,
			bool currentGenerateTitlePage, TitlePageConfig currentTitlePageConfig, Func< List< string >, T > makeConfig ) where T : class
		{
			using ( var form = new RangeGroupEditorForm( title, ruleType, ranges, currentName, sortRules, currentSortRuleId, filterRules, currentFilterRuleId, currentGenerateTitlePage, currentTitlePageConfig ) )
			{
				if ( form.ShowDialog() != DialogResult.OK )
					return null;
				return new FolderRuleEditResult< T >
				{
					Config = makeConfig( form.GetRanges() ),
					Name = form.txtName.Text?.Trim(),
					SortRuleId = ( form.cmbSortRule.SelectedItem as SortRule )?.Id,
					FilterRuleId = ( form.cmbFilterRule.SelectedItem as FolderRule )?.Id,
					GenerateTitlePage = form.chkGenerateTitlePage.Checked,
					TitlePageConfig = form._titlePageConfig
				};
			}
		}

		private List< string > GetRanges()
		{
			return ( memoRanges.Text ?? string.Empty ).Split( new[] { "\r\n", "\n" }, StringSplitOptions.None )
				.Select( r => r.Trim() ).Where( r => r.Length > 0 ).ToList();
		}

		private void BtnOk_Click( object sender, EventArgs e )
		{
			if ( GetRanges().Count == 0 )
			{
				DevExpress.XtraEditors.XtraMessageBox.Show( "Please enter at least one range.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				DialogResult = DialogResult.None;
			}
		}

		private void BtnTitlePageSettings_Click( object sender, EventArgs e )
		{
			// As in the column editor, a throwaway rule gives the title page editor the current name and ranges.
			var tempRule = new FolderRule { Type = _ruleType, Name = txtName.Text?.Trim() };
			if ( _ruleType == FolderRuleType.DownDistance )
				tempRule.DownDistanceConfig = new DownDistanceFolderRule { Ranges = GetRanges() };
			else
				tempRule.FieldPositionConfig = new FieldPositionFolderRule { Ranges = GetRanges() };
			var tp = TitlePageConfigForm.Edit( _titlePageConfig, tempRule, cmbSortRule.SelectedItem as SortRule, null );
			if ( tp != null )
				_titlePageConfig = tp;
		}

		private void InitializeComponent()
		{
			lblName = new DevExpress.XtraEditors.LabelControl { Location = new System.Drawing.Point( 15, 20 ), Text = "Name:" };
			txtName = new DevExpress.XtraEditors.TextEdit { Location = new System.Drawing.Point( 120, 17 ), Size = new System.Drawing.Size( 250, 20 ) };
			lblRanges = new DevExpress.XtraEditors.LabelControl { Location = new System.Drawing.Point( 15, 55 ), Text = "Ranges (one per line):" };
			memoRanges = new DevExpress.XtraEditors.MemoEdit { Location = new System.Drawing.Point( 120, 52 ), Size = new System.Drawing.Size( 250, 120 ) };
			lblSortRule = new DevExpress.XtraEditors.LabelControl { Location = new System.Drawing.Point( 15, 185 ), Text = "Sort Rule:" };
			cmbSortRule = new DevExpress.XtraEditors.ComboBoxEdit { Location = new System.Drawing.Point( 120, 182 ), Size = new System.Drawing.Size( 250, 20 ) };
			cmbSortRule.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			lblFilterRule = new DevExpress.XtraEditors.LabelControl { Location = new System.Drawing.Point( 15, 220 ), Text = "Filter Rule:" };
			cmbFilterRule = new DevExpress.XtraEditors.ComboBoxEdit { Location = new System.Drawing.Point( 120, 217 ), Size = new System.Drawing.Size( 250, 20 ) };
			cmbFilterRule.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			chkGenerateTitlePage = new DevExpress.XtraEditors.CheckEdit { Location = new System.Drawing.Point( 15, 252 ), Size = new System.Drawing.Size( 130, 20 ) };
			chkGenerateTitlePage.Properties.Caption = "Generate Title Page";
			btnTitlePageSettings = new DevExpress.XtraEditors.SimpleButton { Location = new System.Drawing.Point( 155, 252 ), Size = new System.Drawing.Size( 145, 23 ), Text = "Title Page Settings..." };
			btnTitlePageSettings.Click += BtnTitlePageSettings_Click;
			btnOk = new DevExpress.XtraEditors.SimpleButton { DialogResult = DialogResult.OK, Location = new System.Drawing.Point( 290, 287 ), Size = new System.Drawing.Size( 80, 23 ), Text = "OK" };
			btnOk.Click += BtnOk_Click;
			btnCancel = new DevExpress.XtraEditors.SimpleButton { DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point( 204, 287 ), Size = new System.Drawing.Size( 80, 23 ), Text = "Cancel" };
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size( 384, 325 );
			Controls.AddRange( new Control[] { lblName, txtName, lblRanges, memoRanges, lblSortRule, cmbSortRule, lblFilterRule, cmbFilterRule, chkGenerateTitlePage, btnTitlePageSettings, btnOk, btnCancel } );
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		private DevExpress.XtraEditors.LabelControl lblName;
		private DevExpress.XtraEditors.TextEdit txtName;
		private DevExpress.XtraEditors.LabelControl lblRanges;
		private DevExpress.XtraEditors.MemoEdit memoRanges;
		private DevExpress.XtraEditors.LabelControl lblSortRule;
		private DevExpress.XtraEditors.ComboBoxEdit cmbSortRule;
		private DevExpress.XtraEditors.LabelControl lblFilterRule;
		private DevExpress.XtraEditors.ComboBoxEdit cmbFilterRule;
		private DevExpress.XtraEditors.CheckEdit chkGenerateTitlePage;
		private DevExpress.XtraEditors.SimpleButton btnTitlePageSettings;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
	}
}
