using System;
using System.Collections.Generic;
using System.Linq;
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

        #region Field positions (Go Army Edge, Two Minute Warning: players in yards on the field)

        /// <summary>
        /// Names the offensive line from the center out: the nearest lineman on each side is the
        /// guard, the next the tackle.
        /// </summary>
        protected void IdentifyPlayerPositions()
        {
            IPlayer center = Players.FirstOrDefault(x => x.Position == PositionType.Center);
            if (center != null)
            {
                NameOffensiveLine(center, Players.Where(x => x.Position == PositionType.Offense));
            }
        }

        /// <summary>
        /// Places each player from its field position in yards: turned by the card's transform, then
        /// taken to feet, moved by offset (in feet) and scaled by pointsPerFoot; the line of
        /// scrimmage goes with them.
        /// </summary>
        protected void IntitializeFieldLocations(double pointsPerFoot, Point offset)
        {
            Matrix matrix = transform.Value;
            matrix.Scale(3, 3);
            matrix.Translate(offset.X, offset.Y);
            matrix.Scale(pointsPerFoot, pointsPerFoot);

            foreach (IPlayer player in Players)
            {
                PlaceDetails(player.AtSnap, matrix);
                PlaceDetails(player.PreSnap, matrix);
            }
            ScaledLineOfScrimmage = matrix.Transform(new Point(CenterOfField, LineOfScrimmage)).Y;
        }

        /// <summary>
        /// Moves the drawing so that nothing lies above or left of the page's origin and sets Size to
        /// the players and their routes.
        /// </summary>
        protected void InitializeSize()
        {
            Rect bounds = Rect.Empty;
            foreach (IRenderDetails details in Players.SelectMany(x => new[] { x.AtSnap, x.PreSnap }).Where(x => x != null))
            {
                bounds.Union(details.ScaledBounds);
                if (details.Route != null)
                    bounds.Union(details.Route.GetPathGeometry().Bounds);
            }
            if (bounds.IsEmpty)
                return;

            Vector shift = new Vector(Math.Max(0, -bounds.Left), -bounds.Top);
            TranslateTransform move = new TranslateTransform(shift.X, shift.Y);
            foreach (IRenderDetails details in Players.SelectMany(x => new[] { x.AtSnap, x.PreSnap }).Where(x => x != null))
            {
                details.ApplyTransform(move);
            }
            ScaledLineOfScrimmage += shift.Y;
            Size = new Size(bounds.Right + shift.X, bounds.Height);
        }

        #endregion

        #region Drawing positions (LANTATRA play diagrams: players in the diagram's units)

        /// <summary>
        /// Finds the offense's formation from the center (the rectangle): the line of scrimmage at
        /// its front, the linemen beside it on the line, the quarterback nearest behind it and the
        /// other backs within the line's width; everyone else on offense is a receiver.
        /// </summary>
        protected void InitializeOffensivePlayerPositions(IEnumerable<IPlayer> players)
        {
            IPlayer center = players.FirstOrDefault(x => x.Position == PositionType.Center)
                ?? players.FirstOrDefault(x => x.IsOffense && x.Shape == ShapeType.Rectangle);
            if (center == null)
                return;

            center.Position = PositionType.Center;
            LineOfScrimmage = center.Bounds.Top;

            List<IPlayer> offense = players.Where(x => x.IsOffense && x != center && x.AtSnap != null).ToList();
            List<IPlayer> line = NameOffensiveLine(center, offense.Where(x => Math.Abs(x.Center.Y - center.Center.Y) < center.Size.Height / 2));

            line.Add(center);
            Rect box = Rect.Empty;
            line.ForEach(x => box.Union(x.Bounds));
            OLineBox = box;
            OLinePlayerWidth = line.Average(x => x.Size.Width);
            OLineSeperation = line.Count > 1 ? (box.Width - line.Sum(x => x.Size.Width)) / (line.Count - 1) : 0;

            List<IPlayer> backs = offense.Where(x => !line.Contains(x) && x.Center.X > box.Left && x.Center.X < box.Right && x.Center.Y > center.Center.Y)
                .OrderBy(x => (x.Center - center.Center).Length).ToList();
            foreach (IPlayer back in backs)
            {
                back.Position = back == backs[0] && Math.Abs(back.Center.X - center.Center.X) < center.Size.Width ? PositionType.Quarterback : PositionType.Runningback;
            }
            foreach (IPlayer receiver in offense.Where(x => !line.Contains(x) && !backs.Contains(x)))
            {
                receiver.Position = PositionType.WideReciever;
            }
        }

        /// <summary>
        /// A receiver on the line next to the offensive line (no further off it than the line's own
        /// spacing plus compareRange player widths) is attached: a tight end.
        /// </summary>
        protected void InitializeAttachedPlayers(IEnumerable<IPlayer> players, double compareRange)
        {
            if (OLineBox.IsEmpty)
                return;

            double reach = OLineSeperation + compareRange * OLinePlayerWidth;
            foreach (IPlayer player in players.Where(x => x.Position == PositionType.WideReciever))
            {
                double gap = Math.Max(OLineBox.Left - player.Bounds.Right, player.Bounds.Left - OLineBox.Right);
                bool onLine = Math.Abs(player.Center.Y - (OLineBox.Top + OLineBox.Height / 2)) < OLineBox.Height / 2;
                if (onLine && gap <= reach)
                {
                    player.Position = PositionType.TightEnd;
                    player.AtSnap.Split = SplitMark.Attached;
                }
            }
        }

        /// <summary>
        /// Measures each player in feet from the ball (SplitFeet, right positive) and from the line
        /// of scrimmage (DepthFeet, into the offense's backfield positive), and marks the field
        /// landmark each detached receiver is split to.
        /// </summary>
        protected void InitializePlayerSnapLocation(IEnumerable<IPlayer> players, double pointsPerFoot, Point offset)
        {
            double ball = OLineBox.IsEmpty ? CenterOfField : OLineBox.Left + OLineBox.Width / 2;
            double unitsPerFoot = UnitsPerFoot;

            foreach (IPlayer player in players)
            {
                foreach (IRenderDetails details in new[] { player.AtSnap, player.PreSnap }.Where(x => x != null))
                {
                    details.SplitFeet = (details.Center.X - ball) / unitsPerFoot;
                    details.DepthFeet = (details.Center.Y - LineOfScrimmage) / unitsPerFoot;

                    if (player.Position == PositionType.WideReciever)
                    {
                        details.Split = GetSplitMark(BallFromMiddle + details.SplitFeet);
                        details.SplitText = SplitTexts[(int)details.Split];
                    }
                }
            }
        }

        /// <summary>
        /// Keeps every player on the field: one whose split would put him past a sideline is moved
        /// in (SlotX, in feet) to stand a yard inside it.
        /// </summary>
        protected void AdjustPlayerSlotPositions(IEnumerable<IPlayer> players)
        {
            double sideline = FieldWidthInFeet / 2 - 3;
            foreach (IRenderDetails details in players.SelectMany(x => new[] { x.AtSnap, x.PreSnap }).Where(x => x != null))
            {
                double fromMiddle = BallFromMiddle + details.SplitFeet;
                details.SlotX = Math.Abs(fromMiddle) > sideline ? (Math.Sign(fromMiddle) * sideline) - fromMiddle : 0;
            }
        }

        /// <summary>
        /// Gives each route its depth in yards past the line of scrimmage.
        /// </summary>
        protected void InitializeRouteDepth(IEnumerable<IPlayer> players)
        {
            double unitsPerYard = UnitsPerFoot * 3;
            foreach (IRoute route in players.Where(x => x.AtSnap?.Route != null).Select(x => x.AtSnap.Route))
            {
                route.SetDepth(LineOfScrimmage, unitsPerYard);
            }
        }

        /// <summary>
        /// Scales the diagram to pointsPerFoot (moved by offset, in feet) and places each player at
        /// the scaled spot, moved in by his slot adjustment; routes and the line of scrimmage go
        /// with them.
        /// </summary>
        protected void InitializePlayerRenderSizeLocation(IEnumerable<IPlayer> players, double pointsPerFoot, Point offset)
        {
            double unitsPerFoot = UnitsPerFoot;
            Matrix matrix = transform.Value;
            matrix.Scale(1 / unitsPerFoot, 1 / unitsPerFoot);
            matrix.Translate(offset.X, offset.Y);
            matrix.Scale(pointsPerFoot, pointsPerFoot);

            foreach (IPlayer player in players)
            {
                PlaceDetails(player.AtSnap, matrix);
                PlaceDetails(player.PreSnap, matrix);
                foreach (IRenderDetails details in new[] { player.AtSnap, player.PreSnap }.Where(x => x != null && (x.SlotX != 0 || x.SlotY != 0)))
                {
                    details.ApplyTransform(new TranslateTransform(details.SlotX * pointsPerFoot, details.SlotY * pointsPerFoot));
                }
            }

            ScaledLineOfScrimmage = matrix.Transform(new Point(0, LineOfScrimmage)).Y;
            CenterOfField = matrix.Transform(new Point(OLineBox.IsEmpty ? 0 : OLineBox.Left + OLineBox.Width / 2, 0)).X;
            Size = new Size(Size.Width * Math.Abs(matrix.M11), Size.Height * Math.Abs(matrix.M22));
        }

        /// <summary>
        /// An inside receiver stays inside his side's tight end: one drawn outside of him is moved
        /// in beside him.
        /// </summary>
        protected void AdjustPlayerSplitPositions(IEnumerable<IPlayer> players)
        {
            double middle = CenterOfField;
            foreach (IPlayer end in players.Where(x => x.Position == PositionType.TightEnd && x.AtSnap != null))
            {
                int side = Math.Sign(end.AtSnap.ScaledCenter.X - middle);
                foreach (IPlayer receiver in players.Where(x => x.Position == PositionType.WideReciever && x.AtSnap != null
                    && Math.Sign(x.AtSnap.ScaledCenter.X - middle) == side && x.AtSnap.SplitFeet * side < end.AtSnap.SplitFeet * side))
                {
                    if ((receiver.AtSnap.ScaledCenter.X - end.AtSnap.ScaledCenter.X) * side <= 0)
                        continue;
                    double inside = end.AtSnap.ScaledCenter.X - (side * end.AtSnap.ScaledSize.Width);
                    receiver.AtSnap.ApplyTransform(new TranslateTransform(inside - receiver.AtSnap.ScaledCenter.X, 0));
                }
            }
        }

        /// <summary>
        /// Stretches each motion route across so that it ends where its player now stands at the
        /// snap, keeping its start.
        /// </summary>
        protected void ScalePreSnapRoutes(IEnumerable<IPlayer> players)
        {
            foreach (IPlayer player in players.Where(x => x.PreSnap?.Route != null && x.AtSnap != null))
            {
                IRoute route = player.PreSnap.Route;
                Point start = route.GetPathGeometry().Figures.First().StartPoint;
                double scale = 1 - route.GetXScale(player.AtSnap.ScaledCenter.X);
                if (!double.IsNaN(scale) && !double.IsInfinity(scale))
                    route.ApplyTransform(new ScaleTransform(scale, 1, start.X, start.Y));
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Splits of the field landmarks, read from the middle of the field in feet (college
        /// numbers: their tops 9 yards, bottoms 7 yards in from the sideline).
        /// </summary>
        private const double NumbersInside = 53;
        private const double NumbersOutside = 59;
        private static readonly string[] SplitTexts = { null, "Outside #", "On #", "Inside #", "Hash", null, "Hash", "Inside #", "On #", "Outside #" };

        private double FieldWidthInFeet => ImportOptions?.FieldWidthInFeet > 0 ? ImportOptions.FieldWidthInFeet : 160;

        /// <summary>
        /// The diagram's units per foot: its width spread over the field's width.
        /// </summary>
        private double UnitsPerFoot => Size.Width > 0 ? Size.Width / FieldWidthInFeet : 1;

        /// <summary>
        /// Feet from the middle of the field to the hash the ball is on (hashes 18'6" apart in the
        /// NFL, 40 feet in college, in thirds of the field for high schools).
        /// </summary>
        private double BallFromMiddle
        {
            get
            {
                double hash = ImportOptions?.League == "NFL" ? 9.25 : ImportOptions?.League == "NCAA" ? 20 : FieldWidthInFeet / 6;
                return Hash == PlayParser.Alignment.Left ? -hash : Hash == PlayParser.Alignment.Right ? hash : 0;
            }
        }

        private SplitMark GetSplitMark(double fromMiddle)
        {
            double hash = Math.Abs(BallFromMiddle) > 0 ? Math.Abs(BallFromMiddle) : (ImportOptions?.League == "NFL" ? 9.25 : 20);
            double distance = Math.Abs(fromMiddle);
            int mark = distance <= hash + 3 ? 1 : distance < NumbersInside ? 2 : distance <= NumbersOutside ? 3 : 4;
            return fromMiddle < 0 ? (SplitMark)((int)SplitMark.Attached - mark) : (SplitMark)((int)SplitMark.Attached + mark);
        }

        /// <summary>
        /// Names the linemen beside the center, nearest first on each side (no further apart than a
        /// player's width), and returns them.
        /// </summary>
        private static List<IPlayer> NameOffensiveLine(IPlayer center, IEnumerable<IPlayer> linemen)
        {
            List<IPlayer> named = new List<IPlayer>();
            PositionType[][] names = { new[] { PositionType.LeftGuard, PositionType.LeftTackle }, new[] { PositionType.RightGuard, PositionType.RightTackle } };
            for (int side = 0; side < 2; side++)
            {
                int sign = side == 0 ? -1 : 1;
                IPlayer previous = center;
                foreach (IPlayer player in linemen.Where(x => (x.Center.X - center.Center.X) * sign > 0).OrderBy(x => Math.Abs(x.Center.X - center.Center.X)).Take(2))
                {
                    double gap = sign < 0 ? previous.Bounds.Left - player.Bounds.Right : player.Bounds.Left - previous.Bounds.Right;
                    if (gap > center.Size.Width)
                        break;
                    player.Position = names[side][named.Count(x => (x.Center.X - center.Center.X) * sign > 0)];
                    named.Add(player);
                    previous = player;
                }
            }
            return named;
        }

        /// <summary>
        /// Sets the details' scaled spot and size from their own, through matrix.
        /// </summary>
        private static void PlaceDetails(IRenderDetails details, Matrix matrix)
        {
            if (details == null)
                return;
            details.ScaledCenter = details.Center;
            details.ScaledSize = new Size(details.Size.Width * Math.Abs(matrix.M11), details.Size.Height * Math.Abs(matrix.M22));
            details.ApplyTransform(new MatrixTransform(matrix));
        }

        #endregion
    }
}
