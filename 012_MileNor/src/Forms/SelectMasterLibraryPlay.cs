using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Forms
{
    /// <summary>
    /// Picks the master library play that a partner's play is drawn with: the library's folders, the plays of
    /// the folder chosen, and the partner play's data (by field name) that goes onto the copy, editable before
    /// it is applied. The folder chosen is kept for the next time. Written from its callers, the Hudl and
    /// QwikCut panels; no file of the project held it.
    /// </summary>
    public class SelectMasterLibraryPlay : Form
    {
        private readonly TreeView treeFolders = new TreeView { Dock = DockStyle.Left, Width = 220, HideSelection = false, PathSeparator = "\\" };
        private readonly ListBox listPlays = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, DisplayMember = "Name" };
        private readonly DataGridView gridData = new DataGridView { Dock = DockStyle.Bottom, Height = 160, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private readonly Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };
        private Dictionary<string, string> playData = new Dictionary<string, string>();

        public SelectMasterLibraryPlay()
        {
            Text = "Select Master Library Play";
            Size = new Size(700, 520);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;

            gridData.Columns.Add("Field", "Field");
            gridData.Columns.Add("Value", "Value");
            gridData.Columns[0].ReadOnly = true;
            treeFolders.BeforeExpand += (s, e) => LoadSubFolders(e.Node);
            treeFolders.AfterSelect += (s, e) => LoadPlays();
            listPlays.SelectedIndexChanged += (s, e) => btnOk.Enabled = SelectedPlay != null;
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, btnOk });
            Controls.Add(listPlays);
            Controls.Add(treeFolders);
            Controls.Add(gridData);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = cancel;
        }

        /// <summary>The partner's field keys and their display names.</summary>
        public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();

        /// <summary>The play's data by field key; the values edited in the dialog come back here.</summary>
        public Dictionary<string, string> PlayData
        {
            get
            {
                foreach (DataGridViewRow row in gridData.Rows)
                {
                    playData[(string)row.Tag] = row.Cells[1].Value as string ?? "";
                }
                return playData;
            }
            set { playData = value ?? new Dictionary<string, string>(); }
        }

        /// <summary>The library folder chosen, as a path.</summary>
        public string SelectedNodePath { get; set; }

        public FileInfo SelectedPlay => listPlays.SelectedItem as FileInfo;

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            foreach (var item in playData)
            {
                var index = gridData.Rows.Add(Fields.TryGetValue(item.Key, out var name) ? name : item.Key, item.Value);
                gridData.Rows[index].Tag = item.Key;
            }
            var root = AddinModule.CurrentInstance.PlaybookController.DrawingFolder;
            if (Directory.Exists(root))
            {
                var rootNode = new TreeNode(Path.GetFileName(root)) { Tag = root };
                rootNode.Nodes.Add(new TreeNode());
                treeFolders.Nodes.Add(rootNode);
                treeFolders.SelectedNode = FindNode(rootNode, SelectedNodePath) ?? rootNode;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && treeFolders.SelectedNode != null)
            {
                SelectedNodePath = (string)treeFolders.SelectedNode.Tag;
                Settings.Default.SelectedMasterLibraryPath = SelectedNodePath;
            }
            base.OnFormClosing(e);
        }

        /// <summary>Opens the tree down to the folder of the path; null when it is not below the root.</summary>
        private TreeNode FindNode(TreeNode node, string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (string.Equals((string)node.Tag, path, System.StringComparison.OrdinalIgnoreCase)) return node;
            if (!path.StartsWith((string)node.Tag + Path.DirectorySeparatorChar, System.StringComparison.OrdinalIgnoreCase)) return null;
            node.Expand();
            return node.Nodes.Cast<TreeNode>().Select(child => FindNode(child, path)).FirstOrDefault(x => x != null);
        }

        private void LoadSubFolders(TreeNode node)
        {
            node.Nodes.Clear();
            foreach (var folder in Directory.GetDirectories((string)node.Tag).OrderBy(x => x))
            {
                var child = new TreeNode(Path.GetFileName(folder)) { Tag = folder };
                if (Directory.EnumerateDirectories(folder).Any()) child.Nodes.Add(new TreeNode());
                node.Nodes.Add(child);
            }
        }

        private void LoadPlays()
        {
            listPlays.Items.Clear();
            var folder = new DirectoryInfo((string)treeFolders.SelectedNode.Tag);
            var plays = folder.GetFiles("*.ppt*").Concat(folder.GetFiles("*.vsd*")).Where(x => !x.Name.StartsWith("~")).OrderBy(x => x.Name);
            listPlays.Items.AddRange(plays.Cast<object>().ToArray());
        }
    }
}
