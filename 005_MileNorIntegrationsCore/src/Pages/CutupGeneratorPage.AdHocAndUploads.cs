/*
 * Handles the cutup generator page's work on ad-hoc playlists, partner uploads, logout and play
 * links, all through the page's shared fields (`_currentHierarchy`, `_focusedPlaylist`,
 * `_controller`, `_partner`, `freqGridControl`). Deleting grid rows edits the focused ad-hoc
 * playlist, saves the hierarchy and reloads the grid. The Collect/Restore pairs snapshot playlist
 * contents as dictionaries keyed by slash-joined folder paths; the matching Restore walks a tree
 * and reapplies each snapshot where the same path exists. The upload handler dispatches on the
 * `_partner` string to the QwikCut, Catapult or Hudl flow. Each flow gets the service, logs in if
 * needed, collects the job through a form, uploads any slide media, creates the job, reports, and
 * cleans up temporary files in `finally`.
 */
using MileNor.Core;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using MileNor.Core.Controls;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Integrations.Core.Models.PlayVideoData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;
using MileNor.Playbook.Core.Models;
using MileNor.Integrations.Core.Controls;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Helpers;
using MileNor.Core.Helpers;
using System.Net.Http;


namespace MileNor.Integrations.Core.Pages
{
    public partial class CutupGeneratorPage : MultiViewPage
    {

        #region Tree and Ad-Hoc Playlists

