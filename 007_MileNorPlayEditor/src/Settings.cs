/*
 * Holds the add-in's persisted preferences as a JSON-serialized singleton exposed through Default,
 * which only Load assigns. Load reads the settings file and, when it is corrupt, salvages it from
 * a trimmed read or the .bak copy, moves the bad file to .corrupt and falls back to defaults; Save
 * writes through a temp file and File.Replace, which leaves the previous file as the .bak that
 * recovery reads. Per-library file lists for shape, drawing and walkthrough libraries are kept in
 * dictionaries keyed by library name: Get builds a list from the folder on first use and filters
 * or re-points missing files, Set merges and stores it, and rename moves the key, each saving to
 * disk.
 */
namespace MileNor.PlayEditor {
    using System;
    using System.IO;
    using System.Collections.Generic;
    using MileNor.Core.Models;
    using MileNor.Core.Helpers;
    using MileNor.Core.Interfaces;
    using System.Text.Json;
    using System.Linq;
    using MileNor.PlayEditor.Models;
    using System.Threading;
    using MileNor.PlayEditor.Interfaces;
    using MileNor.Integrations.Core.Interfaces;
    using MileNor.Integrations.Core.Models.GoRout;
    using MileNor.Core;
    using JALRITECColumnSet = MileNor.Core.Models.Settings.JALRITECColumnSet;

    public class Settings : AddInSettings, IPlayEditorSettings, IGoRoutSettings {
        #region Properties
        /// <summary>
        /// Assigned only by Load; Save serializes this instance, so Load must run before any Save.
        /// </summary>
        public static Settings Default { get; private set; }

        public string ExportFolder { get; set; }
        public ScoutSettings ScoutSettings { get; set; } = new ScoutSettings();
        public GoRoutSettings GoRoutSettings { get; set; }

        /// <summary>
        /// Keyed by library name; these lists are what the Get, Set and rename methods read and
        /// rewrite.
        /// </summary>
        public Dictionary<string, List<PlayEditorLibrarySettings>> ShapeLibraries { get; set; } = new Dictionary<string, List<PlayEditorLibrarySettings>>();
        public Dictionary<string, List<PlayEditorLibrarySettings>> DrawingLibraries { get; set; } = new Dictionary<string, List<PlayEditorLibrarySettings>>();
        public Dictionary<string, List<PlayEditorLibrarySettings>> WalkthroughLibraries { get; set; } = new Dictionary<string, List<PlayEditorLibrarySettings>>();
        public Dictionary<string, PlayWizard> Configs { get; set; } = new Dictionary<string, PlayWizard>();

        public bool AlwaysOpenPlayEditor { get; set; } = false;
        public bool OverwriteBackground { get; set; } = true;
        public bool AutoNamePlays { get; set; } = false;
        public string NameFormat { get; set; } = "{1} - {2}";
        public string KanBanOrientation {  get; set; } = "horizontal";
        public string LibraryView { get; set; } = "Medium";

        public bool FlipHorizontal { get; set; } = false;
        public bool FlipVertical { get; set; } = false;
        public string LineColor { get; set; } = "Match";
        public string LineThickness { get; set; } = "Default";
        public string LineDashType { get; set; } = "Default";
        public string LineEnd { get; set; } = "Default";
        public string LineEndSize { get; set; } = "Default";
        public bool GroupLine {  get; set; } = false;
        public bool SendLineToBack { get; set; } = true;
        public bool GroupShape { get; set; } = false;
        public bool UseNotes { get; set; } = false;
        public bool NumberPrefix { get; set; } = false;
        public string PageFile { get; set; } = "slide";
        public string FileType { get; set; } = "pptx";

        #endregion

        #region Methods

