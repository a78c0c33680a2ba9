/*
 * Turns parsed play cards into a StatusPro playbook JSON file. Export keeps only cards without
 * errors and hands each to ExportPlay. ExportPlay maps every player and route segment through one
 * per-card coordinate transform, with GetShape and GetCategory supplying the shape and route
 * category. The nested private classes fix the JSON property names of the written file.
 */
using MileNor.Core.Models;
using Player = MileNor.Core.PlayParser.Player;
using PlayCard = MileNor.Core.PlayParser.PlayCard;
using MileNor.Core.PlayParser;
using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace MileNor.Core.StatusPro
{
    /// <summary>
    /// Writes the play cards as one StatusPro playbook (name.json in the folder): per play its
    /// players with label, side, shape and place, and their routes as points with a category.
    /// Places are in feet from the ball (the card's Center on its line of scrimmage), the offense
    /// always moving toward +Y. Cards that failed to parse are left out.
    /// </summary>
    public static class ExportToStatusPro
    {
        /// <summary>
        /// Returns the full path of the written file, or the text "None" when there are no cards.
        /// </summary>
        public static string Export(IEnumerable<PlayCard> playCards, string path, string name, PlayDiagramSettings playDiagramSettings)
        {
            // With a null sequence nothing is written, so callers get a marker string instead of a
            // path.
            if (playCards == null)
                return "None";

            // A null settings object leaves League null rather than failing.
            var playBook = new StatusProPlayBook
            {
                Name = name,
                League = playDiagramSettings?.League,
                Plays = playCards.Where(x => !x.HasError).Select(ExportPlay).ToList()
            };

            // The playbook name is used unchanged as the file name, and File.WriteAllText replaces
            // any file already there.
            var filename = Path.Combine(path, name + ".json");
            File.WriteAllText(filename, JsonConvert.SerializeObject(playBook, Formatting.Indented));
            return filename;
        }

        private static StatusProPlay ExportPlay(PlayCard playCard)
        {
            // Drawing Y grows downward: an offense at the bottom moves toward smaller Y.
            var flip = playCard.OffenseSide == TeamSide.Bottom ? -1 : 1;
            // Example: with Center 100, LineOfScrimmage 200, ScaleToFeet 0.5 and the offense at
            // the bottom (flip -1), point (110, 180) becomes X 5 and Y 10. Both values are rounded
            // to two decimals.
            StatusProPoint ToPoint(Point p) => new StatusProPoint
            {
                X = System.Math.Round((p.X - playCard.Center) * playCard.ScaleToFeet, 2),
                Y = System.Math.Round((p.Y - playCard.LineOfScrimmage) * playCard.ScaleToFeet * flip, 2)
            };

            // A null player list yields an empty list. Any player type other than Defense counts
            // as offense. Every segment of every route becomes its own route entry, so a route
            // with three segments exports three entries.
            return new StatusProPlay
            {
                Name = playCard.Name,
                Players = (playCard.Players ?? Enumerable.Empty<Player>()).Select(player => new StatusProPlayer
                {
                    Label = player.Text,
                    Offense = player.Type != PlayType.Defense,
                    Shape = GetShape(player),
                    Position = ToPoint(player.Center),
                    Routes = player.Routes.SelectMany(x => x.Segments).Select(segment => new StatusProRoute
                    {
                        Category = GetCategory(segment),
                        Dashed = segment.IsDashed,
                        Points = segment.PathPoints.Select(ToPoint).ToList()
                    }).ToList()
                }).ToList()
            };
        }

        /// <summary>
        /// A plain geometry and its path form give the same shape. Any other geometry, including
        /// null (type patterns never match null), falls to Text.
        /// </summary>
        private static PlayerShape GetShape(Player player)
        {
            switch (player.Geometry)
            {
                case XamlGeometryCircle _:
                case XamlGeometryCirclePath _:
                    return PlayerShape.Circle;
                case XamlGeometryEllipse _:
                case XamlGeometryEllipsePath _:
                    return PlayerShape.Oval;
                case XamlGeometryRectangle _:
                case XamlGeometryRectanglePath _:
                    return PlayerShape.Quad;
                default:
                    return PlayerShape.Text;
            }
        }

        /// <summary>
        /// The checks run in priority order: a pre-snap segment is Pre even when it ends in a
        /// block, and a block end outranks the option type.
        /// </summary>
        private static RouteCategory GetCategory(RouteSegment segment)
        {
            if (segment.RouteType == RouteType.PreSnap)
                return RouteCategory.Pre;
            if (segment.EndType == LineEndType.Block)
                return RouteCategory.Block;
            return segment.RouteType == RouteType.PostSnapOption ? RouteCategory.Option : RouteCategory.Post;
        }

        /// <summary>
        /// Root object of the written JSON.
        /// </summary>
        private class StatusProPlayBook
        {
            [JsonProperty("name")]
            public string Name { get; set; }
            [JsonProperty("league")]
            public string League { get; set; }
            [JsonProperty("plays")]
            public List<StatusProPlay> Plays { get; set; }
        }

        private class StatusProPlay
        {
            [JsonProperty("name")]
            public string Name { get; set; }
            [JsonProperty("players")]
            public List<StatusProPlayer> Players { get; set; }
        }

        /// <summary>
        /// One player: Position is the player's center in feet after the card's transform.
        /// </summary>
        private class StatusProPlayer
        {
            [JsonProperty("label")]
            public string Label { get; set; }
            [JsonProperty("offense")]
            public bool Offense { get; set; }
            [JsonProperty("shape")]
            public PlayerShape Shape { get; set; }
            [JsonProperty("position")]
            public StatusProPoint Position { get; set; }
            [JsonProperty("routes")]
            public List<StatusProRoute> Routes { get; set; }
        }

        private class StatusProRoute
        {
            [JsonProperty("category")]
            public RouteCategory Category { get; set; }
            [JsonProperty("dashed")]
            public bool Dashed { get; set; }
            [JsonProperty("points")]
            public List<StatusProPoint> Points { get; set; }
        }

        /// <summary>
        /// X is feet across from the ball; Y is feet forward toward the offense's direction of
        /// play.
        /// </summary>
        private class StatusProPoint
        {
            [JsonProperty("x")]
            public double X { get; set; }
            [JsonProperty("y")]
            public double Y { get; set; }
        }
    }
}
