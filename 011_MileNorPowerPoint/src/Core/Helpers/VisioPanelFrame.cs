using System.Windows.Forms;
using MileNor.Core.Models;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// The window that holds one of the add-in's panels beside a Visio drawing window; the panel
    /// menu controller shows, hides and destroys it with that window, and tells the panel it holds
    /// when it is shown and hidden.
    /// </summary>
    public class VisioPanelFrame : Form, IPanel
    {
        private readonly IPanel panel;

        public VisioPanelFrame()
        {
        }

        /// <summary>
        /// The panel (a task pane form) is put inside the frame and fills it.
        /// </summary>
        public VisioPanelFrame(Form panel)
        {
            Text = panel.Text;
            Width = panel.Width;
            ShowInTaskbar = false;
            panel.TopLevel = false;
            panel.FormBorderStyle = FormBorderStyle.None;
            panel.Dock = DockStyle.Fill;
            Controls.Add(panel);
            panel.Show();
            this.panel = panel as IPanel;
        }

        public TreeNode SelectedNode => panel?.SelectedNode;

        public void Showing()
        {
            // The hosted panel hides itself when its control is created (as a task pane waits for its host): the frame shows it.
            if (Controls.Count > 0) Controls[0].Show();
            panel?.Showing();
        }

        public void Hiding()
        {
            panel?.Hiding();
        }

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