        /// <summary>
        /// Depth-first, pre-order search of the tree for the node whose Tag is the given folder
        /// instance. Returns the first match, or null when no node holds it.
        /// </summary>
        private TreeListNode FindTreeNode(TreeListNodes nodes, GeneratedFolder target)
        {
            foreach (TreeListNode node in nodes)
            {
                // The cast to object forces reference equality, so only the very same folder
                // instance matches, never an equal-looking copy.
                if (node.Tag == (object)target) return node;

                if (node.Nodes.Count > 0)
                {
                    var found = FindTreeNode(node.Nodes, target);
                    if (found != null) return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Acts only when a playlist is focused and the grid reports it as ad-hoc. Rows holding a
        /// MediaItem are removed by media id. Every other row is turned back into a Play and
        /// removed by play id. If nothing identifiable was selected, the model is left untouched.
        /// </summary>
        private void FreqGridControl_DeleteSelectedPlays(object sender, EventArgs e)
        {
            try
            {
                if (_focusedPlaylist == null || !freqGridControl.IsAdHocPlaylist) return;

                var selectedRows = freqGridControl.GetSelectedRows();
                if (selectedRows == null || selectedRows.Length == 0) return;

                // Play ids compare case-insensitively, so duplicate selections collapse. Media ids
                // are kept in a list and may repeat.
                var playIdsToRemove = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var mediaIdsToRemove = new List<string>();

                foreach (DataRow row in selectedRows)
                {
                    // The column is checked first because indexing a DataRow by a missing column
                    // name throws.
                    if (row.Table.Columns.Contains(MediaItemColumnName))
                    {
                        if (row[MediaItemColumnName] is MediaItem mediaItem)
                        {
                            mediaIdsToRemove.Add(mediaItem.Id);
                            // A media row must not fall through and also be parsed as a play.
                            continue;
                        }
                    }

                    var play = Play.ToPlay(row);
                    if (play != null && !string.IsNullOrEmpty(play.Id))
                        playIdsToRemove.Add(play.Id);
                }

                if (playIdsToRemove.Count == 0 && mediaIdsToRemove.Count == 0) return;

                if (playIdsToRemove.Count > 0)
                {
                    // Plays with an empty id are never removed. PlaylistEntries holds both play
                    // ids and media ids, so only the play ids are filtered out of it here; media
                    // ids are removed by RemoveMediaItem below.
                    _focusedPlaylist.Plays.RemoveAll(p => !string.IsNullOrEmpty(p.Id) && playIdsToRemove.Contains(p.Id));

                    if (_focusedPlaylist.PlaylistEntries != null)
                        _focusedPlaylist.PlaylistEntries.RemoveAll(id => playIdsToRemove.Contains(id));
                }

                foreach (var mediaId in mediaIdsToRemove)
                {
                    _focusedPlaylist.RemoveMediaItem(mediaId);
                }

                // No media left: fall back to the plain play list
                if (_focusedPlaylist.PlaylistEntries != null && !_focusedPlaylist.HasMediaItems)
                {
                    // Both the entry list and the media dictionary are cleared together, so the
                    // playlist goes back to being ordered only by its Plays list.
                    _focusedPlaylist.PlaylistEntries = null;
                    _focusedPlaylist._mediaItems = null;
                }

                // The count and sort lock are refreshed before saving. The grid is reloaded last,
                // so it is rebuilt from the already-updated model.
                UpdatePlaylistCount(_focusedPlaylist, _focusedPlaylistNode);
                UpdateGridSortLock();

                if (_controller != null && _currentHierarchy != null)
                    _controller.SaveHierarchy(_currentHierarchy);

                ReloadFocusedPlaylist();
            }
            catch (Exception ex)
            {
                // Any change made to the playlist before an exception stays in memory; it is
                // simply not saved or reloaded.
                ServiceRegistry.MessageService.HandleException("Error Removing Items from Ad-Hoc Playlist", ex);
            }
        }

        /// <summary>
        /// Only top-level folders flagged IsAdHoc are searched. Keys start with that folder's name,
        /// e.g. top folder "Ad-Hoc" containing playlist "Red Zone" gives "Ad-Hoc/Red Zone". Keys
        /// are case-insensitive, so a later playlist whose path differs only in case overwrites the
        /// earlier one.
        /// </summary>
        private Dictionary<string, List<Play>> CollectAdHocPlaylists(GeneratedFolder root)
        {
            var result = new Dictionary<string, List<Play>>(StringComparer.OrdinalIgnoreCase);

            if (root?.Children == null) return result;

            foreach (var folder in root.Children)
            {
                if (!folder.IsAdHoc || folder.Children == null) continue;

                CollectAdHocPlaylistsRecursive(folder, folder.Name, result);
            }

            return result;
        }

        /// <summary>
        /// Recurses through non-playlist folders, extending the path one name at a time. A
        /// playlist's own children are not descended into.
        /// </summary>
        private void CollectAdHocPlaylistsRecursive(GeneratedFolder folder, string pathPrefix, Dictionary<string, List<Play>> result)
        {
            if (folder.Children == null) return;

            foreach (var child in folder.Children)
            {
                var childPath = pathPrefix + "/" + child.Name;

                if (child.IsPlaylist)
                {
                    // Empty playlists are left out, and the list is copied so later edits to
                    // child.Plays do not change the snapshot; the Play objects themselves are
                    // shared.
                    if (child.Plays != null && child.Plays.Count > 0)
                        result[childPath] = new List<Play>(child.Plays);
                }
                else if (child.Children != null)
                {
                    CollectAdHocPlaylistsRecursive(child, childPath, result);
                }
            }
        }

        /// <summary>
        /// Builds an id-to-Play lookup from the project's plays, where the first play with a given
        /// id wins. Saved plays are matched by id and replaced with the project's instance, so a
        /// saved play whose id is no longer in the project is dropped.
        /// </summary>
        private void RestoreAdHocPlays(GeneratedFolder root, Dictionary<string, List<Play>> savedPlays, List<Play> projectPlays)
        {
            if (root?.Children == null || savedPlays.Count == 0) return;

            var playById = new Dictionary<string, Play>(StringComparer.OrdinalIgnoreCase);
            foreach (var play in projectPlays)
            {
                if (!string.IsNullOrEmpty(play.Id) && !playById.ContainsKey(play.Id))
                    playById[play.Id] = play;
            }

            foreach (var folder in root.Children)
            {
                if (!folder.IsAdHoc || folder.Children == null) continue;

                RestoreAdHocPlaysRecursive(folder, folder.Name, savedPlays, playById);
            }
        }

        private void RestoreAdHocPlaysRecursive(GeneratedFolder folder, string pathPrefix, Dictionary<string, List<Play>> savedPlays, Dictionary<string, Play> playById)
        {
            if (folder.Children == null) return;

            foreach (var child in folder.Children)
            {
                var childPath = pathPrefix + "/" + child.Name;

                if (child.IsPlaylist)
                {
                    if (!savedPlays.TryGetValue(childPath, out var saved)) continue;

                    foreach (var savedPlay in saved)
                    {
                        // Plays with no id, or whose id is absent from the project, cannot be
                        // restored.
                        if (string.IsNullOrEmpty(savedPlay.Id) || !playById.TryGetValue(savedPlay.Id, out var freshPlay))
                            continue;

                        // Ids already in the playlist are skipped so a restore does not duplicate
                        // them. This check uses ordinal, case-sensitive string equality.
                        if (child.Plays.Any(existing => existing.Id == freshPlay.Id))
                            continue;

                        child.Plays.Add(freshPlay);

                        // The catalog is only added to when it exists, and an existing catalog
                        // entry for the id is never replaced.
                        if (_currentHierarchy?.PlayCatalog != null && !_currentHierarchy.PlayCatalog.ContainsKey(freshPlay.Id))
                            _currentHierarchy.PlayCatalog[freshPlay.Id] = freshPlay;
                    }

                    // The count is recomputed after additions through GetPlaylistItemCount rather
                    // than taken from Plays.Count.
                    child.PlayCount = GetPlaylistItemCount(child);
                }
                else if (child.Children != null)
                {
                    RestoreAdHocPlaysRecursive(child, childPath, savedPlays, playById);
                }
            }
        }

        /// <summary>
        /// Unlike the ad-hoc collection, every top-level folder is searched. A top-level folder
        /// that is itself a playlist is keyed by its bare name.
        /// </summary>
        private Dictionary<string, (List<string> Entries, Dictionary<string, MediaItem> MediaItems)> CollectPlaylistMedia(GeneratedFolder root)
        {
            var result = new Dictionary<string, (List<string> Entries, Dictionary<string, MediaItem> MediaItems)>(StringComparer.OrdinalIgnoreCase);

            if (root?.Children == null) return result;

            foreach (var folder in root.Children)
            {
                CollectPlaylistMediaRecursive(folder, folder.Name, result);
            }

            return result;
        }

        private void CollectPlaylistMediaRecursive(GeneratedFolder folder, string pathPrefix, Dictionary<string, (List<string> Entries, Dictionary<string, MediaItem> MediaItems)> result)
        {
            if (folder.IsPlaylist)
            {
                // Only playlists that report media and actually hold at least one media item are
                // captured. The entry list and media dictionary are both copied, so the snapshot
                // is independent of later edits to those collections.
                if (folder.HasMediaItems && folder._mediaItems != null && folder._mediaItems.Count > 0)
                {
                    result[pathPrefix] = (
                        new List<string>(folder.PlaylistEntries),
                        new Dictionary<string, MediaItem>(folder._mediaItems));
                }
                // Playlists are treated as leaves, so folders nested under a playlist are never
                // visited.
                return;
            }

            if (folder.Children == null) return;

            foreach (var child in folder.Children)
            {
                var childPath = pathPrefix + "/" + child.Name;
                CollectPlaylistMediaRecursive(child, childPath, result);
            }
        }

        /// <summary>
        /// The root's MediaCatalog is created up front because the recursive step adds every
        /// restored media item to it.
        /// </summary>
        private void RestorePlaylistMedia(GeneratedFolder root, Dictionary<string, (List<string> Entries, Dictionary<string, MediaItem> MediaItems)> savedMedia)
        {
            if (root?.Children == null || savedMedia.Count == 0) return;

            if (root.MediaCatalog == null)
                root.MediaCatalog = new Dictionary<string, MediaItem>();

            foreach (var folder in root.Children)
            {
                RestorePlaylistMediaRecursive(folder, folder.Name, savedMedia, root);
            }
        }

        private void RestorePlaylistMediaRecursive(GeneratedFolder folder, string pathPrefix, Dictionary<string, (List<string> Entries, Dictionary<string, MediaItem> MediaItems)> savedMedia, GeneratedFolder root)
        {
            if (folder.IsPlaylist)
            {
                if (!savedMedia.TryGetValue(pathPrefix, out var saved)) return;

                // Ids of the plays the playlist holds now; the saved entry order is filtered
                // against this set.
                var currentPlayIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                if (folder.Plays != null)
                {
                    foreach (var play in folder.Plays)
                    {
                        if (!string.IsNullOrEmpty(play.Id)) currentPlayIds.Add(play.Id);
                    }
                }

                // Keep the saved order for media and plays still present, then append new plays
                var entries = new List<string>();
                var placedPlayIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                // Worked example: saved entries [p1, m1, p3] and current plays {p1, p2} give [p1,
                // m1, p2]. m1 is kept as a media id, p3 is dropped as no longer present, and p2 is
                // appended.
                foreach (var entry in saved.Entries)
                {
                    if (MediaItem.IsMediaId(entry))
                    {
                        entries.Add(entry);
                    }
                    else if (currentPlayIds.Contains(entry))
                    {
                        entries.Add(entry);
                        placedPlayIds.Add(entry);
                    }
                }

                // Plays not placed from the saved order are appended in the set's enumeration
                // order.
                foreach (var playId in currentPlayIds)
                {
                    if (!placedPlayIds.Contains(playId)) entries.Add(playId);
                }

                folder.PlaylistEntries = entries;
                // The saved media dictionary is copied rather than shared with the snapshot.
                folder._mediaItems = new Dictionary<string, MediaItem>(saved.MediaItems);

                // Restored media are added to the root catalog by id, and an item already
                // catalogued under that id is kept.
                foreach (var mediaItem in saved.MediaItems.Values)
                {
                    if (!root.MediaCatalog.ContainsKey(mediaItem.Id))
                        root.MediaCatalog[mediaItem.Id] = mediaItem;
                }

                // PlayCount here is the entry count, so it counts media items as well as plays.
                folder.PlayCount = folder.PlaylistEntries.Count;
                return;
            }

            if (folder.Children == null) return;

            foreach (var child in folder.Children)
            {
                var childPath = pathPrefix + "/" + child.Name;
                RestorePlaylistMediaRecursive(child, childPath, savedMedia, root);
            }
        }

        #endregion

        #region QwikCut

        /// <summary>
        /// An upload needs a generated hierarchy. The partner name is matched exactly and
        /// case-sensitively; any other value only produces a warning.
        /// </summary>
        private void BarButtonItemUploadCutups_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (_currentHierarchy == null)
                {
                    ServiceRegistry.AlertService.ShowWarning(
                        "Please generate a hierarchy before uploading.",
                        "No Hierarchy");
                    return;
                }

                switch (_partner)
                {
                    case "QwikCut":
                        UploadCutupsToQwikCut();
                        break;
                    case "Catapult":
                        UploadCutupsToCatapult();
                        break;
                    case "Hudl":
                        UploadCutupsToHudl();
                        break;
                    default:
                        ServiceRegistry.MessageService.HandleWarning(
                            "Upload is not supported for partner: " + _partner);
                        break;
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Uploading Cutups", ex);
            }
        }

        /// <summary>
        /// Opens the job log filtered by the current partner name.
        /// </summary>
        private void barButtonItemViewCutupJobStatus_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                CutupGeneratorJobLogForm.ShowJobLogForm(_partner);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Opening Cutup Job Log", ex);
            }
        }

