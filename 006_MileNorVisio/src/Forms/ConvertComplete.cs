using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MileNor.Core.Forms
{
    /// <summary>
    /// Tells that a Visio playbook was converted into a PowerPoint presentation on a template: the
    /// original file, the template and the file written, and opens the written file's folder. Written
    /// from its caller (VisioPlayBook's ConvertToPowerPoint); no file of the project held it.
    /// </summary>
    public class ConvertComplete : Form
    {
        private readonly Label label;

        public ConvertComplete()
        {
            label = new Label { Location = new Point(12, 12), Size = new Size(420, 80) };
            var openFolder = new Button { Text = "Open Folder", Location = new Point(256, 100), Size = new Size(88, 26) };
            openFolder.Click += (s, e) => Process.Start(Path.GetDirectoryName(OutputFile));
            var ok = new Button { Text = "OK", Location = new Point(350, 100), Size = new Size(82, 26), DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { label, openFolder, ok });
            AcceptButton = ok;
            ClientSize = new Size(444, 138);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Converted to PowerPoint";
        }

        public string OriginalFile { get; set; }
        public string TemplateName { get; set; }
        public string OutputFile { get; set; }

        protected override void OnShown(System.EventArgs e)
        {
            label.Text = $"{Path.GetFileName(OriginalFile)} has been converted on template {Path.GetFileNameWithoutExtension(TemplateName)}.\r\n\r\nWritten to {OutputFile}.";
            base.OnShown(e);
        }
    }
}
