/*
 * Modal dialog for converting a PlayMaker Pro .fbd file. Besides the file, it collects an export
 * template chosen from a folder, flip and oval-O options, and an optional background image. On
 * load it fills the template combo from TemplatePath and TemplateSearchFilter and restores the
 * background settings from Settings.Default. Convert checks the image, saves those settings and
 * closes with OK. One OpenFileDialog is shared by both pickers, so each picker resets its filter
 * before showing it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.Models;

namespace MileNor.Forms
{
    public partial class PlayMakerProConvertTemplate : Form
    {
        /// <summary>
        /// Assigned only in LoadTemplateCombo during OnLoad, so the Template setter needs the form
        /// to have loaded first.
        /// </summary>
        private IEnumerable<TemplateItem> templateItems;

        /// <summary>
        /// Read once, when the form loads, so it must be set before the form is shown.
        /// </summary>
        public string TemplatePath { get; set; }
        public string TemplateSearchFilter { get; set; }

        public string FileName
        {
            get => textBoxFileName.Text;
            set => textBoxFileName.Text = value;
        }

        public bool DrawOvalOs
        {
            get => cbxOvalOs.Checked;
            set => cbxOvalOs.Checked = value;
        }

        /// <summary>
        /// OnLoad overwrites this and AddBackgroundImage from Settings.Default, so values set
        /// before showing the form do not survive.
        /// </summary>
        public string PlayBackgroundImage
        {
            get => txtBackgroundImage.Text;
            set => txtBackgroundImage.Text = value;
        }

        public bool AddBackgroundImage
        {
            get => cbAddBackGroundImage.Checked;
            set => cbAddBackGroundImage.Checked = value;
        }

        public string Template
        {
            get
            {
                string selectedValue = null;
                
                // Yields null when nothing is selected or the selected value is not a
                // TemplateFile.
                if (cmbTemplate.SelectedValue is TemplateFile templateFile)
                {
                    selectedValue = templateFile.Filename;
                }

                return selectedValue;
            }

            set
            {
                // Matching is by bare file name, so "C:\t\Page.pptx" selects the item named
                // "Page". A value with no match leaves the selection unchanged.
                var toFind = Path.GetFileNameWithoutExtension(value);
                var itemToSelect = templateItems.FirstOrDefault(x => x.Name == toFind);

                if (itemToSelect != null)
                {
                    cmbTemplate.SelectedValue = itemToSelect.Value;
                }
            }
        }

        public bool FlipDrawings => cbFlipDrawings.Checked;

        public PlayMakerProConvertTemplate()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadTemplateCombo();

            // Assigning the checkbox can raise CheckedChanged, but UpdateUI is still called below
            // for the case where the value does not change.
            AddBackgroundImage = Settings.Default.AddBackgroundImage;
            PlayBackgroundImage = Settings.Default.BackgroundImage;

            UpdateUI();
        }

        private void UpdateUI()
        {
            btnConvert.Enabled = !string.IsNullOrEmpty(FileName);

            // Unchecking Add only disables the path box and its button; the text stays and is
            // still saved on Convert.
            txtBackgroundImage.Enabled = btnBackgroundImage.Enabled = cbAddBackGroundImage.Checked;
        }

        private void LoadTemplateCombo()
        {
            // A missing folder, or an empty path or filter, gives an empty list, so the combo
            // binds to no items rather than failing.
            if (!string.IsNullOrEmpty(TemplatePath) && Directory.Exists(TemplatePath)
                && !string.IsNullOrEmpty(TemplateSearchFilter))
            {
                var templateFiles = TemplateFile.GetPageTemplates(TemplatePath, TemplateSearchFilter);

                // ToList fixes the items once, so the combo binding and the Template setter use
                // the same objects.
                templateItems = templateFiles.Select(x => new TemplateItem()
                {
                    Name = Path.GetFileNameWithoutExtension(x.Filename),
                    Value = x
                }).ToList();
            }
            else
            {
                templateItems = new List<TemplateItem>();
            }

            cmbTemplate.DisplayMember = "Name";
            cmbTemplate.ValueMember = "Value";
            cmbTemplate.DataSource = templateItems;

            // After binding, the shown text is cleared and SelectedValue is set to a TemplateFile
            // built from a null name.
            cmbTemplate.Text = "";
            cmbTemplate.SelectedValue = new TemplateFile(null);
        }

        private void btnSelectFilename_Click(object sender, EventArgs e)
        {
            // These are reset on every click because btnBackgroundImage_Click changes the same
            // dialog to image filters.
            openFileDialog.DefaultExt = "fbd";
            openFileDialog.Filter = "PlayMaker Pro Football Documents|*.fbd";
            openFileDialog.Title = "Select a PlayMaker Pro file to Export";

            if (!string.IsNullOrEmpty(FileName))
            {
                openFileDialog.FileName = FileName;
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileName = openFileDialog.FileName;
            }
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            // An empty path fails File.Exists too. Returning leaves the form open, with no result
            // set and nothing saved.
            if (AddBackgroundImage && !File.Exists(txtBackgroundImage.Text))
            {
                MessageBox.Show("The Background Image does not exists.  Please select an existing file before saving.",
                    "MileNor", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }
            // Settings are saved only on a successful Convert, so Cancel keeps the previously
            // stored background choices.
            Settings.Default.AddBackgroundImage = AddBackgroundImage;
            Settings.Default.BackgroundImage = PlayBackgroundImage;

            Settings.Default.Save();

            DialogResult = DialogResult.OK;
            Close();
        }

        private void textBoxFileName_TextChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void cmbTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void btnBackgroundImage_Click(object sender, EventArgs e)
        {
            openFileDialog.DefaultExt = "png";
            openFileDialog.Filter
                = "All Picture Files|*.bmp;*.png;*.jpg;*.jpeg;*.jpe;*.tif;*.tiff|Bitmap files|*.bmp|PNG|*.png|JPEG|*.jpg;*.jpeg;*.jpe|TIFF|*.tif;*.tiff";

            if (!string.IsNullOrEmpty(txtBackgroundImage.Text))
            {
                // Splits the current path, for example "C:\img\field.png", into the folder
                // "C:\img" and the name "field.png" to preselect it.
                openFileDialog.InitialDirectory = Path.GetDirectoryName(txtBackgroundImage.Text);
                openFileDialog.FileName = Path.GetFileName(txtBackgroundImage.Text);
            }
            openFileDialog.Title = "Select Background Image for Imported Drawings";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtBackgroundImage.Text = openFileDialog.FileName;
            }
        }

        private void cbAddBackGroundImage_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }
    }
}
