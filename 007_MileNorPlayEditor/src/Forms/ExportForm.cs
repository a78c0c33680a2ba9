/*
 * Shows a modal dialog that gathers export options for a set of slides or pages and hands back the
 * chosen page numbers. TryGetExportSettings creates the form, relabels it for the source type and
 * shows it. OnLoad fills the controls from a shared settings object. The Export button checks the
 * typed range, copies the control values back into that object, saves it and closes the dialog
 * with OK, after which the caller reads Range.
 */
using DevExpress.Skins;
using DevExpress.XtraEditors;
using MileNor.Core.Helpers;
using MileNor.PlayEditor.Interfaces;
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using MileNor.Core;

namespace MileNor.PlayEditor.Forms
{
    public class ExportForm : XtraForm
    {
        /// <summary>
        /// Resolved once per type, so every dialog instance reads and writes the same settings
        /// object, and a save made by one export carries over to the next.
        /// </summary>
        static readonly IPlayEditorSettings _settings = ServiceRegistry.Get<IPlayEditorSettings>();
        SimpleButton btnExport;
        SimpleButton btnCancel;
        RadioGroup rgPage;
        CheckEdit cbxUseNote;
        CheckEdit cbxNumber;
        RadioGroup rgFileType;
        ButtonEdit editExportFolder;
        LabelControl labelControl1;
        LabelControl labelControl2;
        LabelControl labelControl3;
        LabelControl labelControlFilename;
        LabelControl labelControlPrefix;
        LabelControl labelControl6;
        LabelControl labelControl7;
        RadioGroup rgRange;
        TextEdit txtRange;
        LabelControl labelControlRange;

        /// <summary>
        /// Holds "Pages" or "Slides", set by SetFileType and used as the noun in the invalid-range
        /// message.
        /// </summary>
        string text = null;
        System.ComponentModel.IContainer components = null;

        private ExportForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// SetFileType must run before ShowDialog so the labels are right when the form first
        /// appears. An unsupported type throws before the dialog is shown, and the using block
        /// still disposes the form. Cancel, Escape or closing the window return false with a null
        /// range.
        /// </summary>
        public static bool TryGetExportSettings(int count, string fileType, out int[] range)
        {
            using (ExportForm frm = new ExportForm())
            {
                frm.SlideCount = count;
                frm.SetFileType(fileType);

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    range = frm.Range;
                    return true;
                }

                range = null;
                return false;
            }
        }
        /// <summary>
        /// Only item 0 of each radio group is relabelled. Item values such as "slide" and "pptx"
        /// stay unchanged, so the stored settings mean the same for both source types.
        /// </summary>
        void SetFileType(string fileType)
        {
            switch (fileType)
            {
                case "vis":
                    rgPage.Properties.Items[0].Description = "File for each Page";
                    rgFileType.Properties.Items[0].Description = "Visio";
                    cbxUseNote.Text = "Use Page Name for Name";
                    labelControlFilename.Text = "When exported page name will become your filename";
                    cbxNumber.Text = "Prefix Page No";
                    labelControlPrefix.Text = "This will add a page position prior to the file name";
                    labelControlRange.Text = "Type page numbers and/or slide ranges separated by commas.  For example: 1, 3, 5-12";

                    text = "Pages";
                    break;
                case "ppt":
                    rgPage.Properties.Items[0].Description = "File for each Slide";
                    rgFileType.Properties.Items[0].Description = "PowerPoint";
                    cbxUseNote.Text = "Slide Notes Text for Name";
                    labelControlFilename.Text = "When exported your slide note will become your filename";
                    cbxNumber.Text = "Prefix Slide No";
                    labelControlPrefix.Text = "This will add a slide position prior to the file name";
                    labelControlRange.Text = "Type slide numbers and/or slide ranges separated by commas.  For example: 1, 3, 5-12";

                    text = "Slides";
                    break;
                default:
                    throw new Exception("The " + fileType + " is not a supported export file type.");
            }
        }
        /// <summary>
        /// Settings are applied here rather than in the constructor, so the values reflect the
        /// latest save at the moment the dialog opens.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.UseNotes = _settings.UseNotes;
            this.NumberPrefix = _settings.NumberPrefix;
            this.PageFile = _settings.PageFile;
            this.FileType = _settings.FileType;
            // With no saved folder, the add-in's documents path is shown as the starting choice.
            this.ExportFolder = _settings.ExportFolder ?? ServiceRegistry.AddInEnvironment.AppDocumentsPath;

