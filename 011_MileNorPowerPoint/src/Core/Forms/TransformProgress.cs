using System.Drawing;
using System.Windows.Forms;

namespace MileNor.Core.Forms
{
    /// <summary>
    /// Progress of putting plays into a template's slots: the template's name, how many plays, and a bar
    /// that PerformStep moves one play on. Written from its callers; no file of the project held it.
    /// </summary>
    public class TransformProgress : Form
    {
        private readonly Label labelTitle;
        private readonly ProgressBar progressBar;
        private string templateName;

        public TransformProgress()
        {
            labelTitle = new Label { Location = new Point(12, 12), Size = new Size(360, 20), AutoEllipsis = true };
            progressBar = new ProgressBar { Location = new Point(12, 40), Size = new Size(360, 20), Minimum = 0, Maximum = 1, Step = 1 };
            Controls.AddRange(new Control[] { labelTitle, progressBar });
            ClientSize = new Size(384, 74);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Transforming";
        }

        public int PlayCount
        {
            get { return progressBar.Maximum; }
            set { progressBar.Maximum = value; UpdateTitle(); }
        }

        public string TemplateName
        {
            get { return templateName; }
            set { templateName = value; UpdateTitle(); }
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
            labelTitle.Text = $"Putting {progressBar.Maximum} plays into template {templateName}...";
        }
    }
}
