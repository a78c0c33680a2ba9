/*
 * Holds the add-in's user settings as one process-wide instance, Default, which is loaded from a
 * JSON file the first time the type is used. The static constructor moves a file from the older
 * Documents folder to the local application data folder, then either deserializes it or builds
 * defaults, and then runs Initialize. Initialize folds the obsolete ImportSettings into each
 * integration's diagram settings, copies route depth and split values out of render settings,
 * seeds default diagram entries and library lists, and sets flags for the steps that must run only
 * once. Save writes Default back to the same file. ImportPreviousSettings replaces Default from
 * another product's Documents folder and saves it at once.
 */
using Newtonsoft.Json;
using MileNor.Core.Enums;
using MileNor.Core.Extensions;
using MileNor.Core.GoArmyEdge;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Core.Helpers;
using MileNor.Core.Hudl;
using MileNor.Core.LearnToWin;
using MileNor.Core.Models;
using MileNor.Core.LANTATRA;
using MileNor.Core.PlayEditing;
using MileNor.Core.PlayMakerPro;
using MileNor.Core.PlayParser;
using MileNor.Core.QwikCut;
using MileNor.Core.ThunderCloud;
using MileNor.Core.TwoMinuteWarning;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Size = System.Windows.Size;
using File = System.IO.File;
using PlayElement = MileNor.Core.Models.PlayElement;

namespace MileNor
{
    public class Settings : AddInSettings
    {
        /// <summary>
        /// Documents location read by the static constructor, which copies a settings file found
        /// here to settingsFilePath only once and then deletes the old copy.
        /// </summary>
        private static readonly string settingsPathOLD = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor4");
        private static readonly string settingsFilePathOLD = Path.Combine(settingsPathOLD, "settings.json");

        /// <summary>
        /// Current settings folder under local application data. Save creates it when it is missing
        /// and writes settings.json here.
        /// </summary>
        private static readonly string settingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "JALRITEC", "MileNor4");
        private static readonly string settingsFilePath = Path.Combine(settingsPath, "settings.json");

        /// <summary>
        /// Resolves to the same Documents folder as settingsPathOLD. The constructor puts the
        /// default Master Library folders under it.
        /// </summary>
        private static readonly string userDocumentsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor4");
        public static string FilePath => settingsFilePath;

        /// <summary>
        /// Set by the static constructor before any other member can read it, and replaced whole by
        /// ImportPreviousSettings. Save always serializes this instance, not the one Save is called
        /// on.
        /// </summary>
        public static Settings Default { get; private set; }

        public bool ExcludeBackgroundImage { get; set; } = false;

        public string CloudEnvironment { get; set; } = "prod";
        public bool UseFileNameForTitle { get; set; } = false;
        public bool UsePlayTitleStyle { get; set; } = false;
        public bool UseLettering { get; set; } = false;

        public bool DoNotResuzeFont { get; set; } = false;
        public bool BringPlayToFront { get; set; } = false;
        public bool SendPlayToBack { get; set; } = false;
        public bool UsePerformanceFeatures { get; set; } = false;
        public bool EnsureLineStyle { get; set; } = true; // this needs to be a default behavior
        public bool SkipMarginResize { get; set; } = false;
        public bool UseLegacySizeCalculation { get; set; } = false;

        public bool ShowRefresh { get; set; } = false;
        public bool ResetNumbering { get; set; } = false;

        public string Alignment { get; set; } = "Center";
        public bool ShowPreview { get; set; } = false;

        public bool PrefixHubImageNames { get; set; } = false;

        public bool FFMpegUseRemote { get; set; } = false;
        public bool FFMpegLogVideo { get; set; } = false;
        public bool FFMpegUseShellExecute { get; set; } = true;

        public VideoExportFormat VideoExportFormat { get; set; } = VideoExportFormat.PptX;
        public bool VideoExportOneFile { get; set; } = false;
        public bool VideoTransformExportVisio { get; set; } = false;
        public bool VideoTransformExportPowerPoint { get; set; } = false;
        public bool VideoTransformFlipDrawing { get; set; } = false;
        public bool UsePageName { get; set; } = false;
        public bool VideoExportSelection { get; set; } = false;
        public VideoExportSlideSize VideoExportSlideSize { get; set; } = VideoExportSlideSize.Standard;
        /// <summary>
        /// Starts as an empty list, so readers can enumerate it without a null check when nothing
        /// else sets it.
        /// </summary>
        public IEnumerable<string> SelectedStencils { get; set; } = new List<string>();
        public bool ImportJALRITEC2Settings { get; set; } = true;

