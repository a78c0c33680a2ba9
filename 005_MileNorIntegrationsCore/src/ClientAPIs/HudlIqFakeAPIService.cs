/*
 * Builds deterministic season, team, game, play, column and diagram data from fixed tables and
 * arithmetic, without any remote call. GetLibrary walks a three-level tree keyed by
 * colon-separated ids: an empty id gives one season folder, a two-part id lists all 32 teams, and
 * a three-part id with a known team code lists six games. GetPlays reads the week back out of each
 * game id and yields 14 plays per game. Each play id comes from FakeUuid, and GetDiagrams calls
 * FakeUuid again to pick out plays 7 and 8, so it only matches when it is given the same game id
 * string. GetColumns and GetColumnSets both draw on StarterColumns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using MileNor.Core.Interfaces;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.HudlIq;
using MileNor.Integrations.Core.Models.PlayVideoData;
using DataColumn = MileNor.Core.Models.PlayVideoData.DataColumn;
using ColumnSet = MileNor.Core.Models.PlayVideoData.ColumnSet;

namespace MileNor.Integrations.Core.ClientAPIs
{
    /// <summary>
    /// Hard-coded stand-in for the Hudl IQ client. Returns synthetic data - an NFL regular season,
    /// every team with six games, 14 plays each.
    /// </summary>
    public class HudlIqFakeAPIService : IHudlIqAPIService
    {
        /// <summary>
        /// Each entry is {code, full name}. The array order fixes teamIndex in game ids, so
        /// reordering it changes every game id.
        /// </summary>
        private static readonly string[][] Teams =
        {
            new[] { "ARI", "Arizona Cardinals" }, new[] { "ATL", "Atlanta Falcons" }, new[] { "BAL", "Baltimore Ravens" },
            new[] { "BUF", "Buffalo Bills" }, new[] { "CAR", "Carolina Panthers" }, new[] { "CHI", "Chicago Bears" },
            new[] { "CIN", "Cincinnati Bengals" }, new[] { "CLE", "Cleveland Browns" }, new[] { "DAL", "Dallas Cowboys" },
            new[] { "DEN", "Denver Broncos" }, new[] { "DET", "Detroit Lions" }, new[] { "GB", "Green Bay Packers" },
            new[] { "HOU", "Houston Texans" }, new[] { "IND", "Indianapolis Colts" }, new[] { "JAX", "Jacksonville Jaguars" },
            new[] { "KC", "Kansas City Chiefs" }, new[] { "LAC", "Los Angeles Chargers" }, new[] { "LAR", "Los Angeles Rams" },
            new[] { "LV", "Las Vegas Raiders" }, new[] { "MIA", "Miami Dolphins" }, new[] { "MIN", "Minnesota Vikings" },
            new[] { "NE", "New England Patriots" }, new[] { "NO", "New Orleans Saints" }, new[] { "NYG", "New York Giants" },
            new[] { "NYJ", "New York Jets" }, new[] { "PHI", "Philadelphia Eagles" }, new[] { "PIT", "Pittsburgh Steelers" },
            new[] { "SEA", "Seattle Seahawks" }, new[] { "SF", "San Francisco 49ers" }, new[] { "TB", "Tampa Bay Buccaneers" },
            new[] { "TEN", "Tennessee Titans" }, new[] { "WAS", "Washington Commanders" },
        };

        /// <summary>
        /// Indexed by play number modulo length, so play 7 gives Formations[2], Fronts[3] and
        /// Coverages[3].
        /// </summary>
        private static readonly string[] Formations = { "Deuce", "Trey", "Empty", "Bunch", "I Form" };
        private static readonly string[] Fronts = { "Over", "Under", "Bear", "Odd" };
        private static readonly string[] Coverages = { "Cover 1", "Cover 2", "Cover 3", "Cover 4" };

        IList<HudlIqLibraryEntry> IHudlIqAPIService.GetLibrary(string folderId)
        {
            // A null or empty id is the root and returns the single season folder whose id has two
            // parts.
            if (string.IsNullOrEmpty(folderId))
                return new List<HudlIqLibraryEntry> { new HudlIqLibraryEntry { Id = $"nfl:{2025}", Name = $"{2025} NFL [test data]" } };

            var parts = folderId.Split(':');
            // Any two-part id lists the teams sorted by full name, each id being the folder id
            // plus the team code.
            if (parts.Length == 2) // year -> teams (every team, alphabetical by city)
                return Teams.OrderBy(t => t[1]).Select(t => new HudlIqLibraryEntry
                {
                    Id = folderId + ":" + t[0],
                    Name = t[1],
                }).ToList();

            // The index is taken in the unsorted Teams array, not in the sorted listing. An id
            // with other than three parts, or an unknown code, gives -1.
            int teamIndex = parts.Length == 3 ? System.Array.FindIndex(Teams, t => t[0] == parts[2]) : -1;
            if (teamIndex < 0) return new List<HudlIqLibraryEntry>();

            // The 31 other codes; for weeks 1 to 6, (w * 5) % 31 picks indices 5, 10, 15, 20, 25
            // and 30, so no opponent repeats.
            var rivals = Teams.Select(t => t[0]).Where(t => t != parts[2]).ToList();
            var entries = new List<HudlIqLibraryEntry>();
            for (int w = 1; w <= 6; w++) // regular-season weeks 1..6
            {
                // The game date is a fixed base day plus seven days per week, used only in the
                // display name.
                var gameDate = new DateTime(2025, 9, 7).AddDays(7 * (w - 1)); // fake week dates (Sundays)
                entries.Add(new HudlIqLibraryEntry
                {
                    Id = $"{folderId}:9{w:00}{teamIndex:0000}",
                    Name = $"Wk {w} vs {rivals[(w * 5) % rivals.Count]} ({gameDate:M/d}) [test data]",
                    HasPlays = true,
                });
            }
            return entries;
        }

        IEnumerable<HudlIqPlayRow> IHudlIqAPIService.GetPlays(IEnumerable<string> gameIds, string teamId)
        {
            foreach (string gameId in gameIds)
            {
                string bare = HudlIqGameIds.Bare(gameId);
                // Characters 1–2 of the bare id hold the week ("9030000" gives 3). A null, short
                // or non-digit id falls back to week 1, and NumberStyles.None rejects signs and
                // spaces.
                int week = bare != null && bare.Length >= 3 && int.TryParse(bare.Substring(1, 2), NumberStyles.None,
                    CultureInfo.InvariantCulture, out int w) ? w : 1;
                // Quarter is 1 + (n - 1) / 4, so plays 1–4 fall in quarter 1, 5–8 in quarter 2,
                // 9–12 in quarter 3 and 13–14 in quarter 4.
                for (int n = 1; n <= 14; n++)
                {
                    // The same game id string and play number always give the same id, which
                    // GetDiagrams relies on.
                    string id = FakeUuid(gameId, n);
                    var fields = new Dictionary<string, string>
                    {
                        ["jalritec.scout.play_id"] = id,
                        ["jalritec.scout.play_number"] = n.ToString(CultureInfo.InvariantCulture),
                        ["jalritec.scout.season"] = "2025",
                        ["jalritec.scout.week"] = week.ToString(CultureInfo.InvariantCulture),
                        ["jalritec.scout.quarter"] = (1 + (n - 1) / 4).ToString(CultureInfo.InvariantCulture),
                        ["jalritec.cutup.gamesource"] = gameId,
                    };
                    // Play 13 carries only the shared fields and a no_play value, with no ODK,
                    // down or other tags.
                    if (n == 13) // a no-play filler, as cut-ups have
                    {
                        fields["jalritec.scout.no_play"] = "timeout";
                    }
                    else
                    {
                        // Play 14 is a kick, and the rest alternate between offence on odd numbers
                        // and defence on even ones.
                        fields["jalritec.scout.odk"] = n == 14 ? "K" : n % 2 == 1 ? "O" : "D";
                        fields["jalritec.scout.down"] = (1 + (n % 3)).ToString(CultureInfo.InvariantCulture);
                        // Distance stays within 3..10; play 2 gives 3 + 14 % 8 = 9.
                        fields["jalritec.scout.distance"] = (3 + (n * 7) % 8).ToString(CultureInfo.InvariantCulture);
                        // Field position is negative text from -23 for play 1 to -62 for play 14.
                        fields["jalritec.scout.field_position"] = $"-{20 + (n * 3)}";
                        fields["jalritec.scout.hash"] = n % 3 == 0 ? "L" : n % 3 == 1 ? "M" : "R";
                        fields["jalritec.scout.run_pass"] = n % 2 == 0 ? "R" : "P";
                        fields["jalritec.scout.offensive_formation"] = Formations[n % Formations.Length];
                        fields["jalritec.scout.offensive_personnel_basic"] = n % 4 == 0 ? "12" : "11";
                        fields["jalritec.scout.shift_motion"] = n % 3 == 0 ? "true" : "false";
                        fields["jalritec.scout.defensive_front"] = Fronts[n % Fronts.Length];
                        fields["jalritec.scout.pass_coverage_basic"] = Coverages[n % Coverages.Length];
                        fields["jalritec.scout.blitz_dog"] = n % 5 == 0 ? "true" : "false";
                        // Net gain stays within -2..8; play 4 gives 12 % 11 - 2 = -1.
                        fields["jalritec.scout.gain_loss_net"] = ((n * 3) % 11 - 2).ToString(CultureInfo.InvariantCulture);
                        // Play 9 keeps all its tags and is also marked as a penalty no-play.
                        if (n == 9) fields["jalritec.scout.no_play"] = "penalty";
                    }
                    // This is an iterator, so no plays are built until the caller enumerates.
                    yield return new HudlIqPlayRow { Id = id, Name = $"Play # {n}", Fields = fields };
                }
            }
        }

        /// <summary>
        /// The five extra columns follow the starter ones; they appear here but not in the column
        /// set.
        /// </summary>
        IEnumerable<DataColumn> IHudlIqAPIService.GetColumns() => StarterColumns().Concat(new[]
        {
            Column("jalritec.scout.no_play", "No Play", 0),
            Column("jalritec.scout.season", "Season", 1),
            Column("jalritec.scout.week", "Week", 1),
            Column("jalritec.scout.play_number", "Play #", 1),
            Column("jalritec.scout.play_id", "Play ID", 0),
        });

        /// <summary>
        /// StarterColumns builds new objects on each call, so the set's columns are separate
        /// instances from those returned by GetColumns.
        /// </summary>
        IEnumerable<ColumnSet> IHudlIqAPIService.GetColumnSets() => new[] { new ColumnSet { Name = "Hudl IQ scouting", Columns = StarterColumns().ToList() } };

        /// <summary>
        /// Faked diagram fetch: a trivial inline SVG per play. Plays 7 and 8 of each game have no
        /// SVG, so the import's "play has no diagram" rows show up too.
        /// </summary>
        IList<HudlIqDiagram> IHudlIqAPIService.GetDiagrams(IEnumerable<HudlIqDiagramRef> plays, string style)
        {
            var diagrams = new List<HudlIqDiagram>();
            // A null input gives an empty list. Otherwise there is one diagram per reference, in
            // input order.
            foreach (var play in plays ?? System.Linq.Enumerable.Empty<HudlIqDiagramRef>())
            {
                // A null GameId never matches, so such a play always gets an SVG.
                bool noSvg = play.GameId != null && (play.PlayId == FakeUuid(play.GameId, 7) || play.PlayId == FakeUuid(play.GameId, 8));
                diagrams.Add(new HudlIqDiagram
                {
                    GameId = play.GameId,
                    PlayId = play.PlayId,
                    Svg = noSvg ? null : SampleSvg(style, play.PlayId),
                });
            }
            return diagrams;
        }

        // A coloured rectangle with the play mark.
        private static string SampleSvg(string style, string playId)
        {
            // Escaping style and playId keeps characters like < and & from breaking the SVG
            // markup.
            string mark = SecurityElement.Escape($"Hudl IQ sample ({style}): {playId}");
            return "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"400\" height=\"200\" viewBox=\"0 0 400 200\"><rect width=\"400\" height=\"200\" fill=\"#2E7D32\"/>" +
                   $"<text x=\"200\" y=\"105\" font-family=\"Segoe UI, Arial\" font-size=\"11\" fill=\"#FFFFFF\" text-anchor=\"middle\">{mark}</text></svg>";
        }

        // The starter columns.
        private static IEnumerable<DataColumn> StarterColumns() => new[]
        {
            Column("jalritec.scout.odk", "ODK", 0),
            Column("jalritec.scout.quarter", "Quarter", 1),
            Column("jalritec.scout.down", "Down", 1),
            Column("jalritec.scout.distance", "Distance", 1),
            Column("jalritec.scout.field_position", "Field Position", 0),
            Column("jalritec.scout.hash", "Hash", 0),
            Column("jalritec.scout.run_pass", "Run/Pass", 0),
            Column("jalritec.scout.offensive_formation", "Off Formation", 0),
            Column("jalritec.scout.offensive_personnel_basic", "Off Personnel", 0),
            Column("jalritec.scout.shift_motion", "Motion", 5),
            Column("jalritec.scout.defensive_front", "Def Front", 0),
            Column("jalritec.scout.pass_coverage_basic", "Coverage", 0),
            Column("jalritec.scout.blitz_dog", "Blitz", 5),
            Column("jalritec.scout.gain_loss_net", "Gain/Loss", 1),
        };

        private static DataColumn Column(string key, string name, int type) => new DataColumn
        {
            FieldKey = key,
            Name = name,
            DataType = type,
        };

        // A UUID that is stable for each game and play number.
        private static string FakeUuid(string gameId, int n)
        {
            using (var md5 = MD5.Create())
            {
                // MD5 yields exactly the 16 bytes that the Guid constructor requires.
                var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes($"{gameId}:{n}"));
                return new Guid(bytes).ToString();
            }
        }
    }
}
