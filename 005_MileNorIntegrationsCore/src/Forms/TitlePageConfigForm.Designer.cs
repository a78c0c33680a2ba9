namespace MileNor.Integrations.Core.Forms
{
    partial class TitlePageConfigForm
    {
        private DevExpress.XtraEditors.LabelControl lblLogo;
        private DevExpress.XtraEditors.PictureEdit picLogo;
        private DevExpress.XtraEditors.SimpleButton btnSelectLogo;
        private DevExpress.XtraEditors.SimpleButton btnClearLogo;
        private DevExpress.XtraEditors.LabelControl lblBackgroundColor;
        private DevExpress.XtraEditors.ColorPickEdit colorBackground;
        private DevExpress.XtraEditors.LabelControl lblTextColor;
        private DevExpress.XtraEditors.ColorPickEdit colorText;
        private DevExpress.XtraEditors.LabelControl lblTemplatePath;
        private DevExpress.XtraEditors.ButtonEdit txtTemplatePath;
        private DevExpress.XtraEditors.SimpleButton btnGenerateTemplate;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.CheckEdit chkUseCustomTitlePageTemplate;
        private DevExpress.XtraEditors.SimpleButton btnOpenTemplate;
        private DevExpress.XtraEditors.CheckEdit chkUseSampleData;


        /// <summary>
        ///  Required designer variable.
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

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLogo = new DevExpress.XtraEditors.LabelControl();
            this.picLogo = new DevExpress.XtraEditors.PictureEdit();
            this.btnSelectLogo = new DevExpress.XtraEditors.SimpleButton();
            this.btnClearLogo = new DevExpress.XtraEditors.SimpleButton();
            this.lblBackgroundColor = new DevExpress.XtraEditors.LabelControl();
            this.colorBackground = new DevExpress.XtraEditors.ColorPickEdit();
            this.lblTextColor = new DevExpress.XtraEditors.LabelControl();
            this.colorText = new DevExpress.XtraEditors.ColorPickEdit();
            this.lblTemplatePath = new DevExpress.XtraEditors.LabelControl();
            this.txtTemplatePath = new DevExpress.XtraEditors.ButtonEdit();
            this.btnGenerateTemplate = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.chkUseCustomTitlePageTemplate = new DevExpress.XtraEditors.CheckEdit();
            this.btnOpenTemplate = new DevExpress.XtraEditors.SimpleButton();
            this.chkUseSampleData = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorBackground.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorText.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemplatePath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseCustomTitlePageTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseSampleData.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLogo
            // 
            this.lblLogo.Location = new System.Drawing.Point(16, 17);
            this.lblLogo.Name = "lblLogo";
            this.lblLogo.Size = new System.Drawing.Size(27, 13);
            this.lblLogo.TabIndex = 0;
            this.lblLogo.Text = "Logo:";
            // 
            // picLogo
            // 
            this.picLogo.Location = new System.Drawing.Point(111, 12);
            this.picLogo.Name = "picLogo";
            this.picLogo.Properties.ReadOnly = true;
            this.picLogo.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.picLogo.Size = new System.Drawing.Size(120, 80);
            this.picLogo.TabIndex = 1;
            // 
            // btnSelectLogo
            // 
            this.btnSelectLogo.Location = new System.Drawing.Point(241, 12);
            this.btnSelectLogo.Name = "btnSelectLogo";
            this.btnSelectLogo.Size = new System.Drawing.Size(85, 24);
            this.btnSelectLogo.TabIndex = 2;
            this.btnSelectLogo.Text = "Select...";
            this.btnSelectLogo.Click += new System.EventHandler(this.BtnSelectLogo_Click);
            // 
            // btnClearLogo
            // 
            this.btnClearLogo.Location = new System.Drawing.Point(241, 42);
            this.btnClearLogo.Name = "btnClearLogo";
            this.btnClearLogo.Size = new System.Drawing.Size(85, 24);
            this.btnClearLogo.TabIndex = 3;
            this.btnClearLogo.Text = "Clear";
            this.btnClearLogo.Click += new System.EventHandler(this.BtnClearLogo_Click);
            // 
            // lblBackgroundColor
            // 
            this.lblBackgroundColor.Location = new System.Drawing.Point(16, 107);
            this.lblBackgroundColor.Name = "lblBackgroundColor";
            this.lblBackgroundColor.Size = new System.Drawing.Size(88, 13);
            this.lblBackgroundColor.TabIndex = 4;
            this.lblBackgroundColor.Text = "Background Color:";
            // 
            // colorBackground
            // 
            this.colorBackground.EditValue = System.Drawing.Color.FromArgb(30, 30, 30);
            this.colorBackground.Location = new System.Drawing.Point(111, 104);
            this.colorBackground.Name = "colorBackground";
            this.colorBackground.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.colorBackground.Size = new System.Drawing.Size(200, 20);
            this.colorBackground.TabIndex = 5;
            // 
            // lblTextColor
            // 
            this.lblTextColor.Location = new System.Drawing.Point(16, 142);
            this.lblTextColor.Name = "lblTextColor";
            this.lblTextColor.Size = new System.Drawing.Size(54, 13);
            this.lblTextColor.TabIndex = 6;
            this.lblTextColor.Text = "Text Color:";
            // 
            // colorText
            // 
            this.colorText.EditValue = System.Drawing.Color.White;
            this.colorText.Location = new System.Drawing.Point(111, 139);
            this.colorText.Name = "colorText";
            this.colorText.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.colorText.Size = new System.Drawing.Size(200, 20);
            this.colorText.TabIndex = 7;
            // 
            // lblTemplatePath
            // 
            this.lblTemplatePath.Location = new System.Drawing.Point(16, 222);
            this.lblTemplatePath.Name = "lblTemplatePath";
            this.lblTemplatePath.Size = new System.Drawing.Size(73, 13);
            this.lblTemplatePath.TabIndex = 0;
            this.lblTemplatePath.Text = "Template Path:";
            // 
            // txtTemplatePath
            // 
            this.txtTemplatePath.Location = new System.Drawing.Point(111, 219);
            this.txtTemplatePath.Name = "txtTemplatePath";
            this.txtTemplatePath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtTemplatePath.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.txtTemplatePath.Size = new System.Drawing.Size(310, 20);
            this.txtTemplatePath.TabIndex = 1;
            this.txtTemplatePath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.TxtTemplatePath_ButtonClick);
            // 
            // btnGenerateTemplate
            // 
            this.btnGenerateTemplate.Location = new System.Drawing.Point(111, 252);
            this.btnGenerateTemplate.Name = "btnGenerateTemplate";
            this.btnGenerateTemplate.Size = new System.Drawing.Size(160, 28);
            this.btnGenerateTemplate.TabIndex = 2;
            this.btnGenerateTemplate.Text = "Generate New Template...";
            this.btnGenerateTemplate.Click += new System.EventHandler(this.BtnGenerateTemplate_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(346, 337);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(265, 337);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // chkUseCustomTitlePageTemplate
            // 
            this.chkUseCustomTitlePageTemplate.Location = new System.Drawing.Point(16, 180);
            this.chkUseCustomTitlePageTemplate.Name = "chkUseCustomTitlePageTemplate";
            this.chkUseCustomTitlePageTemplate.Properties.Caption = "Use Custom Title Page Template";
            this.chkUseCustomTitlePageTemplate.Size = new System.Drawing.Size(405, 20);
            this.chkUseCustomTitlePageTemplate.TabIndex = 8;
            this.chkUseCustomTitlePageTemplate.CheckedChanged += new System.EventHandler(this.ChkUseCustomTitlePageTemplate_CheckedChanged);
            // 
            // btnOpenTemplate
            // 
            this.btnOpenTemplate.Location = new System.Drawing.Point(277, 252);
            this.btnOpenTemplate.Name = "btnOpenTemplate";
            this.btnOpenTemplate.Size = new System.Drawing.Size(144, 28);
            this.btnOpenTemplate.TabIndex = 9;
            this.btnOpenTemplate.Text = "Open File Location...";
            this.btnOpenTemplate.Click += new System.EventHandler(this.btnOpenTemplate_Click);
            // 
            // chkUseSampleData
            // 
            this.chkUseSampleData.Location = new System.Drawing.Point(16, 287);
            this.chkUseSampleData.Name = "chkUseSampleData";
            this.chkUseSampleData.Properties.Caption = "Pre-fill placeholders with sample data from the first playlist";
            this.chkUseSampleData.Size = new System.Drawing.Size(405, 20);
            this.chkUseSampleData.TabIndex = 10;
            // 
            // TitlePageConfigForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(441, 380);
            this.Controls.Add(this.chkUseSampleData);
            this.Controls.Add(this.btnOpenTemplate);
            this.Controls.Add(this.chkUseCustomTitlePageTemplate);
            this.Controls.Add(this.lblLogo);
            this.Controls.Add(this.lblTemplatePath);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.btnSelectLogo);
            this.Controls.Add(this.btnClearLogo);
            this.Controls.Add(this.txtTemplatePath);
            this.Controls.Add(this.lblBackgroundColor);
            this.Controls.Add(this.colorBackground);
            this.Controls.Add(this.btnGenerateTemplate);
            this.Controls.Add(this.lblTextColor);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.colorText);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TitlePageConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Title Page Settings";
            ((System.ComponentModel.ISupportInitialize)(this.picLogo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorBackground.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorText.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemplatePath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseCustomTitlePageTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseSampleData.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
