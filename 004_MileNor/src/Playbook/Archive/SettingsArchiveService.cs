/*
 * Writes and restores settings backups as zip files. Export clones only the selected groups from
 * the live settings, and optionally from the other host's settings file, then optionally adds
 * content files and writes the manifest last. Restore has three steps that must run in order.
 * Inspect reads the manifest and the archived settings. Prepare extracts content and rewrites and
 * heals paths in those archived copies. Apply then copies the selected groups into the live
 * settings and the other host's file. The group definitions below drive all copying, each pairing
 * a group id with copy and merge delegates.
 */
using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Models;
using MileNor.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;

namespace MileNor.Playbook.Archive
{
    /// <summary>
    /// Progress report passed to the content archiver during deep export, extraction and metadata
    /// rewrite.
    /// </summary>
    public class ArchiveProgress
    {
        public int Percent { get; set; }

        public string CurrentItem { get; set; }
    }

    /// <summary>
    /// Export/import facade for the Playbook "Backup Settings" / "Restore Settings" commands.
    /// </summary>
    public class SettingsArchiveService
    {
        /// <summary>
        /// Indented output is used only for the manifest; settings entries are serialized with
        /// default options.
        /// </summary>
        private static readonly System.Text.Json.JsonSerializerOptions _manifestJsonOptions = new System.Text.Json.JsonSerializerOptions { WriteIndented = true };

        public static SettingsArchiveManifest ReadManifest(string archiveFilePath)
        {
            using (var archive = ZipFile.OpenRead(archiveFilePath))
            {
                var manifestJson = ZipHelper.ReadTextEntry(archive, SettingsArchiveManifest.ManifestEntryName);
                // A missing or empty manifest entry yields null, and Inspect treats null as "not a
                // settings backup".
                return string.IsNullOrEmpty(manifestJson) ? null : System.Text.Json.JsonSerializer.Deserialize<SettingsArchiveManifest>(manifestJson);
            }
        }

        /// <summary>
        /// Builds the whole zip at ArchiveFilePath and returns the manifest it wrote, including any
        /// skipped-file list filled during the content pass.
        /// </summary>
        public SettingsArchiveManifest Export(SettingsArchiveExportOptions options, IProgress<ArchiveProgress> progress, CancellationToken token)
        {
            var settings = Settings.Default;
            var currentOfficeType = AddInSettings.OfficeType;
            // Exactly two hosts are known, so the "other" host is whichever one is not running
            // now.
            var otherHost = GetOtherHost(currentOfficeType);

            var manifest = new SettingsArchiveManifest
            {
                AppVersion = ServiceRegistry.AddInEnvironment.AppVersion,
                SourceMachine = Environment.MachineName,
                SourceUser = Environment.UserName,
                CreatedUtc = DateTime.UtcNow,
                SourceHost = currentOfficeType,
                IsDeepArchive = options.DeepArchive,
                IncludedGroupIds = SettingsArchiveGroups.All.Where(g => options.SelectedGroupIds.Contains(g.Id)).Select(g => g.Id).ToList()
            };

            // Serializes a filtered clone instead of the live object, so groups that were not
            // selected never reach the archive.
            var currentClone = BuildFilteredClone(settings, options.SelectedGroupIds);

            Settings otherClone = null;
            // The other host is only included when its settings file exists and loads. Otherwise
            // IncludesOtherHost stays false, and import will then never look for that entry.
            if (options.IncludeOtherHost && File.Exists(Settings.GetHostSettingsFilePath(otherHost)))
            {
                var otherSettings = Settings.LoadHostSettings(otherHost);
                if (otherSettings != null)
                {
                    otherClone = BuildFilteredClone(otherSettings, options.SelectedGroupIds);
                    manifest.IncludesOtherHost = true;
                }
            }

            // Roots are collected before the zip is opened so the entries can be written in one
            // pass. The counts in each root are filled in later by AddContentToArchive.
            if (options.DeepArchive)
            {
                manifest.ContentRoots = ContentArchiver.CollectRoots(settings, options.SelectedGroupIds, options.PlaybookFolderCandidates);
                ServiceRegistry.MessageService.HandleInformation($"[SettingsArchive] Deep backup: {manifest.ContentRoots.Count} content root(s) collected.");
            }

            // FileMode.Create truncates anyway; removing the old file first means a failed run
            // cannot leave a stale backup under the same name.
            FileHelper.SafeDeleteFile(options.ArchiveFilePath);

            try
            {
                using (var fileStream = new FileStream(options.ArchiveFilePath, FileMode.Create))
                using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Create))
                {
                    // The current host's block is always written, even when no groups are
                    // selected; Inspect depends on this entry being present.
                    ZipHelper.WriteTextEntry(archive, SettingsArchiveManifest.SettingsEntryName(currentOfficeType), System.Text.Json.JsonSerializer.Serialize(currentClone));

                    if (otherClone != null)
                    {
                        ZipHelper.WriteTextEntry(archive, SettingsArchiveManifest.SettingsEntryName(otherHost), System.Text.Json.JsonSerializer.Serialize(otherClone));
                    }

                    if (options.DeepArchive)
                    {
                        // Adds content files and appends any file it could not read to
                        // manifest.SkippedFiles, so this must run before the manifest entry is
                        // serialized.
                        ContentArchiver.AddContentToArchive(archive, manifest.ContentRoots, manifest.SkippedFiles, progress, token);
                        ServiceRegistry.MessageService.HandleInformation($"[SettingsArchive] Deep backup: {manifest.ContentRoots.Sum(r => r.FileCount)} file(s) archived, {manifest.SkippedFiles.Count} skipped.");
                    }

                    // Written last so SkippedFiles and the per-root counts reflect what was
                    // actually archived.
                    ZipHelper.WriteTextEntry(archive, SettingsArchiveManifest.ManifestEntryName, System.Text.Json.JsonSerializer.Serialize(manifest, _manifestJsonOptions));
                }
            }
            catch
            {
                // Any failure, including cancellation from the content pass, deletes the partial
                // zip before the exception is rethrown.
                FileHelper.SafeDeleteFile(options.ArchiveFilePath);
                throw;
            }

