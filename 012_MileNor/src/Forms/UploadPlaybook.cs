/*
 * Base dialog for uploading a playbook to a partner. It collects name, email, page range, target
 * folder and template choices, and keeps the Upload button enabled only while the entries are
 * complete. Subclasses supply ConvertType, NeedsFolder and SetFolder. The caller sets PageCount,
 * EditName and Node, shows the dialog, and on OK calls GetOptions, which builds the ExportOptions
 * and then lets SetFolder add the partner's folder ids. The notify email is read from and saved
 * back to the settings, so it carries over between uploads.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using MileNor.Core.Models;

namespace MileNor.Forms
{
    /// <summary>
    /// What the partners' "Upload Playbook" dialogs share: the playlist's name, the email told when the job is
    /// done, the pages to upload, and optionally a template the plays are put on first (flipped or not).
    /// GetOptions gives the export options that the playbook controller's ExportToFolder takes. Written from
    /// the add-in module's calls; no file of the project held it.
    /// </summary>
    public abstract class UploadPlaybook : Form
    {
        private readonly TextBox textBoxName = new TextBox { Width = 260 };
        private readonly TextBox textBoxEmail = new TextBox { Width = 260 };
        private readonly TextBox textBoxPages = new TextBox { Width = 120 };
        private readonly Label labelPages = new Label { AutoSize = true };
        private readonly CheckBox checkBoxTransform = new CheckBox { Text = "Put the plays on template:", AutoSize = true };
        private readonly ComboBox comboTemplates = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260, DisplayMember = "Name" };
        private readonly CheckBox checkBoxFlip = new CheckBox { Text = "Flip drawings", AutoSize = true };
        /// <summary>
        /// Checked by default, and read as checked when hidden, so partners without this choice
        /// upload every play.
        /// </summary>
        private readonly CheckBox checkBoxAllPlays = new CheckBox { Text = "Upload every play, also those without video", AutoSize = true, Checked = true };
        private readonly Label labelFolder = new Label { AutoSize = true };
        private readonly Button btnUpload = new Button { Text = "Upload", Name = "btnUpload" };
        private int pageCount;
        /// <summary>
        /// The partner panel's folder node. Null means the team's root, and GetOptions passes it to
        /// SetFolder as is.
        /// </summary>
        private TreeNode node;

        protected UploadPlaybook(string partner, IEnumerable<TemplateFile> templates, ADXOfficeHostApp hostType, bool allowTransform, bool allowAllPlays)
        {
            Partner = partner;
            Text = $"Upload Playbook to {partner}";
            ClientSize = new Size(440, 300);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            // Each template is wrapped so the combo shows its file name without extension, while
            // GetOptions gets the TemplateFile back.
            comboTemplates.Items.AddRange(templates.Select(x => new TemplateItem { Name = Path.GetFileNameWithoutExtension(x.Filename), Value = x }).Cast<object>().ToArray());
            checkBoxTransform.Visible = comboTemplates.Visible = checkBoxFlip.Visible = allowTransform;
            checkBoxAllPlays.Visible = allowAllPlays;
            textBoxEmail.Text = Settings.Default.NotifyEmail;
            textBoxName.TextChanged += (s, e) => UpdateUI();
            textBoxEmail.TextChanged += (s, e) => UpdateUI();
            checkBoxTransform.CheckedChanged += (s, e) => UpdateUI();
            comboTemplates.SelectedIndexChanged += (s, e) => UpdateUI();
            // The email is saved to settings only when Upload is pressed, not on cancel.
            btnUpload.Click += (s, e) => { Settings.Default.NotifyEmail = textBoxEmail.Text; DialogResult = DialogResult.OK; };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            AddRow(panel, new Label { Text = "Playlist name:", Width = 110 }, textBoxName);
            AddRow(panel, new Label { Text = "Email when done:", Width = 110 }, textBoxEmail);
            AddRow(panel, new Label { Text = "Pages (e.g. 1-3,5):", Width = 110 }, textBoxPages, labelPages);
            AddRow(panel, new Label { Text = "Folder:", Width = 110 }, labelFolder);
            AddRow(panel, checkBoxTransform, comboTemplates);
            AddRow(panel, checkBoxFlip);
            AddRow(panel, checkBoxAllPlays);
            AddRow(panel, btnUpload, cancel);
            Controls.Add(panel);
            AcceptButton = btnUpload;
            CancelButton = cancel;
            // Sets the first button state: with an empty name, the Upload button starts disabled.
            UpdateUI();
        }

        protected string Partner { get; }

        public int PageCount
        {
            get { return pageCount; }
            // The label shows how many pages there are. The count is also the upper end used when
            // no range is parsed.
            set { pageCount = value; labelPages.Text = $"of {value} (empty for all)"; }
        }

        public string EditName
        {
            get { return textBoxName.Text; }
            set { textBoxName.Text = value; }
        }

        /// <summary>The partner panel's selected folder, which the playlist goes into.</summary>
        public TreeNode Node
        {
            get { return node; }
            // Re-checks the button, since a subclass that needs a folder enables Upload only once
            // a node is set.
            set { node = value; labelFolder.Text = value?.FullPath ?? "(the team's root)"; UpdateUI(); }
        }

        public ExportOptions GetOptions()
        {
            var template = (comboTemplates.SelectedItem as TemplateItem)?.Value;
            // When ParsePages returns null, every page is taken: with PageCount 4 that is 1, 2, 3,
            // 4, and with 0 it is an empty list. A transform needs the checkbox both visible and
            // checked and a template picked, and a hidden flip box never flips.
            var options = new ExportOptions
            {
                ConvertType = ConvertType,
                PagesToExport = PlayParserSettings.ParsePages(textBoxPages.Text, PageCount) ?? Enumerable.Range(1, PageCount).ToArray(),
                TransformExport = checkBoxTransform.Visible && checkBoxTransform.Checked && template != null,
                TransformTemplate = template?.Filename,
                TransformFlipDrawing = checkBoxFlip.Visible && checkBoxFlip.Checked,
                UploadAllPlays = !checkBoxAllPlays.Visible || checkBoxAllPlays.Checked,
                UploadOptions = new UploadOptions { Name = EditName, Email = textBoxEmail.Text, Partner = Partner, PrefixHubImageNames = Settings.Default.PrefixHubImageNames },
            };
            // Runs after the options exist, so the subclass can write the folder ids into
            // UploadOptions; node may be null.
            SetFolder(options.UploadOptions, node);
            return options;
        }

        /// <summary>How the playbook goes to the partner.</summary>
        protected abstract ExportConversion ConvertType { get; }

        /// <summary>Puts the partner's target folder (and its root) into the upload options.</summary>
        protected abstract void SetFolder(UploadOptions uploadOptions, TreeNode node);

        /// <summary>Whether a folder must be chosen in the partner's panel first.</summary>
        protected virtual bool NeedsFolder => false;

        private void UpdateUI()
        {
            // Upload needs a non-blank name and email, a template whenever the transform box is
            // checked, and a node when the subclass needs a folder. The page text and the flip box
            // are not checked here.
            btnUpload.Enabled = !string.IsNullOrWhiteSpace(EditName) && !string.IsNullOrWhiteSpace(textBoxEmail.Text)
                && (!checkBoxTransform.Checked || comboTemplates.SelectedItem != null)
                && (!NeedsFolder || node != null);
        }

        private static void AddRow(FlowLayoutPanel panel, params Control[] controls)
        {
            panel.Controls.AddRange(controls);
            panel.SetFlowBreak(controls.Last(), true);
        }
    }
}
