using DevExpress.Utils.Svg;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.PlayVideoData;
using System;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.Utils.Svg;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using MileNor.Core;
using FolderDataHudl = MileNor.Core.Models.PlayVideoData.FolderDataHudl;

namespace MileNor.Integrations.Core.Controls
{
    public class HudlTreeListControl : XtraUserControl
    {
        private TreeList treeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;
        private SvgImageCollection svgImageCollection;

        private IHudlController _partnerController = null;
        private IIntegrationController _integrationController = null;
        private FolderDataHudl _currentFolder = null;

        private System.ComponentModel.IContainer components = null;

        public HudlTreeListControl()
        {
            InitializeComponent();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The designer has no service registry, so nothing is resolved or loaded at design
            // time.
            if (DesignMode)
            {
                return;
            }

            _partnerController = ServiceRegistry.Get<IHudlController>();
            // Both fields hold the same service instance, seen through two interfaces: PartnerName
            // comes from one, Username, Libraries and GetCutups from the other.
            _integrationController = _partnerController;

            LoadRoot();
        }

        /// <summary>
        ///     Event raised when a folder is selected
        /// </summary>
        public event EventHandler<FolderSelectedEventArgs> FolderSelected;

        /// <summary>
        ///     Event raised when a folder is double-clicked
        /// </summary>
        public event EventHandler<FolderSelectedEventArgs> FolderDoubleClicked;

        /// <summary>
        ///     Set or get property indicating if playlists should be shown when expanding folder trees
        /// </summary>
        public bool ShowPlayLists { get; set; }

        /// <summary>
        ///     Get the currently selected folder
        /// </summary>
        public FolderDataHudl CurrentFolder => _currentFolder;

        /// <summary>
        ///     Get the root folder id
        /// </summary>
        public string RootId => GetRootId(treeList.FocusedNode);

        /// <summary>
        ///     Get the current folder's path
        /// </summary>
        public string CurrentPath => GetNodePath(treeList.FocusedNode);

        /// <summary>
        ///     The focused tree node
        /// </summary>
        public TreeListNode SelectedNode => treeList.FocusedNode;

