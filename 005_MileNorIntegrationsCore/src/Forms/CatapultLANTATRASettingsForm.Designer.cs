namespace MileNor.Integrations.Core.Forms
{
    partial class CatapultLANTATRASettingsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatapultLANTATRASettingsForm));
            this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.cmbLibraries = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lblFolderStructure = new DevExpress.XtraEditors.LabelControl();
            this.rgFolderStructure = new DevExpress.XtraEditors.RadioGroup();
            this.chkSearchLibraryFirst = new DevExpress.XtraEditors.CheckEdit();
            this.txtLantatraPlayId = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.txtLantatraGameSeason = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.txtLantatraWeek = new DevExpress.XtraEditors.ButtonEdit();
            this.txtCustomFolder = new DevExpress.XtraEditors.TextEdit();
            this.chkUseMirror = new DevExpress.XtraEditors.CheckEdit();
            this.btnImport = new DevExpress.XtraEditors.SimpleButton();
            this.btnExport = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLibraries.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgFolderStructure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchLibraryFirst.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraPlayId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraGameSeason.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraWeek.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCustomFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseMirror.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureEdit1.EditValue = ((object)(resources.GetObject("pictureEdit1.EditValue")));
            this.pictureEdit1.Location = new System.Drawing.Point(0, 0);
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Properties.AllowFocused = false;
            this.pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEdit1.Properties.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.pictureEdit1.Properties.PictureAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.pictureEdit1.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.pictureEdit1.Properties.ShowEditMenuItem = DevExpress.Utils.DefaultBoolean.False;
            this.pictureEdit1.Properties.ShowMenu = false;
            this.pictureEdit1.Properties.ShowZoomSubMenu = DevExpress.Utils.DefaultBoolean.False;
            this.pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.pictureEdit1.Size = new System.Drawing.Size(360, 35);
            this.pictureEdit1.TabIndex = 6;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(269, 388);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(188, 388);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            // 
            // cmbLibraries
            // 
            this.cmbLibraries.Location = new System.Drawing.Point(115, 49);
            this.cmbLibraries.Name = "cmbLibraries";
            this.cmbLibraries.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbLibraries.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbLibraries.Size = new System.Drawing.Size(193, 20);
            this.cmbLibraries.TabIndex = 9;
            this.cmbLibraries.ToolTip = "Root folder where LANTATRA files will be saved to";
            // 
            // btnAdd
            // 
            this.btnAdd.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnAdd.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAdd.ImageOptions.SvgImage")));
            this.btnAdd.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.btnAdd.Location = new System.Drawing.Point(312, 49);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(28, 28);
            this.btnAdd.TabIndex = 10;
            this.btnAdd.Text = "Add";
            this.btnAdd.ToolTip = "Add library folder where LANTATRA play diagrams are stored";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(13, 56);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(37, 13);
            this.labelControl1.TabIndex = 11;
            this.labelControl1.Text = "Library:";
            // 
            // lblFolderStructure
            // 
            this.lblFolderStructure.Location = new System.Drawing.Point(12, 91);
            this.lblFolderStructure.Name = "lblFolderStructure";
            this.lblFolderStructure.Size = new System.Drawing.Size(82, 13);
            this.lblFolderStructure.TabIndex = 13;
            this.lblFolderStructure.Text = "Folder Structure:";
            // 
            // rgFolderStructure
            // 
            this.rgFolderStructure.Location = new System.Drawing.Point(115, 83);
            this.rgFolderStructure.Name = "rgFolderStructure";
            this.rgFolderStructure.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgFolderStructure.Properties.Appearance.Options.UseBackColor = true;
            this.rgFolderStructure.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgFolderStructure.Properties.Columns = 2;
            this.rgFolderStructure.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("none", "None"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("season", "Season Week"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("custom", "Custom:"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("cutup", "Cutup Name"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("folder", "Catapult Folder")});
            this.rgFolderStructure.Properties.EditValueChanged += new System.EventHandler(this.rgFolderStructure_Properties_EditValueChanged);
            this.rgFolderStructure.Size = new System.Drawing.Size(221, 115);
            this.rgFolderStructure.TabIndex = 12;
            this.rgFolderStructure.ToolTip = "Folder structure to use for downloaded Play Diagrms";
            // 
            // chkSearchLibraryFirst
            // 
            this.chkSearchLibraryFirst.Location = new System.Drawing.Point(119, 206);
            this.chkSearchLibraryFirst.Name = "chkSearchLibraryFirst";
            this.chkSearchLibraryFirst.Properties.Caption = "Search Library First";
            this.chkSearchLibraryFirst.Size = new System.Drawing.Size(221, 20);
            this.chkSearchLibraryFirst.TabIndex = 14;
            this.chkSearchLibraryFirst.ToolTip = "Look in local library before trying to download new Play Diagram";
            // 
            // txtLantatraPlayId
            // 
            this.txtLantatraPlayId.Location = new System.Drawing.Point(115, 242);
            this.txtLantatraPlayId.Name = "txtLantatraPlayId";
            this.txtLantatraPlayId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtLantatraPlayId.Properties.ReadOnly = true;
            this.txtLantatraPlayId.Properties.UseReadOnlyAppearance = false;
            this.txtLantatraPlayId.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtLantatraPlayId_Properties_ButtonClick);
            this.txtLantatraPlayId.Size = new System.Drawing.Size(229, 20);
            this.txtLantatraPlayId.TabIndex = 15;
            this.txtLantatraPlayId.ToolTip = "The Catapult column that contains the LANTATRA Play ID";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(13, 249);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(59, 13);
            this.labelControl2.TabIndex = 16;
            this.labelControl2.Text = "LANTATRA Play ID:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(12, 284);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(90, 13);
            this.labelControl3.TabIndex = 18;
            this.labelControl3.Text = "LANTATRA Game Season:";
            // 
            // txtLantatraGameSeason
            // 
            this.txtLantatraGameSeason.Location = new System.Drawing.Point(115, 277);
            this.txtLantatraGameSeason.Name = "txtLantatraGameSeason";
            this.txtLantatraGameSeason.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtLantatraGameSeason.Properties.ReadOnly = true;
            this.txtLantatraGameSeason.Properties.UseReadOnlyAppearance = false;
            this.txtLantatraGameSeason.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtLantatraGameSeason_Properties_ButtonClick);
            this.txtLantatraGameSeason.Size = new System.Drawing.Size(229, 20);
            this.txtLantatraGameSeason.TabIndex = 17;
            this.txtLantatraGameSeason.ToolTip = "The Catapult column that contains the LANTATRA Game Season value";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(13, 320);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(52, 13);
            this.labelControl4.TabIndex = 20;
            this.labelControl4.Text = "LANTATRA Week:";
            // 
            // txtLantatraWeek
            // 
            this.txtLantatraWeek.Location = new System.Drawing.Point(115, 313);
            this.txtLantatraWeek.Name = "txtLantatraWeek";
            this.txtLantatraWeek.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtLantatraWeek.Properties.ReadOnly = true;
            this.txtLantatraWeek.Properties.UseReadOnlyAppearance = false;
            this.txtLantatraWeek.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtLantatraWeek_Properties_ButtonClick);
            this.txtLantatraWeek.Size = new System.Drawing.Size(229, 20);
            this.txtLantatraWeek.TabIndex = 19;
            this.txtLantatraWeek.ToolTip = "The Catapult column that contains the LANTATRA Week";
            // 
            // txtCustomFolder
            // 
            this.txtCustomFolder.Location = new System.Drawing.Point(193, 159);
            this.txtCustomFolder.Name = "txtCustomFolder";
            this.txtCustomFolder.Size = new System.Drawing.Size(147, 20);
            this.txtCustomFolder.TabIndex = 21;
            // 
            // chkUseMirror
            // 
            this.chkUseMirror.Location = new System.Drawing.Point(115, 349);
            this.chkUseMirror.Name = "chkUseMirror";
            this.chkUseMirror.Properties.Caption = "Use New Drawing Engine";
            this.chkUseMirror.Size = new System.Drawing.Size(221, 20);
            this.chkUseMirror.TabIndex = 22;
            this.chkUseMirror.ToolTip = "Use the new, faster LANTATRA drawing engine. Unchecked uses the original engine.";
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(12, 388);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 23);
            this.btnImport.TabIndex = 23;
            this.btnImport.Text = "Import";
            this.btnImport.ToolTip = "Load these settings from a JALRITEC LANTATRA Settings file";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(93, 388);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 24;
            this.btnExport.Text = "Export";
            this.btnExport.ToolTip = "Save these settings to a JALRITEC LANTATRA Settings file";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // CatapultLANTATRASettingsForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 426);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.chkUseMirror);
            this.Controls.Add(this.txtCustomFolder);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.txtLantatraWeek);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.txtLantatraGameSeason);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.txtLantatraPlayId);
            this.Controls.Add(this.chkSearchLibraryFirst);
            this.Controls.Add(this.lblFolderStructure);
            this.Controls.Add(this.rgFolderStructure);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.cmbLibraries);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.pictureEdit1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("CatapultLANTATRASettingsForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CatapultLANTATRASettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Catapult LANTATRA Settings";
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbLibraries.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgFolderStructure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSearchLibraryFirst.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraPlayId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraGameSeason.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLantatraWeek.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCustomFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseMirror.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
