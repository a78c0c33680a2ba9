/*
 * Gathers a ticket's contact details, comments, checked categories and attached files in a dialog
 * built entirely in code. The constructor lays out the controls and loads the categories from the
 * ticket service. After the form closes with OK, the caller reads the answers through the
 * properties, which take them straight from the controls. Chosen file paths are kept beside the
 * visible list, and FilesToUpload numbers them in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.Activity;
using MileNor.Core.Models.Tickets;
using MileNor.Core.Structs;

namespace MileNor.Core.Forms
{
    /// <summary>
    /// Asks the user for the details of a support ticket: contact, comments, categories and the
    /// files to send with it. When the ticket comes from an error, the error is sent with it.
    /// </summary>
    public class SubmitTicketForm : Form
    {
        private readonly TextBox textEmail = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox textUserName = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox textComments = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        /// <summary>
        /// Checked from the start, so a ticket is created unless the user clears it.
        /// </summary>
        private readonly CheckBox checkCreateTicket = new CheckBox { Dock = DockStyle.Top, Text = "Create a support ticket", Checked = true };
        private readonly CheckedListBox listCategories = new CheckedListBox { Dock = DockStyle.Top, Height = 80, CheckOnClick = true };
        private readonly ListBox listFiles = new ListBox { Dock = DockStyle.Bottom, Height = 60 };
        /// <summary>
        /// Holds the full paths in the order added, matching listFiles item for item; a file picked
        /// twice appears twice.
        /// </summary>
        private readonly List<string> files = new List<string>();

        public SubmitTicketForm(bool hasException)
        {
            // hasException changes only the title.
            Text = hasException ? "Report Error" : "Submit Ticket";
            Width = 420;
            Height = 480;
            StartPosition = FormStartPosition.CenterParent;

            var buttonAddFile = new Button { Text = "Add File..." };
            buttonAddFile.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog { Multiselect = true })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        files.AddRange(dialog.FileNames);
                        listFiles.Items.AddRange(dialog.FileNames);
                    }
                }
            };
            var buttonOk = new Button { Text = "Send", DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            // Right-to-left flow puts the first added control at the right edge: Cancel, then
            // Send, with Add File leftmost.
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOk, buttonAddFile });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;

            // Docking is laid out from the last added control back to the first. The form
            // therefore reads top-down as Email, Name, the checkbox, Categories and Comments, with
            // the button row on the bottom edge and the file list just above it. textComments,
            // added first, fills what is left.
            Controls.Add(textComments);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Comments" });
            Controls.Add(listCategories);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Categories" });
            Controls.Add(checkCreateTicket);
            Controls.Add(textUserName);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Name" });
            Controls.Add(textEmail);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Email" });
            Controls.Add(listFiles);
            Controls.Add(buttons);

            // Items are the category objects themselves, shown by their Label; SelectedCategories
            // reads their Id back.
            listCategories.DisplayMember = nameof(LookupItem.Label);
            foreach (var category in ServiceRegistry.TicketService.GetCategories().OrderBy(x => x.SortOrder))
                listCategories.Items.Add(category);
        }

        public string Email => textEmail.Text;

        public string UserName => textUserName.Text;

        public string Comments => textComments.Text;

        public bool CreateTicket => checkCreateTicket.Checked;

        /// <summary>
        /// The chosen files, each with its index in this array, as the ticket response refers to them.
        /// </summary>
        public TicketFile[] FilesToUpload => files
            .Select((name, index) => new TicketFile { FileName = name, FileIndex = index, FileType = LogFileTypes.UserFiles })
            .ToArray();

        public int[] SelectedCategories => listCategories.CheckedItems.OfType<LookupItem>().Select(x => x.Id).ToArray();
    }
}
