/*
 * Parses a play's space-separated title text, taken from a WPF TextBlock, into typed play
 * properties. It exposes those properties directly and also by name through reflection. The
 * constructor hands the text to Initialize, which needs exactly fourteen tokens and runs each one
 * through a small parser that falls back to zero on unreadable input. PlayName, Offense, Defense
 * and DownDist are computed on each read from the stored values. The remaining classes are
 * Newtonsoft.Json data shapes for team, group, roster, hometown and player status records, whose
 * attributes map snake_case JSON keys onto the properties.
 */
using System.Reflection;
using System.Windows.Controls;
using MileNor.Core.Models;

namespace MileNor.Core.LANTATRA {
  public class PlayInfoSvg : IPlayInfo {
    /// <summary>
    /// Output template for PlayName: slots 0 and 2 are left-aligned in three characters, and the
    /// play number and week are zero-padded to two digits. For example AB, VS, CDE, 5, 3, 2020, 77
    /// gives "AB  O VS CDE D P05 W03 S2020 77". A week of -2 renders as W-02, and a null value
    /// renders as nothing.
    /// </summary>
    private readonly string filenameFormat = "{0,-3} O {1} {2,-3} D P{3:00} W{4:00} S{5} {6}";
    /// <summary>
    /// Token positions within the split title; index 3 is never read by Initialize.
    /// </summary>
    private readonly int playNoIdx = 0;
    private readonly int homeTeamIdx = 4;
    private readonly int homeTeamSideIdx = 5;
    private readonly int awayTeamIdx = 1;
    private readonly int awayTeamSideIdx = 2;
    private readonly int playIdIdx = 6;
    private readonly int seasonWkIdx = 7;
    private readonly int dateIdx = 8;
    private readonly int scoreIdx = 9;
    private readonly int qtrIdx = 10;
    private readonly int clockIdx = 11;
    private readonly int downDistIdx = 12;
    private readonly int fpIdx = 13;

    /// <summary>
    /// Defaults to "M"; the parsing in this class never sets it.
    /// </summary>
    public string Hash { get; set; } = "M";

    /// <summary>
    /// A null TextBlock leaves every parsed property null, so only Hash has a value.
    /// </summary>
    public PlayInfoSvg(TextBlock textBlock) {
      if(textBlock != null) {
        this.Initialize(textBlock.Text);
      }
    }

    /// <summary>
    /// Rebuilt on every read, so it follows any later change to the team, side, week, season or
    /// play id properties.
    /// </summary>
    public string PlayName {
      get {
        return this.BuildPlayName();
      }
    }

    //--------------------------------
    // GSIS Game Information
    //--------------------------------
    public int? GSISGameKey { get; set; }
    public int? GSISPlayId { get; set; }

    //--------------------------------
    // LANTATRA Game Information
    //--------------------------------
    public int? LANTATRAGameKey { get; set; }
    public int? LANTATRAPlayId { get; set; }

    //--------------------------------
    // Play Map Data
    //--------------------------------
    public int? PlayNo { get; set; }
    public string HomeTeam { get; set; }
    public string HomeTeamSide { get; set; }
    public int? HomeTeamScore { get; set; }
    public string AwayTeam { get; set; }
    public string AwayTeamSide { get; set; }

    /// <summary>
    /// Side "O" or "K" names the home team; any other side, including null, yields the away team.
    /// </summary>
    public string Offense {
      get {
        if(HomeTeamSide == "O" || HomeTeamSide == "K") {
          return this.HomeTeam;
        } else {
          return this.AwayTeam;
        }
      }
    }

    /// <summary>
    /// Only side "D" makes the home team the defense; every other value yields the away team.
    /// </summary>
    public string Defense {
      get {
        if(HomeTeamSide == "D") {
          return this.HomeTeam;
        } else {
          return this.AwayTeam;
        }
      }
    }

    public int? AwayTeamScore { get; set; }
    public int? Season { get; set; }
    public int? Week { get; set; }
    public int? Month { get; set; }
    public int? Day { get; set; }
    public int? Quarter { get; set; }
    public string Clock { get; set; }
    public int? Down { get; set; }
    public int? Distance { get; set; }
    /// <summary>
    /// Formats as down/distance, e.g. 3/7; null parts leave empty slots, giving "/" when neither is
    /// set.
    /// </summary>
    public string DownDist {
      get {
        return $"{this.Down}/{this.Distance}";
      }
    }
    public string FieldPosition { get; set; }

