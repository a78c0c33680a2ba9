using System.Drawing;
using System.Windows.Forms;
using MileNor.Core.TwoMinuteWarning;

namespace MileNor.Forms
{
    /// <summary>
    /// Feedback on one play that Two Minute Warning analysed: the comments entered, sent with the job, play and
    /// sender that the panel gives. Written from the Hudl and QwikCut panels' calls; no file held it.
    /// </summary>
    public class TwoMinuteWarningFeedback : Form
    {
        private readonly string jobId;
        private readonly string playId;
        private readonly string submittedBy;
        private readonly TextBox textBoxComments = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };

        public TwoMinuteWarningFeedback(string jobId, string playId, string submittedBy)
        {
            this.jobId = jobId;
            this.playId = playId;
            this.submittedBy = submittedBy;
            Text = "Two Minute Warning Feedback";
            ClientSize = new Size(400, 240);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var ok = new Button { Text = "Send", Name = "btnOk" };
            ok.Click += (s, e) =>
            {
                if (!string.IsNullOrWhiteSpace(textBoxComments.Text)) DialogResult = DialogResult.OK;
            };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(textBoxComments);
            Controls.Add(new Label { Text = "Comments:", Dock = DockStyle.Top });
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        public Feedback Feedback => new Feedback { JobId = jobId, PlayId = playId, SubmittedBy = submittedBy, Comments = textBoxComments.Text };
    }
}
