#region Imports

using MileNor.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.CutupGenerator;
using MileNor.Playbook.Core.Models;

#endregion

namespace MileNor.Integrations.Core.Helpers
{
   /// <summary>
   /// Export bridge used by the Cutup Generator so leaf playlists can be exported
   /// as Excel files. Plays are converted to a <see cref="DataTable"/> via
   /// <see cref="Play.ToDataTable"/> and written by the registered
   /// <see cref="IExportDataTableService"/>. Folder nodes are walked recursively.
   /// </summary>
   public static class CutupExportHelper
   {
      #region Batch Export

      public static int CountPlaylists(GeneratedFolder folder)
      {
         if (folder == null) return 0;
         if (folder.IsPlaylist) return 1;
         return folder.Children?.Sum(CountPlaylists) ?? 0;
      }

      public static string ExportPlaylist(GeneratedFolder playlist, GeneratedFolder hierarchyRoot, JALRITECColumnSet columnSet, bool exportFieldName, bool exportAllColumns, IIntegrationController integrationController, string filePath)
      {
         if (playlist == null) throw new ArgumentNullException(nameof(playlist));
         if (!playlist.IsPlaylist) throw new ArgumentException("Playlist node must be a leaf playlist.", nameof(playlist));
         if (String.IsNullOrWhiteSpace(filePath)) throw new ArgumentException("File path required.", nameof(filePath));
         if (!ServiceRegistry.TryGet<IExportDataTableService>(out IExportDataTableService exportDataTableService))
            throw new InvalidOperationException("Export service is not available.");

         List<Play> plays = ResolvePlays(playlist, hierarchyRoot, columnSet);
         List<JALRITECColumnSet.JALRITECColumn> columns = ResolveColumns(columnSet, exportAllColumns, integrationController);
         if (columns == null || columns.Count == 0)
            throw new InvalidOperationException("No columns are available to export.");

         // No extra rows are passed; the table holds only the resolved plays.
         DataTable dataTable = Play.ToDataTable(plays, columns, Array.Empty<DataRow>(), exportFieldName);

         string targetPath = FileHelper.EnsureExtension(filePath, ".xlsx");
         string directory  = System.IO.Path.GetDirectoryName(targetPath);
         string fileName   = System.IO.Path.GetFileName(targetPath);
         // Only the file name is sanitized; the directory part is kept as given.
         string safeName   = FileHelper.MakeValidFileName(fileName, "_");
         // Falls back to a fixed name when sanitizing leaves nothing usable.
         if (String.IsNullOrWhiteSpace(safeName)) safeName = "Export.xlsx";
         targetPath = String.IsNullOrEmpty(directory) ? safeName : System.IO.Path.Combine(directory, safeName);

         if (!String.IsNullOrEmpty(directory) && !System.IO.Directory.Exists(directory))
            System.IO.Directory.CreateDirectory(directory);

         // The sheet name is taken from the final file name, so it follows any renaming above.
         string tableName = System.IO.Path.GetFileNameWithoutExtension(targetPath);
         exportDataTableService.WriteDataTable(targetPath, tableName, dataTable);

         return targetPath;
      }

      public static CutupExportResult ExportFolder(GeneratedFolder rootFolder, GeneratedFolder hierarchyRoot, JALRITECColumnSet columnSet, IIntegrationController integrationController, CutupBatchExportOptions options, IProgress<string> progress = null)
      {
         if (rootFolder == null) throw new ArgumentNullException(nameof(rootFolder));
         if (options == null) throw new ArgumentNullException(nameof(options));
         if (String.IsNullOrWhiteSpace(options.RootFolder))
            throw new ArgumentException("Root folder is required.", nameof(options));

         CutupExportResult result = new CutupExportResult();

         if (!System.IO.Directory.Exists(options.RootFolder))
            System.IO.Directory.CreateDirectory(options.RootFolder);

         // Case-insensitive because Windows paths are, so "A.xlsx" and "a.xlsx" count as the same
         // file.
         HashSet<string> writtenPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

         // Seed the ancestor list with the export root segment when the caller opted in AND
         // the target is a folder. The seed flows through both naming strategies.
         List<string> initialAncestors = options.IncludeRootFolderName && !rootFolder.IsPlaylist
            ? new List<string> { SanitizeSegment(rootFolder.Name) }
            : new List<string>();

         // Combined mode: each folder with at least one leaf playlist directly beneath it
         // produces ONE workbook with one tab per playlist, named after the playlist. Only
         // makes sense for a folder target — a playlist target always exports to a single file.
         if (rootFolder.IsPlaylist)
         {
            // The playlist target's own name is seeded here since initialAncestors is left empty
            // for a playlist target; with the option off the file lands directly in RootFolder.
            List<string> seed = options.IncludeRootFolderName
               ? new List<string> { SanitizeSegment(rootFolder.Name) }
               : new List<string>();
            ExportPlaylistInternal(rootFolder, hierarchyRoot, columnSet, integrationController, options, seed, writtenPaths, result, progress);
         }
         else if (options.CombinePlaylistsIntoWorkbook)
         {
            ExportFolderAsWorkbooks(rootFolder, hierarchyRoot, columnSet, integrationController, options, initialAncestors, writtenPaths, result, progress);
         }
         else
         {
            ExportFolderRecursive(rootFolder, hierarchyRoot, columnSet, integrationController, options, initialAncestors, writtenPaths, result, progress);
         }

         return result;
      }

