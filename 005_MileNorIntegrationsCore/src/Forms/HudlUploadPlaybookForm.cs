/*
 * Shows a modal dialog that collects a Hudl destination folder, an edit name, a notification email
 * and template transform settings for a playbook upload. TryGetUploadInfo sets the starting
 * folder, the play count, the name and a remembered email from the "Hudl" integration settings,
 * and then shows the form. On OK it copies the control values into UploadOptions and saves the
 * email back. Folder picks in the tree update the stored folder and the path shown in
 * uploadJobDataControl. btnUpload_Click checks the folder, name, email and range in that order and
 * keeps the parsed range for TryGetUploadInfo to read.
 */
using MileNor.Core;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.PlayVideoData;
using FolderDataHudl = MileNor.Core.Models.PlayVideoData.FolderDataHudl;

namespace MileNor.Integrations.Core.Forms
{
    public partial class HudlUploadPlaybookForm : XtraForm
    {
        /// <summary>
        /// Starts as the folder passed in and is replaced on each tree pick; it must be non-null
        /// for the dialog to close with OK.
        /// </summary>
        private FolderDataHudl _currentFolder = null;
        /// <summary>
        /// Count passed to TryGetRange when the export range is checked.
        /// </summary>
        int _count = 0;
        /// <summary>
        /// Filled by TryGetRange in btnUpload_Click and read only after the dialog returns OK.
        /// </summary>
        int[] range = null;

        private HudlUploadPlaybookForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // Preselects the folder passed in so the tree opens on it.
            if (_currentFolder != null)
            {
                hudlTreeListControl.SelectFolder(_currentFolder);
            }
        }

        internal static bool TryGetUploadInfo(FolderDataHudl currentFolder, string name,
            int count, out UploadOptions options, out FolderDataHudl folder)
        {
            using (var form = new HudlUploadPlaybookForm())
            {
                form._currentFolder = currentFolder;
                form._count = count;

                form.uploadJobDataControl.EditName = name;

                // Carry over the email between uploads to save time
                if (ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting(
                    "Hudl", out IIntegrationDataSettings integrationData))
                {
                    form.uploadJobDataControl.Email = integrationData.NotifyEmail;
                }

                // Reaching OK means btnUpload_Click saw a non-null _currentFolder, so reading its
                // Id below does not throw.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    options = new UploadOptions();
                    options.FolderId = form._currentFolder.Id;
                    options.EditName = form.uploadJobDataControl.EditName;
                    options.Email = form.uploadJobDataControl.Email;
                    options.UploadPlaybook = true;
                    options.RootId = form.hudlTreeListControl.RootId;
                    options.TransformTemplate = form.templateTransformSelectorControl.TransformTemplate;
                    // Null when no template is selected.
                    options.TransformTemplateFilepath = form.templateTransformSelectorControl.SelectedTemplate?.FilePath;
                    options.FlipDrawing = form.templateTransformSelectorControl.FlipLOS;
                    // Holds the range parsed during validation; no range is computed here.
                    options.ExportRange = form.range;
                    folder = form._currentFolder;

                    // Save email just entered
                    if (integrationData != null)
                    {
                        integrationData.NotifyEmail = form.uploadJobDataControl.Email;
                        integrationData.Save();
                    }
                    return true;
                }
            }
            // Reached on every non-OK close; both out values are null.
            folder = null;
            options = null;
            return false;
        }

        private void hudlTreeListControl_FolderSelected(object sender, Controls.HudlTreeListControl.FolderSelectedEventArgs e)
        {
            _currentFolder = e.Folder;
            uploadJobDataControl.Folder = hudlTreeListControl.CurrentPath;
        }

        private void btnUpload_Click(object sender, System.EventArgs e)
        {
            if (_currentFolder == null)
            {
                XtraMessageBox.Show(this, "Please select a folder to upload to.",
                    "No folder selected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (string.IsNullOrWhiteSpace(uploadJobDataControl.EditName))
            {
                XtraMessageBox.Show(this, "Please enter a valid name.",
                    "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (string.IsNullOrWhiteSpace(uploadJobDataControl.Email))
            {
                XtraMessageBox.Show(this, "Please enter a valid email address.",
                    "Invalid Email", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // On failure the dialog stays open and range is not used.
            if (!templateTransformSelectorControl.TryGetRange(_count, out range))
            {
                XtraMessageBox.Show(this, "Invalid range, please check the range and try again.",
                    "Invalid range", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
