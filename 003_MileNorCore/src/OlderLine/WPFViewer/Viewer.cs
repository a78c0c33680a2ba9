using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MileNor.Core.PlayParser;

namespace MileNor.Core.WPFViewer
{
    /// <summary>
    /// The viewer of the parsed plays that the older line's "View 3D" commands open: each play's title, its
    /// drawing and what the parser found in it. The owner disposes the cards' images after it closes.
    /// Written from its callers; no file of the project held it.
    /// </summary>
    public class Viewer : Form
    {
        private readonly ListBox playList = new ListBox { Dock = DockStyle.Left, Width = 220 };
        private readonly PictureBox picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.White };
        private readonly TextBox summary = new TextBox { Dock = DockStyle.Bottom, Height = 90, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly List<PlayCard> playCards;

        public Viewer(List<PlayCard> playCards)
        {
            this.playCards = playCards;
            Text = "Play Viewer";
            Size = new Size(900, 600);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(picture);
            Controls.Add(summary);
            Controls.Add(playList);
            foreach (var playCard in playCards)
            {
                playList.Items.Add(playCard.Name ?? "Play");
            }
            playList.SelectedIndexChanged += (s, e) => ShowPlay(playList.SelectedIndex);
            if (playCards.Count > 0) playList.SelectedIndex = 0;
        }

        private void ShowPlay(int index)
        {
            if (index < 0) return;
            var playCard = playCards[index];
            picture.Image = playCard.Thumbnail;
            var lines = new List<string>();
            foreach (var item in playCard.Summary)
            {
                lines.Add($"{item.Type}: {item.Message}");
            }
            summary.Lines = lines.ToArray();
        }
    }
}
