using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;

namespace MileNor.Core.Indexing
{
    /// <summary>
    /// Keeps the play library index current while the add-in is running: a presentation
    /// or drawing saved into a configured library schedules an index refresh.
    /// </summary>
    /// <remarks>
    /// <list type="bullet">
    /// <item>everything is best-effort and swallows its own exceptions — a platform save
    /// event must never fail because indexing could not react to it;</item>
    /// <item>the common case (the file is not under a configured library) does no work
    /// beyond reading settings;</item>
    /// <item>when any path is a URL, resolving it to a local path
    /// (<c>OneDriveHelper.ToLocalPath</c>) is deferred to a worker task
    /// (see <see cref="Schedule"/>).</item>
    /// </list>
    /// </remarks>
    public static class PlayIndexChanges
    {
        /// <summary>
        /// File extensions that can hold plays.
        /// </summary>
        private static readonly HashSet<string> PlayExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".pptx", ".vsdx"
        };

        /// <summary>
        /// One file was saved. No-op unless the file is a play file and lies
        /// under a configured library.
        /// </summary>
        public static void FileChanged(string path)
        {
            FilesChanged(new[] { path });
        }

        /// <summary>Several saved files.</summary>
        public static void FilesChanged(IEnumerable<string> paths)
        {
            FilesChanged(paths, null);
        }

        /// <summary>
        /// As above, with an explicit delay passed on to the index refresh.
        /// </summary>
        public static void FilesChanged(IEnumerable<string> paths, TimeSpan? delay)
        {
            try
            {
                // Null, empty and whitespace entries are dropped here, so a call with only blank
                // paths does nothing at all.
                List<string> list = paths == null ? null : paths.Where(p => !string.IsNullOrWhiteSpace(p)).ToList();
                if (list == null || list.Count == 0) return;

                // URLs are resolved off the caller (Schedule); plain paths are examined inline.
                if (list.Any(IsUrl))
                    Task.Run(() => Schedule(list, delay));
                else
                    Schedule(list, delay);
            }
            catch (Exception)
            {
                // A platform save event must never fail because indexing could not react to it.
            }
        }

        /// <summary>
        /// Resolves URLs to local paths and asks the index for a refresh when any path is
        /// a play file under a configured library root.
        /// </summary>
        private static void Schedule(List<string> paths, TimeSpan? delay)
        {
            try
            {
                // Settings are read only after filtering, so an empty path list never touches the
                // registry.
                if (!TryGetIndex(out IPlayLibraryIndexService index, out List<string> roots)) return;

                // Each path is resolved before the checks; a URL that cannot be mapped to a local
                // path stays a URL and is rejected by the IsUrl test.
                string match = paths.Select(p => IsUrl(p) ? OneDriveHelper.ToLocalPath(p) : p)
                                    .FirstOrDefault(p => IsPlayFile(p) && !IsUrl(p) && IsUnderRoot(Normalize(p), roots, false));
                // Only the first match is needed because one refresh covers every changed file in
                // the batch.
                if (match == null) return;

                LogDebug("Play index: refresh scheduled after a change to " + match);
                // One refresh is requested per batch, not per file; the delay is forwarded
                // unchanged, including null.
                index.RefreshSoon(delay);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A folder changed. No extension filter applies; the folder itself may be a
        /// library root.
        /// </summary>
        public static void FolderChanged(string folder)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(folder)) return;
                if (!TryGetIndex(out IPlayLibraryIndexService index, out List<string> roots)) return;

                // allowRootItself: a change to a root folder counts as well.
                if (!IsUnderRoot(Normalize(folder), roots, true)) return;

                LogDebug("Play index: refresh scheduled after a change in " + folder);
                index.RefreshSoon();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// False when no index service is registered or no library is
        /// configured — both are &quot;nothing to do&quot; rather than errors.
        /// </summary>
        private static bool TryGetIndex(out IPlayLibraryIndexService index, out List<string> roots)
        {
            index = null;
            roots = null;

            // Both an uninitialized registry and a missing service count as nothing to do, not as
            // errors.
            if (!(ServiceRegistry.IsInitialized && ServiceRegistry.TryGet(out index)) || index == null)
                return false;

            // Normalised the same way as the paths compared against them.
            roots = (ServiceRegistry.SettingsService.Default.Libraries["Library"] ?? new List<JALRITECLibrary>())
                .Where(l => l != null && !string.IsNullOrWhiteSpace(l.Path))
                .Select(l => Normalize(l.Path))
                .Where(r => r.Length > 0)
                .ToList();

            // A configured library whose path normalizes to an empty key is dropped, so settings
            // with only blank paths disable indexing.
            return roots.Count > 0;
        }

        /// <summary>
        /// True for a path starting with http:// or https:// (after any leading quotes).
        /// </summary>
        private static bool IsUrl(string path)
        {
            var candidate = (path ?? string.Empty).TrimStart('"');
            return candidate.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || candidate.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>True when the path has one of the play file extensions.</summary>
        private static bool IsPlayFile(string path)
        {
            return !string.IsNullOrWhiteSpace(path)
                && PlayExtensions.Contains(System.IO.Path.GetExtension(path.Trim()));
        }

        /// <summary>
        /// The comparison key from <c>PlayLexicalIndex.RootKey</c>, with forward slashes
        /// turned into backslashes first.
        /// </summary>
        private static string Normalize(string path)
        {
            // Forward slashes become backslashes first so the separator test in IsUnderRoot works
            // for paths written either way.
            return PlayLexicalIndex.RootKey(path.Replace('/', '\\'));
        }

        /// <summary>
        /// True when <paramref name="path"/> lies below one of the roots, or — with
        /// <paramref name="allowRootItself"/> — equals one. <paramref name="path"/> and the
        /// roots are already in comparison form (Normalize).
        /// </summary>
        private static bool IsUnderRoot(string path, List<string> roots, bool allowRootItself)
        {
            foreach (string root in roots)
            {
                if (allowRootItself && string.Equals(path, root, StringComparison.OrdinalIgnoreCase))
                    return true;

                // The separator check stops a sibling such as C:\Plays2\a.pptx from matching root
                // C:\Plays; the length check needs at least one character after the separator.
                if (path.Length > root.Length + 1
                    && path.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                    && path[root.Length] == '\\')
                    return true;
            }
            return false;
        }

        private static void LogDebug(string message)
        {
            // Called from worker tasks too; a null service or disabled debug skips the message.
            var log = ServiceRegistry.AddInLogService;
            if (log != null && log.IsDebugEnabled)
                log.AddDebug(message);
        }
    }
}
