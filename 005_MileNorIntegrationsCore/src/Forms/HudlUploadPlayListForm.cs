using MileNor.Core;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Models.PlayVideoData;
using FolderDataHudl = MileNor.Core.Models.PlayVideoData.FolderDataHudl;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// Asks where a playlist's plays go in Hudl: the folder, the job's name and notify email, and
    /// whether all plays or only the selected ones are sent.
    /// </summary>
    public class HudlUploadPlayListForm : XtraForm
    {
        private FolderDataHudl _currentFolder = null;

        private HudlTreeListControl hudlTreeListControl;
        private UploadJobDataControl uploadJobDataControl;
        private UploadJobPlaysSelectionControl uploadJobPlaysSelectionControl;
        private SimpleButton btnUpload;
        private SimpleButton btnCancel;
        private System.ComponentModel.IContainer components = null;

        private HudlUploadPlayListForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_currentFolder != null)
            {
                hudlTreeListControl.SelectFolder(_currentFolder);
            }
        }

        /// <summary>
        /// Returns false with both outputs null when cancelled. "Selected" can be chosen only when
        /// the grid has a selection. The email is kept in the Hudl settings on OK.
        /// </summary>
        internal static bool TryGetUploadInfo(FolderDataHudl currentFolder, string name, bool hasSelectedPlays,
            out UploadOptions options, out FolderDataHudl folder)
        {
            using (var form = new HudlUploadPlayListForm())
            {
                form._currentFolder = currentFolder;
                form.uploadJobDataControl.EditName = name ?? string.Empty;
                form.uploadJobPlaysSelectionControl.HasSelectedPlays = hasSelectedPlays;

                ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("Hudl", out IIntegrationDataSettings integrationData);
                if (integrationData != null)
                {
                    form.uploadJobDataControl.Email = integrationData.NotifyEmail;
                }

                if (form.ShowDialog() == DialogResult.OK)
                {
                    options = new UploadOptions
                    {
                        FolderId = form._currentFolder.Id,
                        RootId = form.hudlTreeListControl.RootId,
                        EditName = form.uploadJobDataControl.EditName,
                        Email = form.uploadJobDataControl.Email,
                        PlaysToUpload = form.uploadJobPlaysSelectionControl.PlaysToUpload,
                        UploadPlaybook = false
                    };
                    folder = form._currentFolder;

                    if (integrationData != null)
                    {
                        integrationData.NotifyEmail = form.uploadJobDataControl.Email;
                        integrationData.Save();
                    }
                    return true;
                }
            }
            options = null;
            folder = null;
            return false;
        }

        private void hudlTreeListControl_FolderSelected(object sender, HudlTreeListControl.FolderSelectedEventArgs e)
        {
            _currentFolder = e.Folder;
            uploadJobDataControl.Folder = hudlTreeListControl.CurrentPath;
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (_currentFolder == null)
            {
                XtraMessageBox.Show(this, "Please select a folder to upload to.", "No folder selected", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (string.IsNullOrWhiteSpace(uploadJobDataControl.EditName))
            {
                XtraMessageBox.Show(this, "Please enter a valid name.", "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (string.IsNullOrWhiteSpace(uploadJobDataControl.Email))
            {
                XtraMessageBox.Show(this, "Please enter a valid email address.", "Invalid Email", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            hudlTreeListControl = new HudlTreeListControl();
            uploadJobDataControl = new UploadJobDataControl();
            uploadJobPlaysSelectionControl = new UploadJobPlaysSelectionControl();
            btnUpload = new SimpleButton();
            btnCancel = new SimpleButton();
            SuspendLayout();
            hudlTreeListControl.Location = new System.Drawing.Point(12, 12);
            hudlTreeListControl.Name = "hudlTreeListControl";
            hudlTreeListControl.ShowPlayLists = false;
            hudlTreeListControl.Size = new System.Drawing.Size(264, 280);
            hudlTreeListControl.TabIndex = 0;
            hudlTreeListControl.FolderSelected += hudlTreeListControl_FolderSelected;
            uploadJobDataControl.Location = new System.Drawing.Point(282, 12);
            uploadJobDataControl.Name = "uploadJobDataControl";
            uploadJobDataControl.Size = new System.Drawing.Size(481, 117);
            uploadJobDataControl.TabIndex = 1;
            uploadJobPlaysSelectionControl.Location = new System.Drawing.Point(282, 135);
            uploadJobPlaysSelectionControl.Name = "uploadJobPlaysSelectionControl";
            uploadJobPlaysSelectionControl.Size = new System.Drawing.Size(481, 60);
            uploadJobPlaysSelectionControl.TabIndex = 2;
            btnUpload.Location = new System.Drawing.Point(688, 269);
            btnUpload.Size = new System.Drawing.Size(75, 23);
            btnUpload.TabIndex = 3;
            btnUpload.Text = "Upload";
            btnUpload.Click += btnUpload_Click;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(607, 269);
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            AcceptButton = btnUpload;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(775, 304);
            Controls.AddRange(new Control[] { hudlTreeListControl, uploadJobDataControl, uploadJobPlaysSelectionControl, btnUpload, btnCancel });
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HudlUploadPlayListForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Hudl Upload Play List";
            ResumeLayout(false);
        }
    }
}
