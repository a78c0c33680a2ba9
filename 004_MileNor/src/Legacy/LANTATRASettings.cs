/*
 * Plain settings objects that Newtonsoft.Json reads and writes: JsonProperty attributes rename
 * some keys, JsonIgnore keeps the computed background size out, and Color and Font members go
 * through converters from Converters. LANTATRASettings, TwoMinuteWarningSettings and GAESettings
 * each hold a list of PlayDiagramSettings, and each of those carries RenderSettings, jersey label
 * mappings and one BackgroundSettings. Some members compute their values on read instead of
 * storing them: display names, the background image size, media type names built through EnumList,
 * the HasSettings checks, the league's field type and the selected diagram lookup. The static
 * default folders are rebuilt under the user's Personal folder each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Legacy
{
   /// <summary>
   /// Drawing options for one play element; the Display flags start true, so a new instance shows
   /// everything until a flag is turned off, while Width and Height stay null until set.
   /// </summary>
   internal class RenderSettings
   {
      public bool DisplayTargeted { get; internal set; }
      public MileNor.Core.Models.PlayElement PlayElement { get; set; }
      public bool Display { get; set; } = true;
      public bool DisplayJersey { get; set; } = true;
      public bool DisplayRoute { get; set; } = true;
      public bool DisplaySplit { get; set; } = true;       //used for coverage
      public string JerseyNumbers { get; set; }
      public MileNor.Core.Models.PlayerShape Shape { get; set; }
      /// <summary>
      /// Each Color and Font member in this file names a converter from Converters, so its JSON
      /// form is whatever that converter reads and writes, not the default object layout.
      /// </summary>
      [Newtonsoft.Json.JsonConverter(typeof(Converters.ColorConverter))]
      public System.Drawing.Color Player { get; set; }
      [Newtonsoft.Json.JsonConverter(typeof(Converters.ColorConverter))]
      public System.Drawing.Color Text { get; set; }
      [Newtonsoft.Json.JsonConverter(typeof(Converters.ColorConverter))]
      public System.Drawing.Color Route { get; set; }
      [Newtonsoft.Json.JsonConverter(typeof(Converters.FontConverter))]
      public System.Drawing.Font Font { get; set; }
      public int? Width { get; set; }
      public int? Height { get; set; }
   }

   /// <summary>
   /// Default positions rise from LeftOutsideNumber (151) through the hashes (558, 793) to
   /// RightOutsideNumber (1191), with LineOfScrimmage at 540 and TenYards at 278.
   /// </summary>
   internal class BackgroundSettings
   {
      public float LineOfScrimmage { get; set; } = 540f;
      public float TenYards { get; set; } = 278f;
      public float LeftOutsideNumber { get; set; } = 151f;
      public float LeftInsideNumber { get; set; } = 210f;
      public float LeftHash { get; set; } = 558f;
      public float RightHash { get; set; } = 793f;
      public float RightInsideNumber { get; set; } = 1132f;
      public float RightOutsideNumber { get; set; } = 1191f;

   }


   /// <summary>
   /// Pairs a label with a Jerseys string; PlayDiagramSettings keeps separate lists of these for
   /// offense and defense.
   /// </summary>
   internal class JerseyLabelMapping
   {
      public string Label { get; set; }
      public string Jerseys { get; set; }
   }

   /// <summary>
   /// One named diagram style; LANTATRASettings, TwoMinuteWarningSettings and GAESettings each keep
   /// a list of these and store the Name of the selected one.
   /// </summary>
   internal class PlayDiagramSettings
   {
      public string Type { get; set; } = Constants.SettingTypes.OffDef;
      public string Name { get; set; }
      /// <summary>
      /// Rebuilt on each read: Type "Off/Def" and Name "Base" give "Off/Def: Base", and a null Name
      /// gives "Off/Def: " because string concatenation treats null as empty.
      /// </summary>
      public string DisplayName => Type + ": " + Name;
      public string League { get; set; } = Constants.PFFNFLLeague;
      public bool DisplayBlocking { get; set; } = false;
      public bool DisplayMotion { get; set; } = true;
      public bool NoOverlap { get; set; } = true;
      public float LineWidth { get; set; } = 3.5F;
      public float PlayerLineWidth { get; set; } = 1F;
      public float ShapeLineWidth { get; set; } = 3.5F;
      public bool MotionAtEnd { get; set; }
      public bool OffenseOnTop { get; set; }
      /// <summary>
      /// No initializer, so this is null, not empty, until it is assigned or read from JSON.
      /// </summary>
      public IEnumerable<RenderSettings> RenderSettings { get; set; }
      /// <summary>
      /// Nullable and null by default, while LANTATRAPositionTypeDef below is a plain int that
      /// starts at 0.
      /// </summary>
      public int? LANTATRAPositionType { get; set; }
      public int LANTATRAPositionTypeDef { get; set; }  
      public bool DisplayRouteDepth { get; set; } = true;   //used for coverage
      [Newtonsoft.Json.JsonConverter(typeof(Converters.ColorConverter))]
      public System.Drawing.Color RouteDepthColor { get; set; } = System.Drawing.Color.Black; //used for coverage
      [Newtonsoft.Json.JsonConverter(typeof(Converters.FontConverter))]
      public System.Drawing.Font RouteDepthFont { get; set; } = Constants.DefaultFont; //used for coverage
      [Newtonsoft.Json.JsonConverter(typeof(Converters.ColorConverter))]
      public System.Drawing.Color SplitColor { get; set; } = System.Drawing.Color.Black; //used for coverage
      [Newtonsoft.Json.JsonConverter(typeof(Converters.FontConverter))]
      public System.Drawing.Font SplitFont { get; set; } = Constants.DefaultFont; //used for coverage
      /// <summary>
      /// Both label lists start empty rather than null, so callers can add mappings straight away.
      /// </summary>
      public List<JerseyLabelMapping> OffenseJerseyLabels { get; set; } = new List<JerseyLabelMapping>();
      public List<JerseyLabelMapping> DefenseJerseyLabels { get; set; } = new List<JerseyLabelMapping>();
      /// <summary>
      /// A nullable bool with three states: null when never set, true or false.
      /// </summary>
      public System.Nullable<bool> UsePositionDef { get; set; }
      public bool DisplayDefPath { get; set; } = false;   //does not display when display routes is selected always true when display tagged is selected
      public bool DisplayCoverage { get; set; } = false;
      public bool DisplayRoutes { get; set; } = true;
      public bool UsePosition { get; set; } = false;
      /// <summary>
      /// Starts at 0, not null, even though the type allows null.
      /// </summary>
      public int? GAEFieldType { get; set; } = 0;
      public int FieldWidthInFeet { get; set; } = 160;
      /// <summary>
      /// The default scale of 10 by 7.5 has the same 4:3 ratio as the 960 by 720 fallback in
      /// BackgroundFileSize.
      /// </summary>
      public float ScaleHeight { get; set; } = 7.5F;
      public float ScaleWidth { get; set; } = 10F;
      public bool ScaleToBackground { get; set; }
      public string BackgroundFile { get; set; }

      /// <summary>
      /// Computed, never stored: JsonIgnore keeps it out of the saved JSON.
      /// </summary>
      [Newtonsoft.Json.JsonIgnore]
      public System.Windows.Size BackgroundFileSize
      {
         get
         {
            // Fallback returned when BackgroundFile is null, empty, missing or cannot be loaded.
            System.Windows.Size backgroundSize = new System.Windows.Size(960, 720);
            if (!String.IsNullOrEmpty(BackgroundFile) && System.IO.File.Exists(BackgroundFile))
            {
               // Any failure to load the image, such as a file that is not an image, is swallowed,
               // and the 960 by 720 fallback is returned.
               try
               {
                  // Opens the image on every read of this property and disposes it straight away;
                  // Width and Height are the image's pixel dimensions.
                  using (System.Drawing.Image image = System.Drawing.Image.FromFile(BackgroundFile))
                  {
                     backgroundSize = new System.Windows.Size(image.Width, image.Height);
                  }
               }
               catch { }
            }
            return backgroundSize;
         }
      }
      /// <summary>
      /// Each instance gets its own BackgroundSettings holding the defaults shown above.
      /// </summary>
      public BackgroundSettings BackgroundSettings { get; set; } = new BackgroundSettings();

   }

   /// <summary>
   /// Entry in the library lists of PlayEditorSettings, naming a library file along with its order
   /// and layout options.
   /// </summary>
   internal class PlayLibrary
   {
      public string Name { get; set; }
      public int Order { get; set; } = 0;
      public string DisplayName
      {
         // Uses the static PlayEditorSettings.DefaultShapesLibrary path, not this library's
         // FileName or DefaultShapeLibrary: Name "Routes" becomes "Routes (Shapes)" because
         // Path.GetFileName returns the path's last segment.
         get => PlayEditorSettings.DefaultShapesLibrary == null ? Name : Name + " (" + System.IO.Path.GetFileName(PlayEditorSettings.DefaultShapesLibrary) + ")";
      }

      public string FileName { get; set; }

      public int ZOrder { get; set; } = 0;
      public string RouteDirection { get; set; } = "Up";
      public string RouteStart { get; set; } = "Center";
      public string NavOrder { get; set; } = "LeftToRight";
      public PlayLibrary DefaultShapeLibrary { get; set; }
      /// <summary>
      /// Copies Name, FileName, Order and ZOrder, and clones DefaultShapeLibrary recursively so the
      /// copy gets its own chain; RouteDirection, RouteStart, NavOrder and ShapeSettings are not
      /// copied, so the clone has their initial values and a new empty dictionary.
      /// </summary>
      public PlayLibrary Clone()
      {
         return new PlayLibrary()
         {
            Name = this.Name,
            FileName = this.FileName,
            Order = this.Order,
            ZOrder = this.ZOrder,
            DefaultShapeLibrary = this.DefaultShapeLibrary != null ? this.DefaultShapeLibrary.Clone() : null
         };
      }
      //added 5.28.22
      public System.Collections.Generic.Dictionary<string, MileNor.Core.PlayEditing.ShapeItem> ShapeSettings { get; set; } = new Dictionary<string, MileNor.Core.PlayEditing.ShapeItem>();
      /// <summary>
      /// Returns the bare Name, not DisplayName, and null when Name is unset.
      /// </summary>
      public override string ToString()
      {
         return Name;
      }
   }

   /// <summary>
   /// Options for one play; most keys are renamed to camelCase by JsonProperty, while TitleDisplay
   /// and ShowPlayText have no attribute and keep their C# names in JSON.
   /// </summary>
   internal class PlaySettings
   {
      [Newtonsoft.Json.JsonProperty(PropertyName = "type")]
      public string Type { get; set; } = "Offense";

      [Newtonsoft.Json.JsonProperty(PropertyName = "hashAlignmentUseLANTATRA")]
      public bool HashAlignmentUseLANTATRA { get; set; } = false;

      [Newtonsoft.Json.JsonProperty(PropertyName = "hashAlignment")]
      public string HashAlignment { get; set; }

      [Newtonsoft.Json.JsonProperty(PropertyName = "yardline")]
      public int Yardline { get; set; } = 50;

      [Newtonsoft.Json.JsonProperty(PropertyName = "yardlineUseLANTATRA")]
      public bool YardlineUseLANTATRA { get; set; } = false;

      [Newtonsoft.Json.JsonProperty(PropertyName = "runTime")]
      public double RunTime { get; set; } = 10;

      [Newtonsoft.Json.JsonProperty(PropertyName = "offensiveLine")]
      public double OffensiveLine { get; set; } = 5.5;

      [Newtonsoft.Json.JsonProperty(PropertyName = "quarterback")]
      public double Quarterback { get; set; } = 5;

      [Newtonsoft.Json.JsonProperty(PropertyName = "skilledPos")]
      public double SkilledPos { get; set; } = 4.6;

      [Newtonsoft.Json.JsonProperty(PropertyName = "defense")]
      public double Defense { get; set; } = 4.7;

      [Newtonsoft.Json.JsonProperty(PropertyName = "blockTime")]
      public double BlockTime { get; set; } = 2;

      [Newtonsoft.Json.JsonProperty(PropertyName = "directPlacement")]
      public bool DirectPlacement { get; set; } = false;

      public string TitleDisplay { get; set; } = "Hide";

      public bool ShowPlayText { get; set; } = true;
      /// <summary>
      /// Returns a shallow MemberwiseClone of this instance with the same runtime type; reference
      /// members, here the strings, are shared with the original.
      /// </summary>
      public PlaySettings Merge(PlaySettings playSettings)
      {
         var newObj = this.MemberwiseClone() as PlaySettings;
         if (playSettings != null)
         {

         }
         return newObj;
      }
   }

   internal class ParserSettings
   {
      [Newtonsoft.Json.JsonProperty(PropertyName = "matchRouteColor")]
      public bool MatchRouteColor { get; set; } = true;
      /// <summary>
      /// Starts as an empty List, but the property is typed IEnumerable, so any sequence can be
      /// assigned.
      /// </summary>
      public IEnumerable<string> IgnoreLayers { get; set; } = new List<string>();
      public bool UseJerseyForDefense { get; set; } = false;
      public bool ProcessDefenseFirst { get; set; } = false;
      /// <summary>
      /// Held as the fraction 0.95, not as 95.
      /// </summary>
      public double PlayerComparisonPercentage { get; set; } = 0.95;
      /// <summary>
      /// Returns a shallow MemberwiseClone, so the copy and this instance share the same
      /// IgnoreLayers object until one of them is assigned a new sequence.
      /// </summary>
      public ParserSettings Merge(ParserSettings parserSettings)
      {
         var newObj = this.MemberwiseClone() as ParserSettings;
         if (parserSettings != null)
         {

         }
         return newObj;
      }
   }



   /// <summary>
   /// Holds folders, data file column names and saved diagram styles, plus the Name of the style in
   /// use.
   /// </summary>
   internal class LANTATRASettings 
   {
      public string FileFolder { get; set; }
      public List<PlayDiagramSettings> PlayDiagramSettings { get; set; } = new List<PlayDiagramSettings>();

      /// <summary>
      /// Picks the first style whose Name equals SelectedPlayDiagramSetting using case-sensitive
      /// ordinal comparison, so duplicate names resolve to the earliest entry; a null selection
      /// matches a style with a null Name.
      /// </summary>
      public PlayDiagramSettings GetPlayDiagramSettings()
      {
         var playSetting = this.PlayDiagramSettings.Where(x => x.Name == this.SelectedPlayDiagramSetting).FirstOrDefault();
         // When nothing matches, a fresh default instance is returned without being added to the
         // list, so edits made to it are not kept in PlayDiagramSettings.
         if (playSetting == null) playSetting = new PlayDiagramSettings();
         return playSetting;
      }
      public string SaveFilesFolder { get; set; }
      public bool WriteToSubfolder { get; set; }
      public string Subfolder { get; set; }
      public string SelectedPlayDiagramSetting { get; set; }
      public bool RouteAndSplitMigrated { get; set; } = false;
      /// <summary>
      /// Null until assigned; no empty list is created.
      /// </summary>
      public List<string> DataFileColumns { get; set; }
      public string DataFileLANTATRAPlayIdColumn { get; set; }
   }

   internal class PMPImportSettings
   {
      public string ExportFolder { get; set; }
      public bool DrawOvalOs { get; set; }
      public bool CreateSubFolderForPage { get; set; }
      public bool TryToFindTitle { get; set; }

   }


   internal class ThunderCloudSettings
   {
      public string SelectedSobId { get; set; }
      public List<string> SelectedFields { get; set; }
      public string SelectedGameplanId { get; set; }
      public string PlaySequenceId { get; set; }
      public List<string> PlaySequences { get; set; }
      /// <summary>
      /// Rebuilt from the user's Personal folder on every read, giving for example
      /// &lt;Personal&gt;\MileNor\ThunderCloud on Windows.
      /// </summary>
      public static string DefaultCatapultFolder => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor", "ThunderCloud");
      public static string PrepareAndPresentFolder => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor", "PrepareAndPresent");
  
      /// <summary>
      /// Copies the default path once, when the object is created; a value read from JSON replaces
      /// it.
      /// </summary>
      public string CatapultFolder { get; set; } = DefaultCatapultFolder;
      /// <summary>
      /// Static and shared by all instances; it holds the lazy EnumItemOf sequence, so each
      /// enumeration lists the enum values again.
      /// </summary>
      private static readonly IEnumerable<EnumItem<MediaTypes>> allMediaTypes = EnumList.EnumItemOf<MediaTypes>();
      public List<MediaTypes> SelectedMediaTypes { get; set; }
      /// <summary>
      /// Maps each selected value, in list order, to the names of matching enum items and joins
      /// them with " | ": two values named A and B give "A | B", an empty list gives an empty
      /// string, a null list gives null, and a value with no enum name adds nothing.
      /// </summary>
      public string SelectedMediaTypesAsString
      {
         get
         {
            string returnValue = null;
            if (SelectedMediaTypes != null)
            {
               var items = SelectedMediaTypes.SelectMany(x => allMediaTypes.Where(y => y.Value.Equals(x)));
               returnValue = string.Join(" | ", items.Select(x => x.Name));
            }
            return returnValue;
         }
      }
      public bool UploadAllDiagrams { get; set; }
      public bool UploadBeforePlay { get; set; }
      /// <summary>
      /// True only when at least one field is selected and PlaySequenceId is non-empty.
      /// </summary>
      public bool HasSettings
      {
         get => SelectedFields != null
            && SelectedFields.Count > 0
            && !string.IsNullOrEmpty(PlaySequenceId);
      }
      /// <summary>
      /// Starts as an empty dictionary rather than null.
      /// </summary>
      public Dictionary<string, string> CatapultLANTATRAFieldMappings { get; set; } = new Dictionary<string, string>();
      public int SelectedFolderType { get; set; } = 1;
      public bool AutoSizeRowHeight { get; set; } = false;
      public List<MileNor.Integrations.Core.Models.Catapult.MyJALRITECFolder> MyJALRITECFolders { get; set; } = new List<MileNor.Integrations.Core.Models.Catapult.MyJALRITECFolder>();

      //added for play window to close after select
      public bool LaunchPlayer { get; set; } = false;

      //added to control whether to search for a matched play when inserting single play
      public bool SearchLibrary { get; set; } = false;

      //added to work around an issue with downloading 
      public bool OpenThunderPlaylist { get; set; } = true;
   }

   /// <summary>
   /// Follows the same pattern as ThunderCloudSettings: static default folders rebuilt on each
   /// read, instance folders copied from them at construction, and the same media type name join.
   /// </summary>
   internal class HudlSettings
   {
      public List<string> SelectedFields { get; set; }
      public List<string> ClipAngles { get; set; }
      public static string DefaultHudlFolder => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor", "Hudl");
      public static string PrepareAndPresentFolder => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor", "PrepareAndPresent");
      public string HudlFolder { get; set; } = DefaultHudlFolder;
      public static string DefaultOfflineFolder => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor", "PrepareForOffline");


      private static readonly IEnumerable<EnumItem<MediaTypes>> allMediaTypes = EnumList.EnumItemOf<MediaTypes>();
      public List<MediaTypes> SelectedMediaTypes { get; set; }
      public string TeamId { get; set; }
      public string SelectedMediaTypesAsString
      {
         get
         {
            string returnValue = null;
            if (SelectedMediaTypes != null)
            {
               var items = SelectedMediaTypes.SelectMany(x => allMediaTypes.Where(y => y.Value.Equals(x)));
               returnValue = string.Join(" | ", items.Select(x => x.Name));
            }
            return returnValue;
         }
      }
      /// <summary>
      /// Unlike ThunderCloudSettings, this needs only one or more selected fields; no sequence id
      /// is checked.
      /// </summary>
      public bool HasSettings { get => SelectedFields != null && SelectedFields.Count > 0; }
      public bool AutoSizeRowHeight { get; set; } = false;

      public string OfflineFolder { get; set; } = DefaultOfflineFolder;

   }

   /// <summary>
   /// Same layout as HudlSettings with QwikCut folder names, and the same HasSettings rule.
   /// </summary>
   internal class QwikCutSettings
   {
      public List<string> SelectedFields { get; set; }
      public List<string> ClipAngles { get; set; }
      public static string DefaultQwikCutFolder => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor", "QwikCut");
      public static string PrepareAndPresentFolder => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor", "PrepareAndPresent");
      public string QwikCutFolder { get; set; } = DefaultQwikCutFolder;
      public static string DefaultOfflineFolder => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor", "PrepareForOffline");


      private static readonly IEnumerable<EnumItem<MediaTypes>> allMediaTypes = EnumList.EnumItemOf<MediaTypes>();
      public List<MediaTypes> SelectedMediaTypes { get; set; }
      public string TeamId { get; set; }
      public string SelectedMediaTypesAsString
      {
         get
         {
            string returnValue = null;
            if (SelectedMediaTypes != null)
            {
               var items = SelectedMediaTypes.SelectMany(x => allMediaTypes.Where(y => y.Value.Equals(x)));
               returnValue = string.Join(" | ", items.Select(x => x.Name));
            }
            return returnValue;
         }
      }
      public bool HasSettings { get => SelectedFields != null && SelectedFields.Count > 0; }
      public bool AutoSizeRowHeight { get; set; } = false;

      public string OfflineFolder { get; set; } = DefaultOfflineFolder;
      
   }

   /// <summary>
   /// Holds lists of diagram and background styles with the names of the selected ones, plus the
   /// league that GetFieldType maps.
   /// </summary>
   internal class TwoMinuteWarningSettings
   {
      public List<PlayDiagramSettings> PlayDiagramSettings { get; set; } = new List<PlayDiagramSettings>();
      public List<BackgroundSettings> BackgroundSettings { get; set; } = new List<BackgroundSettings>();
      public string League { get; set; } = "HIGH SCHOOL";
      public string AnalysisFor { get; set; } = "OFFENSE";
      public string SaveFilesFolder { get; set; }
      public bool CreateReports { get; set; } = false;
      public string Email { get; set; } = null;
      public bool AnalyzeAllRecords { get; set; } = true;
      public string SelectedPlayDiagramSetting { get; set; }
      public string SelectedBackgroundSetting { get; set; }
      /// <summary>
      /// Case-sensitive string match: "NFL" gives NFL, "NCAA" gives College, and anything else,
      /// including the default "HIGH SCHOOL", "nfl" or null, gives HighSchool.
      /// </summary>
      public MileNor.Core.Models.StandardFieldTypes GetFieldType()
      {
         switch (this.League)
         {
            case Constants.PFFNFLLeague:
               return MileNor.Core.Models.StandardFieldTypes.NFL;
            case "NCAA":
               return MileNor.Core.Models.StandardFieldTypes.College;
            default:
               return MileNor.Core.Models.StandardFieldTypes.HighSchool;
         }
      }

      public bool RouteAndSplitMigrated { get; set; } = false;
   }

   /// <summary>
   /// Export and playback options; members without an initializer keep their type defaults, so
   /// PositionMappings starts null and ScaleTo and FieldType start at their enum's zero value.
   /// </summary>
   internal class GAESettings
   {
      public IEnumerable<MileNor.Integrations.Core.Models.GoArmyEdge.GAEPositionMapping> PositionMappings { get; set; }
      public MileNor.Core.RenlaNo.PlaybookSectionType ExportSection { get; set; } = MileNor.Core.RenlaNo.PlaybookSectionType.Both;
      public bool ExportDrills { get; set; } = false;
      public MileNor.Core.RenlaNo.ExportScaleType ScaleTo { get; set; }
      public bool ExcludeDefenseDottedLines { get; set; }
      public List<PlayDiagramSettings> PlayDiagramSettings { get; set; } = new List<PlayDiagramSettings>();
      public bool ShowPlayInfo { get; set; } = false;
      public bool NumberPlayNames { get; set; } = false;
      public bool TapToContinueDrillCards { get; set; } = true;
      /// <summary>
      /// The timing values default to 3, except TimeAfterPlaybackEnds, which defaults to 0.
      /// </summary>
      public double PreplayDrillCardTime { get; set; } = 3;
      public double PostplayDrillCardTime { get; set; } = 3;
      public double TimeBeforePlaybackStarts { get; set; } = 3;
      public double TimeAfterPlaybackEnds { get; set; } = 0;
      public double TimePerDrillArtifact { get; set; } = 3;
      public bool Autoplay { get; set; } = true;
      public MileNor.Core.Models.StandardFieldTypes FieldType { get; set; }
      
      public bool Show3DRoutes { get; set; } = false;
      public bool PausePlayAtEnd { get; set; } = false;
      
      public string FileFolder { get; set; }
      public string SaveFilesFolder { get; set; }
      public bool WriteToSubfolder { get; set; }
      public string Subfolder { get; set; }
      public string SelectedPlayDiagramSetting { get; set; }
   }

   /// <summary>
   /// Editor options: library folders, the four library lists, flip choices and line style choices.
   /// </summary>
   internal class PlayEditorSettings
   {
      /// <summary>
      /// The default library folders are "MileNor\Libraries\Shapes" and
      /// "MileNor\Libraries\Drawings" under the Personal folder, in line with the folder names in
      /// Constants.
      /// </summary>
      public static string DefaultShapesLibrary => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor", "Libraries", "Shapes");
      public static string DefaultDrawingsLibrary => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor", "Libraries", "Drawings");
     
      /// <summary>
      /// Copied from the static default when the object is created; PlayLibrary.DisplayName reads
      /// DefaultShapesLibrary itself, so changing this folder does not change those names.
      /// </summary>
      public string ShapeLibraryFolder { get; set; } = DefaultShapesLibrary ;
      public string DrawingLibraryFolder { get; set; } = DefaultDrawingsLibrary;

      public bool PowerPointInitialized { get; set; } = false;
      public bool VisioInitialized { get; set; } = false;
      public bool AlwaysOpenPlayEditor { get; set; } = false;
      /// <summary>
      /// All four library lists start as empty Lists but are typed IEnumerable, so callers cannot
      /// add to them without casting or replacing them.
      /// </summary>
      public IEnumerable<PlayLibrary> PowerPointShapeLibraries { get; set; } = new List<PlayLibrary>();
      public IEnumerable<PlayLibrary> PowerPointDrawingLibraries { get; set; } = new List<PlayLibrary>();
      public IEnumerable<PlayLibrary> VisioShapeLibraries { get; set; } = new List<PlayLibrary>();
      public IEnumerable<PlayLibrary> VisioDrawingLibraries { get; set; } = new List<PlayLibrary>();
      public string LibraryView { get; set; } = "Medium";
      public bool FlipHorizontal { get; set; } = false;
      public bool FlipVertical { get; set; } = false;

      public string LineColor { get; set; } = "Default";
      public string LineThickness { get; set; } = "Default";
      public string LineDashType { get; set; } = "Default";
      public string LineEnd { get; set; } = "Default";
      public string LineEndSize { get; set; } = "Default";
      public bool GroupLine { get; set; } = false;
      public bool SendLineToBack { get; set; } = true;
      public bool GroupShape { get; set; } = false;
      public bool OverwriteBackground { get; set; } = true;
   }

   /// <summary>
   /// Plain export options; every member starts at its type default.
   /// </summary>
   internal class LearnToWinSettings
   {
      public string Username { get; set; }
      public string ExportFolder { get; set; }
      public bool TransformExport { get; set; }
      public bool ExportToImage { get; set; }
      public bool TransformFlipDrawing { get; set; }
      public string TransformTemplate { get; set; }
   }

   internal class ExportPlayDataSettings
   {
      /// <summary>
      /// Rebuilt from the Personal folder on every read; PlayDataFolder copies it once at
      /// construction.
      /// </summary>
      public static string DefaultPlayDataFolder => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor", "PlayData");
      public string PlayDataFolder { get; set; } = DefaultPlayDataFolder;
      public bool ExportFieldName { get; set; } = true;
      public bool ExportAllRecords { get; set; } = true;
      public bool ExportAllColumns { get; set; } = false;
   }
}