            // Runs after the values are loaded so the range box's enabled state matches the
            // restored radio selection.
            UpdateUI();
        }
        #region Properties

        public int SlideCount { get; set; }
        bool UseNotes
        {
            get { return cbxUseNote.Checked; }
            set { cbxUseNote.Checked = value; }
        }
        bool NumberPrefix
        {
            get { return cbxNumber.Checked; }
            set { cbxNumber.Checked = value; }
        }
        string PageFile
        {
            // With no item selected this falls back to "slide", the value of the first item, so
            // the saved setting is never null.
            get { return rgPage.EditValue == null ? "slide" : rgPage.EditValue as string; }
            set { rgPage.EditValue = value; }
        }
        string FileType
        {
            // Falls back to "pptx", the first item's value, when no type is selected.
            get { return rgFileType.EditValue == null ? "pptx" : rgFileType.EditValue as string; }
            set { rgFileType.EditValue = value; }
        }
        string ExportFolder
        {
            get { return editExportFolder.EditValue as string; }
            set { editExportFolder.EditValue = value; }
        }
        bool ExportAll
        {
            // The designer sets the value to "all", so a new dialog counts as "export all" until
            // Range is picked.
            get { return rgRange.EditValue as string == "all"; }
            set { 
                rgPage.EditValue = value ? "all" : "range";
            }
        }
        /// <summary>
        /// Set only when a valid range is entered. With "All" selected it stays null, and
        /// TryGetExportSettings returns null.
        /// </summary>
        int[] Range { get; set; }
        #endregion

        #region Event Handlers

        /// <summary>
        /// A bad range shows a message and keeps the dialog open. The invalidRange flag is what
        /// stops the finally block from closing it.
        /// </summary>
        void btnExport_Click(object sender, EventArgs e)
        {
            bool invalidRange = false;
            try
            {
                int[] range = null;
                if (!ExportAll)
                {
                    // Parses the typed list, in the format shown by labelControlRange such as "1,
                    // 3, 5-12", against SlideCount. A false result rejects the input.
                    if (!ExportRange.TryGetPageRange(txtRange.Text, SlideCount, out range))
                    {
                        XtraMessageBox.Show(this, "No "+ text + " were found to export. Please check the range and try again.", "No " + text + " Found", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        invalidRange = true;
                        return;
                    }
                    Range = range;
                }

                this.Cursor = Cursors.WaitCursor;
                _settings.UseNotes = this.UseNotes;
                _settings.NumberPrefix = this.NumberPrefix;
                _settings.PageFile = this.PageFile;
                _settings.FileType = this.FileType;
                _settings.ExportFolder = this.ExportFolder;
                // Settings are written only after the range check passes, so a rejected range
                // leaves the stored options untouched.
                _settings.Save();


            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;

                ServiceRegistry.MessageService.HandleException("An Error occurred attempting to export the file.", ex);
                return;
            }
            finally
            {
                this.Cursor = Cursors.Default;
                if (!invalidRange)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }
        void editExportFolder_Properties_ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            FolderPicker picker = new FolderPicker();
            picker.Title = "Select Export Folder";
            picker.InputPath = this.ExportFolder;

            // ShowDialog returns a nullable bool. Null is treated like a cancel, so the folder
            // changes only on an explicit true.
            if (picker.ShowDialog(this.Handle) ?? false)
            {
                this.ExportFolder = picker.ResultPath;
            }
        }
        void rgRange_Properties_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }
        /// <summary>
        /// Keeps the range text box enabled only while "Range" is selected, and runs again each
        /// time the range radio selection changes.
        /// </summary>
        void UpdateUI()
        {
            this.txtRange.Enabled = !ExportAll;
        }
        #endregion
        #region Designer

        /// <summary>
        /// Disposes the designer components container when it exists, then lets the base form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Builds the controls and wires the events. Cancel has DialogResult Cancel and is the
        /// form's CancelButton, so it closes the dialog with no extra code, while Enter goes to
        /// btnExport as the AcceptButton.
        /// </summary>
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
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlFilename = new DevExpress.XtraEditors.LabelControl();
            this.labelControlPrefix = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.rgRange = new DevExpress.XtraEditors.RadioGroup();
            this.txtRange = new DevExpress.XtraEditors.TextEdit();
            this.labelControlRange = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.rgPage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgFileType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxUseNote.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editExportFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgRange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRange.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(414, 310);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 5;
            this.btnExport.Text = "Export";
            this.btnExport.Click += btnExport_Click;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(333, 310);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // rgPage
            // 
            this.rgPage.Location = new System.Drawing.Point(103, 52);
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
            this.rgFileType.Location = new System.Drawing.Point(103, 94);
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
            // 
            // cbxUseNote
            // 
            this.cbxUseNote.Location = new System.Drawing.Point(27, 222);
            this.cbxUseNote.Name = "cbxUseNote";
            this.cbxUseNote.Properties.Caption = "Slide Notes Text for Name";
            this.cbxUseNote.Size = new System.Drawing.Size(159, 20);
            this.cbxUseNote.TabIndex = 3;
            // 
            // cbxNumber
            // 
            this.cbxNumber.Location = new System.Drawing.Point(27, 268);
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
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(27, 60);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(63, 13);
            this.labelControl2.TabIndex = 8;
            this.labelControl2.Text = "Page Export:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(27, 106);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(47, 13);
            this.labelControl3.TabIndex = 9;
            this.labelControl3.Text = "File Type:";
            // 
            // labelControlFilename
            // 
            this.labelControlFilename.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F);
            this.labelControlFilename.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelControlFilename.Appearance.Options.UseFont = true;
            this.labelControlFilename.Appearance.Options.UseForeColor = true;
            this.labelControlFilename.Location = new System.Drawing.Point(52, 245);
            this.labelControlFilename.Name = "labelControlFilename";
            this.labelControlFilename.Size = new System.Drawing.Size(237, 11);
            this.labelControlFilename.TabIndex = 10;
            this.labelControlFilename.Text = "When exported your slide note will become your filename";
            // 
            // labelControlPrefix
            // 
            this.labelControlPrefix.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F);
            this.labelControlPrefix.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelControlPrefix.Appearance.Options.UseFont = true;
            this.labelControlPrefix.Appearance.Options.UseForeColor = true;
            this.labelControlPrefix.Location = new System.Drawing.Point(52, 290);
            this.labelControlPrefix.Name = "labelControlPrefix";
            this.labelControlPrefix.Size = new System.Drawing.Size(204, 11);
            this.labelControlPrefix.TabIndex = 11;
            this.labelControlPrefix.Text = "This will add a slide position prior to the file name";
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F);
            this.labelControl6.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelControl6.Appearance.Options.UseFont = true;
            this.labelControl6.Appearance.Options.UseForeColor = true;
            this.labelControl6.Location = new System.Drawing.Point(52, 303);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(90, 11);
            this.labelControl6.TabIndex = 12;
            this.labelControl6.Text = "ex: 1-Doubles, 2-Trips";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(27, 179);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(70, 13);
            this.labelControl7.TabIndex = 13;
            this.labelControl7.Text = "Export Range:";
            // 
            // rgRange
            // 
            this.rgRange.EditValue = "all";
            this.rgRange.Location = new System.Drawing.Point(103, 171);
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
            this.txtRange.Location = new System.Drawing.Point(331, 171);
            this.txtRange.Name = "txtRange";
            this.txtRange.Size = new System.Drawing.Size(158, 20);
            this.txtRange.TabIndex = 15;
            // 
            // labelControlRange
            // 
            this.labelControlRange.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F);
            this.labelControlRange.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelControlRange.Appearance.Options.UseFont = true;
            this.labelControlRange.Appearance.Options.UseForeColor = true;
            this.labelControlRange.Appearance.Options.UseTextOptions = true;
            this.labelControlRange.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelControlRange.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControlRange.Location = new System.Drawing.Point(331, 204);
            this.labelControlRange.Name = "labelControlRange";
            this.labelControlRange.Size = new System.Drawing.Size(158, 33);
            this.labelControlRange.TabIndex = 16;
            this.labelControlRange.Text = "Type slide numbers and/or slide ranges separated by commas.  For example: 1, 3, 5" +
    "-12";
            // 
            // ExportForm
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(511, 356);
            this.Controls.Add(this.labelControlRange);
            this.Controls.Add(this.txtRange);
            this.Controls.Add(this.rgRange);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.labelControlPrefix);
            this.Controls.Add(this.labelControlFilename);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl2);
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
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Options";
            ((System.ComponentModel.ISupportInitialize)(this.rgPage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgFileType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxUseNote.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editExportFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgRange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRange.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
