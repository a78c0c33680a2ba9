/*
 * Holds an older, flat set of add-in preferences and copies them into a newer
 * MileNor.Playbook.Settings object. Property initializers and the constructor supply the defaults,
 * and the constructor points the drawing libraries, images, videos and several save folders at
 * folders in the user's profile. Migrate is the only entry point. It reads the host Office
 * application once, then runs a series of separate try blocks (base values, host libraries, each
 * integration, play editor) that write into the target, and last calls Save. A failure in one
 * block is reported through ServiceRegistry.MessageService and does not stop later blocks, so a
 * partly migrated result can still be saved.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MileNor.Core;
using MileNor.Core.Models;
using MileNor.Core.PlayEditing;
using MileNor.Integrations.Core.Models;
using MileNor.Playbook;
using MileNor.PlayEditor.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using Formatting = Newtonsoft.Json.Formatting;

namespace MileNor.Legacy
{
    /// <summary>
    /// Apart from BackgroundImage, whose setter opens the image to measure it, every property is a
    /// plain auto-property with an optional initializer. Assigning values in any order therefore
    /// has no side effects.
    /// </summary>
    internal class SettingsLegacy
    {
        #region base setings

        /// <summary>
        /// The older location: a MileNor folder in the user's documents (SpecialFolder.Personal).
        /// </summary>
        private static readonly string settingsPathOLD = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor");

        /// <summary>
        /// The settings.json path inside the older folder.
        /// </summary>
        private static readonly string settingsFilePathOLD = Path.Combine(settingsPathOLD, "settings.json");

        /// <summary>
        /// The current location: LocalApplicationData\MileNorInc\MileNor.
        /// </summary>
        private static readonly string settingsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MileNorInc", "MileNor");

        /// <summary>
        /// The settings.json path inside the current folder. FilePath returns this one.
        /// </summary>
        private static readonly string settingsFilePath = Path.Combine(settingsPath, "settings.json");

        /// <summary>
        /// Resolves to the same folder as settingsPathOLD. The constructor builds the default
        /// Library paths for both Visio and PowerPoint from it, e.g. Documents\MileNor\Library.
        /// </summary>
        private static readonly string userDocumentsPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor");

        /// <summary>
        /// Read-only access to the current settings file path, not the older one.
        /// </summary>
        public static string FilePath => settingsFilePath;

        /// <summary>
        /// Static slot with a private setter, so only code inside this class can replace the shared
        /// instance.
        /// </summary>
        public static SettingsLegacy Default { get; private set; }

        public bool ExcludeBackgroundImage { get; set; } = false;
        /// <summary>
        /// Free-form string that defaults to "prod". Nothing in this class checks its value.
        /// </summary>
        public string CloudEnvironment { get; set; } = "prod";

        public bool UseFileNameForTitle { get; set; } = false;

        public bool UsePlayTitleStyle { get; set; } = false;

        public bool UseLettering { get; set; } = false;

        public bool DoNotResuzeFont { get; set; } = false;

        public bool BringPlayToFront { get; set; } = false;

        public bool SendPlayToBack { get; set; } = false;

        public bool UsePerformanceFeatures { get; set; } = false;

        /// <summary>
        /// Defaults to true, as do FFMpegUseShellExecute and ImportJALRITEC2Settings. Every other
        /// bool in this region defaults to false.
        /// </summary>
        public bool EnsureLineStyle { get; set; } = true;

        public bool SkipMarginResize { get; set; } = false;

        public bool UseLegacySizeCalculation { get; set; } = false;

        public bool ShowRefresh { get; set; } = false;

        public bool ResetNumbering { get; set; } = false;

        /// <summary>
        /// Stored as text rather than an enum. Migrate copies the string unchanged into the
        /// target's Alignment.
        /// </summary>
        public string Alignment { get; set; } = "Center";

        public bool ShowPreview { get; set; } = false;
        public bool PrefixHubImageNames { get; set; } = false;
        public bool FFMpegUseRemote { get; set; } = false;

        public bool FFMpegLogVideo { get; set; } = false;

        public bool FFMpegUseShellExecute { get; set; } = true;

        /// <summary>
        /// Enum-typed defaults like this one and VideoExportSlideSize start at a named member
        /// rather than at the enum's zero value.
        /// </summary>
        public VideoExportFormat VideoExportFormat { get; set; } = VideoExportFormat.PptX;

        public bool VideoExportOneFile { get; set; } = false;

        public bool VideoTransformExportVisio { get; set; } = false;

        public bool VideoTransformExportPowerPoint { get; set; } = false;

        public bool VideoTransformFlipDrawing { get; set; } = false;

        public bool UsePageName { get; set; } = false;

        public bool VideoExportSelection { get; set; } = false;

        public VideoExportSlideSize VideoExportSlideSize { get; set; } = VideoExportSlideSize.Standard;
        /// <summary>
        /// Declared as IEnumerable but starts as an empty List, so it is not null unless a caller
        /// assigns null.
        /// </summary>
        public IEnumerable<string> SelectedStencils { get; set; } = new List<string>();

        public bool ImportJALRITEC2Settings { get; set; } = true;

        /// <summary>
        /// Starts as an empty instance. Migrate still checks it for null because the setter accepts
        /// null.
        /// </summary>
        public PlayEditorSettings PlayEditorSettings { get; set; } = new PlayEditorSettings();

        #endregion

        #region visio settings

        /// <summary>
        /// Fills the path defaults that depend on the current user. Both drawing paths start at the
        /// same Documents\MileNor\Library folder. The three integration objects that receive a
        /// folder here all get the documents folder as their save folder. Template paths,
        /// PlaySettings, ParserSettings and the other integration objects are left null.
        /// </summary>
        public SettingsLegacy()
        {
            DrawingPathVisio = Path.Combine(userDocumentsPath, "Library");
            DrawingPathPowerPoint = Path.Combine(userDocumentsPath, "Library");
            // Images and videos default to the user's Pictures and Videos folders, not to the
            // MileNor folder.
            ImagesPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            VideosPath = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            LANTATRASettings = new LANTATRASettings { SaveFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) };
            TwoMinuteWarningSettings = new TwoMinuteWarningSettings { SaveFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) };
            GAESettings = new GAESettings { SaveFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) };
            // Built with its own defaults only. Unlike the three objects above, it gets no save
            // folder here.
            LearnToWinSettings = new LearnToWinSettings();
        }

        public string DrawingPathVisio { get; set; }
        public string TemplatePathVisio { get; set; }
        public bool UseDefaultTemplateVisio { get; set; }

        public string DefaultTemplateVisio { get; set; }
        public string ImagesPath { get; set; }
        public string VideosPath { get; set; }
        public bool PlayVideoFullScreen { get; set; }
        public bool AddBackgroundImage { get; set; }

        /// <summary>
        /// Backing data for BackgroundImage: the path, plus the pixel size and DPI measured the
        /// last time the path was set.
        /// </summary>
        private string _backgroundFile;
        private System.Windows.Size _backgroundFileImageSize;
        /// <summary>
        /// Both resolutions start at Constants.StandardImageDPI, so they have a value before
        /// BackgroundImage is ever assigned. The size field stays 0 x 0 until then.
        /// </summary>
        private double _backgroundFileHorizontalResolution = Constants.StandardImageDPI;
        private double _backgroundFileVerticalResolution = Constants.StandardImageDPI;
        /// <summary>
        /// Setting the path also measures the image. Size and DPI are first reset to 960 x 720 at
        /// the standard DPI. They are replaced by real values only if the path names an existing
        /// file that System.Drawing can open. An empty path, a missing file or an unreadable image
        /// leaves the reset values. Reading the property returns only the path.
        /// </summary>
        public string BackgroundImage
        {
            get
            {
                return _backgroundFile;
            }
            set
            {
                _backgroundFile = value;
                // The reset happens before the file check, so values from a previous image are
                // always cleared, even when the new path is null.
                _backgroundFileImageSize = new System.Windows.Size { Width = 960, Height = 720 };
                _backgroundFileHorizontalResolution = Constants.StandardImageDPI;
                _backgroundFileVerticalResolution = Constants.StandardImageDPI;
                if (!string.IsNullOrEmpty(_backgroundFile) && File.Exists(_backgroundFile))
                {
                    // Any exception while loading is swallowed. Fields assigned before the failure
                    // keep the values they were given.
                    try
                    {
                        // The using block disposes the image right after measuring. This releases
                        // the file handle that Image.FromFile keeps open while the image is alive.
                        using (Image image = Image.FromFile(_backgroundFile))
                        {
                            _backgroundFileImageSize = new System.Windows.Size
                            {
                                Width = image.Width,
                                Height = image.Height
                            };
                            // Resolution is read from the image file itself, e.g. 300 for a 300
                            // DPI scan, not from the screen.
                            _backgroundFileHorizontalResolution = image.HorizontalResolution;
                            _backgroundFileVerticalResolution = image.VerticalResolution;
                        }
                    }
                    catch
                    { }
                }
            }
        }
        public string VideoExportFolder { get; set; }
        /// <summary>
        /// Migrate copies this value into GoArmyEdgeSettings.ExportFolder.
        /// </summary>
        public string StatusProExportFolder { get; set; }
        
        #endregion

        #region powerpoint settings

        public string TemplatePathPowerPoint { get; set; }
        public bool UseDefaultTemplatePowerPoint { get; set; }
        public string DefaultTemplatePowerPoint { get; set; }
        public string DrawingPathPowerPoint { get; set; }
        #endregion

        #region tranform videos
        public string VideoTransformTemplateVisio { get; set; }
        public string VideoTransformTemplatePowerPoint { get; set; }
        #endregion

        #region diagram render settings
        /// <summary>
        /// Has no initializer, so it is null until assigned. Migrate copies yard line and hash
        /// values only when it is set.
        /// </summary>
        public PlaySettings PlaySettings { get; set; }
        #endregion
        public GAESettings GAESettings { get; set; }
        /// <summary>
        /// Null by default. In that case Migrate gives GoArmyEdgeSettings a fresh default
        /// ParserSettings instead of copied values.
        /// </summary>
        public ParserSettings ParserSettings { get; set; }
        public LearnToWinSettings LearnToWinSettings { get; set; }
        public PMPImportSettings PMPImportSettings { get; set; }
        /// <summary>
        /// No initializer, and the constructor does not create it. The ThunderCloud, Hudl and
        /// QwikCut blocks in Migrate therefore run only if a value was assigned.
        /// </summary>
        public ThunderCloudSettings ThunderCloudSettings { get; set; }
        public HudlSettings HudlSettings { get; set; }
        public QwikCutSettings QwikCutSettings { get; set; }
        public ExportPlayDataSettings ExportPlayDataSettings { get; set; }
        public LANTATRASettings LANTATRASettings { get; set; }
        public TwoMinuteWarningSettings TwoMinuteWarningSettings { get; set; }

        /// <summary>
        /// A single address that Migrate copies into the Catapult, Hudl and QwikCut settings alike.
        /// </summary>
        public string NotifyEmail { get; set; }

        public bool UpdateDocument { get; set; } = false;

        #region drawing settings
        public string SelectedMasterLibraryPath { get; set; } = null;
        #endregion

        public List<string> SelectedFilterFields { get; set; }
        public string LocalFilesSortOrder { get; set; }

        public bool UseNewVisioFill { get; set; } = false;

        #region helpers
        /// <summary>
        /// True only for a non-empty string that names an existing directory. A path to a file
        /// returns false, so such a path is not turned into a library.
        /// </summary>
        private bool PathExists(string path)
        {
            return !string.IsNullOrEmpty(path) && System.IO.Directory.Exists(path);
        }
        #endregion

        #region migration

        /// <summary>
        /// Copies this object's values into settings and then saves it. A null settings returns
        /// without doing anything, and Save is not called. Values overwrite whatever the target
        /// already holds. Libraries are registered through Libraries.AddLibrary, and nested target
        /// objects are created when they are null. Each block has its own catch, so block order
        /// decides which values are already written when a later block fails.
        /// </summary>
        internal void Migrate(MileNor.Playbook.Settings settings)
        {
            if (settings != null)
            {
                // Both flags start false and are set at the top of the first try. If reading the
                // host throws, neither the library blocks nor the host-specific play editor
                // libraries run.
                bool isPowerPoint = false;
                bool isVisio = false;
                try
                {
                    // A null AddInEnvironment makes the ?. comparison false, so both flags stay
                    // false. The host name must match exactly, e.g. "PowerPoint", so at most one
                    // flag can be true.
                    isPowerPoint = ServiceRegistry.AddInEnvironment?.OfficeApplication == "PowerPoint";
                    isVisio = ServiceRegistry.AddInEnvironment?.OfficeApplication == "Visio";
                    // Update Root Settings
                    settings.Alignment = this.Alignment;               
                    // The host flags are set before these copies, so a failure here still leaves
                    // them in place for the blocks below.
                    settings.BringPlayToFront = this.BringPlayToFront;
                    settings.SendPlayToBack = this.SendPlayToBack;
                    settings.ExcludeBackgroundImage = this.ExcludeBackgroundImage;
                    settings.UseFileNameForTitle = this.UseFileNameForTitle;
                    settings.UsePlayTitleStyle = UsePlayTitleStyle;
                    settings.ShowPreview = this.ShowPreview;
                    settings.ResetNumbering = this.ResetNumbering;
                }
                catch(Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Error migrating base settings", ex, null, true);
                }
                // PowerPoint registers its drawing path under "Library" and its template path
                // under "Templates". Each is added only if PathExists passes, so a missing folder
                // is skipped without any message.
                if (isPowerPoint)
                {
                    // PowerPoint Library
                    try
                    {                      
                        if (PathExists(DrawingPathPowerPoint))
                        {
                            JALRITECLibrary library = new JALRITECLibrary(DrawingPathPowerPoint);
                            settings.Libraries.AddLibrary("Library", library);                            
                        }
                        if (PathExists(TemplatePathPowerPoint))
                        {
                            JALRITECLibrary library = new JALRITECLibrary(TemplatePathPowerPoint);
                            settings.Libraries.AddLibrary("Templates", library);                            
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException("Error migrating PowerPoint settings", ex, null, true);
                    }
                }
                // Mirrors the PowerPoint block using the Visio paths and the same keys. Only one
                // host flag can be true, so only one of the two blocks runs.
                if (isVisio)
                {
                    // Visio Library
                    try
                    {
                        if (PathExists(DrawingPathVisio))
                        {
                            JALRITECLibrary library = new JALRITECLibrary(DrawingPathVisio);
                            settings.Libraries.AddLibrary("Library", library);
                            
                        }
                        if (PathExists(TemplatePathVisio))
                        {
                            JALRITECLibrary library = new JALRITECLibrary(TemplatePathVisio);
                            settings.Libraries.AddLibrary("Templates", library);                            
                        }
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException("Error migrating Visio settings", ex, null, true);
                    }
                }

                // Thundercloud Settings

                try
                {
                    // Skipped entirely when ThunderCloudSettings is null. The target
                    // CatapultSettings is created first so that every later line can write into
                    // it.
                    if (ThunderCloudSettings != null)
                    {
                        if(settings.CatapultSettings == null) { settings.CatapultSettings = new MileNor.Integrations.Core.Models.Catapult.CatapultSettings(); }

                        // The folder becomes both the Catapult file folder and another library
                        // under the "Library" key. How a key already used above is handled is up
                        // to AddLibrary.
                        if (PathExists(ThunderCloudSettings.CatapultFolder))
                        {
                            settings.CatapultSettings.FileFolder = ThunderCloudSettings.CatapultFolder;
                            JALRITECLibrary library = new JALRITECLibrary(ThunderCloudSettings.CatapultFolder);
                            settings.Libraries.AddLibrary("Library", library);                             
                        }

                        // Only the shared BackgroundImage path is copied, not its measured size or
                        // DPI.
                        settings.CatapultSettings.BackgroundFile = this.BackgroundImage;
                        if (ThunderCloudSettings.SelectedMediaTypes != null)
                        {
                            // Each stored value is cast to MediaTypes. An enum cast keeps numbers
                            // that match no named member instead of rejecting them. A null list
                            // leaves the target list unchanged.
                            var selectedMediaTypes = ThunderCloudSettings.SelectedMediaTypes.Select(x => (MileNor.Core.Enums.MediaTypes)x).ToList();
                            settings.CatapultSettings.SelectedMediaTypes = selectedMediaTypes;
                        }

                        // Maps 1 to WeekFolder and 0 to AllPlaysAllWeeks. Any other number leaves
                        // SubFolder at whatever the target already had.
                        if (ThunderCloudSettings.SelectedFolderType == 1) { settings.CatapultSettings.SubFolder = Integrations.Core.Enums.LANTATRASubFolderType.WeekFolder; }
                        else if (ThunderCloudSettings.SelectedFolderType == 0) { settings.CatapultSettings.SubFolder = Integrations.Core.Enums.LANTATRASubFolderType.AllPlaysAllWeeks; }

                        // Ids, email and folder options are copied even when the Catapult folder
                        // did not exist.
                        settings.CatapultSettings.SelectedSobId = ThunderCloudSettings.SelectedSobId;
                        settings.CatapultSettings.SelectedGameplanId = ThunderCloudSettings.SelectedGameplanId;
                        settings.CatapultSettings.NotifyEmail = NotifyEmail;

                        settings.CatapultSettings.MyJALRITECFolders = ThunderCloudSettings.MyJALRITECFolders;
                        settings.CatapultSettings.SearchLibrary = ThunderCloudSettings.SearchLibrary;

                        // Only three keys are looked up. A missing key leaves the matching target
                        // field unchanged, and other entries in the dictionary are not carried
                        // over.
                        if (ThunderCloudSettings.CatapultLANTATRAFieldMappings != null)
                        {
                            // PlayID
                            if (ThunderCloudSettings.CatapultLANTATRAFieldMappings.TryGetValue("lantatra.lantatra_playid", out string playId))
                                settings.CatapultSettings.LANTATRAPlayId = playId;

                            // Season
                            if (ThunderCloudSettings.CatapultLANTATRAFieldMappings.TryGetValue("lantatra.lantatra_gameseason", out string season))
                                settings.CatapultSettings.LANTATRAGameSeason = season;

                            // Week
                            if (ThunderCloudSettings.CatapultLANTATRAFieldMappings.TryGetValue("lantatra.lantatra_week", out string week))
                                settings.CatapultSettings.LANTATRAWeek = week;
                        }
                    }
                } catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Error migrating ThunderCloud settings", ex, null, true);
                }

                // Hudl Settings
                try
                {
                    // Same pattern as the Catapult block: create the target when null, register
                    // the folder only if it exists, then copy the remaining values without
                    // conditions.
                    if (HudlSettings != null)
                    {
                        if(settings.HudlSettings == null) { settings.HudlSettings = new IntegrationDataSettings(); }                        

                        if (PathExists(HudlSettings.HudlFolder))
                        {
                            // Library stores the folder path as text, while the JALRITECLibrary
                            // built next wraps the same folder.
                            settings.HudlSettings.Library = HudlSettings.HudlFolder;
                            JALRITECLibrary library = new JALRITECLibrary(HudlSettings.HudlFolder);
                            settings.Libraries.AddLibrary("Library", library);                            
                        }
                        settings.HudlSettings.TeamId = HudlSettings.TeamId;
                        settings.HudlSettings.BackgroundFile = this.BackgroundImage;
                        if (HudlSettings.SelectedMediaTypes != null)
                        {
                            // The same enum cast as in the Catapult block. Null leaves the
                            // target's media types as they were.
                            var selectedMediaTypes = HudlSettings.SelectedMediaTypes.Select(x => (MileNor.Core.Enums.MediaTypes)x).ToList();
                            settings.HudlSettings.SelectedMediaTypes = selectedMediaTypes;
                        }
                        settings.HudlSettings.PrepareAndPresentFolder = HudlSettings.PrepareAndPresentFolder;                        
                        settings.HudlSettings.OfflineFolder = HudlSettings.OfflineFolder;
                        settings.HudlSettings.NotifyEmail = NotifyEmail;
                    }
                } catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Error migrating Hudl settings", ex, null, true);
                }

                // QwikCut Settings

                try
                {
                    // Same shape as the Hudl block, writing into QwikCutSettings and registering
                    // the QwikCut folder under "Library".
                    if (QwikCutSettings != null)
                    {
                        if (settings.QwikCutSettings == null) { settings.QwikCutSettings = new IntegrationDataSettings(); }

                        if (PathExists(QwikCutSettings.QwikCutFolder))
                        {
                            settings.QwikCutSettings.Library = QwikCutSettings.QwikCutFolder;
                            JALRITECLibrary library = new JALRITECLibrary(QwikCutSettings.QwikCutFolder);
                            settings.Libraries.AddLibrary("Library", library);
                        }
                        settings.QwikCutSettings.TeamId = QwikCutSettings.TeamId;
                        settings.QwikCutSettings.BackgroundFile = this.BackgroundImage;
                        if (QwikCutSettings.SelectedMediaTypes != null)
                        {
                            var selectedMediaTypes = QwikCutSettings.SelectedMediaTypes.Select(x => (MileNor.Core.Enums.MediaTypes)x).ToList();
                            settings.QwikCutSettings.SelectedMediaTypes = selectedMediaTypes;
                        }
                        settings.QwikCutSettings.PrepareAndPresentFolder = QwikCutSettings.PrepareAndPresentFolder;
                        settings.QwikCutSettings.OfflineFolder = QwikCutSettings.OfflineFolder;
                        settings.QwikCutSettings.NotifyEmail = NotifyEmail;
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Error migrating QwikCut settings", ex, null, true);
                }

                // GAE Settings
                try
                {
                    // Creates two targets when null: GAEConfigurations for folder and diagram
                    // choices, and GoArmyEdgeSettings for export behaviour.
                    if (GAESettings != null)
                    {
                        if (settings.GAEConfigurations == null) { settings.GAEConfigurations = new IntegrationDiagramConfigurations(); }
                        if (settings.GoArmyEdgeSettings == null) { settings.GoArmyEdgeSettings = new MileNor.Integrations.Core.Models.GoArmyEdge.GAESettings(); }

                        // configurations
                        if (PathExists(GAESettings.FileFolder))
                        {
                            // The configuration's folder is set only for an existing directory.
                            // GoArmyEdgeSettings.FileFolder below receives the same value without
                            // that check.
                            settings.GAEConfigurations.FileFolder = GAESettings.FileFolder;
                        }
                        // The legacy Subfolder property maps to SubfolderName.
                        settings.GAEConfigurations.WriteToSubfolder = GAESettings.WriteToSubfolder;
                        settings.GAEConfigurations.SubfolderName = GAESettings.Subfolder;
                        settings.GAEConfigurations.SelectedPlayDiagramSetting = GAESettings.SelectedPlayDiagramSetting;

                        // settings
                        settings.GoArmyEdgeSettings.ExportSection = GAESettings.ExportSection;
                        settings.GoArmyEdgeSettings.ExportDrills = GAESettings.ExportDrills;
                        settings.GoArmyEdgeSettings.PositionMappings = GAESettings.PositionMappings;
                        settings.GoArmyEdgeSettings.ScaleTo = GAESettings.ScaleTo;
                        settings.GoArmyEdgeSettings.ExcludeDefenseDottedLines = GAESettings.ExcludeDefenseDottedLines;
                        settings.GoArmyEdgeSettings.NumberPlayNames = GAESettings.NumberPlayNames;
                        // FieldType is converted with a numeric enum cast to StandardFieldTypes,
                        // so the stored number must match that enum's members.
                        settings.GoArmyEdgeSettings.FieldType = (MileNor.Core.Models.StandardFieldTypes)GAESettings.FieldType;
                        settings.GoArmyEdgeSettings.FileFolder = GAESettings.FileFolder;
                        settings.GoArmyEdgeSettings.SaveFilesFolder = GAESettings.SaveFilesFolder;
                        settings.GoArmyEdgeSettings.Autoplay = GAESettings.Autoplay;
                        settings.GoArmyEdgeSettings.Show3DRoutes = GAESettings.Show3DRoutes;
                        settings.GoArmyEdgeSettings.PausePlayAtEnd = GAESettings.PausePlayAtEnd;
                        // ExportFolder comes from the top-level StatusProExportFolder, not from
                        // GAESettings.
                        settings.GoArmyEdgeSettings.ExportFolder = StatusProExportFolder;                        
                        // Without PlaySettings, the yard line and hash fields keep the target's
                        // existing values.
                        if (PlaySettings != null)
                        {
                            settings.GoArmyEdgeSettings.YardLine = PlaySettings.Yardline;
                            settings.GoArmyEdgeSettings.YardLineUseLANTATRA = PlaySettings.YardlineUseLANTATRA;
                            settings.GoArmyEdgeSettings.Hash = PlaySettings.HashAlignment;
                            settings.GoArmyEdgeSettings.HashUseLANTATRA = PlaySettings.HashAlignmentUseLANTATRA;
                        }

                        // The target ParserSettings is always replaced. It gets a copy of five
                        // fields when legacy parser settings exist, otherwise a default instance,
                        // and any earlier value is discarded.
                        if (ParserSettings != null)
                        {
                            settings.GoArmyEdgeSettings.ParserSettings = new MileNor.Core.PlayParser.ParserSettings
                            {
                                IgnoreLayers = ParserSettings.IgnoreLayers,
                                MatchRouteColor = ParserSettings.MatchRouteColor,
                                PlayerComparisonPercentage = ParserSettings.PlayerComparisonPercentage,
                                ProcessDefenseFirst = ParserSettings.ProcessDefenseFirst,
                                UseJerseyForDefense = ParserSettings.UseJerseyForDefense
                            };
                        } else
                        {
                            settings.GoArmyEdgeSettings.ParserSettings = new MileNor.Core.PlayParser.ParserSettings();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Error migrating GAE settings", ex, null, true);
                }

                // LANTATRA Settings

                try
                {
                    // Not null by default, because the constructor creates LANTATRASettings.
                    if (LANTATRASettings != null)
                    {
                        if (settings.LANTATRAConfigurations == null) { settings.LANTATRAConfigurations = new IntegrationDiagramConfigurations(); }
                        
                        // configurations
                        settings.LANTATRAConfigurations.FileFolder = LANTATRASettings.FileFolder;
                        // FileFolder above is copied with no PathExists check, unlike the GAE
                        // block, so a missing folder is carried over as is.
                        settings.LANTATRAConfigurations.WriteToSubfolder = LANTATRASettings.WriteToSubfolder;
                        settings.LANTATRAConfigurations.SubfolderName = LANTATRASettings.Subfolder;
                        settings.LANTATRAConfigurations.SelectedPlayDiagramSetting = LANTATRASettings.SelectedPlayDiagramSetting;
                        // The legacy property DataFileLANTATRAPlayIdColumn maps to
                        // DataFilePlayIdColumn.
                        settings.LANTATRAConfigurations.DataFilePlayIdColumn = LANTATRASettings.DataFileLANTATRAPlayIdColumn;
                        settings.LANTATRAConfigurations.DataFileColumns = LANTATRASettings.DataFileColumns;
                        // Each legacy diagram setting is added to the target list with Add rather
                        // than by replacing the list. A null legacy list adds nothing.
                        if(LANTATRASettings.PlayDiagramSettings != null)
                        {
                            foreach(var currSettings in LANTATRASettings.PlayDiagramSettings)
                            {
                                // A try around each item means one bad entry is reported by its
                                // Name, and the loop moves on to the next.
                                try
                                {
                                    // A missing BackgroundSettings becomes a default instance. The
                                    // eight field-line values copied below then come from that
                                    // type's defaults instead of throwing.
                                    var backgroundSettings = currSettings.BackgroundSettings ?? new BackgroundSettings();
                                    // The position types map 1 to AsPlayed (Formation) and every other value,
                                    // 0 included, to Roster (Personnel). A null GAEFieldType becomes the
                                    // enum's default value. The jersey label mappings and
                                    // RenderSettings are turned into lists with ToList.
                                    settings.LANTATRAConfigurations.PlayDiagramSettings.Add(new MileNor.Core.Models.PlayDiagramSettings
                                    {
                                        Name = currSettings.Name,
                                        BackgroundFile = currSettings.BackgroundFile,
                                        DisplayBlocking = currSettings.DisplayBlocking,
                                        DisplayCoverage = currSettings.DisplayCoverage,
                                        DisplayDefPath = currSettings.DisplayDefPath,
                                        DisplayMotion = currSettings.DisplayMotion,
                                        DisplayRouteDepth = currSettings.DisplayRouteDepth,
                                        DisplayRoutes = currSettings.DisplayRoutes,
                                        FieldWidthInFeet = currSettings.FieldWidthInFeet,
                                        League = currSettings.League,
                                        LineWidth = currSettings.LineWidth,
                                        MotionAtEnd = currSettings.MotionAtEnd,
                                        NoOverlap = currSettings.NoOverlap,
                                        OffenseOnTop = currSettings.OffenseOnTop,
                                        LANTATRAPositionType = (currSettings.LANTATRAPositionType == 1) ? MileNor.Core.Models.LANTATRAPositionType.AsPlayed : MileNor.Core.Models.LANTATRAPositionType.Roster,
                                        LANTATRAPositionTypeDef = (currSettings.LANTATRAPositionTypeDef == 1) ? MileNor.Core.Models.LANTATRAPositionType.AsPlayed : MileNor.Core.Models.LANTATRAPositionType.Roster,
                                        PlayerLineWidth = currSettings.PlayerLineWidth,
                                        RouteDepthColor = currSettings.RouteDepthColor,
                                        RouteDepthFont = currSettings.RouteDepthFont,
                                        ScaleHeight = currSettings.ScaleHeight,
                                        ScaleWidth = currSettings.ScaleWidth,
                                        GAEFieldType = currSettings.GAEFieldType.GetValueOrDefault(),
                                        ShapeLineWidth = currSettings.ShapeLineWidth,
                                        SplitColor = currSettings.SplitColor,
                                        SplitFont = currSettings.SplitFont,
                                        Type = currSettings.Type,
                                        UsePosition = currSettings.UsePosition,
                                        UsePositionDef = currSettings.UsePositionDef,                                        
                                        DefenseJerseyLabels = currSettings.DefenseJerseyLabels != null ?
                                            currSettings.DefenseJerseyLabels.Select(x => new MileNor.Core.Models.JerseyLabelMapping
                                            {
                                                Jerseys = x.Jerseys,
                                                Label = x.Label
                                            }).ToList() : new List<MileNor.Core.Models.JerseyLabelMapping>(),
                                        OffenseJerseyLabels = currSettings.OffenseJerseyLabels != null ?
                                            currSettings.OffenseJerseyLabels.Select(x => new MileNor.Core.Models.JerseyLabelMapping
                                            {
                                                Jerseys = x.Jerseys,
                                                Label = x.Label
                                            }).ToList() : new List<MileNor.Core.Models.JerseyLabelMapping>(),                                        
                                        ScaleToBackground = currSettings.ScaleToBackground,
                                        BackgroundSettings = new MileNor.Core.Models.BackgroundSettings
                                        {
                                            LeftOutsideNumber = backgroundSettings.LeftOutsideNumber,
                                            LeftInsideNumber = backgroundSettings.LeftInsideNumber,
                                            LeftHash = backgroundSettings.LeftHash,
                                            LineOfScrimmage = backgroundSettings.LineOfScrimmage,
                                            RightHash = backgroundSettings.RightHash,
                                            RightInsideNumber = backgroundSettings.RightInsideNumber,
                                            RightOutsideNumber = backgroundSettings.RightOutsideNumber,
                                            TenYards = backgroundSettings.TenYards
                                        },
                                        RenderSettings = (currSettings.RenderSettings != null) ?
                                        currSettings.RenderSettings.Select(x => new MileNor.Core.Models.RenderSettings
                                        {
                                            PlayElement = (MileNor.Core.Models.PlayElement)x.PlayElement,
                                            Player = x.Player,
                                            Display = x.Display,
                                            DisplayJersey = x.DisplayJersey,
                                            DisplayRoute = x.DisplayRoute,
                                            DisplaySplit = x.DisplaySplit,
                                            DisplayTargeted = x.DisplayTargeted,
                                            Font = x.Font,
                                            Height = x.Height,
                                            Width = x.Width,
                                            JerseyNumbers = x.JerseyNumbers,
                                            Route = x.Route,
                                            Shape = (MileNor.Core.Models.PlayerShape)x.Shape,
                                            Text = x.Text
                                        }).ToList() : new List<MileNor.Core.Models.RenderSettings>()                                        
                                    });
                                } catch(Exception ex)
                                {
                                    ServiceRegistry.MessageService.HandleException("Error migrating LANTATRA play diagram setting: " + currSettings.Name, ex, null, true);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Error migrating LANTATRA settings", ex, null, true);
                }

                // Play Editor Settings
                try
                {
                    // The drawing and shape library groups each have their own try. A failure in
                    // one group does not stop the other group or the flat values copied after
                    // them.
                    if(PlayEditorSettings != null)
                    {
                        // Drawing Libraries
                        if (isPowerPoint)
                        {
                            // Nothing is created for a null or empty list. The library entries are
                            // converted before AddLibrary, so an exception during conversion
                            // leaves no empty "DrawingLibrary" registered. The new library has
                            // only a name. Its content comes from the settings list passed to
                            // SetPlayEditorSettingsForJALRITECLibrary under the same key and
                            // instance.
                            try
                            {
                                if (PlayEditorSettings.PowerPointDrawingLibraries != null && PlayEditorSettings.PowerPointDrawingLibraries.Any())
                                {
                                    var drawingLibrary = new JALRITECLibrary() { Name = "Migrated Drawing Library" };
                                    var settingsList = PlayEditorSettings.PowerPointDrawingLibraries.Select(x => MigrateLibrarySettings(x)).ToList();
                                    settings.Libraries.AddLibrary("DrawingLibrary", drawingLibrary);                                    
                                    settings.SetPlayEditorSettingsForJALRITECLibrary("DrawingLibrary", drawingLibrary, settingsList);
                                }
                            } catch(Exception ex)
                            {
                                ServiceRegistry.MessageService.HandleException("Error migrating PowerPoint Drawing Library settings", ex, null, true);
                            }
                            // Same steps as the drawing group, using the "ShapeLibrary" key and
                            // the name "Migrated Shape Library".
                            try
                            {
                                if (PlayEditorSettings.PowerPointShapeLibraries != null && PlayEditorSettings.PowerPointShapeLibraries.Any())
                                {
                                    var shapeLibrary = new JALRITECLibrary() { Name = "Migrated Shape Library" };
                                    var settingsList = PlayEditorSettings.PowerPointShapeLibraries.Select(x => MigrateLibrarySettings(x)).ToList();                                    
                                    settings.Libraries.AddLibrary("ShapeLibrary", shapeLibrary);                                    
                                    settings.SetPlayEditorSettingsForJALRITECLibrary("ShapeLibrary", shapeLibrary, settingsList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ServiceRegistry.MessageService.HandleException("Error migrating PowerPoint Shape Library settings", ex, null, true);
                            }

                        }
                        // Visio counterpart of the block above. It reads VisioDrawingLibraries and
                        // VisioShapeLibraries with the same keys and names.
                        if (isVisio) {
                            try
                            {
                                if (PlayEditorSettings.VisioDrawingLibraries != null && PlayEditorSettings.VisioDrawingLibraries.Any())
                                {
                                    var drawingLibrary = new JALRITECLibrary() { Name = "Migrated Drawing Library" };
                                    var settingsList = PlayEditorSettings.VisioDrawingLibraries.Select(x => MigrateLibrarySettings(x)).ToList();                                    
                                    settings.Libraries.AddLibrary("DrawingLibrary", drawingLibrary);                                    
                                    settings.SetPlayEditorSettingsForJALRITECLibrary("DrawingLibrary", drawingLibrary, settingsList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ServiceRegistry.MessageService.HandleException("Error migrating Visio Drawing Library settings", ex, null, true);
                            }
                            try
                            {
                                if (PlayEditorSettings.VisioShapeLibraries != null && PlayEditorSettings.VisioShapeLibraries.Any())
                                {
                                    var shapeLibrary = new JALRITECLibrary() { Name = "Migrated Shape Library" };
                                    var settingsList = PlayEditorSettings.VisioShapeLibraries.Select(x => MigrateLibrarySettings(x)).ToList();                                    
                                    settings.Libraries.AddLibrary("ShapeLibrary", shapeLibrary);                                    
                                    settings.SetPlayEditorSettingsForJALRITECLibrary("ShapeLibrary", shapeLibrary, settingsList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ServiceRegistry.MessageService.HandleException("Error migrating Visio Shape Library settings", ex, null, true);
                            }

                        }

                        // These values are copied for either host, and also when neither host flag
                        // is set.
                        settings.FlipHorizontal = PlayEditorSettings.FlipHorizontal;
                        settings.FlipVertical = PlayEditorSettings.FlipVertical;
                        settings.GroupLine = PlayEditorSettings.GroupLine;
                        settings.GroupShape = PlayEditorSettings.GroupShape;
                        settings.LibraryView = PlayEditorSettings.LibraryView;
                        settings.LineColor = PlayEditorSettings.LineColor;
                        settings.LineDashType = PlayEditorSettings.LineDashType;
                        settings.LineEnd = PlayEditorSettings.LineEnd;
                        settings.LineEndSize = PlayEditorSettings.LineEndSize;
                        settings.LineThickness = PlayEditorSettings.LineThickness;
                        settings.OverwriteBackground = PlayEditorSettings.OverwriteBackground;                        
                        settings.SendLineToBack = PlayEditorSettings.SendLineToBack;
                    }
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Error migrating Play Editor settings", ex, null, true);
                }

                // Save migrated settings
                try
                {
                    // Save runs even after sections have failed, so whatever was written before
                    // each failure is kept.
                    settings.Save();
                }
                catch (Exception ex)
                {
                    // A save failure is reported with false as the last argument, whereas the
                    // section handlers pass true.
                    ServiceRegistry.MessageService.HandleException("Error saving migrated settings", ex, null, false);
                }
            }
        }

        /// <summary>
        /// Converts one legacy library into the play editor model. Its DefaultShapeLibrary is
        /// converted one level deep only: the nested entry's own DefaultShapeLibrary is not copied.
        /// A null ShapeSettings becomes a new empty dictionary; otherwise the same dictionary
        /// instance is assigned, not a copy. A null library throws, and the caller's try block
        /// reports it.
        /// </summary>
        private MileNor.PlayEditor.Models.PlayEditorLibrarySettings MigrateLibrarySettings(PlayLibrary library)
        {
            var defaultShapeLibrary = library.DefaultShapeLibrary != null
                ? new MileNor.PlayEditor.Models.PlayEditorLibrarySettings
                {
                    Name = library.DefaultShapeLibrary.Name,
                    FileName = library.DefaultShapeLibrary.FileName,
                    Order = library.DefaultShapeLibrary.Order,
                    ZOrder = library.DefaultShapeLibrary.ZOrder,
                    NavOrder = library.DefaultShapeLibrary.NavOrder,
                    RouteDirection = library.DefaultShapeLibrary.RouteDirection,
                    RouteStart = library.DefaultShapeLibrary.RouteStart,
                    ShapeSettings = library.DefaultShapeLibrary.ShapeSettings ?? new Dictionary<string, ShapeItem>()
                }
                : null;

            // The outer result copies the same seven scalar fields as the nested one, then
            // attaches the converted default shape library or null.
            return new MileNor.PlayEditor.Models.PlayEditorLibrarySettings
            {
                Name = library.Name,
                FileName = library.FileName,
                Order = library.Order,
                ZOrder = library.ZOrder,
                NavOrder = library.NavOrder,
                RouteDirection = library.RouteDirection,
                RouteStart = library.RouteStart,
                ShapeSettings = library.ShapeSettings ?? new Dictionary<string, ShapeItem>(),
                DefaultShapeLibrary = defaultShapeLibrary
            };
        }
        #endregion
    }
}
