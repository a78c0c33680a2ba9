/*
 * Handles several jobs for the cutup page: title-element samples, rule-folder refresh, export,
 * media files and ad-hoc playlists. It builds sample title-element values from the first playlist
 * found depth-first. It regenerates a single rule folder and redraws the tree, then restores the
 * selection. It exports one playlist or a whole folder through CutupExportHelper, with a dialog
 * before and a result message after. It also ingests media files into the focused ad-hoc playlist
 * and keeps its thumbnails fresh, and it paints media rows in the grid. The methods share
 * _controller, _currentHierarchy, _focusedPlaylist and _selectedColumnSet, and most changes end by
 * saving the hierarchy through the controller. InitializeMediaFileTypeEditors must run before the
 * grid raises CustomRowCellEdit, which reads _mediaFileTypeEditors without a null check.
 */
using MileNor.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core.Controls;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Helpers;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Services;

namespace MileNor.Integrations.Core.Pages
{
    public partial class CutupGeneratorPage : MultiViewPage
    {
        /// <summary>
        /// Builds a case-insensitive map of sample title values from the first playlist found
        /// depth-first under root, or returns null if there is no root or no playlist. Values are
        /// layered so later writes win on the same key: the playlist's own elements first, then its
        /// first group's elements, then ProjectName, PlayListName, Path and the per-level folder
        /// names.
        /// </summary>
        private IReadOnlyDictionary<string, string> BuildSampleTitleElements(GeneratedFolder root)
        {
            if (root == null) return null;

            // FindFirstPlaylist fills this with the chain from root down to the playlist, both
            // included.
            var ancestors = new List<GeneratedFolder>();
            var playlist = FindFirstPlaylist(root, ancestors);
            if (playlist == null) return null;

            // The comparer treats "projectname" and "ProjectName" as one key, so an element of
            // either spelling is overwritten by the fixed keys set below.
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            if (playlist.TitleElements != null)
            {
                foreach (var kv in playlist.TitleElements)
                    map[kv.Key] = kv.Value;
            }

            // Only the first group boundary is consulted; its values replace any same-named values
            // taken from the playlist.
            var group = playlist.GroupBoundaries?.FirstOrDefault();
            if (group?.TitleElements != null)
            {
                foreach (var kv in group.TitleElements)
                    map[kv.Key] = kv.Value;
            }

            // These are written after both element maps, so they override any element that uses
            // the same key.
            var projectName = _controller?.ActiveProject?.Name;
            if (!string.IsNullOrWhiteSpace(projectName))
                map["ProjectName"] = projectName;
            if (!string.IsNullOrWhiteSpace(playlist.Name))
                map["PlayListName"] = playlist.Name;

            // The list always ends with the playlist itself, so Take(Count - 1) keeps only the
            // folders above it. Example: Season > Week 1 > playlist Offense gives ancestors
            // [Season, Week 1, Offense], folderNames [Season, Week 1] and Path "Season > Week 1".
            // Folders with blank names are skipped, so the level numbers count only named folders.
            var folderNames = ancestors
                .Take(ancestors.Count - 1)
                .Where(f => !string.IsNullOrWhiteSpace(f?.Name))
                .Select(f => f.Name)
                .ToList();

            if (folderNames.Count > 0)
            {
                map["Path"] = string.Join(" > ", folderNames);

                // Level numbers start at 1 for the topmost folder; in the example above, level 1
                // is "Season" and level 2 is "Week 1".
                for (int i = 0; i < folderNames.Count; i++)
                    map[TitleElementKeys.FolderLevel(i + 1)] = folderNames[i];
            }

            return map;
        }

