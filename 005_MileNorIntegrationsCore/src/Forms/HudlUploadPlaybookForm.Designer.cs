using MileNor.Integrations.Core.Controls;

namespace MileNor.Integrations.Core.Forms
{
    partial class HudlUploadPlaybookForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HudlUploadPlaybookForm));
            btnUpload = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            uploadJobDataControl = new UploadJobDataControl();
            pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            templateTransformSelectorControl = new Playbook.Core.Controls.TemplateTransformSelectorControl();
            hudlTreeListControl = new HudlTreeListControl();
            ((System.ComponentModel.ISupportInitialize)pictureEdit1.Properties).BeginInit();
            this.SuspendLayout();
            // 
            // btnUpload
            // 
            btnUpload.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnUpload.Location = new System.Drawing.Point(688, 360);
            btnUpload.Name = "btnUpload";
            btnUpload.Size = new System.Drawing.Size(75, 23);
            btnUpload.TabIndex = 2;
            btnUpload.Text = "Upload";
            btnUpload.Click += btnUpload_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(607, 360);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Cancel";
            // 
            // uploadJobDataControl
            // 
            uploadJobDataControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            uploadJobDataControl.EditName = "";
            uploadJobDataControl.Email = "";
            uploadJobDataControl.Folder = "";
            uploadJobDataControl.Location = new System.Drawing.Point(282, 53);
            uploadJobDataControl.Name = "uploadJobDataControl";
            uploadJobDataControl.Size = new System.Drawing.Size(481, 117);
            uploadJobDataControl.TabIndex = 1;
            // 
            // pictureEdit1
            // 
            pictureEdit1.Dock = System.Windows.Forms.DockStyle.Top;
            pictureEdit1.EditValue = (System.Drawing.Image)resources.GetObject("pictureEdit1.EditValue");
            pictureEdit1.Location = new System.Drawing.Point(0, 0);
            pictureEdit1.Name = "pictureEdit1";
            pictureEdit1.Properties.AllowFocused = false;
            pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pictureEdit1.Properties.PictureAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            pictureEdit1.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            pictureEdit1.Properties.ShowEditMenuItem = DevExpress.Utils.DefaultBoolean.False;
            pictureEdit1.Properties.ShowMenu = false;
            pictureEdit1.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.False;
            pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            pictureEdit1.Size = new System.Drawing.Size(775, 35);
            pictureEdit1.TabIndex = 5;
            // 
            // templateTransformSelectorControl
            // 
            templateTransformSelectorControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            templateTransformSelectorControl.Location = new System.Drawing.Point(282, 171);
            templateTransformSelectorControl.Name = "templateTransformSelectorControl";
            templateTransformSelectorControl.Size = new System.Drawing.Size(481, 182);
            templateTransformSelectorControl.TabIndex = 6;
            // 
            // hudlTreeListControl
            // 
            hudlTreeListControl.Location = new System.Drawing.Point(12, 41);
            hudlTreeListControl.Name = "hudlTreeListControl";
            hudlTreeListControl.ShowPlayLists = false;
            hudlTreeListControl.Size = new System.Drawing.Size(264, 342);
            hudlTreeListControl.TabIndex = 7;
            hudlTreeListControl.FolderSelected += hudlTreeListControl_FolderSelected;
            // 
            // HudlUploadPlaybookForm
            // 
            AcceptButton = btnUpload;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(775, 395);
            Controls.Add(hudlTreeListControl);
            Controls.Add(templateTransformSelectorControl);
            Controls.Add(pictureEdit1);
            Controls.Add(btnCancel);
            Controls.Add(btnUpload);
            Controls.Add(uploadJobDataControl);
            IconOptions.Image = (System.Drawing.Image)resources.GetObject("HudlUploadPlaybookForm.IconOptions.Image");
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(777, 427);
            Name = "HudlUploadPlaybookForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Hudl Upload Playbook";
            ((System.ComponentModel.ISupportInitialize)pictureEdit1.Properties).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private MileNor.Integrations.Core.Controls.UploadJobDataControl uploadJobDataControl;
        private DevExpress.XtraEditors.SimpleButton btnUpload;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.PictureEdit pictureEdit1;
        private Playbook.Core.Controls.TemplateTransformSelectorControl templateTransformSelectorControl;
        private HudlTreeListControl hudlTreeListControl;
    }
}