      /// <summary>
      /// Walks the folder tree and emits one workbook per folder that has any leaf
      /// playlist directly beneath it. Each workbook contains one tab per playlist,
      /// ordered by <see cref="GeneratedFolder.Children"/> order. Sub-folders that
      /// contain no playlists of their own produce no file but the recursion still
      /// descends into them so any deeper folder-with-playlists branch is captured.
      ///
      /// Sheet names are the playlist names as they stand.
      /// </summary>
      private static void ExportFolderAsWorkbooks(GeneratedFolder folder, GeneratedFolder hierarchyRoot, JALRITECColumnSet columnSet, IIntegrationController integrationController, CutupBatchExportOptions options, List<string> ancestors, HashSet<string> writtenPaths, CutupExportResult result, IProgress<string> progress)
      {
         if (folder == null || folder.Children == null) return;

         if (!ServiceRegistry.TryGet<IExportDataTableService>(out IExportDataTableService exportDataTableService))
            throw new InvalidOperationException("Export service is not available.");

         // Null children are skipped here, while ExportFolderRecursive assumes non-null children.
         List<GeneratedFolder> playlistChildren = folder.Children.Where(c => c != null && c.IsPlaylist).ToList();

         if (playlistChildren.Count > 0)
         {
            string targetPath = null;
            try
            {
               // Path building sits inside the try so a naming or directory failure counts against
               // this folder's playlists instead of aborting the whole batch.
               targetPath = BuildWorkbookPath(folder, ancestors, options, writtenPaths);
               progress?.Report($"Exporting {System.IO.Path.GetFileName(targetPath)}...");

               List<JALRITECColumnSet.JALRITECColumn> columns = ResolveColumns(columnSet, options.ExportAllColumns, integrationController);
               if (columns == null || columns.Count == 0)
                  throw new InvalidOperationException("No columns are available to export.");

               List<ExportSheet> sheets = new List<ExportSheet>();
               foreach (GeneratedFolder playlistChild in playlistChildren)
               {
                  List<Play> plays = ResolvePlays(playlistChild, hierarchyRoot, columnSet);
                  DataTable dt = Play.ToDataTable(plays, columns, Array.Empty<DataRow>(), options.ExportFieldName);
                  sheets.Add(new ExportSheet(playlistChild.Name, dt));
               }

               string directory = System.IO.Path.GetDirectoryName(targetPath);
               if (!String.IsNullOrEmpty(directory) && !System.IO.Directory.Exists(directory))
                  System.IO.Directory.CreateDirectory(directory);

               exportDataTableService.WriteDataTables(targetPath, sheets);

               writtenPaths.Add(targetPath);
               result.FilesWritten.Add(targetPath);
               // Counts are per playlist, not per file: one workbook with three tabs adds 3 to
               // Succeeded, or 3 to Failed if anything throws.
               result.Succeeded += playlistChildren.Count;
            }
            catch (Exception ex)
            {
               result.Failed += playlistChildren.Count;
               result.Errors.Add($"{folder?.Name}: {ex.Message}");
            }
         }

         // Recursion runs after this folder's own workbook, so a failure here never stops deeper
         // folders from exporting.
         foreach (GeneratedFolder child in folder.Children)
         {
            if (child != null && !child.IsPlaylist)
            {
               List<string> childAncestors = new List<string>(ancestors) { SanitizeSegment(child.Name) };
               ExportFolderAsWorkbooks(child, hierarchyRoot, columnSet, integrationController, options, childAncestors, writtenPaths, result, progress);
            }
         }
      }

