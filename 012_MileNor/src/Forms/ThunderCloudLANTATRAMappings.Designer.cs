namespace MileNor.Forms
{
    partial class ThunderCloudLANTATRAMappings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThunderCloudLANTATRAMappings));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblLANTATRAPlayId = new System.Windows.Forms.Label();
            this.txtLANTATRAPlayId = new System.Windows.Forms.TextBox();
            this.lblLANTATRAGameSeason = new System.Windows.Forms.Label();
            this.txtLANTATRAGameSeason = new System.Windows.Forms.TextBox();
            this.lblLANTATRAWeek = new System.Windows.Forms.Label();
            this.txtLANTATRAWeek = new System.Windows.Forms.TextBox();
            this.btnLANTATRAPlayId = new System.Windows.Forms.Button();
            this.btnLANTATRAWeek = new System.Windows.Forms.Button();
            this.btnLANTATRAGameSeason = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(145, 91);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(226, 91);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 11;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblLANTATRAPlayId
            // 
            this.lblLANTATRAPlayId.AutoSize = true;
            this.lblLANTATRAPlayId.Location = new System.Drawing.Point(13, 15);
            this.lblLANTATRAPlayId.Name = "lblLANTATRAPlayId";
            this.lblLANTATRAPlayId.Size = new System.Drawing.Size(63, 13);
            this.lblLANTATRAPlayId.TabIndex = 4;
            this.lblLANTATRAPlayId.Text = "LANTATRA Play ID";
            // 
            // txtLANTATRAPlayId
            // 
            this.txtLANTATRAPlayId.Location = new System.Drawing.Point(115, 12);
            this.txtLANTATRAPlayId.Name = "txtLANTATRAPlayId";
            this.txtLANTATRAPlayId.Size = new System.Drawing.Size(146, 20);
            this.txtLANTATRAPlayId.TabIndex = 0;
            this.txtLANTATRAPlayId.TextChanged += new System.EventHandler(this.txtField_TextChanged);
            // 
            // lblLANTATRAGameSeason
            // 
            this.lblLANTATRAGameSeason.AutoSize = true;
            this.lblLANTATRAGameSeason.Location = new System.Drawing.Point(13, 41);
            this.lblLANTATRAGameSeason.Name = "lblLANTATRAGameSeason";
            this.lblLANTATRAGameSeason.Size = new System.Drawing.Size(96, 13);
            this.lblLANTATRAGameSeason.TabIndex = 9;
            this.lblLANTATRAGameSeason.Text = "LANTATRA Game Season";
            // 
            // txtLANTATRAGameSeason
            // 
            this.txtLANTATRAGameSeason.Location = new System.Drawing.Point(115, 38);
            this.txtLANTATRAGameSeason.Name = "txtLANTATRAGameSeason";
            this.txtLANTATRAGameSeason.Size = new System.Drawing.Size(146, 20);
            this.txtLANTATRAGameSeason.TabIndex = 6;
            this.txtLANTATRAGameSeason.TextChanged += new System.EventHandler(this.txtField_TextChanged);
            // 
            // lblLANTATRAWeek
            // 
            this.lblLANTATRAWeek.AutoSize = true;
            this.lblLANTATRAWeek.Location = new System.Drawing.Point(13, 67);
            this.lblLANTATRAWeek.Name = "lblLANTATRAWeek";
            this.lblLANTATRAWeek.Size = new System.Drawing.Size(58, 13);
            this.lblLANTATRAWeek.TabIndex = 11;
            this.lblLANTATRAWeek.Text = "LANTATRA Week";
            // 
            // txtLANTATRAWeek
            // 
            this.txtLANTATRAWeek.Location = new System.Drawing.Point(115, 64);
            this.txtLANTATRAWeek.Name = "txtLANTATRAWeek";
            this.txtLANTATRAWeek.Size = new System.Drawing.Size(146, 20);
            this.txtLANTATRAWeek.TabIndex = 7;
            this.txtLANTATRAWeek.TextChanged += new System.EventHandler(this.txtField_TextChanged);
            // 
            // btnLANTATRAPlayId
            // 
            this.btnLANTATRAPlayId.Location = new System.Drawing.Point(267, 10);
            this.btnLANTATRAPlayId.Name = "btnLANTATRAPlayId";
            this.btnLANTATRAPlayId.Size = new System.Drawing.Size(34, 23);
            this.btnLANTATRAPlayId.TabIndex = 24;
            this.btnLANTATRAPlayId.Text = "...";
            this.btnLANTATRAPlayId.UseVisualStyleBackColor = true;
            this.btnLANTATRAPlayId.Click += new System.EventHandler(this.btnSelectColumn_Click);
            // 
            // btnLANTATRAWeek
            // 
            this.btnLANTATRAWeek.Location = new System.Drawing.Point(267, 62);
            this.btnLANTATRAWeek.Name = "btnLANTATRAWeek";
            this.btnLANTATRAWeek.Size = new System.Drawing.Size(34, 23);
            this.btnLANTATRAWeek.TabIndex = 31;
            this.btnLANTATRAWeek.Text = "...";
            this.btnLANTATRAWeek.UseVisualStyleBackColor = true;
            this.btnLANTATRAWeek.Click += new System.EventHandler(this.btnSelectColumn_Click);
            // 
            // btnLANTATRAGameSeason
            // 
            this.btnLANTATRAGameSeason.Location = new System.Drawing.Point(267, 36);
            this.btnLANTATRAGameSeason.Name = "btnLANTATRAGameSeason";
            this.btnLANTATRAGameSeason.Size = new System.Drawing.Size(34, 23);
            this.btnLANTATRAGameSeason.TabIndex = 30;
            this.btnLANTATRAGameSeason.Text = "...";
            this.btnLANTATRAGameSeason.UseVisualStyleBackColor = true;
            this.btnLANTATRAGameSeason.Click += new System.EventHandler(this.btnSelectColumn_Click);
            // 
            // ThunderCloudLANTATRAMappings
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(313, 124);
            this.Controls.Add(this.btnLANTATRAWeek);
            this.Controls.Add(this.btnLANTATRAGameSeason);
            this.Controls.Add(this.btnLANTATRAPlayId);
            this.Controls.Add(this.lblLANTATRAWeek);
            this.Controls.Add(this.txtLANTATRAWeek);
            this.Controls.Add(this.lblLANTATRAGameSeason);
            this.Controls.Add(this.txtLANTATRAGameSeason);
            this.Controls.Add(this.lblLANTATRAPlayId);
            this.Controls.Add(this.txtLANTATRAPlayId);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThunderCloudLANTATRAMappings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Catapult Column Mappings";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblLANTATRAPlayId;
        private System.Windows.Forms.TextBox txtLANTATRAPlayId;
        private System.Windows.Forms.Label lblLANTATRAGameSeason;
        private System.Windows.Forms.TextBox txtLANTATRAGameSeason;
        private System.Windows.Forms.Label lblLANTATRAWeek;
        private System.Windows.Forms.TextBox txtLANTATRAWeek;
        private System.Windows.Forms.Button btnLANTATRAPlayId;
        private System.Windows.Forms.Button btnLANTATRAWeek;
        private System.Windows.Forms.Button btnLANTATRAGameSeason;
    }
}
