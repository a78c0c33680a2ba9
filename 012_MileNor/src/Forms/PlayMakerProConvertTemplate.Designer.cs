using System;
using System.Windows.Forms;

namespace MileNor.Forms
{
    partial class PlayMakerProConvertTemplate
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayMakerProConvertTemplate));
            textBoxFileName = new TextBox();
            btnSelectFilename = new Button();
            btnConvert = new Button();
            btnCancel = new Button();
            cbFlipDrawings = new CheckBox();
            openFileDialog = new OpenFileDialog();
            cbxOvalOs = new CheckBox();
            groupBox1 = new GroupBox();
            cmbTemplate = new ComboBox();
            groupBox2 = new GroupBox();
            gbPPTSettings = new GroupBox();
            btnBackgroundImage = new Button();
            cbAddBackGroundImage = new CheckBox();
            txtBackgroundImage = new TextBox();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            gbPPTSettings.SuspendLayout();
            SuspendLayout();
            // 
            // textBoxFileName
            // 
            textBoxFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxFileName.Location = new System.Drawing.Point(6, 19);
            textBoxFileName.Name = "textBoxFileName";
            textBoxFileName.Size = new System.Drawing.Size(569, 20);
            textBoxFileName.TabIndex = 3;
            textBoxFileName.TextChanged += textBoxFileName_TextChanged;
            // 
            // btnSelectFilename
            // 
            btnSelectFilename.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSelectFilename.Location = new System.Drawing.Point(581, 17);
            btnSelectFilename.Name = "btnSelectFilename";
            btnSelectFilename.Size = new System.Drawing.Size(25, 23);
            btnSelectFilename.TabIndex = 4;
            btnSelectFilename.Text = "...";
            btnSelectFilename.UseVisualStyleBackColor = true;
            btnSelectFilename.Click += btnSelectFilename_Click;
            // 
            // btnConvert
            // 
            btnConvert.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnConvert.Location = new System.Drawing.Point(549, 217);
            btnConvert.Name = "btnConvert";
            btnConvert.Size = new System.Drawing.Size(75, 23);
            btnConvert.TabIndex = 5;
            btnConvert.Text = "Convert";
            btnConvert.UseVisualStyleBackColor = true;
            btnConvert.Click += btnConvert_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(468, 217);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 6;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // cbFlipDrawings
            // 
            cbFlipDrawings.AutoSize = true;
            cbFlipDrawings.Location = new System.Drawing.Point(6, 42);
            cbFlipDrawings.Name = "cbFlipDrawings";
            cbFlipDrawings.Size = new System.Drawing.Size(89, 17);
            cbFlipDrawings.TabIndex = 7;
            cbFlipDrawings.Text = "Flip Drawings";
            cbFlipDrawings.UseVisualStyleBackColor = true;
            // 
            // cbxOvalOs
            // 
            cbxOvalOs.AutoSize = true;
            cbxOvalOs.Location = new System.Drawing.Point(6, 45);
            cbxOvalOs.Name = "cbxOvalOs";
            cbxOvalOs.Size = new System.Drawing.Size(92, 17);
            cbxOvalOs.TabIndex = 8;
            cbxOvalOs.Text = "Draw Oval Os";
            cbxOvalOs.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Controls.Add(cmbTemplate);
            groupBox1.Controls.Add(cbFlipDrawings);
            groupBox1.Location = new System.Drawing.Point(12, 87);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(612, 69);
            groupBox1.TabIndex = 9;
            groupBox1.TabStop = false;
            groupBox1.Text = "Export Template";
            // 
            // cmbTemplate
            // 
            cmbTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbTemplate.FormattingEnabled = true;
            cmbTemplate.Location = new System.Drawing.Point(6, 17);
            cmbTemplate.Name = "cmbTemplate";
            cmbTemplate.Size = new System.Drawing.Size(600, 21);
            cmbTemplate.TabIndex = 0;
            cmbTemplate.SelectedIndexChanged += cmbTemplate_SelectedIndexChanged;
            // 
            // groupBox2
            // 
            groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox2.Controls.Add(textBoxFileName);
            groupBox2.Controls.Add(btnSelectFilename);
            groupBox2.Controls.Add(cbxOvalOs);
            groupBox2.Location = new System.Drawing.Point(12, 12);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(612, 69);
            groupBox2.TabIndex = 10;
            groupBox2.TabStop = false;
            groupBox2.Text = "PlayMaker Pro File";
            // 
            // gbPPTSettings
            // 
            gbPPTSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbPPTSettings.Controls.Add(btnBackgroundImage);
            gbPPTSettings.Controls.Add(cbAddBackGroundImage);
            gbPPTSettings.Controls.Add(txtBackgroundImage);
            gbPPTSettings.Location = new System.Drawing.Point(12, 162);
            gbPPTSettings.Name = "gbPPTSettings";
            gbPPTSettings.Size = new System.Drawing.Size(612, 49);
            gbPPTSettings.TabIndex = 11;
            gbPPTSettings.TabStop = false;
            gbPPTSettings.Text = "Background Image";
            // 
            // btnBackgroundImage
            // 
            btnBackgroundImage.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBackgroundImage.Location = new System.Drawing.Point(576, 17);
            btnBackgroundImage.Name = "btnBackgroundImage";
            btnBackgroundImage.Size = new System.Drawing.Size(30, 23);
            btnBackgroundImage.TabIndex = 6;
            btnBackgroundImage.Text = "...";
            btnBackgroundImage.UseVisualStyleBackColor = true;
            btnBackgroundImage.Click += btnBackgroundImage_Click;
            // 
            // cbAddBackGroundImage
            // 
            cbAddBackGroundImage.AutoSize = true;
            cbAddBackGroundImage.Location = new System.Drawing.Point(9, 21);
            cbAddBackGroundImage.Name = "cbAddBackGroundImage";
            cbAddBackGroundImage.Size = new System.Drawing.Size(45, 17);
            cbAddBackGroundImage.TabIndex = 0;
            cbAddBackGroundImage.Text = "Add";
            cbAddBackGroundImage.UseVisualStyleBackColor = true;
            cbAddBackGroundImage.CheckedChanged += cbAddBackGroundImage_CheckedChanged;
            // 
            // txtBackgroundImage
            // 
            txtBackgroundImage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtBackgroundImage.Location = new System.Drawing.Point(60, 19);
            txtBackgroundImage.Name = "txtBackgroundImage";
            txtBackgroundImage.Size = new System.Drawing.Size(510, 20);
            txtBackgroundImage.TabIndex = 5;
            // 
            // PlayMakerProConvertTemplate
            // 
            AcceptButton = btnConvert;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(634, 251);
            Controls.Add(gbPPTSettings);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btnCancel);
            Controls.Add(btnConvert);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(1200, 290);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(650, 290);
            Name = "PlayMakerProConvertTemplate";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Convert PlayMaker Pro File";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            gbPPTSettings.ResumeLayout(false);
            gbPPTSettings.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox textBoxFileName;
        private System.Windows.Forms.Button btnSelectFilename;
        private System.Windows.Forms.Button btnConvert;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox cbFlipDrawings;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.CheckBox cbxOvalOs;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private ComboBox cmbTemplate;
        private GroupBox gbPPTSettings;
        private CheckBox cbAddBackGroundImage;
        private TextBox txtBackgroundImage;
        private Button btnBackgroundImage;
    }
}
