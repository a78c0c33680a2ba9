/*
 * A borderless dialog for editing a name, with an Update Document option. The caller sets ToRename
 * and UpdateDocument, shows the dialog, and reads both back after OK. The OK button is enabled
 * only while the text is non-empty, which is checked on load and on every edit.
 */
using System;
using System.Windows.Forms;

namespace MileNor.Forms
{
    public partial class RenameAdvanced : Form
    {
        public string ToRename
        {
            get
            {
                return this.textBoxName.Text;
            }
            set
            {
                this.textBoxName.Text = value;
            }
        }

        public bool UpdateDocument
        {
            get
            {
                return this.cbxUpdateDocument.Checked;
            }
            set
            {
                this.cbxUpdateDocument.Checked = value;
            }
        }

        public RenameAdvanced()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.UpdateUI();
        }

        /// <summary>
        /// Sets OK explicitly because buttonOk has no DialogResult of its own, unlike buttonCancel.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            this.UpdateUI();
        }

        private void UpdateUI()
        {
            buttonOk.Enabled = !String.IsNullOrEmpty(ToRename);
        }
    }
}
