using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MileNor.Core.Models;
using Newtonsoft.Json;

namespace MileNor.Forms
{
    /// <summary>The import whose play diagram styles are edited: LANTATRA, Two Minute Warning or Go Army Edge.</summary>
    public enum ImportType
    {
        LANTATRA,
        TwoMW,
        GAE
    }

    /// <summary>
    /// Edits the named play diagram styles of an import (how its plays are drawn): add, remove and change each
    /// style. Edits are made on copies, so Cancel leaves the caller's list as it was.
    /// Written from its callers, the Hudl and QwikCut panels; no file of the project held it.
    /// </summary>
    public class PlayDiagramSettingsForm : Form
    {
        private readonly ListBox listStyles = new ListBox { Dock = DockStyle.Left, Width = 180, IntegralHeight = false, DisplayMember = "DisplayName" };
        private readonly PropertyGrid gridStyle = new PropertyGrid { Dock = DockStyle.Fill };
        private List<PlayDiagramSettings> playDiagramSettings = new List<PlayDiagramSettings>();

        public PlayDiagramSettingsForm(ImportType importType)
        {
            Text = $"{importType} Play Diagram Settings";
            Size = new Size(640, 520);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;

            listStyles.SelectedIndexChanged += (s, e) => gridStyle.SelectedObject = listStyles.SelectedItem;
            gridStyle.PropertyValueChanged += (s, e) => RefreshList();
            var add = new Button { Text = "Add", Name = "btnAdd" };
            add.Click += (s, e) => { playDiagramSettings.Add(new PlayDiagramSettings { Name = "New" }); RefreshList(); listStyles.SelectedIndex = playDiagramSettings.Count - 1; };
            var remove = new Button { Text = "Remove", Name = "btnRemove" };
            remove.Click += (s, e) => { if (listStyles.SelectedItem is PlayDiagramSettings style) { playDiagramSettings.Remove(style); RefreshList(); } };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            buttons.Controls.AddRange(new Control[] { add, remove, ok, cancel });
            Controls.Add(gridStyle);
            Controls.Add(listStyles);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public List<PlayDiagramSettings> PlayDiagramSettings
        {
            get { return playDiagramSettings; }
            set
            {
                playDiagramSettings = value == null ? new List<PlayDiagramSettings>() : JsonConvert.DeserializeObject<List<PlayDiagramSettings>>(JsonConvert.SerializeObject(value));
                RefreshList();
                if (playDiagramSettings.Count > 0) listStyles.SelectedIndex = 0;
            }
        }

        private void RefreshList()
        {
            var selected = listStyles.SelectedIndex;
            listStyles.Items.Clear();
            listStyles.Items.AddRange(playDiagramSettings.Cast<object>().ToArray());
            if (selected >= 0 && selected < listStyles.Items.Count) listStyles.SelectedIndex = selected;
        }
    }
}
