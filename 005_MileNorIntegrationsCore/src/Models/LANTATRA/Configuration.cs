using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    /// <summary>
    /// Render settings sent as JSON with snake_case names. Every property has a default, so a fresh
    /// instance serialises a complete set: a 960x720 canvas facing north, the full field_elements
    /// list, and "default" colours. Values are plain strings and ints and are not checked against
    /// the listed options, so an unlisted value reaches the renderer as it is. FieldColor is the
    /// only nullable member, and it stays null unless set.
    /// </summary>
    public class Configuration
    {
        /// <para>
        /// Hex string representation of the field color. If specified with <c>field_line_color</c> (below), they will be used for field rendering.
        /// When not defined the color will be pulled from numerous sources (which can change due the ProSheet in which the diagram is rendered from
        /// and/or what league is specfied).
        /// </para>
        /// <para>Default: <c>null</c></para>
        /// <para>Examples: <c>"#FCFAE1"</c>, <c>"ACC77F"</c></para>
        /// </summary>
        [JsonPropertyName("field_color")]
        public string? FieldColor { get; set; }

        /// <para>Width, in pixels, of the canvas.</para>
        /// <para>Default: <c>960</c></para>
        /// <para>Examples: <c>720</c>, <c>100</c>.</para>
        [JsonPropertyName("width")]
        public int Width { get; set; } = 960;

        /// <para>Height, in pixels, of the canvas.</para>
        /// <para>Default: <c>720</c></para>
        /// <para>Examples: <c>720</c>, <c>100</c>.</para>
        [JsonPropertyName("height")]
        public int Height { get; set; } = 720;

        /// <para>
        /// Orientation of the diagram, determines which way the offense will appear to be facing.
        /// <br />Important Note: Header rows must usually be supplied in their referenced orientation.
        /// </para>
        /// <para>Default: <c>north</c></para>
        /// <para>Options: <c>north</c>, <c>south</c>, <c>east</c>, <c>west</c></para>
        /// </summary>
        [JsonPropertyName("offense_direction")]
        public string OffenseDirection { get; set; } = "north";

        /// <para>
        /// Defines the rendering field type of the diagram.
        /// </para>
        /// <para>Default: <c>actual</c></para>
        /// <para>Options: <c>actual</c>, <c>artificial</c></para>
        /// </summary>
        [JsonPropertyName("field_type")]
        public string FieldType { get; set; } = "actual";

        /// <para>
        /// Zoom level to render the diagram.
        /// </para>
        /// <para>Default: <c>0</c></para>
        /// <para>Options: <c>-3</c>, <c>-2</c>, <c>-1</c>, <c>0</c>, <c>1</c>, <c>2</c>, <c>3</c></para>
        /// </summary>
        [JsonPropertyName("zoom")]
        public int Zoom { get; set; } = 0;

        /// <para>
        /// Toggles displaying the hash angle in diagram.
        /// <br />Important Note: Does nothing when rendering <c>field_type: artificial</c>.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("center_spot")]
        public bool CenterSpot { get; set; } = false;

        /// <para>
        /// Toggles displaying the line of scrimmage based on the flexbox value when rendering diagram.
        /// <br />Important Note: Does nothing when rendering <c>field_type: artificial</c>.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("center_line_of_scrimmage")]
        public bool CenterLineOfScrimmage { get; set; } = false;

        /// <para>
        /// Hex string representation of the field line color. If specified with <c>field_color</c> (above), they will be used for field rendering.
        /// When not defined the color will be pulled from numerous sources (which can change due the ProSheet in which the diagram is rendered from
        /// and/or what league is specfied).
        /// </para>
        /// <para>Default: <c>#ebebeb</c></para>
        /// <para>Examples: <c>"#FCFAE1"</c>, <c>"ACC77F"</c></para>
        /// </summary>
        [JsonPropertyName("field_line_color")]
        public string FieldLineColor { get; set; } = "#ebebeb";

        /// <para>
        /// Specifies the elements that are rendered in the diagram.
        /// </para>
        /// <para>Default: <c>turf, top_endzone, bottom_endzone, hash_marks, yard_lines, numbers, line_of_scrimmage, first_down, cover</c></para>
        /// <para>Options: <c>turf</c>, <c>top endzone</c>, <c>bottom endzone</c>, <c>hash marks</c>, <c>yard lines</c>, <c>numbers</c>, <c>line of scrimmage</c>, <c>first down</c>, or <c>cover</c></para>
        /// <para><b>This option will override the rendering of other confguration options. For example if this option DOES include <c>"numbers"</c> but you
        /// specify <c>show_ol_numbers: false</c>, then the numbers WILL RENDER. The inverse is true as well. If this option DOES NOT include <c>"numbers"</c> but you
        /// specify <c>show_ol_numbers: true</c>, then the numbers WILL NOT RENDER.</b></para>
        /// </summary>
        [JsonPropertyName("field_elements")]
        public List<string> FieldElements { get; set; } = new List<string>() { "turf", "top_endzone", "bottom_endzone", "hash_marks", "yard_lines", "numbers", "line_of_scrimmage", "first_down", "cover" };

        /// <para>
        /// Size of rendered player symbols.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Options: <c>-1</c>, <c>1</c></para>
        /// </summary>
        [JsonPropertyName("player_size")]
        public int PlayerSize { get; set; } = 1;

        /// <para>
        /// Toggles displaying the positions instead of game jersey numbers.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_positions")]
        public bool ShowPositions { get; set; } = false;

        /// <para>
        /// Shows jersey number and position on players instead of just jersey number.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("jersey_text_season_position")]
        public bool JerseyTextSeasonPosition { get; set; } = false;

        /// <para>
        /// Hides (true) or shows (false) the information text, to the right of the diagram, that displays the formation/play/situation.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>        
        /// </summary>
        [JsonPropertyName("hide_meta")]
        public bool HideMeta { get; set; } = false;

        /// <para>
        /// Moves the formation/play/situation text and type to the bottom of the diagram.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>        
        /// </summary>
        [JsonPropertyName("meta_to_bottom")]
        public bool MetaToBottom { get; set; } = false;

        /// <para>
        /// Toggles route codes.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_route_codes")]
        public bool ShowRouteCodes { get; set; } = false;

        /// <para>
        /// Toggles route depths.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_route_depths")]
        public bool ShowRouteDepths { get; set; } = false;

        /// <para>
        /// Toggles wr splits.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_wr_splits")]
        public bool ShowWrSplits { get; set; } = false;

        /// <para>
        /// Toggles blocks.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_blocks")]
        public bool ShowBlocks { get; set; } = false;

        /// <para>
        /// Toggles drawing the carrier's path.
        /// </para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_ball_carrier_path")]
        public bool ShowBallCarrierPath { get; set; } = true;

        /// <para>
        /// Toggles drawing the defenders' paths.
        /// </para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_defender_paths")]
        public bool ShowDefenderPaths { get; set; } = true;

        /// <para>
        /// Toggles bolding the information text.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("bold_info_text")]
        public bool BoldInfoText { get; set; } = false;

        /// <para>
        /// Toggles rendering information text to be colored consistent with the team color. Red for home, blue for away.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("match_info_text_color")]
        public bool MatchInfoTextColor { get; set; } = false;

        /// <para>
        /// Controls the thickness of the defender paths.
        /// </para>
        /// <para>Default: <c>1.0</c></para>
        /// </summary>
        [JsonPropertyName("defender_path_width")]
        public double DefenderPathWidth { get; set; } = 1.0;

        /// <para>
        /// Toggles displaying the offense.
        /// </para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_offense")]
        public bool ShowOffense { get; set; } = true;

        /// <para>
        /// Toggles displaying the defense.
        /// </para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_defense")]
        public bool ShowDefense { get; set; } = true;

        /// <para>
        /// Toggles displaying routes.
        /// </para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_routes")]
        public bool ShowRoutes { get; set; } = true;

        /// <para>
        /// Toggles displaying motion.
        /// </para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_motion")]
        public bool ShowMotion { get; set; } = true;

        /// <para>
        /// Toggles displaying the QB's drop back.
        /// </para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_qb_dropback")]
        public bool ShowQbDropback { get; set; } = true;

        /// <para>
        /// Toggles showing the target location.
        /// </para>
        /// <para>Important Note: This option overrides display location should it exist. To show the trajectory, send <c>show_target_trajectory</c> as true.</para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_target_location")]
        public bool ShowTargetLocation { get; set; } = false;

        /// <para>
        /// Toggles showing the line of scrimmage.
        /// </para>
        /// <para>Important Note: This option overrides display location should it exist and what is defined in <c>field_element</c>.</para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_line_of_scrimmage")]
        public bool ShowLineOfScrimmage { get; set; } = true;

        /// <para>
        /// Toggles showing the first down line.
        /// </para>
        /// <para>Important Note: This option overrides display location should it exist and what is defined in <c>field_element</c>.</para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_first_down")]
        public bool ShowFirstDown { get; set; } = true;

        /// <para>
        /// Toggles showing OL jersey numbers.
        /// </para>
        /// <para>Important Note: This option overrides display location should it exist and what is defined in <c>field_element</c>.</para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_ol_numbers")]
        public bool ShowOlNumbers { get; set; } = true;

        /// <para>
        /// <para>OBSOLETE - DO NOT USE:</para> Toggles showing the shades.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_shades")]
        public bool ShowShades { get; set; } = false;

        /// <para>
        /// Toggles showing the coverages.
        /// </para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("show_coverages")]
        public bool ShowCoverages { get; set; } = true;

        /// <para>
        /// If route colors differ, toggle coloring the route to match the player color.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("route_match_player_color")]
        public bool RouteMatchPlayerColor { get; set; } = false;

        /// <para>
        /// If defender path colors differ, toggle coloring the path to match the player color.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("defender_path_match_player_color")]
        public bool DefenderPathMatchPlayerColor { get; set; } = false;

        /// <para>
        /// Toggles highlighting the targeted route.
        /// </para>
        /// <para>Default: <c>true</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("highlight_targeted_route")]
        public bool HighlightTargetedRoute { get; set; } = true;

        /// <para>
        /// Toggles highlighting the player with the tackle.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("highlight_tackle_player")]
        public bool HighlightTacklePlayer { get; set; } = false;

        /// <para>
        /// Toggles highlighting the primary coverage player.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("highlight_primary_coverage_player")]
        public bool HighlightPrimaryCoveragePlayer { get; set; } = false;

        /// <para>
        /// Toggles highlighting the player with the first contact.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("highlight_first_contact_player")]
        public bool HighlightFirstContactPlayer { get; set; } = false;

        /// <para>
        /// Toggles highlighting the player with the sack.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("highlight_sack_player")]
        public bool HighlightSackPlayer { get; set; } = false;

        /// <para>
        /// Toggles highlighting the player with the interception.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("highlight_interception_player")]
        public bool HighlightInterceptionPlayer { get; set; } = false;

        /// <para>
        /// Toggles highlighting the player with the break up.
        /// </para>
        /// <para>Default: <c>false</c></para>
        /// <para>Options: <c>true</c>, <c>false</c></para>
        /// </summary>
        [JsonPropertyName("highlight_broken_up_pass_player")]
        public bool HighlightBrokenUpPassPlayer { get; set; } = false;

        /// <para>
        /// Sets the quarterback color.
        /// </para>
        /// <para>Default: <c>default</c></para>
        /// <para>Options: <c>default</c>, <c>academy</c>, <c>black_red</c>, <c>black_white</c>, <c>blue_black</c>, 
        /// <c>blue_white</c>, <c>bronze</c>, <c>gold_black</c>, <c>gold</c>, <c>gray_black</c>, <c>gray_white</c>, 
        /// <c>green_black</c>, <c>green_white</c>, <c>light_blue</c>, <c>orchid</c>, <c>orange_black</c>, 
        /// <c>orange_white</c>, <c>purple</c>, <c>red_black</c>, <c>red_white</c>, <c>regular</c>, <c>silver_black</c>, 
        /// <c>silver</c>, <c>yellow_black</c>, <c>yellow</c></para>
        /// </summary>
        [JsonPropertyName("qb_color")]
        public string QbColor { get; set; } = "default";

        /// <para>
        /// Sets the halfback/tailbacks color.
        /// </para>
        /// <para>Default: <c>default</c></para>
        /// <para>Options: <c>default</c>, <c>academy</c>, <c>black_red</c>, <c>black_white</c>, <c>blue_black</c>, 
        /// <c>blue_white</c>, <c>bronze</c>, <c>gold_black</c>, <c>gold</c>, <c>gray_black</c>, <c>gray_white</c>, 
        /// <c>green_black</c>, <c>green_white</c>, <c>light_blue</c>, <c>orchid</c>, <c>orange_black</c>, 
        /// <c>orange_white</c>, <c>purple</c>, <c>red_black</c>, <c>red_white</c>, <c>regular</c>, <c>silver_black</c>, 
        /// <c>silver</c>, <c>yellow_black</c>, <c>yellow</c></para>
        /// </summary>
        [JsonPropertyName("hb_color")]
        public string HbColor { get; set; } = "default";

        /// <para>
        /// Sets the fullback color.
        /// </para>
        /// <para>Default: <c>default</c></para>
        /// <para>Options: <c>default</c>, <c>academy</c>, <c>black_red</c>, <c>black_white</c>, <c>blue_black</c>, 
        /// <c>blue_white</c>, <c>bronze</c>, <c>gold_black</c>, <c>gold</c>, <c>gray_black</c>, <c>gray_white</c>, 
        /// <c>green_black</c>, <c>green_white</c>, <c>light_blue</c>, <c>orchid</c>, <c>orange_black</c>, 
        /// <c>orange_white</c>, <c>purple</c>, <c>red_black</c>, <c>red_white</c>, <c>regular</c>, <c>silver_black</c>, 
        /// <c>silver</c>, <c>yellow_black</c>, <c>yellow</c></para>
        /// </summary>
        [JsonPropertyName("fb_color")]
        public string FbColor { get; set; } = "default";

        /// <para>
        /// Sets the tight end color.
        /// </para>
        /// <para>Default: <c>default</c></para>
        /// <para>Options: <c>default</c>, <c>academy</c>, <c>black_red</c>, <c>black_white</c>, <c>blue_black</c>, 
        /// <c>blue_white</c>, <c>bronze</c>, <c>gold_black</c>, <c>gold</c>, <c>gray_black</c>, <c>gray_white</c>, 
        /// <c>green_black</c>, <c>green_white</c>, <c>light_blue</c>, <c>orchid</c>, <c>orange_black</c>, 
        /// <c>orange_white</c>, <c>purple</c>, <c>red_black</c>, <c>red_white</c>, <c>regular</c>, <c>silver_black</c>, 
        /// <c>silver</c>, <c>yellow_black</c>, <c>yellow</c></para>
        /// </summary>
        [JsonPropertyName("te_color")]
        public string TeColor { get; set; } = "default";

        /// <para>
        /// Sets the wide receiver color.
        /// </para>
        /// <para>Default: <c>default</c></para>
        /// <para>Options: <c>default</c>, <c>academy</c>, <c>black_red</c>, <c>black_white</c>, <c>blue_black</c>, 
        /// <c>blue_white</c>, <c>bronze</c>, <c>gold_black</c>, <c>gold</c>, <c>gray_black</c>, <c>gray_white</c>, 
        /// <c>green_black</c>, <c>green_white</c>, <c>light_blue</c>, <c>orchid</c>, <c>orange_black</c>, 
        /// <c>orange_white</c>, <c>purple</c>, <c>red_black</c>, <c>red_white</c>, <c>regular</c>, <c>silver_black</c>, 
        /// <c>silver</c>, <c>yellow_black</c>, <c>yellow</c></para>
        /// </summary>
        [JsonPropertyName("wr_color")]
        public string WrColor { get; set; } = "default";

        /// <para>
        /// Sets the offensive line color.
        /// </para>
        /// <para>Default: <c>default</c></para>
        /// <para>Options: <c>default</c>, <c>academy</c>, <c>black_red</c>, <c>black_white</c>, <c>blue_black</c>, 
        /// <c>blue_white</c>, <c>bronze</c>, <c>gold_black</c>, <c>gold</c>, <c>gray_black</c>, <c>gray_white</c>, 
        /// <c>green_black</c>, <c>green_white</c>, <c>light_blue</c>, <c>orchid</c>, <c>orange_black</c>, 
        /// <c>orange_white</c>, <c>purple</c>, <c>red_black</c>, <c>red_white</c>, <c>regular</c>, <c>silver_black</c>, 
        /// <c>silver</c>, <c>yellow_black</c>, <c>yellow</c></para>
        /// </summary>
        [JsonPropertyName("ol_color")]
        public string OlColor { get; set; } = "default";

        /// <para>
        /// Sets the defensive interior color.
        /// </para>
        /// <para>Default: <c>default</c></para>
        /// <para>Options: <c>default</c>, <c>academy</c>, <c>black_red</c>, <c>black_white</c>, <c>blue_black</c>, 
        /// <c>blue_white</c>, <c>bronze</c>, <c>gold_black</c>, <c>gold</c>, <c>gray_black</c>, <c>gray_white</c>, 
        /// <c>green_black</c>, <c>green_white</c>, <c>light_blue</c>, <c>orchid</c>, <c>orange_black</c>, 
        /// <c>orange_white</c>, <c>purple</c>, <c>red_black</c>, <c>red_white</c>, <c>regular</c>, <c>silver_black</c>, 
        /// <c>silver</c>, <c>yellow_black</c>, <c>yellow</c></para>
        /// </summary>
        [JsonPropertyName("di_color")]
        public string DiColor { get; set; } = "default";

        /// <para>
        /// Sets the defensive edge color.
        /// </para>
        /// <para>Default: <c>default</c></para>
        /// <para>Options: <c>default</c>, <c>academy</c>, <c>black_red</c>, <c>black_white</c>, <c>blue_black</c>, 
        /// <c>blue_white</c>, <c>bronze</c>, <c>gold_black</c>, <c>gold</c>, <c>gray_black</c>, <c>gray_white</c>, 
        /// <c>green_black</c>, <c>green_white</c>, <c>light_blue</c>, <c>orchid</c>, <c>orange_black</c>, 
        /// <c>orange_white</c>, <c>purple</c>, <c>red_black</c>, <c>red_white</c>, <c>regular</c>, <c>silver_black</c>, 
        /// <c>silver</c>, <c>yellow_black</c>, <c>yellow</c></para>
        /// </summary>
        [JsonPropertyName("ed_color")]
        public string EdColor { get; set; } = "default";

        /// <para>
        /// Sets the linebacker color.
        /// </para>
        /// <para>Default: <c>default</c></para>
        /// <para>Options: <c>default</c>, <c>academy</c>, <c>black_red</c>, <c>black_white</c>, <c>blue_black</c>, 
        /// <c>blue_white</c>, <c>bronze</c>, <c>gold_black</c>, <c>gold</c>, <c>gray_black</c>, <c>gray_white</c>, 
        /// <c>green_black</c>, <c>green_white</c>, <c>light_blue</c>, <c>orchid</c>, <c>orange_black</c>, 
        /// <c>orange_white</c>, <c>purple</c>, <c>red_black</c>, <c>red_white</c>, <c>regular</c>, <c>silver_black</c>, 
        /// <c>silver</c>, <c>yellow_black</c>, <c>yellow</c></para>
        /// </summary>
        [JsonPropertyName("lb_color")]
        public string LbColor { get; set; } = "default";

        /// <para>
        /// Sets the corner back color.
        /// </para>
        /// <para>Default: <c>default</c></para>
        /// <para>Options: <c>default</c>, <c>academy</c>, <c>black_red</c>, <c>black_white</c>, <c>blue_black</c>, 
        /// <c>blue_white</c>, <c>bronze</c>, <c>gold_black</c>, <c>gold</c>, <c>gray_black</c>, <c>gray_white</c>, 
        /// <c>green_black</c>, <c>green_white</c>, <c>light_blue</c>, <c>orchid</c>, <c>orange_black</c>, 
        /// <c>orange_white</c>, <c>purple</c>, <c>red_black</c>, <c>red_white</c>, <c>regular</c>, <c>silver_black</c>, 
        /// <c>silver</c>, <c>yellow_black</c>, <c>yellow</c></para>
        /// </summary>
        [JsonPropertyName("cb_color")]
        public string CbColor { get; set; } = "default";

        /// <para>
        /// Sets the safety color.
        /// </para>
        /// <para>Default: <c>default</c></para>
        /// <para>Options: <c>default</c>, <c>academy</c>, <c>black_red</c>, <c>black_white</c>, <c>blue_black</c>, 
        /// <c>blue_white</c>, <c>bronze</c>, <c>gold_black</c>, <c>gold</c>, <c>gray_black</c>, <c>gray_white</c>, 
        /// <c>green_black</c>, <c>green_white</c>, <c>light_blue</c>, <c>orchid</c>, <c>orange_black</c>, 
        /// <c>orange_white</c>, <c>purple</c>, <c>red_black</c>, <c>red_white</c>, <c>regular</c>, <c>silver_black</c>, 
        /// <c>silver</c>, <c>yellow_black</c>, <c>yellow</c></para>
        /// </summary>
        [JsonPropertyName("s_color")]
        public string SColor { get; set; } = "default";

        /// <para>
        /// Specifies a jersey number.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Examples: <c>1</c>, <c>17</c>, <c>47</c>, <c>104</c></para>
        /// </summary>
        [JsonPropertyName("qb_jersey")]
        public int QbJersey { get; set; } = 1;

        /// <para>
        /// Specifies a jersey number.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Examples: <c>1</c>, <c>17</c>, <c>47</c>, <c>104</c></para>
        /// </summary>
        [JsonPropertyName("hb_jersey")]
        public int HbJersey { get; set; } = 1;

        /// <para>
        /// Specifies a jersey number.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Examples: <c>1</c>, <c>17</c>, <c>47</c>, <c>104</c></para>
        /// </summary>
        [JsonPropertyName("fb_jersey")]
        public int FbJersey { get; set; } = 1;

        /// <para>
        /// Specifies a jersey number.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Examples: <c>1</c>, <c>17</c>, <c>47</c>, <c>104</c></para>
        /// </summary>
        [JsonPropertyName("te_jersey")]
        public int TeJersey { get; set; } = 1;

        /// <para>
        /// Specifies a jersey number.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Examples: <c>1</c>, <c>17</c>, <c>47</c>, <c>104</c></para>
        /// </summary>
        [JsonPropertyName("wr_jersey")]
        public int WrJersey { get; set; } = 1;

        /// <para>
        /// Specifies a jersey number.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Examples: <c>1</c>, <c>17</c>, <c>47</c>, <c>104</c></para>
        /// </summary>
        [JsonPropertyName("ol_jersey")]
        public int OlJersey { get; set; } = 1;

        /// <para>
        /// Specifies a jersey number.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Examples: <c>1</c>, <c>17</c>, <c>47</c>, <c>104</c></para>
        /// </summary>
        [JsonPropertyName("di_jersey")]
        public int DiJersey { get; set; } = 1;

        /// <para>
        /// Specifies a jersey number.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Examples: <c>1</c>, <c>17</c>, <c>47</c>, <c>104</c></para>
        /// </summary>
        [JsonPropertyName("ed_jersey")]
        public int EdJersey { get; set; } = 1;

        /// <para>
        /// Specifies a jersey number.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Examples: <c>1</c>, <c>17</c>, <c>47</c>, <c>104</c></para>
        /// </summary>
        [JsonPropertyName("lb_jersey")]
        public int LbJersey { get; set; } = 1;

        /// <para>
        /// Specifies a jersey number.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Examples: <c>1</c>, <c>17</c>, <c>47</c>, <c>104</c></para>
        /// </summary>
        [JsonPropertyName("cb_jersey")]
        public int CbJersey { get; set; } = 1;

        /// <para>
        /// Specifies a jersey number.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Examples: <c>1</c>, <c>17</c>, <c>47</c>, <c>104</c></para>
        /// </summary>
        [JsonPropertyName("s_jersey")]
        public int SJersey { get; set; } = 1;

        /// <para>
        /// Sets the quarterback shape.
        /// </para>
        /// <para>Default: <c>circle</c></para>
        /// <para>Options: <c>none</c>, <c>circle</c>, <c>hexagon</c>, <c>octagon</c>, <c>pentagon</c>, <c>square</c>, 
        /// <c>triangle</c></para>
        /// </summary>
        [JsonPropertyName("qb_shape")]
        public string QbShape { get; set; } = "circle";

        /// <para>
        /// Sets the halfback/tailbacks shape.
        /// </para>
        /// <para>Default: <c>circle</c></para>
        /// <para>Options: <c>none</c>, <c>circle</c>, <c>hexagon</c>, <c>octagon</c>, <c>pentagon</c>, <c>square</c>, 
        /// <c>triangle</c></para>
        /// </summary>
        [JsonPropertyName("hb_shape")]
        public string HbShape { get; set; } = "circle";

        /// <para>
        /// Sets the fullback shape.
        /// </para>
        /// <para>Default: <c>circle</c></para>
        /// <para>Options: <c>none</c>, <c>circle</c>, <c>hexagon</c>, <c>octagon</c>, <c>pentagon</c>, <c>square</c>, 
        /// <c>triangle</c></para>
        /// </summary>
        [JsonPropertyName("fb_shape")]
        public string FbShape { get; set; } = "circle";

        /// <para>
        /// Sets the tight end shape.
        /// </para>
        /// <para>Default: <c>circle</c></para>
        /// <para>Options: <c>none</c>, <c>circle</c>, <c>hexagon</c>, <c>octagon</c>, <c>pentagon</c>, <c>square</c>, 
        /// <c>triangle</c></para>
        /// </summary>
        [JsonPropertyName("te_shape")]
        public string TeShape { get; set; } = "circle";

        /// <para>
        /// Sets the wide receiver shape.
        /// </para>
        /// <para>Default: <c>circle</c></para>
        /// <para>Options: <c>none</c>, <c>circle</c>, <c>hexagon</c>, <c>octagon</c>, <c>pentagon</c>, <c>square</c>, 
        /// <c>triangle</c></para>
        /// </summary>
        [JsonPropertyName("wr_shape")]
        public string WrShape { get; set; } = "circle";

        /// <para>
        /// Sets the offensive line shape.
        /// </para>
        /// <para>Default: <c>circle</c></para>
        /// <para>Options: <c>none</c>, <c>circle</c>, <c>hexagon</c>, <c>octagon</c>, <c>pentagon</c>, <c>square</c>, 
        /// <c>triangle</c></para>
        /// </summary>
        [JsonPropertyName("ol_shape")]
        public string OlShape { get; set; } = "circle";

        /// <para>
        /// Sets the defensive interior shape.
        /// </para>
        /// <para>Default: <c>none</c></para>
        /// <para>Options: <c>none</c>, <c>circle</c>, <c>hexagon</c>, <c>octagon</c>, <c>pentagon</c>, <c>square</c>, 
        /// <c>triangle</c></para>
        /// </summary>
        [JsonPropertyName("di_shape")]
        public string DiShape { get; set; } = "none";

        /// <para>
        /// Sets the defensive edge shape.
        /// </para>
        /// <para>Default: <c>none</c></para>
        /// <para>Options: <c>none</c>, <c>circle</c>, <c>hexagon</c>, <c>octagon</c>, <c>pentagon</c>, <c>square</c>, 
        /// <c>triangle</c></para>
        /// </summary>
        [JsonPropertyName("ed_shape")]
        public string EdShape { get; set; } = "none";

        /// <para>
        /// Sets the linebacker shape.
        /// </para>
        /// <para>Default: <c>none</c></para>
        /// <para>Options: <c>none</c>, <c>circle</c>, <c>hexagon</c>, <c>octagon</c>, <c>pentagon</c>, <c>square</c>, 
        /// <c>triangle</c></para>
        /// </summary>
        [JsonPropertyName("lb_shape")]
        public string LbShape { get; set; } = "none";

        /// <para>
        /// Sets the corner back shape.
        /// </para>
        /// <para>Default: <c>none</c></para>
        /// <para>Options: <c>none</c>, <c>circle</c>, <c>hexagon</c>, <c>octagon</c>, <c>pentagon</c>, <c>square</c>, 
        /// <c>triangle</c></para>
        /// </summary>
        [JsonPropertyName("cb_shape")]
        public string CbShape { get; set; } = "none";

        /// <para>
        /// Sets the safety shape.
        /// </para>
        /// <para>Default: <c>none</c></para>
        /// <para>Options: <c>none</c>, <c>circle</c>, <c>hexagon</c>, <c>octagon</c>, <c>pentagon</c>, <c>square</c>, 
        /// <c>triangle</c></para>
        /// </summary>
        [JsonPropertyName("s_shape")]
        public string SShape { get; set; } = "none";

        /// <para>
        /// Specifies the route width.
        /// </para>
        /// <para>Default: <c>1.25</c></para>
        /// <para>Examples: <c>0.25</c>, <c>1.1</c>, <c>2</c>, <c>10.75</c></para>
        /// </summary>
        [JsonPropertyName("route_width")]
        public double RouteWidth { get; set; } = 1.25;

        /// <para>
        /// Specifies the information text size.
        /// </para>
        /// <para>Default: <c>1</c></para>
        /// <para>Options: <c>-1</c>, <c>0</c>, <c>1</c>, <c>2</c>, <c>3</c></para>
        /// </summary>
        [JsonPropertyName("info_text_size")]
        public int InfoTextSize { get; set; } = 1;
    }
}
