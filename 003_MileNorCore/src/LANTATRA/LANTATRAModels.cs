/*
 * Models that Newtonsoft.Json turns into JSON settings for an SVG play-diagram renderer, plus a
 * result type that carries one SVG string per play id. ConfigurationOverride is built from
 * ImportOptions: it copies flags, derives the offensive and defensive as-played choices, turns the
 * jersey label lists into JerseyMapping arrays, copies field calibration into
 * BackgroundSettingsOverride, and turns render settings into a dictionary keyed by PlayElement.
 * Configuration holds per-diagram drawing options, each with a default. The strings in each
 * JsonProperty fix the wire keys, so renaming a C# property leaves the JSON unchanged, but editing
 * a key string does not.
 */
namespace MileNor.Core.LANTATRA
{
    using MileNor.Core.Models;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows;

    using Newtonsoft.Json;

    /// <summary>
    /// This is overriding the default configuration to get the svg to look like what we want
    /// </summary>
    public class ConfigurationOverride
    {
        /// <summary>
        /// Leaves every property at its initializer: League "nfl", the bool flags false, and the
        /// nullable defensive flags, jersey mappings, background settings and render settings null.
        /// Newtonsoft.Json can use it when reading this type.
        /// </summary>
        public ConfigurationOverride()
        { }

        /// <summary>
        /// Reads options and its OffenseJerseyLabels, DefenseJerseyLabels, BackGroundSettings and
        /// RenderSettings with no null checks, so a null in any of them throws before the object is
        /// complete.
        /// </summary>
        public ConfigurationOverride(ImportOptions options)
        {
            League = options.League;
            // JerseyTextSeasonPosition is taken from UsePosition rather than from its own option,
            // so objects built here always carry the same value under
            // "jersey_text_season_position" and "usePosition".
            JerseyTextSeasonPosition = options.UsePosition;
            ShowBlocks = options.DisplayBlocks;
            MotionAtEnd = options.MotionEnd;
            NoOverlap = options.NoOverlap;
            UsePosition = options.UsePosition;
            // UsePosition forces AsPlayed to true whatever LANTATRAPositionType holds. Only with
            // UsePosition false does the position type decide.
            AsPlayed = options.UsePosition || (options.LANTATRAPositionType == Core.Models.LANTATRAPositionType.AsPlayed);
            // The property is bool?, but this path never leaves it null: a null UsePositionDef in
            // the options takes the value of UsePosition. AsPlayedDef is likewise always a plain
            // true or false here.
            UsePositionDef = options.UsePositionDef ?? options.UsePosition;
            // Each defensive input falls back to its offensive counterpart on its own. For
            // example, UsePositionDef null with UsePosition true gives true. UsePositionDef false
            // with LANTATRAPositionTypeDef null and LANTATRAPositionType AsPlayed also gives true.
            AsPlayedDef = (options.UsePositionDef ?? options.UsePosition) || (options.LANTATRAPositionTypeDef ?? options.LANTATRAPositionType) == LANTATRAPositionType.AsPlayed;

            // Keeps the order of the label list and makes a new array, so items added to the
            // options list later do not show up here. Each label keeps its own jersey string array
            // and is not merged with other labels.
            OffenseJerseyMappings = options.OffenseJerseyLabels.Select(x => new JerseyMapping() { Label = x.Label, Jerseys = x.JerseyNumbersAsArray }).ToArray();
            DefenseJerseyMappings = options.DefenseJerseyLabels.Select(x => new JerseyMapping() { Label = x.Label, Jerseys = x.JerseyNumbersAsArray }).ToArray();
            // Replaces all eight field positions and the three image fields, so the class defaults
            // (540, 278 and so on) never reach JSON built through this constructor.
            // ScaleToBackground and the two sizes come from top-level options, not from
            // BackGroundSettings.
            BackgroundSettings = new BackgroundSettingsOverride()
            {
                LineOfScrimmage = options.BackGroundSettings.LineOfScrimmage,
                TenYards = options.BackGroundSettings.TenYards,
                LeftOutsideNumber = options.BackGroundSettings.LeftOutsideNumber,
                LeftInsideNumber = options.BackGroundSettings.LeftInsideNumber,
                LeftHash = options.BackGroundSettings.LeftHash,
                RightHash = options.BackGroundSettings.RightHash,
                RightInsideNumber = options.BackGroundSettings.RightInsideNumber,
                RightOutsideNumber = options.BackGroundSettings.RightOutsideNumber,
                ScaleToBackground = options.ScaleToBackground,
                ImageSize = options.BackGroundImageSize,
                ImageResolution = options.BackGroundImageResolutions,
            };
            // Drops entries whose PlayElement is None, then keys by PlayElement. ToDictionary
            // throws ArgumentException if two remaining entries share a key. For example, entries
            // Qb, None, Qb lose the None and then throw on the second Qb. Height and Width become
            // ShapeHeight and ShapeWidth.
            RenderSettings = options.RenderSettings.Where(x => x.PlayElement != Core.Models.PlayElement.None).ToDictionary(k => k.PlayElement, v => new PositionTypeSetting()
            {
                DisplayJersey = v.DisplayJersey,
                Font = v.Font,
                Shape = v.Shape,
                ShapeHeight = v.Height,
                ShapeWidth = v.Width,
            });
        }

