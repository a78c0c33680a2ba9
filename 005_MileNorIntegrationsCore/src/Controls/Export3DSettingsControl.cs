/*
 * Collects where and which slides to export: a folder field with a browse button, plus an
 * All/Range choice with a free-text range box. ExportRange parses the range text both to validate
 * it (IsRangeValid) and to produce slide numbers (Range). When All is chosen, Range is built from
 * SlideCount instead, so the caller sets SlideCount before reading it. Choosing Range enables the
 * text box, which starts disabled because the radio group defaults to all.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Windows;
using System.IO;
using System.Web.UI.WebControls;
using FileStream = System.IO.FileStream;
using FileMode = System.IO.FileMode;
using File = System.IO.File;
using MileNor.Core.Helpers;
using DevExpress.XtraEditors;

namespace MileNor.Integrations.Core.Controls
{
    public class Export3DSettingsControl : XtraUserControl
    {
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ButtonEdit editExportFolder;
        private DevExpress.XtraEditors.LabelControl lblRange;
        private DevExpress.XtraEditors.TextEdit txtRange;
        private DevExpress.XtraEditors.RadioGroup rgRange;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Export3DSettingsControl()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Read only when ExportAll is true; typed ranges do not use it.
        /// </summary>
        public int SlideCount { get; set; }

        public string ExportFolder
        {
            get { return editExportFolder.Text; }
            // Assigning null falls back to the add-in environment's documents path instead of
            // clearing the field.
            set { editExportFolder.Text = value ?? ServiceRegistry.AddInEnvironment.AppDocumentsPath; }
        }

        public bool IsRangeValid
        {
            get
            {
                // With All chosen the range is valid whatever the text box holds; otherwise the
                // typed text must parse.
                return ExportAll || ExportRange.TryGetPageRange(txtRange.Text, int.MaxValue, out _);
            }
        }

        public bool ExportAll
        {
            // The radio items carry the string values "all" and "range"; any other value,
            // including null, reads as not all.
            get { return (rgRange.EditValue as string) == "all"; }
            set { rgRange.EditValue = value ? "all" : "range"; }
        }

        public int[] Range
        {
            get
            {
                if (ExportAll)
                {
                    return ExportRange.GetRangeForCount(SlideCount);
                }
                else
                {
                    // The parse's success flag is discarded here; IsRangeValid is the check on
                    // whether the typed text parses.
                    ExportRange.TryGetPageRange(txtRange.Text, int.MaxValue, out var range);
                    return range;
                }
            }
        }

        private void rgRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the range text box editable only while Range is chosen.
            txtRange.Enabled = !ExportAll;
        }

        private void editExportFolder_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var folderPicker = new FolderPicker();
            folderPicker.Title = "Select folder to export to";
            folderPicker.InputPath = ExportFolder;
            // The control's window handle is passed as the dialog owner; the folder changes only
            // when the dialog returns true, so cancelling keeps the current path.
            if (folderPicker.ShowDialog(Handle, false) == true)
            {
                ExportFolder = folderPicker.ResultPath;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.editExportFolder = new DevExpress.XtraEditors.ButtonEdit();
            this.lblRange = new DevExpress.XtraEditors.LabelControl();
            this.txtRange = new DevExpress.XtraEditors.TextEdit();
            this.rgRange = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.editExportFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgRange.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(15, 23);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(69, 13);
            this.labelControl1.TabIndex = 9;
            this.labelControl1.Text = "Export Folder:";
            // 
            // editExportFolder
            // 
            this.editExportFolder.Location = new System.Drawing.Point(90, 16);
            this.editExportFolder.Name = "editExportFolder";
            this.editExportFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.editExportFolder.Properties.ButtonClick += editExportFolder_Properties_ButtonClick;
            this.editExportFolder.Size = new System.Drawing.Size(379, 20);
            this.editExportFolder.TabIndex = 8;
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
            this.lblRange.Location = new System.Drawing.Point(316, 94);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(158, 33);
            this.lblRange.TabIndex = 20;
            this.lblRange.Text = "Type slide numbers and/or slide ranges separated by commas.  For example: 1, 3, 5-12";
            // 
            // txtRange
            // 
            this.txtRange.Enabled = false;
            this.txtRange.Location = new System.Drawing.Point(316, 60);
            this.txtRange.Name = "txtRange";
            this.txtRange.Size = new System.Drawing.Size(153, 20);
            this.txtRange.TabIndex = 19;
            // 
            // rgRange
            // 
            this.rgRange.EditValue = "all";
            this.rgRange.Location = new System.Drawing.Point(90, 59);
            this.rgRange.Name = "rgRange";
            this.rgRange.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgRange.Properties.Appearance.Options.UseBackColor = true;
            this.rgRange.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgRange.Properties.Columns = 2;
            this.rgRange.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("all", "All"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("range", "Range")});
            this.rgRange.Size = new System.Drawing.Size(241, 30);
            this.rgRange.TabIndex = 18;
            this.rgRange.SelectedIndexChanged += rgRange_SelectedIndexChanged;
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(15, 67);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(70, 13);
            this.labelControl7.TabIndex = 17;
            this.labelControl7.Text = "Export Range:";
            // 
            // Export3DSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblRange);
            this.Controls.Add(this.txtRange);
            this.Controls.Add(this.rgRange);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.editExportFolder);
            this.Name = "Export3DSettingsControl";
            this.Size = new System.Drawing.Size(487, 131);
            ((System.ComponentModel.ISupportInitialize)(this.editExportFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgRange.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
