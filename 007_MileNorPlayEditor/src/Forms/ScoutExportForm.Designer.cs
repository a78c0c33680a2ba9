namespace MileNor.PlayEditor.Forms
{
    partial class ScoutExportForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScoutExportForm));
            this.btnExport = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.txtExportLibrary = new DevExpress.XtraEditors.ButtonEdit();
            this.chkExportLibrary = new DevExpress.XtraEditors.CheckEdit();
            this.txtExportSubFolder = new DevExpress.XtraEditors.TextEdit();
            this.chkExportSubfolder = new DevExpress.XtraEditors.CheckEdit();
            this.chkExportTemplate = new DevExpress.XtraEditors.CheckEdit();
            this.txtExportTemplate = new DevExpress.XtraEditors.ButtonEdit();
            this.cmbTemplateFolders = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbTemplates = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtExportTemplateName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlPrefix = new DevExpress.XtraEditors.LabelControl();
            this.labelControlNotes = new DevExpress.XtraEditors.LabelControl();
            this.cbxNumber = new DevExpress.XtraEditors.CheckEdit();
            this.cbxUseNote = new DevExpress.XtraEditors.CheckEdit();
            this.chkFlipLos = new DevExpress.XtraEditors.CheckEdit();
            this.cmbExcelTemplates = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbExcelTemplateFolders = new DevExpress.XtraEditors.ComboBoxEdit();
            this.rgTemplate = new DevExpress.XtraEditors.RadioGroup();
            this.chkTabForPeriod = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExportLibrary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExportLibrary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExportSubFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExportSubfolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExportTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExportTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTemplateFolders.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTemplates.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExportTemplateName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxUseNote.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFlipLos.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbExcelTemplates.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbExcelTemplateFolders.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTabForPeriod.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(511, 363);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 11;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(430, 363);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            // 
            // txtExportLibrary
            // 
            this.txtExportLibrary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExportLibrary.Location = new System.Drawing.Point(154, 225);
            this.txtExportLibrary.Name = "txtExportLibrary";
            this.txtExportLibrary.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtExportLibrary.Properties.ReadOnly = true;
            this.txtExportLibrary.Properties.UseReadOnlyAppearance = false;
            this.txtExportLibrary.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEdit1_Properties_ButtonClick);
            this.txtExportLibrary.Size = new System.Drawing.Size(430, 20);
            this.txtExportLibrary.TabIndex = 6;
            // 
            // chkExportLibrary
            // 
            this.chkExportLibrary.Location = new System.Drawing.Point(12, 225);
            this.chkExportLibrary.Name = "chkExportLibrary";
            this.chkExportLibrary.Properties.Caption = "Export To Play Library";
            this.chkExportLibrary.Size = new System.Drawing.Size(136, 20);
            this.chkExportLibrary.TabIndex = 5;
            this.chkExportLibrary.CheckedChanged += new System.EventHandler(this.chkExportLibrary_CheckedChanged);
            // 
            // txtExportSubFolder
            // 
            this.txtExportSubFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExportSubFolder.Location = new System.Drawing.Point(154, 258);
            this.txtExportSubFolder.Name = "txtExportSubFolder";
            this.txtExportSubFolder.Size = new System.Drawing.Size(280, 20);
            this.txtExportSubFolder.TabIndex = 8;
            // 
            // chkExportSubfolder
            // 
            this.chkExportSubfolder.Location = new System.Drawing.Point(12, 258);
            this.chkExportSubfolder.Name = "chkExportSubfolder";
            this.chkExportSubfolder.Properties.Caption = "Create Subfolder";
            this.chkExportSubfolder.Size = new System.Drawing.Size(136, 20);
            this.chkExportSubfolder.TabIndex = 7;
            this.chkExportSubfolder.CheckedChanged += new System.EventHandler(this.chkExportSubfolder_CheckedChanged);
            // 
            // chkExportTemplate
            // 
            this.chkExportTemplate.Location = new System.Drawing.Point(12, 12);
            this.chkExportTemplate.Name = "chkExportTemplate";
            this.chkExportTemplate.Properties.Caption = "Export To...";
            this.chkExportTemplate.Size = new System.Drawing.Size(136, 20);
            this.chkExportTemplate.TabIndex = 0;
            this.chkExportTemplate.CheckedChanged += new System.EventHandler(this.chkExportTemplate_CheckedChanged);
            // 
            // txtExportTemplate
            // 
            this.txtExportTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExportTemplate.Location = new System.Drawing.Point(154, 12);
            this.txtExportTemplate.Name = "txtExportTemplate";
            this.txtExportTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txtExportTemplate.Properties.ReadOnly = true;
            this.txtExportTemplate.Properties.UseReadOnlyAppearance = false;
            this.txtExportTemplate.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtExportTemplate_Properties_ButtonClick);
            this.txtExportTemplate.Size = new System.Drawing.Size(430, 20);
            this.txtExportTemplate.TabIndex = 1;
            // 
            // cmbTemplateFolders
            // 
            this.cmbTemplateFolders.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbTemplateFolders.Location = new System.Drawing.Point(154, 78);
            this.cmbTemplateFolders.Name = "cmbTemplateFolders";
            this.cmbTemplateFolders.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbTemplateFolders.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbTemplateFolders.Size = new System.Drawing.Size(280, 20);
            this.cmbTemplateFolders.TabIndex = 3;
            this.cmbTemplateFolders.SelectedIndexChanged += new System.EventHandler(this.cmbTemplateFolders_SelectedIndexChanged);
            // 
            // cmbTemplates
            // 
            this.cmbTemplates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbTemplates.Location = new System.Drawing.Point(154, 112);
            this.cmbTemplates.Name = "cmbTemplates";
            this.cmbTemplates.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbTemplates.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbTemplates.Size = new System.Drawing.Size(280, 20);
            this.cmbTemplates.TabIndex = 4;
            // 
            // txtExportTemplateName
            // 
            this.txtExportTemplateName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExportTemplateName.Location = new System.Drawing.Point(154, 45);
            this.txtExportTemplateName.Name = "txtExportTemplateName";
            this.txtExportTemplateName.Size = new System.Drawing.Size(280, 20);
            this.txtExportTemplateName.TabIndex = 2;
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl6.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelControl6.Appearance.Options.UseFont = true;
            this.labelControl6.Appearance.Options.UseForeColor = true;
            this.labelControl6.Location = new System.Drawing.Point(355, 336);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(90, 11);
            this.labelControl6.TabIndex = 17;
            this.labelControl6.Text = "ex: 1-Doubles, 2-Trips";
            // 
            // labelControlPrefix
            // 
            this.labelControlPrefix.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControlPrefix.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelControlPrefix.Appearance.Options.UseFont = true;
            this.labelControlPrefix.Appearance.Options.UseForeColor = true;
            this.labelControlPrefix.Location = new System.Drawing.Point(355, 323);
            this.labelControlPrefix.Name = "labelControlPrefix";
            this.labelControlPrefix.Size = new System.Drawing.Size(204, 11);
            this.labelControlPrefix.TabIndex = 16;
            this.labelControlPrefix.Text = "This will add a slide position prior to the file name";
            // 
            // labelControlNotes
            // 
            this.labelControlNotes.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControlNotes.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelControlNotes.Appearance.Options.UseFont = true;
            this.labelControlNotes.Appearance.Options.UseForeColor = true;
            this.labelControlNotes.Location = new System.Drawing.Point(34, 323);
            this.labelControlNotes.Name = "labelControlNotes";
            this.labelControlNotes.Size = new System.Drawing.Size(237, 11);
            this.labelControlNotes.TabIndex = 15;
            this.labelControlNotes.Text = "When exported your slide note will become your filename";
            // 
            // cbxNumber
            // 
            this.cbxNumber.Location = new System.Drawing.Point(330, 301);
            this.cbxNumber.Name = "cbxNumber";
            this.cbxNumber.Properties.Caption = "Prefix Slide No";
            this.cbxNumber.Size = new System.Drawing.Size(159, 20);
            this.cbxNumber.TabIndex = 10;
            // 
            // cbxUseNote
            // 
            this.cbxUseNote.Location = new System.Drawing.Point(12, 301);
            this.cbxUseNote.Name = "cbxUseNote";
            this.cbxUseNote.Properties.Caption = "Slide Notes Text for Name";
            this.cbxUseNote.Size = new System.Drawing.Size(159, 20);
            this.cbxUseNote.TabIndex = 9;
            // 
            // chkFlipLos
            // 
            this.chkFlipLos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkFlipLos.Location = new System.Drawing.Point(440, 116);
            this.chkFlipLos.Name = "chkFlipLos";
            this.chkFlipLos.Properties.Caption = "Flip LOS";
            this.chkFlipLos.Size = new System.Drawing.Size(75, 20);
            this.chkFlipLos.TabIndex = 18;
            // 
            // cmbExcelTemplates
            // 
            this.cmbExcelTemplates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbExcelTemplates.Location = new System.Drawing.Point(154, 183);
            this.cmbExcelTemplates.Name = "cmbExcelTemplates";
            this.cmbExcelTemplates.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbExcelTemplates.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbExcelTemplates.Size = new System.Drawing.Size(280, 20);
            this.cmbExcelTemplates.TabIndex = 20;
            // 
            // cmbExcelTemplateFolders
            // 
            this.cmbExcelTemplateFolders.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbExcelTemplateFolders.Location = new System.Drawing.Point(154, 149);
            this.cmbExcelTemplateFolders.Name = "cmbExcelTemplateFolders";
            this.cmbExcelTemplateFolders.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbExcelTemplateFolders.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cmbExcelTemplateFolders.Size = new System.Drawing.Size(280, 20);
            this.cmbExcelTemplateFolders.TabIndex = 19;
            this.cmbExcelTemplateFolders.SelectedIndexChanged += new System.EventHandler(this.cmbExcelTemplateFolders_SelectedIndexChanged);
            // 
            // rgTemplate
            // 
            this.rgTemplate.Location = new System.Drawing.Point(63, 52);
            this.rgTemplate.Name = "rgTemplate";
            this.rgTemplate.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgTemplate.Properties.Appearance.Options.UseBackColor = true;
            this.rgTemplate.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgTemplate.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("template", "Template"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("script", "Script")});
            this.rgTemplate.Properties.EditValueChanged += new System.EventHandler(this.radioGroup1_Properties_EditValueChanged);
            this.rgTemplate.Size = new System.Drawing.Size(85, 150);
            this.rgTemplate.TabIndex = 21;
            // 
            // chkTabForPeriod
            // 
            this.chkTabForPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkTabForPeriod.Location = new System.Drawing.Point(440, 187);
            this.chkTabForPeriod.Name = "chkTabForPeriod";
            this.chkTabForPeriod.Properties.Caption = "New Sheet for Period";
            this.chkTabForPeriod.Size = new System.Drawing.Size(144, 20);
            this.chkTabForPeriod.TabIndex = 22;
            // 
            // ScoutExportForm
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(598, 398);
            this.Controls.Add(this.chkTabForPeriod);
            this.Controls.Add(this.cmbExcelTemplates);
            this.Controls.Add(this.cmbExcelTemplateFolders);
            this.Controls.Add(this.chkFlipLos);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.labelControlPrefix);
            this.Controls.Add(this.labelControlNotes);
            this.Controls.Add(this.cbxNumber);
            this.Controls.Add(this.cbxUseNote);
            this.Controls.Add(this.txtExportTemplateName);
            this.Controls.Add(this.cmbTemplates);
            this.Controls.Add(this.cmbTemplateFolders);
            this.Controls.Add(this.chkExportTemplate);
            this.Controls.Add(this.txtExportTemplate);
            this.Controls.Add(this.chkExportSubfolder);
            this.Controls.Add(this.txtExportSubFolder);
            this.Controls.Add(this.chkExportLibrary);
            this.Controls.Add(this.txtExportLibrary);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.rgTemplate);
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ScoutExportForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1600, 430);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 430);
            this.Name = "ScoutExportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Accel Export Options";
            ((System.ComponentModel.ISupportInitialize)(this.txtExportLibrary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExportLibrary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExportSubFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExportSubfolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkExportTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExportTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTemplateFolders.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTemplates.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExportTemplateName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxUseNote.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFlipLos.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbExcelTemplates.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbExcelTemplateFolders.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTabForPeriod.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnExport;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.ButtonEdit txtExportLibrary;
        private DevExpress.XtraEditors.CheckEdit chkExportLibrary;
        private DevExpress.XtraEditors.TextEdit txtExportSubFolder;
        private DevExpress.XtraEditors.CheckEdit chkExportSubfolder;
        private DevExpress.XtraEditors.CheckEdit chkExportTemplate;
        private DevExpress.XtraEditors.ButtonEdit txtExportTemplate;
        private DevExpress.XtraEditors.ComboBoxEdit cmbTemplateFolders;
        private DevExpress.XtraEditors.ComboBoxEdit cmbTemplates;
        private DevExpress.XtraEditors.TextEdit txtExportTemplateName;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControlPrefix;
        private DevExpress.XtraEditors.LabelControl labelControlNotes;
        private DevExpress.XtraEditors.CheckEdit cbxNumber;
        private DevExpress.XtraEditors.CheckEdit cbxUseNote;
        private DevExpress.XtraEditors.CheckEdit chkFlipLos;
        private DevExpress.XtraEditors.ComboBoxEdit cmbExcelTemplates;
        private DevExpress.XtraEditors.ComboBoxEdit cmbExcelTemplateFolders;
        private DevExpress.XtraEditors.RadioGroup rgTemplate;
        private DevExpress.XtraEditors.CheckEdit chkTabForPeriod;
    }
}
