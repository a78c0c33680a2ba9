/*
 * Shows a tree of generated folders and playlists under a fixed "To Upload" root, lets the user
 * tick them, and turns the ticked playlists into cutup job definitions. LoadHierarchy builds the
 * nodes recursively and stores each GeneratedFolder in its node's Tag. It also picks icons by
 * state image index, and the expand and collapse handlers later swap those icons.
 * GetSelectedCutups walks the checked and indeterminate nodes, building slash-separated folder
 * paths. For each fully checked playlist it produces an ordered list of plays, title slides and
 * media slides with consecutive Idx values. Slides are written as GUID-named PNG files into the
 * caller's temp folder, and ColumnSet, ProjectName and UploadName are read while collecting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core.Controls;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using MileNor.Integrations.Core.Services;
using MileNor.Playbook.Core.Models;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;

namespace MileNor.Integrations.Core.Controls
{
    /// <summary>
    /// Tree control for selecting generated cutups hierarchy (folders and playlists).
    /// </summary>
    public class CutupHierarchyTreeControl : XtraUserControl
    {
        private TreeList treeListCutups;
        private TreeListColumn colCutupName;
        /// <summary>
        /// Icons are indexed by the order they are added in InitializeComponent: 0 folder, 1
        /// folder-open, 2 list, 3 folder-blue, 4 folder-opened-blue, 5 user-list; every
        /// StateImageIndex in this class refers to that order.
        /// </summary>
        private DevExpress.Utils.SvgImageCollection svgImageCollection;
        /// <summary>
        /// Owns the image collection and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public CutupHierarchyTreeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Column set for sorting play collections.
        /// </summary>
        public JALRITECColumnSet ColumnSet { get; set; }

        /// <summary>
        /// Project name for title slide generation.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Upload name for title slide generation.
        /// </summary>
        public string UploadName { get; set; }

        /// <summary>
        /// Loads the GeneratedFolder hierarchy into the tree control.
        /// </summary>
        public void LoadHierarchy(GeneratedFolder root)
        {
            // BeginUnboundLoad batches the node additions until EndUnboundLoad, and ClearNodes
            // drops whatever an earlier load produced.
            treeListCutups.BeginUnboundLoad();
            treeListCutups.ClearNodes();

            // "To Upload" root node
            var toUploadNode = treeListCutups.AppendNode(new object[] { "To Upload" }, null);
            // The root's Tag stays null; the expand and collapse handlers recognise the root by
            // that null Tag, and CollectCheckedCutups passes through it without adding a path
            // segment.
            toUploadNode.StateImageIndex = 1; // folder-open icon

            // A null root or null Children leaves just the empty "To Upload" node.
            if (root?.Children != null)
            {
                foreach (var child in root.Children)
                    AddHierarchyNode(child, toUploadNode);
            }

            treeListCutups.EndUnboundLoad();
            treeListCutups.ExpandAll();
            // Everything starts selected; with recursive checking enabled, parent check states
            // follow their children.
            treeListCutups.CheckAll();
        }

        /// <summary>
        /// Collects all checked nodes as cutup definitions (playlists only).
        /// </summary>
        public List<UploadCutupGeneratorJobCutup> GetSelectedCutups(string tempFolder = null)
        {
            var cutups = new List<UploadCutupGeneratorJobCutup>();
            // Starting from an empty path makes top-level folder names the first path segment, so
            // "To Upload" never appears in a cutup's Folder.
            CollectCheckedCutups(treeListCutups.Nodes, string.Empty, cutups, tempFolder);
            return cutups;
        }

        private void AddHierarchyNode(GeneratedFolder folder, TreeListNode parentNode)
        {
            // The count shown prefers PlaylistEntries, which can include media entries, and falls
            // back to PlayCount; for example, three entries display as "Name (3)".
            var playCount = folder.PlaylistEntries != null && folder.PlaylistEntries.Count > 0
                ? folder.PlaylistEntries.Count
                : folder.PlayCount;
            var displayName = folder.IsPlaylist
                ? $"{folder.Name} ({playCount})"
                : folder.Name;
            var node = treeListCutups.AppendNode(new object[] { displayName }, parentNode);
            node.Tag = folder;

            if (folder.IsPlaylist)
            {
                // Check parent's IsAdHoc flag via Tag
                var parentFolder = parentNode?.Tag as GeneratedFolder;
                // The playlist icon depends on the parent being ad hoc, not the playlist itself; a
                // top-level playlist's parent is the root with a null Tag, so it gets 2.
                node.StateImageIndex = (parentFolder != null && parentFolder.IsAdHoc) ? 5 : 2; // user-list : list
            }
            else
            {
                // These are the closed-folder icons; BeforeExpand switches to the open variants.
                node.StateImageIndex = folder.IsAdHoc ? 3 : 0; // folder-blue : folder
            }

            // Process child folders (cutup folders can contain child cutup folders)
            if (folder.Children != null)
            {
                foreach (var child in folder.Children)
                    AddHierarchyNode(child, node);
            }
        }

        /// <summary>
        /// Recurses depth-first, so cutups come out in tree order, each carrying the slash-joined
        /// path of its ancestors.
        /// </summary>
        private void CollectCheckedCutups(TreeListNodes nodes, string parentPath, List<UploadCutupGeneratorJobCutup> cutups, string tempFolder)
        {
            foreach (TreeListNode node in nodes)
            {
                // Unchecked nodes are skipped together with their whole subtree; indeterminate
                // nodes are still descended into, because some descendant is checked, but they
                // never become a cutup themselves.
                if (node.CheckState != System.Windows.Forms.CheckState.Checked &&
                    node.CheckState != System.Windows.Forms.CheckState.Indeterminate)
                    continue;

                // Nodes without a GeneratedFolder, such as the root, pass parentPath through
                // unchanged.
                var folder = node.Tag as GeneratedFolder;
                if (folder == null)
                {
                    // Not a GeneratedFolder node, recurse into children
                    if (node.Nodes.Count > 0)
                        CollectCheckedCutups(node.Nodes, parentPath, cutups, tempFolder);
                    continue;
                }

                // For example, folder "Offense" under "Week1" gives "Week1/Offense".
                var currentPath = string.IsNullOrEmpty(parentPath)
                    ? folder.Name
                    : parentPath + "/" + folder.Name;

                // Only add as a cutup if it's a playlist and checked
                if (folder.IsPlaylist && node.CheckState == System.Windows.Forms.CheckState.Checked)
                {
                    // currentIdx numbers entries in upload order; a slide that fails to build
                    // returns null and takes no number, so Idx stays 0..n-1 without gaps.
                    var currentIdx = 0;
                    var plays = new List<UploadCutupGeneratorJobPlay>();

                    // Title page slide (if enabled)
                    if (folder.HasMediaItems)
                    {
                        // Media-based playlist: use PlaylistEntries ordering (may include MediaIds)
                        if (folder.GenerateTitlePage)
                        {
                            // In the media branch the title slide, when built, is always the first
                            // entry.
                            var tElements = BuildTitleSlideElements(currentPath, folder.Name, folder.TitleElements);
                            var tEntry = BuildTitleSlideEntry(tElements, folder.TitlePageConfig, tempFolder);
                            if (tEntry != null)
                            {
                                tEntry.Idx = currentIdx++;
                                plays.Add(tEntry);
                            }
                        }

                        // Build a play lookup for non-media entries
                        var playLookup = new Dictionary<string, Play>();
                        // Plays with an empty Id are left out, and a repeated Id keeps the last
                        // play seen.
                        foreach (var p in folder.Plays)
                        {
                            if (!string.IsNullOrEmpty(p.Id))
                                playLookup[p.Id] = p;
                        }

                        // PlaylistEntries alone decides order here; an id found neither in
                        // MediaItems nor in the lookup is dropped without an entry.
                        foreach (var entryId in folder.PlaylistEntries)
                        {
                            if (MediaItem.IsMediaId(entryId))
                            {
                                // Media slide — extract from original file and save as temp PNG
                                MediaItem mediaItem;
                                if (folder.MediaItems.TryGetValue(entryId, out mediaItem))
                                {
                                    // Returns null when there is no temp folder, the source file
                                    // is missing or extraction yields nothing, and the slide is
                                    // then left out.
                                    var mediaEntry = BuildMediaSlideEntry(mediaItem, tempFolder);
                                    if (mediaEntry != null)
                                    {
                                        mediaEntry.Idx = currentIdx++;
                                        plays.Add(mediaEntry);
                                    }
                                }
                            }
                            else
                            {
                                // DB play
                                Play play;
                                if (playLookup.TryGetValue(entryId, out play))
                                {
                                    // Name falls back to the Id when the play has no name.
                                    plays.Add(new UploadCutupGeneratorJobPlay
                                    {
                                        PlayId = play.Id,
                                        Name = play.Name ?? play.Id,
                                        Idx = currentIdx++
                                    });
                                }
                            }
                        }
                    }
                    else
                    {
                        // Group boundaries take effect only when title pages are enabled;
                        // otherwise they are ignored and the plays are sorted by rule.
                        var hasGroupBoundaries = folder.GenerateTitlePage
                            && folder.GroupBoundaries != null && folder.GroupBoundaries.Count > 0;

                        // The boundaries' InsertBeforeIndex values are applied as positions in
                        // this list.
                        var sortedPlays = hasGroupBoundaries
                            ? folder.Plays // Keep original order when group boundaries are used
                            : SortPlaysBySortRule(folder.Plays, folder.SortRuleId);

                        // Title page slide (non-group-boundary) as the first slide
                        if (folder.GenerateTitlePage && !hasGroupBoundaries)
                        {
                            // The single title slide is used only when there are no group
                            // boundaries; with boundaries each group gets its own title slide
                            // instead.
                            var titleElements = BuildTitleSlideElements(currentPath, folder.Name, folder.TitleElements);
                            var titleEntry = BuildTitleSlideEntry(titleElements, folder.TitlePageConfig, tempFolder);
                            if (titleEntry != null)
                            {
                                titleEntry.Idx = currentIdx++;
                                plays.Add(titleEntry);
                            }
                        }

                        if (hasGroupBoundaries)
                        {
                            // sortedIdx marks the first play not yet emitted.
                            var sortedIdx = 0;
                            foreach (var boundary in folder.GroupBoundaries)
                            {
                                // Trace with plays A–E and boundaries at 0 and 3: the first
                                // boundary emits no plays and then its title (Idx 0), the second
                                // emits A, B, C (1–3) and its title (4), and the loop after the
                                // boundaries emits D, E (5, 6).
                                for (int i = sortedIdx; i < boundary.InsertBeforeIndex && i < sortedPlays.Count; i++)
                                {
                                    plays.Add(new UploadCutupGeneratorJobPlay
                                    {
                                        PlayId = sortedPlays[i].Id,
                                        Name = sortedPlays[i].Name ?? sortedPlays[i].Id,
                                        Idx = currentIdx++
                                    });
                                }

                                // Each group title slide gets the folder's base elements plus that
                                // boundary's own TitleElements.
                                var boundaryElements = BuildGroupTitleSlideElements(currentPath, folder.Name, folder.TitleElements, boundary);
                                var boundaryEntry = BuildTitleSlideEntry(boundaryElements, folder.TitlePageConfig, tempFolder);
                                if (boundaryEntry != null)
                                {
                                    boundaryEntry.Idx = currentIdx++;
                                    plays.Add(boundaryEntry);
                                }

                                // An index past the end of the list is kept as is; the i < Count
                                // guard then emits nothing more.
                                sortedIdx = boundary.InsertBeforeIndex;
                            }
                            // Emits the plays after the last boundary.
                            for (int i = sortedIdx; i < sortedPlays.Count; i++)
                            {
                                plays.Add(new UploadCutupGeneratorJobPlay
                                {
                                    PlayId = sortedPlays[i].Id,
                                    Name = sortedPlays[i].Name ?? sortedPlays[i].Id,
                                    Idx = currentIdx++
                                });
                            }
                        }
                        else
                        {
                            // The Select index is offset by currentIdx, which is 1 if a title
                            // slide was added and 0 otherwise.
                            plays.AddRange(sortedPlays.Select((p, i) => new UploadCutupGeneratorJobPlay
                            {
                                PlayId = p.Id,
                                Name = p.Name ?? p.Id,
                                Idx = currentIdx + i
                            }));
                        }
                    }

                    // Folder holds the parent path without the playlist's own name, and is empty
                    // for a playlist directly under the root.
                    var cutup = new UploadCutupGeneratorJobCutup
                    {
                        Name = folder.Name,
                        Folder = parentPath,
                        Plays = plays
                    };
                    cutups.Add(cutup);
                }

                // Continue checking child nodes for more cutups
                if (node.Nodes.Count > 0)
                {
                    // Children are visited even under playlist nodes, and they inherit this node's
                    // path.
                    CollectCheckedCutups(node.Nodes, currentPath, cutups, tempFolder);
                }
            }
        }

        /// <summary>
        /// Returns the input list unchanged whenever no usable rule applies, so callers always get
        /// a list back.
        /// </summary>
        private List<Play> SortPlaysBySortRule(List<Play> plays, string sortRuleId)
        {
            // A null list becomes a new empty list rather than null.
            if (plays == null || plays.Count == 0) return plays ?? new List<Play>();
            if (string.IsNullOrEmpty(sortRuleId) || ColumnSet?.SortRules == null) return plays;

            // The rule is looked up by Id and the first match wins.
            var rule = ColumnSet.SortRules.FirstOrDefault(s => s.Id == sortRuleId);
            if (rule == null || rule.Columns == null || rule.Columns.Count == 0) return plays;

            // One SortSetting is added per rule column, in the rule's column order; a SortOrder
            // value outside the four cases adds a setting with only FieldName set.
            var state = new GridState();
            foreach (var col in rule.Columns)
            {
                var sortSetting = new SortSetting { FieldName = col.ColumnName };
                switch (col.SortOrder)
                {
                    case ColumnRuleSortOrder.Ascending:
                        sortSetting.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                        sortSetting.IsFrequency = false;
                        break;
                    case ColumnRuleSortOrder.Descending:
                        sortSetting.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                        sortSetting.IsFrequency = false;
                        break;
                    // MostFrequent maps to a Descending grid order with IsFrequency set, and
                    // LeastFrequent maps to Ascending. The inversion is deliberate in the mapping;
                    // keep the pairs together when editing.
                    case ColumnRuleSortOrder.MostFrequent:
                        sortSetting.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                        sortSetting.IsFrequency = true;
                        break;
                    case ColumnRuleSortOrder.LeastFrequent:
                        sortSetting.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                        sortSetting.IsFrequency = true;
                        break;
                }
                state.SortSettings.Add(sortSetting);
            }

            // A hidden grid is the sorting engine: the plays become a DataTable, the sort state is
            // applied, and the rows are read back in grid order; the using block disposes the
            // grid.
            using (var gridControl = new FrequencyGridControl())
            {
                gridControl.Visible = false;
                // The grid is never placed on a form, so it is given its own BindingContext for
                // data binding.
                gridControl.BindingContext = new BindingContext();
                gridControl.ApplyColumnSet(ColumnSet, null);
                var dt = Play.ToDataTable(plays, ColumnSet, null);
                gridControl.SetData(dt);
                gridControl.SetState(state);
                var sortedRows = gridControl.GetAllRows();
                var sortedList = Play.ToPlays(sortedRows).ToList();
                // An empty read-back falls back to the unsorted input.
                return sortedList.Count > 0 ? sortedList : plays;
            }
        }

        /// <summary>
        /// Builds base title slide elements dictionary (Project, Upload, Playlist, Path).
        /// </summary>
        private Dictionary<string, string> BuildTitleSlideElements(string currentPath, string playlistName, Dictionary<string, string> folderTitleElements)
        {
            // Keys are case-insensitive, so a folder element "projectname" is replaced by the
            // "ProjectName" set below.
            var elements = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Include folder-specific title elements
            if (folderTitleElements != null)
            {
                // Folder elements are copied first so the control-level values below overwrite
                // matching keys; empty control values leave the folder's values in place.
                foreach (var kvp in folderTitleElements)
                    elements[kvp.Key] = kvp.Value;
            }

            if (!string.IsNullOrEmpty(ProjectName))
                elements["ProjectName"] = ProjectName;
            if (!string.IsNullOrEmpty(UploadName))
                elements["UploadName"] = UploadName;
            if (!string.IsNullOrEmpty(playlistName))
                elements["PlayListName"] = playlistName;
            if (!string.IsNullOrEmpty(currentPath))
            {
                // Currently the last level is the same as the playlist name so we remove it
                var pathParts = currentPath.Split('/');
                // For example, "Week1/Offense/Red Zone" gives Path "Week1 > Offense", level 1
                // "Week1" and level 2 "Offense"; a single-segment path adds no Path or level keys.
                if (pathParts.Length > 1)
                {
                    var levels = pathParts.Take(pathParts.Length - 1).ToArray();
                    elements["Path"] = string.Join(" > ", levels);
                    for (int i = 0; i < levels.Length; i++)
                        elements[TitleElementKeys.FolderLevel(i + 1)] = levels[i];
                }
            }

            return elements;
        }

        /// <summary>
        /// Builds title slide elements for a group boundary, merging boundary-specific elements on top.
        /// </summary>
        private Dictionary<string, string> BuildGroupTitleSlideElements(string currentPath, string playlistName, Dictionary<string, string> folderTitleElements, GroupBoundary boundary)
        {
            // Boundary elements are applied last and override any base key with the same name.
            var elements = BuildTitleSlideElements(currentPath, playlistName, folderTitleElements);
            if (boundary.TitleElements != null)
            {
                foreach (var kvp in boundary.TitleElements)
                    elements[kvp.Key] = kvp.Value;
            }
            return elements;
        }

        /// <summary>
        /// Generates a title slide PNG on the fly and saves it as a temp file for FileData transfer.
        /// </summary>
        private UploadCutupGeneratorJobPlay BuildTitleSlideEntry(Dictionary<string, string> elements, TitlePageConfig titleConfig, string tempFolder)
        {
            // Without a temp folder there is nowhere to write the PNG, so no slide is produced and
            // the caller leaves it out.
            if (string.IsNullOrEmpty(tempFolder))
                return null;

            var pngBytes = TitleSlideGenerator.GenerateTitlePng(elements, titleConfig);
            if (pngBytes == null || pngBytes.Length == 0)
                return null;

            string playlistName;
            elements.TryGetValue("PlayListName", out playlistName);

            // The file on disk is named by a fresh GUID so that playlists with the same name don't
            // overwrite each other; SlideFile carries the readable name and SlideGuid names the
            // temp file.
            var slideGuid = Guid.NewGuid().ToString("N") + ".png";
            var slideFile = "TitleSlide-" + (playlistName ?? "Untitled") + ".png";
            var tempPath = System.IO.Path.Combine(tempFolder, slideGuid);
            System.IO.File.WriteAllBytes(tempPath, pngBytes);

            // No PlayId is set, which separates slides from database plays; Idx is assigned by the
            // caller.
            return new UploadCutupGeneratorJobPlay
            {
                Name = playlistName ?? "Title",
                SlideFile = slideFile,
                SlideGuid = slideGuid
            };
        }

        /// <summary>
        /// Extracts a media item from its original file and saves it as a temp image for FileData transfer.
        /// </summary>
        private UploadCutupGeneratorJobPlay BuildMediaSlideEntry(MediaItem mediaItem, string tempFolder)
        {
            // Any null return here means the caller adds no entry for this media item.
            if (string.IsNullOrEmpty(tempFolder) || mediaItem == null)
                return null;

            if (!System.IO.File.Exists(mediaItem.SourceFilePath))
                return null;

            // PageIndex selects which page of the source file is extracted.
            var imageBytes = MediaFileExtractor.ExtractFullImage(mediaItem.SourceFilePath, mediaItem.PageIndex);
            if (imageBytes == null || imageBytes.Length == 0)
                return null;

            var slideGuid = Guid.NewGuid().ToString("N") + ".png";
            var slideFile = (mediaItem.DisplayName ?? "Media") + ".png";
            var tempPath = System.IO.Path.Combine(tempFolder, slideGuid);
            // Written under the GUID name, as with title slides.
            System.IO.File.WriteAllBytes(tempPath, imageBytes);

            return new UploadCutupGeneratorJobPlay
            {
                Name = mediaItem.DisplayName ?? "Media",
                SlideFile = slideFile,
                SlideGuid = slideGuid
            };
        }

        /// <summary>
        /// Returns true if any checked nodes are playlists that would produce cutups.
        /// </summary>
        public bool HasCheckedPlaylists()
        {
            // Only fully checked playlists count, the same check state that CollectCheckedCutups
            // requires before adding a cutup.
            return HasCheckedPlaylistsRecursive(treeListCutups.Nodes);
        }

        /// <summary>
        /// Stops at the first match; unlike CollectCheckedCutups it also descends into unchecked
        /// nodes.
        /// </summary>
        private bool HasCheckedPlaylistsRecursive(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                if (node.CheckState == System.Windows.Forms.CheckState.Checked)
                {
                    var folder = node.Tag as GeneratedFolder;
                    if (folder != null && folder.IsPlaylist)
                        return true;
                }

                if (node.Nodes.Count > 0 && HasCheckedPlaylistsRecursive(node.Nodes))
                    return true;
            }
            return false;
        }

        private void treeListCutups_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // Only folders and the root change icon on expand; playlist nodes keep the icon set at
            // load.
            var folder = e.Node?.Tag as GeneratedFolder;
            if (folder != null && !folder.IsPlaylist)
                e.Node.StateImageIndex = folder.IsAdHoc ? 4 : 1; // folder-opened-blue : folder-open
            else if (e.Node?.Tag == null)
                e.Node.StateImageIndex = 1; // root — always folder-open
        }

        /// <summary>
        /// Restores the closed icons, mirroring BeforeExpand.
        /// </summary>
        private void treeListCutups_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
        {
            var folder = e.Node?.Tag as GeneratedFolder;
            if (folder != null && !folder.IsPlaylist)
                e.Node.StateImageIndex = folder.IsAdHoc ? 3 : 0; // folder-blue : folder
            else if (e.Node?.Tag == null)
                e.Node.StateImageIndex = 0; // root — always folder
        }

        /// <summary>
        /// Disposing components releases the SVG image collection it owns.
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
        /// AllowRecursiveNodeChecking makes checking a folder check its descendants and gives
        /// partly checked parents the indeterminate state that the collection walk relies on.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CutupHierarchyTreeControl));
            treeListCutups = new TreeList();
            colCutupName = new TreeListColumn();
            svgImageCollection = new DevExpress.Utils.SvgImageCollection(components);
            ((System.ComponentModel.ISupportInitialize)treeListCutups).BeginInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollection).BeginInit();
            SuspendLayout();
            //
            // treeListCutups
            //
            treeListCutups.Columns.AddRange(new TreeListColumn[] { colCutupName });
            treeListCutups.Dock = DockStyle.Fill;
            treeListCutups.Location = new System.Drawing.Point(0, 0);
            treeListCutups.Name = "treeListCutups";
            treeListCutups.OptionsBehavior.AllowRecursiveNodeChecking = true;
            treeListCutups.OptionsBehavior.Editable = false;
            treeListCutups.OptionsView.CheckBoxStyle = DefaultNodeCheckBoxStyle.Check;
            treeListCutups.OptionsView.ShowColumns = false;
            treeListCutups.OptionsView.ShowHorzLines = false;
            treeListCutups.OptionsView.ShowIndicator = false;
            treeListCutups.OptionsView.ShowVertLines = false;
            treeListCutups.Size = new System.Drawing.Size(300, 200);
            treeListCutups.StateImageList = svgImageCollection;
            treeListCutups.TabIndex = 0;
            treeListCutups.BeforeExpand += treeListCutups_BeforeExpand;
            treeListCutups.BeforeCollapse += treeListCutups_BeforeCollapse;
            //
            // colCutupName
            //
            colCutupName.Caption = "Name";
            colCutupName.FieldName = "Name";
            colCutupName.Name = "colCutupName";
            colCutupName.OptionsColumn.AllowFocus = false;
            colCutupName.OptionsColumn.ReadOnly = true;
            colCutupName.Visible = true;
            colCutupName.VisibleIndex = 0;
            //
            // svgImageCollection
            //
            svgImageCollection.Add("folder", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.folder"));
            svgImageCollection.Add("folder-open", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.folder-open"));
            svgImageCollection.Add("list", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.list"));
            svgImageCollection.Add("folder-blue", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.folder-blue"));
            svgImageCollection.Add("folder-opened-blue", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.folder-opened-blue"));
            svgImageCollection.Add("user-list", (DevExpress.Utils.Svg.SvgImage)resources.GetObject("svgImageCollection.user-list"));
            //
            // CutupHierarchyTreeControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(treeListCutups);
            Name = "CutupHierarchyTreeControl";
            Size = new System.Drawing.Size(300, 200);
            ((System.ComponentModel.ISupportInitialize)treeListCutups).EndInit();
            ((System.ComponentModel.ISupportInitialize)svgImageCollection).EndInit();
            ResumeLayout(false);
        }
    }
}
