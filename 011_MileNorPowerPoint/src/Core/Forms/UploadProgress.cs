using System.Drawing;
using System.Windows.Forms;

namespace MileNor.Core.Forms
{
    /// <summary>
    /// Progress of exporting or uploading files: a title made from Format with the file count ({0}) and the
    /// folder ({1}), the file now worked on, and a bar that PerformStep moves one file on.
    /// Written from its callers; no file of the project held it.
    /// </summary>
    public class UploadProgress : Form
    {
        private readonly Label labelTitle;
        private readonly Label labelFileName;
        private readonly ProgressBar progressBar;
        private string format = "Exporting {0} files to {1}...";
        private string folder;

        public UploadProgress()
        {
            labelTitle = new Label { Location = new Point(12, 12), Size = new Size(360, 20), AutoEllipsis = true };
            labelFileName = new Label { Location = new Point(12, 36), Size = new Size(360, 20), AutoEllipsis = true };
            progressBar = new ProgressBar { Location = new Point(12, 62), Size = new Size(360, 20), Minimum = 0, Maximum = 0, Step = 1 };
            Controls.AddRange(new Control[] { labelTitle, labelFileName, progressBar });
            ClientSize = new Size(384, 96);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Exporting";
        }

        public string Format
        {
            get { return format; }
            set { format = value; UpdateTitle(); }
        }

        public string Folder
        {
            get { return folder; }
            set { folder = value; UpdateTitle(); }
        }

        public int FileCount
        {
            get { return progressBar.Maximum; }
            set { progressBar.Maximum = value; UpdateTitle(); }
        }

        public string FileName
        {
            get { return labelFileName.Text; }
            set { labelFileName.Text = value; Refresh(); }
        }

        public void PerformStep()
        {
            if (progressBar.Value < progressBar.Maximum)
            {
                progressBar.PerformStep();
            }
            Refresh();
        }

        private void UpdateTitle()
        {
            labelTitle.Text = string.Format(format, progressBar.Maximum, folder);
        }
    }
}
