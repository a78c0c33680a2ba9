/*
 * Gathers the settings of a Two Minute Warning job in a fixed dialog and exposes them as read-only
 * properties; JobName is also settable so the caller can prefill it. The Create button runs
 * Accept, which closes with OK only when the entries are complete; otherwise the dialog stays
 * open. The hasSelection flag decides whether the all-plays choice can be changed: without a
 * selection it is forced on.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Forms
{
    /// <summary>
    /// A Two Minute Warning analysis job for the folder's plays: its name, league, which side the analysis is
    /// for, the email its reports go to (when reports are made), and all the plays or the selected ones.
    /// Written from the Hudl and QwikCut panels' calls; no file held it.
    /// </summary>
    public class TwoMinuteWarningCreateJob : Form
    {
        private readonly TextBox textBoxName = new TextBox { Width = 260 };
        private readonly TextBox textBoxLeague = new TextBox { Width = 260 };
        /// <summary>
        /// DropDownList allows only Offense or Defense, and index 0 is selected in the constructor,
        /// so AnalysisFor starts as Offense.
        /// </summary>
        private readonly ComboBox comboAnalysisFor = new ComboBox { Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox checkCreateReports = new CheckBox { Text = "Create reports", AutoSize = true, Checked = true };
        private readonly TextBox textBoxEmail = new TextBox { Width = 260 };
        private readonly CheckBox checkAllRecords = new CheckBox { Text = "Analyze all plays (not only the selected ones)", AutoSize = true };

        public TwoMinuteWarningCreateJob(bool hasSelection)
        {
            Text = "Create Two Minute Warning Job";
            ClientSize = new Size(380, 240);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            comboAnalysisFor.Items.AddRange(new object[] { "Offense", "Defense" });
            comboAnalysisFor.SelectedIndex = 0;
            // With no selection the box is checked and disabled, so AnalyzeAllRecords is true;
            // with a selection it starts unchecked and the user can turn it on.
            checkAllRecords.Checked = !hasSelection;
            checkAllRecords.Enabled = hasSelection;
            // The email box follows the reports box. Both start checked and enabled, since this
            // handler is wired after Checked = true and runs only on later changes.
            checkCreateReports.CheckedChanged += (s, e) => textBoxEmail.Enabled = checkCreateReports.Checked;

            // This button has no DialogResult: pressing it, or Enter as AcceptButton, calls
            // Accept, which decides whether the dialog closes.
            var ok = new Button { Text = "Create", Name = "btnOk" };
            ok.Click += (s, e) => Accept();
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            AddRow(panel, new Label { Text = "Job name:", Width = 80 }, textBoxName);
            AddRow(panel, new Label { Text = "League:", Width = 80 }, textBoxLeague);
            AddRow(panel, new Label { Text = "Analysis for:", Width = 80 }, comboAnalysisFor);
            AddRow(panel, checkCreateReports);
            AddRow(panel, new Label { Text = "Email:", Width = 80 }, textBoxEmail);
            AddRow(panel, checkAllRecords);
            AddRow(panel, ok, cancel);
            Controls.Add(panel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string JobName
        {
            get { return textBoxName.Text; }
            set { textBoxName.Text = value; }
        }

        public string League => textBoxLeague.Text;
        public string AnalysisFor => comboAnalysisFor.SelectedItem as string;
        public bool CreateReports => checkCreateReports.Checked;
        public string Email => textBoxEmail.Text;
        public bool AnalyzeAllRecords => checkAllRecords.Checked;

        /// <summary>A job needs its name, and an email when reports are made.</summary>
        private void Accept()
        {
            // Whitespace-only text counts as empty, and with reports off the email may be blank.
            // Returning without setting DialogResult leaves the dialog open, with no message
            // shown.
            if (string.IsNullOrWhiteSpace(JobName) || (CreateReports && string.IsNullOrWhiteSpace(Email))) return;
            DialogResult = DialogResult.OK;
        }

        private static void AddRow(FlowLayoutPanel panel, params Control[] controls)
        {
            panel.Controls.AddRange(controls);
            // The flow break after the last control ends the row. Every call passes at least one
            // control, which Last requires.
            panel.SetFlowBreak(controls.Last(), true);
        }
    }
}