        /// <summary>
        /// Required.Default lets the key be absent when reading. In that case the initializer value
        /// "nfl" stays.
        /// </summary>
        [JsonProperty("league", Required = Required.Default)]
        public string League { get; set; } = "nfl";

        [JsonProperty("jersey_text_season_position", Required = Required.Default)]
        public bool JerseyTextSeasonPosition { get; set; } = false;

        [JsonProperty("show_blocks", Required = Required.Default)]
        public bool ShowBlocks { get; set; } = false;

        /// <summary>
        /// The keys in this class mix snake_case and camelCase. Each must match its string exactly,
        /// so they should not be normalized to one style.
        /// </summary>
        [JsonProperty("motionAtEnd", Required = Required.Default)]
        public bool MotionAtEnd { get; set; } = false;

        /// <summary>
        ///  Shows players using their jersey numbers for a given season to show the formation used
        ///  for a given play.
        /// </summary>
        [JsonProperty("usePosition", Required = Required.Default)]
        public bool UsePosition { get; set; } = false;

        /// <summary>
        /// Set by the options constructor from UsePosition and LANTATRAPositionType. The false
        /// default only survives the parameterless path or a missing key.
        /// </summary>
        [JsonProperty("asPlayed", Required = Required.Default)]
        public bool AsPlayed { get; set; } = false;

        /// <summary>
        /// Null only through the parameterless constructor or JSON, since the options constructor
        /// always assigns a value.
        /// </summary>
        [JsonProperty("usePositionDef", Required = Required.Default)]
        public bool? UsePositionDef { get; set; }

        /// <summary>
        /// Null under the same conditions as UsePositionDef. Otherwise it holds the result of the
        /// fallback chain in the options constructor.
        /// </summary>
        [JsonProperty("asPlayedDef", Required = Required.Default)]
        public bool? AsPlayedDef { get; set; }

        [JsonProperty("noOverlap", Required = Required.Default)]
        public bool NoOverlap { get; set; } = false;

        /// <summary>
        /// Required.AllowNull means the key must appear when reading, though its value may be null.
        /// A missing key makes Newtonsoft.Json throw JsonSerializationException. The same holds for
        /// the three members below.
        /// </summary>
        [JsonProperty("offenseJerseyMappings", Required = Required.AllowNull)]
        public JerseyMapping[] OffenseJerseyMappings { get; set; }

        [JsonProperty("defenseJerseyMappings", Required = Required.AllowNull)]
        public JerseyMapping[] DefenseJerseyMappings { get; set; }

        [JsonProperty("backgroundSettings", Required = Required.AllowNull)]
        public BackgroundSettingsOverride BackgroundSettings { get; set; }

        [JsonProperty("renderSettings", Required = Required.AllowNull)]
        public Dictionary<Models.PlayElement, PositionTypeSetting> RenderSettings { get; set; }
    }