        public PlayEditorSettings PlayEditorSettings { get; set; } = new PlayEditorSettings();
        public string SelectedMasterLibraryPath { get; set; } = null;
        public bool UpdateDocument { get; set; } = false;
        public bool UseNewVisioFill { get; set; } = false;

        /// <summary>
        /// Private, so code outside this class cannot create settings. It sets per-user folder
        /// defaults and gives the LANTATRA, two minute warning and GAE settings the Documents
        /// folder to save into.
        /// </summary>
        private Settings()
        {
            DrawingPathVisio = Path.Combine(userDocumentsPath, "Master Library");
            DrawingPathPowerPoint = Path.Combine(userDocumentsPath, "Master Library");
            ImagesPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            VideosPath = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            LANTATRASettings = new LANTATRASettings
            {
                SaveFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
            };
            TwoMinuteWarningSettings = new TwoMinuteWarningSettings
            {
                SaveFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
            };
            GAESettings = new GAESettings
            {
                SaveFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
            };
            LearnToWinSettings = new LearnToWinSettings()
            {
            };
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
        /// Setting the path also refreshes the cached pixel size and DPI that
        /// GetPageSizeForBackroundImage uses. JSON deserialization goes through this setter too, so
        /// the metrics are rebuilt when settings load.
        /// </summary>
        public string BackgroundImage
        {
            get { return _backgroundFile; }
            set
            {
                _backgroundFile = value;
                // Reset first to 960x720 at 96 DPI, which is 10 by 7.5 inches. A missing, empty or
                // unreadable path therefore gives the same page size as the no-image branch of
                // GetPageSizeForBackroundImage.
                _backgroundFileImageSize = new Size(960, 720);
                _backgroundFileHorizontalResolution = 96;
                _backgroundFileVerticalResolution = 96;
                if (!string.IsNullOrEmpty(_backgroundFile) && File.Exists(_backgroundFile))
                {
                    // Any load failure, such as a file that is not an image, is swallowed and
                    // leaves the 96 DPI defaults in place.
                    try
                    {
                        // Image.FromFile keeps the file locked until it is disposed, and the using
                        // block releases it once the size and resolution are read.
                        using (var image = Image.FromFile(_backgroundFile))
                        {
                            _backgroundFileImageSize = new Size(image.Width, image.Height);
                            _backgroundFileHorizontalResolution = image.HorizontalResolution;
                            _backgroundFileVerticalResolution = image.VerticalResolution;
                        }
                    }
                    catch { }
                }
            }
        }
        public string VideoExportFolder { get; set; }
        public string StatusProExportFolder { get; set; }
        public string TemplatePathPowerPoint { get; set; }
        public bool UseDefaultTemplatePowerPoint { get; set; }
        public string DefaultTemplatePowerPoint { get; set; }
        public string DrawingPathPowerPoint { get; set; }

        public string VideoTransformTemplateVisio { get; set; }
        public string VideoTransformTemplatePowerPoint { get; set; }

        /// <summary>
        /// Unlike the LANTATRA, two minute warning and GAE settings, these nested settings get no
        /// value from the constructor and stay null unless the file sets them. Initialize fills in
        /// only PlayEditorSettings and ThunderCloudSettings.
        /// </summary>
        public PlaySettings PlaySettings { get; set; }
        public GAESettings GAESettings { get; set; }
        public ParserSettings ParserSettings { get; set; }
        /// <summary>
        /// Read only by Initialize, which copies it into the diagram settings of three integrations
        /// when those are empty. Nothing clears it, so Save keeps writing it back.
        /// </summary>
        [Obsolete]
        public ImportSettings ImportSettings { get; set; }
        public LearnToWinSettings LearnToWinSettings { get; set; }
        public PMPImportSettings PMPImportSettings { get; set; }
        public ThunderCloudSettings ThunderCloudSettings { get; set; }
        public HudlSettings HudlSettings { get; set; }
        public QwikCutSettings QwikCutSettings { get; set; }
        public ExportPlayDataSettings ExportPlayDataSettings { get; set; }
        public LANTATRASettings LANTATRASettings { get; set; }
        public TwoMinuteWarningSettings TwoMinuteWarningSettings { get; set; }

        public string NotifyEmail { get; set; }

        public List<String> SelectedFilterFields { get; set; }

        public string LocalFilesSortOrder { get; set; }

        /// <summary>
        /// Backing state for BackgroundImage. The size stays zero until the setter runs, but
        /// GetPageSizeForBackroundImage reads it only when a path is set, which means the setter
        /// has run.
        /// </summary>
        private string _backgroundFile;
        private Size _backgroundFileImageSize;
        private double _backgroundFileHorizontalResolution = 96;
        private double _backgroundFileVerticalResolution = 96;

        /// <summary>
        /// Runs once, on first use of Settings. Every read of Default therefore sees settings that
        /// are loaded and initialized, or plain defaults after any error.
        /// </summary>
        static Settings()
        {
            try
            {
                // Moves the file only when the new location has none. If both files exist, the old
                // one is ignored and left in place. The old file is deleted only after the copy
                // shows up at the new path.
                if (!File.Exists(settingsFilePath) && File.Exists(settingsFilePathOLD))
                {
                    Directory.CreateDirectory(settingsPath);
                    File.Copy(settingsFilePathOLD, settingsFilePath);
                    if (File.Exists(settingsFilePath))
                    {
                        File.Delete(settingsFilePathOLD);
                    }
                }

                if (File.Exists(settingsFilePath))
                {
                    var settings = File.ReadAllText(settingsFilePath);
                    Default = JsonConvert.DeserializeObject<Settings>(settings);
                }
                else
                {
                    Default = new Settings();
                }

                // Runs after both load paths, so an older file and fresh defaults get the same
                // migrations and seeded lists.
                Initialize();
            }
            catch (Exception ex)
            {
                // The fallback instance does not go through Initialize. On this path
                // ThunderCloudSettings stays null, no default diagram entries or library lists are
                // added, and nothing is written to disk.
                MessageHandler.HandleException("STARTUP", "An error occurred while reading application settings, resetting to default.", ex);
                Default = new Settings();
            }
        }
        /// <summary>
        /// Brings Default up to the current shape in place. The steps run in order: lists copied
        /// from ImportSettings then pass through the route/split step, and the default-entry step
        /// runs only when nothing earlier filled the LANTATRA list. Nothing here is saved, so the
        /// flags reach disk only on the next Save.
        /// </summary>
        private static void Initialize()
        {
            // import settings into play settings before migration
            if (Default.ImportSettings != null)
            {
                // DRAW
                if (Default.LANTATRASettings == null)
                    Default.LANTATRASettings = new LANTATRASettings();
                // Copies only into an empty list, so diagram settings the user already has are
                // never replaced. This check repeats on every start while ImportSettings is set,
                // but does nothing once the lists have entries.
                if (Default.LANTATRASettings.PlayDiagramSettings.Count == 0)
                {
                    Default.LANTATRASettings.SelectedPlayDiagramSetting = "Default";
                    // The same converted list goes into the LANTATRA, two minute warning and GAE
                    // settings, one conversion for each of the three.
                    Default.LANTATRASettings.PlayDiagramSettings = (List<PlayDiagramSettings>)Default.ImportSettings;
                    Default.LANTATRASettings.SaveFilesFolder = Default.ImportSettings.SaveFilesFolder;
                }
                // 2MWDW
                if (Default.TwoMinuteWarningSettings == null)
                    Default.TwoMinuteWarningSettings = new TwoMinuteWarningSettings();
                if (Default.TwoMinuteWarningSettings.PlayDiagramSettings.Count == 0)
                {
                    Default.TwoMinuteWarningSettings.SelectedPlayDiagramSetting = "Default";
                    Default.TwoMinuteWarningSettings.PlayDiagramSettings = (List<PlayDiagramSettings>)Default.ImportSettings;
                    Default.TwoMinuteWarningSettings.SaveFilesFolder = Default.ImportSettings.SaveFilesFolder;
                }
                // GAE
                if (Default.GAESettings == null)
                    Default.GAESettings = new GAESettings();
                if (Default.GAESettings.PlayDiagramSettings.Count == 0)
                {
                    Default.GAESettings.SelectedPlayDiagramSetting = "Default";
                    Default.GAESettings.PlayDiagramSettings = (List<PlayDiagramSettings>)Default.ImportSettings;
                    Default.GAESettings.SaveFilesFolder = Default.ImportSettings.SaveFilesFolder;
                }
            }

            // migrate route depth and split settings (startup-m-3)
            if (Default.LANTATRASettings != null && !Default.LANTATRASettings.RouteAndSplitMigrated)
            {
                // For each diagram setting, the first render entry for RouteDepth and the first
                // for Split supply the values of the dedicated properties. A setting with neither
                // entry, or with no render settings, is left unchanged.
                foreach (var pds in Default.LANTATRASettings.PlayDiagramSettings)
                {
                    if (pds.RenderSettings != null)
                    {
                        // Route Depth
                        var routeDepth = pds.RenderSettings.Where(x => x.PlayElement == PlayElement.RouteDepth).FirstOrDefault();
                        if (routeDepth != null)
                        {
                            pds.DisplayRouteDepth = routeDepth.Display;
                            pds.RouteDepthFont = routeDepth.Font;
                            pds.RouteDepthColor = routeDepth.Text;
                        }
                        // Split
                        var split = pds.RenderSettings.Where(x => x.PlayElement == PlayElement.Split).FirstOrDefault();
                        if (split != null)
                        {
                            pds.SplitFont = split.Font;
                            pds.SplitColor = split.Text;
                        }
                    }
                }
                // Marks the step done so later starts skip it, even when there were no diagram
                // settings to migrate.
                Default.LANTATRASettings.RouteAndSplitMigrated = true;
            }
            // migrate route depth and split settings (startup-m-3)
            if (Default.TwoMinuteWarningSettings != null && !Default.TwoMinuteWarningSettings.RouteAndSplitMigrated)
            {
                // Same step as for LANTATRA, kept separate because each integration has its own
                // flag.
                foreach (var pds in Default.TwoMinuteWarningSettings.PlayDiagramSettings)
                {
                    if (pds.RenderSettings != null)
                    {
                        // Route Depth
                        var routeDepth = pds.RenderSettings.Where(x => x.PlayElement == PlayElement.RouteDepth).FirstOrDefault();
                        if (routeDepth != null)
                        {
                            pds.DisplayRouteDepth = routeDepth.Display;
                            pds.RouteDepthFont = routeDepth.Font;
                            pds.RouteDepthColor = routeDepth.Text;
                        }
                        // Split
                        var split = pds.RenderSettings.Where(x => x.PlayElement == PlayElement.Split).FirstOrDefault();
                        if (split != null)
                        {
                            pds.SplitFont = split.Font;
                            pds.SplitColor = split.Text;
                        }
                    }
                }
                Default.TwoMinuteWarningSettings.RouteAndSplitMigrated = true;
            }
            // populate default draw lantatra settings from json file (startup-m-2)
            if ( Default.LANTATRASettings != null && ( Default.LANTATRASettings.PlayDiagramSettings == null || !(Default.LANTATRASettings.PlayDiagramSettings.Count > 0 ) ) )
            {
                // Seeds the LANTATRA list only while it is null or empty, from
                // PlayDiagramSettings.json next to the add-in assembly. If that file is absent,
                // the list stays empty and this step runs again on the next start.
                if (Default.LANTATRASettings.PlayDiagramSettings == null) Default.LANTATRASettings.PlayDiagramSettings = new List<PlayDiagramSettings>();
                var applicationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var playSettingsFile = Path.Combine(applicationPath, "PlayDiagramSettings.json");
                if (File.Exists(playSettingsFile))
                {
                    string playSettingsJson = File.ReadAllText(playSettingsFile);
                    List<PlayDiagramSettings> playDiagramSettings = JsonConvert.DeserializeObject<List<PlayDiagramSettings>>(playSettingsJson);
                    // Every seeded entry points at one background under the settings folder, and
                    // the path is set whether or not that image exists. Entries added here come
                    // after the route/split step and do not pass through it.
                    string playBackgroundImage = Path.Combine(settingsPath, @"Backgrounds\SCOUT\01 - SCOUT CARD.png");
                    foreach ( var lpds in playDiagramSettings )
                    {
                        lpds.BackgroundFile = playBackgroundImage;
                        Default.LANTATRASettings.PlayDiagramSettings.Add(lpds);
                    }
                }
            }

            // initializing powerpoint
            if (Default.PlayEditorSettings == null) Default.PlayEditorSettings = new PlayEditorSettings();
            // The Catapult settings (the LANTATRA field mappings, the player options) that the handlers read: nothing else creates them.
            if (Default.ThunderCloudSettings == null) Default.ThunderCloudSettings = new ThunderCloudSettings();
            // Runs once: the flag is set even when neither default folder exists, so files added
            // to those folders later are not picked up here.
            if (!Default.PlayEditorSettings.PowerPointInitialized)
            {
                // make sure we load the default powerpoint libraries
                if (System.IO.Directory.Exists(PlayEditorSettings.DefaultShapesLibrary))
                {
                    var shapesFiles = System.IO.Directory.GetFiles(PlayEditorSettings.DefaultShapesLibrary, "*.ppt*");
                    // Each file found becomes a library whose Order is its position in the
                    // returned file list (0, 1, 2 and so on), named after the file without its
                    // extension, all at ZOrder 0. The pattern *.ppt* matches .ppt, .pptx and .pptm
                    // alike.
                    Default.PlayEditorSettings.PowerPointShapeLibraries = shapesFiles.Select((x, idx) => new PlayLibrary { Order = idx, FileName = x, Name = Path.GetFileNameWithoutExtension(x), ZOrder = 0 });
                }
                if (System.IO.Directory.Exists(PlayEditorSettings.DefaultDrawingsLibrary))
                {
                    var drawingFiles = System.IO.Directory.GetFiles(PlayEditorSettings.DefaultDrawingsLibrary, "*.ppt*");
                    Default.PlayEditorSettings.PowerPointDrawingLibraries = drawingFiles.Select((x, idx) => new PlayLibrary { Order = idx, FileName = x, Name = Path.GetFileNameWithoutExtension(x), ZOrder = 0 });
                }
                Default.PlayEditorSettings.PowerPointInitialized = true;
            }
        }

        /// <summary>
        /// Builds Documents\&lt;productName&gt;\settings.json. For productName "A" it yields
        /// ...\Documents\A\settings.json.
        /// </summary>
        private static string PreviousSettingsFilename(string productName)
        {
            var previousSettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), productName);
            return Path.Combine(previousSettingsPath, "settings.json");
        }

        public static bool PreviousSettingsExist(string productName)
        {
            return File.Exists(PreviousSettingsFilename(productName));
        }

        /// <summary>
        /// Replaces Default with the other product's settings and saves at once, overwriting the
        /// current file. Unlike startup, it does not run Initialize, and read or parse errors reach
        /// the caller.
        /// </summary>
        public static void ImportPreviousSettings(string productName)
        {
            var filename = PreviousSettingsFilename(productName);

            if (File.Exists(filename))
            {
                var settings = File.ReadAllText(filename);

                Default = JsonConvert.DeserializeObject<Settings>(settings);

                Default.Save();
            }
        }

        /// <summary>
        /// Creates the folder on the first save, then serializes Default, so calling Save on any
        /// other instance still writes Default.
        /// </summary>
        public override void Save()
        {
            if (!Directory.Exists(settingsPath))
            {
                Directory.CreateDirectory(settingsPath);
            }
            string json = JsonConvert.SerializeObject(Default);
            File.WriteAllText(settingsFilePath, json);
        }

        // The older add-in keeps its folders in its own settings (defaults set in the constructor), with
        // no libraries or column sets of the newer line's kind.
        protected override bool IsConfigured => true;
        protected override Dictionary<string, List<MileNor.Core.Models.Settings.JALRITECColumnSet>> AddInColumnSets() => new Dictionary<string, List<MileNor.Core.Models.Settings.JALRITECColumnSet>>();
        public override void AddSettings(string type, string path, IEnumerable<string> libraryFolders) { }

        /// <summary>
        /// Converts the background image size from pixels to inches using the image's own DPI, then
        /// to the requested dpi. For example, a 1920x1080 image at 96 DPI with dpi 72 is 20 by
        /// 11.25 inches, giving 1440 by 810. With no image, or if the file has since been removed,
        /// the result is a 10 by 7.5 inch page, which is 960 by 720 at dpi 96.
        /// </summary>
        public Size GetPageSizeForBackroundImage(int dpi)
        {
            if (!string.IsNullOrEmpty(_backgroundFile) && File.Exists(_backgroundFile))
            {
                return new Size(
                    _backgroundFileImageSize.Width / _backgroundFileHorizontalResolution * dpi,
                    _backgroundFileImageSize.Height / _backgroundFileVerticalResolution * dpi);
            }

            return new Size(
                10d * dpi,
                7.5 * dpi);
        }
    }
}