      /// <summary>
      /// Resolves the on-disk path for the combined workbook of <paramref name="folder"/>.
      /// <para>
      /// <b>Subfolder:</b> every ancestor except the last (the folder's own segment) becomes
      /// a nested directory inside <paramref name="options"/>'s RootFolder, and the workbook
      /// lands inside it under the folder's own name. With no ancestors, the workbook lands
      /// directly in RootFolder.
      /// </para>
      /// <para>
      /// <b>Joined name:</b> the workbook name becomes the ancestor segments joined with the
      /// configured separator (or the folder's own name when there are no ancestors), placed
      /// directly in RootFolder. Conflicts are disambiguated by <see cref="MakeUniquePath"/>.
      /// </para>
      /// </summary>
      private static string BuildWorkbookPath(GeneratedFolder folder, List<string> ancestors, CutupBatchExportOptions options, HashSet<string> writtenPaths)
      {
         string folderSegment = SanitizeSegment(folder.Name);
         string proposed;

         if (options.NamingStrategy == CutupBatchNamingStrategy.MirrorHierarchy)
         {
            // Drop the last ancestor (the folder's own segment); the rest forms the
            // directory chain under RootFolder.
            string targetDir = options.RootFolder;
            // Callers append the folder's own segment to ancestors before recursing, so the last
            // entry is this folder; only the levels above it become directories. A root with
            // IncludeRootFolderName off has no ancestors and lands in RootFolder.
            IEnumerable<string> levelsToPop = ancestors.Count > 0 ? ancestors.Take(ancestors.Count - 1) : Enumerable.Empty<string>();
            foreach (string level in levelsToPop)
            {
               targetDir = System.IO.Path.Combine(targetDir, level);
            }
            if (!System.IO.Directory.Exists(targetDir))
               System.IO.Directory.CreateDirectory(targetDir);

            proposed = System.IO.Path.Combine(targetDir, folderSegment + ".xlsx");
         }
         else
         {
            // Joined — workbook name embeds the parent context. Use a copy of the ancestor
            // list when it has anything in it; fall back to a single-item list holding the
            // folder name for the empty case to avoid mutating the caller's chain.
            string sep = String.IsNullOrEmpty(options.NameSeparator) ? " - " : options.NameSeparator;
            // In joined mode the ancestors already end with the folder's own segment, so it is not
            // appended again; folderSegment is used only when the chain is empty.
            List<string> leafParts = ancestors.Count > 0
               ? new List<string>(ancestors)
               : new List<string> { folderSegment };
            // The joined name is sanitized again because the separator itself may hold characters
            // not valid in a file name.
            string joined = SanitizeSegment(String.Join(sep, leafParts)) + ".xlsx";
            proposed = System.IO.Path.Combine(options.RootFolder, joined);
         }

         return MakeUniquePath(proposed, writtenPaths);
      }

      private static void ExportFolderRecursive(GeneratedFolder folder, GeneratedFolder hierarchyRoot, JALRITECColumnSet columnSet, IIntegrationController integrationController, CutupBatchExportOptions options, List<string> ancestors, HashSet<string> writtenPaths, CutupExportResult result, IProgress<string> progress)
      {
         if (folder.Children == null) return;

         foreach (GeneratedFolder child in folder.Children)
         {
            if (child.IsPlaylist)
            {
               ExportPlaylistInternal(child, hierarchyRoot, columnSet, integrationController, options, ancestors, writtenPaths, result, progress);
            }
            else
            {
               List<string> childAncestors = new List<string>(ancestors) { SanitizeSegment(child.Name) };
               ExportFolderRecursive(child, hierarchyRoot, columnSet, integrationController, options, childAncestors, writtenPaths, result, progress);
            }
         }
      }

