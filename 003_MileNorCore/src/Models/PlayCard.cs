using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Base of the hosts' play cards (VisioPlayCard, PowerPointPlayCard): the play's game
    /// information, players and field layout in drawing coordinates, and the import options it is
    /// drawn with. The hosts draw it (CreateDrawing) and place its players (PositionAndScalePlayers).
    /// </summary>
    public abstract class PlayCard : IPlayCard
    {
        /// <summary>
        /// The transform the players are placed with; a card type may replace it in its static
        /// constructor.
        /// </summary>
        protected static Transform transform = Transform.Identity;

        protected PlayCard(ImportOptions options)
        {
            ImportOptions = options;
        }

        public ImportOptions ImportOptions { get; }

        public IPlayInfo Info { get; set; }
        public IEnumerable<IPlayer> Players { get; set; }

        /// <summary>
        /// The play's name as its game information gives it; null without information.
        /// </summary>
        public string PlayName => Info?.PlayName;

        public Dictionary<string, string> Data { get; set; }
        public Dictionary<string, string> LantatraData { get; set; }
        public Dictionary<string, string> Off { get; set; }
        public Dictionary<string, string> Def { get; set; }

        public Size Size { get; set; }
        public PlayParser.Alignment Hash { get; set; }
        public double LineOfScrimmage { get; set; }
        public double ScaledLineOfScrimmage { get; set; }
        public double CenterOfField { get; set; }
        public Rect OLineBox { get; set; }
        public double OLinePlayerWidth { get; set; }
        public double OLineSeperation { get; set; }

        public bool HasError { get; set; }
        public string ErrorMsg { get; set; }
        public Exception Error { get; set; }
        public string Filename { get; set; }

        public abstract string CreateDrawing(bool overwrite = true, string playName = null);

        protected abstract void PositionAndScalePlayers(double pointsPerFoot, Point offset, double compareRange);
    }
}
