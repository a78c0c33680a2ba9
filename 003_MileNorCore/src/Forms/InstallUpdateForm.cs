/*
 * Static entry points that create the update dialog, load a release's notes into it, show it
 * modally and dispose it. One variant offers the download and hands back the checkbox state; the
 * other shows notes only, with a single Close button.
 */
using DevExpress.XtraEditors;
using MileNor.Core.Activity;
using System.Windows.Forms;

namespace MileNor.Core.Forms
{
    public partial class InstallUpdateForm : XtraForm
    {
        public static bool ShowInstallUpdateForm(DownloadLink release)
        {
            // Starts with the checkbox ticked and discards its final state.
            return ShowInstallUpdateForm(release, true, out var updatedShowWhenNewVersionIsAvailable);
        }

        public static bool ShowInstallUpdateForm(DownloadLink release, bool showWhenNewVersionIsAvailable, out bool updatedShowWhenNewVersionIsAvailable)
        {
            using (var dialog = new InstallUpdateForm())
            {
                dialog.ShowWhenNewVersionIsAvailable = showWhenNewVersionIsAvailable;
                dialog.ShowNotes(release);
                // Only the Download button (DialogResult.OK) yields true; Cancel or closing the
                // window yields false.
                var result = dialog.ShowDialog() == DialogResult.OK;
                updatedShowWhenNewVersionIsAvailable = dialog.ShowWhenNewVersionIsAvailable;
                return result;
            }
        }

        public static void ShowReleaseNotes(DownloadLink release, string caption)
        {
            using (var dialog = new InstallUpdateForm())
            {
                dialog.Text = caption;
                dialog.btnInstall.Visible = false;
                dialog.chkShowWhenVersionIsAvailable.Visible = false;
                dialog.btnCancel.Text = "Close";
                // Aligns Close's right edge with the hidden install button's: 641 - 75 = 566.
                dialog.btnCancel.Left = dialog.btnInstall.Right - dialog.btnCancel.Width;
                dialog.AcceptButton = dialog.btnCancel;
                dialog.ShowNotes(release);
                dialog.ShowDialog();
            }
        }
    }
}
