using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using MileNor.Core.GoArmyEdge;
using MileNor.Core.Models;

namespace MileNor.Core.TwoMinuteWarning
{
    /// <summary>
    /// Reads a Two Minute Warning play into a play card (PowerPointPlayCard2MW): one player for each
    /// team and jersey, standing where his first sample puts him, with the rest of his samples as
    /// his route when he is on offense (the quarterback's team). Samples are in yards: x along the
    /// field, y across it; the card has the field's width across and the offense below the line.
    /// </summary>
    public static class PlayCard2MW
    {
        public static void Parse(PlayCard playCard, IEnumerable<PlayTrackingData> playTrackingData, PlayData playData, string fileName, ImportOptions options)
        {
            playCard.Filename = fileName;
            playCard.Info = new PlayInfo2MW { PlayName = fileName };
            playCard.Data = playData?.PlayFieldValues;

            var tracks = playTrackingData.GroupBy(x => new { x.Team, x.Jersey }).Select(x => x.OrderBy(s => s.Time).ToList()).ToList();
            string offense = tracks.Select(x => x.First()).FirstOrDefault(x => x.Position == "QB")?.Team;
            var offenseStart = tracks.Where(x => x.First().Team == offense).Select(x => x.First().X).DefaultIfEmpty(0).Average();
            var defenseStart = tracks.Where(x => x.First().Team != offense).Select(x => x.First().X).DefaultIfEmpty(0).Average();
            // the offense goes up the card: towards a smaller x it is read as it is, else turned round
            double direction = defenseStart < offenseStart ? 1 : -1;

            var players = new List<Player2MW>();
            foreach (var track in tracks)
            {
                var snap = track.First();
                var player = new Player2MW
                {
                    Jersey = snap.Jersey,
                    Position = GetPositionType(snap.Position, snap.Team == offense)
                };
                var spot = new Point(snap.Y, snap.X * direction);
                var bounds = new Rect(spot.X - 0.5, spot.Y - 0.5, 1, 1);

                RouteGae route = null;
                if (player.IsOffense && track.Count > 1)
                {
                    var points = track.Skip(1).Select(s => new Point(s.Y, s.X * direction));
                    var figure = new PathFigure(spot, new PathSegment[] { new PolyLineSegment(points, true) }, false);
                    route = new RouteGae(new Path { Data = new PathGeometry(new[] { figure }) }, RouteEnd.Arrow);
                }
                player.AtSnap = new RenderDetails(bounds, route);
                players.Add(player);
            }

            playCard.Players = players;
            var center = players.FirstOrDefault(x => x.Position == PositionType.Center);
            playCard.LineOfScrimmage = center != null ? center.Bounds.Top : players.Where(x => x.IsOffense).Select(x => x.Bounds.Top).DefaultIfEmpty(0).Min();
            playCard.CenterOfField = (options?.FieldWidthInFeet > 0 ? options.FieldWidthInFeet : 160) / 6.0;
        }

        private static PositionType GetPositionType(string position, bool isOffense)
        {
            switch (position)
            {
                case "QB": return PositionType.Quarterback;
                case "RB": case "HB": case "FB": return PositionType.Runningback;
                case "TE": return PositionType.TightEnd;
                case "WR": return PositionType.WideReciever;
                case "C": return PositionType.Center;
                case "DL": case "DT": case "DE": case "NT": return PositionType.DefensiveLine;
                case "LB": case "ILB": case "OLB": case "MLB": return PositionType.Linebacker;
                case "DB": case "CB": case "S": case "FS": case "SS": return PositionType.DefensiveBack;
                default: return isOffense ? PositionType.Offense : PositionType.Defense;
            }
        }

        private class Player2MW : Player
        {
        }
    }

    /// <summary>
    /// The play information of a Two Minute Warning play: its name, the others unset.
    /// </summary>
    public class PlayInfo2MW : IPlayInfo
    {
        public string AwayTeam { get; set; }
        public int? AwayTeamScore { get; set; }
        public string AwayTeamSide { get; set; }
        public string Clock { get; set; }
        public int? Day { get; set; }
        public string Defense => null;
        public int? Distance { get; set; }
        public int? Down { get; set; }
        public string DownDist => null;
        public string FieldPosition { get; set; }
        public int? GSISGameKey { get; set; }
        public int? GSISPlayId { get; set; }
        public string Hash { get; set; }
        public string HomeTeam { get; set; }
        public int? HomeTeamScore { get; set; }
        public string HomeTeamSide { get; set; }
        public int? Month { get; set; }
        public string Offense => null;
        public int? LANTATRAGameKey { get; set; }
        public int? LANTATRAPlayId { get; set; }
        public string PlayName { get; set; }
        public int? PlayNo { get; set; }
        public int? Quarter { get; set; }
        public int? Season { get; set; }
        public int? Week { get; set; }

        public bool TryGetValue(string property, out string value)
        {
            value = GetType().GetProperty(property)?.GetValue(this)?.ToString();
            return value != null;
        }
    }
}
