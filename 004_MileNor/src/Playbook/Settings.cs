/*
 * Keeps the add-in's user settings in one JSON-serialized object and exposes a single shared
 * instance through Default. Load fills Default from the settings file, or from a trimmed reread or
 * the .bak copy when the JSON is corrupt, or else from fresh defaults that are saved at once. Save
 * writes the whole object to a .tmp file and swaps it in with File.Replace, which keeps the
 * previous file as .bak for later recovery. Most helpers that change paths, libraries, templates
 * or cutup definitions call Save themselves, so their changes persist at once. Integration and
 * diagram configuration objects are created on first request. Play editor library lists are built
 * from a folder scan once, then checked against disk and repaired through ILibraryFileService when
 * files have moved.
 */
using MileNor.Core;
using MileNor.Core.Interfaces;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.Core.Models.Export;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;
using MileNor.PlayEditor.Services;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using MileNor.Playbook.Core.Services;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.Catapult;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Integrations.Core.Models.GoRout;
using MileNor.Integrations.Core.Models.HudlIq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MileNor.Playbook
{
    /// <summary>
    /// Every public read/write property here is serialized by System.Text.Json, so adding, renaming
    /// or retyping one changes the settings file format that Load and LoadHostSettings must read
    /// back.
    /// </summary>
    public class Settings : AddInSettings, Interfaces.IPlaybookSettings, IPlayEditorSettings, IPathMappingSettings, IGoArmyEdgeSettings, IGoRoutSettings, ICatapultSettings, IDiagramConfigurationManager
    {
        /// <summary>
        /// Null until Load runs. MigrateCutupDefinitions dereferences Default directly, so Load
        /// must be called before it.
        /// </summary>
        public static Settings Default { get; private set; } = null;

        /// <summary>
        /// The officeType argument is only compared with ".pptx", and only when fresh defaults are
        /// created, to switch UseFileNameForTitle on. A settings file that loads successfully is
        /// used as stored.
        /// </summary>
        public static void Load(string officeType)
        {
            if (File.Exists(AddinSettingsFile))
            {
                try
                {
                    var content = File.ReadAllText(AddinSettingsFile);
                    if (!string.IsNullOrEmpty(content))
                    {
                        // Deserialize returns null for JSON content of "null". The pattern test
                        // rejects that case and the method falls through to fresh defaults.
                        if (JsonSerializer.Deserialize<Settings>(content) is Settings store && store != null)
                        {
                            Settings.Default = store;
                            // SettingsMigrated is set on every settings object that is
                            // successfully loaded or recovered, but not on freshly created
                            // defaults.
                            Settings.Default.SettingsMigrated = true;
                            return;
                        }
                    }
                }
                catch (JsonException) // Settings file is corrupt, try to recover from a backup then start fresh
                {
                    // Settings file is corrupt, try to recover from a backup then start fresh
                    var backupSettings = TryRecoverSettings(AddinSettingsFile);
                    // This must run after TryRecoverSettings, because it moves the original file
                    // away and the trimmed reread needs to read it first. The corrupt file is kept
                    // as .corrupt whether or not recovery worked.
                    BackupCorruptSettingsFile(AddinSettingsFile);
                    // If recovery fails, control falls out of the catch to the fresh-defaults path
                    // below. The moved-away file then no longer blocks a new settings file from
                    // being created.
                    if (backupSettings != null)
                    {
                        Settings.Default = backupSettings;
                        Settings.Default.SettingsMigrated = true;
                        try { Settings.Default.Save(); } catch (Exception) { } // Write the recovered settings back so the corrupt file doesn't trigger backup recovery again on the next session
                        return;
                    }
                }
            }

            // Reached when the file is missing, empty, deserializes to null, or is corrupt with no
            // recoverable copy. An IOException from ReadAllText is not caught by the JsonException
            // handler and leaves Load without setting Default.
            Settings.Default = new Settings();
            if (string.Equals(officeType, ".pptx"))
            {
                Settings.Default.UseFileNameForTitle = true;
            }

            try { Settings.Default.Save(); } catch (Exception) { } // Prime settings.json on first run so old settings migration (and future settings changes) don't require opening a task pane first
        }

        public static Settings LoadPowerPointSettings()
        {
            // Reads settings.ppt.json from the assembly folder through LoadHostSettings. Default
            // is left unchanged.
            return LoadHostSettings("ppt");
        }

        public static string GetHostSettingsFilePath(string officeSettingType)
        {
            // The file sits beside the executing assembly and not at AddinSettingsFile. For
            // example, "ppt" gives settings.ppt.json in the assembly's own folder.
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                string.Format("settings.{0}.json", officeSettingType));
        }

        /// <summary>
        /// Unlike Load, this never writes, never recovers from backups and never sets Default. A
        /// missing, empty, null or corrupt file each yields a new Settings with default values.
        /// </summary>
        public static Settings LoadHostSettings(string officeSettingType)
        {
            var path = GetHostSettingsFilePath(officeSettingType);
            if (File.Exists(path))
            {
                try
                {
                    var content = File.ReadAllText(path);
                    if (!string.IsNullOrEmpty(content))
                    {
                        return JsonSerializer.Deserialize<Settings>(content) ?? new Settings();
                    }
                }
                catch (JsonException)
                {
                    // Ignore. Fall through to a fresh Settings object.
                }
            }
            return new Settings();
        }

        /// <summary>
        /// Returns null when neither attempt produces an object, and Load then treats that as a
        /// failed recovery.
        /// </summary>
        private static Settings TryRecoverSettings(string settingsFile)
        {
            // Try the original file with stray characters trimmed first, then fall back to the .bak backup.
            try
            {
                var content = File.ReadAllText(settingsFile);
                // Strips NUL, space, CR, LF and tab only from the ends. This rescues a file with
                // padding around otherwise valid JSON, but not damage in the middle.
                var sanitized = content.Trim('\0', ' ', '\r', '\n', '\t'); // Sanitize content and retry
                if (sanitized.Length > 0)
                {
                    var settings = JsonSerializer.Deserialize<Settings>(sanitized);
                    if (settings != null)
                        return settings;
                }
            }
            catch (Exception ex) when (ex is JsonException || ex is IOException) { } // Original file unreadable, try the backup
            try
            {
                // The .bak file is the previous version that File.Replace kept during the last
                // successful Save.
                var backupFile = settingsFile + ".bak";
                if (File.Exists(backupFile))
                {
                    var content = File.ReadAllText(backupFile);
                    if (!string.IsNullOrEmpty(content))
                        return JsonSerializer.Deserialize<Settings>(content);
                }
            }
            catch (Exception ex) when (ex is JsonException || ex is IOException) { } // Neither original nor backup worked

            return null;
        }

        private static void BackupCorruptSettingsFile(string settingsFile)
        {
            try
            {
                var corruptFile = settingsFile + ".corrupt";
                // File.Delete does not throw when the file is absent. Only the most recent corrupt
                // copy is kept.
                File.Delete(corruptFile); // Delete prev corrupt file if one exists
                File.Move(settingsFile, corruptFile);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { }
        }

        /// <summary>
        /// Reads the base class's Libraries indexer. Both the "Library" and "Templates" keys must
        /// be present there for this to evaluate.
        /// </summary>
        protected override bool IsConfigured => Libraries["Library"].Count > 0 && Libraries["Templates"].Count > 0;

        public event EventHandler<string> EditorLibrarySet;

        /// <summary>
        /// The explicit interface event has no storage of its own. Subscribers go straight to the
        /// base class's LibraryChanged event.
        /// </summary>
        event EventHandler<LibraryChangeEventArgs> Interfaces.IPlaybookSettings.LibraryChanged
        {
            add { base.LibraryChanged += value; }
            remove { base.LibraryChanged -= value; }
        }

        public bool AlwaysOpenPlaybook { get; set; } = false;

        public bool CheckForLegacySettings { get; set; } = true;

        public bool CheckForLegacyLicense { get; set; } = true;

        /// <summary>
        /// Dispatches on the type string. "Library" and "Templates" are accepted but do nothing
        /// here, the two import types are handled below, and any other type throws
        /// ArgumentException.
        /// </summary>
        public override void AddSettings(string type, string path, IEnumerable<string> libraryFolders)
        {
            switch (type)
            {
                case "Library":
                case "Templates":
                    return;
                case "LANTATRAImport":
                    {
                        // The LANTATRA workspace is saved only when the import succeeds. A failure only
                        // produces a warning and changes nothing.
                        if (PlayDiagramSettings.TryImport(path, out var workspace))
                        {
                            // The set is created on first use, so an import into settings that
                            // have no such set still succeeds.
                            LANTATRAConfigurations = LANTATRAConfigurations ?? new IntegrationDiagramConfigurations();
                            LANTATRAConfigurations.PlayDiagramSettings.Add(workspace);
                            Save();
                        }
                        else
                        {
                            ServiceRegistry.MessageService.HandleWarning("Failed to import LANTATRA configuration from file: " + path);
                        }
                    }
                    break;
                case "CutupDefinitions":
                    {
                        // Validation problems in the file only raise warnings inside
                        // InstallCutupDefinition, and do not throw to the caller.
                        InstallCutupDefinition(path);
                        break;
                    }
                default:
                    throw new ArgumentException("Invalid type " + type + " for " + ServiceRegistry.AddInEnvironment.AppName + " settings.");
            }
        }

        /// <summary>
        /// Only partners whose settings object is non-null contribute their column sets, so a
        /// partner that was never configured is missing from the dictionary rather than mapped to
        /// an empty list.
        /// </summary>
        protected override Dictionary<string, List<JALRITECColumnSet>> AddInColumnSets()
        {
            var settings = new Dictionary<string, List<JALRITECColumnSet>>();

            if (ScoutSettings != null)
            {
                settings.Add("Accel", ScoutSettings.ColumnSets);
            }
            if (HudlSettings != null)
            {
                settings.Add("Hudl", HudlSettings.ColumnSets);
            }
            if (QwikCutSettings != null)
            {
                settings.Add("QwikCut", QwikCutSettings.ColumnSets);
            }
            if (CatapultSettings != null)
            {
                settings.Add("Catapult", CatapultSettings.ColumnSets);
            }
            if (HudlIqSettings != null)
            {
                settings.Add("HudlIq", HudlIqSettings.ColumnSets);
            }

            return settings;
        }

        public override void Save()
        {
            // Serializing once before the loop means every retry writes the same snapshot.
            var json = JsonSerializer.Serialize(this);
            int maxAttempts = 5;
            for (var attempt = 1; attempt <= maxAttempts; attempt++)
            {
                try
                { // Write to a temp file then copy so readers never see partial settings file
                    // Writing the whole text to .tmp first and then replacing means a reader sees
                    // either the old file or the new one, never a half-written file.
                    var tempPath = AddinSettingsFile + ".tmp";
                    File.WriteAllText(tempPath, json); // Write into .tmp file
                    if (File.Exists(AddinSettingsFile))
                    {
                        // File.Replace needs the destination to exist, so the first save uses
                        // File.Move instead. Replace also rotates the old content into .bak, and
                        // TryRecoverSettings reads that copy.
                        File.Replace(tempPath, AddinSettingsFile, AddinSettingsFile + ".bak"); // Move .tmp file to settings.json
                    }
                    else
                    {
                        File.Move(tempPath, AddinSettingsFile);
                    }
                }
                catch (IOException) when (attempt < maxAttempts)
                {
                    System.Threading.Thread.Sleep(200); // Retry if file currently locked
                    continue;
                }
                return;
            }
            throw new IOException(string.Format("Failed to save settings after {0} attempts. The file '{1}' is still locked by another process.", maxAttempts, AddinSettingsFile));
        }

        public string CurrentPlayLibrary { get; set; }

        public string DefaultLibrary { get; set; }

        public string DefaultTemplate { get; set; }

        /// <summary>
        /// Maps a library name to a template file path. SetDefaultTemplate writes it and saves.
        /// </summary>
        public Dictionary<string, string> DefaultTemplates { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// This global flag and the three title flags below only take effect when the current play
        /// library has no entry in LibrarySettings.
        /// </summary>
        public bool UseFileNameForTitle { get; set; } = false;

        public bool ExcludeFileNamePlayIdFromTitle { get; set; } = false;

        public bool UseNotesForTitle { get; set; } = false;

        public bool UsePlayTitleStyle { get; set; } = false;
        public bool BringPlayToFront { get; set; } = false;

        public bool SendPlayToBack { get; set; } = true;

        public string Alignment { get; set; } = "Center";

        public bool UseLegacy { get; set; } = false;

        public bool DoNotResizeFont { get; set; } = false;

        public bool NormalizeForeignVisio { get; set; } = false;

        public bool VisioExcludeBackground { get; set; } = true;

        public bool ExcludeBoundingBox { get; set; } = false;

        public bool ShowPreview { get; set; } = true;

        /// <summary>
        /// Preview size in pixels is not checked here, so zero or negative values are stored as
        /// given.
        /// </summary>
        public int PreviewSize { get; set; } = 128;

        public bool ShowPreviewPanel { get; set; } = false;

        public int PreviewPanelHeight { get; set; } = 180;

        public bool ResetNumbering { get; set; } = false;

        public bool ExcludeBackgroundImage { get; set; } = false;

        public bool OverrideBackgroundImage { get; set; } = false;

        public string OverrideBackgroundImagePath { get; set; }

        public bool AddToNewPage { get; set; } = false;

        public string LocalFilesSortOrder { get; set; } = "nameAsc";

        /// <summary>
        /// The runtime type is List&lt;string&gt;, but after deserialization it is whatever the
        /// serializer builds for IEnumerable&lt;string&gt;.
        /// </summary>
        public IEnumerable<string> SelectedStencils { get; set; } = new List<string>();

        public ExportSettings ExportSettings { get; set; } = new ();
        public ExportToExcelSettings ExportToExcelSettings { get; set; } = new ();

        /// <summary>
        /// A new FillOptions object is built on every read. The four title options come from
        /// GetCurrentPlayLibrarySettings and everything else from the global properties.
        /// VisioExcludeBackground, ExcludeBoundingBox and ShapesTo2D are forced false whenever
        /// UseLegacy is true. For example, UseLegacy true with ExcludeBoundingBox true yields
        /// ExcludeBoundingBox false.
        /// </summary>
        public FillOptions FillOptions
        {
            get
            {
                var libSettings = GetCurrentPlayLibrarySettings();
                return new FillOptions
                {
                    UsePlayTitleStyle = libSettings.UsePlayTitleStyle,
                    UseFileName = libSettings.UseFileNameForTitle,
                    ExcludeFileNamePlayIdFromTitle = libSettings.ExcludeFileNamePlayIdFromTitle,
                    UseNotes = libSettings.UseNotesForTitle,
                    BringPlayToFront = BringPlayToFront,
                    SendPlayToBack = SendPlayToBack,
                    AlignPlay = Alignment,
                    ExcludeBackground = ExcludeBackgroundImage,
                    UseLegacy = UseLegacy,
                    DoNotResizeFont = DoNotResizeFont,
                    NormalizeForeignVisio = NormalizeForeignVisio,
                    VisioExcludeBackground = !UseLegacy && VisioExcludeBackground,
                    ExcludeBoundingBox = !UseLegacy && ExcludeBoundingBox,
                    OverrideBackgroundImage = OverrideBackgroundImage,
                    OverrideBackgroundImagePath = OverrideBackgroundImagePath,
                    ShapesTo2D = !UseLegacy && ShapesTo2D
                };
            }
        }

        /// <summary>
        /// Keyed by the library's Name. GetPlayEditorSettingsForJALRITECLibrary fills it on first
        /// access, and RenameLibrarySettingsDictionary moves its keys when a library is renamed.
        /// </summary>
        public Dictionary<string, List<PlayEditorLibrarySettings>> ShapeLibraries { get; set; } = new Dictionary<string, List<PlayEditorLibrarySettings>>();

        public Dictionary<string, List<PlayEditorLibrarySettings>> DrawingLibraries { get; set; } = new Dictionary<string, List<PlayEditorLibrarySettings>>();

        public Dictionary<string, List<PlayEditorLibrarySettings>> WalkthroughLibraries { get; set; } = new Dictionary<string, List<PlayEditorLibrarySettings>>();

        /// <summary>
        /// Stored and serialized as given. No method in this class reads or writes it.
        /// </summary>
        public Dictionary<string, PlayWizard> Configs { get; set; } = new Dictionary<string, PlayWizard>();

        public string ExportFolder { get; set; }

        public bool AlwaysOpenPlayEditor { get; set; } = false;
        public bool OverwriteBackground { get; set; } = true;
        public bool AutoNamePlays { get; set; } = false;
        public string NameFormat { get; set; } = "{1} - {2}";

        public string KanBanOrientation { get; set; } = "horizontal";

        public ScoutSettings ScoutSettings { get; set; }

        /// <summary>
        /// Creates the settings object for a known partner key on first request and stores it on
        /// this instance, so the caller can change it in place. The change only persists at the
        /// next Save. Unknown keys return false with null.
        /// </summary>
        protected override bool TryGetIntegrationDataSetting(string type, out IIntegrationDataSettings settings)
        {
            switch (type)
            {
                case "Hudl":
                    if (HudlSettings == null)
                    {
                        HudlSettings = new MileNor.Integrations.Core.Models.IntegrationDataSettings();
                    }
                    settings = HudlSettings;
                    return true;
                case "QwikCut":
                    if (QwikCutSettings == null)
                    {
                        QwikCutSettings = new MileNor.Integrations.Core.Models.IntegrationDataSettings();
                    }
                    settings = QwikCutSettings;
                    return true;
                case "Catapult":
                    if (CatapultSettings == null)
                    {
                        CatapultSettings = new CatapultSettings();
                    }
                    settings = CatapultSettings;
                    return true;
                case "HudlIq":
                    if (HudlIqSettings == null)
                    {
                        HudlIqSettings = new HudlIqSettings();
                    }
                    settings = HudlIqSettings;
                    return true;
                default:
                    break;
            }
            settings = null;
            return false;
        }

        public MileNor.Integrations.Core.Models.IntegrationDataSettings HudlSettings { get; set; }

        public MileNor.Integrations.Core.Models.IntegrationDataSettings QwikCutSettings { get; set; }

        public CatapultSettings CatapultSettings { get; set; }

        public HudlIqSettings HudlIqSettings { get; set; }

        public string LibraryView { get; set; } = "Medium";

        public bool FlipHorizontal { get; set; } = false;

        public bool FlipVertical { get; set; } = false;

        public string LineColor { get; set; } = "Match";

        public string LineThickness { get; set; } = "Default";

        public string LineDashType { get; set; } = "Default";

        public string LineEnd { get; set; } = "Default";

        public string LineEndSize { get; set; } = "Default";

        public bool GroupLine { get; set; } = false;

        public bool SendLineToBack { get; set; } = true;

        public bool GroupShape { get; set; } = false;

        public bool UseNotes { get; set; } = false;

        public List<RootPathMapping> PathMappings { get; set; } = new List<RootPathMapping>();

        /// <summary>
        /// Delegates to PathMapperHelper using the stored root mappings in list order.
        /// </summary>
        bool IPathMappingSettings.TryGetMappedPath(string originalPath, out string mappedPath)
        {
            return PathMapperHelper.TryGetMappedFilePath(originalPath, PathMappings, out mappedPath);
        }

        /// <summary>
        /// A mapping is added only when the helper can derive a root pair and no existing entry
        /// matches both roots ignoring case. Save runs only when something was actually added.
        /// </summary>
        void IPathMappingSettings.AddPathMapping(string originalFilePath, string newFilePath)
        {
            if (PathMapperHelper.TryGetRootPathMapping(originalFilePath, newFilePath, out RootPathMapping mapping))
            {
                var root = PathMappings.FirstOrDefault(m =>
                    string.Equals(m.SourceRoot, mapping.SourceRoot, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(m.NewRoot, mapping.NewRoot, StringComparison.OrdinalIgnoreCase));

                if (root == null)
                {
                    PathMappings.Add(mapping);
                    Save();
                }
            }
        }


        /// <summary>
        /// Per-library title options, keyed by the CurrentPlayLibrary string.
        /// </summary>
        public Dictionary<string, PlayLibrarySettings> LibrarySettings { get; set; } = new Dictionary<string, PlayLibrarySettings>();

        /// <summary>
        /// When there is no current library, or it has no entry, this returns a new object copied
        /// from the global title flags. That object is not stored, so edits to it are lost unless
        /// it is passed to SetCurrentPlayLibrarySettings.
        /// </summary>
        public PlayLibrarySettings GetCurrentPlayLibrarySettings()
        {
            if (!string.IsNullOrEmpty(CurrentPlayLibrary) && LibrarySettings.ContainsKey(CurrentPlayLibrary))
            {
                return LibrarySettings[CurrentPlayLibrary];
            }
            return new PlayLibrarySettings
            {
                ExcludeFileNamePlayIdFromTitle = ExcludeFileNamePlayIdFromTitle,
                UseFileNameForTitle = UseFileNameForTitle,
                UseNotesForTitle = UseNotesForTitle,
                UsePlayTitleStyle = UsePlayTitleStyle
            };
        }

        /// <summary>
        /// Does nothing, and does not save, when CurrentPlayLibrary is null or empty. Otherwise the
        /// entry is replaced wholesale.
        /// </summary>
        public void SetCurrentPlayLibrarySettings(PlayLibrarySettings settings)
        {
            if (!string.IsNullOrEmpty(CurrentPlayLibrary))
            {
                LibrarySettings[CurrentPlayLibrary] = settings;
                Save();
            }
        }

        public string PageFile { get; set; } = "slide";
        public string FileType { get; set; } ="pptx";
        public bool NumberPrefix { get; set; } = false;

        /// <summary>
        /// The library type string picks one of three dictionaries. The walkthrough type alone
        /// builds entries through PlayEditorLibrarySettings.Create. Any other string returns an
        /// empty list without touching settings.
        /// </summary>
        public IEnumerable<PlayEditorLibrarySettings> GetPlayEditorSettingsForJALRITECLibrary(string libraryType, JALRITECLibrary library, IEnumerable<string> extensions)
        {
            if (libraryType == "ShapeLibrary")
            {
                return CreatePlayEditorLibrariesIfEmpty(ShapeLibraries, library, extensions);
            }
            else if (libraryType == "DrawingLibrary")
            {
                return CreatePlayEditorLibrariesIfEmpty(DrawingLibraries, library, extensions);
            }
            else if (libraryType == "WalkThroughLibrary")
            {
                return CreatePlayEditorLibrariesIfEmpty(WalkthroughLibraries, library, extensions, true);
            }
            return new List<PlayEditorLibrarySettings>();
        }

        /// <summary>
        /// Stores the caller's list for the library and saves, then raises EditorLibrarySet. The
        /// event fires even when libraryType matches none of the three dictionaries and nothing was
        /// stored.
        /// </summary>
        public void SetPlayEditorSettingsForJALRITECLibrary(string libraryType, JALRITECLibrary library, IEnumerable<PlayEditorLibrarySettings> libraries)
        {
            if (libraryType == "ShapeLibrary")
            {
                SetPlayEditorLibraries(ShapeLibraries, library, libraries);
            }
            else if (libraryType == "DrawingLibrary")
            {
                SetPlayEditorLibraries(DrawingLibraries, library, libraries);
            }
            else if (libraryType == "WalkThroughLibrary")
            {
                SetPlayEditorLibraries(WalkthroughLibraries, library, libraries);
            }
            EditorLibrarySet?.Invoke(this, libraryType);
        }

        public void RenamePlayEditorLibrarySettings(string libraryType, string oldName, string newName)
        {
            // Shares its rename logic with OnLibraryRenamed, so a rename from either the editor or
            // the base class moves the same dictionaries.
            RenameLibrarySettingsDictionary(libraryType, oldName, newName);
        }

        protected override void OnLibraryRenamed(string type, string oldName, string newName)
        {
            RenameLibrarySettingsDictionary(type, oldName, newName);
        }

        /// <summary>
        /// Moves the list stored under oldName to newName. An existing entry under newName is
        /// overwritten. Nothing is saved when the type is unknown or oldName is absent.
        /// </summary>
        private void RenameLibrarySettingsDictionary(string libraryType, string oldName, string newName)
        {
            Dictionary<string, List<PlayEditorLibrarySettings>> dict = null;
            if (libraryType == "ShapeLibrary") dict = ShapeLibraries;
            else if (libraryType == "DrawingLibrary") dict = DrawingLibraries;
            else if (libraryType == "WalkThroughLibrary") dict = WalkthroughLibraries;

            if (dict != null && dict.ContainsKey(oldName))
            {
                var entries = dict[oldName];
                dict.Remove(oldName);
                dict[newName] = entries;
                Save();
            }
        }

        /// <summary>
        /// Replaces the stored list with the new one, but first carries over old entries whose file
        /// is currently missing and that the new list does not name (case-insensitive). An entry
        /// for a file that is temporarily unreachable is therefore not lost. Example: old entries A
        /// (exists) and B (missing), new list C, stored result C, B.
        /// </summary>
        private void SetPlayEditorLibraries(Dictionary<string, List<PlayEditorLibrarySettings>> jalritecLibraries, JALRITECLibrary library, IEnumerable<PlayEditorLibrarySettings> libraries)
        {
            // A copy is taken so that appending carried-over entries never changes the caller's
            // sequence.
            var newLibraries = libraries.ToList();
            if (jalritecLibraries.TryGetValue(library.Name, out var currentPlayEditorLibraries))
            {
                foreach (var entry in currentPlayEditorLibraries)
                {
                    if (string.IsNullOrEmpty(entry.FileName) || File.Exists(entry.FileName))
                    {
                        continue;
                    }
                    bool resolvedExists = newLibraries.Any(
                        x => !string.IsNullOrEmpty(x.FileName) && string.Equals(x.FileName, entry.FileName, StringComparison.OrdinalIgnoreCase));
                    if (!resolvedExists)
                    {
                        newLibraries.Add(entry);
                    }
                }
            }
            // Entries are keyed by library.Name, so two libraries sharing a name share one list.
            jalritecLibraries[library.Name] = newLibraries;
            Save();
        }

        private IEnumerable<PlayEditorLibrarySettings> CreatePlayEditorLibrariesIfEmpty(Dictionary<string, List<PlayEditorLibrarySettings>> libraries, JALRITECLibrary library, IEnumerable<string> extensions, bool checkFile = false)
        {
            // The folder is scanned only when the library has no list or an empty one. After that,
            // files added to the folder are not picked up automatically.
            if (!libraries.ContainsKey(library.Name)
                || libraries[library.Name].Count == 0)
            {
                IEnumerable<PlayEditorLibrarySettings> play_editor_libs = new List<PlayEditorLibrarySettings>();
                var files = MileNor.Core.Helpers.FileHelper.GetFiles(library.Path, extensions, SearchOption.TopDirectoryOnly);

                if (checkFile)
                {
                    // Walkthrough entries are built by PlayEditorLibrarySettings.Create from the
                    // file name and its position.
                    play_editor_libs = files.Select((filename, i) => PlayEditorLibrarySettings.Create(filename, i));
                }
                else
                {
                    // Order follows the enumeration order of FileHelper.GetFiles, so the first
                    // file found gets Order 0.
                    play_editor_libs = files.Select((filename, i) => new PlayEditorLibrarySettings
                    {
                        Order = i,
                        Name = Path.GetFileNameWithoutExtension(filename),
                        FileName = filename,
                        ZOrder = 0
                    });
                }
                // ToList materializes the lazy Select, so the stored list is fixed before Save
                // serializes it.
                libraries[library.Name] = play_editor_libs.ToList();
                Save();
            }

            // The stored list is not filtered. Only the returned copy leaves out unresolved
            // entries, although repaired paths are written back into the stored entries
            // themselves.
            return FilterAndHealLibraryFiles(libraries[library.Name]);
        }

        /// <summary>
        /// Returns entries whose file exists, plus missing ones that the library file service can
        /// relocate. Entries with an empty FileName are always dropped from the result.
        /// </summary>
        private List<PlayEditorLibrarySettings> FilterAndHealLibraryFiles(List<PlayEditorLibrarySettings> stored)
        {
            var resolved = new List<PlayEditorLibrarySettings>();
            var anyChange = false;
            // The TryGet result is ignored. When no service is registered, missing files are
            // simply left out and never repaired.
            ServiceRegistry.TryGet<ILibraryFileService>(out var libraryFileService);
            foreach (var entry in stored)
            {
                if (string.IsNullOrEmpty(entry.FileName))
                {
                    continue;
                }
                if (File.Exists(entry.FileName))
                {
                    resolved.Add(entry);
                    continue;
                }
                // The file no longer exists at the saved path. Try to find a moved copy.
                if (libraryFileService != null
                    && libraryFileService.TryFileExists(entry.FileName, out var existsAtOriginalPath, out var foundCandidatePath)
                    && !string.IsNullOrEmpty(foundCandidatePath))
                {
                    // The entry object is changed in place, so the new path also lands in the
                    // stored dictionary list, which the single Save below then writes.
                    entry.FileName = foundCandidatePath;
                    anyChange = true;
                    resolved.Add(entry);
                }
            }

            // Saves at most once, however many entries were repaired, and not at all when nothing
            // changed.
            if (anyChange)
            {
                Save();
            }

            return resolved;
        }

        public void SetDefaultTemplate(JALRITECLibrary library, string templateFilePath)
        {
            // Adds a new key or overwrites an existing one, then always saves.
            if (!DefaultTemplates.ContainsKey(library.Name))
            {
                DefaultTemplates.Add(library.Name, templateFilePath);
            }
            else
            {
                DefaultTemplates[library.Name] = templateFilePath;
            }
            Save();
        }

        public bool ShapesTo2D { get; set; } = false;


        // Integration Data Settings
        public GAESettings GoArmyEdgeSettings { get; set; }

        // GoRout Settings
        public GoRoutSettings GoRoutSettings { get; set; }

        /// <summary>
        /// Lazily creates the configuration set for LANTATRA, GoArmyEdge or HudlIq. Any other type
        /// returns false with null.
        /// </summary>
        public bool TryGetDiagramConfigurations(string type, out IIntegrationDiagramConfigurations configurations)
        {
            // Each case creates its configuration set on first request and keeps it on this
            // instance. The new set is only written on a later Save.
            switch (type)
            {
                case "LANTATRA":
                    LANTATRAConfigurations = LANTATRAConfigurations ?? new IntegrationDiagramConfigurations();
                    configurations = LANTATRAConfigurations;
                    return true;
                case "GoArmyEdge":
                    GAEConfigurations = GAEConfigurations ?? new IntegrationDiagramConfigurations();
                    configurations = GAEConfigurations;
                    return true;
                case "HudlIq":
                    HudlIqConfigurations = HudlIqConfigurations ?? new IntegrationDiagramConfigurations();
                    configurations = HudlIqConfigurations;
                    return true;
                default:
                    break;
            }
            configurations = null;
            return false;
        }

        public IntegrationDiagramConfigurations LANTATRAConfigurations { get; set; }

        public IntegrationDiagramConfigurations GAEConfigurations { get; set; }

        public IntegrationDiagramConfigurations HudlIqConfigurations { get; set; }

        public static void MigrateCutupDefinitions()
        {
            // Runs at most once per settings file. The flag is set and saved after a completed
            // pass, including when the folder is missing or has no JSON files.
            if (Default.CutupDefinitionsMigrated) return;

            try
            {
                var env = ServiceRegistry.Get<IAddInEnvironment>();
                var cutupDir = env.CutupDefinitionsPath;

                if (!Directory.Exists(cutupDir))
                {
                    Default.CutupDefinitionsMigrated = true;
                    Default.Save();
                    return;
                }

                // Only top-level *.json files are read. The files themselves are left in place
                // after migration.
                var files = Directory.GetFiles(cutupDir, "*.json");
                if (files.Length == 0)
                {
                    Default.CutupDefinitionsMigrated = true;
                    Default.Save();
                    return;
                }

                // Case-insensitive property matching lets definition files whose property names
                // differ only in case still bind.
                var jsonOptions = new JsonSerializerOptions
                {
                    WriteIndented = true,
                    PropertyNameCaseInsensitive = true
                };

                foreach (var file in files)
                {
                    try
                    {
                        var content = File.ReadAllText(file);
                        var definition = JsonSerializer.Deserialize<MileNor.Integrations.Core.Models.CutupGenerator.CutupDefinition>(content, jsonOptions);

                        // A definition without a name or partner is skipped silently and is not
                        // reported.
                        if (definition == null || string.IsNullOrWhiteSpace(definition.Name))
                            continue;

                        var partner = definition.Partner;
                        if (string.IsNullOrEmpty(partner))
                            continue;

                        MileNor.Integrations.Core.Models.IntegrationDataSettings integrationSettings = null;

                        // Only the three partner keys in this switch are migrated. Any other
                        // partner value skips the file.
                        switch (partner)
                        {
                            case "Hudl":
                                if (Default.HudlSettings == null)
                                    Default.HudlSettings = new MileNor.Integrations.Core.Models.IntegrationDataSettings();
                                integrationSettings = Default.HudlSettings;
                                break;
                            case "QwikCut":
                                if (Default.QwikCutSettings == null)
                                    Default.QwikCutSettings = new MileNor.Integrations.Core.Models.IntegrationDataSettings();
                                integrationSettings = Default.QwikCutSettings;
                                break;
                            case "Catapult":
                                if (Default.CatapultSettings == null)
                                    Default.CatapultSettings = new CatapultSettings();
                                integrationSettings = Default.CatapultSettings;
                                break;
                            default:
                                continue;
                        }

                        // An existing definition with the same name (case-insensitive) wins.
                        // Migration never renames, unlike InstallCutupDefinition.
                        if (integrationSettings.CutupDefinitions.Any(d =>
                            d.Name != null && d.Name.Equals(definition.Name, StringComparison.OrdinalIgnoreCase)))
                            continue;

                        integrationSettings.CutupDefinitions.Add(definition);
                    }
                    catch { }
                }

                // Reached only when the loop finishes. If ServiceRegistry.Get or the directory
                // listing throws, the outer catch skips this line and migration is tried again on
                // the next call.
                Default.CutupDefinitionsMigrated = true;
                Default.Save();
            }
            catch { } 
        }

        /// <summary>
        /// Installs one cutup definition file and its column set into the partner's settings.
        /// Invalid input gets a warning and changes nothing, and name clashes are resolved by
        /// adding a numbered suffix.
        /// </summary>
        private void InstallCutupDefinition(string path)
        {
            var cutupDef = MileNor.Integrations.Core.Models.CutupGenerator.CutupDefinitionFile.FromFile(path);
            if (cutupDef?.Definition == null || cutupDef?.ColumnSet == null)
            {
                ServiceRegistry.MessageService.HandleWarning($"The cutup definition file is invalid or empty: {path}");
                return;
            }

            // The file-level partner takes precedence over the one inside the definition.
            var partner = cutupDef.Partner ?? cutupDef.Definition.Partner;
            if (string.IsNullOrEmpty(partner))
            {
                ServiceRegistry.MessageService.HandleWarning($"The cutup definition file does not specify a partner: {path}");
                return;
            }

            // This may create the partner's settings object. It is then kept on this instance even
            // when a later step returns early.
            if (!TryGetIntegrationDataSetting(partner, out var settingsInterface))
            {
                ServiceRegistry.MessageService.HandleWarning($"Unknown partner \"{partner}\" in cutup definition file: {path}");
                return;
            }

            // When the partner's settings object is not an IntegrationDataSettings, the file is
            // dropped without any warning.
            if (settingsInterface is not MileNor.Integrations.Core.Models.IntegrationDataSettings settings)
                return;

            // Validate and rename duplicate column set names
            var existingColumnSetNames = new HashSet<string>(
                settings.ColumnSets.Where(cs => cs.Name != null).Select(cs => cs.Name),
                StringComparer.OrdinalIgnoreCase);

            // Names are compared ignoring case, so "Run" clashes with an existing "run".
            if (existingColumnSetNames.Contains(cutupDef.ColumnSet.Name))
            {
                // The counter restarts at 1 and climbs past every taken suffix. With "Run" and
                // "Run (1)" already present, the column set becomes "Run (2)".
                var counter = 1;
                string newName;
                do
                {
                    newName = $"{cutupDef.ColumnSet.Name} ({counter})";
                    counter++;
                } while (existingColumnSetNames.Contains(newName));

                // RenameColumnSet is used instead of setting Name directly, so the file object can
                // carry the new name through to wherever it is referenced.
                cutupDef.RenameColumnSet(newName);
            }

            // Validate and rename duplicate cutup definition names
            var existingDefinitionNames = new HashSet<string>(
                settings.CutupDefinitions.Where(d => d.Name != null).Select(d => d.Name),
                StringComparer.OrdinalIgnoreCase);

            // Definition names are checked against the partner's definitions only, separately from
            // the column set names above, so the two can get different suffixes.
            if (existingDefinitionNames.Contains(cutupDef.Definition.Name))
            {
                var counter = 1;
                string newName;
                do
                {
                    newName = $"{cutupDef.Definition.Name} ({counter})";
                    counter++;
                } while (existingDefinitionNames.Contains(newName));

                cutupDef.Definition.Name = newName;
            }

            // Paired partner always wins
            cutupDef.Definition.Partner = partner;

            // The column set and the definition are appended together, and a single Save persists
            // both along with any settings object created during lookup.
            settings.ColumnSets.Add(cutupDef.ColumnSet);
            settings.CutupDefinitions.Add(cutupDef.Definition);
            Save();
        }
    }
}