    /// <summary>
    /// One label paired with the jersey numbers it covers, kept as strings.
    /// </summary>
    public class JerseyMapping
    {
        /// <summary>
        /// Required.Always rejects a missing key or a null value, here and on Jerseys. A mapping
        /// therefore needs both a label and an array, though the array may be empty.
        /// </summary>
        [JsonProperty("label", Required = Required.Always)]
        public string Label { get; set; }

        [JsonProperty("jerseys", Required = Required.Always)]
        public string[] Jerseys { get; set; }
    }

    /// <summary>
    /// Pixel positions of field markers on a background image, with the image's size and
    /// resolution. The default positions rise from LeftOutsideNumber (151) to RightOutsideNumber
    /// (1191). Nothing here checks that order when values come from options.
    /// </summary>
    public class BackgroundSettingsOverride
    {
        [JsonProperty("lineOfScrimmage", Required = Required.Default)]
        public float LineOfScrimmage { get; set; } = 540;

        [JsonProperty("tenYards", Required = Required.Default)]
        public float TenYards { get; set; } = 278;

        [JsonProperty("leftOutsideNumber", Required = Required.Default)]
        public float LeftOutsideNumber { get; set; } = 151;

        [JsonProperty("leftInsideNumber", Required = Required.Default)]
        public float LeftInsideNumber { get; set; } = 210;

        [JsonProperty("leftHash", Required = Required.Default)]
        public float LeftHash { get; set; } = 558;

        [JsonProperty("rightHash", Required = Required.Default)]
        public float RightHash { get; set; } = 793;

        [JsonProperty("rightInsideNumber", Required = Required.Default)]
        public float RightInsideNumber { get; set; } = 1132;

        [JsonProperty("rightOutsideNumber", Required = Required.Default)]
        public float RightOutsideNumber { get; set; } = 1191;

        /// <summary>
        /// False by default, as with any bool without an initializer.
        /// </summary>
        [JsonProperty("scaleToBackground", Required = Required.Default)]
        public bool ScaleToBackground { get; set; }

        /// <summary>
        /// A System.Windows.Size struct with double Width and Height. Left unset, it is 0 by 0, and
        /// so is ImageResolution.
        /// </summary>
        [JsonProperty("imageSize", Required = Required.Default)]
        public System.Windows.Size ImageSize { get; set; }

        [JsonProperty("imageResolution", Required = Required.Default)]
        public System.Windows.Size ImageResolution { get; set; }
    }

    /// <summary>
    /// Drawing settings for one PlayElement, used as the values of
    /// ConfigurationOverride.RenderSettings.
    /// </summary>
    public class PositionTypeSetting
    {
        /// <summary>
        /// Null means no width is given, and ShapeHeight works the same way. The options
        /// constructor copies these straight from Width and Height.
        /// </summary>
        [JsonProperty("shapeWidth", Required = Required.Default)]
        public int? ShapeWidth { get; set; }

        [JsonProperty("shapeHeight", Required = Required.Default)]
        public int? ShapeHeight { get; set; }

        /// <summary>
        /// The true default applies only without the options constructor, which always assigns
        /// DisplayJersey, Shape and Font from the render setting.
        /// </summary>
        [JsonProperty("displayJersey", Required = Required.Default)]
        public bool DisplayJersey { get; set; } = true;

        [JsonProperty("shape", Required = Required.Default)]
        public Models.PlayerShape Shape { get; set; } = Models.PlayerShape.None;

        /// <summary>
        /// Falls back to Constants.DefaultFont only when built without an initializer for Font. The
        /// options constructor overwrites it even when the source font is null.
        /// </summary>
        [JsonProperty("font", Required = Required.Default)]
        public System.Drawing.Font Font { get; set; } = Constants.DefaultFont;

    }

    /// <summary>
    /// Renderer-wide drawing options with snake_case keys. Each position group (qb, hb, fb, te, wr,
    /// ol, di, ed, lb, cb, s) has a color, a jersey number setting and a shape.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Width and Height default to 960 by 720. They are ints, so fractional sizes cannot be
        /// sent.
        /// </summary>
        [JsonProperty("width", Required = Required.Default)]
        public int Width { get; set; } = 960;

