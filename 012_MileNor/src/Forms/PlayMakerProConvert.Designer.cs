using System;
using System.Windows.Forms;

namespace MileNor.Forms
{
    partial class PlayMakerProConvert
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayMakerProConvert));
            textBoxFileName = new TextBox();
            btnSelectFilename = new Button();
            btnConvert = new Button();
            btnCancel = new Button();
            openFileDialog = new OpenFileDialog();
            cbxOvalOs = new CheckBox();
            groupBox2 = new GroupBox();
            groupBox2.SuspendLayout();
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
            btnConvert.Location = new System.Drawing.Point(549, 87);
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
            btnCancel.Location = new System.Drawing.Point(468, 87);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 6;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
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
            // PlayMakerProConvert
            // 
            AcceptButton = btnConvert;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(634, 121);
            Controls.Add(groupBox2);
            Controls.Add(btnCancel);
            Controls.Add(btnConvert);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(1200, 160);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(650, 160);
            Name = "PlayMakerProConvert";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Convert PlayMaker Pro File";
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox textBoxFileName;
        private System.Windows.Forms.Button btnSelectFilename;
        private System.Windows.Forms.Button btnConvert;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.CheckBox cbxOvalOs;
        private GroupBox groupBox2;
    }
}
