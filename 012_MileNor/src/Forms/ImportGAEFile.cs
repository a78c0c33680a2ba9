/*
 * Lets the user pick a .json file, by typing the path or by browsing. Import is enabled only while
 * the text box names an existing file. That check runs on every text change, whether the text
 * comes from typing, from Browse or from the FileToImport setter. Import and Cancel close the form
 * through their DialogResult, and the caller reads FileToImport.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MileNor.Forms
{
    /// <summary>
    /// Picks the Go Army Edge playbook file (.json) to import. Written from the add-in module's call; no file
    /// of the project held it.
    /// </summary>
    public class ImportGAEFile : Form
    {
        private readonly TextBox textBoxFile = new TextBox { Width = 340 };
        /// <summary>
        /// Starts disabled because the empty text names no file.
        /// </summary>
        private readonly Button btnImport = new Button { Text = "Import", DialogResult = DialogResult.OK, Enabled = false };

        public ImportGAEFile()
        {
            Text = "Import Go Army Edge File";
            ClientSize = new Size(460, 80);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var browse = new Button { Text = "...", Width = 30 };
            browse.Click += (s, e) => Browse();
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // File.Exists gives false for empty or malformed paths instead of throwing.
            textBoxFile.TextChanged += (s, e) => btnImport.Enabled = File.Exists(FileToImport);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            panel.Controls.AddRange(new Control[] { textBoxFile, browse });
            panel.SetFlowBreak(browse, true);
            panel.Controls.AddRange(new Control[] { btnImport, cancel });
            Controls.Add(panel);
            AcceptButton = btnImport;
            CancelButton = cancel;
        }

        public string FileToImport
        {
            get { return textBoxFile.Text; }
            set { textBoxFile.Text = value; }
        }

        private void Browse()
        {
            using (var dialog = new OpenFileDialog { Filter = "Go Army Edge Playbook|*.json", FileName = FileToImport })
            {
                // On Cancel the path already in the text box is kept.
                if (dialog.ShowDialog(this) == DialogResult.OK) FileToImport = dialog.FileName;
            }
        }
    }
}
