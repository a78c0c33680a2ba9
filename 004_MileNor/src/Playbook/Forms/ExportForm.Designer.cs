namespace MileNor.Playbook.Forms
{
    partial class ExportForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportForm));
            this.btnExport = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.rgPage = new DevExpress.XtraEditors.RadioGroup();
            this.rgFileType = new DevExpress.XtraEditors.RadioGroup();
            this.cbxUseNote = new DevExpress.XtraEditors.CheckEdit();
            this.cbxNumber = new DevExpress.XtraEditors.CheckEdit();
            this.editExportFolder = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lblExport = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.lblUseNote = new DevExpress.XtraEditors.LabelControl();
            this.lblNumber = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.rgRange = new DevExpress.XtraEditors.RadioGroup();
            this.txtRange = new DevExpress.XtraEditors.TextEdit();
            this.lblRange = new DevExpress.XtraEditors.LabelControl();
            this.cbxFlipLos = new DevExpress.XtraEditors.CheckEdit();
            this.cmbTemplates = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbTemplateFolders = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxTransform = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.rgSlideSize = new DevExpress.XtraEditors.RadioGroup();
            this.txtFileName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.rgPage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgFileType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxUseNote.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editExportFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgRange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxFlipLos.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTemplates.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTemplateFolders.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxTransform.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgSlideSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(412, 446);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 5;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(331, 446);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // rgPage
            // 
            this.rgPage.Location = new System.Drawing.Point(103, 81);
            this.rgPage.Name = "rgPage";
            this.rgPage.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgPage.Properties.Appearance.Options.UseBackColor = true;
            this.rgPage.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgPage.Properties.Columns = 2;
            this.rgPage.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("slide", "File for each Slide"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("single", "Single File")});
            this.rgPage.Size = new System.Drawing.Size(241, 30);
            this.rgPage.TabIndex = 1;
            // 
            // rgFileType
            // 
            this.rgFileType.Location = new System.Drawing.Point(103, 153);
            this.rgFileType.Name = "rgFileType";
            this.rgFileType.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgFileType.Properties.Appearance.Options.UseBackColor = true;
            this.rgFileType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgFileType.Properties.Columns = 2;
            this.rgFileType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("pptx", "PowerPoint"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("png", "PNG Image"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("pdf", "PDF File"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("svg", "SVG Image")});
            this.rgFileType.Size = new System.Drawing.Size(241, 69);
            this.rgFileType.TabIndex = 2;
            this.rgFileType.EditValueChanged += new System.EventHandler(this.rgFileType_EditValueChanged);
            // 
            // cbxUseNote
            // 
            this.cbxUseNote.Location = new System.Drawing.Point(25, 358);
            this.cbxUseNote.Name = "cbxUseNote";
            this.cbxUseNote.Properties.Caption = "Slide Notes Text for Filename";
            this.cbxUseNote.Size = new System.Drawing.Size(183, 20);
            this.cbxUseNote.TabIndex = 3;
            // 
            // cbxNumber
            // 
            this.cbxNumber.Location = new System.Drawing.Point(25, 404);
            this.cbxNumber.Name = "cbxNumber";
            this.cbxNumber.Properties.Caption = "Prefix Slide No";
            this.cbxNumber.Size = new System.Drawing.Size(159, 20);
            this.cbxNumber.TabIndex = 4;
            // 
            // editExportFolder
            // 
            this.editExportFolder.Location = new System.Drawing.Point(98, 12);
            this.editExportFolder.Name = "editExportFolder";
            this.editExportFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.editExportFolder.Properties.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.editExportFolder_Properties_ButtonPressed);
            this.editExportFolder.Size = new System.Drawing.Size(391, 20);
            this.editExportFolder.TabIndex = 0;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(27, 19);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(69, 13);
            this.labelControl1.TabIndex = 7;
            this.labelControl1.Text = "Export Folder:";
            // 
            // lblExport
            // 
            this.lblExport.Location = new System.Drawing.Point(27, 88);
            this.lblExport.Name = "lblExport";
            this.lblExport.Size = new System.Drawing.Size(63, 13);
            this.lblExport.TabIndex = 8;
            this.lblExport.Text = "Page Export:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(27, 165);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(47, 13);
            this.labelControl3.TabIndex = 9;
            this.labelControl3.Text = "File Type:";
            // 
            // lblUseNote
            // 
            this.lblUseNote.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUseNote.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblUseNote.Appearance.Options.UseFont = true;
            this.lblUseNote.Appearance.Options.UseForeColor = true;
            this.lblUseNote.Location = new System.Drawing.Point(50, 381);
            this.lblUseNote.Name = "lblUseNote";
            this.lblUseNote.Size = new System.Drawing.Size(237, 11);
            this.lblUseNote.TabIndex = 10;
            this.lblUseNote.Text = "When exported your slide note will become your filename";
            // 
            // lblNumber
            // 
            this.lblNumber.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumber.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblNumber.Appearance.Options.UseFont = true;
            this.lblNumber.Appearance.Options.UseForeColor = true;
            this.lblNumber.Location = new System.Drawing.Point(50, 426);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(204, 11);
            this.lblNumber.TabIndex = 11;
            this.lblNumber.Text = "This will add a slide position prior to the file name";
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl6.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelControl6.Appearance.Options.UseFont = true;
            this.labelControl6.Appearance.Options.UseForeColor = true;
            this.labelControl6.Location = new System.Drawing.Point(50, 439);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(90, 11);
            this.labelControl6.TabIndex = 12;
            this.labelControl6.Text = "ex: 1-Doubles, 2-Trips";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(27, 318);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(70, 13);
            this.labelControl7.TabIndex = 13;
            this.labelControl7.Text = "Export Range:";
            // 
            // rgRange
            // 
            this.rgRange.EditValue = "all";
            this.rgRange.Location = new System.Drawing.Point(103, 310);
            this.rgRange.Name = "rgRange";
            this.rgRange.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgRange.Properties.Appearance.Options.UseBackColor = true;
            this.rgRange.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgRange.Properties.Columns = 2;
            this.rgRange.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("all", "All"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("range", "Range")});
            this.rgRange.Properties.SelectedIndexChanged += new System.EventHandler(this.rgRange_Properties_SelectedIndexChanged);
            this.rgRange.Size = new System.Drawing.Size(241, 30);
            this.rgRange.TabIndex = 14;
            // 
            // txtRange
            // 
            this.txtRange.Location = new System.Drawing.Point(331, 310);
            this.txtRange.Name = "txtRange";
            this.txtRange.Size = new System.Drawing.Size(158, 20);
            this.txtRange.TabIndex = 15;
            // 
            // lblRange
            // 
            this.lblRange.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRange.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblRange.Appearance.Options.UseFont = true;
            this.lblRange.Appearance.Options.UseForeColor = true;
            this.lblRange.Appearance.Options.UseTextOptions = true;
            this.lblRange.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblRange.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblRange.Location = new System.Drawing.Point(331, 343);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(158, 33);
            this.lblRange.TabIndex = 16;
            this.lblRange.Text = "Type slide numbers and/or slide ranges separated by commas.  For example: 1, 3, 5-12";
            // 
            // cbxFlipLos
            // 
            this.cbxFlipLos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxFlipLos.Location = new System.Drawing.Point(109, 268);
            this.cbxFlipLos.Name = "cbxFlipLos";
            this.cbxFlipLos.Properties.Caption = "Flip LOS";
            this.cbxFlipLos.Size = new System.Drawing.Size(75, 20);
            this.cbxFlipLos.TabIndex = 21;
            // 
            // cmbTemplates
            // 
            this.cmbTemplates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbTemplates.Location = new System.Drawing.Point(192, 268);
            this.cmbTemplates.Name = "cmbTemplates";
            this.cmbTemplates.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbTemplates.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbTemplates.Size = new System.Drawing.Size(297, 20);
            this.cmbTemplates.TabIndex = 20;
            // 
            // cmbTemplateFolders
            // 
            this.cmbTemplateFolders.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbTemplateFolders.Location = new System.Drawing.Point(192, 229);
            this.cmbTemplateFolders.Name = "cmbTemplateFolders";
            this.cmbTemplateFolders.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbTemplateFolders.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbTemplateFolders.Size = new System.Drawing.Size(297, 20);
            this.cmbTemplateFolders.TabIndex = 19;
            this.cmbTemplateFolders.SelectedIndexChanged += new System.EventHandler(this.cmbTemplateFolders_SelectedIndexChanged);
            // 
            // cbxTransform
            // 
            this.cbxTransform.Location = new System.Drawing.Point(27, 229);
            this.cbxTransform.Name = "cbxTransform";
            this.cbxTransform.Properties.Caption = "Transform to New Template";
            this.cbxTransform.Size = new System.Drawing.Size(159, 20);
            this.cbxTransform.TabIndex = 22;
            this.cbxTransform.CheckedChanged += new System.EventHandler(this.cbxTransform_CheckedChanged);
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(27, 128);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(48, 13);
            this.labelControl9.TabIndex = 24;
            this.labelControl9.Text = "Slide Size:";
            // 
            // rgSlideSize
            // 
            this.rgSlideSize.Location = new System.Drawing.Point(103, 120);
            this.rgSlideSize.Name = "rgSlideSize";
            this.rgSlideSize.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgSlideSize.Properties.Appearance.Options.UseBackColor = true;
            this.rgSlideSize.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgSlideSize.Properties.Columns = 2;
            this.rgSlideSize.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("standard", "Standard (4:3)"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("widescreen", "Widescreen (16:9)")});
            this.rgSlideSize.Size = new System.Drawing.Size(241, 30);
            this.rgSlideSize.TabIndex = 23;
            // 
            // txtFileName
            // 
            this.txtFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFileName.Location = new System.Drawing.Point(98, 46);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(280, 20);
            this.txtFileName.TabIndex = 25;
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(27, 53);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(50, 13);
            this.labelControl10.TabIndex = 26;
            this.labelControl10.Text = "File Name:";
            // 
            // ExportForm
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(511, 491);
            this.Controls.Add(this.labelControl10);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.rgSlideSize);
            this.Controls.Add(this.cbxTransform);
            this.Controls.Add(this.cbxFlipLos);
            this.Controls.Add(this.cmbTemplates);
            this.Controls.Add(this.cmbTemplateFolders);
            this.Controls.Add(this.lblRange);
            this.Controls.Add(this.txtRange);
            this.Controls.Add(this.rgRange);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.lblNumber);
            this.Controls.Add(this.lblUseNote);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.lblExport);
            this.Controls.Add(this.rgPage);
            this.Controls.Add(this.rgFileType);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.editExportFolder);
            this.Controls.Add(this.cbxNumber);
            this.Controls.Add(this.cbxUseNote);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnExport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ExportForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export Options";
            ((System.ComponentModel.ISupportInitialize)(this.rgPage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgFileType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxUseNote.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editExportFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgRange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxFlipLos.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTemplates.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTemplateFolders.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxTransform.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgSlideSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DevExpress.XtraEditors.SimpleButton btnExport;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.RadioGroup rgPage;
        private DevExpress.XtraEditors.CheckEdit cbxUseNote;
        private DevExpress.XtraEditors.CheckEdit cbxNumber;
        private DevExpress.XtraEditors.RadioGroup rgFileType;
        private DevExpress.XtraEditors.ButtonEdit editExportFolder;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl lblExport;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl lblUseNote;
        private DevExpress.XtraEditors.LabelControl lblNumber;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.RadioGroup rgRange;
        private DevExpress.XtraEditors.TextEdit txtRange;
        private DevExpress.XtraEditors.LabelControl lblRange;
        private DevExpress.XtraEditors.CheckEdit cbxFlipLos;
        private DevExpress.XtraEditors.ComboBoxEdit cmbTemplates;
        private DevExpress.XtraEditors.ComboBoxEdit cmbTemplateFolders;
        private DevExpress.XtraEditors.CheckEdit cbxTransform;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.RadioGroup rgSlideSize;
        private DevExpress.XtraEditors.TextEdit txtFileName;
        private DevExpress.XtraEditors.LabelControl labelControl10;
    }
}
