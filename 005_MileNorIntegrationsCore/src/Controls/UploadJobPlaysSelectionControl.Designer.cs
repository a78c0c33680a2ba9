namespace MileNor.Integrations.Core.Controls
{
    partial class UploadJobPlaysSelectionControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.rgPlaysToUpload = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.rgPlaysToUpload.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(13, 21);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(78, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Plays to Upload:";
            // 
            // rgPlaysToUpload
            // 
            this.rgPlaysToUpload.Location = new System.Drawing.Point(110, 8);
            this.rgPlaysToUpload.Name = "rgPlaysToUpload";
            this.rgPlaysToUpload.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgPlaysToUpload.Properties.Appearance.Options.UseBackColor = true;
            this.rgPlaysToUpload.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgPlaysToUpload.Properties.Columns = 2;
            this.rgPlaysToUpload.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("all", "All"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("selected", "Selected")});
            this.rgPlaysToUpload.Size = new System.Drawing.Size(168, 40);
            this.rgPlaysToUpload.TabIndex = 1;
            // 
            // UploadJobPlaysSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rgPlaysToUpload);
            this.Controls.Add(this.labelControl1);
            this.Name = "UploadJobPlaysSelectionControl";
            this.Size = new System.Drawing.Size(278, 58);
            ((System.ComponentModel.ISupportInitialize)(this.rgPlaysToUpload.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.RadioGroup rgPlaysToUpload;
    }
}
