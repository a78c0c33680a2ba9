using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using MileNor.Core.Models;

namespace MileNor.Core.LANTATRA
{
    /// <summary>
    /// Reads an exported LANTATRA play (SVG) into the older line's play cards (VisioPlayCardSvg,
    /// PowerPointPlayCardSvg): its title text is the play's information, each of its canvases a
    /// player (PlayerSvg), its size the diagram's. The cards place the players afterwards. A file
    /// that cannot be read leaves the card with its error.
    /// </summary>
    public static class PlayCardSvg
    {
        public static void Parse(Models.PlayCard playCard, Stream stream, string filename, ImportOptions options, Dictionary<string, string> data, Dictionary<string, string> off, Dictionary<string, string> def)
        {
            playCard.Filename = filename;
            playCard.Data = data;
            playCard.Off = off;
            playCard.Def = def;
            playCard.Players = new List<Models.IPlayer>();

            try
            {
                var canvas = new Cyvivia.ReaderSvg { UseSimpleText = true }.Read(stream)?.Child as Canvas;
                if (canvas == null)
                    throw new InvalidDataException("The play " + filename + " could not be read.");

                var info = new PlayInfoSvg(canvas.Children.OfType<TextBlock>().FirstOrDefault());
                playCard.Info = info;
                playCard.Hash = info.Hash == "L" ? PlayParser.Alignment.Left : info.Hash == "R" ? PlayParser.Alignment.Right : PlayParser.Alignment.Middle;
                playCard.Size = new System.Windows.Size(canvas.Width, canvas.Height);

                var players = canvas.Children.OfType<Canvas>().Select(x => new PlayerSvg(x)).Where(x => x.AtSnap != null).ToList();
                foreach (var player in players)
                {
                    player.Label = GetLabel(player, options, player.IsOffense ? off : def);
                }
                playCard.Players = players;
            }
            catch (Exception e)
            {
                playCard.HasError = true;
                playCard.ErrorMsg = e.Message;
                playCard.Error = e;
            }
        }

        /// <summary>
        /// The label a player is drawn with: his position from the side's roster when the options
        /// use positions, else the label that the side's jersey labels give his number; null keeps
        /// the jersey.
        /// </summary>
        private static string GetLabel(Models.IPlayer player, ImportOptions options, Dictionary<string, string> roster)
        {
            bool usePosition = player.IsOffense ? options.UsePosition : (options.UsePositionDef ?? options.UsePosition);
            if (usePosition && roster != null && player.Jersey != null && roster.TryGetValue(player.Jersey, out string position))
                return position;

            var labels = player.IsOffense ? options.OffenseJerseyLabels : options.DefenseJerseyLabels;
            return labels?.FirstOrDefault(x => x.JerseyNumbersAsArray.Contains(player.Jersey))?.Label;
        }
    }
}