        /// <summary>
        /// Every path through Load leaves Default non-null; errors from saving are swallowed so
        /// startup does not fail on a read-only folder.
        /// </summary>
        public static void Load() {
            if (File.Exists(AddinSettingsFile)) {
                try {
                    var content = File.ReadAllText(AddinSettingsFile);
                    if (!string.IsNullOrEmpty(content)) {
                        // A file containing the JSON literal null deserializes to null and falls
                        // through to the reset below, which overwrites the file with defaults.
                        var settings = JsonSerializer.Deserialize<Settings>(content);
                        if (settings != null) {
                            Default = settings;
                            return;
                        }
                    }
                } catch (JsonException) {
                    // Primary file is corrupt (likely truncated by a crash or disk-full).
                    // Try to salvage from the trimmed file or the .bak snapshot.
                    var recovered = TryRecoverSettings(AddinSettingsFile);
                    // Runs after recovery because TryRecoverSettings reads the primary file;
                    // moving it first would leave nothing to salvage except the .bak.
                    BackupCorruptSettingsFile(AddinSettingsFile);
                    if (recovered != null) {
                        Default = recovered;
                        // Persist back with the atomic-write path so the next crash can't do it again.
                        try { Default.Save(); } catch (Exception) { }
                        return;
                    }
                    // Fall through to reset-to-defaults below.
                } catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) {
                    // The file is locked or unreadable: use defaults without overwriting it.
                    Default = new Settings();
                    return;
                }
            }

            // No settings file, empty file, or unrecoverable corruption: start fresh.
            Default = new Settings();
            // After unrecoverable corruption the primary file has normally been moved to .corrupt,
            // so this Save takes the File.Move branch rather than File.Replace.
            try { Default.Save(); } catch (Exception) { }
        }

        // Tries to pull a usable Settings object out of the current file (which may be padded
        // with null bytes or whitespace) or the sibling .bak backup. Returns null on failure.
        private static Settings TryRecoverSettings(string settingsFile) {
            try {
                // Only leading and trailing padding is removed: "{...}\0\0\0" becomes "{...}", but
                // garbage in the middle still fails to parse and moves on to the backup.
                var content = File.ReadAllText(settingsFile).Trim('\0', ' ', '\r', '\n', '\t');
                if (content.Length > 0) {
                    var settings = JsonSerializer.Deserialize<Settings>(content);
                    if (settings != null) return settings;
                }
            } catch (Exception ex) when (ex is JsonException || ex is IOException) { }

            try {
                var backup = settingsFile + ".bak";
                if (File.Exists(backup)) {
                    var content = File.ReadAllText(backup);
                    if (!string.IsNullOrEmpty(content)) {
                        // A backup holding the JSON literal null returns null here, which Load
                        // treats the same as a failed recovery.
                        return JsonSerializer.Deserialize<Settings>(content);
                    }
                }
            } catch (Exception ex) when (ex is JsonException || ex is IOException) { }

            return null;
        }

        // Moves the corrupt file out of the way so a later Save() won't overwrite the bytes
        // we may later want to inspect or recover by hand.
        private static void BackupCorruptSettingsFile(string settingsFile) {
            try {
                var corruptCopy = settingsFile + ".corrupt";
                // File.Delete does not throw when the file is absent; clearing an older .corrupt
                // copy first lets File.Move succeed, because it fails when the destination already
                // exists.
                File.Delete(corruptCopy);
                File.Move(settingsFile, corruptCopy);
            } catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { }
        }

        /// <summary>
        /// Requires at least one shape library and one drawing library in the base Libraries
        /// collection.
        /// </summary>
        protected override bool IsConfigured { 
            get {
                return Libraries["ShapeLibrary"].Count > 0 &&
                    Libraries["DrawingLibrary"].Count > 0;
            }
        }

