/*
 * Modal dialog that collects the path of a PlayMaker Pro .fbd file and a Draw Oval Os choice.
 * Callers may preset both properties, show the form, and read them back once it closes with OK.
 * Convert is enabled only while a file name is entered.
 */
using System;
using System.Windows.Forms;

namespace MileNor.Forms
{
    public partial class PlayMakerProConvert : Form
    {
        /// <summary>
        /// Passes straight through to the text box, so setting it raises TextChanged and refreshes
        /// whether Convert is enabled.
        /// </summary>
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

        public PlayMakerProConvert()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The dialog's extension and filter are set once on load, before it can be opened,
            // because this form uses the dialog for .fbd files only.
            openFileDialog.DefaultExt = "fbd";
            openFileDialog.Filter = "PlayMaker Pro Football Documents|*.fbd";
            UpdateUI();
        }

        private void UpdateUI()
        {
            btnConvert.Enabled = !string.IsNullOrEmpty(FileName);
        }

        private void btnSelectFilename_Click(object sender, EventArgs e)
        {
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
            // Setting DialogResult before Close lets the caller's ShowDialog return OK; the Cancel
            // button gets its result from the designer instead.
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

        private void cbTransform_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }
    }
}