        [JsonProperty("height", Required = Required.Default)]
        public int Height { get; set; } = 720;

        /// <summary>
        /// Direction and field type are free strings passed on as-is. No value is checked against a
        /// list.
        /// </summary>
        [JsonProperty("offense_direction", Required = Required.Default)]
        public string OffenseDirection { get; set; } = "north";

        [JsonProperty("field_type", Required = Required.Default)]
        public string FieldType { get; set; } = "actual";

        /// <summary>
        /// Zoom is an int defaulting to 0, and PlayerSize and InfoTextSize below default to 1. No
        /// range is enforced here.
        /// </summary>
        [JsonProperty("zoom", Required = Required.Default)]
        public int Zoom { get; set; } = 0;

        [JsonProperty("center_spot", Required = Required.Default)]
        public bool CenterSpot { get; set; } = false;

        [JsonProperty("center_line_of_scrimmage", Required = Required.Default)]
        public bool CenterLineOfScrimmage { get; set; } = false;

        /// <summary>
        /// Has no initializer, so it is null until set. Required.AllowNull still demands the key
        /// when reading.
        /// </summary>
        [JsonProperty("field_color", Required = Required.AllowNull)]
        public string FieldColor { get; set; }

        /// <summary>
        /// A hex color string, written unchanged.
        /// </summary>
        [JsonProperty("field_line_color", Required = Required.Default)]
        public string FieldLineColor { get; set; } = "#ebebeb";

        /// <summary>
        /// Required.Always needs the key with a non-null list when reading. If Newtonsoft.Json
        /// reads with its default ObjectCreationHandling.Auto, items from JSON are added to these
        /// nine defaults instead of replacing them.
        /// </summary>
        [JsonProperty("field_elements", Required = Required.Always)]
        public List<string> FieldElements { get; set; } = new List<string>
        {
            "turf", "top_endzone", "bottom_endzone", "hash_marks", "yard_lines", "numbers", "line_of_scrimmage", "first_down", "cover"
        };

        [JsonProperty("player_size", Required = Required.Default)]
        public int PlayerSize { get; set; } = 1;

        [JsonProperty("show_positions", Required = Required.Default)]
        public bool ShowPositions { get; set; } = false;

        /// <summary>
        /// Uses the same key as ConfigurationOverride.JerseyTextSeasonPosition, and show_blocks
        /// below does the same. The two classes carry these settings under identical names.
        /// </summary>
        [JsonProperty("jersey_text_season_position", Required = Required.Default)]
        public bool JerseyTextSeasonPosition { get; set; } = false;

        [JsonProperty("hide_meta", Required = Required.Default)]
        public bool HideMeta { get; set; } = false;

        [JsonProperty("meta_to_bottom", Required = Required.Default)]
        public bool MetaToBottom { get; set; } = false;

        [JsonProperty("show_route_codes", Required = Required.Default)]
        public bool ShowRouteCodes { get; set; } = false;

        [JsonProperty("show_route_depths", Required = Required.Default)]
        public bool ShowRouteDepths { get; set; } = false;

        [JsonProperty("show_wr_splits", Required = Required.Default)]
        public bool ShowWrSplits { get; set; } = false;

        [JsonProperty("show_blocks", Required = Required.Default)]
        public bool ShowBlocks { get; set; } = false;

        /// <summary>
        /// Path, offense, defense, route, motion, dropback, line and coverage display flags default
        /// to true. Most labeling and highlight flags default to false.
        /// </summary>
        [JsonProperty("show_ball_carrier_path", Required = Required.Default)]
        public bool ShowBallCarrierPath { get; set; } = true;

        [JsonProperty("show_defender_paths", Required = Required.Default)]
        public bool ShowDefenderPaths { get; set; } = true;

        [JsonProperty("bold_info_text", Required = Required.Default)]
        public bool BoldInfoText { get; set; } = false;

        [JsonProperty("match_info_text_color", Required = Required.Default)]
        public bool MatchInfoTextColor { get; set; } = false;