        public override void Save()
        {
            // Serializes the static Default rather than this, so calling Save on another instance
            // still writes Default's values.
            var json = JsonSerializer.Serialize(Default);
            const int maxRetries = 5;
            const int delayMilliseconds = 200;
            // Up to 5 attempts with 200 ms between them, about 800 ms of waiting in total; only
            // IOException is retried, so other exceptions such as UnauthorizedAccessException
            // propagate at once.
            for (int attempt = 1; attempt <= maxRetries; attempt++)
            {
                try
                {
                    // Write to a sibling temp file first, then atomically swap it into place so a
                    // crash or kill mid-write can't leave a half-written/truncated settings file.
                    var tempFile = AddinSettingsFile + ".tmp";
                    File.WriteAllText(tempFile, json);
                    if (File.Exists(AddinSettingsFile))
                        File.Replace(tempFile, AddinSettingsFile, AddinSettingsFile + ".bak");
                    else
                        File.Move(tempFile, AddinSettingsFile);
                    return;
                }
                catch (IOException)
                {
                    // On the last attempt the original IOException is rethrown with its own
                    // message and stack.
                    if (attempt >= maxRetries) throw;
                    Thread.Sleep(delayMilliseconds);
                }
            }
            throw new IOException($"Failed to save settings after {maxRetries} attempts. The file '{AddinSettingsFile}' is still locked by another process.");
        }
        public override void AddSettings(string type, string path, IEnumerable<string> libraryFolders) {
            if (type == "PEWizard") {

            }
            else if (type == "ScoutColumnSets") {
                // Each matching file is imported and appended without de-duplication, so importing
                // the same file twice adds two column sets.
                var files = new List<string>();
                if (libraryFolders != null) {
                    foreach (var libraryName in libraryFolders) {
                        files.AddRange(FileHelper.GetFiles(Path.Combine(path, libraryName), ".jalritec.cs", SearchOption.TopDirectoryOnly).ToList());
                    }
                } else {
                    // With no library folders given, path may be a single ".jalritec.cs" file or a
                    // folder whose top level is scanned.
                    if (path.EndsWith(".jalritec.cs"))
                        files.Add(path);
                    else
                        files.AddRange(FileHelper.GetFiles(path, ".jalritec.cs", SearchOption.TopDirectoryOnly).ToList());
                }
                foreach (var file in files) {
                    var columnSet = JALRITECColumnSet.ImportFromFile(file);
                    ScoutSettings.ColumnSets.Add(columnSet);
                }
                Save();
            } else {
                // Any type other than the two handled names, including null, throws.
                throw new ArgumentException($"Invalid type {type} for {ServiceRegistry.AddInEnvironment.AppName} settings.");
            }
        }

        /// <summary>
        /// The keys compared are case-sensitive, and "WalkThroughLibrary" uses a capital T; unknown
        /// types get an empty list that is not stored.
        /// </summary>
        public IEnumerable<PlayEditorLibrarySettings> GetPlayEditorSettingsForJALRITECLibrary(string libraryType, JALRITECLibrary library, IEnumerable<string> extensions) {
            if (libraryType == "ShapeLibrary")
                return CreatePlayEditorLibrariesIfEmpty(ShapeLibraries, library, extensions);
            else if (libraryType == "DrawingLibrary")
                return CreatePlayEditorLibrariesIfEmpty(DrawingLibraries, library, extensions);
            else if (libraryType == "WalkThroughLibrary")
                return CreatePlayEditorLibrariesIfEmpty(WalkthroughLibraries, library, extensions, true);
            else
                return new List<PlayEditorLibrarySettings>();
        }

        public void SetPlayEditorSettingsForJALRITECLibrary(string libraryType, JALRITECLibrary library, IEnumerable<PlayEditorLibrarySettings> libraries) {
            if (libraryType == "ShapeLibrary")
                SetPlayEditorLibraries(ShapeLibraries, library, libraries);
            else if (libraryType == "DrawingLibrary")
                SetPlayEditorLibraries(DrawingLibraries, library, libraries);
            else if (libraryType == "WalkThroughLibrary")
                SetPlayEditorLibraries(WalkthroughLibraries, library, libraries);

            // Raised after the save and also for an unknown libraryType, where nothing was stored;
            // the argument is the library type string.
            EditorLibrarySet?.Invoke(this, libraryType);
        }

        public void RenamePlayEditorLibrarySettings(string libraryType, string oldName, string newName) {
            RenameLibrarySettingsDictionary(libraryType, oldName, newName);
        }

        /// <summary>
        /// Base-class hook for a library rename, routed through the same dictionary move as the
        /// public rename.
        /// </summary>
        protected override void OnLibraryRenamed(string type, string oldName, string newName) {
            RenameLibrarySettingsDictionary(type, oldName, newName);
        }

        private void RenameLibrarySettingsDictionary(string libraryType, string oldName, string newName) {
            Dictionary<string, List<PlayEditorLibrarySettings>> dict = null;
            if (libraryType == "ShapeLibrary") dict = ShapeLibraries;
            else if (libraryType == "DrawingLibrary") dict = DrawingLibraries;
            else if (libraryType == "WalkThroughLibrary") dict = WalkthroughLibraries;

            // An unknown type or a missing oldName changes nothing and skips the save; an existing
            // newName entry is overwritten.
            if (dict != null && dict.ContainsKey(oldName)) {
                var settings = dict[oldName];
                dict.Remove(oldName);
                dict[newName] = settings;
                Save();
            }
        }

