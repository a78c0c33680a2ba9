/*
 * Shows a partner account's folder libraries as a lazily loaded tree and reports which folder the
 * user focuses or double-clicks. OnLoad gets the controller from the service registry and calls
 * LoadRoot. LoadRoot builds one top node for the account and adds the library folders beneath it
 * through the recursive LoadSubFolders. Deeper levels are filled in by treeList_BeforeExpand,
 * either from cached SubFolders or from a controller call. Each folder node carries its
 * FolderDataCatapult in Tag, and the path, root-id, refresh, library and copy helpers all read
 * that Tag from the focused node.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.ClientAPIs;
using MileNor.Core.Extensions;
using RestException = MileNor.Shared.Extensions.RestException;
using MileNor.Integrations.Core.Models.PlayVideoData;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using FolderDataCatapult = MileNor.Core.Models.PlayVideoData.FolderDataCatapult;
using FolderDataQwikCut = MileNor.Core.Models.PlayVideoData.FolderDataQwikCut;

namespace MileNor.Integrations.Core.Controls
{
    public class CatapultTreeListControl : XtraUserControl
    {        
        /// <summary>
        /// Carries the folder and its node to listeners. Folder can be null for FolderSelected, for
        /// example when the account node is focused, because that node has no folder in its Tag.
        /// </summary>
        public class FolderSelectedEventArgs : EventArgs
        {
            public FolderDataCatapult Folder { get; }
            public TreeListNode         Node   { get; }
            public FolderSelectedEventArgs(FolderDataCatapult folder, TreeListNode node)
            {
                Folder   = folder;
                Node     = node;
            }
        }

        private TreeList treeList;
        private TreeListColumn colName;
        private SvgImageCollection svgImageCollection;
        private IContainer components = null;

        /// <summary>
        /// Both fields hold the same controller object, set in OnLoad; the second sees it through
        /// IIntegrationController and is used only for PartnerName.
        /// </summary>
        private ICatapultController _partnerController = null;
        private IIntegrationController _integrationController = null;
        private FolderDataCatapult _currentFolder = null;
        public event EventHandler<FolderSelectedEventArgs> FolderSelected;
        public event EventHandler<FolderSelectedEventArgs> FolderDoubleClicked;
        /// <summary>
        /// Read by LoadSubFolders as nodes are added. When it is false, folders with plays and
        /// everything under them are left out. Changing it later affects only nodes added
        /// afterwards.
        /// </summary>
        public bool ShowPlayLists { get; set; }
        public FolderDataCatapult CurrentFolder => _currentFolder;

        /// <summary>
        /// Id of the level-1 folder at or above the focused node. It is null for the account node
        /// or when nothing is focused.
        /// </summary>
        public string RootId => GetRootId(treeList.FocusedNode);

        /// <summary>
        /// For a focused folder B inside folder A this gives "A &gt; B". The level-0 account node
        /// is never part of the text.
        /// </summary>
        public string CurrentPath => GetNodePath(treeList.FocusedNode, " > ");
        public FolderDataCatapult SelectedFolder
        {
            get
            {
                return treeList.FocusedNode?.Tag as FolderDataCatapult;
            }
        }
        public TreeListNode SelectedNode
        {
            get
            {
                return treeList.FocusedNode;
            }
        }

        public CatapultTreeListControl()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode) return;

            // The controllers must be set before LoadRoot runs, because LoadRoot and the expand,
            // refresh and library methods all call through them. In design mode neither step
            // happens.
            _partnerController = ServiceRegistry.Get<ICatapultController>();
            _integrationController = _partnerController;
            // Wired here rather than in InitializeComponent, so right-click focusing is active
            // only at run time.
            treeList.MouseDown += treeList_RightClickFocus;
            LoadRoot();
        }

        private void treeList_RightClickFocus(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;

            // Focus the node under the mouse so context actions apply to it
            var hitInfo = treeList.CalcHitInfo(e.Location);
            if (hitInfo?.Node != null)
            {
                // Changing the focus raises AfterFocusNode, so FolderSelected fires and
                // SelectedNode points at the clicked node before any context action reads it.
                treeList.FocusedNode = hitInfo.Node;
            }
        }

        /// <summary>
        /// Finds the loaded node with the same folder Id, expands each ancestor so the node can be
        /// shown, then focuses it and scrolls to it. A folder that no expand has loaded yet is not
        /// found, and then nothing changes.
        /// </summary>
        public void SelectFolder(FolderDataCatapult folder)
        {
            if (folder == null) return;
            treeList.BeginUpdate();
            try
            {
                var node = FindNodeByFolderId(folder, treeList.Nodes);
                if (node != null)
                {
                    // Expand all ancestors
                    var p = node.ParentNode;
                    while (p != null)
                    {
                        p.Expanded = true;
                        p          = p.ParentNode;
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
        /// Depth-first search over nodes already created, returning the first match by Id. A node
        /// whose Tag is not a folder, such as the account node, is not matched, but its children
        /// are still searched.
        /// </summary>
        private TreeListNode FindNodeByFolderId(FolderDataCatapult folder, TreeListNodes nodes)
        {
            if (nodes == null) return null;
            foreach (TreeListNode node in nodes)
            {
                try
                {
                    if (node.Tag is FolderDataCatapult f && f.Id == folder.Id)
                        return node;
                    var found = FindNodeByFolderId(folder, node.Nodes);
                    if (found != null) return found;
                }
                catch
                {
                    // Ignore node errors (may be placeholder)
                }
            }
            return null;
        }

        public void LoadRoot()
        {
            treeList.BeginUpdate();
            try
            {
                // Clearing first lets LoadRoot serve as a full reload. Folders fetched by earlier
                // expands are dropped and load again on the next expand.
                treeList.Nodes.Clear();

                var rootNode = treeList.AppendNode($"{_integrationController.PartnerName} - {_partnerController.Username}", null);
                // State image indices follow the order the images are added in
                // InitializeComponent: 0 account, 1 folder, 2 open folder, 3 list.
                rootNode.StateImageIndex = 0;
                // A null or empty Libraries gives an account node with no expand button.
                rootNode.HasChildren = _partnerController.Libraries != null ? _partnerController.Libraries.Count() > 0 : false;

                // Load subfolders recursively
                LoadSubFolders(rootNode, _partnerController.Libraries);

                // Expand root node to show subfolders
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
        /// Appends one node per folder under node and recurses into each folder's SubFolders, so
        /// cached nesting is built in one pass. A folder without plays always gets the folder image
        /// and an expand button, so treeList_BeforeExpand can fetch its contents later. A folder
        /// with plays is added only when ShowPlayLists is true and gets the list image. Null or
        /// empty folders add nothing.
        /// </summary>
        private void LoadSubFolders(TreeListNode node, IEnumerable<FolderDataCatapult> folders)
        {
            if (folders != null && folders.Count() > 0)
            {
                foreach (var folder in folders)
                {
                    bool isLeaf = !folder.HasPlays;
                    if (isLeaf || ShowPlayLists)
                    {
                        var node2 = treeList.AppendNode(folder.Name, node);
                        node2.Tag = folder;
                        node2.HasChildren = isLeaf;
                        node2.StateImageIndex = isLeaf ? 1 : 3;
                        LoadSubFolders(node2, folder.SubFolders);
                    }
                }
            }
        }

        /// <summary>
        /// Runs before a node opens. Below the account node it swaps in the open-folder image. If
        /// the node has no child nodes yet, it fills them from the cached SubFolders or, failing
        /// that, from GetFolderDetails. A timeout is shown as a warning and any other error as an
        /// exception; both set CanExpand false so the node stays closed, and the next expand tries
        /// the fetch again.
        /// </summary>
        private void treeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (e.Node.Level != 0)
            {
                e.Node.StateImageIndex = 2;
            }
            // Only attempt to load details if no children exist yet
            if (e.Node.Nodes.Count == 0 && e.Node.Tag is FolderDataCatapult f2)
            {
                // If in-memory children present, merge them; otherwise fetch
                if (f2.SubFolders != null && f2.SubFolders.Count > 0)
                {
                    LoadSubFolders(e.Node, f2.SubFolders);
                }
                else
                {
                    try
                    {
                        ServiceRegistry.WaitingService.ShowPanelWait($"Loading {f2.Name} folder details...", "Integration");
                        var folders = _partnerController.GetFolderDetails(f2.Id, f2.SobId);
                        LoadSubFolders(e.Node, folders);
                    }
                    catch (RestException re) when (re.IsTimeout)
                    {
                        e.CanExpand = false;
                        ServiceRegistry.MessageService.HandleWarning(re.Message, "Loading Folder Details");
                    }
                    catch (Exception ex)
                    {
                        e.CanExpand = false;
                        ServiceRegistry.MessageService.HandleException("Error Loading Folder Details", ex);
                    }
                    finally
                    {
                        ServiceRegistry.WaitingService.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Puts back the closed-folder image; the level-0 account node keeps its own image.
        /// </summary>
        private void treeList_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
        {
            if (e.Node.Level != 0)
            {
                e.Node.StateImageIndex = 1; // folder closed
            }
        }

        /// <summary>
        /// Runs on every focus change, including those made by SelectFolder and by right-click. A
        /// Tag that is not a folder yields null, so FolderSelected then reports a null Folder along
        /// with the node.
        /// </summary>
        private void treeList_AfterFocusNode(object sender, NodeEventArgs e)
        {
            // Update current folder and notify listeners
            FolderDataCatapult folder = null;
            try
            {
                folder = e.Node?.Tag as FolderDataCatapult;
            }
            catch 
            { 
                // Ignore - Tag may not be a FolderDataCatapult
            }

            _currentFolder = folder;
            this.FolderSelected?.Invoke(this, new FolderSelectedEventArgs(folder, e.Node));
        }

        /// <summary>
        /// Raised only when the focused node holds a folder, so double-clicking the account node
        /// does nothing.
        /// </summary>
        private void treeList_DoubleClick(object sender, EventArgs e)
        {
            var folder = treeList.FocusedNode?.Tag as FolderDataCatapult;
            if (folder != null)
            {
                FolderDoubleClicked?.Invoke(this, new FolderSelectedEventArgs(folder, treeList.FocusedNode));
            }
        }

        /// <summary>
        /// Walks up to level 1, the top library under the account node, and returns that folder's
        /// Id. For example, a node at level 3 under library L recurses twice and returns L's Id.
        /// Starting from the account node, the walk reaches a null parent and returns null.
        /// </summary>
        private string GetRootId(TreeListNode node)
        {
            if (node != null)
            {
                if (node.Level == 1)
                {
                    if (node.Tag is FolderDataCatapult folder)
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
                    return GetRootId(node.ParentNode);
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Collects each node's column-0 text from the given node up to the level-0 node, without
        /// including it, then reverses the list so the top ancestor comes first. Empty texts are
        /// dropped before joining, so a nameless folder does not leave a doubled separator.
        /// </summary>
        private string GetNodePath(TreeListNode node, string separator = " > ")
        {
            if (node == null) return string.Empty;

            var parts = new List<string>();
            var cur   = node;

            // Walk up, stopping before the hidden invisible root (Level 0).
            while (cur != null && cur.Level > 0)
            {
                string text = null;
                try
                {
                    // Prefer the columns' display text when a TreeList is available
                    if (cur.TreeList != null && cur.TreeList.Columns.Count > 0)
                        text = cur.GetDisplayText(0);
                    else
                        text = cur.GetValue(0)?.ToString();
                }
                catch
                {
                    // Fallbacks
                    text = cur.GetValue(0)?.ToString() ?? cur.ToString();
                }
                parts.Add(text ?? string.Empty);
                cur = cur.ParentNode;
            }

            // Oldest ancestor first.
            parts.Reverse();
            return string.Join(separator, parts.Where(p => !string.IsNullOrEmpty(p)));

        }

        /// <summary>
        /// Reloads the focused folder's children from GetFolderDetails, replaces its current child
        /// nodes and opens it. Only folders without plays are refreshed; any other selection does
        /// nothing. Errors go to the caller, but the wait panel is hidden in every case.
        /// </summary>
        internal void RefreshSelectedFolder()
        {
            var folder = SelectedNode?.Tag as FolderDataCatapult;
            if(folder != null && !folder.HasPlays)
            {
                try
                {
                    ServiceRegistry.WaitingService.ShowPanelWait($"Refreshing folder details...", "Integration");
                    var folders = _partnerController.GetFolderDetails(folder.Id, folder.SobId);
                    SelectedNode.Nodes.Clear();
                    LoadSubFolders(SelectedNode, folders);
                    SelectedNode.Expanded = true;
                }
                finally
                {
                    ServiceRegistry.WaitingService.Hide();
                }
            }
        }

        /// <summary>
        /// Passes the focused folder to the controller together with the name of its level-1
        /// ancestor, or its own name when it is at level 1.
        /// </summary>
        internal void AddSelectedFolderToMyJALRITECLibrary()
        {
            if (SelectedNode?.Tag is FolderDataCatapult folder)
            {
                _partnerController.AddMyJALRITECLibrary(folder, GetRootNodeName(SelectedNode));
            }
        }

        /// <summary>
        /// Recurses up the parents until level 1 or above and returns that node's folder name.
        /// </summary>
        private string GetRootNodeName(TreeListNode node)
        {
            if (node.Level <= 1)
            {
                var folder = node.Tag as FolderDataCatapult;
                return folder.Name;
            }
            else
            {
                return GetRootNodeName(node.ParentNode);
            }
        }

        /// <summary>
        /// Takes the focused node and its children out of the tree, then asks the controller to
        /// remove the folder. The account node has no folder Tag, so it is never removed here.
        /// </summary>
        internal void RemoveSelectedFolderFromMyJALRITECLibrary()
        {
            var node = SelectedNode;
            if (node != null && node.Tag is FolderDataCatapult folder)
            {
                node.Remove();
                _partnerController.RemoveMyJALRITECLibrary(folder);
            }
        }

        /// <summary>
        /// Copies a plain-text description of the selected folder to the clipboard for
        /// troubleshooting. It shows the full path of the node, the identifiers the node
        /// is (and is the child of), whether it is a leaf folder or one that holds plays,
        /// its cached children and the last captured raw folder response.
        /// Paste it into a text editor or a support message.
        /// </summary>
        internal void CopySelectedFolderDetails()
        {
            try
            {
                var node   = treeList.FocusedNode;
                var folder = ((object)node != null ? node.Tag : null) as FolderDataCatapult;
                // Covers both the case where nothing is focused and the account node, whose Tag is
                // not a folder.
                if (folder == null)
                {
                    ServiceRegistry.AlertService.ShowWarning("Select a folder first.", "Nothing to Copy");
                    return;
                }

                // So a person who does not know Catapult's identifier formats can still see,
                // in the same place, what a match against a Hub Pro manifest looks like.
                var details = new System.Collections.Generic.Dictionary<string, object>
                {
                    ["why"]        = "Comparing Catapult folder ids against a Hub Pro batch manifest newList.folderId. A Hub Pro folder id looks like 01a0944a-79e3-7357-b857-aa75434495b6 (UUIDv7).",
                    ["capturedUtc"] = System.DateTime.UtcNow.ToString("o"),
                    ["path"]       = GetNodePath(node, " > "),
                    ["level"]      = node.Level,
                    ["isLeaf"]     = folder.HasPlays,
                    ["selected"]   = Describe(folder),
                    ["ancestors"]  = Ancestors(node).Select(Describe).ToList(),
                    ["children"]   = (folder.SubFolders ?? new System.Collections.Generic.List<FolderDataCatapult>())
                                        .Select(Describe).ToList()
                };

                // Raw data exists only if the API service captured a folders response earlier.
                // Otherwise rawResponse holds instructions instead, and rawResource is left out.
                if (CatapultAPIService.TryGetLastRawResponse("folders", out string rawResource, out string rawResponse))
                {
                    details["rawResource"] = rawResource;
                    details["rawResponse"] = rawResponse;
                }
                else
                {
                    details["rawResponse"] = "Not captured. Load or expand a folder with debug logging on, then copy again.";
                }

                // Nested Describe dictionaries and lists serialize as nested JSON objects and
                // arrays, indented for reading.
                var text = System.Text.Json.JsonSerializer.Serialize(details,
                    new System.Text.Json.JsonSerializerOptions { WriteIndented = true });

                MileNor.Core.Helpers.Clipboard.SetText(text);
                ServiceRegistry.AlertService.ShowSuccess(
                    "Copied the details for \"" + folder.Name + "\".", "Folder Details Copied");
            }
            catch (System.Exception ex)
            {
                ServiceRegistry.MessageService.HandleException(
                    "Could not copy the folder details.", ex);
            }
        }

        /// <summary>
        /// Flattens the identifier fields of one folder into a dictionary for the JSON text. A null
        /// folder gives null. childCount counts only cached SubFolders and is 0 when none are
        /// loaded.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, object> Describe(FolderDataCatapult folder)
        {
            if (folder == null) return null;
            return new System.Collections.Generic.Dictionary<string, object>
            {
                ["name"]                = folder.Name,
                ["id"]                  = folder.Id,
                ["sobId"]               = folder.SobId,
                ["hasPlays"]            = folder.HasPlays,
                ["isAutocutupEdit"]     = folder.IsAutocutupEdit,
                ["autocutupFolderGuid"] = folder.AutocutupFolderGuid,
                ["autocutupFilterGuid"] = folder.AutocutupFilterGuid,
                ["autocutupPlayerGuid"] = folder.AutocutupPlayerGuid,
                ["childCount"]          = folder.SubFolders?.Count ?? 0
            };
        }

        /// <summary>
        /// Returns the folders from the top ancestor down to the direct parent, without the node
        /// itself. Inserting at index 0 while walking up gives that order. Ancestors without a
        /// folder Tag, such as the account node, are skipped.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<FolderDataCatapult> Ancestors(TreeListNode node)
        {
            var list = new System.Collections.Generic.List<FolderDataCatapult>();
            for (TreeListNode p = node?.ParentNode; p != null; p = p.ParentNode)
            {
                if (p.Tag is FolderDataCatapult f) list.Insert(0, f);
            }
            return list;
        }

        /// <summary>
        /// Disposes the components the control owns, such as the image collection. The tree list is
        /// a child control and is disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up a read-only tree with one Name column and hidden headers, indicator and root
        /// lines. It also adds four SVG state images, and the order they are added in fixes the
        /// index numbers the node code uses.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(CatapultTreeListControl));
            treeList = new TreeList();
            colName = new TreeListColumn();
            svgImageCollection = new SvgImageCollection(components);
            ((ISupportInitialize)treeList).BeginInit();
            ((ISupportInitialize)svgImageCollection).BeginInit();
            SuspendLayout();
            // 
            // treeList
            // 
            treeList.Columns.AddRange(new TreeListColumn[] { colName });
            treeList.Dock = DockStyle.Fill;
            treeList.Location = new Point(0, 0);
            treeList.Name = "treeList";
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsMenu.EnableNodeMenu = false;
            treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            treeList.OptionsView.ShowColumns = false;
            treeList.OptionsView.ShowHorzLines = false;
            treeList.OptionsView.ShowIndicator = false;
            treeList.OptionsView.ShowRoot = false;
            treeList.Size = new Size(262, 278);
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
            svgImageCollection.Add("Catapult-64", (SvgImage)resources.GetObject("svgImageCollection.Catapult-64"));
            svgImageCollection.Add("folder", (SvgImage)resources.GetObject("svgImageCollection.folder"));
            svgImageCollection.Add("folder-open", (SvgImage)resources.GetObject("svgImageCollection.folder-open"));
            svgImageCollection.Add("list", (SvgImage)resources.GetObject("svgImageCollection.list"));
            // 
            // CatapultTreeListControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(treeList);
            Name = "CatapultTreeListControl";
            Size = new Size(262, 278);
            ((ISupportInitialize)treeList).EndInit();
            ((ISupportInitialize)svgImageCollection).EndInit();
            ResumeLayout(false);
        }

    }
}
