using MileNor.Integrations.Core.Controls;

namespace MileNor.Integrations.Core.Forms
{
    partial class CatapultUploadPlayDataToHubProForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatapultUploadPlayDataToHubProForm));
            grpDestination = new DevExpress.XtraEditors.GroupControl();
            catapultTreeListControl = new CatapultTreeListControl();
            lblFolderCaption = new DevExpress.XtraEditors.LabelControl();
            lblFolderChosen = new DevExpress.XtraEditors.LabelControl();
            lblNameCaption = new DevExpress.XtraEditors.LabelControl();
            txtNewListName = new DevExpress.XtraEditors.TextEdit();
            uploadJobPlaysSelectionControl = new UploadJobPlaysSelectionControl();
            lblSummary = new DevExpress.XtraEditors.LabelControl();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnUpload = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)grpDestination).BeginInit();
            grpDestination.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtNewListName.Properties).BeginInit();
            this.SuspendLayout();
            // 
            // grpDestination
            // 
            grpDestination.Controls.Add(catapultTreeListControl);
            grpDestination.Controls.Add(lblFolderCaption);
            grpDestination.Controls.Add(lblFolderChosen);
            grpDestination.Controls.Add(lblNameCaption);
            grpDestination.Controls.Add(txtNewListName);
            grpDestination.Location = new System.Drawing.Point(12, 12);
            grpDestination.Name = "grpDestination";
            grpDestination.Size = new System.Drawing.Size(481, 290);
            grpDestination.TabIndex = 0;
            grpDestination.Text = "Select folder to upload your plays to...";
            // 
            // catapultTreeListControl
            // 
            catapultTreeListControl.Location = new System.Drawing.Point(10, 31);
            catapultTreeListControl.Name = "catapultTreeListControl";
            catapultTreeListControl.ShowPlayLists = false;
            catapultTreeListControl.Size = new System.Drawing.Size(228, 247);
            catapultTreeListControl.TabIndex = 0;
            catapultTreeListControl.FolderSelected += catapultTreeListControl_FolderSelected;
            // 
            // lblFolderCaption
            // 
            lblFolderCaption.Location = new System.Drawing.Point(248, 35);
            lblFolderCaption.Name = "lblFolderCaption";
            lblFolderCaption.Size = new System.Drawing.Size(67, 13);
            lblFolderCaption.TabIndex = 1;
            lblFolderCaption.Text = "Chosen folder";
            // 
            // lblFolderChosen
            // 
            lblFolderChosen.Appearance.Options.UseTextOptions = true;
            lblFolderChosen.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            lblFolderChosen.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            lblFolderChosen.Location = new System.Drawing.Point(248, 53);
            lblFolderChosen.Name = "lblFolderChosen";
            lblFolderChosen.Size = new System.Drawing.Size(217, 44);
            lblFolderChosen.TabIndex = 2;
            // 
            // lblNameCaption
            // 
            lblNameCaption.Location = new System.Drawing.Point(248, 107);
            lblNameCaption.Name = "lblNameCaption";
            lblNameCaption.Size = new System.Drawing.Size(66, 13);
            lblNameCaption.TabIndex = 3;
            lblNameCaption.Text = "New list name";
            // 
            // txtNewListName
            // 
            txtNewListName.Location = new System.Drawing.Point(248, 125);
            txtNewListName.Name = "txtNewListName";
            txtNewListName.Size = new System.Drawing.Size(217, 20);
            txtNewListName.TabIndex = 4;
            txtNewListName.EditValueChanged += txtNewListName_EditValueChanged;
            // 
            // uploadJobPlaysSelectionControl
            // 
            uploadJobPlaysSelectionControl.Location = new System.Drawing.Point(22, 312);
            uploadJobPlaysSelectionControl.Name = "uploadJobPlaysSelectionControl";
            uploadJobPlaysSelectionControl.Size = new System.Drawing.Size(278, 58);
            uploadJobPlaysSelectionControl.TabIndex = 1;
            // 
            // lblSummary
            // 
            lblSummary.Appearance.Options.UseTextOptions = true;
            lblSummary.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            lblSummary.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            lblSummary.Location = new System.Drawing.Point(12, 382);
            lblSummary.Name = "lblSummary";
            lblSummary.Size = new System.Drawing.Size(481, 42);
            lblSummary.TabIndex = 2;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(337, 441);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            // 
            // btnUpload
            // 
            btnUpload.Location = new System.Drawing.Point(418, 441);
            btnUpload.Name = "btnUpload";
            btnUpload.Size = new System.Drawing.Size(75, 23);
            btnUpload.TabIndex = 3;
            btnUpload.Text = "Upload";
            btnUpload.Click += btnUpload_Click;
            // 
            // CatapultUploadPlayDataToHubProForm
            // 
            AcceptButton = btnUpload;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(505, 480);
            Controls.Add(btnUpload);
            Controls.Add(btnCancel);
            Controls.Add(lblSummary);
            Controls.Add(uploadJobPlaysSelectionControl);
            Controls.Add(grpDestination);
            IconOptions.Image = (System.Drawing.Image)resources.GetObject("CatapultUploadPlayDataToHubProForm.IconOptions.Image");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CatapultUploadPlayDataToHubProForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Upload Play Data to Hub Pro";
            ((System.ComponentModel.ISupportInitialize)grpDestination).EndInit();
            grpDestination.ResumeLayout(false);
            grpDestination.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)txtNewListName.Properties).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl grpDestination;
        private CatapultTreeListControl catapultTreeListControl;
        private DevExpress.XtraEditors.LabelControl lblFolderCaption;
        private DevExpress.XtraEditors.LabelControl lblFolderChosen;
        private DevExpress.XtraEditors.LabelControl lblNameCaption;
        private DevExpress.XtraEditors.TextEdit txtNewListName;
        private UploadJobPlaysSelectionControl uploadJobPlaysSelectionControl;
        private DevExpress.XtraEditors.LabelControl lblSummary;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnUpload;
    }
}
