/*
 * Provides a WinForms page for building a folder-and-playlist hierarchy from game play data and
 * browsing it. The user picks a project and a definition, generates the hierarchy from play data,
 * sees it in a tree, and views the focused playlist's plays in a grid. ViewActivated takes the
 * controller from the service registry, and the other methods reach project, definition, hierarchy
 * and play data only through it. SetParam changes controller state only if a controller was found
 * first. Picking a definition applies its column set to the grid. Generating or rebuilding carries
 * ad hoc playlists, play links and playlist media over from the previous hierarchy, saves the
 * result and repopulates the tree.
 */
using MileNor.Core;
using DevExpress.Utils.DragDrop;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core.Controls;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Playbook.Core.Models;
using MileNor.Shared;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using MediaItem = MileNor.Integrations.Core.Models.CutupGenerator.MediaItem;
using MediaItemEventArgs = MileNor.Integrations.Core.Controls.MediaItemEventArgs;
using MediaInsertEventArgs = MileNor.Integrations.Core.Controls.MediaInsertEventArgs;

namespace MileNor.Integrations.Core.Pages
{
    public partial class CutupGeneratorPage : MultiViewPage
    {
        private readonly MultiViewControl _multiViewControl;
        /// <summary>
        /// Set only in ViewActivated. Until then, the methods that null-check it do nothing, and
        /// SetParam skips its project and partner handling.
        /// </summary>
        private ICutupGeneratorController _controller;
        /// <summary>
        /// Partner name from SetParam. It is passed to the project manager dialog, forms part of
        /// the column-set warning key and picks the upload button's icon.
        /// </summary>
        private string _partner;

        // Column set template selected from the active definition. Applied to the grid.
        private JALRITECColumnSet _selectedColumnSet;

        // Guards against showing the missing-column-set warning on every definition change.
        private string _columnSetWarningShownFor;

        // Current generated hierarchy
        private GeneratedFolder _currentHierarchy;
        /// <summary>
        /// Set together with _focusedPlaylistNode when a playlist node gains focus. Both are
        /// cleared when a non-playlist node or no node is focused.
        /// </summary>
        private GeneratedFolder _focusedPlaylist;
        private TreeListNode _focusedPlaylistNode;

        // Column names used for the media columns in the grid
        private const string MediaItemColumnName = "jalritec.mediaitem";
        /// <summary>
        /// Grid column that is hidden whenever the focused node has no plays or media, or is not a
        /// playlist.
        /// </summary>
        private const string MediaDisplayColumnName = "jalritec.media.display";
        private Dictionary<MediaFileType, DevExpress.XtraEditors.Repository.RepositoryItemTextEdit> _mediaFileTypeEditors;
        private Dictionary<MediaFileType, Image> _mediaFileTypeIcons;

        // State image index of the project-root tree node.
        private const int ProjectRootStateImageIndex = 0;

        private List<(string FieldName, bool ShowCount, bool ShowPct, ColumnRuleSortOrder SortOrder)> _groupColumnFlags;
        private string _primaryGroupFieldName;
        // Per grouping rule: value -> play count maps for frequency sorting.
        private List<Dictionary<string, int>> _groupFrequencyMaps;
        // Separator for composite frequency group keys.
        private const char FreqKeySep = '\x1F';

