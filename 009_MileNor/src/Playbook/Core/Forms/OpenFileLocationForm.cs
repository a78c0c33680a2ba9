/*
 * Shows a modal dialog with a given title, description and file path; pressing the path editor's
 * button closes the dialog and passes the path to FileHelper.ViewInFolder. The private constructor
 * leaves ShowFileLocation as the only way to open it.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.Core.Helpers;
using System.Windows.Forms;

namespace MileNor.Playbook.Core.Forms
{
    public partial class OpenFileLocationForm : XtraForm
    {

        private OpenFileLocationForm()
        {
            InitializeComponent();
        }
        public static void ShowFileLocation(string title, string description, string filePath)
        {
            using (OpenFileLocationForm frm = new OpenFileLocationForm())
            {
                frm.Text = title;
                frm.lblDescription.Text = description;
                frm.txtFileLocation.Text = filePath;
                frm.ShowDialog();
            }
        }

        private void txtFileLocation_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The form is disposed only after ShowDialog returns in the using block, so the
            // editor's text can still be read after Close.
            Close();
            FileHelper.ViewInFolder(txtFileLocation.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