        /// <summary>
        /// A double, unlike the int sizes. It defaults to 1, and RouteWidth defaults to 1.25.
        /// </summary>
        [JsonProperty("defender_path_width", Required = Required.Default)]
        public double DefenderPathWidth { get; set; } = 1;

        [JsonProperty("show_offense", Required = Required.Default)]
        public bool ShowOffense { get; set; } = true;

        [JsonProperty("show_defense", Required = Required.Default)]
        public bool ShowDefense { get; set; } = true;

        [JsonProperty("show_routes", Required = Required.Default)]
        public bool ShowRoutes { get; set; } = true;

        [JsonProperty("show_motion", Required = Required.Default)]
        public bool ShowMotion { get; set; } = true;

        [JsonProperty("show_qb_dropback", Required = Required.Default)]
        public bool ShowQbDropback { get; set; } = true;

        [JsonProperty("show_target_location", Required = Required.Default)]
        public bool ShowTargetLocation { get; set; } = false;

        [JsonProperty("show_line_of_scrimmage", Required = Required.Default)]
        public bool ShowLineOfScrimmage { get; set; } = true;

        [JsonProperty("show_first_down", Required = Required.Default)]
        public bool ShowFirstDown { get; set; } = true;

        [JsonProperty("show_ol_numbers", Required = Required.Default)]
        public bool ShowOlNumbers { get; set; } = true;

        [JsonProperty("show_shades", Required = Required.Default)]
        public bool ShowShades { get; set; } = false;

        [JsonProperty("show_coverages", Required = Required.Default)]
        public bool ShowCoverages { get; set; } = true;

        [JsonProperty("route_match_player_color", Required = Required.Default)]
        public bool RouteMatchPlayerColor { get; set; } = false;

        [JsonProperty("defender_path_match_player_color", Required = Required.Default)]
        public bool DefenderPathMatchPlayerColor { get; set; } = false;

        [JsonProperty("highlight_targeted_route", Required = Required.Default)]
        public bool HighlightTargetedRoute { get; set; } = true;

        [JsonProperty("highlight_tackle_player", Required = Required.Default)]
        public bool HighlightTacklePlayer { get; set; } = false;

        [JsonProperty("highlight_primary_coverage_player", Required = Required.Default)]
        public bool HighlightPrimaryCoveragePlayer { get; set; } = false;

        [JsonProperty("highlight_first_contact_player", Required = Required.Default)]
        public bool HighlightFirstContactPlayer { get; set; } = false;

        [JsonProperty("highlight_sack_player", Required = Required.Default)]
        public bool HighlightSackPlayer { get; set; } = false;

        [JsonProperty("highlight_interception_player", Required = Required.Default)]
        public bool HighlightInterceptionPlayer { get; set; } = false;

        [JsonProperty("highlight_broken_up_pass_player", Required = Required.Default)]
        public bool HighlightBrokenUpPassPlayer { get; set; } = false;

        /// <summary>
        /// Each group's color defaults to the literal string "default", and any other string is
        /// passed through unchecked.
        /// </summary>
        [JsonProperty("qb_color", Required = Required.Default)]
        public string QbColor { get; set; } = "default";

        [JsonProperty("hb_color", Required = Required.Default)]
        public string HbColor { get; set; } = "default";

        [JsonProperty("fb_color", Required = Required.Default)]
        public string FbColor { get; set; } = "default";

        [JsonProperty("te_color", Required = Required.Default)]
        public string TeColor { get; set; } = "default";

        [JsonProperty("wr_color", Required = Required.Default)]
        public string WrColor { get; set; } = "default";

        [JsonProperty("ol_color", Required = Required.Default)]
        public string OlColor { get; set; } = "default";

        [JsonProperty("di_color", Required = Required.Default)]
        public string DiColor { get; set; } = "default";

        [JsonProperty("ed_color", Required = Required.Default)]
        public string EdColor { get; set; } = "default";

        [JsonProperty("lb_color", Required = Required.Default)]
        public string LbColor { get; set; } = "default";

        [JsonProperty("cb_color", Required = Required.Default)]
        public string CbColor { get; set; } = "default";