        /// <summary>
        /// Control fields created by InitializeComponent. The constructor wires events on them
        /// right after that call, so they must already exist by then.
        /// </summary>
        private DevExpress.XtraEditors.SplitContainerControl splitContainer;
        private DevExpress.XtraTreeList.TreeList treeListHierarchy;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnName;
        private MileNor.Integrations.Core.Controls.CutupFrequencyGridControl freqGridControl;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar barMain;
        private DevExpress.XtraBars.BarButtonItem barButtonItemManageProjects;
        private DevExpress.XtraBars.BarEditItem barEditItemDefinition;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoDefinition;
        private DevExpress.XtraBars.BarButtonItem barButtonItemManageDefinitions;
        private DevExpress.XtraBars.BarButtonItem barButtonItemGenerate;
        private DevExpress.XtraBars.BarButtonItem barButtonItemClose;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.Utils.SvgImageCollection svgImageCollection;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControlProjects;
        private DevExpress.XtraBars.Bar barProject;
        private DevExpress.XtraBars.BarStaticItem barStaticItemPlayList;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager;
        private DevExpress.XtraBars.BarButtonItem barButtonItemUploadCutupsDropDown;
        private DevExpress.XtraBars.BarButtonItem barButtonItemUploadCutups;
        private DevExpress.XtraBars.BarButtonItem barButtonItemViewCutupJobStatus;
        private DevExpress.XtraBars.PopupMenu popupMenuUpload;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLogout;
        private DevExpress.Utils.SvgImageCollection svgImageFileTypes;
        private System.ComponentModel.IContainer components = null;

        public CutupGeneratorPage(MultiViewControl multiViewControl)
        {
            InitializeComponent();
            _multiViewControl = multiViewControl;

            // Grid actions such as ad hoc folder selection, deleting plays, play links and media
            // files are raised by the grid control as events and handled on this page.
            freqGridControl.AdHocFolderSelected += FreqGridControl_AdHocFolderSelected;
            freqGridControl.DeleteSelectedPlays += FreqGridControl_DeleteSelectedPlays;
            freqGridControl.ManagePlayLinks += FreqGridControl_ManagePlayLinks;
            freqGridControl.OpenPlayLinks += FreqGridControl_OpenPlayLinks;
            freqGridControl.InsertMediaFiles += FreqGridControl_InsertMediaFiles;
            freqGridControl.AddMediaFiles += FreqGridControl_AddMediaFiles;
            freqGridControl.OpenMediaFile += FreqGridControl_OpenMediaFile;
            freqGridControl.QuickViewMediaFile += FreqGridControl_QuickViewMediaFile;

            // Runs before the cell edit and cell draw handlers are attached, so those handlers can
            // rely on whatever it sets up.
            InitializeMediaFileTypeEditors();
            freqGridControl.MainView.CustomRowCellEdit += FreqGridView_CustomRowCellEdit;
            freqGridControl.MainView.CustomDrawCell += FreqGridView_CustomDrawCell;

            // Drag-drop between the play grid and the hierarchy tree
            behaviorManager.Attach<DragDropBehavior>(freqGridControl.MainView, behavior =>
            {
                behavior.Properties.AllowDrop = true;
                behavior.Properties.InsertIndicatorVisible = true;
                behavior.Properties.PreviewVisible = true;
                // The grid is a drop target with an insert indicator and drag preview; its enter,
                // over and drop steps go to the page's grid handlers.
                behavior.DragEnter += GridBehavior_DragEnter;
                behavior.DragOver += GridBehavior_DragOver;
                behavior.DragDrop += GridBehavior_DragDrop;
            });

            // Turns off the tree's built-in node dragging, so only the DragDropBehavior below
            // handles drops and users cannot rearrange nodes by dragging.
            treeListHierarchy.OptionsDragAndDrop.DragNodesMode = DragNodesMode.None;

            behaviorManager.Attach<DragDropBehavior>(treeListHierarchy, behavior =>
            {
                behavior.Properties.AllowDrop = true;
                // The tree accepts drops but cannot start a drag itself.
                behavior.Properties.AllowDrag = false;
                behavior.Properties.InsertIndicatorVisible = true;
                behavior.DragEnter += TreeBehavior_DragEnter;
                behavior.DragOver += TreeBehavior_DragOver;
                behavior.DragDrop += TreeBehavior_DragDrop;
            });

            treeListHierarchy.PopupMenuShowing += TreeList_PopupMenuShowing;
        }