        /// <summary>
        /// Stops quietly if login is declined or fails, and stops if the upload form returns false.
        /// All converted images and generated MP4s are tracked for deletion in `finally`, whether
        /// the job succeeds or not.
        /// </summary>
        private void UploadCutupsToQwikCut()
        {
            if (!ServiceRegistry.TryGet<IQwikCutAPIService>(out var qwikCutService))
            {
                ServiceRegistry.MessageService.HandleWarning(
                    "QwikCut API service is not available.");
                return;
            }

            if (!qwikCutService.IsConnected)
            {
                if (!qwikCutService.Login(null)) return;
            }

            var projectName = _controller?.ActiveProject?.Name ?? string.Empty;

            if (QwikCutUploadCutupsForm.TryGetUploadInfo(
                    null,
                    _currentHierarchy,
                    qwikCutService,
                    projectName,
                    _selectedColumnSet,
                    out var cutupJob,
                    out var qwikCutFolder,
                    out var convertedPlayImagesFolder,
                    projectName))
            {
                var filesToCleanup = new List<string>();

                try
                {
                    ServiceRegistry.WaitingService.ShowPanelWait(
                        "Uploading cutups to QwikCut...");

                    // 1) Convert any images listed as SlideFile to MP4 and upload them first
                    if (!string.IsNullOrEmpty(convertedPlayImagesFolder)
                        && Directory.Exists(convertedPlayImagesFolder)
                        && ServiceRegistry.TryGet<IVideoService>(out var videoService))
                    {

                        // Materialised into a list so it can be counted before the loop runs.
                        var playsWithSlides = cutupJob.Cutups
                            .SelectMany(c => c.Plays)
                            .Where(p => !string.IsNullOrEmpty(p.SlideFile))
                            .ToList();

                        if (playsWithSlides.Count > 0)
                        {
                            ServiceRegistry.WaitingService.UpdateMessage(
                                "Converting Images to MP4 for QwikCut...");

                            foreach (var play in playsWithSlides)
                            {
                                // The image on disk is located by SlideGuid inside the
                                // converted-images folder. SlideFile is the name shown in progress
                                // messages.
                                var imageFullPath = Path.Combine(
                                    convertedPlayImagesFolder,
                                    play.SlideGuid);

                                if (!File.Exists(imageFullPath))
                                    continue;

                                // Convert the image to MP4 via the normal video service
                                var mp4Bytes = videoService.ConvertImageToMP4(imageFullPath);

                                // Switch SlideFile/SlideGuid to the .mp4 file name
                                play.SlideFile = Path.GetFileNameWithoutExtension(play.SlideFile) + ".mp4";
                                // Both names keep their base name and take the .mp4 extension,
                                // e.g. SlideFile "frame1.png" becomes "frame1.mp4" and SlideGuid
                                // "abc.png" becomes "abc.mp4". These renamed values go into the
                                // job created below.
                                play.SlideGuid = Path.GetFileNameWithoutExtension(play.SlideGuid) + ".mp4";

                                // Write the MP4 bytes next to the original image in the SAME folder.
                                var mp4FullPath = Path.Combine(
                                    convertedPlayImagesFolder,
                                    play.SlideGuid);

                                // WriteAllBytes replaces any existing file of the same name.
                                File.WriteAllBytes(mp4FullPath, mp4Bytes);

                                ServiceRegistry.WaitingService.UpdateMessage(
                                    "Uploading " + play.SlideFile + " to QwikCut...");

                                // Upload via MP4 endpoint
                                qwikCutService.UploadMP4(mp4FullPath);

                                // Track both source image and generated MP4 for cleanup
                                filesToCleanup.Add(imageFullPath);
                                // Images skipped as missing are not tracked, and neither is
                                // anything from a later conversion that threw before reaching this
                                // point.
                                filesToCleanup.Add(mp4FullPath);
                            }
                        }
                    }

                    // 2) Create the GenerateCutup job (overlay + standard GUIDs/filenames)
                    ServiceRegistry.WaitingService.UpdateMessage(
                        "Creating cutup job on QwikCut...");

                    // Runs only after every slide conversion and upload in the loop above has
                    // returned.
                    qwikCutService.CreateGenerateCutupJob(cutupJob);

                    var formattedMessage = new StringBuilder();
                    // Example: 3 cutups, job "Week 1" and folder "Games" give "Uploaded 3
                    // Cutup(s).  Job initiated to create QwikCut Cutups Week 1 to Folder Games."
                    // followed by the email sentence.
                    formattedMessage.Append(string.Format(
                        "Uploaded {0} Cutup(s)",
                        cutupJob.Cutups.Count));

                    formattedMessage.Append(
                        ".  Job initiated to create " + _partner + " Cutups "
                        + cutupJob.Name + " to Folder "
                        + qwikCutFolder.Name + ".");

                    formattedMessage.Append(
                        "  An email will be sent to " + cutupJob.Email
                        + " when upload has completed.");

                    // Hidden before the dialog so the wait panel is not left showing while the
                    // message is open; `finally` hides it again.
                    ServiceRegistry.WaitingService.Hide();

                    ServiceRegistry.MessageService.HandleInformation(
                        formattedMessage.ToString(),
                        "Cutup Job Submitted");
                }
                catch (Exception ex)
                {
                    ServiceRegistry.WaitingService.Hide();

                    ServiceRegistry.MessageService.HandleException(
                        "Error Creating Cutup Upload Job",
                        ex);
                }
                finally
                {
                    // Clean up source images + generated MP4s
                    foreach (var path in filesToCleanup)
                    {
                        // Runs on success and on failure, deleting the source images as well as
                        // the MP4s.
                        FileHelper.SafeDeleteFile(path);
                    }

                    ServiceRegistry.WaitingService.Hide();
                }
            }
        }

