/*
 * Fills the controls from the saved ExportPlayDataSettings, creating and storing them first if
 * there are none. Without a selection, "all plays" is forced on and locked. Export checks the
 * name, creates the folder, writes the choices back, saves, and closes with OK. The caller then
 * reads ExportFullPath and the three flags. The export name is not saved, so the caller sets it
 * through ExportName.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Forms
{
    /// <summary>
    /// Where and how the partner panels export their play data to Excel: the workbook's name and folder, all or
    /// the selected plays, all columns or the chosen ones, and display names or field keys as headers. The
    /// choices are kept in the settings' ExportPlayDataSettings. Written from its callers; no file held it.
    /// </summary>
    public class PlayDataExport : Form
    {
        private readonly TextBox textBoxName = new TextBox { Width = 260 };
        private readonly TextBox textBoxFolder = new TextBox { Width = 260 };
        private readonly CheckBox checkAllRecords = new CheckBox { Text = "Export all plays (not only the selected ones)", AutoSize = true };
        private readonly CheckBox checkAllColumns = new CheckBox { Text = "Export all columns", AutoSize = true };
        private readonly CheckBox checkFieldName = new CheckBox { Text = "Column headers show the field names", AutoSize = true };

        public PlayDataExport(bool hasSelection)
        {
            Text = "Export Play Data";
            ClientSize = new Size(420, 210);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            // Storing the new object here is what lets Accept read the settings without a null
            // check.
            var settings = Settings.Default.ExportPlayDataSettings ?? (Settings.Default.ExportPlayDataSettings = new ExportPlayDataSettings());
            textBoxFolder.Text = settings.PlayDataFolder;
            // With no selection, all plays is the only possible choice, so it is checked whatever
            // was saved.
            checkAllRecords.Checked = settings.ExportAllRecords || !hasSelection;
            // Enabled only with a selection, so the user cannot uncheck it when nothing is
            // selected.
            checkAllRecords.Enabled = hasSelection;
            checkAllColumns.Checked = settings.ExportAllColumns;
            checkFieldName.Checked = settings.ExportFieldName;

            var browse = new Button { Text = "...", Width = 30 };
            browse.Click += (s, e) =>
            {
                using (var dialog = new FolderBrowserDialog { SelectedPath = textBoxFolder.Text })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK) textBoxFolder.Text = dialog.SelectedPath;
                }
            };
            // No DialogResult here, so Accept can keep the form open by returning.
            var ok = new Button { Text = "Export", Name = "btnOk" };
            ok.Click += (s, e) => Accept();
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            AddRow(panel, new Label { Text = "Name:", Width = 60 }, textBoxName);
            AddRow(panel, new Label { Text = "Folder:", Width = 60 }, textBoxFolder, browse);
            AddRow(panel, checkAllRecords);
            AddRow(panel, checkAllColumns);
            AddRow(panel, checkFieldName);
            AddRow(panel, ok, cancel);
            Controls.Add(panel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string ExportName
        {
            get { return textBoxName.Text; }
            set { textBoxName.Text = value; }
        }

        /// <summary>The workbook written: the name in the folder, as .xlsx.</summary>
        public string ExportFullPath => Path.Combine(textBoxFolder.Text, ExportName + ".xlsx");

        public bool ExportAllRecords => checkAllRecords.Checked;
        public bool ExportAllColumns => checkAllColumns.Checked;
        public bool ExportFieldName => checkFieldName.Checked;

        private void Accept()
        {
            // A blank name makes the click do nothing, with no message.
            if (string.IsNullOrWhiteSpace(ExportName)) return;
            // Creates missing parent folders too, and does nothing when the folder already exists.
            Directory.CreateDirectory(textBoxFolder.Text);
            var settings = Settings.Default.ExportPlayDataSettings;
            settings.PlayDataFolder = textBoxFolder.Text;
            settings.ExportAllRecords = ExportAllRecords;
            settings.ExportAllColumns = ExportAllColumns;
            settings.ExportFieldName = ExportFieldName;
            // Saves only the folder and the three choices, not the name.
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
        }

        private static void AddRow(FlowLayoutPanel panel, params Control[] controls)
        {
            panel.Controls.AddRange(controls);
            panel.SetFlowBreak(controls.Last(), true);
        }
    }
}