        public override void ViewActivated()
        {
            // Points the bar manager at the hosting form on each activation, because the page is
            // only attached to a form once it is shown.
            barManager.Form = FindForm();

            // Obtain the controller explicitly from the service registry at page activation
            if (ServiceRegistry.TryGet<ICutupGeneratorController>(out var controller))
            {
                _controller = controller;
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning(
                    "Cutup Generator Controller not found. This page cannot function without it.");
            }
        }

        public override void SetParam<T>(T param)
        {
            // Only a string parameter, taken as the partner name, is handled; any other type is
            // ignored.
            if (param is string partner)
            {
                _partner = partner;
                if (_controller != null)
                {
                    // Reset cached project state only when switching to a different partner.
                    // RestoreLastActiveProject() determines project->partner mapping, so calling
                    // it every time would overwrite Catapult's project when the user selects Hudl.
                    if (!string.Equals(_controller.Partner, partner, StringComparison.OrdinalIgnoreCase))
                    {
                        _controller.ActiveProject = null;
                        _controller.ActiveDefinition = null;
                        // Clearing the column set makes the LoadDefinitions call below apply the
                        // new partner's column set, since that call only applies one when none is
                        // selected.
                        _selectedColumnSet = null;
                    }
                    _controller.Partner = partner;
                    // Restores a project only when none is active, which is the case after a
                    // partner switch or on first use.
                    if (_controller.ActiveProject == null)
                        _controller.RestoreLastActiveProject();
                }
                // Order matters: LoadDefinitions may auto-select a definition, and
                // TryLoadSavedHierarchy then loads the hierarchy for that project and definition.
                UpdateProjectLabel();
                LoadDefinitions();
                TryLoadSavedHierarchy();

                // Partner-specific toolbar config
                switch (_partner)
                {
                    case "Catapult":
                        // For this partner the upload dropdown is hidden; the other cases only
                        // change its icon.
                        barButtonItemUploadCutupsDropDown.Visibility = BarItemVisibility.Never;
                        barButtonItemUploadCutupsDropDown.ImageOptions.ImageIndex = 22;
                        break;
                    case "Hudl":
                        barButtonItemUploadCutupsDropDown.ImageOptions.ImageIndex = 24;
                        break;
                    case "QwikCut":
                        barButtonItemUploadCutupsDropDown.ImageOptions.ImageIndex = 25;
                        break;
                    default:
                        barButtonItemUploadCutupsDropDown.ImageOptions.ImageIndex = 0;
                        break;
                }
            }
        }

        private void UpdateProjectLabel()
        {
            // The caption only reflects whether a project is active, not its name; the project
            // name is shown on the tree's root node.
            if (_controller?.ActiveProject != null)
            {
                barButtonItemManageProjects.Caption = "Open Project";
            }
            else
            {
                barButtonItemManageProjects.Caption = "No project selected";
            }

            RefreshProjectRootNode();
        }

        // Refreshes the project-root tree node's displayed name after the
        // controller's ActiveProject has changed.
        private void RefreshProjectRootNode()
        {
            // An empty tree has no root node to rename.
            if (treeListHierarchy == null || treeListHierarchy.Nodes.Count == 0) return;
            var rootNode = treeListHierarchy.Nodes[0];
            var rootFolder = rootNode?.Tag as GeneratedFolder;
            // Renames the root only when the tree still shows the current hierarchy object. This
            // is checked by reference, so an equal but different folder is left alone.
            if (rootFolder != null && ReferenceEquals(rootFolder, _currentHierarchy))
            {
                // Only the node text changes here; the folder's Name is set from the project in
                // ApplyProjectNameToRoot during PopulateTree.
                rootNode.SetValue(treeListColumnName, BuildProjectRootDisplayName());
            }
        }

