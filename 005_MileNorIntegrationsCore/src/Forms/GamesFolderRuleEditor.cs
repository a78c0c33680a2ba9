/*
 * Runs a modal dialog that edits a games folder rule together with its sort rule choice and title
 * page settings. The static Edit method builds the dialog, the constructor stores the incoming
 * values and fills the controls through LoadData, and BtnOK_Click gathers the choices into fields
 * that Edit reads back once ShowDialog returns OK. Cancelling yields null. The title page config
 * is edited in a separate dialog and replaced only when that dialog returns a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.Core.Models.Settings;

namespace MileNor.Integrations.Core.Forms
{
    public partial class GamesFolderRuleEditor : XtraForm
    {
        private GamesFolderRule _result;
        private IList<SortRule> _sortRules;
        private string _selectedSortRuleId;
        private bool _generateTitlePage;
        private TitlePageConfig _titlePageConfig;
        private CheckEdit chkIncludeAllGames;
        private LabelControl lblPosition;
        private ComboBoxEdit cmbPosition;
        private LabelControl lblSortRule;
        private ComboBoxEdit cmbSortRule;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private CheckEdit chkGenerateTitlePage;
        private SimpleButton btnTitlePageSettings;
        private System.ComponentModel.IContainer components = null;

        private GamesFolderRuleEditor(GamesFolderRule existing, IList<SortRule> sortRules, string currentSortRuleId, bool currentGenerateTitlePage, TitlePageConfig currentTitlePageConfig)
        {
            this.InitializeComponent();
            // These fields must be set before LoadData, because LoadSortRules and the title page
            // checkbox read them.
            _sortRules = sortRules;
            _selectedSortRuleId = currentSortRuleId;
            _generateTitlePage = currentGenerateTitlePage;
            _titlePageConfig = currentTitlePageConfig;
            this.LoadData(existing);
            // Syncs the settings button once for the loaded value, then keeps it in step on every
            // later change.
            btnTitlePageSettings.Enabled = chkGenerateTitlePage.Checked;
            chkGenerateTitlePage.CheckedChanged += (s, e) => btnTitlePageSettings.Enabled = chkGenerateTitlePage.Checked;
        }

        /// <summary>
        /// Returns null unless the dialog closes with OK. GenerateTitlePage comes straight from the
        /// checkbox, while TitlePageConfig is the last config held, whether or not the box is
        /// checked.
        /// </summary>
        public static FolderRuleEditResult<GamesFolderRule> Edit(GamesFolderRule existing = null, IList<SortRule> sortRules = null, string currentSortRuleId = null, bool currentGenerateTitlePage = false, TitlePageConfig currentTitlePageConfig = null)
        {
            using (var dlg = new GamesFolderRuleEditor(existing, sortRules, currentSortRuleId, currentGenerateTitlePage, currentTitlePageConfig))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                    return new FolderRuleEditResult<GamesFolderRule> { Config = dlg._result, SortRuleId = dlg._selectedSortRuleId, GenerateTitlePage = dlg.chkGenerateTitlePage.Checked, TitlePageConfig = dlg._titlePageConfig };
                return null;
            }
        }

        private void BtnTitlePageSettings_Click(object sender, EventArgs e)
        {
            // A throwaway games rule is built only to give TitlePageConfigForm.Edit a rule to work
            // with. The cast gives null when the "(None)" string entry is selected.
            var tempRule = new FolderRule { Type = FolderRuleType.Games, Name = "Games" };
            var selectedSortRule = cmbSortRule.SelectedItem as SortRule;
            var result = TitlePageConfigForm.Edit(_titlePageConfig, tempRule, selectedSortRule, null);
            // A null result leaves the earlier config untouched.
            if (result != null)
                _titlePageConfig = result;
        }

        private void LoadData(GamesFolderRule existing)
        {
            if (existing != null)
            {
                chkIncludeAllGames.Checked = existing.IncludeAllGames;
                // Before maps to index 0 and any other value to 1, matching the item order set in
                // the designer.
                cmbPosition.SelectedIndex = existing.AllGamesPosition == AllGamesPosition.Before ? 0 : 1;
            }
            else
            {
                // A new rule defaults to including All Games, placed before the game playlists.
                chkIncludeAllGames.Checked = true;
                cmbPosition.SelectedIndex = 0;
            }

            LoadSortRules();
            // CheckedChanged fires only when the value changes, so the enabled state is applied
            // explicitly here as well.
            UpdatePositionEnabled();
            chkGenerateTitlePage.Checked = _generateTitlePage;
        }

        /// <summary>
        /// "(None)" always sits at index 0. An empty Id, a null list or an Id with no match all
        /// fall back to it. For example, a stored Id missing from the list selects "(None)".
        /// </summary>
        private void LoadSortRules()
        {
            cmbSortRule.Properties.Items.Clear();
            cmbSortRule.Properties.Items.Add("(None)");

            if (_sortRules != null)
            {
                foreach (var rule in _sortRules)
                    cmbSortRule.Properties.Items.Add(rule);
            }

            if (!string.IsNullOrEmpty(_selectedSortRuleId) && _sortRules != null)
            {
                var match = _sortRules.FirstOrDefault(s => s.Id == _selectedSortRuleId);
                if (match != null)
                    cmbSortRule.SelectedItem = match;
                else
                    cmbSortRule.SelectedIndex = 0;
            }
            else
            {
                cmbSortRule.SelectedIndex = 0;
            }
        }

        private void ChkIncludeAllGames_CheckedChanged(object sender, EventArgs e)
        {
            UpdatePositionEnabled();
        }

        private void UpdatePositionEnabled()
        {
            // Disabling keeps the chosen position, so it is still saved on OK.
            lblPosition.Enabled = chkIncludeAllGames.Checked;
            cmbPosition.Enabled = chkIncludeAllGames.Checked;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            _result = new GamesFolderRule
            {
                IncludeAllGames = chkIncludeAllGames.Checked,
                AllGamesPosition = cmbPosition.SelectedIndex == 0
                    ? AllGamesPosition.Before
                    : AllGamesPosition.After
            };

            var selectedSortRule = cmbSortRule.SelectedItem as SortRule;
            // "(None)" is a plain string rather than a SortRule, so choosing it stores a null Id.
            _selectedSortRuleId = selectedSortRule != null ? selectedSortRule.Id : null;

            // Setting DialogResult before Close is what makes ShowDialog in Edit report OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