        private void SetPlayEditorLibraries(Dictionary<string, List<PlayEditorLibrarySettings>> jalritecLibraries, JALRITECLibrary library, IEnumerable<PlayEditorLibrarySettings> libraries) {
            // Copied to a list so the incoming sequence is enumerated only once and can be
            // extended below.
            var newLibraries = libraries.ToList();

            // Keep stored entries whose file is not on disk and that the incoming set
            // does not already cover, so they are not dropped by the rebuild.
            if (jalritecLibraries.TryGetValue(library.Name, out var existing)) {
                // Example: stored A (missing on disk) and B (present), incoming B and C: A is kept
                // because no incoming entry names its file, giving B, C, A; stored entries with an
                // empty FileName are dropped.
                foreach (var entry in existing) {
                    if (string.IsNullOrEmpty(entry.FileName) || File.Exists(entry.FileName))
                        continue;
                    bool covered = newLibraries.Any(x => !string.IsNullOrEmpty(x.FileName) &&
                        string.Equals(x.FileName, entry.FileName, StringComparison.OrdinalIgnoreCase));
                    if (!covered) newLibraries.Add(entry);
                }
            }

            // Replaces the whole list for this library; entries that exist on disk but are absent
            // from the incoming set are removed.
            jalritecLibraries[library.Name] = newLibraries;
            Save();
        }

        private IEnumerable<PlayEditorLibrarySettings> CreatePlayEditorLibrariesIfEmpty(Dictionary<string, List<PlayEditorLibrarySettings>> libraries, JALRITECLibrary library, IEnumerable<string> extensions, bool checkFile = false) {
            // An empty stored list counts as unset, so a folder with no matching files is
            // rescanned and saved on every call.
            if (!libraries.ContainsKey(library.Name) || libraries[library.Name].Count == 0) {
                var newLibaries = new List<PlayEditorLibrarySettings>();
                var files = FileHelper.GetFiles(library.Path, extensions, SearchOption.TopDirectoryOnly);
                if (checkFile)
                    newLibaries = files.Select((filename, i) => PlayEditorLibrarySettings.Create(filename, i)).ToList();
                else
                    newLibaries = files.Select((filename, i) => new PlayEditorLibrarySettings() { Order = i, Name = Path.GetFileNameWithoutExtension(filename), FileName = filename, ZOrder = 0 }).ToList();

                libraries[library.Name] = newLibaries.ToList();
                Save();
            }
            // The filtered result is returned, but the stored list keeps the entries that are
            // missing on disk; only re-pointed entries are changed in place, because they are the
            // same objects.
            return FilterAndHealLibraryFiles(libraries[library.Name]);
        }

        // Settings can be restored onto another machine (backup/restore) or outlive a move
        // of the library folder, which leaves stored FilePath values that don't resolve on
        // disk. Drop entries that are unusable (empty FilePath) or missing, and re-point any
        // entry whose filename still exists elsewhere on disk so that module's content
        // recovers instead of staying blank until the library is fully reconfigured.
        private List<PlayEditorLibrarySettings> FilterAndHealLibraryFiles(List<PlayEditorLibrarySettings> stored) {
            var existing = new List<PlayEditorLibrarySettings>();
            bool healed = false;
            ILibraryFileService fileService;
            // When no ILibraryFileService is registered, fileService stays null and files missing
            // on disk are just left out of the result.
            ServiceRegistry.TryGet(out fileService);
            foreach (var setting in stored) {
                if (string.IsNullOrEmpty(setting.FileName))
                    continue;
                if (File.Exists(setting.FileName)) {
                    existing.Add(setting);
                } else if (fileService != null && fileService.TryFileExists(setting.FileName, out var fileExists, out var resolvedPath) && fileExists && !string.IsNullOrEmpty(resolvedPath)) {
                    setting.FileName = resolvedPath;
                    healed = true;
                    existing.Add(setting);
                }
            }
            // Saves only when a path was rewritten, so a plain read of already valid entries does
            // not touch the disk.
            if (healed)
                Save();
            return existing;
        }

        protected override Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets() {
            // Hands over the ScoutSettings.ColumnSets list itself under the "Accel" key, so
            // changes to that list are seen through this dictionary.
            return new Dictionary<string, List<JALRITECColumnSet>>() { { "Accel", ScoutSettings.ColumnSets } };
        }
        #endregion



        /// <summary>
        /// Raised by SetPlayEditorSettingsForJALRITECLibrary with the library type string as its
        /// argument.
        /// </summary>
        public event EventHandler<string> EditorLibrarySet;
    }
}
