/*
 * Shows folders from a Hudl controller under a root labelled with the account's user name,
 * fetching each folder's subfolders the first time it is expanded. The controller comes from the
 * service registry through EnsureController, which must run before LoadRoot or any expansion,
 * because both use it without a null check. OnLoad does both, except in design mode or when
 * AutoLoadOnShow is false. Folder nodes carry a HudlNewFolder in Tag and the root carries none;
 * focusing a node updates CurrentFolder and raises FolderSelected.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.Hudl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MileNor.Integrations.Core.Controls
{
    /// <summary>
    /// Hudl's new folder tree: the top folders under the signed-in account, each folder's
    /// children fetched when it is first expanded.
    /// </summary>
    public class HudlNewFolderTreeControl : XtraUserControl
    {
        private TreeList treeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;

        /// <summary>
        /// Null until EnsureController runs. LoadRoot and the expand handler dereference it
        /// directly.
        /// </summary>
        private IHudlController _partnerController = null;
        /// <summary>
        /// Mirrors the focused node's folder; it is null for the root and after each reload.
        /// </summary>
        private HudlNewFolder _currentFolder = null;

        private System.ComponentModel.IContainer components = null;

        public HudlNewFolderTreeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Event raised when a folder is selected
        /// </summary>
        public event EventHandler<NewFolderSelectedEventArgs> FolderSelected;

        /// <summary>
        ///     When true the tree loads its root as soon as the control is loaded; the form that
        ///     shows it may turn this off and call LoadRoot itself.
        /// </summary>
        public bool AutoLoadOnShow { get; set; } = true;

        /// <summary>
        /// Null while the root, or nothing, is focused.
        /// </summary>
        public HudlNewFolder CurrentFolder => _currentFolder;

        /// <summary>
        ///     Get the current folder's path
        /// </summary>
        public string CurrentPath => GetNodePath(treeList.FocusedNode);

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The DesignMode check keeps the designer from reaching the service registry.
            if (DesignMode || !AutoLoadOnShow)
            {
                return;
            }

            EnsureController();
            LoadRoot();
        }

        /// <summary>
        ///     Resolves the Hudl controller from the registry the first time it is needed.
        /// </summary>
        public void EnsureController()
        {
            // Later calls keep the first controller resolved.
            if (_partnerController == null)
            {
                _partnerController = ServiceRegistry.Get<IHudlController>();
            }
        }

        /// <summary>
        ///     Load the root node and the top folders
        /// </summary>
        public void LoadRoot()
        {
            treeList.BeginUpdate();
            try
            {
                treeList.Nodes.Clear();
                // Cleared together with the nodes, so CurrentFolder never points at a folder from
                // the previous tree.
                _currentFolder = null;

                // The root has no Tag, so the expand handler ignores it and focusing it gives a
                // null folder.
                var rootNode = treeList.AppendNode(new object[] { "Hudl - " + _partnerController.Username }, null);
                // A null result from the controller is treated as no folders.
                var folders = _partnerController.GetNewFolders()?.ToList() ?? new List<HudlNewFolder>();
                // The root shows an expander only when there are top-level folders.
                rootNode.HasChildren = folders.Count > 0;
                AppendFolders(rootNode, folders);
                rootNode.Expanded = true;
            }
            catch (Exception ex)
            {
                // If fetching fails after the root was appended, the tree is left showing only the
                // root.
                ServiceRegistry.MessageService.HandleException("Error Loading Folder Data", ex);
            }
            finally
            {
                treeList.EndUpdate();
            }
        }

        private void AppendFolders(TreeListNode parent, IEnumerable<HudlNewFolder> folders)
        {
            foreach (var f in folders)
            {
                // Each folder node keeps its HudlNewFolder in Tag, which the expand and focus
                // handlers read back.
                var node = treeList.AppendNode(new object[] { f.Name }, parent);
                node.Tag = f;
                // The children are not known until the folder is expanded.
                node.HasChildren = true;
            }
        }

        private void treeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // Only folder nodes that have no children yet are fetched. The root never qualifies,
            // because its children come from LoadRoot.
            if (e.Node.Tag is HudlNewFolder folder && e.Node.Nodes.Count == 0)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    treeList.BeginUpdate();
                    var children = _partnerController.GetNewFolders(folder.Id)?.ToList() ?? new List<HudlNewFolder>();
                    AppendFolders(e.Node, children);
                    // The expander is set to match the real result, so an empty folder loses it.
                    e.Node.HasChildren = children.Count > 0;
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("An error occurred loading folders", ex);
                }
                finally
                {
                    treeList.EndUpdate();
                    Cursor = Cursors.Default;
                }
            }
        }

        private void treeList_AfterFocusNode(object sender, NodeEventArgs e)
        {
            // The root has no folder; focusing it clears the selection.
            _currentFolder = e.Node?.Tag as HudlNewFolder;
            // Raised for every focus change, including the root, with Folder null and Node set to
            // the root.
            FolderSelected?.Invoke(this, new NewFolderSelectedEventArgs(_currentFolder, e.Node));
        }

        /// <summary>
        ///     The names from the first folder below the root down to the node, joined with " > ".
        /// </summary>
        private string GetNodePath(TreeListNode node, string separator = " > ")
        {
            var parts = new List<string>();
            // Stopping at Level 0 keeps the root's "Hudl - " label out of the path. For example,
            // root > "Team" > "Practice" gives "Team > Practice", and a focused root gives an
            // empty string.
            for (var current = node; current != null && current.Level > 0; current = current.ParentNode)
            {
                // Nodes without a folder fall back to their cell text.
                parts.Add((current.Tag as HudlNewFolder)?.Name ?? current.GetDisplayText(0));
            }

            parts.Reverse();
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

        private void InitializeComponent()
        {
            treeList = new TreeList();
            colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)treeList).BeginInit();
            SuspendLayout();
            // 
            // treeList
            // 
            treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { colName });
            treeList.Dock = DockStyle.Fill;
            treeList.Location = new System.Drawing.Point(0, 0);
            treeList.Name = "treeList";
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            treeList.OptionsView.ShowColumns = false;
            treeList.OptionsView.ShowHorzLines = false;
            treeList.OptionsView.ShowIndicator = false;
            treeList.Size = new System.Drawing.Size(316, 295);
            treeList.TabIndex = 0;
            treeList.BeforeExpand += treeList_BeforeExpand;
            treeList.AfterFocusNode += treeList_AfterFocusNode;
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
            // HudlNewFolderTreeControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(treeList);
            Name = "HudlNewFolderTreeControl";
            Size = new System.Drawing.Size(316, 295);
            ((System.ComponentModel.ISupportInitialize)treeList).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        ///     Event arguments for folder selection
        /// </summary>
        public class NewFolderSelectedEventArgs : EventArgs
        {
            public HudlNewFolder Folder { get; }
            /// <summary>
            /// Gives handlers the tree node itself, for example so they can read its position or
            /// level.
            /// </summary>
            public TreeListNode Node { get; }

            public NewFolderSelectedEventArgs(HudlNewFolder folder, TreeListNode node)
            {
                Folder = folder;
                Node = node;
            }
        }
    }
}
