/*
 * Holds a fixed list of named settings groups that an archive can save and restore. Each group
 * describes how one slice of a Settings object is copied from a source to a target, and may also
 * describe an additive merge, whether the source has anything to carry, whether the current
 * license allows the group, and which files or folders the slice points at. Copy replaces the
 * target's values with deep copies made by JsonClone, while Merge keeps what the target already
 * has and adds or overwrites by key. Integration groups keep this machine's team identity through
 * PreserveIdentity, and child groups marked by ParentId copy that identity only when they are
 * chosen. License checks count as unlicensed when the licensing service is missing or throws, and
 * the content-root helpers turn stored paths into ContentRootCandidate entries tagged with a group
 * id and a category.
 */
using MileNor.Core.Enums;
using MileNor.Core.Models;
using MileNor.Core.Models.Export;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.GoRout;
using MileNor.Integrations.Core.Models.Catapult;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Integrations.Core.Models.HudlIq;
using MileNor.PlayEditor.Models;
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Playbook.Archive
{
    /// <summary>
    /// Holds no state apart from the All list, so every caller shares the same definitions; the
    /// lambdas change only the Settings objects they are handed, source included.
    /// </summary>
    public static class SettingsArchiveGroups
    {
        /// <summary>
        /// The definitions are built once, when the class is first used. Each child's ParentId
        /// names its parent's Id, and each child is listed right after its parent. Members a group
        /// does not assign keep the definition's defaults. Where Copy clones a nullable section
        /// with no fallback (Accel, HudlIq configurations, LANTATRA, GAE, GoRout), a null source
        /// sets the target to null. The Libraries group offers as content roots only libraries
        /// whose LibraryType is "Local" and whose Path is non-empty, using the category key as the
        /// category.
        /// </summary>
        public static IReadOnlyList<SettingsGroupDefinition> All { get; } = new List<SettingsGroupDefinition>
        {
            new SettingsGroupDefinition
            {
                // Main has no Merge. Its only content root is OverrideBackgroundImagePath under
                // "Backgrounds", listed whenever that path is non-blank, even if
                // OverrideBackgroundImage is off.
                Id = "Main",
                DisplayName = "Main Settings",
                Copy = (src, dst) =>
                {
                    // These are plain field-by-field assignments with no cloning, so a Main option
                    // is carried only if it has a line here.
                    dst.AlwaysOpenPlaybook = src.AlwaysOpenPlaybook;
                    dst.Alignment = src.Alignment;
                    dst.UseFileNameForTitle = src.UseFileNameForTitle;
                    dst.ExcludeFileNamePlayIdFromTitle = src.ExcludeFileNamePlayIdFromTitle;
                    dst.UseNotesForTitle = src.UseNotesForTitle;
                    dst.UsePlayTitleStyle = src.UsePlayTitleStyle;
                    dst.BringPlayToFront = src.BringPlayToFront;
                    dst.SendPlayToBack = src.SendPlayToBack;
                    dst.UseLegacy = src.UseLegacy;
                    dst.DoNotResizeFont = src.DoNotResizeFont;
                    dst.NormalizeForeignVisio = src.NormalizeForeignVisio;
                    dst.VisioExcludeBackground = src.VisioExcludeBackground;
                    dst.ExcludeBoundingBox = src.ExcludeBoundingBox;
                    dst.ShowPreview = src.ShowPreview;
                    dst.PreviewSize = src.PreviewSize;
                    dst.ShowPreviewPanel = src.ShowPreviewPanel;
                    dst.PreviewPanelHeight = src.PreviewPanelHeight;
                    dst.ResetNumbering = src.ResetNumbering;
                    dst.ExcludeBackgroundImage = src.ExcludeBackgroundImage;
                    dst.OverrideBackgroundImage = src.OverrideBackgroundImage;
                    dst.OverrideBackgroundImagePath = src.OverrideBackgroundImagePath;
                    dst.AddToNewPage = src.AddToNewPage;
                    dst.LocalFilesSortOrder = src.LocalFilesSortOrder;
                    dst.ShowWhenNewVersionIsAvailable = src.ShowWhenNewVersionIsAvailable;
                    dst.LibraryView = src.LibraryView;
                },
                GetContentRoots = s => FileRoots("Main", s.OverrideBackgroundImagePath, "Backgrounds"),
            },
            new SettingsGroupDefinition
            {
                Id = "Theme",
                DisplayName = "Theme & Logo",
                Copy = (src, dst) =>
                {
                    // Theme copies only the palette color and the user logo, and has neither a
                    // Merge nor content roots.
                    dst.PalletColor = src.PalletColor;
                    dst.UserLogo = src.UserLogo;
                },
            },
            new SettingsGroupDefinition
            {
                Id = "Libraries",
                DisplayName = "Library Locations",
                Copy = (src, dst) => dst.Libraries = JsonClone(src.Libraries) ?? new LibraryContainer(),
                Merge = MergeLibraries,
                HasData = s => s.Libraries != null && s.Libraries.HasLibraries,
                GetContentRoots = s => (s.Libraries?.Libraries ?? new Dictionary<string, List<JALRITECLibrary>>())
                    .SelectMany(kvp => (kvp.Value ?? new List<JALRITECLibrary>()).Where(lib => lib.LibraryType == "Local" && !string.IsNullOrEmpty(lib.Path))
                        .Select(lib => new ContentRootCandidate { Path = lib.Path, DisplayName = lib.Name, GroupId = "Libraries", Category = kvp.Key })),
            },
            new SettingsGroupDefinition
            {
                Id = "Playbook",
                DisplayName = "Playbook",
                Copy = (src, dst) =>
                {
                    // Scalars and the selected library and template references are copied as they
                    // stand. Every collection is deep-cloned, so later edits to the target cannot
                    // reach the source, and a null source collection becomes a new empty one.
                    dst.CurrentPlayLibrary = src.CurrentPlayLibrary;
                    dst.DefaultLibrary = src.DefaultLibrary;
                    dst.DefaultTemplate = src.DefaultTemplate;
                    dst.DefaultTemplates = JsonClone(src.DefaultTemplates) ?? new Dictionary<string, string>();
                    dst.LibrarySettings = JsonClone(src.LibrarySettings) ?? new Dictionary<string, PlayLibrarySettings>();
                    dst.SelectedStencils = JsonClone(src.SelectedStencils) ?? new List<string>();
                    dst.ExportSettings = JsonClone(src.ExportSettings) ?? new ExportSettings();
                    dst.ExportToExcelSettings = JsonClone(src.ExportToExcelSettings) ?? new ExportToExcelSettings();
                    dst.TemplateItemSettings = JsonClone(src.TemplateItemSettings) ?? new TemplateItemSettings();
                    dst.PathMappings = JsonClone(src.PathMappings) ?? new List<RootPathMapping>();
                    dst.UseNotes = src.UseNotes;
                    dst.NumberPrefix = src.NumberPrefix;
                    dst.PageFile = src.PageFile;
                    dst.FileType = src.FileType;
                    dst.ShapesTo2D = src.ShapesTo2D;
                },
                Merge = (src, dst) =>
                {
                    // MergeByKey does nothing when the target dictionary is null, so the
                    // dictionary is created first; without this, the incoming templates and
                    // library settings would be dropped.
                    if (dst.DefaultTemplates == null) dst.DefaultTemplates = new Dictionary<string, string>();
                    MergeByKey(src.DefaultTemplates, dst.DefaultTemplates);
                    if (dst.LibrarySettings == null) dst.LibrarySettings = new Dictionary<string, PlayLibrarySettings>();
                    MergeByKey(src.LibrarySettings, dst.LibrarySettings);

                    // Backfill selections only when the target's is unset, and only when the source's
                    // value resolves to something: overwriting with a reference that cannot be resolved
                    // would create silent references to nothing.
                    if (string.IsNullOrWhiteSpace(dst.CurrentPlayLibrary) && RefersToLibrary(dst, src.CurrentPlayLibrary))
                        dst.CurrentPlayLibrary = src.CurrentPlayLibrary;
                    // Both library checks search the target's own libraries, so a backfilled
                    // selection always names a library that dst holds in its "Library" category at
                    // this moment.
                    if (string.IsNullOrWhiteSpace(dst.DefaultLibrary) && RefersToLibrary(dst, src.DefaultLibrary))
                        dst.DefaultLibrary = src.DefaultLibrary;
                    // A template is backfilled only when its file exists on this machine.
                    // FileExistsSafe also returns false for a blank path and when the check
                    // throws.
                    if (string.IsNullOrWhiteSpace(dst.DefaultTemplate) && FileExistsSafe(src.DefaultTemplate))
                        dst.DefaultTemplate = src.DefaultTemplate;

                    // Forms the union of both stencil lists, target first, drops blank entries and
                    // removes case-insensitive duplicates, keeping the first spelling. For
                    // example, dst ["Offense"] and src ["offense", "Defense", ""] give ["Offense",
                    // "Defense"].
                    dst.SelectedStencils = (dst.SelectedStencils ?? new List<string>())
                        .Concat(src.SelectedStencils ?? new List<string>())
                        .Where(s => !string.IsNullOrWhiteSpace(s))
                        .Distinct(StringComparer.OrdinalIgnoreCase)
                        .ToList();

                    // The path mappings go to the archive service's merge. The export, Excel and
                    // template-item settings below are replaced outright by deep copies of the
                    // source rather than merged, and the scalar options take the source's values.
                    SettingsArchiveService.MergePathMappings(dst, null, src.PathMappings);
                    dst.ExportSettings = JsonClone(src.ExportSettings) ?? new ExportSettings();
                    dst.ExportToExcelSettings = JsonClone(src.ExportToExcelSettings) ?? new ExportToExcelSettings();
                    dst.TemplateItemSettings = JsonClone(src.TemplateItemSettings) ?? new TemplateItemSettings();
                    dst.UseNotes = src.UseNotes;
                    dst.NumberPrefix = src.NumberPrefix;
                    dst.PageFile = src.PageFile;
                    dst.FileType = src.FileType;
                    dst.ShapesTo2D = src.ShapesTo2D;
                },
                GetContentRoots = s => FileRoots("Playbook", s.DefaultTemplate, "Templates")
                    .Concat((s.DefaultTemplates ?? new Dictionary<string, string>()).Values
                        .SelectMany(path => FileRoots("Playbook", path, "Templates"))),
            },
            new SettingsGroupDefinition
            {
                Id = "PlayEditor",
                DisplayName = "Play Editor",
                IsLicensed = PlayEditorLicensed,
                Copy = (src, dst) =>
                {
                    // Each library dictionary and the wizard configs are deep-cloned, with null
                    // turned into an empty dictionary, so Copy never leaves a null collection in
                    // dst.
                    dst.ShapeLibraries = JsonClone(src.ShapeLibraries) ?? new Dictionary<string, List<PlayEditorLibrarySettings>>();
                    dst.DrawingLibraries = JsonClone(src.DrawingLibraries) ?? new Dictionary<string, List<PlayEditorLibrarySettings>>();
                    dst.WalkthroughLibraries = JsonClone(src.WalkthroughLibraries) ?? new Dictionary<string, List<PlayEditorLibrarySettings>>();
                    dst.Configs = JsonClone(src.Configs) ?? new Dictionary<string, PlayWizard>();
                    dst.AlwaysOpenPlayEditor = src.AlwaysOpenPlayEditor;
                    dst.OverwriteBackground = src.OverwriteBackground;
                    dst.ExportFolder = src.ExportFolder;
                    dst.AutoNamePlays = src.AutoNamePlays;
                    dst.NameFormat = src.NameFormat;
                    dst.KanBanOrientation = src.KanBanOrientation;
                    dst.FlipHorizontal = src.FlipHorizontal;
                    dst.FlipVertical = src.FlipVertical;
                    dst.LineColor = src.LineColor;
                    dst.LineThickness = src.LineThickness;
                    dst.LineDashType = src.LineDashType;
                    dst.LineEnd = src.LineEnd;
                    dst.LineEndSize = src.LineEndSize;
                    dst.GroupLine = src.GroupLine;
                    dst.SendLineToBack = src.SendLineToBack;
                    dst.GroupShape = src.GroupShape;
                },
                Merge = (src, dst) =>
                {
                    // These are created up front because MergeByKey ignores a null target.
                    if (dst.ShapeLibraries == null) dst.ShapeLibraries = new Dictionary<string, List<PlayEditorLibrarySettings>>();
                    if (dst.DrawingLibraries == null) dst.DrawingLibraries = new Dictionary<string, List<PlayEditorLibrarySettings>>();
                    if (dst.WalkthroughLibraries == null) dst.WalkthroughLibraries = new Dictionary<string, List<PlayEditorLibrarySettings>>();
                    if (dst.Configs == null) dst.Configs = new Dictionary<string, PlayWizard>();
                    // Each source key replaces the target's whole list or config under the
                    // matching key, and keys found only in the target are kept.
                    MergeByKey(src.ShapeLibraries, dst.ShapeLibraries);
                    MergeByKey(src.DrawingLibraries, dst.DrawingLibraries);
                    MergeByKey(src.WalkthroughLibraries, dst.WalkthroughLibraries);
                    MergeByKey(src.Configs, dst.Configs);
                    // The drawing and naming options are not additive, so the source's values
                    // overwrite the target's.
                    dst.AlwaysOpenPlayEditor = src.AlwaysOpenPlayEditor;
                    dst.OverwriteBackground = src.OverwriteBackground;
                    dst.ExportFolder = src.ExportFolder;
                    dst.AutoNamePlays = src.AutoNamePlays;
                    dst.NameFormat = src.NameFormat;
                    dst.KanBanOrientation = src.KanBanOrientation;
                    dst.FlipHorizontal = src.FlipHorizontal;
                    dst.FlipVertical = src.FlipVertical;
                    dst.LineColor = src.LineColor;
                    dst.LineThickness = src.LineThickness;
                    dst.LineDashType = src.LineDashType;
                    dst.LineEnd = src.LineEnd;
                    dst.LineEndSize = src.LineEndSize;
                    dst.GroupLine = src.GroupLine;
                    dst.SendLineToBack = src.SendLineToBack;
                    dst.GroupShape = src.GroupShape;
                },
                GetContentRoots = s => PlayEditorLibraryFiles(s.ShapeLibraries, "ShapeLibrary")
                    .Concat(PlayEditorLibraryFiles(s.DrawingLibraries, "DrawingLibrary"))
                    .Concat(PlayEditorLibraryFiles(s.WalkthroughLibraries, "WalkThroughLibrary")),
            },
            new SettingsGroupDefinition
            {
                Id = "Accel",
                DisplayName = "Accel Scout",
                IsLicensed = AccelLicensed,
                Copy = (src, dst) => dst.ScoutSettings = JsonClone(src.ScoutSettings),
                HasData = s => s.ScoutSettings != null,
                GetContentRoots = s => s.ScoutSettings == null ? Enumerable.Empty<ContentRootCandidate>()
                    : FileRoots("Accel", s.ScoutSettings.Folder)
                        .Concat(FileRoots("Accel", s.ScoutSettings.ExportLibraryPath))
                        .Concat(FileRoots("Accel", s.ScoutSettings.ExportTemplatePath)),
            },
            new SettingsGroupDefinition
            {
                Id = "Hudl",
                DisplayName = "Hudl",
                IsLicensed = () => Licensed(ExtensionTypes.EnableIntegration_Hudl),
                Copy = (src, dst) => {
                    // The target's current section is captured before it is replaced, so
                    // PreserveIdentity can copy this machine's identity onto the clone.
                    var prior = dst.HudlSettings;
                    var clone = JsonClone(src.HudlSettings);
                    PreserveIdentity(clone, prior);   // the machine's own identity survives any restore
                    // When the source has no Hudl section, the clone is null and the target's Hudl
                    // settings, identity included, become null.
                    dst.HudlSettings = clone;
                },
                HasData = s => s.HudlSettings != null,
                GetContentRoots = s => FileRoots("Hudl", s.HudlSettings?.BackgroundFile, "Backgrounds"),
            },
            // Opt-in, visible only as a child of the group it belongs to: restoring a colleague's
            // archive must not switch this machine to their Hudl team identity.
            new SettingsGroupDefinition
            {
                Id = "Hudl.Identity",
                ParentId = "Hudl",
                DisplayName = "Team identity (team id, notify email)",
                IsLicensed = () => Licensed(ExtensionTypes.EnableIntegration_Hudl),
                Copy = (src, dst) =>
                {
                    // Nothing changes when the source has no Hudl section. The parent's Copy puts
                    // the prior identity back onto its clone, so these values stay only if this
                    // Copy runs after the parent's.
                    if (src.HudlSettings == null) return;
                    // A missing target section is created so the identity has somewhere to go; its
                    // other fields keep the IntegrationDataSettings defaults.
                    if (dst.HudlSettings == null) dst.HudlSettings = new IntegrationDataSettings();
                    dst.HudlSettings.TeamId = src.HudlSettings.TeamId;
                    dst.HudlSettings.NotifyEmail = src.HudlSettings.NotifyEmail;
                },
                HasData = s => s.HudlSettings != null,
            },
            new SettingsGroupDefinition
            {
                Id = "QwikCut",
                DisplayName = "QwikCut",
                IsLicensed = () => Licensed(ExtensionTypes.EnableIntegration_QwickCut),
                Copy = (src, dst) => {
                    // Uses the same capture, clone and identity carry-over as Hudl, applied to the
                    // QwikCut section.
                    var prior = dst.QwikCutSettings;
                    var clone = JsonClone(src.QwikCutSettings);
                    PreserveIdentity(clone, prior);
                    dst.QwikCutSettings = clone;
                },
                HasData = s => s.QwikCutSettings != null,
                GetContentRoots = s => FileRoots("QwikCut", s.QwikCutSettings?.BackgroundFile, "Backgrounds"),
            },
            new SettingsGroupDefinition
            {
                Id = "QwikCut.Identity",
                ParentId = "QwikCut",
                DisplayName = "Team identity (team id, notify email)",
                IsLicensed = () => Licensed(ExtensionTypes.EnableIntegration_QwickCut),
                Copy = (src, dst) =>
                {
                    // Only the team id and notify email come from the source; the offline and
                    // prepare-and-present folders are never part of this child.
                    if (src.QwikCutSettings == null) return;
                    if (dst.QwikCutSettings == null) dst.QwikCutSettings = new IntegrationDataSettings();
                    dst.QwikCutSettings.TeamId = src.QwikCutSettings.TeamId;
                    dst.QwikCutSettings.NotifyEmail = src.QwikCutSettings.NotifyEmail;
                },
                HasData = s => s.QwikCutSettings != null,
            },
            new SettingsGroupDefinition
            {
                Id = "HudlIq",
                DisplayName = "Hudl IQ",
                IsLicensed = () => Licensed(ExtensionTypes.EnableIntegration_HudlIQ),
                Copy = (src, dst) => {
                    // The clone follows the same capture, clone and identity steps as Hudl.
                    var prior = dst.HudlIqSettings;
                    var clone = JsonClone(src.HudlIqSettings);
                    PreserveIdentity(clone, prior);
                    // Pick is also kept from the target, alongside the identity fields. If the
                    // target had no Hudl IQ section, Pick ends up null.
                    if (clone != null) clone.Pick = prior?.Pick;
                    dst.HudlIqSettings = clone;
                    // The configurations are replaced outright, with no identity handling, and
                    // become null when the source has none.
                    dst.HudlIqConfigurations = JsonClone(src.HudlIqConfigurations);
                },
                HasData = s => s.HudlIqSettings != null || s.HudlIqConfigurations != null,
                GetContentRoots = s => FileRoots("HudlIq", s.HudlIqSettings?.BackgroundFile, "Backgrounds")
                    .Concat(FileRoots("HudlIq", s.HudlIqSettings?.FileFolder))
                    .Concat((s.HudlIqConfigurations?.PlayDiagramSettings ?? new List<PlayDiagramSettings>())
                        .SelectMany(pds => FileRoots("HudlIq", pds.BackgroundFile, "Backgrounds"))),
            },
            new SettingsGroupDefinition
            {
                Id = "Catapult",
                DisplayName = "Catapult",
                IsLicensed = () => Licensed(ExtensionTypes.EnableIntegration_Catapult),
                Copy = (src, dst) => {
                    // The clone gets the same identity carry-over as Hudl.
                    var prior = dst.CatapultSettings;
                    var clone = JsonClone(src.CatapultSettings);
                    PreserveIdentity(clone, prior);
                    if (clone != null)
                    {
                        // Besides identity, the selected SOB and game plan ids stay as they were
                        // on this machine, and so do the pinned folders. With no prior section,
                        // the ids become null and the folders an empty list.
                        clone.SelectedSobId = prior?.SelectedSobId;
                        clone.SelectedGameplanId = prior?.SelectedGameplanId;
                        clone.MyJALRITECFolders = prior?.MyJALRITECFolders ?? new List<MyJALRITECFolder>();
                    }
                    dst.CatapultSettings = clone;
                },
                HasData = s => s.CatapultSettings != null,
                GetContentRoots = s => FileRoots("Catapult", s.CatapultSettings?.BackgroundFile, "Backgrounds")
                    .Concat(FileRoots("Catapult", s.CatapultSettings?.FileFolder)),
            },
            new SettingsGroupDefinition
            {
                Id = "Catapult.Identity",
                ParentId = "Catapult",
                DisplayName = "Team identity (team id, notify email, game plans, pinned folders)",
                IsLicensed = () => Licensed(ExtensionTypes.EnableIntegration_Catapult),
                Copy = (src, dst) =>
                {
                    // Copies what the parent's Copy keeps back: team id, notify email, both
                    // selected ids and a deep copy of the pinned folders. The offline and
                    // prepare-and-present folders are not included.
                    if (src.CatapultSettings == null) return;
                    if (dst.CatapultSettings == null) dst.CatapultSettings = new CatapultSettings();
                    dst.CatapultSettings.TeamId = src.CatapultSettings.TeamId;
                    dst.CatapultSettings.NotifyEmail = src.CatapultSettings.NotifyEmail;
                    dst.CatapultSettings.SelectedSobId = src.CatapultSettings.SelectedSobId;
                    dst.CatapultSettings.SelectedGameplanId = src.CatapultSettings.SelectedGameplanId;
                    dst.CatapultSettings.MyJALRITECFolders = JsonClone(src.CatapultSettings.MyJALRITECFolders) ?? new List<MyJALRITECFolder>();
                },
                HasData = s => s.CatapultSettings != null,
            },
            new SettingsGroupDefinition
            {
                Id = "LANTATRA",
                DisplayName = "LANTATRA Import",
                IsLicensed = () => Licensed(ExtensionTypes.EnableIntegration_LantaTra),
                Copy = (src, dst) => dst.LANTATRAConfigurations = JsonClone(src.LANTATRAConfigurations),
                HasData = s => s.LANTATRAConfigurations != null,
                GetContentRoots = s => s.LANTATRAConfigurations == null ? Enumerable.Empty<ContentRootCandidate>()
                    : (s.LANTATRAConfigurations.PlayDiagramSettings ?? new List<PlayDiagramSettings>())
                        .SelectMany(pds => FileRoots("LANTATRA", pds.BackgroundFile, "Backgrounds")),
            },
            new SettingsGroupDefinition
            {
                Id = "GAE",
                DisplayName = "Go Army Edge",
                IsLicensed = () => Licensed(ExtensionTypes.EnableIntegration_GAE),
                Copy = (src, dst) =>
                {
                    // Both sections are replaced by deep copies, and a null source section clears
                    // the target's. The content roots come only from the background files in
                    // GAEConfigurations' play diagram settings.
                    dst.GAEConfigurations = JsonClone(src.GAEConfigurations);
                    dst.GoArmyEdgeSettings = JsonClone(src.GoArmyEdgeSettings);
                },
                HasData = s => s.GAEConfigurations != null || s.GoArmyEdgeSettings != null,
                GetContentRoots = s => (s.GAEConfigurations?.PlayDiagramSettings ?? new List<PlayDiagramSettings>())
                    .SelectMany(pds => FileRoots("GAE", pds.BackgroundFile, "Backgrounds")),
            },
            new SettingsGroupDefinition
            {
                Id = "GoRout",
                DisplayName = "GoRout",
                IsLicensed = () => Licensed(ExtensionTypes.EnableIntegration_GoRout),
                Copy = (src, dst) => dst.GoRoutSettings = JsonClone(src.GoRoutSettings),
                HasData = s => s.GoRoutSettings != null,
            },
        };

        /// <summary>
        /// Returns null when no group has this id. The comparison is ordinal and case-sensitive, so
        /// "hudl" does not find "Hudl".
        /// </summary>
        public static SettingsGroupDefinition Find(string id)
            => All.FirstOrDefault(g => g.Id == id);

        /// <summary>
        /// Deep clone through a System.Text.Json round trip with default options.
        /// </summary>
        internal static T JsonClone<T>(T source)
        {
            // A null source gives default(T) without serializing, which is null for the reference
            // types cloned here.
            if (source == null) return default(T);
            // Serialization follows the static type T with default options. Fields are not
            // included, properties declared only on a derived type are dropped, and members the
            // default serializer cannot set come back at their defaults.
            var json = System.Text.Json.JsonSerializer.Serialize(source);
            return System.Text.Json.JsonSerializer.Deserialize<T>(json);
        }

        /// <summary>
        /// A missing licensing service, or any exception while reaching or asking it, counts as
        /// unlicensed, so listing groups never fails because of licensing.
        /// </summary>
        private static bool Licensed(ExtensionTypes extension)
        {
            try { var svc = MileNor.Core.ServiceRegistry.LicensingService; return svc != null && svc.HasExtension(extension); }
            catch { return false; }
        }

        /// <summary>
        /// Accel uses its own flag on the licensing service instead of an ExtensionTypes value; a
        /// null service gives false through the null-conditional, and a throw is caught.
        /// </summary>
        private static bool AccelLicensed()
        {
            try { return MileNor.Core.ServiceRegistry.LicensingService?.HasAccelExtension == true; }
            catch { return false; }
        }

        /// <summary>
        /// Works the same way as AccelLicensed, using the Play Editor flag.
        /// </summary>
        private static bool PlayEditorLicensed()
        {
            try { return MileNor.Core.ServiceRegistry.LicensingService?.HasPlayEditorExtension == true; }
            catch { return false; }
        }

        // The machine's own identity survives any restore: team id, notify email and the
        // offline and prepare-and-present folders stay as they were on this machine.
        private static void PreserveIdentity(IntegrationDataSettings clone, IntegrationDataSettings prior)
        {
            // A null clone means the source had no section, so there is nothing to stamp. With a
            // null prior, every identity field on the clone is set to null rather than keeping the
            // source's value, so a source team id never survives a Copy.
            if (clone == null) return;
            clone.TeamId = prior?.TeamId;
            clone.NotifyEmail = prior?.NotifyEmail;
            clone.OfflineFolder = prior?.OfflineFolder;
            clone.PrepareAndPresentFolder = prior?.PrepareAndPresentFolder;
        }

        /// <summary>
        /// Additive library merge. Match by Path first, then by Name; never delete.
        /// When the incoming library matches one entry by path and another by name, the
        /// incoming one is renamed to a unique conflict name before it is applied.
        /// </summary>
        private static void MergeLibraries(Settings src, Settings dst)
        {
            // Both levels of the target container are created if missing, so the matching and
            // adding below always have a dictionary and list to work on.
            if (dst.Libraries == null) dst.Libraries = new LibraryContainer();
            if (dst.Libraries.Libraries == null) dst.Libraries.Libraries = new Dictionary<string, List<JALRITECLibrary>>();
            // Categories are walked from the source. A category absent from dst, or present with a
            // null list, gets a new empty list before its libraries are merged.
            foreach (var kvp in src.Libraries?.Libraries ?? new Dictionary<string, List<JALRITECLibrary>>())
            {
                var key = kvp.Key;
                if (!dst.Libraries.Libraries.TryGetValue(key, out var list) || list == null)
                {
                    list = new List<JALRITECLibrary>();
                    dst.Libraries.Libraries[key] = list;
                }
                foreach (var incoming in kvp.Value ?? new List<JALRITECLibrary>())
                {
                    // Entries without a name are skipped, since the name is one of the two match
                    // keys and the conflict rename needs it.
                    if (incoming == null || string.IsNullOrWhiteSpace(incoming.Name)) continue;
                    var byPath = list.FirstOrDefault(l => LibrarySatellites.PathEquals(l.Path, incoming.Path));
                    var byName = list.FirstOrDefault(l => LibrarySatellites.NameEquals(l.Name, incoming.Name));
                    // A path match wins over a name match, so an incoming library at an existing
                    // path updates that entry even when the names differ.
                    var existing = byPath ?? byName;
                    if (existing == null)
                    {
                        // Brand new: add a copy of it.
                        list.Add(JsonClone(incoming));
                        continue;
                    }
                    // Matched by path under one name and by name under another: the incoming
                    // library gets a unique name so the two entries stay apart.
                    if (byPath != null && byName != null && !ReferenceEquals(byPath, byName))
                    {
                        // For example, dst holds A at path P1 and B at P2, and the incoming
                        // library is named B at P1. byPath is A and byName is B, so the incoming
                        // library gets a name from UniqueName that is not in the taken set {A, B},
                        // compared case-insensitively. A then takes that name and path P1, and B
                        // is left untouched.
                        var taken = new HashSet<string>(list.Select(l => l.Name).Where(n => !string.IsNullOrWhiteSpace(n)),
                            StringComparer.OrdinalIgnoreCase);
                        var conflictName = SettingsMergePlanner.UniqueName(incoming.Name.Trim(), taken);
                        // Rename is given the old and the new name, so it runs on the source
                        // before incoming.Name is overwritten.
                        LibrarySatellites.Rename(src, key, incoming.Name, conflictName);
                        incoming.Name = conflictName;
                    }
                    // Reference repair first, from the pre-merge name and path of the existing entry.
                    LibrarySatellites.Rename(dst, key, existing.Name, incoming.Name);
                    LibrarySatellites.Repath(dst, key, existing.Path, incoming.Path);
                    // The matched entry is updated in place and nothing is removed, so a merge can
                    // only add or rename libraries; the incoming object itself is not added here.
                    existing.Name = incoming.Name;
                    existing.Path = incoming.Path;
                    existing.LibraryType = incoming.LibraryType;
                }
            }
        }

        private static void MergeByKey<T>(Dictionary<string, T> source, Dictionary<string, T> target)
        {
            // A null on either side makes the merge a no-op, which is why callers create the
            // target first.
            if (source == null || target == null) return;
            foreach (var kvp in source)
            {
                // Entries with blank keys are skipped.
                if (string.IsNullOrWhiteSpace(kvp.Key)) continue;
                // Case-insensitive match against the target's own key so a library that differs
                // only in casing merges into one entry instead of two.
                var existingKey = target.Keys.FirstOrDefault(k => string.Equals(k, kvp.Key, StringComparison.OrdinalIgnoreCase));
                // For example, the target has "Offense" and the source has "offense": the old key
                // is removed and the value is stored under "offense" as a deep copy of the
                // source's value. Values are replaced whole, not merged.
                if (existingKey != null && existingKey != kvp.Key) target.Remove(existingKey);
                target[kvp.Key] = JsonClone(kvp.Value);
            }
        }

        // A stored library reference (DefaultLibrary/CurrentPlayLibrary) answers to either its
        // folder or its name. A reference that resolves to nothing in this machine's own
        // libraries is not copied.
        private static bool RefersToLibrary(Settings target, string value)
        {
            // A blank reference never counts as resolving.
            if (string.IsNullOrWhiteSpace(value)) return false;
            // Only the "Library" category of the target's libraries is searched, and a reference
            // matches either a path or a name through the LibrarySatellites comparers.
            var libs = target.Libraries?["Library"] ?? new List<JALRITECLibrary>();
            return libs.Any(l => LibrarySatellites.PathEquals(l.Path, value)
                || LibrarySatellites.NameEquals(l.Name, value));
        }

        private static bool FileExistsSafe(string path)
        {
            // A blank path and any exception from the file check both count as absent.
            try { return !string.IsNullOrWhiteSpace(path) && System.IO.File.Exists(path); }
            catch { return false; }
        }

        // --- content-root helpers -------------------------------------------------

        private static IEnumerable<ContentRootCandidate> FileRoots(string groupId, string path, string category = null)
        {
            // Yields nothing for a blank path and otherwise exactly one candidate, so callers can
            // concatenate the results without null checks.
            if (string.IsNullOrWhiteSpace(path)) yield break;
            // DisplayName is the last path segment after trailing separators are trimmed, so a
            // folder stored as ".../Backgrounds/" shows as "Backgrounds" instead of an empty name.
            yield return new ContentRootCandidate
            {
                Path = path,
                DisplayName = System.IO.Path.GetFileName(path.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)),
                GroupId = groupId,
                Category = category,
            };
        }

        /// <summary>
        /// Flattens every category's list, skipping null lists, null entries and blank file names,
        /// and tags each file with group "PlayEditor" and the given category; the dictionary key is
        /// not used.
        /// </summary>
        private static IEnumerable<ContentRootCandidate> PlayEditorLibraryFiles(
            Dictionary<string, List<PlayEditorLibrarySettings>> libraries, string category)
            => (libraries ?? new Dictionary<string, List<PlayEditorLibrarySettings>>())
                .SelectMany(kvp => kvp.Value ?? Enumerable.Empty<PlayEditorLibrarySettings>())
                .Select(lib => lib?.FileName)
                .Where(f => !string.IsNullOrWhiteSpace(f))
                .SelectMany(f => FileRoots("PlayEditor", f, category));
    }
}