        private void BarButtonItemManageProjects_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Open the Project Manager dialog and capture what it selected.
                var selection = ProjectManagerForm.Manage(_controller, _partner);
                // A non-null selection becomes the active project. The label is refreshed, and
                // then its saved hierarchy is loaded.
                if (selection != null)
                {
                    _controller.ActiveProject = selection;
                    UpdateProjectLabel();
                    OnProjectChanged();
                }
                else
                {
                    // Nothing selected: pick up the reloaded copy of the active project
                    // when its content differs.
                    var current = _controller.ActiveProject;
                    if (current != null)
                    {
                        // When the dialog returns nothing, the project list may have been
                        // reloaded. The active project is matched in it by name, ignoring case.
                        var refreshed = _controller.Projects.FirstOrDefault(p =>
                            string.Equals(p.Name, current.Name, StringComparison.OrdinalIgnoreCase));
                        // The active project is swapped for the reloaded copy only when their
                        // serialized content differs, so an unchanged project keeps its identity.
                        if (refreshed != null && !ProjectContentEquals(current, refreshed))
                            _controller.ActiveProject = refreshed;
                    }
                    UpdateProjectLabel();
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Managing Projects", ex);
            }
        }

        /// <summary>
        /// Two nulls count as equal and one null as unequal. Otherwise the projects are compared by
        /// their System.Text.Json serialization, so only serialized public properties count.
        /// </summary>
        private static bool ProjectContentEquals(CutupProject active, CutupProject reloaded)
        {
            if (active == null || reloaded == null) return ReferenceEquals(active, reloaded);
            return JsonSerializer.Serialize(active) == JsonSerializer.Serialize(reloaded);
        }

        private void OnProjectChanged()
        {
            TryLoadSavedHierarchy();
        }

        /// <summary>
        /// The combo is cleared before the null check, so without a controller it stays empty.
        /// </summary>
        private void LoadDefinitions()
        {
            repoDefinition.Items.Clear();
            if (_controller == null) return;

            foreach (var def in _controller.Definitions)
                repoDefinition.Items.Add(def.Name);

            // An already active definition is just shown. Otherwise the first definition, if any,
            // becomes active. With no definitions, EditValue is left as it was.
            if (_controller.ActiveDefinition != null)
                barEditItemDefinition.EditValue = _controller.ActiveDefinition.Name;
            else if (_controller.Definitions.FirstOrDefault() is { } firstDef)
            {
                barEditItemDefinition.EditValue = firstDef.Name;
                _controller.ActiveDefinition = firstDef;
            }

            // Apply the column set of the (possibly auto-selected) definition once.
            if (_selectedColumnSet == null && _controller.ActiveDefinition != null)
                ApplyColumnSetFromDefinition(_controller.ActiveDefinition);
        }

        private void BarEditItemDefinition_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                var name = barEditItemDefinition.EditValue?.ToString();
                // A null or empty combo value, or a missing controller, is ignored.
                if (string.IsNullOrEmpty(name) || _controller == null) return;