            return manifest;
        }

        /// <summary>
        /// Inspects the archive, then (for deep backups) extracts archived content files and rewrites absolute
        /// paths inside every archived Settings block (<see cref="ContentArchiver.RewritePaths"/>), then heals any
        /// remaining absolute path whose embedded username doesn't match the current machine
        /// (<see cref="SettingsPathHealer"/>). <see cref="Settings.Default"/> is not touched until <see cref="Apply"/>.
        /// </summary>
        public SettingsArchivePrepared Prepare(SettingsArchiveImportOptions options, IProgress<ArchiveProgress> progress, CancellationToken token)
        {
            // Convenience overload that inspects and prepares in one call, reading the zip again
            // for the settings blocks.
            return Prepare(options, Inspect(options), progress, token);
        }

        /// <summary>
        /// Reads just the manifest + the two per-host <see cref="Settings"/> blocks out of the archive — no
        /// Settings.Default mutation, no content extraction. The result can be reused in
        /// <see cref="Prepare(SettingsArchiveImportOptions, SettingsArchiveInspection, IProgress{ArchiveProgress}, CancellationToken)"/>.
        /// </summary>
        public SettingsArchiveInspection Inspect(SettingsArchiveImportOptions options)
        {
            // A manifest already read by the caller is reused; otherwise it is read from the file
            // here.
            var manifest = options.Manifest ?? ReadManifest(options.ArchiveFilePath);
            if (manifest == null) throw new InvalidDataException("The selected file is not a JALRITEC settings backup.");

            // Only backups from a newer schema are refused; older schema versions pass through
            // unchanged.
            if (manifest.SchemaVersion > SettingsArchiveManifest.CurrentSchemaVersion)
            {
                throw new InvalidDataException("This backup was created by a newer version of MileNor. Please update before restoring it.");
            }

            var currentOfficeType = AddInSettings.OfficeType;
            var otherHost = GetOtherHost(currentOfficeType);

            using (var archive = ZipFile.OpenRead(options.ArchiveFilePath))
            {
                // The current host's block is looked up first; if it is missing, the block of the
                // host that made the backup is used. For example, a backup made on "vis" and
                // restored on "ppt" falls back to "Settings/settings.vis.json".
                var inspection = new SettingsArchiveInspection
                {
                    Manifest = manifest,
                    ArchivedCurrent = ReadArchivedSettings(archive, currentOfficeType, manifest.SourceHost)
                };

                // A zip with a manifest but no usable settings block is rejected here, before any
                // restore work starts.
                if (inspection.ArchivedCurrent == null)
                {
                    throw new InvalidDataException("The backup file does not contain any settings.");
                }

                // The other host's block is read only when the user asked for it and the manifest
                // says it was written, and it is read without any fallback.
                if (options.ApplyOtherHost && manifest.IncludesOtherHost)
                {
                    inspection.ArchivedOther = ReadArchivedSettings(archive, otherHost);
                }

                return inspection;
            }
        }

        public SettingsArchivePrepared Prepare(SettingsArchiveImportOptions options, SettingsArchiveInspection inspection, IProgress<ArchiveProgress> progress, CancellationToken token)
        {
            // Everything below works on the inspection's archived Settings objects, which the
            // prepared result shares rather than copies.
            var manifest = inspection.Manifest;

            var prepared = new SettingsArchivePrepared
            {
                ArchivedCurrent = inspection.ArchivedCurrent,
                ArchivedOther = inspection.ArchivedOther
            };

            var isMerge = options.Mode == SettingsRestoreMode.Merge;
            // Library resolutions change the archived blocks before paths are rewritten, so
            // renamed or skipped libraries are handled by the later steps.
            if (isMerge && options.MergeResolutions != null)
            {
                options.MergeResolutions.ApplyTo(prepared.ArchivedCurrent);
                options.MergeResolutions.ApplyTo(prepared.ArchivedOther);
            }

            // Content is extracted only for deep backups going to a new target root; when original
            // locations are kept, paths stay as archived and only healing applies.
            if (manifest.IsDeepArchive && !options.KeepOriginalLocations && !string.IsNullOrEmpty(options.ContentTargetRoot))
            {
                using (var archive = ZipFile.OpenRead(options.ArchiveFilePath))
                {
                    // Root placements from the merge dialog are passed only in Merge mode. The
                    // returned map links each original root to its new location, and Apply later
                    // saves it as path mappings.
                    prepared.RootMap = ContentArchiver.ExtractContent(archive, manifest, options.ContentTargetRoot, options.CategoryTargetRoots,
                        isMerge ? options.MergeResolutions?.RootPlacements : null, prepared.SkippedContentFiles, progress, token);
                }

                // Rewrites the archived blocks rather than the live settings, so a cancelled
                // restore leaves the live state untouched.
                ContentArchiver.RewritePaths(prepared.ArchivedCurrent, prepared.RootMap);
                if (prepared.ArchivedOther != null)
                {
                    ContentArchiver.RewritePaths(prepared.ArchivedOther, prepared.RootMap);
                }

                // Rewrites metadata inside extracted playbook files using the same root map; files
                // that fail are listed for the Apply report.
                ContentArchiver.RewritePlaybookFileMetadata(manifest, prepared.RootMap, prepared.MetadataFailedFiles, progress, token);
            }

            // Heal any remaining absolute paths whose embedded source username doesn't match this machine's
            // current user — each host block separately, sharing one result.
            SettingsPathHealer.Heal(prepared.ArchivedCurrent, manifest.SourceUser, prepared.HealResult);
            // Both host blocks add to the same HealResult, so HealedCount, the unresolved paths
            // and the suggested mappings cover the whole backup.
            if (prepared.ArchivedOther != null)
            {
                SettingsPathHealer.Heal(prepared.ArchivedOther, manifest.SourceUser, prepared.HealResult);
            }

            // The last cancellation point before Apply; nothing has been saved to disk as settings
            // yet.
            token.ThrowIfCancellationRequested();

            return prepared;
        }

        /// <summary>
        /// Mutates and saves the live settings, then the other host's file. These are the only
        /// steps of a restore that persist settings.
        /// </summary>
        public void Apply(SettingsArchivePrepared prepared, SettingsArchiveImportOptions options)
        {
            // Groups not in SelectedGroupIds keep their live values; in Merge mode, groups that
            // have a Merge delegate combine instead of overwrite.
            ApplyGroups(prepared.ArchivedCurrent, Settings.Default, options.SelectedGroupIds, options.Mode);
            // Both the extraction root map and the healer's suggestions are kept as path mappings,
            // so paths outside the restored settings can still be translated later.
            MergePathMappings(Settings.Default, prepared.RootMap, prepared.HealResult.SuggestedMappings);
            ApplyNotifyEmailOverride(Settings.Default, options.NotifyEmailOverride);

            // Saved before change notifications go out, so listeners reading settings see the
            // restored state.
            Settings.Default.Save();

            // Notifies every library folder type now present, not only the ones that changed.
            if (options.SelectedGroupIds.Contains("Libraries"))
            {
                foreach (var folderType in Settings.Default.Libraries.Libraries.Keys.ToList())
                {
                    Settings.Default.NotifyLibraryChanged(folderType);
                }
            }

            if (prepared.ArchivedOther != null)
            {
                var otherHost = GetOtherHost(AddInSettings.OfficeType);
                // If the other host has no readable settings, a fresh Settings receives the
                // selected groups, and the result creates that host's file.
                var otherSettings = Settings.LoadHostSettings(otherHost) ?? new Settings();
                ApplyGroups(prepared.ArchivedOther, otherSettings, options.SelectedGroupIds, options.Mode);
                MergePathMappings(otherSettings, prepared.RootMap, prepared.HealResult.SuggestedMappings);
                ApplyNotifyEmailOverride(otherSettings, options.NotifyEmailOverride);
                // Written directly as JSON to the host file path, because the other host's
                // settings are not the live Settings.Default instance.
                FileHelper.WriteAllTextWithRetry(Settings.GetHostSettingsFilePath(otherHost), System.Text.Json.JsonSerializer.Serialize(otherSettings));
            }
        }

        /// <summary>
        /// Copies <paramref name="source"/>'s values into a fresh <see cref="Settings"/> using only
        /// the groups in <paramref name="groupIds"/>, so the result can be serialized on its own.
        /// </summary>
        internal static Settings BuildFilteredClone(Settings source, ISet<string> groupIds)
        {
            // Uses the same group copy delegates as restore, so export and import agree on what
            // belongs to each group.
            var clone = new Settings();
            ApplyGroups(source, clone, groupIds, SettingsRestoreMode.Replace);
            return clone;
        }

        /// <summary>
        /// Follows the order of SettingsArchiveGroups.All, not the order of groupIds; ids that
        /// match no group definition are ignored.
        /// </summary>
        internal static void ApplyGroups(Settings source, Settings target, ISet<string> groupIds, SettingsRestoreMode mode = SettingsRestoreMode.Replace)
        {
            foreach (var group in SettingsArchiveGroups.All)
            {
                if (!groupIds.Contains(group.Id)) continue;

                // Merge mode only changes behaviour for groups that define Merge; all others are
                // copied over the target as in Replace mode.
                if (mode == SettingsRestoreMode.Merge && group.Merge != null)
                {
                    group.Merge(source, target);
                }
                else
                {
                    group.Copy(source, target);
                }
            }
        }

        /// <summary>
        /// Returns null when neither entry exists; fallbackHost is tried only if it is non-empty.
        /// </summary>
        private static Settings ReadArchivedSettings(ZipArchive archive, string host, string fallbackHost = null)
        {
            var json = ZipHelper.ReadTextEntry(archive, SettingsArchiveManifest.SettingsEntryName(host));
            if (json == null && !string.IsNullOrEmpty(fallbackHost))
            {
                json = ZipHelper.ReadTextEntry(archive, SettingsArchiveManifest.SettingsEntryName(fallbackHost));
            }

            return json == null ? null : System.Text.Json.JsonSerializer.Deserialize<Settings>(json);
        }

        /// <summary>
        /// Appends each mapping pair not already present in target.PathMappings. Because additions
        /// are checked one by one, repeats within the incoming list are also added only once.
        /// </summary>
        internal static void MergePathMappings(Settings target, Dictionary<string, string> rootMap, IEnumerable<RootPathMapping> extraMappings = null)
        {
            var rootMappings = (rootMap ?? new Dictionary<string, string>())
                .Select(kvp => new RootPathMapping { SourceRoot = kvp.Key, NewRoot = kvp.Value })
                .Concat(extraMappings ?? System.Linq.Enumerable.Empty<RootPathMapping>())
                .ToList();

            // With nothing to add, a null PathMappings list stays null instead of becoming an
            // empty list.
            if (rootMappings.Count == 0) return;

            if (target.PathMappings == null) target.PathMappings = new List<RootPathMapping>();

            foreach (var mapping in rootMappings)
            {
                // A mapping counts as a duplicate only when both the source and new roots match,
                // ignoring case; the same source with a different new root is still added.
                var duplicate = target.PathMappings.Any(m =>
                    string.Equals(m.SourceRoot, mapping.SourceRoot, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(m.NewRoot, mapping.NewRoot, StringComparison.OrdinalIgnoreCase));

                if (!duplicate)
                {
                    target.PathMappings.Add(new RootPathMapping { SourceRoot = mapping.SourceRoot, NewRoot = mapping.NewRoot });
                }
            }
        }

        private static void ApplyNotifyEmailOverride(Settings target, string notifyEmail)
        {
            // Null, empty or whitespace leaves every exported address as it was.
            if (string.IsNullOrWhiteSpace(notifyEmail)) return;

            notifyEmail = notifyEmail.Trim();
            // Only service settings blocks that exist are updated; none are created just to hold
            // the address.
            if (target.HudlSettings != null) target.HudlSettings.NotifyEmail = notifyEmail;
            if (target.QwikCutSettings != null) target.QwikCutSettings.NotifyEmail = notifyEmail;
            if (target.CatapultSettings != null) target.CatapultSettings.NotifyEmail = notifyEmail;
        }

        /// <summary>
        /// Any value other than "ppt" maps to "ppt", so "vis" gives "ppt" and "ppt" gives "vis".
        /// </summary>
        private static string GetOtherHost(string currentHost) => currentHost == "ppt" ? "vis" : "ppt";
    }

    /// <summary>
    /// Defines one selectable group of settings: how to copy or merge it between Settings objects,
    /// how to tell whether it has data and licensing, and which content roots it references.
    /// </summary>
    public class SettingsGroupDefinition
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        /// <summary>Parent group in the group tree. Null = top-level.</summary>
        public string ParentId { get; set; }

        public bool CheckedByDefault { get; set; } = true;

        /// <summary>
        /// Called with (source, target) and expected to overwrite the target's part of this group;
        /// used for export clones and for Replace restores.
        /// </summary>
        public System.Action<Settings, Settings> Copy { get; set; }

        /// <summary>Restore alternative used in Merge mode — null falls back to <see cref="Copy"/>.</summary>
        public System.Action<Settings, Settings> Merge { get; set; }

        /// <summary>
        /// Reports whether a Settings object has anything stored for this group.
        /// </summary>
        public System.Func<Settings, bool> HasData { get; set; }

        /// <summary>
        /// Takes no settings argument, so licensing depends only on the running installation.
        /// </summary>
        public System.Func<bool> IsLicensed { get; set; }

        /// <summary>Optional enumerator of the content roots this group references.</summary>
        public System.Func<Settings, IEnumerable<ContentRootCandidate>> GetContentRoots { get; set; }
    }

    /// <summary>
    /// A content-root candidate collected from a <see cref="SettingsGroupDefinition.GetContentRoots"/> extractor.
    /// </summary>
    public class ContentRootCandidate
    {
        /// <summary>Absolute path read out of the relevant Settings block.</summary>
        public string Path { get; set; }

        /// <summary>
        /// For playbook folders, the options class fills this with the folder's last path segment.
        /// </summary>
        public string DisplayName { get; set; }

        public string GroupId { get; set; }

        public string Category { get; set; }

        public bool IsPlaybookFolder { get; set; }
    }
}
