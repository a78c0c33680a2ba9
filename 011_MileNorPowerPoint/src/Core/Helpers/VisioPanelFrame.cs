using System.Windows.Forms;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// The window that holds one of the add-in's panels beside a Visio drawing window; the panel
    /// menu controller shows, hides and destroys it with that window.
    /// </summary>
    public class VisioPanelFrame : Form
    {
        /// <summary>
        /// Closes the frame's window and frees it; the frame cannot be shown again.
        /// </summary>
        public void DestroyWindow()
        {
            if (!IsDisposed)
            {
                Close();
                Dispose();
            }
        }
    }
}