    /// <summary>
    /// Looks up a public property by exact, case-sensitive name, so computed properties such as
    /// PlayName or Offense can be read too. It returns false with a null value when no such
    /// property exists or its value is null; otherwise it returns true with the value's ToString
    /// text.
    /// </summary>
    public bool TryGetValue(string property, out string value) {
      value = null;
      bool result = false; ;

      // do we have a matching property
      PropertyInfo p = this.GetType().GetProperty(property);
      if(p != null) {
        // no error, so the property exists, read it
        object v = p.GetValue(this);
        if(v != null) {
          value = v.ToString();
          result = true;
        }
      }
      return result;
    }

    private void Initialize(string title) {
      if(!string.IsNullOrEmpty(title)) {
        string[] a = title.Split(' ');
        // The title must split on single spaces into exactly 14 tokens. Any other count, such as
        // one caused by a doubled space, leaves all properties unset. Token 1 is the away team and
        // token 4 the home team, each followed by its side letter.
        if(a.Length == 14) {
          this.PlayNo = this.ParsePlayNo(a[this.playNoIdx]);
          this.HomeTeam = a[this.homeTeamIdx];
          this.HomeTeamSide = a[this.homeTeamSideIdx];
          this.AwayTeam = a[this.awayTeamIdx];
          this.AwayTeamSide = a[this.awayTeamSideIdx];
          this.LANTATRAPlayId = this.ParsePlayId(a[this.playIdIdx]);

          // The parsers return 0 for fields they cannot read, so after a 14-token title the
          // numeric properties are never null, though they may be 0.
          int season, week;
          this.ParseSeasonWeek(a[this.seasonWkIdx],out season, out week);
          this.Season = season;
          this.Week = week;

          int month, day;
          this.ParseGameDate(a[this.dateIdx],out month, out day);
          this.Month = month;
          this.Day = day;

          int homeScore, awayScore;
          this.ParseScore(a[this.scoreIdx],out homeScore, out awayScore);
          this.HomeTeamScore = homeScore;
          this.AwayTeamScore = awayScore;

          this.Quarter = this.ParseQuarter(a[this.qtrIdx]);
          this.Clock = a[this.clockIdx];

          int down, distance;
          this.ParseDD(a[this.downDistIdx],out down, out distance);
          this.Down = down;
          this.Distance = distance;

          this.FieldPosition = a[this.fpIdx];
        }
      }
    }

    /// <summary>
    /// Puts the home team first with VS only when the home side is "O". For "D" and any other side,
    /// including "K", the away team comes first with AT. Either way the play number, week, season
    /// and play id follow through filenameFormat.
    /// </summary>
    private string BuildPlayName() {
      string home, away, conj;
      if(this.HomeTeamSide == "O") {
        home = this.HomeTeam;
        away = this.AwayTeam;
        conj = "VS";
      } else if(this.HomeTeamSide == "D") {
        home = this.AwayTeam;
        away = this.HomeTeam;
        conj = "AT";
      } else {
        home = this.AwayTeam;
        away = this.HomeTeam;
        conj = "AT";
      }
      return string.Format(this.filenameFormat, home, conj, away, this.PlayNo, this.Week, this.Season, this.LANTATRAPlayId);
    }

    /// <summary>
    /// Takes the digits after a single '#', so "X#12" gives 12. No '#', more than one, or a
    /// non-numeric tail gives 0.
    /// </summary>
    private int ParsePlayNo(string value) {
      int playNo = 0;
      string[] v = value.Split('#');
      if(v.Length == 2) {
        int pn;
        if(int.TryParse(v[1], out pn)) {
          playNo = pn;
        }
      }
      return playNo;
    }

    /// <summary>
    /// The whole token must parse as an integer; otherwise the result is 0.
    /// </summary>
    private int ParsePlayId(string value) {
      int playID = 0;
      int pid;
      if(int.TryParse(value, out pid)) {
        playID = pid;
      }
      return playID;
    }

