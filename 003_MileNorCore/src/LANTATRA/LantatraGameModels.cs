/*
 * Defines the JSON-mapped models for play-card requests and responses, season schedules and
 * tracking data, plus the cloud-side implementations of the Models play-card interfaces. A
 * PlayCardRequest groups plays with a configuration override and a league. Each PlayCardResponse
 * pairs a play id with a PlayCardCloud, whose players hold pre-snap and at-snap RenderDetailsCloud
 * objects with an optional RouteCloud and BlockLineCloud. ApplyTransform passes down that chain,
 * from render details to route to block line, and moves points and path geometry in place, so
 * repeated calls compound. The schedule and NextGenStats classes are plain Newtonsoft DTOs whose
 * attributes fix their snake_case JSON keys.
 */
using Newtonsoft.Json;
using System;
using MileNor.Integrations.Core.Interfaces;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MileNor.Core.LANTATRA
{
    /// <summary>
    /// Top-level play card as carried inside a PlayCardResponse; the JsonProperty names below fix
    /// the camelCase keys it is read from and written with.
    /// </summary>
    public class PlayCardCloud : Models.IPlayCard
    {
        [JsonProperty(PropertyName = "info")]
        public PlayInfoCloud Info { get; set; }

        [JsonProperty(PropertyName = "size")]
        public System.Windows.Size Size { get; set; }

        /// <summary>
        /// The setter is internal, but the JsonProperty attribute still lets Newtonsoft assign it
        /// during deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "playType")]
        public PlayParser.PlayType PlayType { get; internal set; }

        [JsonProperty(PropertyName = "players")]
        public System.Collections.Generic.IEnumerable<PlayerCloud> Players { get; set; }

        [JsonProperty(PropertyName = "lineOfScrimmage")]
        public double LineOfScrimmage { get; set; }

        [JsonProperty(PropertyName = "scaledLineOfScrimmage")]
        public double ScaledLineOfScrimmage { get; set; }

        [JsonProperty(PropertyName = "centerOfField")]
        public double CenterOfField { get; set; }

        [JsonProperty(PropertyName = "hash")]
        public PlayParser.Alignment Hash { get; set; }

        [JsonProperty(PropertyName = "hasError")]
        public bool HasError { get; set; }

        [JsonProperty(PropertyName = "errorMsg")]
        public string ErrorMsg { get; set; }

        [JsonProperty(PropertyName = "error")]
        public Exception Error { get; set; }

        [JsonProperty(PropertyName = "filename")]
        public string Filename { get; set; }

        [JsonProperty(PropertyName = "oLineBox")]
        public System.Windows.Rect OLineBox { get; set; }

        [JsonProperty(PropertyName = "oLinePlayerWidth")]
        public double OLinePlayerWidth { get; set; }

        [JsonProperty(PropertyName = "oLineSeperation")]
        public double OLineSeperation { get; set; }

        [JsonProperty(PropertyName = "data")]
        public Dictionary<string, string> Data { get; set; }

        [JsonProperty(PropertyName = "lantatraData")]
        public Dictionary<string, string> LantatraData { get; set; }

        public string PlayName => throw new NotImplementedException();

        public Dictionary<string, string> Off { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public Dictionary<string, string> Def { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        /// <summary>
        /// Reading through Models.IPlayCard returns the same object held by Info, which works
        /// because PlayInfoCloud implements Models.IPlayInfo.
        /// </summary>
        Models.IPlayInfo Models.IPlayCard.Info { get => Info; set => throw new NotImplementedException(); }
        /// <summary>
        /// IEnumerable is covariant, so the IEnumerable&lt;PlayerCloud&gt; in Players can be
        /// returned as IEnumerable&lt;Models.IPlayer&gt; without a conversion step.
        /// </summary>
        IEnumerable<Models.IPlayer> Models.IPlayCard.Players { get => Players; set => throw new NotImplementedException(); }

        public string CreateDrawing(bool overwrite=true, string playName = null)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Request body that groups the plays with a configuration override and a league name; it is
    /// internal, so only this assembly can build one.
    /// </summary>
    internal class PlayCardRequest
    {
        [JsonProperty(PropertyName = "plays")]
        public PlayData[] Plays { get; set; }

        [JsonProperty(PropertyName = "configuration")]
        public ConfigurationOverride Configuration { get; set; }

        [JsonProperty(PropertyName = "league")]
        public string League { get; set; }
    }

    /// <summary>
    /// One rendered play in the response, keyed by PlayId.
    /// </summary>
    internal class PlayCardResponse
    {
        [JsonProperty(PropertyName = "playId")]
        public int PlayId { get; set; }

        [JsonProperty(PropertyName = "playCard")]
        public PlayCardCloud PlayCard { get; set; }

        [JsonProperty(PropertyName = "data")]
        public Dictionary<string, string> Data { get; set; }
    }

    /// <summary>
    /// One player on a card, with identity and position fields from JSON plus pre-snap and at-snap
    /// render details. Bounds, Center, Location and Size all read from AtSnap, so AtSnap must be
    /// set before any of them is used.
    /// </summary>
    public class PlayerCloud : Models.IPlayer
    {
        [JsonProperty(PropertyName = "jersey")]
        public string Jersey { get; set; }

        [JsonProperty(PropertyName = "label")]
        public string Label { get; set; }

        [JsonProperty(PropertyName = "playedPositionType")]
        public Models.PositionType PlayedPositionType { get; set; }

        [JsonProperty(PropertyName = "playedPosition")]
        public string PlayedPosition { get; set; }

        /// <summary>
        /// From this key on, the JSON names are PascalCase rather than camelCase; output uses them
        /// exactly, and Newtonsoft's default reading also accepts a case-insensitive match.
        /// </summary>
        [JsonProperty(PropertyName = "RosterPositionType")]
        public Models.PositionType RosterPositionType { get; set; }

        [JsonProperty(PropertyName = "RosterPosition")]
        public string RosterPosition { get; set; }

        [JsonProperty(PropertyName = "IsOffense")]
        public bool IsOffense { get; set; }

        [JsonProperty(PropertyName = "IsDefense")]
        public bool IsDefense { get; set; }

        [JsonProperty(PropertyName = "Shape")]
        public Models.ShapeType Shape { get; set; }

        [JsonProperty(PropertyName = "AtSnap")]
        public RenderDetailsCloud AtSnap { get; set; }

        [JsonProperty(PropertyName = "PreSnap")]
        public RenderDetailsCloud PreSnap { get; set; }

        /// <summary>
        /// Has no JsonProperty, so Newtonsoft reads and writes it under its own name, Position. It
        /// is separate from PlayedPositionType and RosterPositionType, and nothing here keeps the
        /// three in step.
        /// </summary>
        public Models.PositionType Position { get; set; }

        /// <summary>
        /// Reads through Models.IPlayer return the concrete RenderDetailsCloud instances, which
        /// implement Models.IRenderDetails.
        /// </summary>
        Models.IRenderDetails Models.IPlayer.AtSnap { get => AtSnap; set => throw new NotImplementedException(); }
        Models.IRenderDetails Models.IPlayer.PreSnap { get => PreSnap; set => throw new NotImplementedException(); }

        /// <summary>
        /// These describe the at-snap placement, and Location is the top-left corner of the bounds;
        /// for example, bounds (10, 20, 30, 40) give Location (10, 20) and Size 30 by 40.
        /// </summary>
        public System.Windows.Rect Bounds { get { return AtSnap.Bounds; } }
        public System.Windows.Point Center { get { return AtSnap.Center; } }
        public System.Windows.Point Location { get { return AtSnap.Bounds.Location; } }

        public System.Windows.Size Size { get { return AtSnap.Bounds.Size; } }

        /// <summary>
        /// Starting point for drawing: the pre-snap center when pre-snap details exist, otherwise
        /// the at-snap center, so a player with no PreSnap starts where they stand at the snap.
        /// </summary>
        public System.Windows.Point StartCenter { get
            {
                if (PreSnap == null) return AtSnap.Center;
                else return PreSnap.Center;
            } }
    }

    /// <summary>
    /// Placement of a player at one moment, held in two forms: the unscaled Bounds and Center, and
    /// a scaled center and size that transforms act on. Bounds, Center and Route have private
    /// setters.
    /// </summary>
    public class RenderDetailsCloud : Models.IRenderDetails
    {
        public System.Windows.Rect Bounds { get; private set; }

        public System.Windows.Point Center { get; private set; }

        public System.Windows.Size Size { get { return Bounds.Size; } }

        public RouteCloud Route { get; private set; }

        public string SplitText { get; set; }
        public double SplitFeet { get; set; }
        public double DepthFeet { get; set; }
        /// <summary>
        /// Defaults are no split mark and slot offsets of zero until they are set.
        /// </summary>
        public Models.SplitMark Split { get; set; } = Models.SplitMark.None;
        public double SlotX { get; set; } = 0;
        public double SlotY { get; set; } = 0;
        public System.Windows.Point ScaledCenter { get; set; }
        public System.Windows.Size ScaledSize { get; set; }
        /// <summary>
        /// Computed on each read from ScaledCenter and ScaledSize, so it follows any transform of
        /// the center; for example, center (100, 50) and size 20 by 10 give Rect(90, 45, 20, 10).
        /// </summary>
        public System.Windows.Rect ScaledBounds {
            get {
                return new System.Windows.Rect(ScaledCenter.X - (ScaledSize.Width / 2.0), ScaledCenter.Y - (ScaledSize.Height / 2.0), ScaledSize.Width, ScaledSize.Height);
            } 
        }

        Models.IRoute Models.IRenderDetails.Route => Route;

        /// <summary>
        /// Moves only the scaled center and leaves ScaledSize, Bounds and Center unchanged, then
        /// passes the same transform to the route when there is one. The center is transformed from
        /// its current value, so two calls apply both transforms in order.
        /// </summary>
        public void ApplyTransform(System.Windows.Media.Transform transform)
        {
            var center = ScaledCenter;
            ScaledCenter = transform.Transform(center);

            if (Route != null)
            {
                Route.ApplyTransform(transform);
            }
        }
    }

    /// <summary>
    /// Route drawn for a player, kept as WPF path markup strings that are parsed into Path objects
    /// when they are set. An untransformed path and a transformed path are held side by side, so
    /// each new transform builds on the previous ones.
    /// </summary>
    public class RouteCloud : Models.IRoute
    {
        /// <summary>
        /// Backing stores for the two markup strings; the public setters also rebuild the matching
        /// Path objects.
        /// </summary>
        private string pathAsStr { get; set; }
        private string transformedPathAsStr { get; set; }

        public string PathAsStr
        {
            get
            {
                return this.pathAsStr;
            }
            set
            {
                this.pathAsStr = value;

                // Only non-empty text is parsed, so a null or empty value updates the stored
                // string but keeps any Path built from earlier text. Geometry.Parse throws on
                // markup it cannot read, and by then the string has already been stored.
                if (!string.IsNullOrEmpty(this.pathAsStr))
                {
                    // Parse yields a geometry that is converted to a PathGeometry, so its figures
                    // can later be reversed or transformed as a path.
                    var streamGeometry = System.Windows.Media.Geometry.Parse(this.pathAsStr);
                    var pathGeometry = System.Windows.Media.PathGeometry.CreateFromGeometry(streamGeometry);
                    path = new System.Windows.Shapes.Path() { Data = pathGeometry };
                }
            }
        }

        public string TransformedPathAsStr
        {
            get
            {
                return this.transformedPathAsStr;
            }
            set
            {
                this.transformedPathAsStr = value;

                // Same rule as PathAsStr. A path set here takes priority over the untransformed
                // one in GetPathGeometry and is the starting point for the next ApplyTransform.
                if (!string.IsNullOrEmpty(this.transformedPathAsStr))
                {
                    var streamGeometry = System.Windows.Media.Geometry.Parse(this.transformedPathAsStr);
                    var pathGeometry = System.Windows.Media.PathGeometry.CreateFromGeometry(streamGeometry);
                    this.transformedPath = new System.Windows.Shapes.Path() { Data = pathGeometry };
                }
            }
        }

        /// <summary>
        /// The flags default to false and DepthSide to None, while Depth and DepthLocation stay
        /// zero until assigned.
        /// </summary>
        public bool IsCoverage { get; set; } = false;
        public bool IsDefenderPath { get; set; } = false;
        public Models.RouteEnd End { get; set; }
        public Models.DepthSide DepthSide { get; set; } = Models.DepthSide.None;
        public BlockLineCloud Block { get; set; }
        public int Depth { get; set; }
        public System.Windows.Point DepthLocation { get; set; }

        /// <summary>
        /// Built by the setters above: path is the untransformed route, and transformedPath holds
        /// the result of every transform applied so far.
        /// </summary>
        private System.Windows.Shapes.Path path = null;
        private System.Windows.Shapes.Path transformedPath = null;

        IBlockLine Models.IRoute.Block { get => Block; set => throw new NotImplementedException(); }

        /// <summary>
        /// Prefers the transformed path and falls back to the untransformed one, so one of
        /// PathAsStr or TransformedPathAsStr must have been given non-empty text, or a transform
        /// applied, before this is called.
        /// </summary>
        public System.Windows.Media.PathGeometry GetPathGeometry(bool reverse = false)
        {
            var pathGeometry = transformedPath == null ? System.Windows.Media.PathGeometry.CreateFromGeometry(path.Data) : System.Windows.Media.PathGeometry.CreateFromGeometry(transformedPath.Data);
            if (reverse)
            {
                // Reversal runs on the geometry already chosen, so a transformed route is reversed
                // after its transforms.
                pathGeometry = Helpers.WPFHelper.ReversePath(pathGeometry);
            }

            return pathGeometry;
        }

        /// <summary>
        /// The first call transforms the untransformed path, and each later call transforms the
        /// previous result. The depth marker and any block line are transformed in place the same
        /// way; for example, a translate by 10 and then a scale by 2 take a DepthLocation at x = 0
        /// to x = 10 and then to x = 20.
        /// </summary>
        public void ApplyTransform(System.Windows.Media.Transform transform)
        {
            if (transformedPath == null)
            {
                transformedPath = Cyvivia.Utility.ReaderSvg.TrueTransform.Transform(path, transform) as System.Windows.Shapes.Path;
            }
            else {
                transformedPath = Cyvivia.Utility.ReaderSvg.TrueTransform.Transform(transformedPath, transform) as System.Windows.Shapes.Path;
            }
            var location = DepthLocation;
            DepthLocation = transform.Transform(location);

            if (Block != null)
            {
                Block.ApplyTransform(transform);
            }
        }

        public double GetXScale(double newLastX)
        {
            return 1;
         }

        public void SetDepth(double los, double pointsPerYard)
        {
        }
    }

    /// <summary>
    /// Straight block line from Start to End. Both have private setters, so after creation they
    /// change only through ApplyTransform.
    /// </summary>
    public class BlockLineCloud : IBlockLine
    {
        public System.Windows.Point Start { get; private set; }

        public System.Windows.Point End { get; private set; }

        /// <summary>
        /// Each call moves both ends from their current positions, matching how RouteCloud
        /// compounds transforms on its path.
        /// </summary>
        public void ApplyTransform(System.Windows.Media.Transform transform)
        {
            var startPoint = Start;
            Start = transform.Transform(startPoint);
            var endPoint = End;
            End = transform.Transform(endPoint);
        }
    }

    /// <summary>
    /// Game and situation details for one play; most numeric fields are nullable, so a key that is
    /// absent or null in the JSON leaves them null rather than zero.
    /// </summary>
    public class PlayInfoCloud : Models.IPlayInfo
    {
        [JsonProperty(PropertyName = "awayTeam")]
        public string AwayTeam { get; set; }

        [JsonProperty(PropertyName = "awayTeamScore")]
        public int? AwayTeamScore { get; set; }

        [JsonProperty(PropertyName = "awayTeamSide")]
        public string AwayTeamSide { get; set; }

        [JsonProperty(PropertyName = "clock")]
        public string Clock { get; set; }

        [JsonProperty(PropertyName = "day")]
        public int? Day { get; set; }

        /// <summary>
        /// Read-only and computed from HomeTeamSide, so it is written to JSON but nothing is stored
        /// when it is read back. The home team is returned when the side code is D, KR, PR or FGB;
        /// any other value, including null, gives AwayTeam.
        /// </summary>
        [JsonProperty(PropertyName = "defense")]
        public string Defense => (HomeTeamSide == "D" || HomeTeamSide == "KR" || HomeTeamSide == "PR" || HomeTeamSide == "FGB" ? HomeTeam : AwayTeam);

        [JsonProperty(PropertyName = "distance")]
        public int? Distance { get; set; }

        [JsonProperty(PropertyName = "down")]
        public int? Down { get; set; }

        [JsonProperty(PropertyName = "fieldPosition")]
        public string FieldPosition { get; set; }

        [JsonProperty(PropertyName = "gsisGameKey")]
        public int? GSISGameKey { get; set; }

        [JsonProperty(PropertyName = "gsisPlayId")]
        public int? GSISPlayId { get; set; }

        [JsonProperty(PropertyName = "hash")]
        public string Hash { get; set; }

        [JsonProperty(PropertyName = "homeTeam")]
        public string HomeTeam { get; set; }

        [JsonProperty(PropertyName = "homeTeamScore")]
        public int? HomeTeamScore { get; set; }

        [JsonProperty(PropertyName = "homeTeamSide")]
        public string HomeTeamSide { get; set; }

        [JsonProperty(PropertyName = "month")]
        public int? Month { get; set; }

        /// <summary>
        /// Mirrors Defense with the codes O, KO, P and FG; for example, HomeTeamSide "O" makes
        /// HomeTeam the offense and AwayTeam the defense. A code in neither list, or null, makes
        /// both Offense and Defense return AwayTeam.
        /// </summary>
        [JsonProperty(PropertyName = "offense")]
        public string Offense => (HomeTeamSide == "O" || HomeTeamSide == "KO" || HomeTeamSide == "P" || HomeTeamSide == "FG" ? HomeTeam : AwayTeam);

        [JsonProperty(PropertyName = "lantatraGameKey")]
        public int? LANTATRAGameKey { get; set; }

        [JsonProperty(PropertyName = "lantatraPlayId")]
        public int? LANTATRAPlayId { get; set; }

        [JsonProperty(PropertyName = "playName")]
        public string PlayName { get; set; }

        [JsonProperty(PropertyName = "playNo")]
        public int? PlayNo { get; set; }

        [JsonProperty(PropertyName = "quarter")]
        public int? Quarter { get; set; }

        [JsonProperty(PropertyName = "season")]
        public int? Season { get; set; }

        [JsonProperty(PropertyName = "week")]
        public int? Week { get; set; }

        /// <summary>
        /// Formats as down/distance, so Down 3 and Distance 7 give "3/7"; a null part formats as
        /// empty text, so both null give "/".
        /// </summary>
        public string DownDist => $"{Down}/{Distance}";

        /// <summary>
        /// Looks up a public property on the runtime type by its exact, case-sensitive name, so
        /// computed properties such as Offense and DownDist work too. It returns false with a null
        /// value when no such property exists or its value is null; otherwise value is the ToString
        /// text, so "Down" with Down 3 gives "3".
        /// </summary>
        public bool TryGetValue(string property, out string value)
        {
            value = null;
            var found = false;

            var prop = this.GetType().GetProperty(property);
            if (prop != null)
            {
                var propValue = prop.GetValue(this);
                if (propValue != null)
                {
                    value = propValue.ToString();
                    found = true;
                }
            }
            return found;
        }
    }

    // Schedule
    public class SeasonSchedule
    {
        /// <summary>
        /// Schedule payload holding the games of a season together with the leagues, stadiums and
        /// teams; games point at leagues and stadiums by id.
        /// </summary>
        [JsonProperty(PropertyName = "games")]
        public List<Game> Games { get; set; }

        [JsonProperty(PropertyName = "leagues")]
        public List<League> Leagues { get; set; }

        [JsonProperty(PropertyName = "stadiums")]
        public List<Stadium> Stadiums { get; set; }

        [JsonProperty(PropertyName = "teams")]
        public List<Team> Teams { get; set; }
    }

    /// <summary>
    /// One scheduled game, linked to other schedule entries by LeagueId, StadiumId and the home and
    /// away franchise ids.
    /// </summary>
    public class Game
    {
        [JsonProperty(PropertyName = "away_franchise_id")]
        public int AwayFranchiseId { get; set; }

        [JsonProperty(PropertyName = "gsis_id")]
        public string GsisId { get; set; }

        [JsonProperty(PropertyName = "home_franchise_id")]
        public int HomeFranchiseId { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        /// <summary>
        /// KickoffTime may be null, while Start is a non-nullable DateTime that keeps its default
        /// value when the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "kickoff_time")]
        public DateTime? KickoffTime { get; set; }

        [JsonProperty(PropertyName = "league")]
        public string League { get; set; }

        [JsonProperty(PropertyName = "league_id")]
        public int LeagueId { get; set; }

        /// <summary>
        /// Name and XflId are typed object, so whatever JSON value arrives is kept without
        /// conversion to a fixed type.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public object Name { get; set; }

        [JsonProperty(PropertyName = "neutral_stadium")]
        public bool NeutralStadium { get; set; }

        [JsonProperty(PropertyName = "season")]
        public int Season { get; set; }

        [JsonProperty(PropertyName = "sportradar_id")]
        public string SportradarId { get; set; }

        [JsonProperty(PropertyName = "stadium_id")]
        public int StadiumId { get; set; }

        [JsonProperty(PropertyName = "start")]
        public DateTime Start { get; set; }

        [JsonProperty(PropertyName = "week")]
        public int Week { get; set; }

        [JsonProperty(PropertyName = "xfl_id")]
        public object XflId { get; set; }
    }

    public class League
    {
        [JsonProperty(PropertyName = "abbreviation")]
        public string Abbreviation { get; set; }

        [JsonProperty(PropertyName = "display_order")]
        public int DisplayOrder { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }

    public class Stadium
    {
        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }

        [JsonProperty(PropertyName = "capacity")]
        public int Capacity { get; set; }

        /// <summary>
        /// Elevation is nullable, unlike the latitude and longitude beside it, so a missing
        /// elevation stays null while a missing coordinate becomes zero.
        /// </summary>
        [JsonProperty(PropertyName = "elevation")]
        public double? Elevation { get; set; }

        [JsonProperty(PropertyName = "grass_type")]
        public string GrassType { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "latitude")]
        public double Latitude { get; set; }

        [JsonProperty(PropertyName = "longitude")]
        public double Longitude { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "nickname")]
        public string Nickname { get; set; }

        [JsonProperty(PropertyName = "seating_type")]
        public string SeatingType { get; set; }

        [JsonProperty(PropertyName = "stadium_type")]
        public string StadiumType { get; set; }
    }

    /// <summary>
    /// Color settings kept as plain strings; nothing here parses or validates them.
    /// </summary>
    public class ColorMetadata
    {
        [JsonProperty(PropertyName = "background_color_ref")]
        public string BackgroundColorRef { get; set; }

        [JsonProperty(PropertyName = "dark_color_ref")]
        public string DarkColorRef { get; set; }

        [JsonProperty(PropertyName = "foreground_color")]
        public string ForegroundColor { get; set; }

        [JsonProperty(PropertyName = "helmet_color_ref")]
        public string HelmetColorRef { get; set; }

        [JsonProperty(PropertyName = "jersey_color_ref")]
        public string JerseyColorRef { get; set; }

        [JsonProperty(PropertyName = "light_color_ref")]
        public string LightColorRef { get; set; }

        [JsonProperty(PropertyName = "primary_color")]
        public string PrimaryColor { get; set; }

        [JsonProperty(PropertyName = "secondary_color")]
        public string SecondaryColor { get; set; }

        [JsonProperty(PropertyName = "tertiary_color")]
        public string TertiaryColor { get; set; }
    }

    /// <summary>
    /// Wrapper for a payload whose only key is teams.
    /// </summary>
    public class Franchises
    {
        [JsonProperty(PropertyName = "teams")]
        public List<Team> Teams { get; set; }
    }

    // NextGenStats
    public class NextGenStats
    {
        /// <summary>
        /// Tracking payload for one play: the game ids, the Ngs block with ball and player samples,
        /// the play itself, and lists of movements, participations, rosters and teams.
        /// </summary>
        [JsonProperty(PropertyName = "game")]
        public NextGenGame Game { get; set; }

        [JsonProperty(PropertyName = "ngs")]
        public Ngs Ngs { get; set; }

        [JsonProperty(PropertyName = "play")]
        public LantatraPlay Play { get; set; }

        [JsonProperty(PropertyName = "player_movements")]
        public List<PlayerMovement> PlayerMovements { get; set; }

        [JsonProperty(PropertyName = "player_participations")]
        public List<PlayerParticipation> PlayerParticipations { get; set; }

        [JsonProperty(PropertyName = "rosters")]
        public List<Roster> Rosters { get; set; }

        [JsonProperty(PropertyName = "teams")]
        public List<Team> Teams { get; set; }
    }

    public class NextGenGame
    {
        [JsonProperty(PropertyName = "away_team_id")]
        public int AwayTeamId { get; set; }

        [JsonProperty(PropertyName = "home_team_id")]
        public int HomeTeamId { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "season")]
        public int Season { get; set; }

        [JsonProperty(PropertyName = "week")]
        public int Week { get; set; }
    }

    /// <summary>
    /// One ball sample. X, Y and Time are doubles, while Acceleration, Distance, Speed and Z are
    /// ints.
    /// </summary>
    public class BallTracking
    {
        [JsonProperty(PropertyName = "acceleration")]
        public int Acceleration { get; set; }

        [JsonProperty(PropertyName = "ball_id")]
        public string BallId { get; set; }

        [JsonProperty(PropertyName = "distance")]
        public int Distance { get; set; }

        [JsonProperty(PropertyName = "speed")]
        public int Speed { get; set; }

        [JsonProperty(PropertyName = "time")]
        public double Time { get; set; }

        [JsonProperty(PropertyName = "x")]
        public double X { get; set; }

        [JsonProperty(PropertyName = "y")]
        public double Y { get; set; }

        [JsonProperty(PropertyName = "z")]
        public int Z { get; set; }
    }

    /// <summary>
    /// An event time given in two forms, GregorianSeconds as a number and Time as a DateTime;
    /// nothing here keeps the two consistent.
    /// </summary>
    public class Event
    {
        [JsonProperty(PropertyName = "gregorian_seconds")]
        public double GregorianSeconds { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "time")]
        public DateTime Time { get; set; }
    }

    /// <summary>
    /// One player sample. PlayerId and TeamId tie it to a player and team, and its Time is a
    /// DateTime, unlike the numeric Time on BallTracking.
    /// </summary>
    public class Tracking
    {
        [JsonProperty(PropertyName = "acceleration")]
        public double Acceleration { get; set; }

        [JsonProperty(PropertyName = "direction")]
        public double Direction { get; set; }

        [JsonProperty(PropertyName = "distance")]
        public double Distance { get; set; }

        [JsonProperty(PropertyName = "orientation")]
        public double Orientation { get; set; }

        [JsonProperty(PropertyName = "player_id")]
        public int PlayerId { get; set; }

        [JsonProperty(PropertyName = "speed")]
        public double Speed { get; set; }

        [JsonProperty(PropertyName = "team_id")]
        public int TeamId { get; set; }

        [JsonProperty(PropertyName = "time")]
        public DateTime Time { get; set; }

        [JsonProperty(PropertyName = "x")]
        public double X { get; set; }

        [JsonProperty(PropertyName = "y")]
        public double Y { get; set; }
    }

    /// <summary>
    /// Ball samples and player samples are kept in separate lists, next to the play's yard line,
    /// description and type.
    /// </summary>
    public class Ngs
    {
        [JsonProperty(PropertyName = "absolute_yard_line")]
        public int AbsoluteYardLine { get; set; }

        [JsonProperty(PropertyName = "ball_tracking")]
        public List<BallTracking> BallTracking { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "events")]
        public List<Event> Events { get; set; }

        [JsonProperty(PropertyName = "tracking")]
        public List<Tracking> Tracking { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "type_code")]
        public int TypeCode { get; set; }
    }

    /// <summary>
    /// Play details from the tracking payload. FieldPosition and GameClock are ints here, unlike
    /// the string FieldPosition and Clock in PlayInfoCloud, and SpecialType is object, so any JSON
    /// value is kept.
    /// </summary>
    public class LantatraPlay
    {
        [JsonProperty(PropertyName = "distance")]
        public int Distance { get; set; }

        [JsonProperty(PropertyName = "down")]
        public int Down { get; set; }

        [JsonProperty(PropertyName = "field_position")]
        public int FieldPosition { get; set; }

        [JsonProperty(PropertyName = "game_clock")]
        public int GameClock { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "no_play")]
        public bool NoPlay { get; set; }

        [JsonProperty(PropertyName = "opposing_team_id")]
        public int OpposingTeamId { get; set; }

        [JsonProperty(PropertyName = "play_type")]
        public string PlayType { get; set; }

        [JsonProperty(PropertyName = "possession_team_id")]
        public int PossessionTeamId { get; set; }

        [JsonProperty(PropertyName = "quarter")]
        public int Quarter { get; set; }

        [JsonProperty(PropertyName = "regular_type")]
        public string RegularType { get; set; }

        [JsonProperty(PropertyName = "sequence")]
        public int Sequence { get; set; }

        [JsonProperty(PropertyName = "special_type")]
        public object SpecialType { get; set; }
    }
}