      private static void ExportPlaylistInternal(GeneratedFolder playlist, GeneratedFolder hierarchyRoot, JALRITECColumnSet columnSet, IIntegrationController integrationController, CutupBatchExportOptions options, List<string> ancestors, HashSet<string> writtenPaths, CutupExportResult result, IProgress<string> progress)
      {
         string targetPath = null;
         try
         {
            targetPath = BuildPlaylistPath(playlist, ancestors, options, writtenPaths);
            progress?.Report($"Exporting {System.IO.Path.GetFileName(targetPath)}...");

            // ExportPlaylist may rename the file to a valid name, so the returned path, not
            // targetPath, is what gets recorded.
            string written = ExportPlaylist(playlist, hierarchyRoot, columnSet, options.ExportFieldName, options.ExportAllColumns, integrationController, targetPath);

            writtenPaths.Add(written);
            result.FilesWritten.Add(written);
            result.Succeeded++;
         }
         catch (Exception ex)
         {
            result.Failed++;
            // Errors are collected rather than thrown so one bad playlist does not stop the batch.
            result.Errors.Add($"{playlist?.Name}: {ex.Message}");
         }
      }

      private static string BuildPlaylistPath(GeneratedFolder playlist, List<string> ancestors, CutupBatchExportOptions options, HashSet<string> writtenPaths)
      {
         string segment = SanitizeSegment(playlist.Name);
         string proposed;

         if (options.NamingStrategy == CutupBatchNamingStrategy.MirrorHierarchy)
         {
            string targetDir = options.RootFolder;
            // Every ancestor becomes a directory because a playlist's ancestors stop at its parent
            // folder.
            foreach (string level in ancestors)
            {
               targetDir = System.IO.Path.Combine(targetDir, level);
            }
            if (!System.IO.Directory.Exists(targetDir))
               System.IO.Directory.CreateDirectory(targetDir);

            proposed = System.IO.Path.Combine(targetDir, segment + ".xlsx");
         }
         else
         {
            string sep = String.IsNullOrEmpty(options.NameSeparator) ? " - " : options.NameSeparator;
            // Unlike the workbook case, the playlist's own segment is not among the ancestors, so
            // it is appended here.
            List<string> combined = new List<string>(ancestors) { segment };
            string joined = SanitizeSegment(String.Join(sep, combined)) + ".xlsx";
            proposed = System.IO.Path.Combine(options.RootFolder, joined);
         }

         return MakeUniquePath(proposed, writtenPaths);
      }

      private static string MakeUniquePath(string proposed, HashSet<string> writtenPaths)
      {
         // The fitted path is what gets checked and returned, so clash detection and the written
         // file agree even when the raw proposal was too long.
         proposed = PathLimits.FitFilePath(System.IO.Path.GetDirectoryName(proposed), System.IO.Path.GetFileNameWithoutExtension(proposed), System.IO.Path.GetExtension(proposed));
         if (!System.IO.File.Exists(proposed) && !writtenPaths.Contains(proposed))
            return proposed;

         string directory = System.IO.Path.GetDirectoryName(proposed);
         string ext       = System.IO.Path.GetExtension(proposed);
         string name      = System.IO.Path.GetFileNameWithoutExtension(proposed);

         // Numbering starts at 2 so the first clash reads as the second copy, e.g. "Kickoff.xlsx"
         // then "Kickoff (2).xlsx". writtenPaths catches clashes between files of this run,
         // File.Exists catches files already on disk.
         for (int i = 2; i < Int32.MaxValue; i++)
         {
            // PathLimits.FitFilePath clamps the base name so appending the " (2)"
            // suffix can still fit under MAX_PATH on deeply-nested exports.
            string candidate = PathLimits.FitFilePath(directory, name, $" ({i}){ext}");
            if (!System.IO.File.Exists(candidate) && !writtenPaths.Contains(candidate))
               return candidate;
         }

         // Reached only if every number up to Int32.MaxValue is taken; the original proposal is
         // then returned as is.
         return proposed;
      }

      private static string SanitizeSegment(string name)
      {
         // Blank or fully invalid names become "_" so a path segment is never empty.
         if (String.IsNullOrWhiteSpace(name)) return "_";
         string sanitized = FileHelper.MakeValidFileName(name, "_");
         return String.IsNullOrWhiteSpace(sanitized) ? "_" : sanitized;
      }

      #endregion

      #region Helpers

