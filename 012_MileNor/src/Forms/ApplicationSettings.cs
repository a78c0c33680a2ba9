/*
 * Implements a modal settings dialog for template, drawing, media, PowerPoint, performance,
 * stencil and video-editing options, where each public property reads or writes a control
 * directly. The caller creates the form, assigns properties, and shows it; OnLoad then fills the
 * template combo and stencil list and sets which controls are enabled. Changes to the template
 * folder, background image, and related checkboxes call UpdateUI, which decides whether OK is
 * enabled. btnOk_Click checks that the chosen folders and files exist before it closes with
 * DialogResult.OK, so the caller should read the properties back only after an OK result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using MileNor.Core.Models;
using MileNor.Core.Helpers;
using MileNor.Core.Enums;

namespace MileNor.Forms
{
    public partial class ApplicationSettings : Form
    {
        /// <summary>
        /// Name/value pairs bound to cmbDefaultTemplate. LoadTemplateCombo rebuilds this list, and
        /// the DefaultTemplate setter searches it, so the setter can only match templates found by
        /// the most recent load.
        /// </summary>
        IEnumerable<TemplateItem> templateItems;

        /// <summary>
        /// The Z-order combo is bound here so BringPlayToFront and SendPlayToBack can compare its
        /// SelectedValue with ZOrder members. Stencil selection starts disabled, so a caller that
        /// wants the stencil list must set AllowStencilSelection before the form loads.
        /// </summary>
        public ApplicationSettings()
        {
            InitializeComponent();

            //Load Drawing Z Combo
            cmbDrawingZOrder.DataSource = EnumList.Of<ZOrder>().ToList();
            cmbDrawingZOrder.DisplayMember = "Value";
            cmbDrawingZOrder.ValueMember = "Key";

            AllowStencilSelection = false;
        }


        /// <summary>
        /// Setting this raises TextChanged on the textbox, which reloads the template combo and
        /// runs UpdateUI. Setting TemplateSearchFilter first lets that reload find templates;
        /// OnLoad reloads the combo in any case.
        /// </summary>
        public string TemplatePath { get { return txtTemplateLocation.Text; } set { txtTemplateLocation.Text = value; } }
        public string TemplateSearchFilter { get; set; }
        public bool UserDefaultTemplate { get { return cbUseDefaultTemplate.Checked; } set { cbUseDefaultTemplate.Checked = value; } }
        /// <summary>
        /// The getter returns the Filename of the selected TemplateFile, or null when Use Default
        /// is unchecked or nothing is selected. The setter compares only the file name without
        /// extension, so a value ending in "Report" plus any extension selects the item named
        /// "Report"; if nothing matches, the selection is left unchanged.
        /// </summary>
        public string DefaultTemplate
        {
            get
            {
                string result = null;
                if (UserDefaultTemplate)
                {
                    TemplateFile value = cmbDefaultTemplate.SelectedValue as TemplateFile;
                    if (value != null)
                    {
                        result = value.Filename;
                    }
                }
                return result;
            }
            set
            {
                var toFind = Path.GetFileNameWithoutExtension(value);
                var item = templateItems.FirstOrDefault<TemplateItem>(x => x.Name == toFind);
                if (item != null)
                {
                    cmbDefaultTemplate.SelectedValue = item.Value;
                }
            }
        }
        public bool ResetNumberingAllPages { get { return cbResetNumberingAllPages.Checked; } set { cbResetNumberingAllPages.Checked = value; } }
        public bool UseFilenameforTitle { get { return cbUseFilenameforTitle.Checked; } set { cbUseFilenameforTitle.Checked = value; } }
        /// <summary>
        /// This property maps to the checkbox's Visible state, not its Enabled state, so false
        /// hides the option.
        /// </summary>
        public bool DoNotResisizeFontEnabled { get { return cbDoNotResizeFont.Visible; } set { cbDoNotResizeFont.Visible = value; } }
        public bool DoNotResisizeFont { get { return cbDoNotResizeFont.Checked; } set { cbDoNotResizeFont.Checked = value; } }
        public bool UsePerformanceFeatures { get { return cbEnablePerformance.Checked; } set { cbEnablePerformance.Checked = value; } }
        public bool EnsureLineStyle { get { return cbEnsureLineStyle.Checked; } set { cbEnsureLineStyle.Checked = value; } }
        public bool SkipMarginResize { get { return cbSkipMarginResize.Checked; } set { cbSkipMarginResize.Checked = value; } }
        public bool UsePlayTitleStyle { get { return cbUsePlayTitleStyle.Checked; } set { cbUsePlayTitleStyle.Checked = value; } }
        public bool UseLegacySizeCalculation { get { return cbLegacy.Checked; } set { cbLegacy.Checked = value; } }
        public bool ShowRefresh { get { return cbShowRefresh.Checked; } set { cbShowRefresh.Checked = value; } }
        /// <summary>
        /// The getter casts the combo's bound value to ZOrder. The setter acts only on true, so
        /// assigning false leaves the current choice as it is; SendPlayToBack behaves the same way.
        /// </summary>
        public bool BringPlayToFront
        {
            get
            {
                return ((ZOrder)cmbDrawingZOrder.SelectedValue == ZOrder.BringToFront);
            }
            set
            {
                if (value)
                {
                    cmbDrawingZOrder.SelectedValue = ZOrder.BringToFront;
                }
            }
        }
        public bool SendPlayToBack
        {
            get
            {
                return ((ZOrder)cmbDrawingZOrder.SelectedValue == ZOrder.SendToBack);
            }
            set
            {
                if (value)
                {
                    cmbDrawingZOrder.SelectedValue = ZOrder.SendToBack;
                }
            }
        }
        public string PlayPath { get { return txtPlayLocation.Text; } set { txtPlayLocation.Text = value; } }
        /// <summary>
        /// This reads and writes the combo's Text rather than its selection, so any text set here
        /// comes back unchanged even if it is not one of the listed items. UpdateUI treats empty
        /// text as invalid.
        /// </summary>
        public string Align { get { return cmbAlign.Text; } set { cmbAlign.Text = value; } }
        public bool ShowPreview { get { return cbxShowPreview.Checked; } set { cbxShowPreview.Checked = value; } }
        public string ImagesPath { get { return txtImagesLocation.Text; } set { txtImagesLocation.Text = value; } }
        public string VideosPath { get { return txtVideosLocation.Text; } set { txtVideosLocation.Text = value; } }
        public bool PlayVideoFullScreen { get { return cbPlayVideoFullScreen.Checked; } set { cbPlayVideoFullScreen.Checked = value; } }
        public string PlayBackgroundImage { get { return txtBackgroundImage.Text; } set { txtBackgroundImage.Text = value; } }
        public bool AddBackgroundImage { get { return cbAddBackGroundImage.Checked; } set { cbAddBackGroundImage.Checked = value; } }
        public bool ExcludeBackgroundImage { get { return cbExcludeBackgroundImage.Checked; } set { cbExcludeBackgroundImage.Checked = value; } }
        /// <summary>
        /// Besides enabling the stencil group, this flag decides in OnLoad whether the list gets
        /// bound at all.
        /// </summary>
        public bool AllowStencilSelection { get { return gbStencils.Enabled; } set { gbStencils.Enabled = value; } }
        /// <summary>
        /// The getter reports only the Videos textbox's Enabled state. The setter enables or
        /// disables all three video controls together and relabels the hub prefix checkbox with
        /// "Slide" or "Page". btnOk_Click checks the Videos folder only when this is true.
        /// </summary>
        public bool EnablePowerPointSettings
        {
            get
            {
                return (txtVideosLocation.Enabled);
            }
            set
            {
                txtVideosLocation.Enabled = value;
                btnVideosLocation.Enabled = value;
                cbPlayVideoFullScreen.Enabled = value;
                cbxPrefixHubImageNames.Text = (value) ? "Prefix Exported Slide Name" : "Prefix Exported Page Name";
            }
        }
        /// <summary>
        /// The caller supplies this list. Each item's Selected value sets the initial checkmark,
        /// but checking items in the dialog does not change these objects, so read the results
        /// through SelectedStencils.
        /// </summary>
        public List<MileNor.Visio.Helpers.StencilFile> Stencils { get; set; }
        /// <summary>
        /// Builds a new list of FilePath values from the currently checked items, in list order. If
        /// stencil selection was never loaded, the list is empty.
        /// </summary>
        public List<string> SelectedStencils
        {
            get
            {
                List<string> result = new List<string>();
                foreach (MileNor.Visio.Helpers.StencilFile stencilFile in checkedListBoxStencils.CheckedItems)
                {
                    result.Add(stencilFile.FilePath);
                }

                return result;
            }
        }

        /// <summary>
        /// The group is hidden by default, so hub settings appear only when the caller sets this to
        /// true.
        /// </summary>
        public bool EnableThunderHubSettings
        {
            get
            {
                return (gbxThunderHubGateway.Visible);
            }
            set
            {
                gbxThunderHubGateway.Visible = value;
            }
        }

        public bool PrefixHubImageNames
        {
            get { return cbxPrefixHubImageNames.Checked; }
            set { cbxPrefixHubImageNames.Checked = value; }
        }

        /// <summary>
        /// Like the hub group, the video-editing group starts hidden and is shown only when this is
        /// set.
        /// </summary>
        public bool EnableVideoEditingSettings
        {
            get { return gbxVideoEditing.Visible; }
            set { gbxVideoEditing.Visible = value; }
        }

        public bool UseRemote
        {
            get { return cbUseRemote.Checked; }
            set { cbUseRemote.Checked = value; }
        }

        public bool LogVideo
        {
            get { return cbLogVideo.Checked; }
            set { cbLogVideo.Checked = value; }
        }

        public bool UseShellExecute
        {
            get { return cbUseShellExecute.Checked; }
            set { cbUseShellExecute.Checked = value; }
        }


        /// <summary>
        /// This runs after the caller has assigned properties, so the combo reload uses the final
        /// TemplatePath and filter. UpdateUI runs last so that the enabled states and the OK button
        /// reflect the loaded values.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //Setup templates combo 
            LoadTemplateCombo();

            //Setup stencils list
            if (AllowStencilSelection) LoadStencilListBox();

            //enable/disable
            UpdateUI();
        }
        /// <summary>
        /// Data binding does not set checkmarks, so the loop copies each StencilFile's Selected
        /// value into the item's checked state by index after the source is bound.
        /// </summary>
        private void LoadStencilListBox()
        {
            checkedListBoxStencils.DataSource = this.Stencils;
            checkedListBoxStencils.DisplayMember = "Name";
            checkedListBoxStencils.ValueMember = "Selected";
            
            //set checked boxes
            for (int i = 0; i < checkedListBoxStencils.Items.Count; i++)
            {
                MileNor.Visio.Helpers.StencilFile sf = checkedListBoxStencils.Items[i] as MileNor.Visio.Helpers.StencilFile;
                checkedListBoxStencils.SetItemChecked(i , sf.Selected);
            }
       }

        /// <summary>
        /// Starts by assuming OK is valid, then clears the flag for any failing rule. For example,
        /// if the template folder exists and Default Template is checked but the combo text is
        /// empty, OK is disabled. When Exclude Background Image is checked, the background controls
        /// are disabled and the file check is skipped.
        /// </summary>
        private void UpdateUI()
        {
            bool enabled = true;

            //check to see if one of the textboxes has no text in it
            if (string.IsNullOrEmpty(txtTemplateLocation.Text)) enabled = false;
            if (string.IsNullOrEmpty(txtPlayLocation.Text)) enabled = false;
            if (string.IsNullOrEmpty(cmbAlign.Text)) enabled = false;

            //Only enable "Use Default" if the path exists
            cbUseDefaultTemplate.Enabled = !string.IsNullOrEmpty(txtTemplateLocation.Text) && Directory.Exists(txtTemplateLocation.Text);
            cmbDefaultTemplate.Enabled = (cbUseDefaultTemplate.Enabled && cbUseDefaultTemplate.Checked);
            if (cbUseDefaultTemplate.Enabled && cbUseDefaultTemplate.Checked && string.IsNullOrEmpty(cmbDefaultTemplate.Text)) enabled = false;

            // The chained assignment gives both controls the same enabled state, the inverse of
            // the exclude checkbox.
            txtBackgroundImage.Enabled = cbAddBackGroundImage.Enabled = (!cbExcludeBackgroundImage.Checked);
            if (!cbExcludeBackgroundImage.Checked)
            {
                if (cbAddBackGroundImage.Checked)
                {
                    if (string.IsNullOrEmpty(txtBackgroundImage.Text) || !File.Exists(txtBackgroundImage.Text)) enabled = false;
                }
            }


            btnOk.Enabled = enabled;
        }

        /// <summary>
        /// The picker starts at the current folder only when that folder exists. Assigning the
        /// result raises TextChanged, which also reloads the combo and runs UpdateUI.
        /// </summary>
        private void btnTemplateLocation_Click(object sender, EventArgs e)
        {
            var folderBrowser = new FolderPicker();
            folderBrowser.Title = "Select Template Folder Location";
            if (Directory.Exists(txtTemplateLocation.Text))
            {
                folderBrowser.InputPath = txtTemplateLocation.Text;
            }

            if (folderBrowser.ShowDialog(this.Handle, false) == true)
            {
                txtTemplateLocation.Text = folderBrowser.ResultPath;
                LoadTemplateCombo();
            }
        }

        /// <summary>
        /// The picker is seeded with whatever text is present, whether or not the folder exists.
        /// Only a result equal to true is applied.
        /// </summary>
        private void btnPlayLocation_Click(object sender, EventArgs e)
        {
            var folderBrowser = new FolderPicker(); 
            folderBrowser.Title = "Select Master Folder Location";
            folderBrowser.InputPath = this.txtPlayLocation.Text;

            if (folderBrowser.ShowDialog(this.Handle, false) == true)
            {
                txtPlayLocation.Text = folderBrowser.ResultPath;
            }
        }

        /// <summary>
        /// UpdateUI checks only whether most of these paths are non-empty, so each path's existence
        /// is checked here, in order. The first failure shows a message and returns, leaving the
        /// dialog open. The form's DialogResult is set to OK only after every check passes.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            //make sure Folders exists.
            if (!Directory.Exists(txtTemplateLocation.Text))
            {
                MessageBox.Show("The Template Library Folder is not valid.  Please select a valid folder before saving.",
                    "MileNor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            //make sure Folders exists.
            if (!Directory.Exists(txtPlayLocation.Text))
            {
                MessageBox.Show("The Master Library Folder is not valid.  Please select a valid folder before saving.",
                    "MileNor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return; 
           }
            //Images
            if (!Directory.Exists(txtImagesLocation.Text))
            {
                MessageBox.Show("The Images Folder is not valid.  Please select a valid folder before saving.",
                    "MileNor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            //Videos(only if power point)
            if (EnablePowerPointSettings)
            {
                if (!Directory.Exists(txtVideosLocation.Text))
                {
                    MessageBox.Show("The Videos Folder is not valid.  Please select a valid folder before saving.",
                        "MileNor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }


            // The background file must exist only when it is both not excluded and requested,
            // which is the same rule UpdateUI applies.
            if (!ExcludeBackgroundImage)
            {
                if (AddBackgroundImage && !File.Exists(txtBackgroundImage.Text))
                {
                    MessageBox.Show("The Background Image does not exists.  Please select an existing file before saving.",
                        "MileNor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }


            this.DialogResult = DialogResult.OK;
            this.Close();

        }

        private void txtTemplateLocation_TextChanged(object sender, EventArgs e)
        {
            LoadTemplateCombo();
            UpdateUI();
        }

        private void cbUseDefaultTemplate_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// The current default is read before rebinding, because replacing the DataSource changes
        /// the selection. With no valid folder or no search filter, the list is empty. Clearing
        /// Text removes leftover text, and assigning the saved value afterward reselects it by
        /// name. If the new folder lacks that template, the combo stays blank, and with Use Default
        /// checked, UpdateUI disables OK.
        /// </summary>
        private void LoadTemplateCombo()
        {

            var sel = DefaultTemplate;

            if (!string.IsNullOrEmpty(TemplatePath) && Directory.Exists(TemplatePath) && !string.IsNullOrEmpty(TemplateSearchFilter))
            {
                var templates = TemplateFile.GetPageTemplates(TemplatePath, TemplateSearchFilter);
                templateItems = templates.Select(x => new TemplateItem()
                {
                    Name = Path.GetFileNameWithoutExtension(x.Filename),
                    Value = x
                }).ToList();
            }
            else
            {
                templateItems = new List<TemplateItem>();

            }


            cmbDefaultTemplate.DisplayMember = "Name";
            cmbDefaultTemplate.ValueMember = "Value";
            // DisplayMember and ValueMember are set before the source is bound, so the combo shows
            // names and returns TemplateFile values from the first bind.
            cmbDefaultTemplate.DataSource = templateItems;
            cmbDefaultTemplate.Text = "";

            //set the value 
            DefaultTemplate = sel;
        }

        private void cmbDefaultTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Works like the Master folder picker. No UpdateUI handler is attached to this textbox.
        /// </summary>
        private void btnImagesLocation_Click(object sender, EventArgs e)
        {
            var folderBrowser = new FolderPicker();
            folderBrowser.Title = "Select Images Folder Location";
            folderBrowser.InputPath = this.txtImagesLocation.Text;

            if (folderBrowser.ShowDialog(this.Handle, false)  == true)
            {
                txtImagesLocation.Text = folderBrowser.ResultPath;
            }
        }

        private void btnVideosLocation_Click(object sender, EventArgs e)
        {
            var folderBrowser = new FolderPicker();
            folderBrowser.Title = "Select Videos Folder Location";
            folderBrowser.InputPath = this.txtVideosLocation.Text;

            if (folderBrowser.ShowDialog(this.Handle, false)  == true)
            {
                txtVideosLocation.Text = folderBrowser.ResultPath;
            }
        }

        /// <summary>
        /// When a path is already entered, the dialog opens in its folder with that file name
        /// preselected. A confirmed choice sets the textbox, whose TextChanged handler runs
        /// UpdateUI to recheck that the file exists.
        /// </summary>
        private void btnBackgroundImage_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtBackgroundImage.Text))
            {
                this.openFileDialog.InitialDirectory = Path.GetDirectoryName(txtBackgroundImage.Text);
                this.openFileDialog.FileName = Path.GetFileName(txtBackgroundImage.Text);
            }
            this.openFileDialog.Title = "Select PowerPoint Background Image";

            if (this.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtBackgroundImage.Text = this.openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Each of these handlers only reruns UpdateUI, so the enabled states and the OK button
        /// follow the new checkbox or text value.
        /// </summary>
        private void cbExcludeBackgroundImage_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void cbAddBackGroundImage_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void txtBackgroundImage_TextChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }
    }
}