        #endregion        

        #region Catapult

        /// <summary>
        /// Follows the QwikCut flow with no slide-media step: no media folder comes back from the
        /// form, and only the job is created.
        /// </summary>
        private void UploadCutupsToCatapult()
        {
            if (!ServiceRegistry.TryGet<ICatapultAPIService>(out var catapultService))
            {
                ServiceRegistry.MessageService.HandleWarning(
                    "Catapult API service is not available.");
                return;
            }

            if (!catapultService.IsConnected)
            {
                // Unlike the other partners, Catapult's Login takes no argument. A false result
                // ends the upload.
                if (!catapultService.Login()) return;
            }

            var projectName = _controller?.ActiveProject?.Name ?? string.Empty;

            if (CatapultUploadCutupsForm.TryGetUploadInfo(
                            _currentHierarchy,
                            catapultService,
                            projectName,
                            _selectedColumnSet,
                            out var cutupJob,
                            out var catapultFolder,
                            projectName))
            {
                try
                {
                    ServiceRegistry.WaitingService.ShowPanelWait(
                        "Uploading cutups to Catapult...");

                    catapultService.CreateGenerateCutupJob(cutupJob);

                    var formattedMessage = new StringBuilder();

                    formattedMessage.Append(string.Format(
                        "Uploaded {0} Cutup(s)",
                        cutupJob.Cutups.Count));

                    formattedMessage.Append(
                        ".  Job initiated to create "
                        + _partner + " Cutups "
                        + cutupJob.Name + " to Folder "
                        + catapultFolder.Name + ".");

                    formattedMessage.Append(
                        "  An email will be sent to " + cutupJob.Email
                        + " when upload has completed.");

                    // The panel is hidden before the information dialog, and again in `finally`.
                    ServiceRegistry.WaitingService.Hide();

                    ServiceRegistry.MessageService.HandleInformation(
                        formattedMessage.ToString(),
                        "Cutup Job Submitted");
                }
                catch (Exception ex)
                {
                    ServiceRegistry.WaitingService.Hide();

                    ServiceRegistry.MessageService.HandleException(
                        "Error Creating Cutup Upload Job",
                        ex);
                }
                finally
                {
                    ServiceRegistry.WaitingService.Hide();
                }
            }
        }

