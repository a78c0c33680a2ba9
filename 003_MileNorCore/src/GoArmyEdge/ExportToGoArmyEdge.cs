/*
 * Converts parsed play cards into one playbook JSON file, where each card becomes either a play
 * (formations, route paths and pre-snap markers) or one or two standalone formations, depending on
 * its export section. Export drives the pass: it numbers cards, collects drill items and builds a
 * default huddle from each play's offense. Both card converters first set positions from labels,
 * then compute a scale and build WPF transform groups that put the center at the origin with the
 * offense on negative Y. ExportRoutes reuses that scale for routes, and CalculateDecorator picks a
 * movement type for each segment. Positions are written rounded to four decimal places.
 */
using MileNor.Core.Models;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Core.PlayParser;
using MileNor.Core.RenlaNo;
using Player = MileNor.Core.PlayParser.Player;
using PlayCard = MileNor.Core.PlayParser.PlayCard;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace MileNor.Core.GoArmyEdge
{
    /// <summary>
    /// Holds no mutable state; the read-only huddle table is the only shared data and Export is the
    /// only public entry.
    /// </summary>
    public static class ExportToGoArmyEdge
    {
        /// <summary>
        /// Fixed spots for the first 11 offense players of every huddle, matched by PlayerList
        /// index.
        /// </summary>
        private static readonly Position[] defaultHuddlePosition = new Position[]
        {
            new Position { X = 0.830829918384552, Y = -8.18073558807373 },
            new Position { X = -0.2846299111843109, Y = -8.020357131958008 },
            new Position { X = 1.682507038116455, Y = -8.918718338012695 },
            new Position { X = -1.3097217082977295, Y = -8.488500595092773 },
            new Position { X = 2.0, Y = -10.0 },
            new Position { X = -1.9189860820770264, Y = -9.436534881591797 },
            new Position { X = -1.9189858436584473, Y = -10.563465118408203 },
            new Position { X = -1.3097211122512817, Y = -11.511499404907227 },
            new Position { X = -0.28462907671928406, Y = -11.979642868041992 },
            new Position { X = 0.8308302164077759, Y = -11.819263458251953 },
            new Position { X = 1.6825075149536133, Y = -11.081280708312988 }
        };

        /// <summary>
        /// Writes the playbook to path combined with name plus extension and returns that file
        /// name, or the string "None" when playCards is null. An empty sequence still writes a file
        /// with empty lists and field type 0. playCards is enumerated twice (Count, then foreach),
        /// so it should yield the same cards both times for the numbering to fit.
        /// </summary>
        public static string Export(IEnumerable<PlayCard> playCards, string path, string name, string extension)
        {
            int? ogFieldType = null;
            var drillItems = new List<DrillItem>();
            // Overwritten by each card's settings until a field type maps, so if no card's type
            // maps the last card's settings remain; with no cards the defaults of a new
            // SettingsData are written.
            var settingsData = new SettingsData();

            if (playCards != null)
            {
                // Path.Combine adds a separator between folder and file name where one is needed.
                var filename = Path.Combine(path, name + extension);
                var plays = new List<Play>();
                var huddlePlays = new List<Formation>();

                // Pads play numbers to the digit count of the card total: 12 cards give "D2", so
                // card 3 is numbered "03"; 100 cards give "D3" and "003".
                var formatString = $"D{playCards.Count().ToString().Length}";

                var playCounter = 0;
                foreach (var playCard in playCards)
                {
                    Play play = null;
                    // The counter advances for every card, including those exported as formations
                    // or not exported, so play numbers can skip.
                    playCounter++;

                    // Cards whose section is neither Plays nor Formations add nothing to the
                    // playbook.
                    switch (playCard.GAESettings.ExportSection)
                    {
                        case PlaybookSectionType.Plays:
                            play = ExportAsPlay(playCard, playCounter.ToString(formatString));
                            plays.Add(play);
                            break;
                        case PlaybookSectionType.Formations:
                            var formations = ExportFormation(playCard, playCounter.ToString(formatString));
                            huddlePlays.AddRange(formations);
                            break;
                    }

                    // Only cards exported as plays can add drill items, because play stays null
                    // for formations; the items point at the new play's Guid.
                    if (play != null && playCard.GAESettings.ExportDrills)
                    {
                        drillItems.AddRange(ExportAsDrill(playCard, play.Guid));
                    }

                    // While ogFieldType is null each card's field type and settings are read
                    // again, so both come from the first card whose field type maps; an unmapped
                    // type keeps the search going into later cards.
                    if (ogFieldType == null)
                    {
                        ogFieldType = ExportFieldType(playCard.GAESettings.FieldType);
                        settingsData = ExportSettingsDataType(playCard.GAESettings);
                    }
                }

                var drills = new List<Drill>();
                // Drill items from every card go into a single drill named after the playbook,
                // carrying the chosen settings; no drill is written when no card gave items.
                if (drillItems.Count > 0)
                {
                    var drill = new Drill()
                    {
                        Name = name,
                        DrillItems = drillItems,
                        SettingsData = settingsData
                    };

                    drills.Add(drill);
                }

                // Each play, including failed-conversion placeholders, gets a huddle of the same
                // name built from its offense formation.
                var huddles = new List<Huddle>();
                foreach (var play in plays)
                {
                    var oFormation = play.OFormation;
                    var playerList = new List<PlayerList>();
                    // Takes players in PlayerList order up to the table length: with 7 offense
                    // players only the first 7 spots are used, and players past the eleventh are
                    // left out of the huddle.
                    var max = Math.Min(defaultHuddlePosition.Length, oFormation.PlayerList.Count);
                    for (int i = 0; i < max; i++)
                    {
                        var thePlayer = new PlayerList()
                        {
                            Index = i,
                            Label = oFormation.PlayerList[i].Label,
                            Position = defaultHuddlePosition[i],
                            Type = oFormation.PlayerList[i].Type
                        };
                        playerList.Add(thePlayer);
                    }

                    // Every huddle is written as offense, focused on the fixed point (0, -10).
                    huddles.Add(new Huddle()
                    {
                        Name = play.Name,
                        PlayerList = playerList,
                        UnitType = "Offense",
                        FocusPoint = new FocusPoint() { X = 0.0, Y = -10.0 },
                        FocusLineDistance = 0.0,
                        IsFocusPoint = true,
                    });
                }

                // Plays, formations, drills and huddles are written as separate lists, in card
                // order within each.
                var playbook = new PlayBook()
                {
                    Plays = plays,
                    Formations = huddlePlays,
                    Drills = drills,
                    Huddles = huddles,
                    ParentData = new List<ParentData>()
                    {
                        new ParentData()
                        {
                            // FieldType falls back to 0 when no card's field type mapped.
                            Name = name,
                            FieldType = ogFieldType.HasValue ? ogFieldType.Value : 0,
                        }
                    }
                };

                // Indented JSON via Newtonsoft; File.WriteAllText replaces any existing file with
                // that name.
                File.WriteAllText(filename, Newtonsoft.Json.JsonConvert.SerializeObject(playbook, Newtonsoft.Json.Formatting.Indented));
                return filename;
            }

            // Only a null card sequence reaches this return; no file is written.
            return "None";
        }


        /// <summary>
        /// Copies the export options one to one; Export calls it for every card until one's field
        /// type maps.
        /// </summary>
        private static SettingsData ExportSettingsDataType(GAESettings gaeSettings)
        {
            return new SettingsData()
            {
                ShowPlayInfo = gaeSettings.ShowPlayInfo,
                TapToContinueDrillCards = gaeSettings.TapToContinueDrillCards,
                PreplayDrillCardTime = gaeSettings.PreplayDrillCardTime,
                PostplayDrillCardTime = gaeSettings.PostplayDrillCardTime,
                TimeBeforePlaybackStarts = gaeSettings.TimeBeforePlaybackStarts,
                TimeAfterPlaybackEnds = gaeSettings.TimeAfterPlaybackEnds,
                TimePerDrillArtifact = gaeSettings.TimePerDrillArtifact,
                Autoplay = gaeSettings.Autoplay,
                Show3DRoutes = gaeSettings.Show3DRoutes,
                PausePlayAtEnd = gaeSettings.PausePlayAtEnd

            };
        }

        /// <summary>
        /// Maps the editor's field type to the number written in ParentData: HighSchool and CFL
        /// share 0, College is 1, NFL is 2, and any other value gives null, which makes Export keep
        /// reading later cards.
        /// </summary>
        private static int? ExportFieldType(StandardFieldTypes fieldType)
        {
            switch (fieldType)
            {
                case StandardFieldTypes.HighSchool:
                case StandardFieldTypes.CFL:
                    return 0;
                case StandardFieldTypes.College:
                    return 1;
                case StandardFieldTypes.NFL:
                    return 2;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the x and y factors that turn card coordinates into export units. ByField makes
        /// both equal, so the card width spans 53.333... units: a card 400 wide gives 0.1333. Any
        /// other scale type measures offensive line spacing, which needs PlayerPosition already set
        /// from labels.
        /// </summary>
        private static Point CalculateScale(IEnumerable<Player> players, ExportScaleType scaleType, Rect bounds)
        {
            double xScale = 1.0;
            double yScale = 1.0;

            if (scaleType == ExportScaleType.ByField)
            {
                var goArmyFieldWidth = 53.333333333333336;
                xScale = yScale = goArmyFieldWidth / bounds.Width;
            }
            else // scale by players size
            {
                // A prevX of -1 marks that no lineman has been seen yet, so the first one adds no
                // distance.
                double prevX = -1;
                var count = 0;
                var distanceX = 0.0;

                // The OL are taken from left to right, and distanceX sums each one's distance from
                // its neighbour. OL at X 100, 120, 140, 160 and 180 give 80 / 4 = 20, so
                // xScale = 1.5 / 20 = 0.075. With fewer than two OL the field width is used.
                foreach (var player in players.Where(x => x.PlayerPosition == PlayerPositionType.OL).OrderBy(x => x.Center.X))
                {
                    count++;
                    if (prevX >= 0)
                    {
                        distanceX = distanceX + Math.Abs(player.Center.X - prevX);
                    }
                    prevX = player.Center.X;
                }

                if (count < 2)
                {
                    return CalculateScale(players, ExportScaleType.ByField, bounds);
                }
                var avgPlayerXDistance = distanceX / (count - 1);
                xScale = 1.5 / avgPlayerXDistance;
                // Vertical units get 1.4 times the horizontal factor, so with xScale 0.075 yScale
                // is 0.105; only ByField gives equal factors.
                yScale = 1.4 * xScale;
            }

            Point scale = new Point(xScale, yScale);
            return scale;
        }

        /// <summary>
        /// Marks a player with a pre-snap segment: Index is the player's position in the team list
        /// given to ExportRoutes, and EndSegment is the running index of the last segment exported
        /// for that player when the pre-snap segment was reached.
        /// </summary>
        private class PreSnap
        {
            public int Index { get; set; }
            public int EndSegment { get; set; }
        }

        /// <summary>
        /// Which way a route segment extends sideways from its start within its bounds; None when
        /// IsSimilar judges both distances alike.
        /// </summary>
        private enum SlidelineMovement
        {
            None = 0,
            Left = 1,
            Right = 2,
        }

        /// <summary>
        /// Whether a segment extends toward the team's own edge of the card (Back) or away from it
        /// (Forward), judged in card coordinates by CalculateFieldMovement.
        /// </summary>
        private enum FieldMovement
        {
            Back = 0,
            Forward = 1,
        }

        /// <summary>
        /// Builds one play from a card. A card flagged with an error yields a placeholder with a
        /// fresh Guid, empty formations and empty paths, so the playbook still lists it. Otherwise
        /// the card must contain a player whose Position is "Center", because every transform is
        /// anchored on it. The card's players are changed in place: their PlayerPosition may be
        /// replaced from the label mapping.
        /// </summary>
        private static Play ExportAsPlay(PlayCard playCard, string playNo)
        {
            Play play;

            // With NumberPlayNames on, number "03" and card name "Sweep" give "03-Sweep"; the
            // failed placeholder puts "00 CONVERSION FAILED " before that.
            var name = playCard.GAESettings.NumberPlayNames ? playNo + "-" + playCard.Name : playCard.Name;

            if (playCard.HasError)
            {
                play = new Play()
                {
                    Guid = Guid.NewGuid().ToString(),
                    Name = "00 CONVERSION FAILED " + name,
                    OFormation = new Formation()
                    {
                        UnitType = "Offense",
                    },
                    DFormation = new Formation()
                    {
                        UnitType = "Defense",
                    },
                    OPathData = new List<PathData>(),
                    DPathData = new List<PathData>(),
                    HashPosition = 0.0,
                    YardLine = 0.0,
                };
            }
            else
            {
                // Label mapping runs first because the by-player scale (OL spacing), QB stance and
                // route decorators all read PlayerPosition; the second argument is true for any
                // player not on the defense side.
                foreach (var player in playCard.Players)
                {
                    if (playCard.GAESettings.TryGetPositionForLabel(player.Text, player.Side != playCard.DefenseSide, out var result))
                    {
                        player.PlayerPosition = result;
                    }
                }

                var scale = CalculateScale(playCard.Players, playCard.GAESettings.ScaleTo, playCard.Bounds);
                var oCenter = playCard.Players.Where(x => x.Position == "Center").FirstOrDefault();

                // Midpoint of the card bounds, used only to measure how far off the middle the
                // center stands (hashDelta).
                var centerField = new Point((playCard.Bounds.Left + playCard.Bounds.Right) / 2, (playCard.Bounds.Top + playCard.Bounds.Bottom) / 2);

                var s = new ScaleTransform(scale.X, scale.Y);
                var scaledCenterField = s.Transform(centerField);
                var scaledOCenter = s.Transform(oCenter.Center);

                // Set to +1 for a bottom offense and -1 for a top one, so that after the flips
                // below the center lands one unit below the origin and the nearest defender one
                // unit above it.
                var translateQBCorrection = 1;
                // Card Y grows downward, so with the offense at the bottom the defender with the
                // largest Y is the one nearest the offense; for a top offense the smallest Y is
                // taken instead. Only players whose Type is Defense count here.
                Player closestDefense = playCard.Players
                    .Where(x => x.Type == PlayType.Defense)
                    .OrderByDescending(x => x.Center.Y)
                    .FirstOrDefault();

                if (playCard.OffenseSide == TeamSide.Top)
                {
                    translateQBCorrection = -1;

                    closestDefense = playCard.Players
                        .Where(x => x.Type == PlayType.Defense)
                        .OrderBy(x => x.Center.Y)
                        .FirstOrDefault();
                }

                TranslateTransform transFromZeroQB;
                if (closestDefense != null)
                {
                    var cd = s.Transform(closestDefense.Center);
                    // Moves the nearest defender to Y = -1 before the bottom-offense flip (+1
                    // after it), or straight to +1 for a top offense, and shifts X by the center
                    // like the offense. Example: bottom offense, defender at scaled Y 30 gives a
                    // shift of -31, so it lands at -1 and the flip makes it +1.
                    transFromZeroQB = new TranslateTransform(-scaledOCenter.X, -cd.Y - translateQBCorrection);
                }
                else
                {
                    // Without any Defense-type player the defense is only scaled and flipped, not
                    // moved.
                    transFromZeroQB = new TranslateTransform(0, 0);
                }

                // Puts the center at Y = -1 in both cases: for a bottom offense a center at scaled
                // Y 40 moves by -39 to +1 and the flip gives -1; for a top offense it moves to -1
                // and the X-only mirror leaves Y alone. Offense players thus end up at negative Y.
                var trans = new TranslateTransform(-scaledOCenter.X, -scaledOCenter.Y + translateQBCorrection);
                // Horizontal distance from the card's middle to the center in scaled units,
                // written as HashPosition: center at X 260, middle at 200 and scale 0.1 give 6.0.
                var hashDelta = scaledOCenter.X - scaledCenterField.X;

                // A TransformGroup applies its children in order: scale, then move, then flip, so
                // the translation values above are in scaled units.
                var offenseScaleTransform = new TransformGroup();
                offenseScaleTransform.Children.Add(s);
                offenseScaleTransform.Children.Add(trans);

                // A bottom offense is flipped vertically so the defense lies at positive Y; a top
                // offense already has it there and is mirrored left to right instead.
                if (playCard.OffenseSide == TeamSide.Bottom)
                {
                    offenseScaleTransform.Children.Add(new ScaleTransform(1.0, -1.0));
                }
                else
                {
                    offenseScaleTransform.Children.Add(new ScaleTransform(-1.0, 1.0));
                }

                // Same scale and flip as the offense but positioned from the nearest defender, so
                // the Y gap between center and nearest defender is always two units, whatever the
                // card shows.
                var defenseScaleTransform = new TransformGroup();
                defenseScaleTransform.Children.Add(s);
                defenseScaleTransform.Children.Add(transFromZeroQB);

                if (playCard.OffenseSide == TeamSide.Bottom)
                {
                    defenseScaleTransform.Children.Add(new ScaleTransform(1.0, -1.0));
                }
                else
                {
                    defenseScaleTransform.Children.Add(new ScaleTransform(-1.0, 1.0));
                }

                // Every player whose Side is not the offense side is treated as defense.
                var offenseTeam = playCard.Players.Where(x => x.Side == playCard.OffenseSide).ToList();
                var defenseTeam = playCard.Players.Where(x => x.Side != playCard.OffenseSide).ToList();

                // AdjustQBUnderCenter later sets the QB's stance from its exported position.
                var oqbStance = CalcQBStance(offenseTeam);

                var oformation = new Formation()
                {
                    Name = "Offense - " + name,
                    PlayerList = Export(offenseTeam, offenseScaleTransform, oqbStance),
                    UnitType = "Offense",
                };

                var dformation = new Formation()
                {
                    Name = "Defense - " + name,
                    PlayerList = Export(defenseTeam, defenseScaleTransform),
                    UnitType = "Defense",
                };

                // Routes get the scale and flip but no team translation; ExportRoutes adds a
                // per-player shift so each path is written relative to its player's center.
                var routeScaleTransform = new TransformGroup();
                routeScaleTransform.Children.Add(s);
                if (playCard.OffenseSide == TeamSide.Bottom)
                {
                    routeScaleTransform.Children.Add(new ScaleTransform(1.0, -1.0));
                }
                else
                {
                    routeScaleTransform.Children.Add(new ScaleTransform(-1.0, 1.0));
                }

                // Both calls return paths in team-list order plus pre-snap markers; the
                // dotted-line exclusion is passed for the defense only.
                var ondata = ExportRoutes(offenseTeam, routeScaleTransform, playCard.OffenseSide);
                var dndata = ExportRoutes(defenseTeam, routeScaleTransform, playCard.DefenseSide, playCard.GAESettings.ExcludeDefenseDottedLines);

                // Marker indexes are team-list positions, the same order Export uses for each
                // PlayerList Index.
                var prePlayData = ExportPrePlayData(ondata.Item2, dndata.Item2);

                // Runs after the offense list is exported because it reads, and may overwrite, the
                // QB's transformed position.
                AdjustQBUnderCenter(oformation.PlayerList);


                // YardLine is the card's yard line minus 50: a yard line of 35 gives -15.
                play = new Play()
                {
                    Name = name,
                    OFormation = oformation,
                    DFormation = dformation,
                    OPathData = ondata.Item1,
                    DPathData = dndata.Item1,
                    PrePlayData = prePlayData,
                    HashPosition = RoundPosition(hashDelta),
                    YardLine = playCard.Yardline - 50,
                };
            }

            return play;
        }

        /// <summary>
        /// Same conversion as ExportAsPlay without routes, returning offense and defense as
        /// separate formations. A team with no players adds nothing, so the list holds zero, one or
        /// two entries, and an error card gives one empty offense placeholder.
        /// </summary>
        private static List<Formation> ExportFormation(PlayCard playCard, string playNo)
        {
            var fmts = new List<Formation>();
            var name = playCard.GAESettings.NumberPlayNames ? playNo + "-" + playCard.Name : playCard.Name;

            if (playCard.HasError)
            {
                fmts.Add(new Formation()
                {
                    Guid = Guid.NewGuid().ToString(),
                    Name = "00 CONVERSION FAILED " + name,
                    PlayerList = new List<PlayerList>(),
                    UnitType = "Offense",
                });

                return fmts;
            }
            else
            {
                // Positions from labels are applied in place here too, before the scale and stance
                // read them.
                foreach (var player in playCard.Players)
                {
                    if (playCard.GAESettings.TryGetPositionForLabel(player.Text, player.Side != playCard.DefenseSide, out var result))
                    {
                        player.PlayerPosition = result;
                    }
                }

                // The transform setup repeats ExportAsPlay's steps, so a formation exported alone
                // gets the same coordinates it would have in a play.
                var scale = CalculateScale(playCard.Players, playCard.GAESettings.ScaleTo, playCard.Bounds);
                var oCenter = playCard.Players.Where(x => x.Position == "Center").FirstOrDefault();

                var centerField = new Point((playCard.Bounds.Left + playCard.Bounds.Right) / 2, (playCard.Bounds.Top + playCard.Bounds.Bottom) / 2);

                var s = new System.Windows.Media.ScaleTransform(scale.X, scale.Y);
                var scaledCenterField = s.Transform(centerField);
                var scaledOCenter = s.Transform(oCenter.Center);

                var translateQBCorrection = 1;
                Player closestDefense = playCard.Players
                    .Where(x => x.Type == PlayType.Defense)
                    .OrderByDescending(x => x.Center.Y)
                    .FirstOrDefault();

                if (playCard.OffenseSide == TeamSide.Top)
                {
                    translateQBCorrection = -1;

                    closestDefense = playCard.Players
                        .Where(x => x.Type == PlayType.Defense)
                        .OrderBy(x => x.Center.Y)
                        .FirstOrDefault();
                }

                System.Windows.Media.TranslateTransform transFromZeroQB;
                if (closestDefense != null)
                {
                    var cd = s.Transform(closestDefense.Center);
                    transFromZeroQB = new System.Windows.Media.TranslateTransform(-scaledOCenter.X, -cd.Y - translateQBCorrection);
                }
                else
                {
                    transFromZeroQB = new System.Windows.Media.TranslateTransform(0, 0);
                }

                var trans = new System.Windows.Media.TranslateTransform(-scaledOCenter.X, -scaledOCenter.Y + translateQBCorrection);

                var offenseScaleTransform = new System.Windows.Media.TransformGroup();
                offenseScaleTransform.Children.Add(s);
                offenseScaleTransform.Children.Add(trans);
                if (playCard.OffenseSide == TeamSide.Bottom)
                {
                    offenseScaleTransform.Children.Add(new System.Windows.Media.ScaleTransform(1.0, -1.0));
                }
                else
                {
                    offenseScaleTransform.Children.Add(new System.Windows.Media.ScaleTransform(-1.0, 1.0));
                }

                var defenseScaleTransform = new System.Windows.Media.TransformGroup();
                defenseScaleTransform.Children.Add(s);
                defenseScaleTransform.Children.Add(transFromZeroQB);
                if (playCard.OffenseSide == TeamSide.Bottom)
                {
                    defenseScaleTransform.Children.Add(new System.Windows.Media.ScaleTransform(1.0, -1.0));
                }
                else
                {
                    defenseScaleTransform.Children.Add(new System.Windows.Media.ScaleTransform(-1.0, 1.0));
                }

                var playerSplits = playCard.GetPlayerSplits();
                var offenseTeam = playCard.Players.Where(x => x.Side == playCard.OffenseSide).ToList();
                var defenseTeam = playCard.Players.Where(x => x.Side != playCard.OffenseSide).ToList();

                var oqbStance = CalcQBStance(offenseTeam);

                if (offenseTeam.Count > 0)
                {
                    var oformation = new Formation()
                    {
                        Name = "Offense - " + name,
                        PlayerList = Export(offenseTeam, offenseScaleTransform, oqbStance),
                        UnitType = "Offense",
                    };

                    // A QB close to the line is snapped under the center, as for plays.
                    AdjustQBUnderCenter(oformation.PlayerList);

                    fmts.Add(oformation);
                }

                if (defenseTeam.Count > 0)
                {
                    var dformation = new Formation()
                    {
                        Name = "Defense - " + name,
                        PlayerList = Export(defenseTeam, defenseScaleTransform),
                        UnitType = "Defense",
                    };

                    fmts.Add(dformation);
                }

                return fmts;
            }
        }

        /// <summary>
        /// Finds the first entry of Type "QB". One shallower than Y = -2.5 (the center sits at -1)
        /// is moved to (0, -1.9) and marked UnderCenter; a deeper one keeps its position and is
        /// marked Shotgun. Example: Y -2.0 is snapped, Y -5.0 stays.
        /// </summary>
        private static void AdjustQBUnderCenter(List<PlayerList> playerList)
        {
            var qb = playerList.Where(x => x.Type == "QB").FirstOrDefault();
            if (qb != null)
            {
                if (qb.Position.Y > -2.5)
                {
                    qb.StanceName = "UnderCenter";
                    qb.Position = new Position() { X = 0, Y = -1.9 };
                }
                else
                {
                    qb.StanceName = "Shotgun";
                }
            }
        }

        /// <summary>
        /// Only the first offense pre-snap marker is kept, while every defense marker becomes its
        /// own entry; with both lists empty the returned object keeps its defaults.
        /// </summary>
        private static PrePlayData ExportPrePlayData(List<PreSnap> offense, List<PreSnap> defense)
        {
            PrePlayData prePlayData = new PrePlayData();
            if (offense.Count > 0 || defense.Count > 0)
            {
                var o = offense.FirstOrDefault();
                if (o != null)
                {
                    prePlayData.OffensePreplayIndex = o.Index;
                    prePlayData.OffensePreplaySegmentEnd = o.EndSegment;
                }

                prePlayData.DefensePreplayData = defense.Select(x => new DefensePreplayData
                {
                    DefenseIndex = x.Index,
                    DefenseSegementEnd = x.EndSegment
                }).ToList();
            }

            return prePlayData;
        }

        /// <summary>
        /// The QB counts as under center when it is less than 1.2 times the center-to-right-guard
        /// gap behind the center. With a gap of 20 and the QB 15 back, 15 &lt; 24 gives
        /// UnderCenter. A missing QB, Center or RightGuard gives no stance.
        /// </summary>
        private static string CalcQBStance(List<Player> offensePlayers)
        {
            var qb = offensePlayers.Where(x => x.PlayerPosition == PlayerPositionType.QB).FirstOrDefault();
            var c = offensePlayers.Where(x => x.Position == "Center").FirstOrDefault();
            var g = offensePlayers.Where(x => x.Position == "RightGuard").FirstOrDefault();
            if (qb == null || c == null || g == null)
            {
                return null;
            }
            // Only absolute distances are used, so the result is the same whichever side the
            // offense is drawn on.
            var offsetX = Math.Abs(c.Center.X - g.Center.X) * 1.2;
            var offsetY = Math.Abs(c.Center.Y - qb.Center.Y);

            return offsetY < offsetX ? "UnderCenter" : "Shotgun";
        }

        /// <summary>
        /// Produces one PathData per player in list order, empty for players without routes, so
        /// path indices match formation indices; Item2 holds the pre-snap markers. Each path
        /// segment becomes one or more SegmentLists whose points are in export units relative to
        /// the player's center.
        /// </summary>
        private static Tuple<List<PathData>, List<PreSnap>> ExportRoutes(List<Player> players, Transform scaleTransform, TeamSide side, bool excludeDefenseDottedLines = false)
        {
            var pathData = new List<PathData>();
            var preSetPlays = new List<PreSnap>();
            var index = -1;
            foreach (var player in players)
            {
                var segments = new List<SegmentList>();
                PreSnap play = null;
                index++;
                if (player.Routes.Count() > 0)
                {
                    var trans = new TranslateTransform(-player.Center.X, -player.Center.Y);
                    var t = new TransformGroup();
                    var segIndex = -1;

                    // Alignment is measured on the first route only and then applied to every
                    // route of the player.
                    var route = player.Routes.First();

                    var segment = route.Segments.FirstOrDefault();
                    if (segment != null)
                    {
                        var p = segment.PathPoints.FirstOrDefault();
                        // When the first path point differs from route.Start, every point is
                        // shifted by Start minus that point so the path begins at the drawn start:
                        // Start (100, 200) and first point (104, 198) give a shift of (-4, +2). t
                        // is still empty here, so both Transform calls return the points
                        // unchanged.
                        if (route.Start != p)
                        {
                            var t1 = t.Transform(route.Start);
                            var t2 = t.Transform(p);
                            var t3 = new TranslateTransform(t1.X - t2.X, t1.Y - t2.Y);
                            t.Children.Add(t3);
                        }
                    }

                    // Order matters: alignment shift, then the player's center to the origin, then
                    // the team scale and flip.
                    t.Children.Add(trans);
                    t.Children.Add(scaleTransform);
                    foreach (var route1 in player.Routes)
                    {
                        // idx numbers SegmentLists within one route and restarts at 0 for each
                        // route; segIndex counts every SegmentList of the player across all routes
                        // and feeds PreSnap.EndSegment.
                        var idx = 0;
                        var first = true;
                        foreach (var routeSeg in route1.Segments)
                        {
                            // The first segment of a route is never dropped as a post-snap option;
                            // later PostSnapOption segments are left out.
                            var isPostSnapOption = !first && routeSeg.RouteType == RouteType.PostSnapOption;
                            first = false;
                            // Dashed post-snap segments are dropped only when the flag is set,
                            // which ExportAsPlay does for the defense alone.
                            var hideDefense2ndWRDottedLine = (routeSeg.IsDashed && routeSeg.RouteType == RouteType.PostSnap) && excludeDefenseDottedLines;
                            var skip = hideDefense2ndWRDottedLine || isPostSnapOption;
                            if (!skip)
                            {
                                // One decorator is computed per route segment and cloned for each
                                // SegmentList, so each copy carries its own SegmentIndex.
                                var decorator = CalculateDecorator(player, routeSeg, side);
                                foreach (var pathSegment in routeSeg.PathSegments)
                                {
                                    var positionList = pathSegment.Points.Select(p => t.Transform(p));

                                    // A path segment with more than 100 points is split into
                                    // chunks of up to 100 that share their joining point: points
                                    // 0-99, 99-198 and 198-297. With 150 points the chunks are
                                    // 0-99 and 99-149, and the empty third one is skipped. Points
                                    // past index 297 are not written.
                                    if (positionList.Count() > 100)
                                    {
                                        decorator = CloneDecorator(decorator, idx);
                                        segments.Add(new SegmentList()
                                        {
                                            PositionList = positionList.Take(100).Select(p => new PositionList() { X = RoundPosition(p.X), Y = RoundPosition(p.Y) }).ToList(),
                                            Decorator = decorator
                                        });
                                        idx++;
                                        segIndex++;
                                        decorator = CloneDecorator(decorator, idx);
                                        segments.Add(new SegmentList()
                                        {
                                            PositionList = positionList.Skip(99).Take(100).Select(p => new PositionList() { X = RoundPosition(p.X), Y = RoundPosition(p.Y) }).ToList(),
                                            Decorator = decorator
                                        });
                                        idx++;
                                        segIndex++;

                                        var pl = positionList.Skip(198).Take(100).Select(p => new PositionList() { X = RoundPosition(p.X), Y = RoundPosition(p.Y) }).ToList();
                                        if (pl.Count() > 0)
                                        {
                                            decorator = CloneDecorator(decorator, idx);
                                            segments.Add(new SegmentList()
                                            {
                                                PositionList = pl,
                                                Decorator = decorator
                                            });
                                            idx++;
                                            segIndex++;
                                        }
                                    }
                                    else
                                    {
                                        decorator = CloneDecorator(decorator, idx);
                                        segments.Add(new SegmentList()
                                        {
                                            PositionList = positionList.Select(p => new PositionList() { X = RoundPosition(p.X), Y = RoundPosition(p.Y) }).ToList(),
                                            Decorator = decorator
                                        });
                                        idx++;
                                        segIndex++;
                                    }
                                }
                            }

                            // Pre-snap segments are never skipped, so each adds a marker;
                            // EndSegment is the running segIndex, the last SegmentList written for
                            // this player so far, or -1 if none yet.
                            if (routeSeg.RouteType == RouteType.PreSnap)
                            {
                                play = new PreSnap()
                                {
                                    Index = index
                                };
                                play.EndSegment = segIndex;

                                preSetPlays.Add(play);
                            }
                        }
                    }
                }

                // Added even for players without routes, which keeps path and player indices
                // aligned.
                pathData.Add(new PathData() { SegmentList = segments });
            }

            return new Tuple<List<PathData>, List<PreSnap>>(pathData, preSetPlays);
        }

        /// <summary>
        /// Math.Round to 4 places, sending exact midpoints to the even digit by default: 1.23456
        /// becomes 1.2346.
        /// </summary>
        private static double RoundPosition(double position)
        {
            return Math.Round(position, 4);
        }

        /// <summary>
        /// Copies movement and speed with a new SegmentIndex, so each SegmentList gets its own
        /// decorator object.
        /// </summary>
        private static Decorator CloneDecorator(Decorator decorator, int idx)
        {
            return new Decorator()
            {
                SegmentIndex = idx,
                MovementType = decorator.MovementType,
                Speed = decorator.Speed
            };
        }

        /// <summary>
        /// Chooses movement type and speed from the player's position and the segment's shape in
        /// card coordinates. A segment without Bounds, or a position not listed below, gets a new
        /// Decorator left unchanged. When Bounds is set, PathPoints must hold at least one point.
        /// </summary>
        private static Decorator CalculateDecorator(Player player, RouteSegment routeSegment, TeamSide side)
        {
            Decorator decorator = new Decorator();

            var boundsTemp = routeSegment.Bounds;
            if (boundsTemp.HasValue)
            {
                var bounds = boundsTemp.Value;
                var fieldMovement = CalculateFieldMovement(routeSegment.PathPoints[0], bounds, side);
                var slidelineMovement = CalculateSidelineMovement(routeSegment.PathPoints[0], bounds, side);
                // The angle runs from the first to the last path point: 0 degrees is sideways
                // across the card, 90 straight up or down it.
                var routeAngle = CalculateRouteAngle(routeSegment.PathPoints[0], routeSegment.PathPoints.LastOrDefault());

                switch (player.PlayerPosition)
                {
                    case PlayerPositionType.QB:
                        decorator.MovementType = fieldMovement == FieldMovement.Back ? MovementTypes.PassDrop : MovementTypes.DownPath;
                        decorator.Speed = Speeds.ThreeQuarters;
                        break;

                    case PlayerPositionType.OL:
                        // Above 65 degrees counts as mostly vertical: a move of 3 across and 10
                        // down gives about 73 degrees.
                        if (routeAngle > 65)
                            decorator.MovementType = fieldMovement == FieldMovement.Back ? MovementTypes.PassBlock : MovementTypes.DriveBlock;
                        else
                            decorator.MovementType = MovementTypes.DownPath;

                        decorator.Speed = Speeds.Full;
                        break;

                    case PlayerPositionType.RB:
                    case PlayerPositionType.TE:
                    case PlayerPositionType.WR:
                        // Backs, tight ends and receivers ignore direction; only a Block line end
                        // makes them block.
                        if (routeSegment.EndType == LineEndType.Block)
                        {
                            decorator.MovementType = MovementTypes.DriveBlock;
                        }
                        else
                        {
                            decorator.MovementType = MovementTypes.DownPath;
                        }
                        decorator.Speed = Speeds.Full;
                        break;

                    case PlayerPositionType.DL:
                    case PlayerPositionType.LB:
                    case PlayerPositionType.DB:
                        // Defenders moving forward run the path; moving back they backpedal when
                        // steep and strafe otherwise. The strafe side is mirrored for a top team,
                        // and a None sideline movement gives StrafeRight at the bottom and
                        // StrafeLeft at the top.
                        if (fieldMovement == FieldMovement.Back)
                        {
                            if (routeAngle > 65)
                            {
                                decorator.MovementType = MovementTypes.Backpedal;
                            }
                            else
                            {
                                if (side == TeamSide.Bottom)
                                {
                                    decorator.MovementType = slidelineMovement == SlidelineMovement.Left ? MovementTypes.StrafeLeft : MovementTypes.StrafeRight;
                                }
                                else
                                {
                                    decorator.MovementType = slidelineMovement == SlidelineMovement.Left ? MovementTypes.StrafeRight : MovementTypes.StrafeLeft;
                                }
                            }
                        }
                        else
                        {
                            decorator.MovementType = MovementTypes.DownPath;
                        }
                        decorator.Speed = Speeds.Full;
                        break;
                }
            }

            return decorator;
        }

        /// <summary>
        /// Angle of the line between two points measured from the horizontal, between 0 and 90
        /// degrees because both legs are absolute; equal points give 0.
        /// </summary>
        private static double CalculateRouteAngle(Point point1, Point point2)
        {
            var opposite = Math.Abs(point1.X - point2.X);
            var adjacent = Math.Abs(point1.Y - point2.Y);
            var rads = Math.Atan2(adjacent, opposite);
            var degrees = rads * (180.0 / Math.PI);

            return degrees;
        }

        /// <summary>
        /// dt and db are the distances from the start to the bounds' top and bottom. When
        /// IsSimilar, called with 1, judges them alike the segment counts as Back. Otherwise a
        /// Bottom team goes Back when the path extends downward (start nearer the top), a Top team
        /// when it extends upward, and any other case is Forward. Example: Bottom team, start Y
        /// 100, bounds 100 to 140 give dt 0 and db 40, so Back.
        /// </summary>
        private static FieldMovement CalculateFieldMovement(Point start, Rect routeBounds, TeamSide side)
        {
            FieldMovement fieldMovement = FieldMovement.Forward;

            var dt = Math.Abs(start.Y - routeBounds.Top);
            var db = Math.Abs(start.Y - routeBounds.Bottom);

            var isSimilar = GeometryExtensions.IsSimilar(dt, db, 1);
            if (isSimilar)
            {
                fieldMovement = FieldMovement.Back;
            }
            else
            {
                switch (side)
                {
                    case TeamSide.Bottom:
                        if (db > dt)
                        {
                            fieldMovement = FieldMovement.Back;
                        }
                        break;

                    case TeamSide.Top:
                        if (db < dt)
                        {
                            fieldMovement = FieldMovement.Back;
                        }
                        break;
                }
            }

            return fieldMovement;
        }

        /// <summary>
        /// Left when the start is farther from the bounds' left edge than from the right, meaning
        /// the path extends leftward, and Right the other way. Start X 150 with bounds 100 to 160
        /// gives 50 against 10, so Left.
        /// </summary>
        private static SlidelineMovement CalculateSidelineMovement(Point start, Rect routeBounds, TeamSide side)
        {
            SlidelineMovement slidelineMovement = SlidelineMovement.None;

            var dt = Math.Abs(start.X - routeBounds.Left);
            var db = Math.Abs(start.X - routeBounds.Right);

            var isSimilar = GeometryExtensions.IsSimilar(dt, db, 1);
            if (!isSimilar)
            {
                if (dt > db)
                {
                    slidelineMovement = SlidelineMovement.Left;
                }
                else
                {
                    slidelineMovement = SlidelineMovement.Right;
                }
            }

            return slidelineMovement;
        }

        /// <summary>
        /// Converts a team to PlayerList entries whose Index is the list position, so they line up
        /// with the PathData order from ExportRoutes; every DL gets a three-point stance name and
        /// other players none.
        /// </summary>
        private static List<PlayerList> Export(List<Player> players, Transform transform, string qbStance = null)
        {
            var playerLists = new List<PlayerList>();

            for (int i = 0; i < players.Count; i++)
            {
                var player = players[i];
                string stanceName = null;
                if (player.PlayerPosition == PlayerPositionType.DL)
                    stanceName = "ThreePoint_LeftFoot_RightHand";

                playerLists.Add(new PlayerList()
                {
                    Index = i,
                    Label = CleanLabel(player.Text),
                    Type = player.PlayerPosition.ToString(),
                    Position = Export(transform.Transform(player.Center)),
                    StanceName = stanceName
                });
            }

            return playerLists;
        }

        /// <summary>
        /// Shortens labels: purely alphanumeric text keeps its first two characters ("WR1" becomes
        /// "WR"), four single symbols get fixed replacements, and any other text becomes "NS". Null
        /// or empty text is returned unchanged.
        /// </summary>
        private static string CleanLabel(string text)
        {
            var result = text;

            if (!string.IsNullOrEmpty(text))
            {
                if (Regex.IsMatch(text, "^[a-zA-Z0-9]*$"))
                {
                    if (text.Length > 2)
                    {
                        result = text.Substring(0, 2);
                    }
                }
                else
                {
                    switch (text)
                    {
                        case "$":
                            result = "5";
                            break;
                        case "#":
                            result = "No";
                            break;
                        case "+":
                            result = "Pl";
                            break;
                        case "-":
                            result = "Mi";
                            break;
                        default:
                            result = "NS";
                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Rounds both coordinates to 4 places through RoundPosition.
        /// </summary>
        private static Position Export(Point position)
        {
            return new Position() { X = RoundPosition(position.X), Y = RoundPosition(position.Y) };
        }

        /// <summary>
        /// Turns a card's drill notes into drill items that share one new group Guid per card,
        /// keeping that card's notes and play references together. Note items carry their text, and
        /// other items reference the exported play by its Guid. A null note list gives no items.
        /// </summary>
        private static List<DrillItem> ExportAsDrill(PlayCard playCard, string playId)
        {
            var drillItems = new List<DrillItem>();

            if (playCard.GAEDrillNotes != null)
            {
                var note_guid = Guid.NewGuid().ToString();
                foreach (var drillNote in playCard.GAEDrillNotes)
                {
                    if (drillNote.IsNote)
                    {
                        drillItems.Add(new DrillItem()
                        {
                            GroupGuid = note_guid,
                            Note = drillNote.Note
                        });
                    }
                    else
                    {
                        drillItems.Add(new DrillItem()
                        {
                            GroupGuid = note_guid,
                            Guid = playId,
                        });
                    }
                }
            }

            return drillItems;
        }
    }
}