      private static List<Play> ResolvePlays(GeneratedFolder playlist, GeneratedFolder hierarchyRoot, JALRITECColumnSet columnSet)
      {
         List<Play> raw = ResolveRawPlays(playlist, hierarchyRoot);
         // An empty list returns early and skips the sort.
         if (raw.Count == 0) return raw;

         // Media-bearing playlists keep the order already stored on the playlist.
         if (playlist.HasMediaItems) return raw;

         // Title-page mode emits rows grouped into blocks, so re-sorting here would
         // interleave the rows back into game order and destroy the grouping in the
         // exported XLSX. Only the no-title-pages case runs the sort rule below.
         bool isTitlePageMode = playlist.GenerateTitlePage
                                && playlist.GroupBoundaries != null
                                && playlist.GroupBoundaries.Count > 0;
         if (isTitlePageMode) return raw;

         // Only playlists without media items or title-page grouping are reordered by their sort
         // rule.
         return PlaylistSortHelper.SortPlaysBySortRule(raw, playlist.SortRuleId, columnSet);
      }

      private static List<Play> ResolveRawPlays(GeneratedFolder playlist, GeneratedFolder hierarchyRoot)
      {
         // PlaylistEntries stores the play IDs in slot order (media-item slots are skipped).
         // The leaf's own Play objects take precedence; the hierarchy root's PlayCatalog
         // covers IDs the leaf doesn't carry.
         if (playlist.PlaylistEntries != null && playlist.PlaylistEntries.Count > 0)
         {
            Dictionary<string, Play> catalog = hierarchyRoot?.PlayCatalog;
            Dictionary<string, Play> perLeafPlays = new Dictionary<string, Play>();
            if (playlist.Plays != null)
            {
               foreach (Play p in playlist.Plays)
                  if (p != null && !String.IsNullOrEmpty(p.Id))
                     perLeafPlays[p.Id] = p;
            }

            List<Play> ordered = new List<Play>();
            foreach (string entryId in playlist.PlaylistEntries)
            {
               // Media IDs occupy slots in the entry list but have no play row, so they are
               // dropped; IDs found in neither the leaf nor the catalog are silently skipped.
               if (String.IsNullOrEmpty(entryId) || MediaItem.IsMediaId(entryId)) continue;
               if (perLeafPlays.TryGetValue(entryId, out Play leafPlay))
                  ordered.Add(leafPlay);
               else if (catalog != null && catalog.TryGetValue(entryId, out Play origin))
                  ordered.Add(origin);
            }
            // When no entry resolves, the leaf's Plays and then PlayIds are tried, so an entry
            // list of only media IDs still yields rows.
            if (ordered.Count > 0) return ordered;
            // Fall through to the Plays / PlayIds paths when the entries resolve to nothing.
         }

         // The leaf's own plays are returned in their stored order, copied so sorting does not
         // touch the playlist.
         if (playlist.Plays != null && playlist.Plays.Count > 0)
            return playlist.Plays.ToList();

         Dictionary<string, Play> legacyCatalog = hierarchyRoot?.PlayCatalog;
         if (legacyCatalog == null || playlist.PlayIds == null) return new List<Play>();

         List<Play> legacyOrdered = new List<Play>();
         foreach (string id in playlist.PlayIds)
         {
            if (!String.IsNullOrEmpty(id) && legacyCatalog.TryGetValue(id, out Play cataloged))
               legacyOrdered.Add(cataloged);
         }
         return legacyOrdered;
      }

      // "Export All" uses every column the integration knows about, independent of
      // the user's current selected set. Otherwise, or when no integration controller
      // is wired, the column set's own columns are used.
      private static List<JALRITECColumnSet.JALRITECColumn> ResolveColumns(JALRITECColumnSet columnSet, bool exportAllColumns, IIntegrationController integrationController)
      {
         if (exportAllColumns && integrationController?.Columns != null)
            return integrationController.Columns.Select(x => x.ToJALRITECColumn()).ToList();

         // Returns an empty list rather than null when no column set is given; callers treat empty
         // as an error.
         return columnSet?.Columns?.ToList() ?? new List<JALRITECColumnSet.JALRITECColumn>();
      }

      #endregion

      #region Nested Classes

      public class CutupExportResult
      {
         public Int32 Succeeded { get; set; }
         public Int32 Failed    { get; set; }

         public List<String> FilesWritten { get; } = new List<String>();
         public List<String> Errors       { get; } = new List<String>();
      }

      #endregion
   }
}
