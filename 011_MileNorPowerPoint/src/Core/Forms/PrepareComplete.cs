using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MileNor.Core.Forms
{
    /// <summary>
    /// Tells where a playbook prepared for offline presenting was written (the slide show copy, packed with
    /// its videos in a zip) and opens its folder. Written from its callers; no file of the project held it.
    /// </summary>
    public class PrepareComplete : Form
    {
        public PrepareComplete(string fileName, string saveFile, string hostType, string zipFile)
        {
            var label = new Label
            {
                Location = new Point(12, 12),
                Size = new Size(420, 80),
                Text = $"{fileName} has been prepared for presenting offline in {hostType}.\r\n\r\nCopy {Path.GetFileName(zipFile)} to the presenting machine, unzip it and open {saveFile}."
            };
            var openFolder = new Button { Text = "Open Folder", Location = new Point(256, 100), Size = new Size(88, 26) };
            openFolder.Click += (s, e) => Process.Start(Path.GetDirectoryName(zipFile));
            var ok = new Button { Text = "OK", Location = new Point(350, 100), Size = new Size(82, 26), DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { label, openFolder, ok });
            AcceptButton = ok;
            ClientSize = new Size(444, 138);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Prepared for Offline";
        }
    }
}