        /// <summary>
        /// Runs a depth-first, pre-order search for the first folder whose IsPlaylist is set. The
        /// search does not descend into a playlist's children. On success, path holds every folder
        /// from root to the match; on failure, path is left as the caller passed it in. A null root
        /// or child returns null without touching path.
        /// </summary>
        private static GeneratedFolder FindFirstPlaylist(GeneratedFolder root, List<GeneratedFolder> path)
        {
            if (root == null) return null;

            path.Add(root);

            if (root.IsPlaylist)
                return root;

            if (root.Children != null)
            {
                foreach (var child in root.Children)
                {
                    var found = FindFirstPlaylist(child, path);
                    if (found != null) return found;
                }
            }

            // This subtree held no playlist, so its node is popped, leaving path equal to the
            // caller's chain for the next sibling to extend.
            path.RemoveAt(path.Count - 1);
            return null;
        }

        /// <summary>
        /// Regenerates only the rule folder with the given id and redraws the page. It returns
        /// false, with nothing saved or redrawn, when the controller, hierarchy or id is missing,
        /// or when the controller reports that it could not regenerate that folder.
        /// </summary>
        private bool TrySurgicalRuleRefresh(string folderRuleId)
        {
            if (_controller == null || _currentHierarchy == null || string.IsNullOrEmpty(folderRuleId))
                return false;

            // The selection is captured before regeneration because PopulateTree rebuilds the tree
            // nodes; the saved path is used to find the matching node again afterwards.
            var selectedPath = GetSelectedNodePath();

            if (!_controller.TryRegenerateRuleFolder(_currentHierarchy, folderRuleId))
                return false;

            // The order matters: the regenerated hierarchy is saved, then the tree is rebuilt,
            // then the ad-hoc roots and play links are refreshed, and the selection is restored
            // last because it needs the rebuilt nodes.
            _controller.SaveHierarchy(_currentHierarchy);
            PopulateTree(_currentHierarchy);
            UpdateAdHocRoots();
            UpdatePlayLinks();
            RestoreSelectedNode(selectedPath);

            return true;
        }

        /// <summary>
        /// Export a single playlist's data from the tree context menu
        /// </summary>
        private void ExportSinglePlaylistFromTree(GeneratedFolder playlist)
        {
            // Any exception not handled inside, including one thrown by the export itself, ends up
            // here and is reported as "Error Exporting Play Data".
            try
            {
                var settings = _controller?.PartnerSettings;
                if (settings == null)
                {
                    ServiceRegistry.AlertService.ShowWarning("Partner settings are not available.", "Cannot Export");
                    return;
                }

                // The column set is required because it is passed to the export helper to decide
                // the exported columns.
                if (_selectedColumnSet == null)
                {
                    ServiceRegistry.AlertService.ShowWarning("Please select a definition with a valid column set before exporting.", "No Column Set");
                    return;
                }

                string targetFile;
                // If the form returns false, nothing is exported; otherwise targetFile holds the
                // path chosen in the form and is handed to the helper.
                if (!MileNor.Core.Helpers.ExportGridDataForm.ShowExportForm(settings, playlist.Name, out targetFile))
                    return;

                // The inner finally restores the cursor even when the export throws; the exception
                // then continues to the outer catch.
                Cursor = Cursors.WaitCursor;
                try
                {
                    var partnerController = _controller?.PartnerController;
                    // The field name and all-columns flag come from the partner's saved export
                    // settings. The path this call returns, rather than targetFile, is the one
                    // shown in the message and opened.
                    var path = CutupExportHelper.ExportPlaylist(
                        playlist,
                        _currentHierarchy,
                        _selectedColumnSet,
                        settings.ExportPlayDataSettings.ExportFieldName,
                        settings.ExportPlayDataSettings.ExportAllColumns,
                        partnerController,
                        targetFile);

                    var result = XtraMessageBox.Show(
                        "Play data exported successfully to:\n\n" + path + "\n\nWould you like to open the file now?",
                        "Export Successful",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        // A failure to open the file is reported on its own, so a file that was
                        // written is never reported as an export error.
                        try
                        {
                            FileHelper.OpenFile(path);
                        }
                        catch (Exception x)
                        {
                            ServiceRegistry.MessageService.HandleException("Error Opening File", x);
                        }
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Exporting Play Data", ex);
            }
        }

        /// <summary>
        /// Export every playlist under a folder, preserving the folder hierarchy on disk.
        /// </summary>
        private void ExportFolderFromTree(GeneratedFolder folder)
        {
            try
            {
                var settings = _controller?.PartnerSettings;
                if (settings == null)
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "Partner settings are not available.",
                        "Cannot Export");
                    return;
                }

                if (_selectedColumnSet == null)
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "Please select a definition with a valid column set before exporting.",
                        "No Column Set");
                    return;
                }

