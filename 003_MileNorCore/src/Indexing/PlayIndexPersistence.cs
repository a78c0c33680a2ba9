using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace MileNor.Core.Indexing
{
    /// <summary>
    /// Reads, writes, moves and deletes the DataSchema-local Play index files under a DataSchema root.
    ///
    /// The index lives in &lt;dataSchemaRoot&gt;\PlayIndex\play_index.json. "Current" means the file's recorded
    /// last-write time and length still match the Play file on disk. A load that fails (missing, corrupt, or an
    /// unrecognized format/reader version) returns null and the caller rebuilds.
    /// </summary>
    public static class PlayIndexPersistence
    {
        public const int FormatVersion = 2;
        public const int ReaderVersion = 2;
        private const string IndexFileName = "play_index.json";
        private const string TempFilePattern = "play_index.*.tmp";
        private const string LegacyEmbeddingsFileName = "play_embeddings.bin";
        private static readonly TimeSpan OrphanTempAge = TimeSpan.FromMinutes(10);

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            WriteIndented = false,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        };

        public static string GetIndexDirectory(string rootPath)
        {
            return Path.Combine(rootPath, "PlayIndex");
        }

        public static string GetIndexPath(string rootPath)
        {
            return Path.Combine(GetIndexDirectory(rootPath), IndexFileName);
        }

        /// <summary>
        /// Deletes the play_index.json, leftover temp files, and the legacy play_embeddings.bin in a
        /// DataSchema's PlayIndex folder, leaving the folder in place (a later save recreates it).
        /// </summary>
        public static void Delete(string rootPath)
        {
            string indexDir = GetIndexDirectory(rootPath);
            DeleteIfExists(Path.Combine(indexDir, IndexFileName));
            // The folder may never have been created, and enumerating a missing folder throws.
            if (Directory.Exists(indexDir))
            {
                foreach (var tmp in Directory.EnumerateFiles(indexDir, TempFilePattern))
                    DeleteIfExists(tmp);
            }
            DeleteIfExists(Path.Combine(indexDir, LegacyEmbeddingsFileName));
        }

        /// <summary>
        /// Writes the index to play_index.json (UTF-8 JSON, no BOM) atomically via a temp file + File.Replace.
        /// Stamps FormatVersion, ReaderVersion and BuiltUtc and deletes leftover temp files.
        /// </summary>
        public static void Save(string rootPath, PersistedIndex index)
        {
            if (index == null) throw new ArgumentNullException("index");
            string dir = GetIndexDirectory(rootPath);
            Directory.CreateDirectory(dir);
            // Only temp files older than ten minutes are removed, so a temp file from a save still
            // in progress elsewhere is left alone.
            DeleteOrphanTempFiles(dir);

            index.FormatVersion = FormatVersion;
            index.ReaderVersion = ReaderVersion;
            // A caller-supplied build time is kept; only an unset value is stamped with the
            // current time.
            if (index.BuiltUtc == default(DateTime)) index.BuiltUtc = DateTime.UtcNow;

            string target = Path.Combine(dir, IndexFileName);
            string temp = Path.Combine(dir, string.Format("play_index.{0:N}.tmp", Guid.NewGuid()));
            try
            {
                using (var stream = new FileStream(temp, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    JsonSerializer.Serialize(stream, index, JsonOptions);
                }
                // File.Replace needs an existing destination, so the first save moves the temp
                // file into place instead.
                if (!File.Exists(target))
                {
                    File.Move(temp, target);
                }
                else
                {
                    try
                    {
                        File.Replace(temp, target, null);
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        File.Delete(target);
                        File.Move(temp, target);
                    }
                }
            }
            finally
            {
                // After a successful move or replace the temp path no longer exists, so this only
                // removes a temp file left by a failed write.
                try { DeleteIfExists(temp); }
                catch (IOException) { /* best effort */ }
                catch (UnauthorizedAccessException) { /* best effort */ }
            }
        }

        /// <summary>
        /// Loads the index, or returns null when it is missing, unreadable, corrupt, or of an unrecognized
        /// format/reader version (so the caller rebuilds). The comparers on the page dictionaries are
        /// restored after deserialization. Entries whose Play file is no longer current are not pruned here.
        /// </summary>
        public static PersistedIndex Load(string rootPath, IPlayIndexLog log = null, string legacyRootPath = null)
        {
            string dir = GetIndexDirectory(rootPath);
            string target = Path.Combine(dir, IndexFileName);

            // The move runs before the load so an index that exists only at the legacy location is
            // picked up on this same call.
            if (!string.IsNullOrEmpty(legacyRootPath))
                MoveFromLegacyRoot(rootPath, legacyRootPath, log);

            try
            {
                DeleteIfExists(Path.Combine(dir, LegacyEmbeddingsFileName));
                if (!File.Exists(target)) return null;
                PersistedIndex loaded;
                using (var stream = new FileStream(target, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Rejects an empty or non-object file cheaply before deserializing; returning
                    // from inside the using still closes the stream.
                    if (!StartsWithObject(stream)) return null;
                    loaded = JsonSerializer.Deserialize<PersistedIndex>(stream, JsonOptions);
                }
                // Any version other than the current pair is treated as unreadable so the caller
                // rebuilds rather than reading a different layout.
                if (loaded == null || loaded.FormatVersion != FormatVersion || loaded.ReaderVersion != ReaderVersion)
                    return null;
                loaded.Roots = loaded.Roots ?? new List<string>();
                var entries = new List<PersistedIndexEntry>();
                // Null entries, entries with no file and entries with no path are dropped so later
                // lookups can assume a path is present.
                foreach (var entry in loaded.Entries ?? new List<PersistedIndexEntry>())
                {
                    if (entry == null || entry.File == null || string.IsNullOrEmpty(entry.File.FilePath))
                        continue;
                    RestoreComparers(entry.File);
                    entries.Add(entry);
                }
                loaded.Entries = entries;
                return loaded;
            }
            catch (Exception ex)
            {
                var logger = log ?? PlayIndexLog.AddIn;
                logger.Warning("Play index: could not load " + target + ", rebuilding. " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// One-time move of the index from the legacy location (&lt;legacyRoot&gt;\PlayIndex) into the
        /// DataSchema-local location, then deletes legacy leftovers. Only runs when the new directory has no
        /// play_index.json and the legacy directory exists. Failures are logged and otherwise ignored.
        /// </summary>
        public static void MoveFromLegacyRoot(string rootPath, string legacyRootPath, IPlayIndexLog log = null)
        {
            if (string.IsNullOrEmpty(rootPath) || string.IsNullOrEmpty(legacyRootPath)) return;
            string legacyDir = null;
            try
            {
                legacyDir = GetIndexDirectory(legacyRootPath);
                string newDir = GetIndexDirectory(rootPath);
                // Both roots resolving to the same folder would otherwise move the file onto
                // itself and then delete the folder's leftovers.
                if (string.Equals(Path.GetFullPath(legacyDir), Path.GetFullPath(newDir), StringComparison.OrdinalIgnoreCase))
                    return;

                string newIndex = Path.Combine(newDir, IndexFileName);
                // An index already at the new location wins; the legacy copy is then left
                // untouched.
                if (File.Exists(newIndex)) return;
                if (!Directory.Exists(legacyDir)) return;

                string legacyIndex = Path.Combine(legacyDir, IndexFileName);
                if (File.Exists(legacyIndex))
                {
                    Directory.CreateDirectory(newDir);
                    File.Move(legacyIndex, newIndex);
                    (log ?? PlayIndexLog.AddIn).Information("Play index: moved " + legacyIndex + " to " + newIndex + ".");
                }

                DeleteIfExists(Path.Combine(legacyDir, LegacyEmbeddingsFileName));
                foreach (var tmp in Directory.EnumerateFiles(legacyDir, TempFilePattern))
                    DeleteIfExists(tmp);

                // The legacy folder is removed only once empty, so unrelated files in it are kept.
                if (!Directory.EnumerateFileSystemEntries(legacyDir).Any())
                    Directory.Delete(legacyDir);
            }
            catch (Exception ex)
            {
                (log ?? PlayIndexLog.AddIn).Warning(
                    "Play index: could not move the index out of " + (legacyDir ?? legacyRootPath) + ", rebuilding. " + ex.Message);
            }
        }

        /// <summary>
        /// Current when the recorded last-write time and length still match the Play file on disk (missing files
        /// count as non-current).
        /// </summary>
        public static bool IsEntryCurrent(PersistedIndexEntry entry)
        {
            if (entry == null || entry.File == null || string.IsNullOrEmpty(entry.File.FilePath))
                return false;
            try
            {
                var info = new FileInfo(entry.File.FilePath);
                // Any exception reading file information, such as an invalid path or denied
                // access, counts as not current.
                return info.Exists && IsEntryCurrent(entry, info.LastWriteTimeUtc, info.Length);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Two files count as the same version when lengths match exactly and write times differ by
        /// under 2 seconds, which absorbs coarse timestamp resolution; e.g. recorded 12:00:00.0 and
        /// disk 12:00:01.9 still match, 12:00:02.0 does not.
        /// </summary>
        public static bool IsEntryCurrent(PersistedIndexEntry entry, DateTime lastWriteTimeUtc, long length)
        {
            return entry != null
                && entry.Length == length
                && Math.Abs((lastWriteTimeUtc - entry.LastWriteTimeUtc).TotalSeconds) < 2.0;
        }

        private static void RestoreComparers(PlayFileIndex file)
        {
            file.Pages = file.Pages ?? new List<PlayPageIndex>();
            foreach (var page in file.Pages)
            {
                if (page == null) continue;
                // Deserialization creates dictionaries with the default case-sensitive comparer;
                // rebuilding them restores case-insensitive keys. When keys differ only by case,
                // the first one read is kept.
                page.Tags = CaseInsensitive(page.Tags);
                page.PlayDataFields = CaseInsensitive(page.PlayDataFields);
                page.TextContent = page.TextContent ?? new List<string>();
            }
            // Null pages are removed after the loop so that the list is not changed while it is
            // being enumerated.
            file.Pages.RemoveAll(p => p == null);
        }

        private static Dictionary<string, string> CaseInsensitive(Dictionary<string, string> source)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (source == null) return result;
            foreach (var kvp in source)
            {
                if (kvp.Key == null) continue;
                if (!result.ContainsKey(kvp.Key))
                    result[kvp.Key] = kvp.Value;
            }
            return result;
        }

        private static bool StartsWithObject(Stream stream)
        {
            // Allow an optional UTF-8 BOM followed by whitespace, then expect '{'.
            var buffer = new byte[256];
            // A single read can return fewer bytes than are in the file, so only the bytes read
            // are checked; position is reset so the deserializer starts at byte 0.
            int read = stream.Read(buffer, 0, buffer.Length);
            stream.Position = 0;
            int i = 0;
            if (read >= 3 && buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF) i = 3;
            while (i < read && (buffer[i] == (byte)' ' || buffer[i] == (byte)'\t' || buffer[i] == (byte)'\r' || buffer[i] == (byte)'\n'))
                i++;
            // A file that is empty or holds only whitespace within the bytes read returns false.
            return i < read && buffer[i] == (byte)'{';
        }

        private static void DeleteOrphanTempFiles(string dir)
        {
            try
            {
                var cutoff = DateTime.UtcNow - OrphanTempAge;
                foreach (var tmp in Directory.EnumerateFiles(dir, TempFilePattern))
                {
                    try
                    {
                        if (File.GetLastWriteTimeUtc(tmp) < cutoff) File.Delete(tmp);
                    }
                    catch (IOException) { /* best effort */ }
                    catch (UnauthorizedAccessException) { /* best effort */ }
                }
            }
            catch (IOException) { /* best effort */ }
            catch (UnauthorizedAccessException) { /* best effort */ }
        }

        private static void DeleteIfExists(string path)
        {
            // Only a missing file is skipped; a locked or read-only file still throws to the
            // caller.
            if (File.Exists(path)) File.Delete(path);
        }
    }
}
