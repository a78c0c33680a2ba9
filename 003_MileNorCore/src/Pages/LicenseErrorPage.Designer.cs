namespace MileNor.Core.Pages
{
    partial class LicenseErrorPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseErrorPage));
            this.titleLabel = new DevExpress.XtraEditors.LabelControl();
            this.pcHelp = new DevExpress.XtraEditors.PanelControl();
            this.txtErrorMessage = new DevExpress.XtraEditors.MemoEdit();
            this.btnRetry = new DevExpress.XtraEditors.SimpleButton();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.btnSupport = new DevExpress.XtraEditors.SimpleButton();
            this.helpLabel = new DevExpress.XtraEditors.LabelControl();
            this.btnNewKey = new DevExpress.XtraEditors.SimpleButton();
            this.contentPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelControl = new DevExpress.XtraEditors.PanelControl();
            this.pageHeader1 = new MileNor.Core.Controls.PageHeader();
            ((System.ComponentModel.ISupportInitialize)(this.pcHelp)).BeginInit();
            this.pcHelp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtErrorMessage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).BeginInit();
            this.panelControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Appearance.Options.UseFont = true;
            this.titleLabel.Appearance.Options.UseTextOptions = true;
            this.titleLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.titleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.titleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.titleLabel.Location = new System.Drawing.Point(10, 55);
            this.titleLabel.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(328, 30);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "LICENSE ERROR!";
            // 
            // pcHelp
            // 
            this.pcHelp.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pcHelp.Appearance.Options.UseBackColor = true;
            this.pcHelp.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pcHelp.Controls.Add(this.txtErrorMessage);
            this.pcHelp.Controls.Add(this.btnRetry);
            this.pcHelp.Controls.Add(this.pictureBox);
            this.pcHelp.Controls.Add(this.btnSupport);
            this.pcHelp.Controls.Add(this.helpLabel);
            this.pcHelp.Controls.Add(this.btnNewKey);
            this.pcHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcHelp.Location = new System.Drawing.Point(3, 93);
            this.pcHelp.Name = "pcHelp";
            this.pcHelp.Size = new System.Drawing.Size(342, 596);
            this.pcHelp.TabIndex = 3;
            // 
            // txtErrorMessage
            // 
            this.txtErrorMessage.Location = new System.Drawing.Point(24, 98);
            this.txtErrorMessage.Name = "txtErrorMessage";
            this.txtErrorMessage.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtErrorMessage.Properties.Appearance.Options.UseFont = true;
            this.txtErrorMessage.Properties.LinesCount = 10;
            this.txtErrorMessage.Properties.ReadOnly = true;
            this.txtErrorMessage.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtErrorMessage.Size = new System.Drawing.Size(301, 148);
            this.txtErrorMessage.TabIndex = 14;
            // 
            // btnRetry
            // 
            this.btnRetry.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnRetry.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRetry.Appearance.Options.UseFont = true;
            this.btnRetry.Location = new System.Drawing.Point(79, 254);
            this.btnRetry.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Size = new System.Drawing.Size(190, 28);
            this.btnRetry.TabIndex = 13;
            this.btnRetry.Text = "Retry Validating License";
            this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
            // 
            // pictureBox
            // 
            this.pictureBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
            this.pictureBox.Location = new System.Drawing.Point(126, 3);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(97, 89);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox.TabIndex = 12;
            this.pictureBox.TabStop = false;
            // 
            // btnSupport
            // 
            this.btnSupport.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSupport.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSupport.Appearance.Options.UseFont = true;
            this.btnSupport.Location = new System.Drawing.Point(104, 536);
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.Size = new System.Drawing.Size(140, 28);
            this.btnSupport.TabIndex = 10;
            this.btnSupport.Text = "Contact Support";
            this.btnSupport.Click += new System.EventHandler(this.btnSupport_Click);
            // 
            // helpLabel
            // 
            this.helpLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.helpLabel.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpLabel.Appearance.Options.UseFont = true;
            this.helpLabel.Location = new System.Drawing.Point(147, 515);
            this.helpLabel.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.helpLabel.Name = "helpLabel";
            this.helpLabel.Size = new System.Drawing.Size(55, 13);
            this.helpLabel.TabIndex = 9;
            this.helpLabel.Text = "Need help?";
            // 
            // btnNewKey
            // 
            this.btnNewKey.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnNewKey.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNewKey.Appearance.Options.UseFont = true;
            this.btnNewKey.Location = new System.Drawing.Point(79, 292);
            this.btnNewKey.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.btnNewKey.Name = "btnNewKey";
            this.btnNewKey.Size = new System.Drawing.Size(190, 28);
            this.btnNewKey.TabIndex = 6;
            this.btnNewKey.Text = "Enter New Key";
            this.btnNewKey.Click += new System.EventHandler(this.btnNewKey_Click);
            // 
            // contentPanel
            // 
            this.contentPanel.ColumnCount = 1;
            this.contentPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.contentPanel.Controls.Add(this.titleLabel, 0, 1);
            this.contentPanel.Controls.Add(this.pcHelp, 0, 2);
            this.contentPanel.Controls.Add(this.pageHeader1, 0, 0);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(2, 2);
            this.contentPanel.Margin = new System.Windows.Forms.Padding(0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.RowCount = 3;
            this.contentPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.contentPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.contentPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.contentPanel.Size = new System.Drawing.Size(348, 692);
            this.contentPanel.TabIndex = 0;
            // 
            // panelControl
            // 
            this.panelControl.Controls.Add(this.contentPanel);
            this.panelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl.Location = new System.Drawing.Point(0, 0);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(352, 696);
            this.panelControl.TabIndex = 3;
            // 
            // pageHeader1
            // 
            this.pageHeader1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pageHeader1.Location = new System.Drawing.Point(3, 3);
            this.pageHeader1.Name = "pageHeader1";
            this.pageHeader1.Size = new System.Drawing.Size(342, 44);
            this.pageHeader1.TabIndex = 4;
            // 
            // LicenseErrorPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl);
            this.Name = "LicenseErrorPage";
            this.Size = new System.Drawing.Size(352, 696);
            ((System.ComponentModel.ISupportInitialize)(this.pcHelp)).EndInit();
            this.pcHelp.ResumeLayout(false);
            this.pcHelp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtErrorMessage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).EndInit();
            this.panelControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraEditors.LabelControl titleLabel;
        private DevExpress.XtraEditors.PanelControl pcHelp;
        private System.Windows.Forms.PictureBox pictureBox;
        private DevExpress.XtraEditors.SimpleButton btnSupport;
        private DevExpress.XtraEditors.LabelControl helpLabel;
        private DevExpress.XtraEditors.SimpleButton btnNewKey;
        private System.Windows.Forms.TableLayoutPanel contentPanel;
        private DevExpress.XtraEditors.PanelControl panelControl;
        private DevExpress.XtraEditors.SimpleButton btnRetry;
        private DevExpress.XtraEditors.MemoEdit txtErrorMessage;
        private MileNor.Core.Controls.PageHeader pageHeader1;
    }
}
