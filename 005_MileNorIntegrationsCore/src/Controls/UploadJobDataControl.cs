/*
 * Shows three labelled text boxes for an upload job's folder, name and notify email, exposed as
 * string properties that read and write the boxes directly. The folder box is read-only and
 * skipped by Tab, so the folder is set only through the Folder property. Setting any of the three
 * to null stores an empty string.
 */
using System.ComponentModel;

namespace MileNor.Integrations.Core.Controls
{
    /// <summary>
    /// The upload job's details on the upload forms: the chosen folder (shown, not typed), the
    /// name the playlist gets and the email that hears when the job is done.
    /// </summary>
    public class UploadJobDataControl : DevExpress.XtraEditors.XtraUserControl
    {
        private DevExpress.XtraEditors.LabelControl labelFolder;
        private DevExpress.XtraEditors.LabelControl labelName;
        private DevExpress.XtraEditors.LabelControl labelEmail;
        private DevExpress.XtraEditors.TextEdit txtFolder;
        private DevExpress.XtraEditors.TextEdit txtName;
        private DevExpress.XtraEditors.TextEdit txtEmail;

        public UploadJobDataControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Visible serialization lets a hosting form's designer write this value into its generated
        /// code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Folder
        {
            get => txtFolder.Text;
            set => txtFolder.Text = value ?? string.Empty;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string EditName
        {
            // Returns the text exactly as typed, without trimming.
            get => txtName.Text;
            set => txtName.Text = value ?? string.Empty;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Email
        {
            get => txtEmail.Text;
            set => txtEmail.Text = value ?? string.Empty;
        }

        private void InitializeComponent()
        {
            this.labelFolder = new DevExpress.XtraEditors.LabelControl();
            this.labelName = new DevExpress.XtraEditors.LabelControl();
            this.labelEmail = new DevExpress.XtraEditors.LabelControl();
            this.txtFolder = new DevExpress.XtraEditors.TextEdit();
            this.txtName = new DevExpress.XtraEditors.TextEdit();
            this.txtEmail = new DevExpress.XtraEditors.TextEdit();
            this.SuspendLayout();
            // 
            // labelFolder
            // 
            this.labelFolder.Location = new System.Drawing.Point(13, 16);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(80, 13);
            this.labelFolder.Text = "Folder:";
            // 
            // txtFolder
            // 
            this.txtFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtFolder.Location = new System.Drawing.Point(110, 13);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Properties.ReadOnly = true;
            this.txtFolder.Size = new System.Drawing.Size(358, 20);
            this.txtFolder.TabStop = false;
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(13, 50);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(80, 13);
            this.labelName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtName.Location = new System.Drawing.Point(110, 47);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(358, 20);
            this.txtName.TabIndex = 0;
            // 
            // labelEmail
            // 
            this.labelEmail.Location = new System.Drawing.Point(13, 84);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Size = new System.Drawing.Size(80, 13);
            this.labelEmail.Text = "Notify Email:";
            // 
            // txtEmail
            // 
            this.txtEmail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtEmail.Location = new System.Drawing.Point(110, 81);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(358, 20);
            this.txtEmail.TabIndex = 1;
            // 
            // UploadJobDataControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelFolder);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.txtEmail);
            this.Name = "UploadJobDataControl";
            this.Size = new System.Drawing.Size(481, 117);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
