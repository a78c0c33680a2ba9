using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Models.GoArmyEdge;

namespace MileNor.Core.GoArmyEdge
{
    /// <summary>
    /// Reads a Go Army Edge play into the older line's play cards (VisioPlayCardGae,
    /// PowerPointPlayCardGae): a player (PlayerGae) for each entry of the offense's and the
    /// defense's formation, with the path of the same index and its pre-snap motion. The file is in
    /// yards from the ball: x across the field, y from the line of scrimmage (offense below 0), each
    /// path relative to its player, as ExportToGoArmyEdge writes it. The cards place the players
    /// afterwards.
    /// </summary>
    public static class PlayCardGae
    {
        public static void Parse(PlayCard playCard, Play play, StandardFieldTypes fieldType, ImportOptions options)
        {
            options.InitializeField(fieldType);
            playCard.Filename = play.Name;
            playCard.Info = new PlayInfoGae(play);

            var players = new List<IPlayer>();
            var prePlay = play.PrePlayData ?? new PrePlayData();
            players.AddRange(ParseTeam(play.OFormation, play.OPathData, i => i == prePlay.OffensePreplayIndex ? prePlay.OffensePreplaySegmentEnd : null));
            players.AddRange(ParseTeam(play.DFormation, play.DPathData, i => prePlay.DefensePreplayData?.FirstOrDefault(x => x.DefenseIndex == i)?.DefenseSegementEnd));
            playCard.Players = players;

            playCard.LineOfScrimmage = 0;
            // the ball's distance from the middle of the field, in yards
            playCard.CenterOfField = play.HashPosition;
        }

        private static IEnumerable<IPlayer> ParseTeam(Formation formation, List<PathData> pathData, System.Func<int, int?> segmentEnd)
        {
            var players = new List<IPlayer>();
            var list = formation?.PlayerList ?? new List<PlayerList>();
            for (int i = 0; i < list.Count; i++)
            {
                var player = new PlayerGae(list[i], pathData?.ElementAtOrDefault(i), segmentEnd(i));
                // the paths start at the player: move them to where he stands
                var move = new TranslateTransform(list[i].Position.X, list[i].Position.Y);
                player.AtSnap.Route?.ApplyTransform(move);
                player.PreSnap?.Route?.ApplyTransform(move);
                players.Add(player);
            }
            return players;
        }
    }
}