        #endregion

        #region Hudl

        /// <summary>
        /// Follows the QwikCut flow, but the form also receives the service's TeamMembers, and
        /// slide frames are uploaded as PNG files with no conversion.
        /// </summary>
        private void UploadCutupsToHudl()
        {
            if (!ServiceRegistry.TryGet<IHudlAPIService>(out var hudlService))
            {
                ServiceRegistry.MessageService.HandleWarning(
                    "Hudl API service is not available.");
                return;
            }

            if (!hudlService.IsConnected)
            {
                if (!hudlService.Login(null)) return;
            }

            var projectName = _controller?.ActiveProject?.Name ?? string.Empty;

            if (HudlUploadCutupsForm.TryGetUploadInfo(
                    _currentHierarchy,
                    hudlService,
                    projectName,
                    _selectedColumnSet,
                    hudlService.TeamMembers,
                    out var cutupJob,
                    out var hudlFolder,
                    out var convertedFramesFolder,
                    projectName))
            {
                // Track all frame PNGs we actually upload so we can clean them up at the end.
                var uploadedFrameFilePaths = new List<string>();

                try
                {
                    ServiceRegistry.WaitingService.ShowPanelWait(
                        "Uploading cutups to Hudl...");

                    // 1) Upload each PNG frame referenced by a play's SlideFile
                    if (!string.IsNullOrEmpty(convertedFramesFolder)
                        && Directory.Exists(convertedFramesFolder))
                    {
                        // Left as a lazy query, since the loop only reads the plays and never
                        // changes them.
                        var playsWithFrames = cutupJob.Cutups
                            .SelectMany(c => c.Plays)
                            .Where(p => !string.IsNullOrEmpty(p.SlideFile));

                        foreach (var play in playsWithFrames)
                        {
                            var fileFullPath = Path.Combine(
                                convertedFramesFolder,
                                play.SlideGuid);

                            // Frames missing on disk are skipped and never uploaded.
                            if (!File.Exists(fileFullPath))
                                continue;

                            ServiceRegistry.WaitingService.UpdateMessage(
                                "Uploading image " + play.SlideFile + " to Hudl...");

                            hudlService.UploadPng(fileFullPath);

                            // Only frames whose upload returned are tracked, so only those are
                            // deleted in `finally`.
                            uploadedFrameFilePaths.Add(fileFullPath);
                        }
                    }

                    // 2) Create the GenerateCutup job
                    ServiceRegistry.WaitingService.UpdateMessage(
                        "Creating cutup job on Hudl...");

                    hudlService.CreateGenerateCutupJob(cutupJob);

                    var formattedMessage = new StringBuilder();
                    formattedMessage.Append(string.Format(
                        "Uploaded {0} Cutup(s)",
                        cutupJob.Cutups.Count));

                    formattedMessage.Append(
                        ".  Job initiated to create " + _partner + " Cutups "
                        + cutupJob.Name + " to Folder "
                        + hudlFolder.Name + ".");

                    formattedMessage.Append(
                        "  An email will be sent to " + cutupJob.Email
                        + " when upload has completed.");

                    ServiceRegistry.WaitingService.Hide();

                    ServiceRegistry.MessageService.HandleInformation(
                        formattedMessage.ToString(),
                        "Cutup Job Submitted");
                }
                catch (Exception ex)
                {
                    ServiceRegistry.WaitingService.Hide();

                    ServiceRegistry.MessageService.HandleException(
                        "Error Creating Cutup Upload Job",
                        ex);
                }
                finally
                {
                    // Clean up any PNG frames we uploaded
                    foreach (var path in uploadedFrameFilePaths)
                    {
                        FileHelper.SafeDeleteFile(path);
                    }

                    ServiceRegistry.WaitingService.Hide();
                }
            }
        }

