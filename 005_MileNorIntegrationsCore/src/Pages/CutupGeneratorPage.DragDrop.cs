/*
 * Handles drag-and-drop onto the playlist grid and the hierarchy tree, and builds the tree's
 * right-click menu. Files dragged from the media library list and grid rows dragged within the
 * grid or onto the tree are accepted only for playlists inside an ad hoc folder. The DragOver
 * handlers decide which drops show as allowed, and the DragDrop handlers do the work. A reorder
 * inside the grid lets the grid move its rows first, then copies the new row order back into the
 * focused playlist's Plays and PlaylistEntries and saves the hierarchy. The context menu offers
 * adding media files, exporting, editing the folder rule, and creating or opening a title-page
 * template for that rule.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.DragDrop;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Models.Settings;
using MileNor.Core.Services;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Playbook.Core.Models;

namespace MileNor.Integrations.Core.Pages
{
    public partial class CutupGeneratorPage : MultiViewPage
    {
        /// <summary>
        /// Decides how a drag over the grid is shown. Library files may be copied into the focused
        /// ad hoc playlist at the indicated row. Rows dragged inside the same grid may be moved
        /// only when that playlist has no SortRuleId. Drags from any other source return without
        /// changing the event, so the behavior's defaults stay in place.
        /// </summary>
        private void GridBehavior_DragOver(object sender, DevExpress.Utils.DragDrop.DragOverEventArgs e)
        {
            if (e.Source is DevExpress.XtraEditors.ImageListBoxControl)
            {
                if (_focusedPlaylist != null && freqGridControl.IsAdHocPlaylist)
                {
                    var hit = DevExpress.XtraGrid.Views.Grid.DragOverGridEventArgs.GetDragOverGridEventArgs(e);
                    e.InsertType = hit.InsertType;
                    e.InsertIndicatorLocation = hit.InsertIndicatorLocation;
                    e.Action = DevExpress.Utils.DragDrop.DragDropActions.Copy;
                    e.Cursor = Cursors.Default;
                }
                else
                {
                    e.Action = DevExpress.Utils.DragDrop.DragDropActions.None;
                    e.InsertType = DevExpress.Utils.DragDrop.InsertType.None;
                    e.Cursor = Cursors.No;
                }
                return;
            }

            // From here only a reorder within the same grid remains. It starts as refused and is
            // allowed just below.
            if (e.Source != e.Target)
                return;

            e.Action = DevExpress.Utils.DragDrop.DragDropActions.None;
            e.InsertType = DevExpress.Utils.DragDrop.InsertType.None;
            e.Cursor = Cursors.No;

            // A playlist with a SortRuleId gets its order from that rule, so a manual move would
            // not hold, and the refusal set above stays.
            if (_focusedPlaylist != null && freqGridControl.IsAdHocPlaylist &&
                string.IsNullOrEmpty(_focusedPlaylist.SortRuleId))
            {
                var hit = DevExpress.XtraGrid.Views.Grid.DragOverGridEventArgs.GetDragOverGridEventArgs(e);
                e.InsertType = hit.InsertType;
                e.InsertIndicatorLocation = hit.InsertIndicatorLocation;
                e.Action = DevExpress.Utils.DragDrop.DragDropActions.Move;
                e.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Carries out a drop on the grid. Library files go to ProcessFileDrop with an optional row
        /// position. A reorder inside the grid is left unhandled so the default behavior moves the
        /// rows. The model is then synced afterwards.
        /// </summary>
        private void GridBehavior_DragDrop(object sender, DevExpress.Utils.DragDrop.DragDropEventArgs e)
        {
            if (e.Source is DevExpress.XtraEditors.ImageListBoxControl imageList)
            {
                // Marked handled at once, so the behavior never applies its default drop for
                // library items, even when the drop is rejected below.
                e.Handled = true;

                if (_focusedPlaylist == null || !freqGridControl.IsAdHocPlaylist)
                    return;

                var filesToProcess = new List<string>();
                foreach (var item in imageList.SelectedItems)
                {
                    // Only selected items that are ILibraryItem and have a non-empty FilePath are
                    // passed on. Any other selection is ignored.
                    if (item is MileNor.Playbook.Core.Interfaces.ILibraryItem model && !string.IsNullOrEmpty(model.FilePath))
                        filesToProcess.Add(model.FilePath);
                }

                if (filesToProcess.Count == 0)
                    return;

                int? insertAt = null;
                var pt = freqGridControl.MainView.GridControl.PointToClient(e.Location);
                var hit = freqGridControl.MainView.CalcHitInfo(pt);
                // The insert position is a row handle, shifted one down for an After drop. For
                // example, dropping after row 3 gives 4 and dropping before row 3 gives 3. A drop
                // outside any data row passes null.
                if (hit.InRow && hit.RowHandle >= 0)
                {
                    insertAt = e.InsertType == DevExpress.Utils.DragDrop.InsertType.After ? hit.RowHandle + 1 : hit.RowHandle;
                }
                ProcessFileDrop(filesToProcess.ToArray(), insertAt);
                return;
            }

            if (e.Source != e.Target)
                return;

            // Setting Handled here stops the grid from moving rows for a reorder that DragOver
            // would also have refused.
            if (_focusedPlaylist == null || !freqGridControl.IsAdHocPlaylist || !string.IsNullOrEmpty(_focusedPlaylist.SortRuleId))
            {
                e.Handled = true;
                return;
            }

            // Dragged rows are remembered by id, not by handle, because handles point at different
            // rows once the move is done. The set ignores case, matching the pools in
            // SyncPlaysFromGrid.
            var draggedIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (e.Data is int[] rowHandles)
            {
                foreach (var rowHandle in rowHandles)
                {
                    var row = freqGridControl.MainView.GetDataRow(rowHandle);
                    if (row == null)
                        continue;

                    var play = MileNor.Playbook.Core.Models.Play.ToPlay(row);
                    if (play != null && !string.IsNullOrEmpty(play.Id))
                    {
                        draggedIds.Add(play.Id);
                        continue;
                    }

                    // Rows that yield no Play are placeholder rows. Their id comes from the
                    // MediaItem in MediaItemColumnName, when that column exists.
                    if (row.Table.Columns.Contains(MediaItemColumnName))
                    {
                        var mi = row[MediaItemColumnName] as MediaItem;
                        if (mi != null)
                            draggedIds.Add(mi.Id);
                    }
                }
            }

            // Queued with BeginInvoke so the sync runs after this handler returns, when the grid's
            // rows can be read in their moved order.
            BeginInvoke(new Action(() => SyncPlaysFromGrid(draggedIds)));
        }

        /// <summary>
        /// Copies the grid's current row order back into the focused playlist, saves the hierarchy,
        /// and reselects the dragged rows. Existing Play instances are reused, not rebuilt. For
        /// example, Plays [A1, B, A2] shown as rows B, A, A become [B, A1, A2], because each row
        /// takes the next unused instance with its Id.
        /// </summary>
        private void SyncPlaysFromGrid(HashSet<string> draggedIds)
        {
            try
            {
                if (_focusedPlaylist == null)
                    return;

                // Build pools of available Play instances keyed by Id, in catalog order.
                // This lets us rebuild Plays with duplicates preserved, while reusing the correct
                // instance per occurrence. A single pop happens per grid row.
                if (_focusedPlaylist.PlaylistEntries != null)
                {
                    // Pools keep the catalog order per Id, so duplicate occurrences of one Id go
                    // back in their earlier relative order.
                    var pools = new Dictionary<string, List<Play>>(StringComparer.OrdinalIgnoreCase);
                    foreach (var play in _focusedPlaylist.Plays)
                    {
                        // Plays with an empty Id are never pooled, so they do not reappear in the
                        // rebuilt Plays list.
                        if (string.IsNullOrEmpty(play.Id)) continue;
                        if (!pools.TryGetValue(play.Id, out var list))
                        {
                            list = new List<Play>();
                            pools[play.Id] = list;
                        }
                        list.Add(play);
                    }

                    var newEntries = new List<string>();
                    var newPlays = new List<Play>();

                    for (int i = 0; i < freqGridControl.MainView.RowCount; i++)
                    {
                        var row = freqGridControl.MainView.GetDataRow(i);
                        if (row == null)
                            continue;

                        var play = MileNor.Playbook.Core.Models.Play.ToPlay(row);
                        if (play != null && !string.IsNullOrEmpty(play.Id))
                        {
                            newEntries.Add(play.Id);
                            // If no pooled instance is left for this Id, the entry is still
                            // written but no Play is added. PlaylistEntries can then end up longer
                            // than Plays.
                            if (pools.TryGetValue(play.Id, out var pool) && pool.Count > 0)
                            {
                                newPlays.Add(pool[0]);
                                pool.RemoveAt(0);
                            }
                            continue;
                        }

                        // A placeholder row adds its MediaItem id to PlaylistEntries only, so
                        // entries keep each row's position while Plays holds only the Play-backed
                        // rows.
                        if (row.Table.Columns.Contains(MediaItemColumnName))
                        {
                            var mi = row[MediaItemColumnName] as MediaItem;
                            if (mi != null)
                                newEntries.Add(mi.Id);
                            // Placeholder row — no Play to rebuild.
                        }
                    }

                    // Both lists are replaced only after the whole grid has been read. An
                    // exception part-way through leaves the model as it was.
                    _focusedPlaylist.PlaylistEntries.Clear();
                    _focusedPlaylist.PlaylistEntries.AddRange(newEntries);

                    _focusedPlaylist.Plays.Clear();
                    _focusedPlaylist.Plays.AddRange(newPlays);
                }
                else
                {
                    // No entries: every row is Play-backed; pool by Id.
                    var pools = new Dictionary<string, List<Play>>(StringComparer.OrdinalIgnoreCase);
                    foreach (var play in _focusedPlaylist.Plays)
                    {
                        if (string.IsNullOrEmpty(play.Id)) continue;
                        if (!pools.TryGetValue(play.Id, out var list))
                        {
                            list = new List<Play>();
                            pools[play.Id] = list;
                        }
                        list.Add(play);
                    }

                    var newPlays = new List<Play>();
                    // Rows without a usable Play Id are skipped here, since there is no entry list
                    // to hold them.
                    for (int i = 0; i < freqGridControl.MainView.RowCount; i++)
                    {
                        var row = freqGridControl.MainView.GetDataRow(i);
                        if (row == null)
                            continue;
                        var play = MileNor.Playbook.Core.Models.Play.ToPlay(row);
                        if (play == null || string.IsNullOrEmpty(play.Id))
                            continue;
                        if (pools.TryGetValue(play.Id, out var pool) && pool.Count > 0)
                        {
                            newPlays.Add(pool[0]);
                            pool.RemoveAt(0);
                        }
                    }

                    _focusedPlaylist.Plays.Clear();
                    _focusedPlaylist.Plays.AddRange(newPlays);
                }

                // The hierarchy is saved only when both a controller and a loaded hierarchy exist.
                // Otherwise the reorder stays in memory only.
                if (_controller != null && _currentHierarchy != null)
                    _controller.SaveHierarchy(_currentHierarchy);

                // Reselect the dragged plays at their new positions so the move reads visually.
                if (draggedIds != null && draggedIds.Count > 0)
                {
                    freqGridControl.MainView.ClearSelection();
                    int firstSelected = -1;
                    // Matching is by id, so every row carrying a dragged id is selected, including
                    // duplicates of that id that were not part of the drag. Focus goes to the
                    // first selected row.
                    for (int i = 0; i < freqGridControl.MainView.RowCount; i++)
                    {
                        var row = freqGridControl.MainView.GetDataRow(i);
                        if (row == null)
                            continue;

                        string id = null;
                        var play = MileNor.Playbook.Core.Models.Play.ToPlay(row);
                        if (play != null && !string.IsNullOrEmpty(play.Id))
                        {
                            id = play.Id;
                        }
                        else if (row.Table.Columns.Contains(MediaItemColumnName))
                        {
                            var mi = row[MediaItemColumnName] as MediaItem;
                            if (mi != null)
                                id = mi.Id;
                        }

                        if (id != null && draggedIds.Contains(id))
                        {
                            freqGridControl.MainView.SelectRow(i);
                            if (firstSelected < 0)
                                firstSelected = i;
                        }
                    }

                    if (firstSelected >= 0)
                        freqGridControl.MainView.FocusedRowHandle = firstSelected;
                }
                // No reload needed — the grid view is already in the new order.
            }
            catch (Exception ex)
            {
                // Any failure in the sync or the save is reported through the message service and
                // not rethrown, because this runs from a queued UI callback.
                ServiceRegistry.MessageService.HandleException("Error Reordering Plays", ex);
            }
        }

        /// <summary>
        /// Entry is allowed for row-handle arrays, which grid rows carry, and for anything from the
        /// media library list. DragOver narrows this down per node.
        /// </summary>
        private void TreeBehavior_DragEnter(object sender, DevExpress.Utils.DragDrop.DragEnterEventArgs e)
        {
            if (e.Data is int[]) e.AllowDrop = true;
            else if (e.Source is ImageListBoxControl) e.AllowDrop = true;
        }

        private void TreeBehavior_DragOver(object sender, DevExpress.Utils.DragDrop.DragOverEventArgs e)
        {
            // Default() lets the behavior work out its usual insert type first, so InsertType can
            // be tested below before it is overridden.
            e.Default(); 
            
            // A valid target is a playlist node whose direct parent node is an ad hoc folder.
            // Deeper nesting under an ad hoc folder does not qualify here.
            TreeListHitInfo hi = treeListHierarchy.CalcHitInfo(treeListHierarchy.PointToClient(e.Location));
            
            if (hi.Node?.Tag is GeneratedFolder node && node.IsPlaylist &&
                hi.Node.ParentNode?.Tag is GeneratedFolder parent && parent.IsAdHoc)
            {
                // Only an AsChild position over a playlist node counts as dropping onto it. Other
                // positions would read as an insert between tree nodes, which is not supported, so
                // they are refused.
                if (e.InsertType == DevExpress.Utils.DragDrop.InsertType.AsChild)
                {
                    e.Action = DevExpress.Utils.DragDrop.DragDropActions.Copy;
                    e.Cursor = Cursors.Default;
                }
                else
                {
                    e.Action = DevExpress.Utils.DragDrop.DragDropActions.None;
                    e.InsertType = DevExpress.Utils.DragDrop.InsertType.None;
                    e.Cursor = Cursors.No;
                }
            }
            else
            {
                e.Action = DevExpress.Utils.DragDrop.DragDropActions.None;
                e.InsertType = DevExpress.Utils.DragDrop.InsertType.None;
                e.Cursor = Cursors.No;
            }
        }

        private void TreeBehavior_DragDrop(object sender, DevExpress.Utils.DragDrop.DragDropEventArgs e)
        {
            // Always marked handled, so the tree never moves or reorders its own nodes by default,
            // even when the drop is rejected.
            e.Handled = true;
            TreeListHitInfo hi = treeListHierarchy.CalcHitInfo(treeListHierarchy.PointToClient(e.Location));
            // Repeats the DragOver target test, because the drop position can differ from the last
            // position DragOver accepted.
            if (!(hi.Node?.Tag is GeneratedFolder target && target.IsPlaylist &&
                  hi.Node.ParentNode?.Tag is GeneratedFolder parent && parent.IsAdHoc))
                return;

            // Route Media Library file drops into the target playlist.
            if (e.Source is ImageListBoxControl imageList)
            {
                var files = new List<string>();
                foreach (var item in imageList.SelectedItems)
                {
                    if (item is MileNor.Playbook.Core.Interfaces.ILibraryItem model && !string.IsNullOrEmpty(model.FilePath))
                        files.Add(model.FilePath);
                }

                if (files.Count == 0)
                    return;

                // The target node is focused before the call because ProcessFileDrop receives only
                // the files and a null insert position, with no target of its own.
                treeListHierarchy.FocusedNode = hi.Node;
                ProcessFileDrop(files.ToArray(), null);
                return;
            }

            var plays = new List<MileNor.Playbook.Core.Models.Play>();

            // Grid rows dragged onto the tree.
            if (e.Source is GridView sourceView)
            {
                var rowHandles = e.Data as int[];
                if (rowHandles == null || rowHandles.Length == 0)
                    return;

                foreach (var rowHandle in rowHandles)
                {
                    var row = sourceView.GetDataRow(rowHandle);
                    if (row != null)
                    {
                        // Rows that do not convert to a Play, such as placeholder rows, are not
                        // added to the target playlist.
                        var play = MileNor.Playbook.Core.Models.Play.ToPlay(row);
                        if (play != null)
                            plays.Add(play);
                    }
                }
            }

            if (plays.Count == 0)
                return;

            // Cross-source drag: append to the destination playlist.
            AddPlaysToAdHocPlaylist(target, plays, hi.Node);
        }

        /// <summary>
        /// Appends plays to an ad hoc playlist's model, adds them to the hierarchy's catalog,
        /// refreshes the node's count, saves, and reloads the grid if this playlist is the one
        /// shown.
        /// </summary>
        private void AddPlaysToAdHocPlaylist(GeneratedFolder playlist, IEnumerable<MileNor.Playbook.Core.Models.Play> plays, TreeListNode node)
        {
            // The input is made into a list once, because it is walked up to three times below.
            var list = plays as IList<MileNor.Playbook.Core.Models.Play> ?? plays.ToList();

            // Mutate the authoritative model directly
            playlist.Plays.AddRange(list);

            // Entries are appended only when the playlist keeps an entry list. Plays with an empty
            // Id go into Plays but get no entry.
            if (playlist.PlaylistEntries != null)
            {
                foreach (var play in list)
                {
                    if (!string.IsNullOrEmpty(play.Id))
                        playlist.PlaylistEntries.Add(play.Id);
                }
            }

            // Merge into the catalog
            if (_currentHierarchy?.PlayCatalog != null)
            {
                foreach (var play in list)
                {
                    // Existing catalog entries are kept. A play whose Id is already catalogued
                    // does not replace the stored instance.
                    if (!string.IsNullOrEmpty(play.Id) && !_currentHierarchy.PlayCatalog.ContainsKey(play.Id))
                        _currentHierarchy.PlayCatalog[play.Id] = play;
                }
            }

            UpdatePlaylistCount(playlist, node);

            // Persist the hierarchy
            if (_controller != null && _currentHierarchy != null)
                _controller.SaveHierarchy(_currentHierarchy);

            // A reload is needed only when the target is the focused node, since only then is the
            // grid showing this playlist.
            if (treeListHierarchy.FocusedNode == node)
                ReloadFocusedPlaylist();
        }

        #region Tree Context Menu (Export / Edit Rule)

        /// <summary>
        /// Adds items to the tree's context menu for the right-clicked folder node. Each item whose
        /// group follows earlier items starts a new group, so a separator is drawn above it.
        /// </summary>
        private void TreeList_PopupMenuShowing(object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
        {
            TreeListNode node = e.HitInfo.Node;
            if (node == null)
                return;

            if (!(node.Tag is GeneratedFolder folder))
                return;

            // "Add Media Files..." — only for playlists that live inside an ad hoc folder.
            if (folder.IsPlaylist && IsInsideAdHocFolder(node))
            {
                var addFilesItem = new DXMenuItem("Add Media Files...");
                addFilesItem.Click += (s, args) => ShowMediaFileDialog(null);
                if (e.Menu.Items.Count > 0)
                    addFilesItem.BeginGroup = true;
                e.Menu.Items.Add(addFilesItem);
            }

            // "Export Playlist(s)"
            int playlistCount = MileNor.Integrations.Core.Helpers.CutupExportHelper.CountPlaylists(folder);
            if (playlistCount > 0)
            {
                // A playlist node exports itself. A folder node shows its playlist count, for
                // example "Export (3 playlists)...".
                var exportItem = new DXMenuItem(folder.IsPlaylist
                    ? "Export..."
                    : $"Export ({playlistCount} playlists)...");
                exportItem.Click += (s, args) =>
                {
                    if (folder.IsPlaylist)
                        ExportSinglePlaylistFromTree(folder);
                    else
                        ExportFolderFromTree(folder);
                };
                if (e.Menu.Items.Count > 0)
                    exportItem.BeginGroup = true;
                e.Menu.Items.Add(exportItem);
            }

            // "Edit Folder Rule '<name>'..."
            if (TryGetFolderRuleForNode(folder, out FolderRule folderRule, out JALRITECColumnSet ruleColumnSet))
            {
                var editItem = new DXMenuItem($"Edit Folder Rule '{folderRule.Name}'...");
                editItem.Click += (s, args) => EditFolderRuleFromTree(folderRule, ruleColumnSet);
                if (e.Menu.Items.Count > 0)
                    editItem.BeginGroup = true;
                e.Menu.Items.Add(editItem);

                // Title-page template actions — Create on first use, Open thereafter.
                string customTemplate = folderRule.TitlePageConfig?.CustomTemplatePath;
                // The label is chosen by whether the stored template path exists on disk now. A
                // stored path whose file was deleted shows as Create again.
                bool hasCustomTemplate = !string.IsNullOrWhiteSpace(customTemplate) && System.IO.File.Exists(customTemplate);
                var titleTplItem = new DXMenuItem(hasCustomTemplate
                    ? "Open Title Page Template..."
                    : "Create Title Page Template...");
                titleTplItem.Click += (s, args) => CreateOrOpenTitlePageTemplate(folder, folderRule, ruleColumnSet);
                // The template item has no BeginGroup, so it sits in the same group as the Edit
                // item.
                e.Menu.Items.Add(titleTplItem);
            }
        }

        /// <summary>
        /// Finds the folder rule by exact Id match in the selected column set. The column set is
        /// returned even when no rule is found, and rule is then null.
        /// </summary>
        private bool TryGetFolderRuleForNode(GeneratedFolder folder, out FolderRule rule, out JALRITECColumnSet columnSet)
        {
            rule = null;
            columnSet = _selectedColumnSet;
            if (folder == null || string.IsNullOrEmpty(folder.FolderRuleId) || columnSet?.Rules == null)
                return false;

            // This comparison is case-sensitive, unlike the id pools used for plays. It takes the
            // first rule with a matching Id.
            rule = columnSet.Rules.FirstOrDefault(r => r.Id == folder.FolderRuleId);
            return rule != null;
        }

        /// <summary>
        /// Opens the rule editor and, only if it reports a save, persists the partner settings and
        /// refreshes the tree.
        /// </summary>
        private void EditFolderRuleFromTree(FolderRule rule, JALRITECColumnSet columnSet)
        {
            if (rule == null || columnSet == null)
                return;

            try
            {
                bool saved = MileNor.Integrations.Core.Forms.FolderRuleEditorDispatcher.Edit(
                    rule, columnSet, _controller?.AvailableColumns);

                if (!saved)
                    return;

                // Settings are saved before the refresh, so the edited rule is stored even if the
                // refresh then throws.
                _controller?.PartnerSettings?.Save();
                // Apply the edit surgically, falling back to a full hierarchy rebuild.
                Cursor = Cursors.WaitCursor;
                try
                {
                    // The targeted refresh is tried first. A full rebuild of the hierarchy runs
                    // only when that refresh returns false.
                    if (!TrySurgicalRuleRefresh(rule.Id))
                        RebuildHierarchy();
                }
                finally
                {
                    // The wait cursor is restored in finally, so it also comes back when the
                    // refresh throws.
                    Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Editing Folder Rule", ex);
            }
        }

        /// <summary>
        /// Opens the folder rule's existing title-page template, or generates a new one and
        /// stores it on the rule before opening it.
        /// </summary>
        private void CreateOrOpenTitlePageTemplate(GeneratedFolder node, FolderRule rule, JALRITECColumnSet columnSet)
        {
            if (rule == null)
                return;

            try
            {
                string existing = rule.TitlePageConfig?.CustomTemplatePath;
                if (!string.IsNullOrWhiteSpace(existing) && System.IO.File.Exists(existing))
                {
                    MileNor.Core.Helpers.FileHelper.OpenFile(existing);
                    return;
                }

                // A rule without a TitlePageConfig gets a new one. It is attached to the rule
                // below only after generation succeeds.
                var config = rule.TitlePageConfig ?? new TitlePageConfig();
                var sortRule = ResolveSortRuleForRule(rule, columnSet);

                // Configured colors are parsed from hex. Missing or unparsable values fall back to
                // dark grey and white.
                Color background = TryParseColor(config.BackgroundColor, Color.FromArgb(30, 30, 30));
                Color text = TryParseColor(config.TextColor, Color.White);

                // Sample text is built from the right-clicked node and handed to the generator
                // together with the config's UseSampleData flag.
                IReadOnlyDictionary<string, string> sampleElements = BuildSampleTitleElements(node);

                string outputDir = System.IO.Path.Combine(
                    ServiceRegistry.AddInEnvironment.AppDocumentsPath,
                    "CutupGeneratorTemplates");

                Cursor = Cursors.WaitCursor;
                string path;
                try
                {
                    path = MileNor.Integrations.Core.Helpers.TitlePageTemplateGenerator.Generate(
                        rule,
                        sortRule,
                        background,
                        text,
                        config.UseSampleData,
                        sampleElements,
                        outputDir);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }

                // The rule is switched to the custom template only after Generate returns a path.
                // If generation throws, the rule keeps its previous settings and the error is
                // reported.
                config.Mode = TitlePageMode.Custom;
                config.CustomTemplatePath = path;
                rule.TitlePageConfig = config;
                // Turning on GenerateTitlePage ensures the new template is actually used for this
                // rule.
                rule.GenerateTitlePage = true;

                _controller?.PartnerSettings?.Save();
                MileNor.Core.Helpers.FileHelper.OpenFile(path);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Creating Title Page Template", ex);
            }
        }

        /// <summary>
        /// Returns the fallback for blank input or for any exception from the hex parser, so a bad
        /// setting never stops template creation.
        /// </summary>
        private static Color TryParseColor(string hex, Color fallback)
        {
            if (string.IsNullOrWhiteSpace(hex))
                return fallback;
            try
            {
                return MileNor.Core.Helpers.ColorConverter.FromHtmlHex(hex);
            }
            catch
            {
                return fallback;
            }
        }

        /// <summary>
        /// Resolves a folder rule's SortRule via the column set's SortRules.
        /// </summary>
        private SortRule ResolveSortRuleForRule(FolderRule rule, JALRITECColumnSet columnSet)
        {
            // Returns null when the rule names no sort rule, when the column set has no sort
            // rules, or when no sort rule has that Id. Otherwise it returns the first exact match.
            if (rule == null || string.IsNullOrEmpty(rule.SortRuleId) || columnSet?.SortRules == null)
                return null;

            return columnSet.SortRules.FirstOrDefault(s => s.Id == rule.SortRuleId);
        }

        #endregion
    }
}