        [JsonProperty("s_color", Required = Required.Default)]
        public string SColor { get; set; } = "default";

        /// <summary>
        /// Every group's jersey setting is an int defaulting to 1.
        /// </summary>
        [JsonProperty("qb_jersey", Required = Required.Default)]
        public int QbJersey { get; set; } = 1;

        [JsonProperty("hb_jersey", Required = Required.Default)]
        public int HbJersey { get; set; } = 1;

        [JsonProperty("fb_jersey", Required = Required.Default)]
        public int FbJersey { get; set; } = 1;

        [JsonProperty("te_jersey", Required = Required.Default)]
        public int TeJersey { get; set; } = 1;

        [JsonProperty("wr_jersey", Required = Required.Default)]
        public int WrJersey { get; set; } = 1;

        [JsonProperty("ol_jersey", Required = Required.Default)]
        public int OlJersey { get; set; } = 1;

        [JsonProperty("di_jersey", Required = Required.Default)]
        public int DiJersey { get; set; } = 1;

        [JsonProperty("ed_jersey", Required = Required.Default)]
        public int EdJersey { get; set; } = 1;

        [JsonProperty("lb_jersey", Required = Required.Default)]
        public int LbJersey { get; set; } = 1;

        [JsonProperty("cb_jersey", Required = Required.Default)]
        public int CbJersey { get; set; } = 1;

        [JsonProperty("s_jersey", Required = Required.Default)]
        public int SJersey { get; set; } = 1;

        /// <summary>
        /// Offensive groups qb through ol default to "circle", while defensive groups di through s
        /// default to "none". These are plain strings, not the PlayerShape enum used in
        /// PositionTypeSetting.
        /// </summary>
        [JsonProperty("qb_shape", Required = Required.Default)]
        public string QbShape { get; set; } = "circle";

        [JsonProperty("hb_shape", Required = Required.Default)]
        public string HbShape { get; set; } = "circle";

        [JsonProperty("fb_shape", Required = Required.Default)]
        public string FbShape { get; set; } = "circle";

        [JsonProperty("te_shape", Required = Required.Default)]
        public string TeShape { get; set; } = "circle";

        [JsonProperty("wr_shape", Required = Required.Default)]
        public string WrShape { get; set; } = "circle";

        [JsonProperty("ol_shape", Required = Required.Default)]
        public string OlShape { get; set; } = "circle";

        [JsonProperty("di_shape", Required = Required.Default)]
        public string DiShape { get; set; } = "none";
        
        [JsonProperty("ed_shape", Required = Required.Default)]
        public string EdShape { get; set; } = "none";

        [JsonProperty("lb_shape", Required = Required.Default)]
        public string LbShape { get; set; } = "none";

        [JsonProperty("cb_shape", Required = Required.Default)]
        public string CbShape { get; set; } = "none";

        [JsonProperty("s_shape", Required = Required.Default)]
        public string SShape { get; set; } = "none";

        [JsonProperty("route_width", Required = Required.Default)]
        public double RouteWidth { get; set; } = 1.25;

        [JsonProperty("info_text_size", Required = Required.Default)]
        public int InfoTextSize { get; set; } = 1;
    }

    /// <summary>
    /// Internal, so only this assembly can build or read it. It wraps the list of per-play SVG
    /// results under the "svgs" key.
    /// </summary>
    internal class PlayDiagramResult
    {
        /// <summary>
        /// Required.Always means a missing "svgs" key or a null list fails the read. An empty list
        /// is accepted.
        /// </summary>
        [JsonProperty("svgs", Required = Required.Always)]
        public List<SvgResult> Svgs { get; set; }
    }

    /// <summary>
    /// One rendered diagram: the SVG markup as a single string, tagged with the int id of its play.
    /// </summary>
    public class SvgResult
    {
        /// <summary>
        /// Required.Always on both members means an entry without a play id or with a null svg is
        /// rejected when read.
        /// </summary>
        [JsonProperty("play_id", Required = Required.Always)]
        public int PlayId { get; set; }

        [JsonProperty("svg", Required = Required.Always)]
        public string Svg { get; set; }
    }
}