                // The playlists are counted before any dialog is shown, so an empty folder stops
                // here; the count is also passed to the export form.
                var playlistCount = CutupExportHelper.CountPlaylists(folder);
                if (playlistCount == 0)
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "There are no playlists to export in the selected folder.",
                        "Nothing to Export");
                    return;
                }

                // A false result means nothing is exported; otherwise batch carries the options
                // chosen in the form.
                if (!ExportPlaylistsForm.ShowExportForm(settings, playlistCount, folder.Name,
                        out var batch))
                {
                    return;
                }

                // Every option comes from the batch form except two: IncludeRootFolderName is
                // always true, and ExportAllRecords is taken from the partner's saved settings.
                var options = new CutupBatchExportOptions
                {
                    RootFolder = batch.RootFolder,
                    NamingStrategy = batch.NamingStrategy,
                    NameSeparator = batch.NameSeparator,
                    CombinePlaylistsIntoWorkbook = batch.CombinePlaylistsIntoWorkbook,
                    IncludeRootFolderName = true,
                    ExportFieldName = batch.ExportFieldName,
                    ExportAllColumns = batch.ExportAllColumns,
                    ExportAllRecords = settings.ExportPlayDataSettings.ExportAllRecords
                };

                Cursor = Cursors.WaitCursor;
                // The wait panel and cursor are restored in finally, so a throwing export still
                // clears them before the outer catch reports the error. Progress messages from the
                // helper are forwarded to the wait panel.
                ServiceRegistry.WaitingService.ShowPanelWait("Exporting playlists...");
                CutupExportHelper.CutupExportResult result;
                try
                {
                    var progress = new Progress<string>(msg => ServiceRegistry.WaitingService.UpdateMessage(msg));
                    result = CutupExportHelper.ExportFolder(folder, _currentHierarchy,
                        _selectedColumnSet, _controller?.PartnerController, options, progress);
                }
                finally
                {
                    ServiceRegistry.WaitingService.Hide();
                    Cursor = Cursors.Default;
                }

                // The success message is shown only when no playlist failed; any failure leads to
                // the warning branch instead.
                if (result.Failed == 0)
                {
                    var exploreFolder = options.RootFolder;

                    // With a mirrored hierarchy that includes the root name, the subfolder named
                    // after the exported folder (invalid characters replaced by "_") is opened
                    // when it exists on disk; otherwise the root folder is opened. A folder that
                    // is itself a playlist always uses the root folder.
                    if (options.NamingStrategy == CutupBatchNamingStrategy.MirrorHierarchy &&
                        options.IncludeRootFolderName && !folder.IsPlaylist)
                    {
                        var folderSubfolder = Path.Combine(options.RootFolder,
                            FileHelper.MakeValidFileName(folder.Name, "_"));
                        if (Directory.Exists(folderSubfolder))
                            exploreFolder = folderSubfolder;
                    }

                    string summary;
                    // When playlists are combined, the summary also reports the number of
                    // workbooks from FilesWritten. Example: 3 successes in 1 file read "3
                    // playlists exported into 1 workbook at …". The "s" suffix is added only when
                    // a count is not 1.
                    if (options.CombinePlaylistsIntoWorkbook)
                    {
                        var workbookCount = result.FilesWritten.Count;
                        summary = string.Format("{0} playlist{1} exported into ", result.Succeeded,
                                      result.Succeeded == 1 ? string.Empty : "s") +
                                  string.Format("{0} workbook{1} at {2}.", workbookCount,
                                      workbookCount == 1 ? string.Empty : "s", exploreFolder);
                    }
                    else
                    {
                        summary = string.Format("{0} playlist{1} exported to {2}.", result.Succeeded,
                                      result.Succeeded == 1 ? string.Empty : "s", exploreFolder);
                    }

                    var response = XtraMessageBox.Show(
                        summary + "\n\nWould you like to view the folder now?",
                        "Export Successful",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                    if (response == DialogResult.Yes)
                    {
                        try
                        {
                            FileHelper.ExploreFolder(exploreFolder);
                        }
                        catch (Exception x)
                        {
                            ServiceRegistry.MessageService.HandleException("Error Opening Folder", x);
                        }
                    }
                }
                else
                {
                    // At most the first five error messages are listed, one per line, while the
                    // counts in the message still give the full totals.
                    var failures = string.Join("\n", result.Errors.Take(5));
                    ServiceRegistry.MessageService.HandleWarning(
                        string.Format("Exported {0} playlist(s); {1} failed.\n\n{2}",
                            result.Succeeded, result.Failed, failures),
                        "Export Completed with Errors");
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Exporting Playlists", ex);
            }
        }

        #region Media File Handling

        /// <summary>
        /// Does nothing unless a playlist is focused and the grid is showing an ad-hoc playlist. A
        /// null insertIndex means the files are appended rather than inserted.
        /// </summary>
        private void ShowMediaFileDialog(int? insertIndex)
        {
            if (_focusedPlaylist == null || !freqGridControl.IsAdHocPlaylist) return;

            using (var dialog = new OpenFileDialog())
            {
                dialog.Title = "Select Media Files";
                dialog.Multiselect = true;
                // The "All Files" choice can select anything; ProcessFileDrop later drops whatever
                // MediaFileExtractor does not support.
                dialog.Filter =
                    "Supported Files (*.pptx;*.vsdx;*.pdf;*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff)|*.pptx;*.vsdx;*.pdf;*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff|" +
                    "All Files (*.*)|*.*";

                if (dialog.ShowDialog(FindForm()) != DialogResult.OK) return;

                ProcessFileDrop(dialog.FileNames, insertIndex);
            }
        }

        private void FreqGridControl_InsertMediaFiles(object sender, MediaInsertEventArgs e)
        {
            // A negative row handle, meaning no data row is focused, becomes null, so the files
            // are appended instead of inserted.
            int? insertIndex = e.FocusedRowHandle >= 0 ? e.FocusedRowHandle : (int?)null;
            ShowMediaFileDialog(insertIndex);
        }

        private void FreqGridControl_AddMediaFiles(object sender, EventArgs e)
        {
            ShowMediaFileDialog(null);
        }

        private void FreqGridControl_OpenMediaFile(object sender, MediaItemEventArgs e)
        {
            // Items without a source path are ignored; errors raised while opening the file are
            // reported instead of being thrown.
            if (e.MediaItem == null || string.IsNullOrEmpty(e.MediaItem.SourceFilePath)) return;

            try
            {
                FileHelper.OpenFile(e.MediaItem.SourceFilePath);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Opening File", ex);
            }
        }

        private void FreqGridControl_QuickViewMediaFile(object sender, MediaItemEventArgs e)
        {
            // The thumbnail is refreshed first, so an edited source file shows its current
            // content. Nothing is shown if there is still no thumbnail.
            if (e.MediaItem == null) return;

            try
            {
                RefreshThumbnailIfStale(e.MediaItem);

                if (string.IsNullOrEmpty(e.MediaItem.ThumbnailBase64)) return;

                var imageBytes = Convert.FromBase64String(e.MediaItem.ThumbnailBase64);
                // The image is decoded and copied into a new bitmap while the stream is open, and
                // the stream is then disposed. The form receives the copied Image object.
                Image image;
                using (var ms = new MemoryStream(imageBytes))
                using (var decoded = Image.FromStream(ms))
                {
                    image = new Bitmap(decoded);
                }

                // The form receives the copied bitmap together with the item's display name and
                // opens at the mouse position.
                var form = new Forms.MediaQuickViewForm(image, e.MediaItem.DisplayName);
                form.ShowAtCursor();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Showing Quick View", ex);
            }
        }

        /// <summary>
        /// Regenerates an item's thumbnail when its source file's last-modified
        /// timestamp no longer matches the stored value. This lets the Quick View
        /// reflect on-disk edits to PPTX / PDF / image sources without requiring
        /// the playlist to be re-ingested. Runs synchronously with a waiting
        /// indicator so the user sees a brief "updating" pause instead of a stale
        /// thumbnail.
        /// </summary>
        private void RefreshThumbnailIfStale(MediaItem item)
        {
            // A missing path or missing file keeps the stored thumbnail unchanged.
            if (string.IsNullOrEmpty(item.SourceFilePath)) return;
            if (!File.Exists(item.SourceFilePath)) return;

            try
            {
                // A fresh thumbnail needs an exact match between the stored UTC timestamp and the
                // file's current one. An item with no stored timestamp always counts as stale, so
                // it is regenerated on its first quick view.
                var currentModified = File.GetLastWriteTimeUtc(item.SourceFilePath);

                if (item.SourceFileLastModified.HasValue
                    && item.SourceFileLastModified.Value == currentModified)
                {
                    return; // still fresh
                }

                // The finally block hides the wait panel on every path through the try, including
                // the fresh-return path above.
                ServiceRegistry.WaitingService.ShowPanelWait("Refreshing thumbnail…");

                // Page PageIndex of the source is rendered at size 200 for the thumbnail.
                var refreshed = MediaFileExtractor.ExtractThumbnail(
                    item.SourceFilePath, item.PageIndex, 200);

                // An empty result leaves both the thumbnail and the timestamp untouched, so the
                // next quick view tries again. The hierarchy is saved only when something changed.
                if (!string.IsNullOrEmpty(refreshed))
                {
                    item.ThumbnailBase64 = refreshed;
                    item.SourceFileLastModified = currentModified;

                    if (_controller != null && _currentHierarchy != null)
                        _controller.SaveHierarchy(_currentHierarchy);
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Refreshing Thumbnail", ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Ingests media files into the focused playlist. Supported files are expanded into one
        /// MediaItem per page or slide, and the items are inserted in order at insertIndex or
        /// appended. After that the tree count is updated, the hierarchy saved, the grid reloaded
        /// and the sort lock applied. The wait panel and cursor are reset in finally on every path.
        /// </summary>
        private void ProcessFileDrop(string[] files, int? insertIndex = null)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                var supportedFiles = new List<string>();
                // Unsupported files are dropped without a message as long as at least one
                // supported file remains.
                foreach (var file in files)
                {
                    if (MediaFileExtractor.IsSupportedFile(file))
                        supportedFiles.Add(file);
                }

                if (supportedFiles.Count == 0)
                {
                    ServiceRegistry.MessageService.HandleWarning(
                        "None of the dropped files are supported.\nSupported types: PPTX, VSDX, PDF, PNG, JPG, BMP, GIF, TIFF.",
                        "Unsupported Files");
                    return;
                }

                ServiceRegistry.WaitingService.ShowPanelWait("Processing media files...");

                var mediaItems = new List<MediaItem>();
                foreach (var filePath in supportedFiles)
                {
                    var fileName = Path.GetFileName(filePath);
                    var fileType = MediaFileExtractor.GetFileType(filePath);
                    var pageCount = MediaFileExtractor.GetPageCount(filePath);

                    // A file reporting zero pages adds no items; if every file does, the method
                    // returns at the empty check below without changing the playlist.
                    for (int page = 0; page < pageCount; page++)
                    {
                        // PowerPoint pages are called slides and every other type is called a
                        // page. Example: the second page of a three-slide deck gives "Processing
                        // deck.pptx — Slide 2 of 3...".
                        var pageLabel = fileType == MediaFileType.PowerPoint
                            ? $"Slide {page + 1} of {pageCount}"
                            : $"Page {page + 1} of {pageCount}";

                        var progressMsg = pageCount > 1
                            ? $"Processing {fileName} — {pageLabel}..."
                            : $"Processing {fileName}...";

                        ServiceRegistry.WaitingService.UpdateMessage(progressMsg);

                        var displayName = MediaFileExtractor.BuildDisplayName(filePath, page, fileType, pageCount);
                        var thumbnail = MediaFileExtractor.ExtractThumbnail(filePath, page);
                        var item = MediaItem.Create(filePath, page, fileType, displayName, thumbnail);
                        mediaItems.Add(item);
                    }
                }

                if (mediaItems.Count == 0) return;

                // A real index is advanced after each insert so items keep their file and page
                // order. Example: index 4 with three items inserts at 4, 5 and 6. The value -1 is
                // passed unchanged for every item.
                int insertAt = insertIndex ?? -1;
                foreach (var mediaItem in mediaItems)
                {
                    _focusedPlaylist.InsertMediaItem(mediaItem, insertAt);
                    if (insertAt >= 0) insertAt++;
                }

                // The count is updated before saving, so the stored PlayCount and the tree caption
                // both include the new items.
                UpdatePlaylistCount(_focusedPlaylist, _focusedPlaylistNode);

                if (_controller != null && _currentHierarchy != null)
                    _controller.SaveHierarchy(_currentHierarchy);

                // The grid is reloaded before the sort lock is applied, because the lock changes
                // options on the reloaded view.
                ReloadFocusedPlaylist();
                UpdateGridSortLock();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Processing Dropped Files", ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Loads the focused playlist's plays into the grid when it has plays or media items;
        /// otherwise it clears the grid's data source.
        /// </summary>
        private void ReloadFocusedPlaylist()
        {
            if (_focusedPlaylist == null) return;

            bool hasPlays = _focusedPlaylist.Plays != null && _focusedPlaylist.Plays.Count > 0;
            bool hasMedia = _focusedPlaylist.HasMediaItems;

            if (hasPlays || hasMedia)
                LoadPlayData(_focusedPlaylist.Plays, _focusedPlaylist.SortRuleId);
            else
                freqGridControl.DataSource = null;
        }

        /// <summary>
        /// Returns the number of items in a playlist, preferring its explicit playlist
        /// entries and falling back to the loaded plays.
        /// </summary>
        private static int GetPlaylistItemCount(GeneratedFolder folder)
        {
            // A non-empty entry list is counted first; an empty or null list falls back to Plays,
            // and null Plays gives 0. Example: 5 entries and 3 plays gives 5.
            if (folder.PlaylistEntries != null && folder.PlaylistEntries.Count > 0)
                return folder.PlaylistEntries.Count;

            return folder.Plays?.Count ?? 0;
        }

        private void UpdatePlaylistCount(GeneratedFolder folder, TreeListNode node)
        {
            // The tree caption becomes the name followed by the count, for example "Offense (12)".
            // A null node updates only the stored count.
            folder.PlayCount = GetPlaylistItemCount(folder);
            if (node != null)
                node.SetValue(treeListColumnName, $"{folder.Name} ({folder.PlayCount})");
        }

        /// <summary>
        /// When the focused playlist holds media, this turns off sorting, grouping and filtering in
        /// the grid and clears any existing grouping, state, group summaries, filter, group panel
        /// and auto-filter row. Without media it only turns the options back on and restores none
        /// of what was cleared.
        /// </summary>
        private void UpdateGridSortLock()
        {
            bool hasMedia = _focusedPlaylist != null && _focusedPlaylist.HasMediaItems;
            freqGridControl.IsSortLocked = hasMedia;

            var view = freqGridControl.MainView;
            view.OptionsCustomization.AllowSort = !hasMedia;
            view.OptionsCustomization.AllowGroup = !hasMedia;
            view.OptionsCustomization.AllowFilter = !hasMedia;

            if (hasMedia)
            {
                view.ClearGrouping();
                freqGridControl.SetState(new GridState());
                view.GroupSummary.Clear();
                // These handlers are detached here, and nothing in this method attaches them
                // again.
                view.CustomColumnDisplayText -= FreqGridView_CustomColumnDisplayText;
                view.CustomColumnGroup -= FreqGridView_CustomColumnGroup;
                view.ActiveFilterString = string.Empty;
                view.OptionsView.ShowGroupPanel = false;
                view.OptionsView.ShowAutoFilterRow = false;
            }
        }

        /// <summary>
        /// Creates, for each of the four listed file types, a read-only text editor that shows a
        /// 16-pixel SVG icon at the near edge, along with a 16-pixel raster icon for custom
        /// drawing. A type missing from this map gets no editor and no icon, so its cells keep the
        /// column's default editor and are drawn without an icon.
        /// </summary>
        private void InitializeMediaFileTypeEditors()
        {
            _mediaFileTypeEditors = new Dictionary<MediaFileType, RepositoryItemTextEdit>();

            var typeToSvgKey = new Dictionary<MediaFileType, string>
            {
                { MediaFileType.PowerPoint, "microsoft-powerpoint" },
                { MediaFileType.Visio, "microsoft-visio" },
                { MediaFileType.Image, "image" },
                { MediaFileType.Pdf, "pdf" }
            };

            _mediaFileTypeIcons = new Dictionary<MediaFileType, Image>();

            foreach (var kvp in typeToSvgKey)
            {
                var editor = new RepositoryItemTextEdit();
                editor.ReadOnly = true;
                editor.ContextImageOptions.SvgImage = svgImageFileTypes[kvp.Value];
                editor.ContextImageOptions.SvgImageSize = new Size(16, 16);
                editor.ContextImageOptions.Alignment = ContextImageAlignment.Near;

                // The editors are registered with the grid's repository items before
                // CustomRowCellEdit hands them to cells.
                freqGridControl.RepositoryItems.Add(editor);
                _mediaFileTypeEditors[kvp.Key] = editor;

                var icon = svgImageFileTypes.GetImage(kvp.Value, new Size(16, 16));
                // An icon is stored only when GetImage returns one; CustomDrawCell then draws no
                // icon for that type and does not shift the text.
                if (icon != null)
                    _mediaFileTypeIcons[kvp.Key] = icon;
            }
        }

        /// <summary>
        /// Swaps in the file-type editor only in the media display column, and only for rows whose
        /// table has the media column and whose value there is a MediaItem. All other cells keep
        /// the column's default editor.
        /// </summary>
        private void FreqGridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName != MediaDisplayColumnName) return;

            var view = sender as GridView;
            if (view == null) return;

            var dataRow = view.GetDataRow(e.RowHandle);
            if (dataRow == null || !dataRow.Table.Columns.Contains(MediaItemColumnName)) return;

            var mediaItem = dataRow[MediaItemColumnName] as MediaItem;
            if (mediaItem == null) return;

            RepositoryItemTextEdit editor;
            if (_mediaFileTypeEditors.TryGetValue(mediaItem.FileType, out editor))
            {
                e.RepositoryItem = editor;
            }
        }

        /// <summary>
        /// Takes over drawing for every cell of a row that holds a MediaItem, in all columns, and
        /// sets Handled so the grid's default painting is skipped. Other rows return early and are
        /// painted normally. Selected rows win over the focused row, which wins over the near-white
        /// default background.
        /// </summary>
        private void FreqGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            var view = sender as GridView;
            if (view == null) return;

            var dataRow = view.GetDataRow(e.RowHandle);
            if (dataRow == null || !dataRow.Table.Columns.Contains(MediaItemColumnName)) return;

            var mediaItem = dataRow[MediaItemColumnName] as MediaItem;
            if (mediaItem == null) return;

            bool isSelected = view.IsRowSelected(e.RowHandle);
            bool isFocusedRow = e.RowHandle == view.FocusedRowHandle;

            Color bgColor;
            Color fgColor;

            if (isSelected)
            {
                bgColor = view.PaintAppearance.SelectedRow.BackColor;
                fgColor = view.PaintAppearance.SelectedRow.ForeColor;
            }
            else if (isFocusedRow)
            {
                bgColor = view.PaintAppearance.FocusedRow.BackColor;
                fgColor = view.PaintAppearance.FocusedRow.ForeColor;
            }
            else
            {
                bgColor = Color.FromArgb(253, 253, 253);
                fgColor = view.PaintAppearance.Row.ForeColor;
            }

            e.Appearance.BackColor = bgColor;
            e.Appearance.FillRectangle(e.Cache, e.Bounds);

            // Text and icon are drawn only in the display column; the other columns of a media row
            // get just the background and, when focused, the border.
            if (e.Column.FieldName == MediaDisplayColumnName && !string.IsNullOrEmpty(e.DisplayText))
            {
                var displayRect = e.Bounds;
                displayRect.Inflate(-2, 0);

                Image icon;
                if (_mediaFileTypeIcons != null && _mediaFileTypeIcons.TryGetValue(mediaItem.FileType, out icon))
                {
                    // The 16-pixel icon is centred vertically; in a 24-pixel row its top is 4
                    // pixels below the cell top. The text then moves right by 20 pixels, which is
                    // the icon width plus a 4-pixel gap.
                    int iconTop = e.Bounds.Top + (e.Bounds.Height - 16) / 2;
                    e.Cache.DrawImage(icon, new Rectangle(displayRect.Left, iconTop, 16, 16));

                    displayRect.X += 20;
                    displayRect.Width -= 20;
                }

                using (var textBrush = new SolidBrush(fgColor))
                {
                    var stringFormat = e.Appearance.GetStringFormat();
                    stringFormat.LineAlignment = StringAlignment.Center;
                    e.Cache.DrawString(e.DisplayText, e.Appearance.Font, textBrush, displayRect, stringFormat);
                }
            }

            if (isFocusedRow && e.Column == view.FocusedColumn)
            {
                var borderColor = view.PaintAppearance.FocusedCell.BorderColor;
                var cellBounds = e.Bounds;
                // The rectangle is shrunk by one pixel so its right and bottom edges fall inside
                // the cell bounds.
                cellBounds.Width -= 1;
                cellBounds.Height -= 1;
                e.Cache.DrawRectangle(e.Cache.GetPen(borderColor), cellBounds);
            }

            e.Handled = true;
        }

        #endregion

        private void FreqGridControl_AdHocFolderSelected(object sender, AdHocFolderSelectedEventArgs e)
        {
            try
            {
                // Turns the selected grid rows into plays; an empty selection ends the method
                // before the picker is shown.
                var selectedRows = freqGridControl.GetSelectedRows();
                var plays = Play.ToPlays(selectedRows).ToList();
                if (plays.Count == 0) return;

                // A null result from the picker means no playlist was chosen, so nothing is added.
                var targetFolder = AdHocPlaylistPickerForm.PickPlaylist(e.AdHocRoot);
                if (targetFolder == null) return;

                // The chosen folder's tree node is looked up and passed to AddPlaysToAdHocPlaylist
                // together with the plays.
                var targetNode = FindTreeNode(treeListHierarchy.Nodes, targetFolder);
                AddPlaysToAdHocPlaylist(targetFolder, plays, targetNode);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Adding Plays to Ad-Hoc Playlist", ex);
            }
        }
    }
}
