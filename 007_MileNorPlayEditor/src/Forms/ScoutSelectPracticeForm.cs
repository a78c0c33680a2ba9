/*
 * Shows a modal tree of the configured scout folder and the subfolders the play data controller
 * lists, each with its matching files, and returns the full path of the file the user accepts.
 * TryGetPracticeFile builds the dialog, fills the tree through AddFolder before calling
 * ShowDialog, and reads SelectedFile afterwards. The path travels in each file node's Tag, so a
 * folder node, whose Tag is null, can never be returned.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MileNor.Core;
using MileNor.PlayEditor.Interfaces;

namespace MileNor.PlayEditor.Forms
{
    /// <summary>
    /// Picks a practice file from the Accel folder (ScoutSettings.Folder): its subfolders, as the
    /// play data controller lists them, and the files in each that match the host's filter
    /// (*.pptx or *.vsdx).
    /// </summary>
    public class ScoutSelectPracticeForm : XtraForm
    {
        private TreeView tvFiles;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;

        private ScoutSelectPracticeForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only file nodes get a Tag, which AddFolder sets to the file's full path, so a folder
        /// node or an empty selection yields null.
        /// </summary>
        private string SelectedFile => tvFiles.SelectedNode?.Tag as string;

        /// <summary>
        /// False, with a null filename, when the dialog is cancelled or no file is chosen. The file
        /// nodes carry imageIndex, the host's file icon.
        /// </summary>
        public static bool TryGetPracticeFile(string fileFilter, int imageIndex, out string filename, IWin32Window owner)
        {
            filename = null;
            var folder = ServiceRegistry.Get<IPlayEditorSettings>().ScoutSettings?.Folder;
            var controller = ServiceRegistry.Get<IPlayDataController>();

            using (var dialog = new ScoutSelectPracticeForm())
            {
                // With no folder set, or one that no longer exists, the tree stays empty but the
                // dialog still opens, and pressing Open then returns false.
                if (folder != null && Directory.Exists(folder))
                {
                    var root = dialog.AddFolder(dialog.tvFiles.Nodes, new DirectoryInfo(folder), fileFilter, imageIndex);
                    // Each folder the controller returns is added as a direct child of the root
                    // with its own files only, whatever its depth on disk.
                    foreach (var sub in controller.GetFolders(folder))
                    {
                        dialog.AddFolder(root.Nodes, sub, fileFilter, imageIndex);
                    }
                    root.ExpandAll();
                }

                // Either check makes the call fail: Cancel or closing the form, or Open pressed
                // while a folder node is selected.
                if (dialog.ShowDialog(owner) != DialogResult.OK || dialog.SelectedFile == null)
                    return false;

                filename = dialog.SelectedFile;
                return true;
            }
        }

        private TreeNode AddFolder(TreeNodeCollection nodes, DirectoryInfo folder, string fileFilter, int imageIndex)
        {
            var node = nodes.Add(folder.Name);
            foreach (var file in folder.GetFiles(fileFilter))
            {
                // The node text drops the extension, so "Week 3.pptx" shows as "Week 3", while Tag
                // keeps the full path.
                node.Nodes.Add(new TreeNode(Path.GetFileNameWithoutExtension(file.Name), imageIndex, imageIndex) { Tag = file.FullName });
            }
            return node;
        }

        /// <summary>
        /// A double-click on a file node sets DialogResult to OK and closes the dialog as Open
        /// does, while a double-click on a folder node does nothing.
        /// </summary>
        private void InitializeComponent()
        {
            tvFiles = new TreeView { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(360, 300), HideSelection = false };
            tvFiles.NodeMouseDoubleClick += (s, e) => { if (SelectedFile != null) DialogResult = DialogResult.OK; };
            btnOk = new SimpleButton { Text = "Open", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(297, 322), Size = new System.Drawing.Size(75, 23) };
            btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(216, 322), Size = new System.Drawing.Size(75, 23) };

            SuspendLayout();
            Controls.AddRange(new Control[] { tvFiles, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(384, 357);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ScoutSelectPracticeForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Open Practice";
            ResumeLayout(false);
        }
    }
}
