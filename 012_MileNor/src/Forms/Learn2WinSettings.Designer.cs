using MileNor.Core.LearnToWin;

namespace MileNor.Forms
{
    partial class Learn2WinSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Learn2WinSettings));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSelectFolder = new System.Windows.Forms.Button();
            this.txtExportFolder = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbKeepTemplate = new System.Windows.Forms.RadioButton();
            this.rbTransform = new System.Windows.Forms.RadioButton();
            this.cbFlipDrawing = new System.Windows.Forms.CheckBox();
            this.cmbTransformTemplate = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtSubFolder = new System.Windows.Forms.TextBox();
            this.cbSubFolder = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtExportRange = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonPageRange = new System.Windows.Forms.RadioButton();
            this.radioButtonPageAll = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnAddFolder = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.lbFolders = new System.Windows.Forms.ListBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(478, 301);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "Upload";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(397, 301);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSelectFolder
            // 
            this.btnSelectFolder.Location = new System.Drawing.Point(371, 17);
            this.btnSelectFolder.Name = "btnSelectFolder";
            this.btnSelectFolder.Size = new System.Drawing.Size(29, 23);
            this.btnSelectFolder.TabIndex = 4;
            this.btnSelectFolder.Text = "...";
            this.btnSelectFolder.UseVisualStyleBackColor = true;
            this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
            // 
            // txtExportFolder
            // 
            this.txtExportFolder.Location = new System.Drawing.Point(6, 19);
            this.txtExportFolder.Name = "txtExportFolder";
            this.txtExportFolder.Size = new System.Drawing.Size(359, 20);
            this.txtExportFolder.TabIndex = 5;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbKeepTemplate);
            this.groupBox1.Controls.Add(this.rbTransform);
            this.groupBox1.Controls.Add(this.cbFlipDrawing);
            this.groupBox1.Controls.Add(this.cmbTransformTemplate);
            this.groupBox1.Location = new System.Drawing.Point(274, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(287, 111);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Export Template";
            // 
            // rbKeepTemplate
            // 
            this.rbKeepTemplate.AutoSize = true;
            this.rbKeepTemplate.Location = new System.Drawing.Point(9, 19);
            this.rbKeepTemplate.Name = "rbKeepTemplate";
            this.rbKeepTemplate.Size = new System.Drawing.Size(134, 17);
            this.rbKeepTemplate.TabIndex = 7;
            this.rbKeepTemplate.TabStop = true;
            this.rbKeepTemplate.Text = "Keep Current Template";
            this.rbKeepTemplate.UseVisualStyleBackColor = true;
            this.rbKeepTemplate.CheckedChanged += new System.EventHandler(this.rbKeepTemplate_CheckedChanged);
            // 
            // rbTransform
            // 
            this.rbTransform.AutoSize = true;
            this.rbTransform.Location = new System.Drawing.Point(9, 42);
            this.rbTransform.Name = "rbTransform";
            this.rbTransform.Size = new System.Drawing.Size(135, 17);
            this.rbTransform.TabIndex = 6;
            this.rbTransform.TabStop = true;
            this.rbTransform.Text = "Transform To Template";
            this.rbTransform.UseVisualStyleBackColor = true;
            this.rbTransform.CheckedChanged += new System.EventHandler(this.rbTransform_CheckedChanged);
            // 
            // cbFlipDrawing
            // 
            this.cbFlipDrawing.AutoSize = true;
            this.cbFlipDrawing.Location = new System.Drawing.Point(9, 88);
            this.cbFlipDrawing.Name = "cbFlipDrawing";
            this.cbFlipDrawing.Size = new System.Drawing.Size(84, 17);
            this.cbFlipDrawing.TabIndex = 4;
            this.cbFlipDrawing.Text = "Flip Drawing";
            this.cbFlipDrawing.UseVisualStyleBackColor = true;
            // 
            // cmbTransformTemplate
            // 
            this.cmbTransformTemplate.FormattingEnabled = true;
            this.cmbTransformTemplate.Location = new System.Drawing.Point(27, 61);
            this.cmbTransformTemplate.Name = "cmbTransformTemplate";
            this.cmbTransformTemplate.Size = new System.Drawing.Size(252, 21);
            this.cmbTransformTemplate.TabIndex = 2;
            this.cmbTransformTemplate.SelectedIndexChanged += new System.EventHandler(this.cmbTransformTemplate_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtSubFolder);
            this.groupBox2.Controls.Add(this.cbSubFolder);
            this.groupBox2.Controls.Add(this.txtExportFolder);
            this.groupBox2.Controls.Add(this.btnSelectFolder);
            this.groupBox2.Location = new System.Drawing.Point(582, 54);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(247, 74);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Export Folder";
            // 
            // txtSubFolder
            // 
            this.txtSubFolder.Enabled = false;
            this.txtSubFolder.Location = new System.Drawing.Point(128, 44);
            this.txtSubFolder.Name = "txtSubFolder";
            this.txtSubFolder.Size = new System.Drawing.Size(237, 20);
            this.txtSubFolder.TabIndex = 15;
            // 
            // cbSubFolder
            // 
            this.cbSubFolder.AutoSize = true;
            this.cbSubFolder.Location = new System.Drawing.Point(6, 47);
            this.cbSubFolder.Name = "cbSubFolder";
            this.cbSubFolder.Size = new System.Drawing.Size(116, 17);
            this.cbSubFolder.TabIndex = 14;
            this.cbSubFolder.Text = "Create in Subfolder";
            this.cbSubFolder.UseVisualStyleBackColor = true;
            this.cbSubFolder.CheckedChanged += new System.EventHandler(this.cbSubFolder_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtExportRange);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.radioButtonPageRange);
            this.groupBox3.Controls.Add(this.radioButtonPageAll);
            this.groupBox3.Location = new System.Drawing.Point(274, 129);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(285, 112);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Export Range";
            // 
            // txtExportRange
            // 
            this.txtExportRange.Location = new System.Drawing.Point(60, 41);
            this.txtExportRange.Name = "txtExportRange";
            this.txtExportRange.Size = new System.Drawing.Size(119, 20);
            this.txtExportRange.TabIndex = 9;
            this.txtExportRange.TextChanged += new System.EventHandler(this.txtExportRange_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(173, 45);
            this.label1.TabIndex = 9;
            this.label1.Text = "Type page numbers and/or page ranges separated by commas.  For example: 1, 3, 5-" +
    "12";
            // 
            // radioButtonPageRange
            // 
            this.radioButtonPageRange.AutoSize = true;
            this.radioButtonPageRange.Location = new System.Drawing.Point(6, 42);
            this.radioButtonPageRange.Name = "radioButtonPageRange";
            this.radioButtonPageRange.Size = new System.Drawing.Size(58, 17);
            this.radioButtonPageRange.TabIndex = 1;
            this.radioButtonPageRange.Text = "Pages:";
            this.radioButtonPageRange.UseVisualStyleBackColor = true;
            this.radioButtonPageRange.Click += new System.EventHandler(this.radioButtonPageRange_Click);
            // 
            // radioButtonPageAll
            // 
            this.radioButtonPageAll.AutoSize = true;
            this.radioButtonPageAll.Checked = true;
            this.radioButtonPageAll.Location = new System.Drawing.Point(6, 19);
            this.radioButtonPageAll.Name = "radioButtonPageAll";
            this.radioButtonPageAll.Size = new System.Drawing.Size(36, 17);
            this.radioButtonPageAll.TabIndex = 0;
            this.radioButtonPageAll.TabStop = true;
            this.radioButtonPageAll.Text = "All";
            this.radioButtonPageAll.UseVisualStyleBackColor = true;
            this.radioButtonPageAll.Click += new System.EventHandler(this.radioButtonPageAll_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnAddFolder);
            this.groupBox4.Controls.Add(this.btnConnect);
            this.groupBox4.Controls.Add(this.lbFolders);
            this.groupBox4.Location = new System.Drawing.Point(12, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(256, 312);
            this.groupBox4.TabIndex = 9;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Playbook Folders";
            // 
            // btnAddFolder
            // 
            this.btnAddFolder.Location = new System.Drawing.Point(147, 19);
            this.btnAddFolder.Name = "btnAddFolder";
            this.btnAddFolder.Size = new System.Drawing.Size(96, 23);
            this.btnAddFolder.TabIndex = 11;
            this.btnAddFolder.Text = "Add Folder";
            this.btnAddFolder.UseVisualStyleBackColor = true;
            this.btnAddFolder.Click += new System.EventHandler(this.btnAddFolder_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(6, 19);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(96, 23);
            this.btnConnect.TabIndex = 10;
            this.btnConnect.Text = "Connect...";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // lbFolders
            // 
            this.lbFolders.FormattingEnabled = true;
            this.lbFolders.Location = new System.Drawing.Point(6, 48);
            this.lbFolders.Name = "lbFolders";
            this.lbFolders.Size = new System.Drawing.Size(237, 251);
            this.lbFolders.TabIndex = 10;
            this.lbFolders.SelectedIndexChanged += new System.EventHandler(this.lbFolders_SelectedIndexChanged);
            // 
            // Learn2WinSettings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(571, 337);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Learn2WinSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Learn To Win";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSelectFolder;
        private System.Windows.Forms.TextBox txtExportFolder;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cmbTransformTemplate;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioButtonPageRange;
        private System.Windows.Forms.RadioButton radioButtonPageAll;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtExportRange;
        private System.Windows.Forms.CheckBox cbFlipDrawing;
        private System.Windows.Forms.RadioButton rbTransform;
        private System.Windows.Forms.RadioButton rbKeepTemplate;
        private System.Windows.Forms.TextBox txtSubFolder;
        private System.Windows.Forms.CheckBox cbSubFolder;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnAddFolder;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.ListBox lbFolders;
    }
}