    /// <summary>
    /// Two parts, e.g. "2020-3", give season 2020 and week 3. Three parts, e.g. "2020-X-2", read
    /// the first and last parts and negate the week, giving season 2020 and week -2; the middle
    /// part is ignored. Any other shape leaves both at 0, and each part that fails to parse stays 0
    /// on its own.
    /// </summary>
    private void ParseSeasonWeek(string value, out int season, out int week) {
      season = 0;
      week = 0;
      string[] sw = value.Split('-');
      if(sw.Length == 2) {
        int sn;
        if(int.TryParse(sw[0], out sn)) {
          season = sn;
        }
        int wk;
        if(int.TryParse(sw[1], out wk)) {
          week = wk;
        }
      } else if(sw.Length == 3) {
        int sn;
        if(int.TryParse(sw[0], out sn)) {
          season = sn;
        }
        int wk;
        if(int.TryParse(sw[2], out wk)) {
          week = -1*wk;
        }
      }
    }

    /// <summary>
    /// "9/13" gives month 9 and day 13; anything that '/' does not split into exactly two parts
    /// leaves both at 0.
    /// </summary>
    private void ParseGameDate(string value, out int month, out int day) {
      month = 0;
      day = 0;
      string[] md = value.Split('/');
      if(md.Length == 2) {
        int mh;
        if(int.TryParse(md[0], out mh)) {
          month = mh;
        }
        int dy;
        if(int.TryParse(md[1], out dy)) {
          day = dy;
        }
      }
    }

    /// <summary>
    /// The first number is the home score, so "21-14" gives home 21 and away 14. A part that fails
    /// to parse stays 0 while the other still parses.
    /// </summary>
    private void ParseScore(string value, out int homeScore, out int awayScore) {
      homeScore = 0;
      awayScore = 0;
      string[] a = value.Split('-');
      if(a.Length == 2) {
        int hs;
        if(int.TryParse(a[0], out hs)) {
          homeScore = hs;
        }
        int aw;
        if(int.TryParse(a[1], out aw)) {
          awayScore = aw;
        }
      }
    }

    /// <summary>
    /// Reads only the first character, so "4th" and "4" both give 4; a non-digit first character
    /// gives 0.
    /// </summary>
    private int ParseQuarter(string value) {
      int quarter = 0;
      int qtr;
      if(int.TryParse(value.Substring(0,1), out qtr)) {
        quarter = qtr;
      }
      return quarter;
    }

    /// <summary>
    /// "3/10" gives down 3 and distance 10; a non-numeric part stays 0 while the other still
    /// parses.
    /// </summary>
    private void ParseDD(string value, out int down, out int distance) {
      down = 0;
      distance = 0;
      string[] dd = value.Split('/');
      if(dd.Length == 2) {
        int dn;
        if(int.TryParse(dd[0], out dn)) {
          down = dn;
        }
        int dist;
        if(int.TryParse(dd[1], out dist)) {
          distance = dist;
        }
      }
    }
  }


  #region LANTATRA Game Details

  //-------------------
  // Teams
  //-------------------
  public class Team {
    /// <summary>
    /// Newtonsoft.Json binds each property to the snake_case key in its attribute. The two handle
    /// fields and SportradarId are typed object, so they take whatever JSON value arrives.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("abbreviation")]
    public string Abbreviation { get; set; }

    [Newtonsoft.Json.JsonProperty("city")]
    public string City { get; set; }

    [Newtonsoft.Json.JsonProperty("color_metadata")]
    public ColorMetadata ColorMetadata { get; set; }

    [Newtonsoft.Json.JsonProperty("display_abbreviation")]
    public string DisplayAbbreviation { get; set; }

    [Newtonsoft.Json.JsonProperty("end_season")]
    public int EndSeason { get; set; }

    [Newtonsoft.Json.JsonProperty("franchise_id")]
    public int FranchiseId { get; set; }

    [Newtonsoft.Json.JsonProperty("groups")]
    public System.Collections.Generic.List<Group> Groups { get; set; }

    [Newtonsoft.Json.JsonProperty("gsis_abbreviation")]
    public string GsisAbbreviation { get; set; }

    [Newtonsoft.Json.JsonProperty("id")]
    public int Id { get; set; }

