using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.Activity;
using MileNor.Core.Structs;

namespace MileNor.Core.Forms
{
    /// <summary>
    /// Sends the add-in's log to support, with the error that led to it when there is one: the user
    /// adds an email, a name and comments and picks which of the log, settings, template and
    /// playbook files go with it. Send posts the message to the log messages API and then uploads
    /// each file that the response asks for. Written from LogMessage, its caller; no file held it.
    /// </summary>
    public class MessageLogForm : Form
    {
        private readonly Exception _exception;
        private readonly TextBox textEmail = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox textUserName = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox textComments = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        private readonly CheckedListBox listFiles = new CheckedListBox { Dock = DockStyle.Bottom, Height = 100, CheckOnClick = true, DisplayMember = nameof(LogMessageFile.FileName) };

        public MessageLogForm(Exception ex)
        {
            _exception = ex;
            Text = ex == null ? "Send Log" : "Send Error Log";
            Width = 460;
            Height = 480;
            StartPosition = FormStartPosition.CenterParent;

            var buttonSend = new Button { Text = "Send" };
            buttonSend.Click += (s, e) =>
            {
                if (Send())
                {
                    DialogResult = DialogResult.OK;
                }
            };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonSend });
            CancelButton = buttonCancel;

            Controls.Add(textComments);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Comments" });
            Controls.Add(textUserName);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Name" });
            Controls.Add(textEmail);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Email" });
            Controls.Add(listFiles);
            Controls.Add(buttons);
        }

        public string LogPath { get; set; }
        public string SettingsFilePath { get; set; }
        public string Template { get; set; }
        public string[] PlayBookFiles { get; set; }
        public int AppId { get; set; }
        public string Version { get; set; }
        public string InstallFolder { get; set; }
        public string Key { get; set; }
        public string Email { get; set; }
        public string Payload { get; set; }

        /// <summary>
        /// The files are listed, all checked, once the caller has set the paths.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            textEmail.Text = Email;
            foreach (var file in GetFiles())
            {
                listFiles.Items.Add(file, true);
            }
        }

        /// <summary>
        /// The daily log files of LogPath (named as MessageHandler writes them), then the settings
        /// file, the template and the playbook files; a path not set is skipped.
        /// </summary>
        private IEnumerable<LogMessageFile> GetFiles()
        {
            var files = new List<LogMessageFile>();
            if (!string.IsNullOrEmpty(LogPath) && Directory.Exists(LogPath))
            {
                files.AddRange(Directory.GetFiles(LogPath, "*_Log*.txt").Select(x => new LogMessageFile { FileName = x, FileType = LogFileTypes.JALRITECLog }));
            }
            if (!string.IsNullOrEmpty(SettingsFilePath))
            {
                files.Add(new LogMessageFile { FileName = SettingsFilePath, FileType = LogFileTypes.Settings });
            }
            if (!string.IsNullOrEmpty(Template))
            {
                files.Add(new LogMessageFile { FileName = Template, FileType = LogFileTypes.Template });
            }
            files.AddRange((PlayBookFiles ?? new string[0]).Select(x => new LogMessageFile { FileName = x, FileType = LogFileTypes.PlayBookFile }));
            return files;
        }

        /// <summary>
        /// Each checked file gets its index in the array that is sent, as the response's files refer
        /// to them. A failed send is shown and keeps the form open.
        /// </summary>
        private bool Send()
        {
            try
            {
                var files = listFiles.CheckedItems.OfType<LogMessageFile>().ToArray();
                for (var i = 0; i < files.Length; i++)
                {
                    files[i].FileIndex = i;
                }
                var message = new LogMessage
                {
                    Key = Key,
                    ApplicationType = AppId,
                    Version = Version,
                    Email = textEmail.Text,
                    UserName = textUserName.Text,
                    UserComments = textComments.Text,
                    InstallFolder = InstallFolder,
                    DocumentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                    Payload = Payload,
                    ExceptionMessage = _exception?.Message,
                    ExceptionStack = _exception?.StackTrace,
                    ExceptionAsStr = _exception?.ToString(),
                    FilesToUpload = files
                };
                var response = ApplicationAPIService.AddLogMessage(message);
                if (response.IsSuccessful && response.Files != null)
                {
                    foreach (var file in response.Files)
                    {
                        ApplicationAPIService.UploadFile(response.LogMessageId, file.FileId, files[file.FileIndex].FileName);
                    }
                }
                MessageBox.Show(this, response.IsSuccessful ? "The log has been sent." : response.Message, Text);
                return response.IsSuccessful;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
