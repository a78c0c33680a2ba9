/*
 * A modal dialog that collects Excel export choices: an output path, which of four columns to
 * include, and either all pages or a typed range. TryGetOptions creates the form, hands it the
 * source path and shows it; only when the dialog ends with OK does it copy ResolvedOutputFile,
 * Range and the four check states into an ExportToExcelOptions. OnLoad fills in a default path
 * from the source's base name and the remembered folder, and restores the column choices from the
 * shared settings. btnExport_Click validates, normalizes the path, asks about overwriting, saves
 * the choices back to the settings and then sets OK.
 */
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Models.Export;
using MileNor.Core.Structs;
using MileNor.Playbook.Interfaces;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace MileNor.Playbook.Forms
{
    /// <summary>
    /// Export to Excel dialog. The user picks which columns to include, a page range,
    /// and an output file; the data is captured into an <see cref="ExportToExcelOptions"/>.
    /// </summary>
    public class ExportToExcelForm : XtraForm
    {
        /// <summary>
        /// Static, so it is resolved once per type and shared by every instance; the choices
        /// written in btnExport_Click reach later dialogs through it.
        /// </summary>
        private static readonly IPlaybookSettings _settings = ServiceRegistry.Get<IPlaybookSettings>();

        /// <summary>
        /// Set by TryGetOptions before ShowDialog, so OnLoad can use it to build the default file
        /// name.
        /// </summary>
        private string _sourceFile;
        /// <summary>
        /// Holds the path picked in the save dialog when that file already existed. btnExport_Click
        /// skips its own overwrite question for this exact path.
        /// </summary>
        private string _overwriteConfirmedFile;

        private DevExpress.XtraEditors.SimpleButton btnExport;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.ButtonEdit editOutputFile;
        private DevExpress.XtraEditors.LabelControl lblOutputFile;
        private DevExpress.XtraEditors.LabelControl lblColumns;
        private DevExpress.XtraEditors.CheckEdit cbxName;
        private DevExpress.XtraEditors.CheckEdit cbxTitle;
        private DevExpress.XtraEditors.CheckEdit cbxFileName;
        private DevExpress.XtraEditors.CheckEdit cbxFullPath;
        private DevExpress.XtraEditors.LabelControl lblExportRange;
        private DevExpress.XtraEditors.RadioGroup rgRange;
        private DevExpress.XtraEditors.TextEdit txtRange;
        private DevExpress.XtraEditors.LabelControl lblRange;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private ExportToExcelForm() => InitializeComponent();

        /// <summary>
        /// Shows the dialog and, on OK, returns the captured options.
        /// </summary>
        public static bool TryGetOptions(string sourceFile, out ExportToExcelOptions options)
        {
            using (var form = new ExportToExcelForm())
            {
                // The out parameter must be assigned on every path, so it is null when the user
                // cancels.
                options = null;
                form._sourceFile = sourceFile;
                // btnCancel carries DialogResult.Cancel and is the form's CancelButton, so
                // pressing Esc or Cancel returns false here.
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                // Reads the controls while the form is still inside the using block, before it is
                // disposed.
                options = new ExportToExcelOptions()
                {
                    SourceFile = sourceFile,
                    OutputFile = form.ResolvedOutputFile,
                    Range = form.Range,
                    IncludeName = form.cbxName.Checked,
                    IncludeTitle = form.cbxTitle.Checked,
                    IncludeFileName = form.cbxFileName.Checked,
                    IncludeFullPath = form.cbxFullPath.Checked
                };
                return true;
            }
        }

        /// <summary>
        /// Creates and stores an empty settings object on first use, so callers never get null.
        /// </summary>
        private ExportToExcelSettings ExcelSettings
        {
            get
            {
                if (_settings.ExportToExcelSettings == null)
                    _settings.ExportToExcelSettings = new ExportToExcelSettings();

                return _settings.ExportToExcelSettings;
            }
        }

        private string OutputFile
        {
            // Returns the text trimmed, or null when the editor is empty or holds something other
            // than a string.
            get => (editOutputFile.EditValue as string)?.Trim();
            set => editOutputFile.EditValue = value;
        }

        /// <summary>
        /// "all" matches the value of the first RadioGroupItem in InitializeComponent. Any other
        /// value, including "range", counts as a custom range.
        /// </summary>
        private bool ExportAll => (rgRange.EditValue as string) == "all";

        private string ResolvedOutputFile { get; set; }

        /// <summary>
        /// Null means export everything; otherwise it holds the indexes parsed from txtRange.
        /// </summary>
        private int[] Range { get; set; }

        /// <summary>
        /// Uses the last export folder only if it is set and still exists; otherwise it falls back
        /// to the app documents path.
        /// </summary>
        private string DefaultFolder
        {
            get
            {
                string lastFolder = ExcelSettings.LastFolder;
                return (!string.IsNullOrEmpty(lastFolder) && Directory.Exists(lastFolder))
                    ? lastFolder
                    : ServiceRegistry.AddInEnvironment.AppDocumentsPath;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var uiText = ServiceRegistry.Get<IPlaybookUIController>().ExportUIText;
            cbxName.Text = uiText.ExcelNameColumn;
            lblRange.Text = uiText.LblRange;

            // For example, "C:\decks\Q1 Plan.pptx" gives "Q1 Plan". A null, blank or
            // extension-only source gives "Export".
            string baseName = Path.GetFileNameWithoutExtension(_sourceFile ?? string.Empty);
            if (string.IsNullOrWhiteSpace(baseName))
            {
                baseName = "Export";
            }
            OutputFile = Path.Combine(DefaultFolder, FileHelper.MakeValidFileName(baseName, "_") + ".xlsx");

            cbxName.Checked = ExcelSettings.IncludeName;
            cbxTitle.Checked = ExcelSettings.IncludeTitle;
            cbxFileName.Checked = ExcelSettings.IncludeFileName;
            cbxFullPath.Checked = ExcelSettings.IncludeFullPath;

            // Sets the range box's enabled state to match the initial radio value "all".
            UpdateUI();
        }

        private void UpdateUI()
        {
            txtRange.Enabled = !ExportAll;
        }

        private void editOutputFile_Properties_ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                using (var msg = new SaveFileDialog())
                {
                    msg.DefaultExt = ".xlsx";
                    msg.Filter = OfficeSettingTypes.GetFilterByExtension(".xlsx");
                    string currentFile = OutputFile;
                    // The browse dialog opens in the folder of the typed path if that folder
                    // exists, otherwise in DefaultFolder.
                    string currentFolder = string.IsNullOrEmpty(currentFile) ? null : Path.GetDirectoryName(currentFile);
                    msg.InitialDirectory = (!string.IsNullOrEmpty(currentFolder) && Directory.Exists(currentFolder))
                        ? currentFolder
                        : DefaultFolder;
                    msg.FileName = string.IsNullOrEmpty(currentFile) ? string.Empty : Path.GetFileName(currentFile);

                    if (msg.ShowDialog(this) == DialogResult.OK)
                    {
                        OutputFile = msg.FileName;
                        // The path is remembered only if the file already existed when it was
                        // picked.
                        _overwriteConfirmedFile = File.Exists(msg.FileName) ? msg.FileName : null;
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error with SaveFileDialog", ex);
            }
        }

        private void rgRange_Properties_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void cbxColumn_CheckedChanged(object sender, EventArgs e)
        {
            // This only refreshes the range box. The at-least-one-column rule is checked when
            // Export is clicked.
            UpdateUI();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            string file = OutputFile;
            // Checks run in a fixed order: file name, then columns, then range. Each failure shows
            // a warning and returns, leaving the dialog open.
            if (string.IsNullOrWhiteSpace(file))
            {
                XtraMessageBox.Show(this, "Enter a file name for the Excel file.", "No file",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!cbxName.Checked && !cbxTitle.Checked && !cbxFileName.Checked && !cbxFullPath.Checked)
            {
                XtraMessageBox.Show(this, "Select at least one column to export.", "No columns",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Cleared first so that a range from an earlier attempt never carries over into an
            // "All" export.
            Range = null;
            if (!ExportAll)
            {
                // int.MaxValue is passed as the second argument. Text that fails to parse keeps
                // the dialog open.
                if (!ExportRange.TryGetPageRange(txtRange.Text ?? string.Empty, int.MaxValue, out int[] slideIndexes))
                {
                    XtraMessageBox.Show(this, "Invalid range, please check the range and try again.", "Invalid range",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                Range = slideIndexes;
            }

            try
            {
                file = FileHelper.EnsureExtension(file, ".xlsx");
                // A bare name such as "report.xlsx" has no directory part, so it is placed in
                // DefaultFolder.
                if (string.IsNullOrEmpty(Path.GetDirectoryName(file)))
                {
                    file = Path.Combine(DefaultFolder, file);
                }

                string outputFolder = Path.GetDirectoryName(file);
                if (!Directory.Exists(outputFolder))
                {
                    // The folder is created before the overwrite question, so it remains even if
                    // the user then answers No.
                    Directory.CreateDirectory(outputFolder);
                }

                // The case-insensitive match means only a path chosen through the save dialog
                // skips this prompt. A typed path, or one edited after browsing, is asked about.
                if (File.Exists(file) && !string.Equals(file, _overwriteConfirmedFile, StringComparison.OrdinalIgnoreCase))
                {
                    var result = XtraMessageBox.Show(this, Path.GetFileName(file) + " already exists.  Do you want to replace it?",
                        "Confirm Overwrite", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result != DialogResult.Yes) return;
                }

                // Set only after every check has passed, which is why TryGetOptions reads it only
                // on OK.
                ResolvedOutputFile = file;

                ExcelSettings.IncludeName = cbxName.Checked;
                ExcelSettings.IncludeTitle = cbxTitle.Checked;
                ExcelSettings.IncludeFileName = cbxFileName.Checked;
                ExcelSettings.IncludeFullPath = cbxFullPath.Checked;
                // This folder becomes DefaultFolder the next time the dialog opens.
                ExcelSettings.LastFolder = outputFolder;
                _settings.Save();

                // Setting DialogResult ends ShowDialog in TryGetOptions with OK.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Failures in path handling, folder creation or saving the settings are reported
                // here, and the dialog stays open without OK.
                ServiceRegistry.MessageService.HandleException("An error occurred preparing the Excel export.", ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Export is the AcceptButton, so pressing Enter runs the same validation as clicking it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportToExcelForm));
            this.btnExport = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.editOutputFile = new DevExpress.XtraEditors.ButtonEdit();
            this.lblOutputFile = new DevExpress.XtraEditors.LabelControl();
            this.lblColumns = new DevExpress.XtraEditors.LabelControl();
            this.cbxName = new DevExpress.XtraEditors.CheckEdit();
            this.cbxTitle = new DevExpress.XtraEditors.CheckEdit();
            this.cbxFileName = new DevExpress.XtraEditors.CheckEdit();
            this.cbxFullPath = new DevExpress.XtraEditors.CheckEdit();
            this.lblExportRange = new DevExpress.XtraEditors.LabelControl();
            this.rgRange = new DevExpress.XtraEditors.RadioGroup();
            this.txtRange = new DevExpress.XtraEditors.TextEdit();
            this.lblRange = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.editOutputFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxTitle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxFileName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxFullPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgRange.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRange.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(412, 254);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 12;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(331, 254);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            // 
            // editOutputFile
            // 
            this.editOutputFile.Location = new System.Drawing.Point(98, 12);
            this.editOutputFile.Name = "editOutputFile";
            this.editOutputFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.editOutputFile.Properties.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.editOutputFile_Properties_ButtonPressed);
            this.editOutputFile.Size = new System.Drawing.Size(391, 20);
            this.editOutputFile.TabIndex = 0;
            // 
            // lblOutputFile
            // 
            this.lblOutputFile.Location = new System.Drawing.Point(27, 15);
            this.lblOutputFile.Name = "lblOutputFile";
            this.lblOutputFile.Size = new System.Drawing.Size(20, 13);
            this.lblOutputFile.TabIndex = 14;
            this.lblOutputFile.Text = "File:";
            // 
            // lblColumns
            // 
            this.lblColumns.Location = new System.Drawing.Point(27, 52);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Size = new System.Drawing.Size(44, 13);
            this.lblColumns.TabIndex = 15;
            this.lblColumns.Text = "Columns:";
            // 
            // cbxName
            // 
            this.cbxName.Location = new System.Drawing.Point(96, 49);
            this.cbxName.Name = "cbxName";
            this.cbxName.Properties.Caption = "Slide Name";
            this.cbxName.Size = new System.Drawing.Size(180, 20);
            this.cbxName.TabIndex = 1;
            this.cbxName.CheckedChanged += new System.EventHandler(this.cbxColumn_CheckedChanged);
            // 
            // cbxTitle
            // 
            this.cbxTitle.Location = new System.Drawing.Point(96, 74);
            this.cbxTitle.Name = "cbxTitle";
            this.cbxTitle.Properties.Caption = "Title (playbooks)";
            this.cbxTitle.Size = new System.Drawing.Size(180, 20);
            this.cbxTitle.TabIndex = 3;
            this.cbxTitle.CheckedChanged += new System.EventHandler(this.cbxColumn_CheckedChanged);
            // 
            // cbxFileName
            // 
            this.cbxFileName.Location = new System.Drawing.Point(96, 99);
            this.cbxFileName.Name = "cbxFileName";
            this.cbxFileName.Properties.Caption = "File Name";
            this.cbxFileName.Size = new System.Drawing.Size(180, 20);
            this.cbxFileName.TabIndex = 5;
            this.cbxFileName.CheckedChanged += new System.EventHandler(this.cbxColumn_CheckedChanged);
            // 
            // cbxFullPath
            // 
            this.cbxFullPath.Location = new System.Drawing.Point(96, 124);
            this.cbxFullPath.Name = "cbxFullPath";
            this.cbxFullPath.Properties.Caption = "Full Path";
            this.cbxFullPath.Size = new System.Drawing.Size(180, 20);
            this.cbxFullPath.TabIndex = 7;
            this.cbxFullPath.CheckedChanged += new System.EventHandler(this.cbxColumn_CheckedChanged);
            // 
            // lblExportRange
            // 
            this.lblExportRange.Location = new System.Drawing.Point(27, 170);
            this.lblExportRange.Name = "lblExportRange";
            this.lblExportRange.Size = new System.Drawing.Size(70, 13);
            this.lblExportRange.TabIndex = 17;
            this.lblExportRange.Text = "Export Range:";
            // 
            // rgRange
            // 
            this.rgRange.EditValue = "all";
            this.rgRange.Location = new System.Drawing.Point(92, 162);
            this.rgRange.Name = "rgRange";
            this.rgRange.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgRange.Properties.Appearance.Options.UseBackColor = true;
            this.rgRange.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgRange.Properties.Columns = 2;
            this.rgRange.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("all", "All"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("range", "Range")});
            this.rgRange.Properties.SelectedIndexChanged += new System.EventHandler(this.rgRange_Properties_SelectedIndexChanged);
            this.rgRange.Size = new System.Drawing.Size(233, 30);
            this.rgRange.TabIndex = 9;
            // 
            // txtRange
            // 
            this.txtRange.Location = new System.Drawing.Point(331, 167);
            this.txtRange.Name = "txtRange";
            this.txtRange.Size = new System.Drawing.Size(158, 20);
            this.txtRange.TabIndex = 10;
            // 
            // lblRange
            // 
            this.lblRange.Appearance.Font = new System.Drawing.Font("Tahoma", 6.75F);
            this.lblRange.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblRange.Appearance.Options.UseFont = true;
            this.lblRange.Appearance.Options.UseForeColor = true;
            this.lblRange.Appearance.Options.UseTextOptions = true;
            this.lblRange.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblRange.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblRange.Location = new System.Drawing.Point(331, 200);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(158, 33);
            this.lblRange.TabIndex = 18;
            this.lblRange.Text = "Type slide numbers and/or slide ranges separated by commas.  For example: 1, 3, 5-" +
                "12";
            // 
            // ExportToExcelForm
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(511, 292);
            this.Controls.Add(this.lblRange);
            this.Controls.Add(this.txtRange);
            this.Controls.Add(this.rgRange);
            this.Controls.Add(this.lblExportRange);
            this.Controls.Add(this.cbxFullPath);
            this.Controls.Add(this.cbxFileName);
            this.Controls.Add(this.cbxTitle);
            this.Controls.Add(this.cbxName);
            this.Controls.Add(this.lblColumns);
            this.Controls.Add(this.lblOutputFile);
            this.Controls.Add(this.editOutputFile);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnExport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("ExportToExcelForm.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportToExcelForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export to Excel";
            ((System.ComponentModel.ISupportInitialize)(this.editOutputFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxTitle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxFileName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxFullPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rgRange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRange.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