                // The definition name is matched exactly and case-sensitively, unlike the
                // column-set and project lookups, which ignore case.
                var definition = _controller.Definitions.FirstOrDefault(d => d.Name == name);
                if (definition != null)
                {
                    _controller.ActiveDefinition = definition;
                    ApplyColumnSetFromDefinition(definition);
                    // After switching definitions, the saved hierarchy for the active project and
                    // the new definition is loaded.
                    TryLoadSavedHierarchy();
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Changing Definition", ex);
            }
        }

        private void BarButtonItemManageDefinitions_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The dialog may return null when nothing was picked. In that case the active
                // definition and column set stay as they were.
                var selection = CutupDefinitionManagerForm.Manage(_controller, _controller?.ActiveDefinition);
                if (selection != null)
                {
                    _controller.ActiveDefinition = selection;
                    ApplyColumnSetFromDefinition(selection);
                }
                // Rebuilds the combo from the controller's current list. Because the column set
                // was applied just above, LoadDefinitions does not apply it again.
                LoadDefinitions();

                if (_currentHierarchy != null)
                {
                    // An open hierarchy is rebuilt from cached play data when that exists.
                    // Otherwise the controller rehydrates the existing hierarchy in place.
                    if (_controller.HasCachedPlayData)
                        RebuildHierarchy();
                    else
                        _controller.RehydrateHierarchy(_currentHierarchy);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Managing Definitions", ex);
            }
        }

        private void ApplyColumnSetFromDefinition(CutupDefinition definition)
        {
            // Reset first, so a definition with no column set, or a set that cannot be found,
            // leaves _selectedColumnSet null.
            _selectedColumnSet = null;
            if (definition != null && !string.IsNullOrEmpty(definition.ColumnSetName))
            {
                var columnSets = _controller?.ColumnSets;
                if (columnSets != null)
                {
                    // Column sets are matched by name, ignoring case; the first match wins.
                    _selectedColumnSet = columnSets.FirstOrDefault(cs =>
                        string.Equals(cs.Name, definition.ColumnSetName, StringComparison.OrdinalIgnoreCase));
                }
            }

            if (_selectedColumnSet != null)
            {
                freqGridControl.ApplyColumnSet(_selectedColumnSet, null);
                // Clearing the key after a success means a later missing column set for the same
                // definition warns again.
                _columnSetWarningShownFor = null;
            }
            else if (definition != null)
            {
                // The warning shows at most once per partner and definition. For example, with key
                // "P|Base", reselecting Base stays silent until another definition changes the key
                // or a column set is found.
                var warningKey = _partner + "|" + definition.Name;
                if (!string.Equals(_columnSetWarningShownFor, warningKey, StringComparison.OrdinalIgnoreCase))
                {
                    _columnSetWarningShownFor = warningKey;
                    var message = string.IsNullOrEmpty(definition.ColumnSetName)
                        ? "The definition '" + definition.Name + "' has no column set. Edit the definition and pick one to see plays."
                        : "The definition '" + definition.Name + "' uses the column set '" + definition.ColumnSetName + "', which was not found for " + _partner + ". Edit the definition and pick a column set to see plays.";
                    ServiceRegistry.AlertService.ShowWarning(message, "Column Set Not Found");
                }
            }
        }

        private void BarButtonItemGenerate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Generation needs an active project, an active definition and at least one game, in
            // that order of checks.
            if (_controller?.ActiveProject == null || _controller.ActiveDefinition == null)
            {
                XtraMessageBox.Show("Please select a project and definition.", "Cannot Generate",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (_controller.ActiveProject.Games == null || !_controller.ActiveProject.Games.Any())
            {
                XtraMessageBox.Show("Please select games first.", "No Games",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // An existing saved hierarchy for this project and definition is only overwritten if
            // the user answers Yes.
            if (_controller.HasSavedHierarchy())
            {
                var result = XtraMessageBox.Show(
                    "A saved hierarchy already exists for '" + _controller.ActiveProject.Name + "' with definition '" + _controller.ActiveDefinition.Name + "'.\n\nDo you want to regenerate and overwrite it?",
                    "Overwrite Existing Hierarchy", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result != DialogResult.Yes) return;
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Retrieving play data...");
                if (!_controller.RefreshPlayData())
                {
                    ServiceRegistry.MessageService.HandleWarning(
                        "No data generated. Check that games have play data.", "No Results");
                    // This early return still runs the finally block, so the wait panel is hidden
                    // and the cursor is restored.
                    return;
                }
                RebuildHierarchy();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Generating Cutup Hierarchy", ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
                Cursor = Cursors.Default;
            }
        }

        private void RebuildHierarchy()
        {
            // Without cached play data there is nothing to build from, so the current tree is
            // kept.
            if (_controller == null || !_controller.HasCachedPlayData) return;

            // Keep user-made content so it survives the rebuild
            var adHocPlaylists = CollectAdHocPlaylists(_currentHierarchy);
            var playLinks = _currentHierarchy?.PlayLinks;
            var playlistMedia = CollectPlaylistMedia(_currentHierarchy);
            // The selected path is captured now, because PopulateTree clears every node.
            var selectedPath = GetSelectedNodePath();

            var hierarchy = _controller.BuildHierarchy();
            // When the builder returns null, the old hierarchy and tree stay as they were and
            // nothing is saved.
            if (hierarchy == null) return;

            if (adHocPlaylists.Count > 0 && hierarchy.PlayCatalog != null)
            {
                // Ad hoc plays are restored only when the new catalog has plays to match against.
                var catalogPlays = hierarchy.PlayCatalog.Values.ToList();
                if (catalogPlays.Count > 0)
                    RestoreAdHocPlays(hierarchy, adHocPlaylists, catalogPlays);
            }

            if (playLinks != null && playLinks.Count > 0 && hierarchy.PlayCatalog != null)
            {
                // Only links whose play key is still in the new catalog are kept. Example: old
                // links for k1 and k2 with only k1 in the catalog keeps k1's links.
                hierarchy.PlayLinks = new Dictionary<string, List<PlayLink>>();
                foreach (var link in playLinks)
                {
                    if (hierarchy.PlayCatalog.ContainsKey(link.Key))
                        hierarchy.PlayLinks[link.Key] = link.Value;
                }
            }

            if (playlistMedia.Count > 0)
                RestorePlaylistMedia(hierarchy, playlistMedia);

            // The new hierarchy is saved before the tree is rebuilt, so the saved copy already
            // holds the restored ad hoc plays, links and media.
            _currentHierarchy = hierarchy;
            _controller.SaveHierarchy(_currentHierarchy);
            PopulateTree(_currentHierarchy);
            UpdateAdHocRoots();
            UpdatePlayLinks();
            // Selection is restored last, once nodes, ad hoc roots and links exist again.
            RestoreSelectedNode(selectedPath);
        }

        private void PopulateTree(GeneratedFolder root)
        {
            // Loading is batched between BeginUnboundLoad and EndUnboundLoad. Expansion is done
            // after EndUnboundLoad, on the finished node set.
            treeListHierarchy.BeginUnboundLoad();
            treeListHierarchy.ClearNodes();

            // This sets the root folder's Name to the project name. The root node's text also
            // shows the partner.
            ApplyProjectNameToRoot(root);
            var rootNode = treeListHierarchy.AppendNode(new object[] { BuildProjectRootDisplayName() }, null);
            // Tag holds the folder object itself; RefreshProjectRootNode compares it by reference
            // and other handlers read folders from it.
            rootNode.Tag = root;
            rootNode.StateImageIndex = ResolveProjectRootStateImageIndex();

            if (root.Children != null)
            {
                foreach (var child in root.Children)
                    AddTreeNode(child, rootNode);
            }

            treeListHierarchy.EndUnboundLoad();
            ExpandToPlaylistLeaves(treeListHierarchy.Nodes);
        }

        // Expands all folders but leaves playlist nodes collapsed.
        private void ExpandToPlaylistLeaves(TreeListNodes nodes)
        {
            // Playlist nodes stay collapsed and their children are not visited. Nodes whose Tag is
            // not a GeneratedFolder are expanded like folders.
            foreach (TreeListNode node in nodes)
            {
                var folder = node.Tag as GeneratedFolder;
                if (folder != null && folder.IsPlaylist)
                {
                    node.Expanded = false;
                }
                else
                {
                    node.Expanded = true;
                    if (node.Nodes.Count > 0)
                        ExpandToPlaylistLeaves(node.Nodes);
                }
            }
        }

        private void ApplyProjectNameToRoot(GeneratedFolder root)
        {
            if (root == null) return;
            var projectName = _controller?.ActiveProject?.Name;
            // A blank or missing project name leaves the folder's generated name unchanged.
            if (!string.IsNullOrWhiteSpace(projectName))
                root.Name = projectName;
        }

        private string BuildProjectRootDisplayName()
        {
            var project = _controller?.ActiveProject;
            // Example: project "Spring" with partner "P" gives "Spring (P)". Without a partner it
            // gives "Spring", and with no active or no named project it gives "Project".
            if (project == null || string.IsNullOrWhiteSpace(project.Name))
                return "Project";
            return string.IsNullOrEmpty(project.Partner) ? project.Name : project.Name + " (" + project.Partner + ")";
        }

        private int ResolveProjectRootStateImageIndex() => ProjectRootStateImageIndex;

        private void AddTreeNode(GeneratedFolder folder, TreeListNode parentNode)
        {
            // Playlist entries take priority over PlayCount. Example: 5 entries gives "Name (5)",
            // while no entries and a PlayCount of 12 gives "Name (12)".
            var playCount = folder.PlaylistEntries != null && folder.PlaylistEntries.Count > 0
                ? folder.PlaylistEntries.Count
                : folder.PlayCount;
            var caption = folder.IsPlaylist ? string.Format("{0} ({1})", folder.Name, playCount) : folder.Name;

            var node = treeListHierarchy.AppendNode(new object[] { caption }, parentNode);
            node.Tag = folder;

            if (folder.IsPlaylist)
            {
                var parentFolder = parentNode?.Tag as GeneratedFolder;
                // A playlist's icon depends on whether its parent folder is ad hoc; a folder's
                // icon depends on its own IsAdHoc flag.
                node.StateImageIndex = parentFolder != null && parentFolder.IsAdHoc ? 28 : 3;
            }
            else
            {
                node.StateImageIndex = folder.IsAdHoc ? 26 : 1;
            }

            // Children are added depth-first in list order, so the tree mirrors the folder order.
            if (folder.Children != null)
            {
                foreach (var child in folder.Children)
                    AddTreeNode(child, node);
            }
        }

        private void TreeListHierarchy_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            try
            {
                var folder = e.Node?.Tag as GeneratedFolder;
                if (folder != null && folder.IsPlaylist)
                {
                    _focusedPlaylist = folder;
                    _focusedPlaylistNode = e.Node;

                    var path = BuildNodePath(e.Node);
                    // Ampersands are doubled so the bar caption shows them literally instead of
                    // treating them as mnemonic markers.
                    barStaticItemPlayList.Caption = path.Replace("&", "&&");

                    // The ad hoc flag comes from the node's ancestors rather than the folder
                    // itself, and the grid's behavior for the playlist changes with it.
                    var isAdHoc = IsInsideAdHocFolder(e.Node);
                    freqGridControl.IsAdHocPlaylist = isAdHoc;

                    var hasPlays = folder.Plays != null && folder.Plays.Count > 0;
                    var hasMedia = folder.HasMediaItems;
                    // The sort lock is updated for the new playlist before its data is loaded into
                    // the grid.
                    UpdateGridSortLock();

                    if (hasPlays || hasMedia)
                    {
                        // Plays may be null here when the playlist holds only media items; the
                        // playlist's sort rule is passed along with them.
                        LoadPlayData(folder.Plays, folder.SortRuleId);
                    }
                    else
                    {
                        // An empty playlist clears the grid and hides both the group panel and the
                        // media column.
                        freqGridControl.DataSource = null;
                        freqGridControl.MainView.OptionsView.ShowGroupPanel = false;
                        var mediaColumn = freqGridControl.MainView.Columns[MediaDisplayColumnName];
                        if (mediaColumn != null)
                            mediaColumn.Visible = false;
                    }
                }
                else
                {
                    // When a folder, or nothing, is focused, the focused-playlist state is cleared
                    // and the grid emptied. The group panel setting is left unchanged.
                    _focusedPlaylist = null;
                    _focusedPlaylistNode = null;
                    freqGridControl.IsAdHocPlaylist = false;
                    barStaticItemPlayList.Caption = "No Play List Selected";
                    freqGridControl.DataSource = null;
                    var mediaColumn = freqGridControl.MainView.Columns[MediaDisplayColumnName];
                    if (mediaColumn != null)
                        mediaColumn.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Selecting Playlist", ex);
            }
        }
    }
}
