/*
 * Compares an archive's libraries and Play Wizard keys with the local settings before a merge
 * restore, and lists each clash for the user to resolve. It first predicts the restored paths by
 * cloning the archived settings and running the same root rewrite and path heal that Prepare runs,
 * so comparisons use final paths rather than archived ones. Each clash records its reasons,
 * whether overwriting is possible, and a rename suggestion that collides with nothing else. Only
 * the clone is rewritten; the inspection's settings and the live settings are read, not changed.
 */
using MileNor.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Playbook.Archive
{
    /// <summary>
    /// Pre-flight comparison between an archive's Libraries/Play Wizards and the local settings. Any incoming
    /// library whose name or planned path already exists locally (or whose target content folder is not empty),
    /// and any Play Wizard key that already exists, becomes a conflict defaulting to <see cref="MergeResolution.AddAsNew"/>.
    /// </summary>
    internal static class SettingsMergePlanner
    {
        /// <summary>
        /// Returns an empty list when the inspection, its archived settings, its manifest or the
        /// options are missing, so callers can treat "no conflicts" and "nothing to plan" alike.
        /// </summary>
        public static List<LibraryMergeConflict> Plan(SettingsArchiveInspection inspection, Settings live, SettingsArchiveImportOptions options)
        {
            var conflicts = new List<LibraryMergeConflict>();

            var archived = inspection?.ArchivedCurrent;
            var manifest = inspection?.Manifest;
            if (archived == null || manifest == null || options == null) return conflicts;

            // A null selection becomes empty, which skips both the library and the config
            // sections.
            var selected = options.SelectedGroupIds ?? new HashSet<string>();
            // Same condition Prepare uses to decide on extraction; without a move, the root map is
            // empty and paths are compared after healing only.
            var needsMove = manifest.IsDeepArchive && !options.KeepOriginalLocations && !string.IsNullOrWhiteSpace(options.ContentTargetRoot);
            var rootMap = needsMove
                ? ContentArchiver.PlanRootMap(manifest, options.ContentTargetRoot, options.CategoryTargetRoots)
                : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Same heal the Restore step's Prepare() will apply (RewritePaths moves archived content to
            // their target locations, then SettingsPathHealer fixes any remaining unmappable source-user
            // prefixes) — compare what the restore would actually produce, not the raw archived paths.
            var archivedForPreview = SettingsArchiveGroups.JsonClone(archived);
            // The root map is planned from the manifest rather than produced by extraction, so
            // nothing is written to disk while previewing.
            if (needsMove) ContentArchiver.RewritePaths(archivedForPreview, rootMap);
            // A throwaway result is passed because only the healed paths matter here, not the
            // counts.
            SettingsPathHealer.Heal(archivedForPreview, manifest.SourceUser, new SettingsPathHealResult());

            // ── Libraries ───────────────────────────────────────────────────
            if (selected.Contains("Libraries") && archived.Libraries?.Libraries != null)
            {
                foreach (var kvp in archived.Libraries.Libraries)
                {
                    var folderType = kvp.Key;
                    var incomingList = kvp.Value;
                    // Empty or null lists for a folder type cannot clash and are skipped.
                    if (incomingList == null || incomingList.Count == 0) continue;

                    // Aligned to the preview clone — plannedPath below must already be healed/rewritten.
                    List<JALRITECLibrary> archivedPreviewList = null;
                    // The preview list is matched by index below, which relies on the clone
                    // keeping each list's order.
                    archivedForPreview.Libraries?.Libraries?.TryGetValue(folderType, out archivedPreviewList);
                    // A folder type missing locally compares against an empty list, so only the
                    // non-empty-folder reason can arise.
                    var liveList = live?.Libraries?[folderType] ?? new List<JALRITECLibrary>();
                    Log($"[SettingsArchive] Merge plan {folderType}: backup [{string.Join(", ", incomingList.Select(l => l?.Name))}] vs local [{string.Join(", ", liveList.Select(l => l?.Name))}].");

                    // Taken so each rename-on-add suggestion doesn't collide with an earlier suggestion
                    // or an existing local library of the same name.
                    var usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    // Incoming names are reserved too, so a suggestion such as "Drills (2)" cannot
                    // take the name of another library in the same backup.
                    foreach (var t in liveList.Select(l => l.Name).Concat(incomingList.Select(l => l?.Name)))
                        if (!string.IsNullOrWhiteSpace(t)) usedNames.Add(t.Trim());

                    for (int i = 0; i < incomingList.Count; i++)
                    {
                        var incoming = incomingList[i];
                        if (incoming == null || string.IsNullOrWhiteSpace(incoming.Name)) continue;

                        // A missing LibraryType is treated as "Local"; only local libraries take
                        // part in path checks and root lookups.
                        var isLocal = string.IsNullOrEmpty(incoming.LibraryType) || incoming.LibraryType == "Local";
                        var originalPath = isLocal && !string.IsNullOrWhiteSpace(incoming.Path) ? incoming.Path : null;
                        // Uses the rewritten and healed path at the same index when the preview
                        // list has it, otherwise the raw archived path.
                        var plannedPath = archivedPreviewList != null && i < archivedPreviewList.Count && archivedPreviewList[i] != null ? archivedPreviewList[i].Path : incoming.Path;

                        var existingByName = liveList.FirstOrDefault(l => LibrarySatellites.NameEquals(l.Name, incoming.Name));
                        var existingByPath = isLocal && !string.IsNullOrWhiteSpace(plannedPath)
                            ? liveList.FirstOrDefault(l => LibrarySatellites.PathEquals(l.Path, plannedPath)) : null;

                        // Set when the library folder itself was archived as a content root. This
                        // key is then reported as the incoming original path instead of the
                        // library's own path.
                        var contentTargetRoot = originalPath == null
                            ? null : rootMap.Keys.FirstOrDefault(k => LibrarySatellites.PathEquals(k, originalPath));
                        var isContentRoot = contentTargetRoot != null;
                        // For a library that is not itself a root, this finds the content root
                        // whose folder contains its path, if any.
                        var boundRoot = isContentRoot || originalPath == null
                            ? null : rootMap.Keys.FirstOrDefault(k => LibrarySatellites.IsUnder(originalPath, k));
                        // Checked only for libraries that are content roots: the reason is raised
                        // when the planned folder already holds something.
                        var folderExistsButEmpty = isContentRoot && ContentArchiver.IsNonEmptyFolder(plannedPath);

                        var reasons = MergeConflictReasons.None;
                        if (existingByName != null) reasons |= MergeConflictReasons.NameMatch;
                        if (existingByPath != null) reasons |= MergeConflictReasons.PathMatch;
                        if (folderExistsButEmpty) reasons |= MergeConflictReasons.FolderExists;
                        // Libraries with no matching name, no matching path and no occupied folder
                        // are restored without asking.
                        if (reasons == MergeConflictReasons.None) continue;

                        // Overwriting is refused only when the name matches one local library and
                        // the path matches a different one, because no single local entry could
                        // then be replaced.
                        var canOverwrite = existingByName == null || existingByPath == null || ReferenceEquals(existingByName, existingByPath);

                        // The editable name the user can change before taking Add as new.
                        string newName = null;
                        // A rename is suggested only for name clashes. With "Drills" and "Drills
                        // (2)" already used, the suggestion is "Drills (3)", and it is reserved so
                        // later suggestions skip it.
                        if (existingByName != null) { newName = UniqueName(incoming.Name.Trim(), usedNames); usedNames.Add(newName); }

                        conflicts.Add(new LibraryMergeConflict
                        {
                            FolderType = folderType,
                            DisplayCategory = DisplayCategory(folderType),
                            Incoming = incoming,
                            IncomingName = incoming.Name.Trim(),
                            IncomingOriginalPath = contentTargetRoot ?? originalPath,
                            PlannedPath = plannedPath,
                            ExistingByName = existingByName,
                            ExistingByPath = existingByPath,
                            Reasons = reasons,
                            CanOverwrite = canOverwrite,
                            IsContentRoot = isContentRoot,
                            BoundToRootPath = boundRoot,
                            Resolution = MergeResolution.AddAsNew,
                            NewName = newName
                        });
                    }
                }
            }

            // ── Play Wizards (Configs) ──────────────────────────────────────
            // Any key that already exists locally is a conflict.
            if (selected.Contains("PlayEditor") && archived.Configs != null && live?.Configs != null && live.Configs.Count > 0)
            {
                // This section runs only when local configs exist. Both local and incoming keys
                // are reserved so suggested names avoid all of them.
                var configUsedNames = new HashSet<string>(live.Configs.Keys.Concat(archived.Configs.Keys), StringComparer.OrdinalIgnoreCase);

                foreach (var key in archived.Configs.Keys.ToList())
                {
                    // Matching goes through NameEquals rather than the dictionary lookup, so a key
                    // that matches only in a looser way still counts as a clash.
                    if (string.IsNullOrWhiteSpace(key) || !live.Configs.Keys.Any(k => LibrarySatellites.NameEquals(k, key))) continue;

                    // Every config clash gets a rename suggestion, since a key clash is always a
                    // name match.
                    var newName = UniqueName(key.Trim(), configUsedNames);
                    configUsedNames.Add(newName);

                    conflicts.Add(new LibraryMergeConflict
                    {
                        FolderType = "Configs",
                        DisplayCategory = "Play Wizards",
                        IncomingName = key.Trim(),
                        Reasons = MergeConflictReasons.NameMatch,
                        CanOverwrite = true,
                        Resolution = MergeResolution.AddAsNew,
                        NewName = newName
                    });
                }
            }

            // The order is libraries first, then configs, following the enumeration order of each
            // dictionary.
            return conflicts;
        }

        private static void Log(string message)
        {
            // Errors from the message service are swallowed so that logging can never abort the
            // plan.
            try { MileNor.Core.ServiceRegistry.MessageService?.HandleInformation(message); } catch { }
        }

        /// <summary>
        /// Never returns the name unchanged: it tries " (2)", " (3)" and so on until the set lacks
        /// the candidate. Case sensitivity comes from the set's comparer; both callers here ignore
        /// case.
        /// </summary>
        internal static string UniqueName(string name, ISet<string> usedNames)
        {
            int suffix = 2;
            string candidate;
            do
            {
                candidate = $"{name} ({suffix})";
                suffix++;
            } while (usedNames.Contains(candidate));
            return candidate;
        }

        /// <summary>Canonical content categories keep their display title; non-canonical folder types keep their raw identifier.</summary>
        private static string DisplayCategory(string folderType)
            => ArchiveContentCategories.Normalize(folderType) == "Other" ? folderType : ArchiveContentCategories.DisplayName(folderType);
    }
}
