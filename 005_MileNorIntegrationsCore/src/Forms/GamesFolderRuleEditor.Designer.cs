namespace MileNor.Integrations.Core.Forms
{
    partial class GamesFolderRuleEditor
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GamesFolderRuleEditor));
            this.chkIncludeAllGames = new DevExpress.XtraEditors.CheckEdit();
            this.lblPosition = new DevExpress.XtraEditors.LabelControl();
            this.cmbPosition = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblSortRule = new DevExpress.XtraEditors.LabelControl();
            this.cmbSortRule = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.chkGenerateTitlePage = new DevExpress.XtraEditors.CheckEdit();
            this.btnTitlePageSettings = new DevExpress.XtraEditors.SimpleButton();

            ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllGames.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPosition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSortRule.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkGenerateTitlePage.Properties)).BeginInit();
            this.SuspendLayout();

            this.chkIncludeAllGames.Location = new System.Drawing.Point(20, 10);
            this.chkIncludeAllGames.Name = "chkIncludeAllGames";
            this.chkIncludeAllGames.Properties.Caption = "Include \"All Games\" playlist";
            this.chkIncludeAllGames.Size = new System.Drawing.Size(300, 20);
            this.chkIncludeAllGames.TabIndex = 0;
            this.chkIncludeAllGames.CheckedChanged += new System.EventHandler(this.ChkIncludeAllGames_CheckedChanged);

            this.lblPosition.Location = new System.Drawing.Point(20, 48);
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Size = new System.Drawing.Size(90, 13);
            this.lblPosition.TabIndex = 1;
            this.lblPosition.Text = "All Games position:";

            this.cmbPosition.Location = new System.Drawing.Point(150, 45);
            this.cmbPosition.Name = "cmbPosition";
            this.cmbPosition.Properties.Items.AddRange(new object[] { "Before game playlists", "After game playlists" });
            this.cmbPosition.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbPosition.Size = new System.Drawing.Size(180, 20);
            this.cmbPosition.TabIndex = 2;

            this.lblSortRule.Location = new System.Drawing.Point(20, 83);
            this.lblSortRule.Name = "lblSortRule";
            this.lblSortRule.Size = new System.Drawing.Size(48, 13);
            this.lblSortRule.TabIndex = 3;
            this.lblSortRule.Text = "Sort Rule:";

            this.cmbSortRule.Location = new System.Drawing.Point(150, 80);
            this.cmbSortRule.Name = "cmbSortRule";
            this.cmbSortRule.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbSortRule.Size = new System.Drawing.Size(180, 20);
            this.cmbSortRule.TabIndex = 4;

            this.chkGenerateTitlePage.Location = new System.Drawing.Point(20, 115);
            this.chkGenerateTitlePage.Name = "chkGenerateTitlePage";
            this.chkGenerateTitlePage.Properties.Caption = "Generate Title Page";
            this.chkGenerateTitlePage.Size = new System.Drawing.Size(130, 20);
            this.chkGenerateTitlePage.TabIndex = 7;

            this.btnTitlePageSettings.Location = new System.Drawing.Point(160, 115);
            this.btnTitlePageSettings.Name = "btnTitlePageSettings";
            this.btnTitlePageSettings.Size = new System.Drawing.Size(145, 23);
            this.btnTitlePageSettings.TabIndex = 8;
            this.btnTitlePageSettings.Text = "Title Page Settings...";
            this.btnTitlePageSettings.Click += new System.EventHandler(this.BtnTitlePageSettings_Click);

            this.btnOK.Location = new System.Drawing.Point(255, 150);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 27);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);

            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(174, 150);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 27);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(347, 192);
            this.Controls.Add(this.chkIncludeAllGames);
            this.Controls.Add(this.lblPosition);
            this.Controls.Add(this.cmbPosition);
            this.Controls.Add(this.lblSortRule);
            this.Controls.Add(this.cmbSortRule);
            this.Controls.Add(this.chkGenerateTitlePage);
            this.Controls.Add(this.btnTitlePageSettings);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("GamesFolderRuleEditor.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GamesFolderRuleEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Games Rule Settings";

            ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllGames.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPosition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSortRule.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkGenerateTitlePage.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
