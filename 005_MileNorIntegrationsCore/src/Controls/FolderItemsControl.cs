/*
 * Shows a folder tree backed by the folder API, fetching each folder's children on demand and
 * letting the user add, rename and delete folders. LoadRoot appends the given item, fetches its
 * children at once and focuses it; after that, BeforeExpand fetches a node's children only while
 * that node has no child nodes. Every node's Tag holds its FolderItem, and the edit methods, the
 * path builder and the selection events all read it back from there. Focus changes and renames
 * raise FolderSelected or FileSelected with the item's id and a path of names joined from the
 * root. The API is resolved from the service registry the first time it is used.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core;
using MileNor.Shared.Models.Folder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IFolderAPI = MileNor.Core.ClientAPIs.IFolderAPI;

namespace MileNor.Integrations.Core.Controls
{
    /// <summary>
    /// The content folder tree that a package is uploaded into: folders and the files in them,
    /// children fetched when a folder is first expanded, and folders added, renamed and deleted
    /// through the folder API.
    /// </summary>
    public class FolderItemsControl : XtraUserControl
    {
        private TreeList treeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;
        /// <summary>
        /// Cached folder API; stays null until FolderAPI is first read.
        /// </summary>
        private IFolderAPI _folderAPI;
        private System.ComponentModel.IContainer components = null;

        public FolderItemsControl()
        {
            InitializeComponent();
        }

        public event EventHandler<FolderSelectedEventArgs> FolderSelected;
        public event EventHandler<FileSelectedEventArgs> FileSelected;

        /// <summary>
        /// Resolves the API from ServiceRegistry on first access and reuses it after that, so
        /// constructing the control does not touch the registry.
        /// </summary>
        private IFolderAPI FolderAPI => _folderAPI ?? (_folderAPI = ServiceRegistry.Get<IFolderAPI>());

        /// <summary>
        /// Anything whose ItemType is not "file" (case-insensitive) counts as a folder, including a
        /// null item or a null ItemType. For example, "File" gives false, while "folder" or null
        /// gives true.
        /// </summary>
        private static bool IsFolder(FolderItem item) =>
            !string.Equals(item?.ItemType, "file", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        ///     Shows the root folder, expanded to its children.
        /// </summary>
        public void LoadRoot(FolderItem root)
        {
            // BeginUpdate is paired with EndUpdate in finally, so the tree is redrawn once even if
            // LoadChildren throws. There is no catch here, so API errors reach the caller.
            treeList.BeginUpdate();
            try
            {
                treeList.Nodes.Clear();
                var node = AppendItem(root, null);
                // The root's children are fetched eagerly here, so expanding the root finds nodes
                // already present and BeforeExpand skips the fetch.
                LoadChildren(node);
                node.Expanded = true;
                treeList.FocusedNode = node;
            }
            finally
            {
                treeList.EndUpdate();
            }
        }

        /// <summary>
        ///     Asks for a name and adds a folder under the focused folder.
        /// </summary>
        public void AddFolder()
        {
            // Works on the focused folder, or on the folder that holds a focused file. Nothing
            // happens when nothing is focused.
            var parent = FocusedFolderNode();
            if (parent == null) return;
            // A cancelled prompt, or a name that is blank or only whitespace, stops here without
            // calling the API.
            var name = XtraInputBox.Show("Folder name:", "Add Folder", string.Empty)?.Trim();
            if (string.IsNullOrEmpty(name)) return;

            try
            {
                var folder = FolderAPI.AddFolder(((FolderItem)parent.Tag).FolderItemId, name);
                // If the API returns null, the tree is left unchanged.
                if (folder == null) return;
                // The new node is appended locally instead of re-fetching the parent. Focusing it
                // raises a selection event for the new folder.
                var node = AppendItem(folder, parent);
                parent.Expanded = true;
                treeList.FocusedNode = node;
            }
            catch (Exception ex)
            {
                // Errors are reported rather than rethrown. The tree is untouched, because nothing
                // is appended until the API call returns.
                ServiceRegistry.MessageService.HandleException("Error Adding Folder", ex);
            }
        }

        /// <summary>
        ///     Asks for a new name for the focused folder; the root keeps its name.
        /// </summary>
        public void RenameFolder()
        {
            var node = FocusedFolderNode();
            // A node with no parent is the root, and the root keeps its name.
            if (node == null || node.ParentNode == null) return;
            var item = (FolderItem)node.Tag;
            var name = XtraInputBox.Show("Folder name:", "Rename Folder", item.Name)?.Trim();
            // The comparison is exact and case-sensitive: "Docs" to "docs" still calls the API,
            // but retyping "Docs" does not.
            if (string.IsNullOrEmpty(name) || name == item.Name) return;

            try
            {
                var renamed = FolderAPI.RenameFolder(item.FolderItemId, name);
                // Prefers the name the API returns, and falls back to the typed name if the result
                // or its Name is null. The item is changed in place, so the Tag and later paths
                // see the new name.
                item.Name = renamed?.Name ?? name;
                // The cell keeps the text copied in when the node was appended, so it has to be
                // updated separately from the item.
                node.SetValue(colName, item.Name);
                // Raises the selection again so listeners get the path with the new name.
                RaiseSelected(node);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Renaming Folder", ex);
            }
        }

        /// <summary>
        ///     Deletes the focused folder once the user confirms; the root cannot be deleted.
        /// </summary>
        public void DeleteFolder()
        {
            var node = FocusedFolderNode();
            // The root and an unfocused tree are both rejected before the user is asked.
            if (node == null || node.ParentNode == null) return;
            var item = (FolderItem)node.Tag;
            if (XtraMessageBox.Show($"Delete the folder '{item.Name}' and everything in it?", "Delete Folder",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            try
            {
                // The node is removed only after the API call succeeds. A failure leaves the tree
                // as it was.
                FolderAPI.RemoveFolder(item.FolderItemId);
                var parent = node.ParentNode;
                parent.Nodes.Remove(node);
                // Moving focus to the parent reports the parent folder as the new selection.
                treeList.FocusedNode = parent;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Deleting Folder", ex);
            }
        }

        /// <summary>
        /// Returns the focused folder node, the parent of a focused file, or null when nothing is
        /// focused or the node has no FolderItem.
        /// </summary>
        private TreeListNode FocusedFolderNode()
        {
            var node = treeList.FocusedNode;
            // A focused file stands for the folder it is in.
            if (node != null && !IsFolder(node.Tag as FolderItem)) node = node.ParentNode;
            return node?.Tag is FolderItem ? node : null;
        }

        private TreeListNode AppendItem(FolderItem item, TreeListNode parent)
        {
            // The name is copied into the single column's cell, and the FolderItem goes into Tag
            // for later lookups.
            var node = treeList.AppendNode(new object[] { item.Name }, parent);
            node.Tag = item;
            // Files never show an expander. Folders show one only when the item reports children,
            // and BeforeExpand fills them in later.
            node.HasChildren = IsFolder(item) && item.HasChildren;
            return node;
        }

        private void LoadChildren(TreeListNode node)
        {
            // A null result from the API is treated as an empty list.
            var children = FolderAPI.GetFoldersForParentId(((FolderItem)node.Tag).FolderItemId) ?? Enumerable.Empty<FolderItem>();
            foreach (var child in children)
                AppendItem(child, node);
            // HasChildren is reset to the real count, so a folder that turns out to be empty loses
            // its expander.
            node.HasChildren = node.Nodes.Count > 0;
        }

        private void treeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // Skips the fetch when the node already has children, whether loaded earlier or added
            // by AddFolder, or when it carries no FolderItem.
            if (e.Node.Nodes.Count > 0 || !(e.Node.Tag is FolderItem)) return;
            try
            {
                Cursor = Cursors.WaitCursor;
                treeList.BeginUpdate();
                LoadChildren(e.Node);
            }
            catch (Exception ex)
            {
                // Errors are shown to the user, and the node keeps whatever children it already
                // has.
                ServiceRegistry.MessageService.HandleException("Error Loading Folders", ex);
            }
            finally
            {
                // The update lock and the wait cursor are released in finally on both the success
                // and error paths.
                treeList.EndUpdate();
                Cursor = Cursors.Default;
            }
        }

        private void treeList_AfterFocusNode(object sender, NodeEventArgs e)
        {
            // Focus can move to no node, and no event is raised in that case.
            if (e.Node != null) RaiseSelected(e.Node);
        }

        private void RaiseSelected(TreeListNode node)
        {
            // Every node comes from AppendItem, so its Tag is a FolderItem.
            var item = (FolderItem)node.Tag;
            var path = GetNodePath(node);
            // For a file, the containing folder id is item.ParentId; when that is null, it falls
            // back to the parent node's folder id.
            if (IsFolder(item))
                FolderSelected?.Invoke(this, new FolderSelectedEventArgs(item.FolderItemId, path));
            else
                FileSelected?.Invoke(this, new FileSelectedEventArgs(item.ParentId ?? ((FolderItem)node.ParentNode.Tag).FolderItemId, item.FolderItemId, item.Name, path));
        }

        /// <summary>
        /// Walks from the node up to the root, then reverses. For example, root "Content", folder
        /// "Games", file "clip.mp4" gives "Content &gt; Games &gt; clip.mp4".
        /// </summary>
        private static string GetNodePath(TreeListNode node)
        {
            var parts = new List<string>();
            for (var current = node; current != null; current = current.ParentNode)
                parts.Add((current.Tag as FolderItem)?.Name);
            parts.Reverse();
            // Null or empty names are dropped, so the path never has empty segments between
            // separators.
            return string.Join(" > ", parts.Where(p => !string.IsNullOrEmpty(p)));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            treeList = new TreeList();
            colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)treeList).BeginInit();
            SuspendLayout();
            treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { colName });
            treeList.Dock = DockStyle.Fill;
            treeList.Name = "treeList";
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsView.ShowColumns = false;
            treeList.OptionsView.ShowIndicator = false;
            treeList.BeforeExpand += treeList_BeforeExpand;
            treeList.AfterFocusNode += treeList_AfterFocusNode;
            colName.Caption = "Name";
            colName.FieldName = "Name";
            colName.Name = "colName";
            colName.Visible = true;
            colName.VisibleIndex = 0;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(treeList);
            Name = "FolderItemsControl";
            Size = new System.Drawing.Size(280, 330);
            ((System.ComponentModel.ISupportInitialize)treeList).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Carries the focused folder's id and its path from the root.
        /// </summary>
        public class FolderSelectedEventArgs : EventArgs
        {
            public FolderSelectedEventArgs(int folderId, string path)
            {
                FolderId = folderId;
                Path = path;
            }

            public int FolderId { get; }
            public string Path { get; }
        }

        /// <summary>
        /// Carries the id of the file's containing folder, the file's own item id, its name and its
        /// path.
        /// </summary>
        public class FileSelectedEventArgs : EventArgs
        {
            public FileSelectedEventArgs(int folderId, int itemId, string name, string path)
            {
                FolderId = folderId;
                ItemId = itemId;
                Name = name;
                Path = path;
            }

            public int FolderId { get; }
            public int ItemId { get; }
            public string Name { get; }
            public string Path { get; }
        }
    }
}
