/*
 * Builds the export options dialog in code and exposes it through one static entry point.
 * ShowExportForm fills the controls from the saved settings and shows the form. Only when it
 * closes with OK does it copy the radio choices back and save. btnExport_Click sets OK only after
 * the chosen path passes its check; Cancel or closing the window returns without saving.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.Core.Interfaces;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Asks where one playlist's play data goes (an Excel workbook) and how: field names or keys
    /// as the header, every record or the selected ones, every column or the column set's. The
    /// choices are saved to the partner's ExportPlayDataSettings, where the exporting page reads
    /// them.
    /// </summary>
    public class ExportGridDataForm : XtraForm
    {
        private ButtonEdit txtFile;
        private RadioGroup rgHeader;
        private RadioGroup rgRecords;
        private RadioGroup rgColumns;
        private SimpleButton btnExport;
        private SimpleButton btnCancel;

        /// <summary>
        /// Hidden constructor as the factory method should be used to run this form.
        /// </summary>
        private ExportGridDataForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the dialog filled from the last-used settings, with a workbook named after
        /// fileNamePrefix in the add-in's documents folder. Returns false when cancelled, leaving
        /// the settings untouched.
        /// </summary>
        public static bool ShowExportForm(IIntegrationDataSettings settings, string fileNamePrefix, out string filePath)
        {
            filePath = null;
            using (var exportForm = new ExportGridDataForm())
            {
                var playDataSettings = settings.ExportPlayDataSettings;
                // An empty prefix becomes "Play Data", and invalid name characters become
                // underscores, so "A/B" gives "A_B.xlsx".
                string fileName = FileHelper.MakeValidFileName(string.IsNullOrEmpty(fileNamePrefix) ? "Play Data" : fileNamePrefix, "_") + ".xlsx";
                exportForm.txtFile.Text = Path.Combine(ServiceRegistry.AddInEnvironment.AppDocumentsPath, fileName);
                // Index 0 of rgHeader and rgRecords means field names and all records, but
                // rgColumns runs the other way round: index 1 is All columns and 0 the column
                // definition. The reads after OK mirror these mappings exactly.
                exportForm.rgHeader.SelectedIndex = playDataSettings.ExportFieldName ? 0 : 1;
                exportForm.rgRecords.SelectedIndex = playDataSettings.ExportAllRecords ? 0 : 1;
                exportForm.rgColumns.SelectedIndex = playDataSettings.ExportAllColumns ? 1 : 0;

                if (exportForm.ShowDialog() != DialogResult.OK)
                    return false;

                filePath = exportForm.txtFile.Text;
                playDataSettings.ExportFieldName = exportForm.rgHeader.SelectedIndex == 0;
                playDataSettings.ExportAllRecords = exportForm.rgRecords.SelectedIndex == 0;
                playDataSettings.ExportAllColumns = exportForm.rgColumns.SelectedIndex == 1;
                settings.Save();
                return true;
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            string folder = Path.GetDirectoryName(txtFile.Text);
            // The folder must already exist, since nothing here creates it, and the path must end
            // in a file name; an existing file is accepted.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder) || string.IsNullOrEmpty(Path.GetFileName(txtFile.Text)))
            {
                XtraMessageBox.Show("Please select a file in an existing folder.", "Invalid File", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void txtFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Opens on the current name, and in its folder when that folder exists; a cancelled
            // dialog keeps the typed path.
            using (var dialog = new SaveFileDialog { Filter = "Excel Workbook (*.xlsx)|*.xlsx", FileName = Path.GetFileName(txtFile.Text) })
            {
                string folder = Path.GetDirectoryName(txtFile.Text);
                if (Directory.Exists(folder)) dialog.InitialDirectory = folder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    txtFile.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// Item values 0 and 1 equal the item indexes that ShowExportForm reads and writes.
        /// </summary>
        private static RadioGroup NewRadioGroup(string name, string first, string second)
        {
            var group = new RadioGroup { Name = name };
            group.Properties.BorderStyle = BorderStyles.NoBorder;
            group.Properties.Columns = 2;
            group.Properties.Items.AddRange(new[] { new RadioGroupItem(0, first), new RadioGroupItem(1, second) });
            return group;
        }

        /// <summary>
        /// Cells fill left to right in two columns (90 pixels for labels, the rest for editors), so
        /// each AddRow call makes one row; the button row then spans both columns.
        /// </summary>
        private void InitializeComponent()
        {
            txtFile = new ButtonEdit { Name = "txtFile" };
            txtFile.Properties.Buttons.AddRange(new[] { new EditorButton() });
            txtFile.Properties.ButtonClick += txtFile_ButtonClick;
            rgHeader = NewRadioGroup("rgHeader", "Names", "Keys");
            rgRecords = NewRadioGroup("rgRecords", "All", "Selected");
            rgColumns = NewRadioGroup("rgColumns", "Definition", "All");
            btnExport = new SimpleButton { Name = "btnExport", Text = "Export" };
            btnExport.Click += btnExport_Click;
            btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            void AddRow(string label, Control control)
            {
                layout.Controls.Add(new LabelControl { Text = label });
                control.Dock = DockStyle.Fill;
                layout.Controls.Add(control);
            }
            AddRow("File:", txtFile);
            AddRow("Header:", rgHeader);
            AddRow("Records:", rgRecords);
            AddRow("Columns:", rgColumns);
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnExport);
            layout.Controls.Add(buttons);
            layout.SetColumnSpan(buttons, 2);

            SuspendLayout();
            AcceptButton = btnExport;
            CancelButton = btnCancel;
            ClientSize = new Size(460, 210);
            Controls.Add(layout);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ExportGridDataForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Export Play Data";
            ResumeLayout(false);
        }
    }
}