    [Newtonsoft.Json.JsonProperty("league")]
    public string League { get; set; }

    [Newtonsoft.Json.JsonProperty("league_id")]
    public int LeagueId { get; set; }

    [Newtonsoft.Json.JsonProperty("mid_abbreviation")]
    public string MidAbbreviation { get; set; }

    [Newtonsoft.Json.JsonProperty("nickname")]
    public string Nickname { get; set; }

    [Newtonsoft.Json.JsonProperty("lantatra_twitter_handle")]
    public object LantatraTwitterHandle { get; set; }

    [Newtonsoft.Json.JsonProperty("primary_color")]
    public string PrimaryColor { get; set; }

    [Newtonsoft.Json.JsonProperty("secondary_color")]
    public string SecondaryColor { get; set; }

    [Newtonsoft.Json.JsonProperty("slug")]
    public string Slug { get; set; }

    [Newtonsoft.Json.JsonProperty("sportradar_id")]
    public object SportradarId { get; set; }

    [Newtonsoft.Json.JsonProperty("start_season")]
    public int StartSeason { get; set; }

    [Newtonsoft.Json.JsonProperty("tertiary_color")]
    public string TertiaryColor { get; set; }

    [Newtonsoft.Json.JsonProperty("tv_abbreviation")]
    public string TvAbbreviation { get; set; }

    [Newtonsoft.Json.JsonProperty("twitter_handle")]
    public object TwitterHandle { get; set; }

    [Newtonsoft.Json.JsonProperty("updated_at")]
    public System.DateTime UpdatedAt { get; set; }
  }

  /// <summary>
  /// Group record listed in Team.Groups; ParentId is its only nullable id, so it alone can hold a
  /// JSON null.
  /// </summary>
  public class Group {
    [Newtonsoft.Json.JsonProperty("end_season")]
    public int EndSeason { get; set; }

    [Newtonsoft.Json.JsonProperty("heirarchy")]
    public System.Collections.Generic.List<int> Heirarchy { get; set; }

    [Newtonsoft.Json.JsonProperty("id")]
    public int Id { get; set; }

    [Newtonsoft.Json.JsonProperty("league_id")]
    public int LeagueId { get; set; }

    [Newtonsoft.Json.JsonProperty("name")]
    public string Name { get; set; }

    [Newtonsoft.Json.JsonProperty("parent_id")]
    public int? ParentId { get; set; }

    [Newtonsoft.Json.JsonProperty("slug")]
    public string Slug { get; set; }

    [Newtonsoft.Json.JsonProperty("start_season")]
    public int StartSeason { get; set; }

    [Newtonsoft.Json.JsonProperty("type")]
    public string Type { get; set; }
  }

  /// <summary>
  /// Container for the Roster and Team lists under the "rosters" and "teams" keys; a list whose key
  /// is absent stays null after deserialization.
  /// </summary>
  public class TeamRoster {
    [Newtonsoft.Json.JsonProperty("rosters")]
    public System.Collections.Generic.List<Roster> Rosters { get; set; }

    [Newtonsoft.Json.JsonProperty("teams")]
    public System.Collections.Generic.List<Team> Teams { get; set; }
  }

  /// <summary>
  /// Hometown record holding country, numeric id, name and state, each bound by its JSON key.
  /// </summary>
  public class Hometown {
    [Newtonsoft.Json.JsonProperty("country")]
    public string Country { get; set; }

    [Newtonsoft.Json.JsonProperty("id")]
    public int Id { get; set; }

    [Newtonsoft.Json.JsonProperty("name")]
    public string Name { get; set; }

    [Newtonsoft.Json.JsonProperty("state")]
    public string State { get; set; }
  }

  /// <summary>
  /// Player status record that ties a player id and a league id to a status type string and a
  /// free-text comment.
  /// </summary>
  public class Status {
    [Newtonsoft.Json.JsonProperty("comment")]
    public string Comment { get; set; }

    [Newtonsoft.Json.JsonProperty("league_id")]
    public int LeagueId { get; set; }

    [Newtonsoft.Json.JsonProperty("player_id")]
    public int PlayerId { get; set; }

    [Newtonsoft.Json.JsonProperty("player_status_type")]
    public string PlayerStatusType { get; set; }
  }
  #endregion
}
