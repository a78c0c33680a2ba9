/*
 * Collects the settings for an export to a Learn To Win playbook folder and packs them into
 * ExportOptions. The constructor binds the given template files to the transform combo box. OnLoad
 * restores the saved settings, tries a login from the stored credential if the service is not
 * connected, and fills the folder list. Each control change calls UpdateUI, which enables Upload
 * only when the visible choices are complete. Upload parses the page range, saves the transform
 * settings and closes with OK, and the caller then reads GetOptions; PageCount must be set before
 * Upload is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using AdysTech.CredentialManager;
using MileNor.Core.Helpers;
using MileNor.Core.LearnToWin;
using MileNor.Core.Models;
using Login = MileNor.Core.Forms.Login;

namespace MileNor.Forms
{
    public partial class Learn2WinSettings : Form
    {
        /// <summary>
        /// Name/value pairs built once in the constructor. The combo box binds to this list, and
        /// the TransformTemplate setter searches it by name.
        /// </summary>
        private readonly IEnumerable<TemplateItem> items;

        public IEnumerable<TemplateFile> TemplateFiles { get; private set; }

        public Learn2WinSettings(IEnumerable<TemplateFile> templateFiles, string title = "Learn To Win")
        {
            InitializeComponent();
            Text = title;
            TemplateFiles = templateFiles;

            // ToList fixes the projection, so the combo box and the TransformTemplate setter both
            // work over one list instead of enumerating templateFiles again.
            items = TemplateFiles.Select(x => new TemplateItem()
            {
                Name = System.IO.Path.GetFileNameWithoutExtension(x.Filename),
                Value = x
            }).ToList();

            // With these members set, the list shows file names without extension, and
            // SelectedValue yields the TemplateFile itself rather than the wrapper.
            this.cmbTransformTemplate.DisplayMember = "Name";
            this.cmbTransformTemplate.ValueMember = "Value";
            this.cmbTransformTemplate.DataSource = this.items;
            this.cmbTransformTemplate.Text = "";
        }

        /// <summary>
        /// Number of pages in the document. SetPageRange uses it to build the All list and as the
        /// upper bound for typed pages; with 0, All yields an empty array.
        /// </summary>
        public int PageCount { get; set; }

        private string ExportFolder
        {
            get { return txtExportFolder.Text; }
            set { txtExportFolder.Text = value; }
        }

        private bool TransformExport
        {
            get { return rbTransform.Checked; }
            set { rbTransform.Checked = value; }
        }

        private bool TransformFlipDrawing
        {
            get { return cbFlipDrawing.Checked; }
            set { cbFlipDrawing.Checked = value; }
        }

        /// <summary>
        /// Null when nothing is selected or the item is not a Folder. GetOptions passes this on as
        /// the Learn To Win target.
        /// </summary>
        private Folder SelectedFolder
        {
            get
            {
                if (lbFolders.SelectedItem != null)
                {
                    return lbFolders.SelectedItem as Folder;
                }
                return null;
            }
        }


        /// <summary>
        /// Appends the subfolder only when the box is checked and its text is not empty, e.g.
        /// "D:\Export" with "Week1" gives "D:\Export\Week1". Otherwise it returns the folder text
        /// unchanged.
        /// </summary>
        private string GetExportFolderSubFolder()
        {
            if (cbSubFolder.Checked && !String.IsNullOrEmpty(txtSubFolder.Text))
            {
                return System.IO.Path.Combine(ExportFolder, txtSubFolder.Text);
            }

            return ExportFolder;
        }

        /// <summary>
        /// List of page numbers to export to Learn To Win playbook.
        /// </summary>
        private int[] PagesToExport { get; set; }

        /// <summary>
        /// Returns the chosen template's file name only in transform mode. It is null under Keep
        /// Current Template or with no selection, and btnOK_Click saves that null as it is.
        /// </summary>
        private string TransformTemplate
        {
            get
            {
                string selectedTemplate = null;
                if (this.TransformExport)
                {
                    TemplateFile transformTemplateFile = this.cmbTransformTemplate.SelectedValue as TemplateFile;
                    if (transformTemplateFile != null)
                    {
                        selectedTemplate = transformTemplateFile.Filename;
                    }
                }
                return selectedTemplate;
            }
            // Matches on the file name without extension, so a stored path in another folder still
            // selects the same-named template, e.g. "C:\t\Offense.jalritec" selects "Offense". With no
            // match, the current selection stays.
            set
            {
                string toFind = System.IO.Path.GetFileNameWithoutExtension(value);
                TemplateItem item = this.items.FirstOrDefault(x => x.Name == toFind);
                if (item != null)
                {
                    this.cmbTransformTemplate.SelectedValue = item.Value;
                }
            }
        }

        public string FileName { get; internal set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Keep is checked first as a default. The saved TransformExport then overrides it: if
            // that value is true, checking Transform clears Keep, because both radio buttons share
            // groupBox1.
            rbKeepTemplate.Checked = true;

            // Creates the settings object on first use, so the reads below and btnOK_Click can
            // dereference LearnToWinSettings without checking it.
            if (Settings.Default.LearnToWinSettings == null)
            {
                Settings.Default.LearnToWinSettings = new LearnToWinSettings();
            }

            LearnToWinSettings settings = Settings.Default.LearnToWinSettings;
            ExportFolder = settings.ExportFolder;
            TransformExport = settings.TransformExport;
            TransformFlipDrawing = settings.TransformFlipDrawing;
            TransformTemplate = settings.TransformTemplate;


            // Without a connection, a login is tried with the stored generic credential. A failed
            // login deletes that credential, so the same one is not tried again on the next load.
            if (!LearnToWinAPIService.IsConnected)
            {
                // Try to log in with credentials
                NetworkCredential credential = CredentialManager.GetCredentials("JALRITEC.LearnToWin", CredentialType.Generic);
                if (credential != null)
                {
                    if (!LearnToWinAPIService.Login(credential.UserName, credential.Password))
                    {
                        CredentialManager.RemoveCredentials("JALRITEC.LearnToWin", CredentialType.Generic);
                    }
                }
            }

            // Folders load only with a live connection. Otherwise the list stays empty and Upload
            // stays disabled until Connect succeeds.
            if (LearnToWinAPIService.IsConnected)
            {
                LoadFolders();
            }

            // Runs last so that control enablement reflects the restored settings and the loaded
            // folders.
            this.UpdateUI();
        }

        private void btnSelectFolder_Click(object sender, EventArgs e)
        {
            FolderPicker picker = new FolderPicker
            {
                Title = "Select Export Folder Location",
                InputPath = txtExportFolder.Text
            };

            // ShowDialog returns a nullable bool; GetValueOrDefault treats null like a cancel,
            // which leaves the folder text as it was.
            if (picker.ShowDialog(this.Handle, false).GetValueOrDefault())
            {
                txtExportFolder.Text = picker.ResultPath;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // SetPageRange both checks the range and fills PagesToExport. On failure the dialog
            // stays open with all of its values.
            if (this.SetPageRange() == false)
            {
                MessageBox.Show("The Export Range is not valid.  Please correct the page range values before exporting.", "MileNor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Settings.Default.LearnToWinSettings.TransformExport = this.TransformExport;
            Settings.Default.LearnToWinSettings.TransformFlipDrawing = this.TransformFlipDrawing;
            Settings.Default.LearnToWinSettings.TransformTemplate = this.TransformTemplate;
            Settings.Default.Save();
            // Setting OK before Close lets the caller of ShowDialog tell an upload from a cancel
            // before it calls GetOptions.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Get the export options.
        /// </summary>
        public Core.Models.ExportOptions GetOptions()
        {
            // PagesToExport is whatever the last successful Upload click stored, and null before
            // that.
            var options = new Core.Models.ExportOptions()
            {
                ConvertType = ExportConversion.LearnToWin,
                L2WExportFolder = SelectedFolder,
                ExportFolder = this.GetExportFolderSubFolder(),
                TransformExport = this.TransformExport,
                TransformTemplate = this.TransformTemplate,
                TransformFlipDrawing = this.TransformFlipDrawing,
                PagesToExport = this.PagesToExport
            };

            return options;
        }

        /// <summary>
        /// Builds PagesToExport from the radio choice. With All and PageCount 3 it gives [1,2,3].
        /// Otherwise each comma part is expanded by GetRangeNumbers, keeping order and duplicates.
        /// The call fails if nothing parses or any page exceeds PageCount: "1, 3, 5-7" with
        /// PageCount 10 gives [1,3,5,6,7], while "12" fails.
        /// </summary>
        private bool SetPageRange()
        {
            if (this.radioButtonPageAll.Checked)
            {
                List<int> pages = new List<int>();
                for (int i = 0; i < this.PageCount; i++)
                {
                    pages.Add(i + 1);
                }
                this.PagesToExport = pages.ToArray();
                return true;
            }
            /*
             * Page range was checked so analyze the text.
             */
            string[] results = txtExportRange.Text.Split(',');
            int[] range = results.SelectMany(t => this.GetRangeNumbers(t)).ToArray();
            if (range.Length == 0 || range.Any(x => x > this.PageCount))
            {
                return false;
            }

            this.PagesToExport = range;
            return true;
        }

        /// <summary>
        /// Splits the part on '-', strips every non-digit character from each piece, drops empty
        /// pieces and parses the rest. Exactly two numbers expand to an inclusive range from the
        /// smaller to the larger, so "7-5" gives 5,6,7. One number gives itself, a blank part gives
        /// nothing, and "1-2-3" returns the three numbers unexpanded. A digit run too long for an
        /// int makes Int32.Parse throw.
        /// </summary>
        int[] GetRangeNumbers(string range)
        {
            var estrings = range.Split('-').Select(t => new String(t.ToArray().Where(Char.IsDigit).ToArray()));

            var results = estrings.Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => Int32.Parse(t)).ToArray();

            // The count is max + 1 - min, e.g. 5 and 7 give a count of 3, which yields 5, 6 and 7.
            return results.Length.Equals(2) ?
                 Enumerable.Range(
                     results.Min(),
                     (results.Max() + 1) - results.Min()
                     ).ToArray()
                 : results;   
        }

        /// <summary>
        /// The template combo and flip check are enabled only in transform mode. Upload requires a
        /// selected folder, a template when transforming, and non-empty range text when Pages is
        /// chosen; btnOK_Click checks what that text contains. Add Folder follows the connection
        /// state.
        /// </summary>
        private void UpdateUI()
        {
            bool valid = true;
            cmbTransformTemplate.Enabled = rbTransform.Checked;
            cbFlipDrawing.Enabled = rbTransform.Checked;

            if (rbTransform.Checked)
            {
                var transformTemplateFile = this.cmbTransformTemplate.SelectedValue as TemplateFile;
                if (transformTemplateFile == null)
                {
                    valid = false;
                }
            }

            if (lbFolders.SelectedItem == null)
            {
                valid = false;
            }

            txtExportRange.Enabled = this.radioButtonPageRange.Checked;
            if (txtExportRange.Enabled && txtExportRange.Text.Length == 0)
            {
                valid = false;
            }

            btnAddFolder.Enabled = LearnToWinAPIService.IsConnected;

            btnOK.Enabled = valid;
        }

        /// <summary>
        /// Each handler below only re-runs UpdateUI, so enablement follows whichever control
        /// changed.
        /// </summary>
        private void cmbTransformTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void radioButtonPageAll_Click(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void radioButtonPageRange_Click(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void txtExportRange_TextChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void cbExportAsImages_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void rbKeepTemplate_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void rbTransform_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void rbExportToImages_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }
    
        private void cbSubFolder_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        /// <summary>
        /// On a successful login with Remember Me, the credential is stored under the same target
        /// that OnLoad reads, and then the folders reload. UpdateUI runs after every outcome,
        /// cancel included, so Add Folder and Upload match the current connection.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            using (Login form = new Login())
            {
                form.Title = "LearnToWin Login";
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (LearnToWinAPIService.Login(form.Username, form.Password))
                    {
                        if (form.RememberMe)
                        {
                            var credential = new NetworkCredential(form.Username, form.Password);
                            CredentialManager.SaveCredentials("JALRITEC.LearnToWin", credential, CredentialType.Generic);
                        }
                        LoadFolders();
                    }
                }

                this.UpdateUI();
            }
        }

        /// <summary>
        /// After the child dialog creates a folder, the list reloads and the new folder is selected
        /// by Id. This raises SelectedIndexChanged and so calls UpdateUI.
        /// </summary>
        private void btnAddFolder_Click(object sender, EventArgs e)
        {
            using (Learn2WinFolder form = new Learn2WinFolder(this.Text))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    LoadFolders();
                    
                    foreach (Folder folder in this.lbFolders.Items)
                    {
                        if (folder.Id == form.NewFolderId)
                        {
                            this.lbFolders.SelectedItem = folder;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing first keeps repeated calls from adding duplicate entries, but it also drops the
        /// current selection.
        /// </summary>
        private void LoadFolders()
        {
            lbFolders.Items.Clear();

            List<Folder> folders = LearnToWinAPIService.GetFolders();
            foreach (var folder in folders)
            {
                lbFolders.Items.Add(folder);
            }
        }

        private void lbFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }
    }
}