        /// <summary>
        ///     Select & Expand a Client Folder
        /// </summary>
        /// <param name="folder"></param>
        public void SelectFolder(FolderDataHudl folder)
        {
            if (folder == null)
            {
                return;
            }

            treeList.BeginUpdate();
            try
            {
                // Only nodes already in the tree are searched. Folders come from Libraries and are
                // all built by LoadRoot, so any known folder can be found; an unknown Id leaves
                // the focus unchanged.
                var node = FindNodeByFolderId(folder, treeList.Nodes);
                if (node != null)
                {
                    // Ensure parents are expanded
                    var parent = node.ParentNode;
                    // Every ancestor is expanded so the node can be shown. With ShowPlayLists on,
                    // expanding an ancestor whose cutups are not loaded yet also fetches them.
                    while (parent != null)
                    {
                        parent.Expanded = true;
                        parent = parent.ParentNode;
                    }

                    // Focus and make visible
                    treeList.FocusedNode = node;
                    treeList.MakeNodeVisible(node);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Selecting Folder", ex);
            }
            finally
            {
                treeList.EndUpdate();
            }
        }

        /// <summary>
        ///     Recursively find a node containing the specified folder by its Id
        /// </summary>
        private TreeListNode FindNodeByFolderId(FolderDataHudl folder, TreeListNodes nodes)
        {
            if (nodes == null) return null;

            foreach (TreeListNode n in nodes)
            {
                try
                {
                    // Matching is by Id rather than by reference, so a folder object fetched
                    // separately still finds its node. A node whose lookup throws is skipped
                    // together with its subtree.
                    if (n.Tag is FolderDataHudl f && f.Id == folder.Id)
                        return n;

                    var child = FindNodeByFolderId(folder, n.Nodes);
                    if (child != null) return child;
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        ///     Load the root node
        /// </summary>
        public void LoadRoot()
        {
            treeList.BeginUpdate();
            try
            {
                // Reloading rebuilds everything, so expanded state, focus and any loaded cutups
                // are discarded.
                treeList.Nodes.Clear();

                // The root node has no Tag, so focusing it reports a null folder and GetRootId
                // returns null for it.
                var rootNode = treeList.AppendNode(_integrationController.PartnerName + " - " + _partnerController.Username, null);
                rootNode.StateImageIndex = 0;
                // Null or empty Libraries leaves the root without an expand button; Count()
                // enumerates the sequence once here and again in LoadSubFolders.
                rootNode.HasChildren = _partnerController.Libraries != null ? _partnerController.Libraries.Count() > 0 : false;

                LoadSubFolders(rootNode, _partnerController.Libraries);
                rootNode.Expanded = true;
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Loading Folder Data", ex);
            }
            finally
            {
                treeList.EndUpdate();
            }
        }

        /// <summary>
        ///     Recursively Create Folder Tree
        /// </summary>
        /// <param name="node"></param>
        /// <param name="folders"></param>
        private void LoadSubFolders(TreeListNode node, IEnumerable<FolderDataHudl> folders)
        {
            if (folders != null && folders.Count() > 0)
            {
                foreach (var f in folders)
                {
                    var folder = treeList.AppendNode(f.Name, node);
                    folder.Tag = f;
                    // Set for every folder even without subfolders, so the expand button appears
                    // and BeforeExpand can load cutups on demand. An empty folder keeps an expand
                    // button that opens to nothing.
                    folder.HasChildren = true;
                    folder.StateImageIndex = 1;
                    LoadSubFolders(folder, f.SubFolders);
                }
            }
        }

        private void FillChildNodes(TreeListNode node)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Cursor and BeginUpdate are restored in finally, so a failed fetch never leaves
                // the tree locked or the wait cursor showing.
                treeList.BeginUpdate();

                if (node.Tag is FolderDataHudl folder)
                {
                    var cutups = _partnerController.GetCutups(folder.Id);
                    foreach (var cutup in cutups)
                    {
                        var child = treeList.AppendNode(cutup.Name, node);
                        // Index 3 is the list image; cutups are leaves and carry their own model
                        // as Tag, not a FolderDataHudl.
                        child.StateImageIndex = 3;
                        child.Tag = cutup;
                        child.HasChildren = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred loading cutups", ex);
            }
            finally
            {
                treeList.EndUpdate();
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        ///     Update the folder images during the expansion and collapse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeList_BeforeExpand(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e)
        {
            // Level 0 is the account root, which keeps its service icon; only folder nodes switch
            // to the open-folder image (index 2).
            if (e.Node.Level != 0)
            {
                e.Node.StateImageIndex = 2;
            }
            // Cutups are fetched only while a folder has no child nodes besides its subfolders;
            // cutup nodes carry a FolderDataHudl too, so they are told apart by count. A folder
            // whose fetch returned none is fetched again on each expand.
            if (ShowPlayLists && e.Node.Nodes.Count == ((e.Node.Tag as FolderDataHudl)?.SubFolders?.Count ?? 0))
            {
                FillChildNodes(e.Node);
            }
        }
        private void treeList_BeforeCollapse(object sender, DevExpress.XtraTreeList.BeforeCollapseEventArgs e)
        {
            if (e.Node.Level != 0)
            {
                // Restores the closed-folder image (index 1); the root keeps index 0.
                e.Node.StateImageIndex = 1;
            }
        }

        /// <summary>
        ///     When a node is focused, raise an event indicating a folder has been selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeList_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            FolderDataHudl folder = null;
            try
            {
                // Non-folder nodes (root, cutups) set CurrentFolder to null, yet FolderSelected is
                // still raised with the node.
                folder = e.Node?.Tag as FolderDataHudl;
            }
            catch { }

            _currentFolder = folder;
            FolderSelected?.Invoke(this, new FolderSelectedEventArgs(folder, e.Node));
        }

        private void treeList_DoubleClick(object sender, EventArgs e)
        {
            // Double-click on the root or a cutup raises nothing.
            var folder = treeList.FocusedNode?.Tag as FolderDataHudl;
            if (folder != null)
            {
                FolderDoubleClicked?.Invoke(this, new FolderSelectedEventArgs(folder, treeList.FocusedNode));
            }
        }

        /// <summary>
        ///     Get the current folder's root
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private string GetRootId(TreeListNode node)
        {
            if (node != null)
            {
                // Level 1 nodes are the libraries appended directly under the account root; the
                // walk stops at the first level-1 ancestor. A cutup's Tag is not a FolderDataHudl,
                // but a cutup sits below a folder, so the walk still reaches its library.
                if (node.Level == 1)
                {
                    if (node.Tag is FolderDataHudl folder)
                    {
                        return folder.Id;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // Passing the level-0 root recurses to its null parent and so returns null.
                    return GetRootId(node.ParentNode);
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        ///     Build a string of the tree path from the current node.
        /// </summary>
        /// <param name="node">Starting TreeListNode</param>
        /// <param name="separator">Separator between node names (default: " > ")</param>
        /// <returns>String of node path from root to the current node</returns>
        private string GetNodePath(TreeListNode node, string separator = " > ")
        {
            if (node == null) return string.Empty;

            var parts = new System.Collections.Generic.List<string>();
            var current = node;

            // Walk up until parent is null or node is root (Level == 0)
            while (current != null && current.Level > 0)
            {
                string display = null;
                try
                {
                    // Use the displayed text when available
                    if (current.TreeList != null && current.TreeList.Columns.Count > 0)
                        display = current.GetDisplayText(0);
                    else
                        display = current.GetValue(0)?.ToString();
                }
                catch
                {
                    // Falls back to the node's own ToString when neither display text nor value
                    // can be read.
                    display = current.GetValue(0)?.ToString() ?? current.ToString();
                }

                parts.Add(display ?? string.Empty);
                current = current.ParentNode;
            }

            parts.Reverse();
            // Empty names are dropped so no doubled separators appear.
            return string.Join(separator, parts.Where(p => !string.IsNullOrEmpty(p)));
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HudlTreeListControl));
            treeList = new DevExpress.XtraTreeList.TreeList();
            colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            svgImageCollection = new DevExpress.Utils.SvgImageCollection(components);
            ((System.ComponentModel.ISupportInitialize)treeList).BeginInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollection).BeginInit();
            SuspendLayout();
            // 
            // treeList
            // 
            treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { colName });
            treeList.Dock = System.Windows.Forms.DockStyle.Fill;
            treeList.Location = new System.Drawing.Point(0, 0);
            treeList.Name = "treeList";
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            treeList.OptionsView.ShowColumns = false;
            treeList.OptionsView.ShowHorzLines = false;
            treeList.OptionsView.ShowIndicator = false;
            treeList.OptionsView.ShowRoot = false;
            treeList.Size = new System.Drawing.Size(316, 295);
            treeList.StateImageList = svgImageCollection;
            treeList.TabIndex = 3;
            treeList.BeforeExpand += treeList_BeforeExpand;
            treeList.BeforeCollapse += treeList_BeforeCollapse;
            treeList.AfterFocusNode += treeList_AfterFocusNode;
            treeList.DoubleClick += treeList_DoubleClick;
            //
            // colName
            // 
            colName.Caption = "Name";
            colName.FieldName = "Name";
            colName.Name = "colName";
            colName.OptionsColumn.AllowFocus = false;
            colName.OptionsColumn.ReadOnly = true;
            colName.Visible = true;
            colName.VisibleIndex = 0;
            // 
            // svgImageCollection
            // 
            svgImageCollection.Add("Hudl-64", (SvgImage)resources.GetObject("svgImageCollection.Hudl-64"));
            svgImageCollection.Add("folder", (SvgImage)resources.GetObject("svgImageCollection.folder"));
            svgImageCollection.Add("folder-open", (SvgImage)resources.GetObject("svgImageCollection.folder-open"));
            svgImageCollection.Add("list", (SvgImage)resources.GetObject("svgImageCollection.list"));
            // 
            // HudlTreeListControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(treeList);
            Name = "HudlTreeListControl";
            Size = new System.Drawing.Size(316, 295);
            ((System.ComponentModel.ISupportInitialize)treeList).EndInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollection).EndInit();
            ResumeLayout(false);
        }
        #endregion

        /// <summary>
        ///     Event arguments for folder selection
        /// </summary>
        public class FolderSelectedEventArgs : EventArgs
        {
            public FolderDataHudl Folder { get; }
            public TreeListNode Node { get; }

            public FolderSelectedEventArgs(FolderDataHudl folder, TreeListNode node)
            {
                Folder = folder;
                Node = node;
            }
        }
    }
}
