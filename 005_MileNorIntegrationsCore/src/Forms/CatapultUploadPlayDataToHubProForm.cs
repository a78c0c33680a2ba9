/*
 * Shows a modal dialog where the user picks a destination folder and a new list name, then hands
 * those choices back as HubProUploadOptions. TryGetUploadInfo creates the form, sets the folder,
 * list name and play counts, and then calls ShowDialog, so OnLoad can push them into the tree, the
 * name box, the plays selection control and the labels. Picking a folder and editing the name
 * re-run UpdateUI, and btnUpload_Click checks the folder and the name again before closing with
 * OK.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Models.Catapult;
using MileNor.Integrations.Core.Models.PlayVideoData;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;

namespace MileNor.Integrations.Core.Forms
{
    public partial class CatapultUploadPlayDataToHubProForm : XtraForm
    {
        /// <summary>
        /// Private, so instances come only from TryGetUploadInfo, which sets the fields before the
        /// form loads.
        /// </summary>
        private CatapultUploadPlayDataToHubProForm()
        {
            InitializeComponent();
        }

        private FolderDataCatapult _folder;
        private string _listName;
        private int _allPlayCount;
        private int _selectedPlayCount;

        internal static bool TryGetUploadInfo(FolderDataCatapult currentFolder, string listName,
            int allPlayCount, int selectedPlayCount, out HubProUploadOptions options)
        {
            options = null;
            using (var form = new CatapultUploadPlayDataToHubProForm())
            {
                form._allPlayCount = allPlayCount;
                form._selectedPlayCount = selectedPlayCount;
                // A folder that already holds plays is dropped, so the user must pick a folder
                // with no plays; a null folder also leaves none chosen.
                form._folder = (currentFolder != null && !currentFolder.HasPlays) ? currentFolder : null;
                form._listName = listName;

                // Any close other than through btnUpload_Click (Cancel, Escape, the title bar)
                // returns false with options left null.
                if (form.ShowDialog() != DialogResult.OK)
                    return false;

                // Read inside the using block because the controls are disposed when it ends; the
                // name is trimmed, so "  Week 3 " becomes "Week 3".
                options = new HubProUploadOptions
                {
                    ListName = form.txtNewListName.Text.Trim(),
                    FolderId = form._folder?.Id,
                    FolderName = form._folder?.Name,
                    PlaysToUpload = form.uploadJobPlaysSelectionControl.PlaysToUpload
                };
                return true;
            }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode) return;

            if (_folder != null)
            {
                catapultTreeListControl.SelectFolder(_folder);
            }

            // Falls back to "MileNor " plus today's date as MM.dd.yyyy when the passed list name
            // is null or blank.
            txtNewListName.Text = SuggestedListName();
            // Zero selected plays sets this to false.
            uploadJobPlaysSelectionControl.HasSelectedPlays = _selectedPlayCount > 0;

            UpdateFolder();
            UpdateSummary();
            // Runs after the suggested name is written, so the button reflects that name on first
            // show.
            UpdateUI();
        }

        private void catapultTreeListControl_FolderSelected(object sender, CatapultTreeListControl.FolderSelectedEventArgs e)
        {
            _folder = e.Folder;
            UpdateFolder();
            UpdateUI();
        }

        private void txtNewListName_EditValueChanged(object sender, System.EventArgs e)
        {
            UpdateUI();
        }

        private void UpdateFolder()
        {
            lblFolderChosen.Text = _folder == null
                ? "Pick the folder the new list should sit in."
                : catapultTreeListControl.CurrentPath;
        }

        private string SuggestedListName()
        {
            return string.IsNullOrWhiteSpace(_listName)
                ? $"MileNor {DateTime.Now:MM.dd.yyyy}"
                : _listName;
        }

        private void UpdateUI()
        {
            // With _allPlayCount at 0 the button stays disabled whatever folder or name is
            // entered.
            btnUpload.Enabled = _folder != null
                && !string.IsNullOrWhiteSpace(txtNewListName.Text)
                && _allPlayCount > 0;
        }

        private void UpdateSummary()
        {
            // For 12 plays with 3 selected this gives "12 plays in the grid, 3 of them selected.";
            // for 1 play and none selected, "1 play in the grid."
            var playCount = _allPlayCount == 1 ? "1 play" : $"{_allPlayCount} plays";
            var summary = playCount + " in the grid";
            if (_selectedPlayCount > 0)
                summary += $", {_selectedPlayCount} of them selected";

            lblSummary.Text = summary +
                ". The plays go across in grid order. Hub Pro finds the video in your Catapult workspace, so nothing is uploaded and no diagrams are sent.";
        }

        private void btnUpload_Click(object sender, System.EventArgs e)
        {
            if (_folder == null)
            {
                XtraMessageBox.Show(this, "Pick the folder the new list should sit in.",
                    "No Folder", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The play count is not checked here.
            if (string.IsNullOrWhiteSpace(txtNewListName.Text))
            {
                XtraMessageBox.Show(this, "Give the new list a name.",
                    "No Name", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Setting DialogResult makes ShowDialog in TryGetUploadInfo return OK.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
