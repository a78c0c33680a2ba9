using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using MileNor.Core.Helpers;
using MileNor.Playbook.Core.Template;

namespace MileNor.Playbook.Archive
{
    /// <summary>
    /// Archives settings-referenced content under "Content/{RootId}/..." entries and restores it;
    /// IsUnder and OrderRoots keep nested paths consistent between backup, extraction and path
    /// rewriting.
    /// </summary>
    internal static class ContentArchiver
    {
        // Bounded read-before-zip wait for a cloud-only placeholder: backup zips many
        // files and must never stall behind one slow hydration.
        private const int CloudFileReadyTimeoutMs = 5000;

        /// <summary>
        /// Resolves the live settings groups to content roots: every playbook-relative
        /// folder/file the groups reference anywhere in the tree, merged with extra
        /// candidates. Nested duplicates — e.g. a playbook stored under
        /// the library folder — are collapsed so nothing is archived twice.
        /// </summary>
        public static List<ContentRootEntry> CollectRoots(
            Settings live,
            ISet<string> groupIds,
            IEnumerable<ContentRootCandidate> extraCandidates = null)
        {
            // Extra candidates come first, so when a path is seen twice the extra candidate's
            // display name, group and category win over the group's own.
            List<ContentRootCandidate> candidates = (extraCandidates ?? Enumerable.Empty<ContentRootCandidate>())
                .Concat(SettingsArchiveGroups.All
                    .Where(g => groupIds.Contains(g.Id) && g.GetContentRoots != null)
                    .SelectMany(g => g.GetContentRoots(live) ?? Enumerable.Empty<ContentRootCandidate>()))
                .Where(c => !string.IsNullOrWhiteSpace(c?.Path))
                .ToList();

            List<ContentRootCandidate> folders = new List<ContentRootCandidate>();
            List<ContentRootCandidate> files = new List<ContentRootCandidate>();
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (ContentRootCandidate c in candidates)
            {
                string full;
                // GetFullPath normalizes relative and mixed-separator paths; trailing separators
                // are trimmed so "C:\Lib\" and "C:\Lib" dedupe, and so IsUnder sees the separator
                // at index folder.Length. A path GetFullPath rejects is dropped.
                try { full = Path.GetFullPath(c.Path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
                catch { continue; }
                // Case-insensitive dedupe; the first candidate for a path keeps its metadata and
                // later ones are ignored entirely, including their playbook flag.
                if (!seen.Add(full)) continue;
                c.Path = full;
                // A path that exists as neither folder nor file is silently dropped, so missing
                // content never gets a RootId.
                if (Directory.Exists(full)) folders.Add(c);
                else if (File.Exists(full)) files.Add(c);
            }

            // Folders: keep only parents — any folder nested under a kept folder is
            // already covered by its parent's scan.
            List<ContentRootCandidate> keptFolders = new List<ContentRootCandidate>();
            // Shortest path first guarantees any ancestor is already kept before its descendants
            // are checked; a parent is always shorter than its child.
            foreach (ContentRootCandidate folder in folders.OrderBy(f => f.Path.Length))
            {
                // Only one kept folder can contain this one, since kept folders never nest.
                ContentRootCandidate parent = keptFolders.FirstOrDefault(kept => IsUnder(folder.Path, kept.Path));
                if (parent == null)
                {
                    keptFolders.Add(folder);
                    continue;
                }

                // Covered by a kept folder: the parent does the (recursive) archiving, but
                // carry an inner folder's playbook-folder flag up to it.
                if (folder.IsPlaybookFolder) parent.IsPlaybookFolder = true;
            }

            // Files: drop any inside a kept folder (parent scan already includes them)
            List<ContentRootCandidate> keptFiles = files
                .Where(f => !keptFolders.Any(kept => IsUnder(f.Path, kept.Path)))
                .ToList();

            List<ContentRootEntry> roots = new List<ContentRootEntry>();
            // RootIds are 1-based and zero-padded to four digits ("0001", "0002"); folders are
            // numbered before files. Past 9999 the id simply grows wider.
            int n = 1;
            foreach (ContentRootCandidate c in keptFolders.Concat(keptFiles))
            {
                // IsFolder is rechecked on disk here rather than taken from the list it came from;
                // normally they agree.
                roots.Add(new ContentRootEntry
                {
                    RootId = n.ToString("0000"),
                    OriginalPath = c.Path,
                    IsFolder = Directory.Exists(c.Path),
                    DisplayName = string.IsNullOrWhiteSpace(c.DisplayName) ? Path.GetFileName(c.Path) : c.DisplayName,
                    GroupId = c.GroupId,
                    Category = c.Category,
                    IsPlaybookFolder = c.IsPlaybookFolder
                });
                n++;
            }

            return roots;
        }

        /// <summary>
        /// Adds every gathered content root to the open archive. The caller owns the
        /// archive and the final SaveChanges.
        /// </summary>
        public static void AddContentToArchive(
            ZipArchive archive,
            List<ContentRootEntry> roots,
            List<string> skippedFiles,
            IProgress<ArchiveProgress> progress,
            CancellationToken token)
        {
            // Materialize the complete file list up front so progress can be reported over
            // the total file count.
            List<(ContentRootEntry root, string filePath, string entryName)> fileList =
                new List<(ContentRootEntry root, string filePath, string entryName)>();
            // Entry names are built before any file is written, so a folder that vanishes or is
            // denied costs only its own root, recorded by folder path in skippedFiles.
            foreach (ContentRootEntry root in roots)
            {
                if (root.IsFolder)
                {
                    IEnumerable<string> found;
                    try { found = Directory.EnumerateFiles(root.OriginalPath, "*", SearchOption.AllDirectories).ToList(); }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        skippedFiles.Add(root.OriginalPath);
                        continue;
                    }

                    foreach (string filePath in found)
                    {
                        // OriginalPath has no trailing separator, so the substring starts at the
                        // separator that TrimStart removes; "C:\Lib\a\b.pptx" under "C:\Lib" gives
                        // "a\b.pptx".
                        string relative = filePath.Substring(root.OriginalPath.Length)
                            .TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                        fileList.Add((root, filePath, BuildEntryName(root.RootId, relative)));
                    }
                }
                else
                {
                    fileList.Add((root, root.OriginalPath, BuildEntryName(root.RootId, Path.GetFileName(root.OriginalPath))));
                }
            }

            int done = 0;

            foreach ((ContentRootEntry root, string filePath, string entryName) in fileList)
            {
                token.ThrowIfCancellationRequested();

                // Reported before the file is processed, so the last report is below 100 for any
                // non-empty list; e.g. 4 files report 0, 25, 50, 75.
                progress?.Report(new ArchiveProgress
                {
                    Percent = fileList.Count == 0 ? 100 : done * 100 / fileList.Count,
                    CurrentItem = filePath
                });

                try
                {
                    // Materialize a cloud-only placeholder before zipping, bounded; one
                    // that is still not ready in time is skipped rather than freezing.
                    if (OneDriveHelper.IsCloudOnly(filePath) &&
                        !OneDriveHelper.WaitForFileReady(filePath, CloudFileReadyTimeoutMs, 500))
                    {
                        skippedFiles.Add(filePath);
                        continue;
                    }

                    // Length is read before zipping so TotalBytes reflects the file as added;
                    // FileCount and TotalBytes only grow for files that actually made it in, and
                    // PlanRootMap relies on FileCount to ignore empty roots.
                    long fileLength = new FileInfo(filePath).Length;
                    archive.CreateEntryFromFile(filePath, entryName, CompressionLevel.Fastest);
                    root.FileCount++;
                    root.TotalBytes += fileLength;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is NotSupportedException)
                {
                    skippedFiles.Add(filePath);
                }
                // Counted for skipped and failed files too, keeping progress over the full list.
                done++;
            }
        }

        /// <summary>
        /// Resolves where each root will be extracted on the target machine — the single
        /// source of truth shared by <see cref="ExtractContent"/> and the conflict preview.
        /// Category overrides redirect the root into its own destination; files in the
        /// Other category go into a "Files" folder under the target root.
        /// </summary>
        internal static string PlanDestination(
            ContentRootEntry root,
            string targetRoot,
            IReadOnlyDictionary<string, string> categoryTargets)
        {
            // Category is normalized first so override lookups and the "Other" test use the
            // canonical key.
            string category = ArchiveContentCategories.Normalize(root.Category);

            string effectiveParent =
                categoryTargets != null && categoryTargets.TryGetValue(category, out string categoryOverride)
                && !string.IsNullOrWhiteSpace(categoryOverride)
                    ? categoryOverride
                    : targetRoot;

            if (root.IsFolder)
            {
                // Folder roots are named after their display name (made filename-safe), falling
                // back to the RootId; two roots with the same name plan the same path here and are
                // only separated by GetUniqueFolderPath during extraction.
                return Path.Combine(effectiveParent, FileHelper.MakeValidFileName(root.DisplayName ?? root.RootId, "_"));
            }

            // "Other" files always go under targetRoot\Files and ignore any category override,
            // unlike folders in the same category.
            string fileParent = category == "Other"
                ? Path.Combine(targetRoot, "Files")
                : effectiveParent;
            return Path.Combine(fileParent, FileHelper.MakeValidFileName(Path.GetFileName(root.OriginalPath), "_"));
        }

        /// <summary>
        /// The original-path → planned-destination map of every root that holds files,
        /// for conflict previews before extraction.
        /// </summary>
        internal static Dictionary<string, string> PlanRootMap(
            SettingsArchiveManifest manifest,
            string targetRoot,
            IReadOnlyDictionary<string, string> categoryTargets)
        {
            Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (ContentRootEntry root in manifest?.ContentRoots ?? new List<ContentRootEntry>())
            {
                // Roots with no archived files are left out, matching ExtractContent, which skips
                // roots without entries; the preview therefore never shows a root that would not
                // be installed.
                if (root.FileCount > 0 && !string.IsNullOrWhiteSpace(root.OriginalPath))
                    map[root.OriginalPath] = PlanDestination(root, targetRoot, categoryTargets);
            }
            return map;
        }

        /// <summary>
        /// Extracts every Content/{RootId}/ entry in the open archive to a mirrored
        /// {targetRoot}\{category-folder}\{name} location, returning original→actual paths.
        /// </summary>
        public static Dictionary<string, string> ExtractContent(
            ZipArchive archive,
            SettingsArchiveManifest manifest,
            string targetRoot,
            IReadOnlyDictionary<string, string> categoryTargets,
            IProgress<ArchiveProgress> progress,
            CancellationToken token)
        {
            return ExtractContent(archive, manifest, targetRoot, categoryTargets, null, null, progress, token);
        }

        /// <summary>
        /// Conflict-aware extraction. <paramref name="placements"/> may redirect a selected
        /// root into an existing folder (merge) or skip it; <paramref name="skippedFiles"/>
        /// collects files whose path is too long, so the install
        /// continues with partial content instead of dying mid-copy.
        /// </summary>
        internal static Dictionary<string, string> ExtractContent(
            ZipArchive archive,
            SettingsArchiveManifest manifest,
            string targetRoot,
            IReadOnlyDictionary<string, string> categoryTargets,
            IReadOnlyDictionary<string, ContentRootPlacement> placements,
            ICollection<string> skippedFiles,
            IProgress<ArchiveProgress> progress,
            CancellationToken token)
        {
            Dictionary<string, string> rootMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Entries with an empty Name are directory entries and are excluded; grouping by the
            // second path segment gives the RootId.
            Dictionary<string, List<ZipArchiveEntry>> entriesByRoot = archive.Entries
                .Where(e => e.FullName.StartsWith("Content/", StringComparison.OrdinalIgnoreCase)
                    && !string.IsNullOrEmpty(e.Name))
                .GroupBy(e => GetRootId(e.FullName))
                .ToDictionary(g => g.Key, g => g.ToList(), StringComparer.OrdinalIgnoreCase);

            // Progress covers only this archive's own Content/ entries
            int totalEntries = entriesByRoot.Values.Sum(list => list.Count);
            int done = 0;

            foreach (ContentRootEntry root in manifest.ContentRoots ?? new List<ContentRootEntry>())
            {
                // Only manifest roots are extracted; Content/ entries for ids missing from the
                // manifest are never written and also never advance done.
                if (!entriesByRoot.TryGetValue(root.RootId, out List<ZipArchiveEntry> entries) || entries.Count == 0) continue;

                ContentRootPlacement placement = null;
                // Placements are keyed by the archived original path; an empty string stands in
                // only to keep TryGetValue from receiving null.
                placements?.TryGetValue(root.OriginalPath ?? string.Empty, out placement);
                if (placement != null && placement.Skip)
                {
                    // Skipped roots still advance progress by their entry count so the percentage
                    // stays over the full total.
                    done += entries.Count;
                    continue;
                }

                string folderPrefix = "Content/" + root.RootId + "/";
                string finalPath = PlanDestination(root, targetRoot, categoryTargets);

                if (root.IsFolder)
                {
                    string folderDestPath;
                    // Merge uses the chosen folder as-is, so existing files there may be
                    // overwritten by the extraction; without merge a " (n)" suffix avoids a
                    // non-empty folder.
                    if (placement != null && !string.IsNullOrWhiteSpace(placement.DestinationFolder))
                        folderDestPath = placement.MergeIntoExisting
                            ? placement.DestinationFolder
                            : GetUniqueFolderPath(placement.DestinationFolder);
                    else
                        folderDestPath = GetUniqueFolderPath(finalPath);

                    foreach (ZipArchiveEntry entry in entries)
                    {
                        token.ThrowIfCancellationRequested();
                        progress?.Report(new ArchiveProgress
                        {
                            Percent = totalEntries == 0 ? 100 : done * 100 / totalEntries,
                            CurrentItem = entry.FullName
                        });

                        // Entry names under a folder root always start with folderPrefix, so this
                        // yields the path inside the root using '/' separators.
                        string relative = entry.FullName.Substring(folderPrefix.Length);
                        try
                        {
                            ZipHelper.SafeExtractEntry(entry, folderDestPath, relative);
                        }
                        catch (PathTooLongException) when (skippedFiles != null)
                        {
                            skippedFiles.Add(Path.Combine(folderDestPath, relative.Replace('/', Path.DirectorySeparatorChar)));
                        }
                        done++;
                    }

                    rootMap[root.OriginalPath] = folderDestPath;
                }
                else
                {
                    token.ThrowIfCancellationRequested();

                    // Windows cannot reliably open a path this long anyway — skip instead
                    // of throwing a PathTooLongException.
                    if (skippedFiles != null && PathLimits.IsFileTooLong(finalPath))
                    {
                        skippedFiles.Add(finalPath);
                        done += entries.Count;
                        continue;
                    }

                    string parentDir = Path.GetDirectoryName(finalPath);
                    // A file root holds exactly one entry under normal archives; only the first is
                    // extracted, yet all are counted as done.
                    ZipArchiveEntry entry = entries[0];
                    // A unique name avoids overwriting an existing file; rootMap records the
                    // actual name so later rewrites point at it.
                    string actualPath = FileHelper.GetUniqueFilePath(finalPath);
                    ZipHelper.SafeExtractEntry(entry, parentDir, Path.GetFileName(actualPath));
                    rootMap[root.OriginalPath] = actualPath;
                    done += entries.Count;
                }
            }

            return rootMap;
        }

        /// <summary>
        /// Rewrites the given settings tree from original paths to installed paths.
        /// </summary>
        public static void RewritePaths(Settings archived, IReadOnlyDictionary<string, string> rootMap)
        {
            if (archived == null || rootMap == null || rootMap.Count == 0) return;

            // Longest original path first, so a path under both "C:\Lib" and "C:\Lib\Sub" maps
            // through the more specific root.
            List<KeyValuePair<string, string>> orderedRoots = OrderRoots(rootMap);
            SettingsPathVisitor.Visit(archived, (path, kind) => MapPath(path, orderedRoots));
        }

        internal static List<KeyValuePair<string, string>> OrderRoots(IReadOnlyDictionary<string, string> rootMap)
        {
            return (rootMap ?? new Dictionary<string, string>())
                .OrderByDescending(kvp => kvp.Key.Length)
                .ToList();
        }

        /// <summary>
        /// Maps a single path through the (longest-root-first) map; exact matches and
        /// path-prefix matches ("{root}\...")
        /// are rewritten, everything else is returned unchanged.
        /// </summary>
        internal static string MapPath(string path, IReadOnlyList<KeyValuePair<string, string>> orderedRoots)
        {
            if (string.IsNullOrWhiteSpace(path)) return path;
            foreach (KeyValuePair<string, string> kvp in orderedRoots)
            {
                if (path.Equals(kvp.Key, StringComparison.OrdinalIgnoreCase))
                    return kvp.Value;
                // The remainder keeps its leading separator; "C:\Lib\a.pptx" with "C:\Lib" →
                // "D:\New" gives "D:\New\a.pptx".
                if (IsUnder(path, kvp.Key))
                    return kvp.Value + path.Substring(kvp.Key.Length);
            }
            return path;
        }

        /// <summary>
        /// Rewrites the installed playbooks' embedded file path tags from the archived
        /// locations to the installed ones.
        ///
        /// <para>
        /// The designated playbooks are exactly the folder content roots flagged IsPlaybookFolder
        /// that were installed. The WHOLE installed tree of each designated folder is walked
        /// recursively, and the file-type guard below keeps the sweep to playbook documents.
        /// A folder that cannot be enumerated, or a file that cannot be updated, is recorded
        /// as a failure.
        /// </para>
        /// </summary>
        public static void RewritePlaybookFileMetadata(
            SettingsArchiveManifest manifest,
            IReadOnlyDictionary<string, string> rootMap,
            List<string> failedFiles,
            IProgress<ArchiveProgress> progress,
            CancellationToken token)
        {
            if (rootMap == null || rootMap.Count == 0) return;

            List<KeyValuePair<string, string>> orderedRoots = OrderRoots(rootMap);

            // Only installed folder roots flagged as playbook folders are swept, using their
            // installed location from rootMap.
            List<string> playbookFolders = (manifest.ContentRoots ?? new List<ContentRootEntry>())
                .Where(r => r.IsPlaybookFolder && r.IsFolder && rootMap.ContainsKey(r.OriginalPath))
                .Select(r => rootMap[r.OriginalPath])
                .ToList();

            List<string> files = new List<string>();
            // The sweep covers the WHOLE installed tree of each designated playbooks folder (not
            // just its top level), so playbooks nested anywhere beneath it are found. Non-playbook
            // files are skipped by IsPlaybookDocument.
            foreach (string playbookDir in playbookFolders)
            {
                // A folder that cannot be enumerated is recorded once by its path and contributes
                // no files.
                try { files.AddRange(Directory.EnumerateFiles(playbookDir, "*", SearchOption.AllDirectories).Where(IsPlaybookDocument)); }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { failedFiles.Add(playbookDir); }
            }
            int done = 0;
            foreach (string filePath in files)
            {
                token.ThrowIfCancellationRequested();
                progress?.Report(new ArchiveProgress
                {
                    Percent = files.Count == 0 ? 100 : done * 100 / files.Count,
                    CurrentItem = "Updating playbook metadata: " + filePath
                });

                try
                {
                    // Each document's embedded path tags go through the same longest-root-first
                    // mapping as the settings, so both end up consistent.
                    PlaybookFileMetadataRewriter.UpdateFilePathTags(
                        filePath,
                        path => MapPath(path, orderedRoots));
                }
                catch
                {
                    // A playbook that can't be updated (e.g. locked) just keeps its archived path
                    failedFiles.Add(filePath);
                }
                done++;
            }
        }

        private static bool IsPlaybookDocument(string filePath)
        {
            string ext = Path.GetExtension(filePath);
            return string.Equals(ext, ".pptx", StringComparison.OrdinalIgnoreCase)
                || string.Equals(ext, ".vsdx", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Sums the on-disk size of every content root for a given set of groups. Uses the same
        /// dedup logic as the actual backup so the estimate is accurate.
        /// </summary>
        public static long EstimateSize(Settings live, ISet<string> groupIds, IEnumerable<ContentRootCandidate> extraCandidates, out int fileCount)
        {
            long total = 0;
            fileCount = 0;

            foreach (ContentRootEntry root in CollectRoots(live, groupIds, extraCandidates))
            {
                try
                {
                    if (root.IsFolder)
                    {
                        foreach (string f in Directory.EnumerateFiles(root.OriginalPath, "*", SearchOption.AllDirectories))
                        {
                            // The estimate counts every file on disk, including ones the backup
                            // might later skip (cloud timeout, locked); it can exceed the archive.
                            total += new FileInfo(f).Length;
                            fileCount++;
                        }
                    }
                    else
                    {
                        total += new FileInfo(root.OriginalPath).Length;
                        fileCount++;
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { /* size is an estimate only */ }
            }

            return total;
        }

        private static string BuildEntryName(string rootId, string relativePath)
        {
            // Zip entries use '/' separators regardless of platform; GetRootId and the prefix in
            // ExtractContent depend on this layout.
            return "Content/" + rootId + "/" + relativePath.Replace(Path.DirectorySeparatorChar, '/');
        }

        private static string GetRootId(string entryFullName)
        {
            string[] parts = entryFullName.Split('/');
            // Index 1 is the segment after "Content/"; a name with no '/' maps to the empty id.
            return parts.Length > 1 ? parts[1] : string.Empty;
        }

        /// <summary>
        /// True when <paramref name="path"/> lies strictly inside <paramref name="folder"/>
        /// (directory-boundary aware: "C:\Foo" is not under "C:\Foobar").
        /// </summary>
        internal static bool IsUnder(string path, string folder)
        {
            // The separator check at index folder.Length needs folder without a trailing
            // separator; an equal-length path is never "under".
            return path.Length > folder.Length
                && path.StartsWith(folder, StringComparison.OrdinalIgnoreCase)
                && (path[folder.Length] == Path.DirectorySeparatorChar
                    || path[folder.Length] == Path.AltDirectorySeparatorChar);
        }

        /// <summary>A folder that exists and holds at least one entry.</summary>
        internal static bool IsNonEmptyFolder(string path)
        {
            try
            {
                return !string.IsNullOrWhiteSpace(path) && Directory.Exists(path) && Directory.EnumerateFileSystemEntries(path).Any();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // On an access error the folder is treated as occupied so nothing gets merged into
                // it by mistake.
                return true; // can't prove it's empty — assume it is not
            }
        }

        /// <summary>
        /// <paramref name="proposedPath"/> if no non-empty folder exists there, otherwise
        /// " (2)", " (3)"… appended.
        /// </summary>
        internal static string GetUniqueFolderPath(string proposedPath)
        {
            // An existing but empty folder is reused as-is.
            if (!Directory.Exists(proposedPath) || !Directory.EnumerateFileSystemEntries(proposedPath).Any())
                return proposedPath;

            int n = 2;
            string candidate;
            do
            {
                // Suffix counting starts at 2: "Lib" becomes "Lib (2)", then "Lib (3)"; an empty
                // candidate folder is accepted.
                candidate = string.Format("{0} ({1})", proposedPath, n);
                n++;
            } while (Directory.Exists(candidate) && Directory.EnumerateFileSystemEntries(candidate).Any());

            return candidate;
        }
    }
}
