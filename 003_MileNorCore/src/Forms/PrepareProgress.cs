using System.Drawing;
using System.Windows.Forms;

namespace MileNor.Core.Forms
{
    /// <summary>
    /// Progress of preparing a playbook for presenting or converting it: a title made from
    /// TitleFormat and the video count, the file now worked on, and a bar that PerformStep moves
    /// one step over the files, the videos and the closing step.
    /// </summary>
    public class PrepareProgress : Form
    {
        private readonly Label labelTitle;
        private readonly Label labelFileName;
        private readonly ProgressBar progressBar;
        private string titleFormat = "Preparing {0} files...";
        private int fileCount;
        private int videoCount;

        public PrepareProgress()
        {
            labelTitle = new Label { Location = new Point(12, 12), Size = new Size(360, 20) };
            labelFileName = new Label { Location = new Point(12, 36), Size = new Size(360, 20), AutoEllipsis = true };
            progressBar = new ProgressBar { Location = new Point(12, 62), Size = new Size(360, 20), Minimum = 0, Maximum = 1, Step = 1 };
            Controls.AddRange(new Control[] { labelTitle, labelFileName, progressBar });
            ClientSize = new Size(384, 96);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Preparing";
            UpdateTitle();
        }

        public string TitleFormat
        {
            get { return titleFormat; }
            set { titleFormat = value; UpdateTitle(); }
        }

        public string FileName
        {
            get { return labelFileName.Text; }
            set { labelFileName.Text = value; }
        }

        public int FileCount
        {
            get { return fileCount; }
            set { fileCount = value; UpdateMaximum(); UpdateTitle(); }
        }

        public int VideoCount
        {
            get { return videoCount; }
            set { videoCount = value; UpdateMaximum(); UpdateTitle(); }
        }

        public void PerformStep()
        {
            if (progressBar.Value < progressBar.Maximum)
            {
                progressBar.PerformStep();
            }
            Refresh();
        }

        private void UpdateMaximum()
        {
            progressBar.Maximum = fileCount + videoCount + 1;
        }

        private void UpdateTitle()
        {
            labelTitle.Text = string.Format(titleFormat, videoCount > 0 ? videoCount : fileCount);
        }
    }
}
