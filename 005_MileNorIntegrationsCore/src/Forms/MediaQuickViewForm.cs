using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MileNor.Integrations.Core.Forms
{
    /// <summary>
    /// A borderless preview of a media item's image, shown beside the cursor and closed when it loses focus.
    /// </summary>
    public class MediaQuickViewForm : XtraForm
    {
        private readonly PictureBox _picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        private readonly Image _image;

        public MediaQuickViewForm(Image image, string title)
        {
            _image = image;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            _picture.Image = image;
            _picture.Click += (s, e) => Close();
            Controls.Add(_picture);
            ClientSize = new Size(480, image == null || image.Width == 0 ? 270 : Math.Max(1, 480 * image.Height / image.Width));
        }

        /// <summary>Shows the form non-modally at the cursor, kept on the cursor's screen.</summary>
        public void ShowAtCursor()
        {
            var area = Screen.FromPoint(Cursor.Position).WorkingArea;
            Location = new Point(
                Math.Max(area.Left, Math.Min(Cursor.Position.X + 16, area.Right - Width)),
                Math.Max(area.Top, Math.Min(Cursor.Position.Y + 16, area.Bottom - Height)));
            Show();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            _image?.Dispose();
            Dispose();
        }
    }
}