        #endregion


        /// <summary>
        /// Asks for confirmation first. Logout only proceeds when an ICutupGeneratorUIController is
        /// registered; otherwise a warning is shown and no service is logged out.
        /// </summary>
        private void barButtonItemLogout_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (XtraMessageBox.Show(
                    "Are you sure you want to log out of " + _partner + "?",
                    "Confirm Logout",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            if (ServiceRegistry.TryGet<ICutupGeneratorUIController>(out var ui))
            {
                // An unrecognised partner, or a partner whose service is not registered, logs
                // nothing out, but the UI is still hidden.
                switch (_partner)
                {
                    case "QwikCut":
                        if (ServiceRegistry.TryGet<IQwikCutAPIService>(out var qwikService))
                            qwikService.Logout();
                        break;
                    case "Catapult":
                        if (ServiceRegistry.TryGet<ICatapultAPIService>(out var catapultService))
                            catapultService.Logout();
                        break;
                    case "Hudl":
                        if (ServiceRegistry.TryGet<IHudlAPIService>(out var hudlService))
                            hudlService.Logout();
                        break;
                }

                ui.Hide();
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning(
                    "Unable to access API service to perform logout.");
            }
        }

        #region Play Links

        /// <summary>
        /// Hands the hierarchy's link dictionary to the grid, or null when there is no hierarchy.
        /// </summary>
        private void UpdatePlayLinks()
        {
            freqGridControl.PlayLinks = _currentHierarchy?.PlayLinks;
        }

        /// <summary>
        /// Edits the links of one play. The editor is titled with the play's catalog name when one
        /// exists, and with its id otherwise.
        /// </summary>
        private void FreqGridControl_ManagePlayLinks(object sender, PlayLinkEventArgs e)
        {
            try
            {
                if (_currentHierarchy == null || string.IsNullOrEmpty(e.PlayId)) return;

                var playName = e.PlayId;
                if (_currentHierarchy.PlayCatalog != null
                    && _currentHierarchy.PlayCatalog.TryGetValue(e.PlayId, out var play)
                    && !string.IsNullOrEmpty(play.Name))
                {
                    playName = play.Name;
                }

                List<PlayLink> existingLinks = null;
                if (_currentHierarchy.PlayLinks != null
                    && _currentHierarchy.PlayLinks.TryGetValue(e.PlayId, out var links))
                {
                    existingLinks = links;
                }

                // A null result means the edit was abandoned, and nothing is changed or saved.
                var editedLinks = PlayLinkEditorForm.Edit(playName, existingLinks);
                if (editedLinks == null) return;

                if (_currentHierarchy.PlayLinks == null)
                    _currentHierarchy.PlayLinks = new Dictionary<string, List<PlayLink>>();

                // An empty result removes the key, so the dictionary never holds an empty link
                // list.
                if (editedLinks.Count > 0)
                    _currentHierarchy.PlayLinks[e.PlayId] = editedLinks;
                else
                    _currentHierarchy.PlayLinks.Remove(e.PlayId);

                // The grid is refreshed from the updated dictionary before the hierarchy is saved.
                UpdatePlayLinks();
                _controller?.SaveHierarchy(_currentHierarchy);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error Managing Play Links", ex);
            }
        }

        #endregion

    }
}
