/*
 * Loads the service's groups into the checked list when the form first loads. Add stays disabled
 * until the title has a non-blank character. Add carries no DialogResult, so the form stays open
 * until AddFolder has called the service and set OK itself. Cancel closes without calling the
 * service, and NewFolderId stays 0.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.LearnToWin;

namespace MileNor.Forms
{
    /// <summary>
    /// Adds a LearnToWin folder: its title and the user groups that get it. OK creates it with the service;
    /// NewFolderId is then the new folder's id. Written from its caller; no file of the project held it.
    /// </summary>
    public class Learn2WinFolder : Form
    {
        private readonly TextBox textBoxTitle = new TextBox { Width = 260 };
        /// <summary>
        /// DisplayMember makes each Group show by its Name.
        /// </summary>
        private readonly CheckedListBox listGroups = new CheckedListBox { Width = 260, Height = 150, CheckOnClick = true, DisplayMember = "Name" };
        private readonly Button btnAdd = new Button { Text = "Add", Enabled = false };

        public Learn2WinFolder(string caption)
        {
            Text = caption;
            ClientSize = new Size(300, 260);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnAdd.Click += (s, e) => AddFolder();
            textBoxTitle.TextChanged += (s, e) => btnAdd.Enabled = !string.IsNullOrWhiteSpace(textBoxTitle.Text);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            panel.Controls.Add(new Label { Text = "Folder title:", AutoSize = true });
            panel.Controls.Add(textBoxTitle);
            panel.Controls.Add(new Label { Text = "Groups:", AutoSize = true });
            panel.Controls.Add(listGroups);
            panel.Controls.AddRange(new Control[] { btnAdd, cancel });
            Controls.Add(panel);
            AcceptButton = btnAdd;
            CancelButton = cancel;
        }

        /// <summary>
        /// Stays 0 unless AddFolder ran.
        /// </summary>
        public int NewFolderId { get; private set; }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // A null result from the service gives an empty group list.
            listGroups.Items.AddRange((LearnToWinAPIService.GetGroups() ?? new System.Collections.Generic.List<Group>()).Cast<object>().ToArray());
        }

        private void AddFolder()
        {
            // Sends the trimmed title and the ids of the checked groups in list order; with none
            // checked the id list is empty.
            NewFolderId = LearnToWinAPIService.AddFolder(textBoxTitle.Text.Trim(), listGroups.CheckedItems.Cast<Group>().Select(x => x.Id).ToList());
            // Setting DialogResult closes the modal form.
            DialogResult = DialogResult.OK;
        }
    }
}
