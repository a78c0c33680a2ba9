/*
 * Converts a set of parsed play cards into one JSON playbook file, either as full plays
 * (formations, routes, pre-snap data) or as bare formations, plus optional drills and one huddle
 * per play. Export loops over the cards and hands each one to ExportAsPlay or ExportFormation.
 * Those methods set each player's position type, build WPF scale, translate and flip transforms
 * that put the Center near the origin, and run player centers and route points through them.
 * ExportRoutes and CalculateDecorator turn route geometry into capped point lists with movement
 * hints. The collected parts are serialized with System.Text.Json.
 */
using MileNor.Core;
using MileNor.Core.PlayParser;
using MileNor.Core.RenlaNo;
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Models.PlayParser;
using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using StandardFieldTypes = MileNor.Core.Models.StandardFieldTypes;
using PathSegment = MileNor.Integrations.Core.Models.PlayParser.XamlGeometry.PathSegment;

namespace MileNor.Integrations.Core.Models.GoArmyEdge
{
    /// <summary>
    /// All members are static and keep no state between calls; every transform and list is built
    /// fresh for each card.
    /// </summary>
    public static class ExportToGoArmyEdge
    {
        /// <summary>
        /// Used as the field width in the exported space; a scale factor comes from dividing it by
        /// the card's drawn width.
        /// </summary>
        private const double SCRIMMAGE_WIDTH = 53.333333333333336;
        /// <summary>
        /// Target distance in exported units between neighbouring offensive linemen, used when
        /// scaling by line spacing.
        /// </summary>
        private const double SPACE_BETWEEN_OLINEMEN = 1.5;
        /// <summary>
        /// Upper limit on the points in one exported SegmentList; longer path segments are cut into
        /// several lists of this size.
        /// </summary>
        private const int SEGMENT_POSITION_COUNT = 100;

        /// <summary>
        /// Whether a route segment heads away from the line of scrimmage (Back) or toward it
        /// (Forward), judged in card coordinates.
        /// </summary>
        private enum FieldMovement
        {
            Back,
            Forward
        }

        /// <summary>
        /// Which way a segment extends sideways from its start point; None when both sides are
        /// about equally far.
        /// </summary>
        private enum SlidelineMovement
        {
            None,
            Left,
            Right
        }

        /// <summary>
        /// Records a player's pre-snap motion: Index is the player's place in the list given to
        /// ExportRoutes, which matches PathData order and PlayerList.Index, and EndSegment is that
        /// player's last segment index at that point.
        /// </summary>
        private class PreSnap
        {
            public int Index { get; set; }
            public int EndSegment { get; set; }
        }

        /// <summary>
        /// Returns the written file path, or "None" when playCards is null, in which case nothing
        /// is written. The settings object supplies the export folder, the section type, and the
        /// field and drill options. An empty sequence still writes a playbook with empty lists and
        /// FieldType 0.
        /// </summary>
        public static string Export(IEnumerable<PlayCard> playCards, string name, GAESettings settings)
        {
            int? fieldType = null;
            List<DrillItem> drillList = new List<DrillItem>();
            SettingsData gaeSettings = new SettingsData();

            if (playCards != null)
            {
                // An existing file with the same name is replaced by File.WriteAllText below.
                string fileName = Path.Combine(settings.ExportFolder, name + ".json");
                List<Play> plays = new List<Play>();
                List<Formation> formations = new List<Formation>();
                // Zero-pads play numbers to the digit count of the card total, e.g. 120 cards
                // gives "D3", so card 7 becomes "007". Count() enumerates the sequence once before
                // the loop.
                string playFormat = $"D{playCards.Count().ToString().Length}";
                int index = 0;
                foreach (PlayCard playCard in playCards)
                {
                    Play play = null;
                    index++;

                    // Any section other than Plays or Formations adds nothing for the card and
                    // leaves play null.
                    switch (settings.ExportSection)
                    {
                        case PlaybookSectionType.Plays:
                            play = ExportAsPlay(playCard, index.ToString(playFormat), settings);
                            plays.Add(play);
                            break;
                        case PlaybookSectionType.Formations:
                            var newFormations = ExportFormation(playCard, index.ToString(playFormat), settings);
                            formations.AddRange(newFormations);
                            break;
                    }

                    // Drills can only come from the Plays section, because play is set only there.
                    if (play != null &&
                        settings.ExportDrills)
                    {
                        drillList.AddRange(ExportAsDrill(playCard, play.Guid));
                    }

                    // Field type and drill settings come from the shared settings, not from the
                    // card. If ExportFieldType returns null, fieldType stays empty and this block
                    // runs again for every card with the same result.
                    if (!fieldType.HasValue)
                    {
                        fieldType = ExportFieldType(settings.FieldType);
                        gaeSettings = ExportSettingsDataType(settings);
                    }
                }

                List<Drill> drills = new List<Drill>();
                // All drill items from all cards go into a single Drill named after the playbook.
                if (drillList.Count > 0)
                {
                    Drill drill = new Drill()
                    {
                        Name = name,
                        DrillItems = drillList,
                        SettingsData = gaeSettings
                    };
                    drills.Add(drill);
                }

                List<Huddle> huddles = new List<Huddle>();
                // One huddle per exported play, built from that play's offensive formation.
                foreach (var play in plays)
                {
                    var huddleFormation = play.OFormation;
                    List<PlayerList> playerListHuddle = new List<PlayerList>();
                    // Takes the first offensive players in formation order, up to the 11 fixed
                    // huddle spots; any extra players get no huddle entry.
                    for (int i = 0, length = Math.Min(defaultHuddlePosition.Length, huddleFormation.PlayerList.Count); i < length; i++)
                    {
                        PlayerList player = new PlayerList()
                        {
                            Index = i,
                            Label = huddleFormation.PlayerList[i].Label,
                            Position = defaultHuddlePosition[i],
                            Type = huddleFormation.PlayerList[i].Type
                        };
                        playerListHuddle.Add(player);
                    }

                    // Focus point and unit type are fixed values and do not depend on the play.
                    huddles.Add(new Huddle()
                    {
                        Name = play.Name,
                        PlayerList = playerListHuddle,
                        UnitType = "Offense",
                        FocusPoint = new FocusPoint() { X = 0.0, Y = -10.0 },
                        FocusLineDistance = 0.0,
                        IsFocusPoint = true,
                    });
                }

                PlayBook playBook = new PlayBook()
                {
                    Plays = plays,
                    Formations = formations,
                    Drills = drills,
                    Huddles = huddles,
                    ParentData = new List<ParentData>()
                    {
                        new ParentData()
                        {
                            // An unmapped field type is written as 0, the same value HighSchool
                            // and CFL get.
                            Name = name,
                            FieldType = fieldType.HasValue ? fieldType.Value : 0
                        }
                    }
                };

                // The playbook is written indented in one call, only after every card has been
                // processed.
                File.WriteAllText(fileName, JsonSerializer.Serialize<PlayBook>(playBook, new JsonSerializerOptions { WriteIndented = true }));

                return fileName;
            }
            else return "None";
        }

        /// <summary>
        /// Copies the drill playback options one to one from the export settings into the
        /// serialized settings object.
        /// </summary>
        private static SettingsData ExportSettingsDataType(GAESettings gaeSettings)
        {
            return new SettingsData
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
        /// Maps the app's field types to the exported numeric code; HighSchool and CFL share 0, and
        /// any other type gives null.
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
        /// Returns the x and y scale factors as a Point. ByField maps the card's width to
        /// SCRIMMAGE_WIDTH. Otherwise the average gap between OL players is scaled to
        /// SPACE_BETWEEN_OLINEMEN, with y stretched 1.4 times x.
        /// </summary>
        private static Point CalculateScale(IEnumerable<Player> players, ExportScaleType scaleType, Rect bounds)
        {
            double xScale = 1.0;
            double yScale = 1.0;

            // Example: a card 400 units wide gives both factors 53.333/400 ≈ 0.1333.
            if (scaleType == ExportScaleType.ByField)
            {
                double fieldWidth = SCRIMMAGE_WIDTH;
                xScale = yScale = fieldWidth / bounds.Width;
            }
            else
            {
                // Only OL players count as spacing samples, taken from left to right (the parser
                // lists them Center, guards, tackles); lastX follows the previous lineman, so each
                // later lineman adds its distance from its neighbour.
                double lastX = -1;
                int counter = 0;
                double splitTotal = 0;
                foreach (Player player in players.Where(x => x.PlayerPosition == PlayerPositionType.OL).OrderBy(x => x.Center.X))
                {
                    counter++;
                    if (lastX >= 0)
                    {
                        splitTotal += Math.Abs(player.Center.X - lastX);
                        lastX = player.Center.X;
                    }
                    else
                    {
                        lastX = player.Center.X;
                    }
                }
                // With fewer than two OL players no spacing can be measured, so the field width
                // is used instead.
                if (counter > 1)
                {
                    // Example: OL at x = 10, 20 and 30 gives splitTotal 20 and counter 3, so the
                    // spacing is 10, xScale = 1.5/10 = 0.15 and yScale = 0.21.
                    double specifiedSpacing = splitTotal / (counter - 1);

                    xScale = SPACE_BETWEEN_OLINEMEN / specifiedSpacing;

                    yScale = 1.4 * xScale;
                }
                else
                {
                    xScale = yScale = SCRIMMAGE_WIDTH / bounds.Width;
                }
            }

            Point scaleFactors = new Point(xScale, yScale);
            return scaleFactors;
        }

        /// <summary>
        /// Builds one Play from a card. It depends on positions being set first, on a player whose
        /// Position is "Center", and on card Y growing downward. The result puts the Center at (0,
        /// -1), moves the nearest defender to y = +1, and makes routes relative to each player.
        /// </summary>
        private static Play ExportAsPlay(PlayCard playCard, string playNo, GAESettings settings)
        {
            string playName = settings.NumberPlayNames ? playNo + "-" + playCard.Name : playCard.Name;
            // A card with a parse error becomes a placeholder play with empty formations and
            // paths, so its number and name still show up in the playbook.
            if (playCard.HasError)
            {
                Play play = new Play()
                {
                    Guid = Guid.NewGuid().ToString(),
                    Name = "00 CONVERSION FAILED " + playName,
                    OFormation = new Formation() { UnitType = "Offense" },
                    DFormation = new Formation() { UnitType = "Defense" },
                    OPathData = new List<PathData>(),
                    DPathData = new List<PathData>(),
                    HashPosition = 0.0,
                    YardLine = 0.0,
                };

                return play;
            }

            // Position types must be set before CalculateScale, which counts OL players, and
            // before CalcQBStance, Export and CalculateDecorator, which read PlayerPosition. The
            // boolean passed is true for every player not on the defense side.
            foreach (Player player in playCard.Players)
            {
                if (settings.TryGetPositionForLabel(player.Text, player.Side != playCard.DefenseSide, out PlayerPositionType foundPosition))
                {
                    player.PlayerPosition = foundPosition;
                }
            }

            Point scaleFactors = CalculateScale(playCard.Players, settings.ScaleTo, playCard.Bounds);
            // The Center is the anchor for all offensive placement, and its scaled X also gives
            // the hash position.
            Player center = playCard.Players.Where(x => x.Position == "Center").FirstOrDefault();

            Point playCenter = new Point((playCard.Bounds.Left + playCard.Bounds.Right) / 2, (playCard.Bounds.Top + playCard.Bounds.Bottom) / 2);
            ScaleTransform scaleTransform = new ScaleTransform(scaleFactors.X, scaleFactors.Y);
            Point scaledPlayCenter = scaleTransform.Transform(playCenter);
            Point scaledShiftCenter = scaleTransform.Transform(center.Center);

            // scrimmagePlus1 is the one-unit gap kept between the line and the nearest defender.
            // Its sign and the defender picked depend on which side of the card the offense is on.
            int scrimmagePlus1 = 1;
            Player topLeftDefensePlayer = playCard.Players
                .Where(x => x.Type == PlayType.Defense)
                .OrderByDescending(x => x.Center.Y)
                .FirstOrDefault();
            // With offense at the top, the defence sits below it, so the defender with the
            // smallest Y is the one nearest the line.
            if (playCard.OffenseSide == TeamSide.Top)
            {
                scrimmagePlus1 = -1;
                topLeftDefensePlayer = playCard.Players
                    .Where(x => x.Type == PlayType.Defense)
                    .OrderBy(x => x.Center.Y)
                    .FirstOrDefault();
            }

            TranslateTransform scrimmagePlusOneTransform;
            // Trace with offense at the bottom: that defender's scaled Y is D, the translate maps
            // it to D - D - 1 = -1, and the later ScaleTransform(1, -1) flips it to +1. With
            // offense at the top it maps to +1 and only X is mirrored, so the nearest defender
            // ends at y = +1 in both cases.
            if (topLeftDefensePlayer != null)
            {
                Point scaledScrimmagePlus1 = scaleTransform.Transform(topLeftDefensePlayer.Center);
                scrimmagePlusOneTransform = new TranslateTransform(-scaledShiftCenter.X, -scaledScrimmagePlus1.Y - scrimmagePlus1);
            }
            else
            {
                scrimmagePlusOneTransform = new TranslateTransform(0, 0);
            }

            // Puts the Center at x = 0, and after the flip at y = -1 for either offense side. With
            // offense at the bottom, C - C + 1 = 1 is flipped to -1; with offense at the top, C -
            // C - 1 = -1 stays.
            TranslateTransform yardLineTransform = new TranslateTransform(-scaledShiftCenter.X, -scaledShiftCenter.Y + scrimmagePlus1);

            // The Center's sideways offset from the middle of the card, in scaled units, exported
            // as HashPosition.
            double reverseShift = scaledShiftCenter.X - scaledPlayCenter.X;

            // Transform groups apply their children in order: scale first, then shift, then flip.
            TransformGroup offenseTransform = new TransformGroup();
            offenseTransform.Children.Add(scaleTransform);
            offenseTransform.Children.Add(scrimmagePlusOneTransform);
            if (playCard.OffenseSide == TeamSide.Bottom)
            {
                offenseTransform.Children.Add(new ScaleTransform(1, -1));
            }
            else
            {
                offenseTransform.Children.Add(new ScaleTransform(-1, 1));
            }

            TransformGroup defenseTransform = new TransformGroup();
            defenseTransform.Children.Add(scaleTransform);
            defenseTransform.Children.Add(yardLineTransform);
            if (playCard.OffenseSide == TeamSide.Bottom)
            {
                defenseTransform.Children.Add(new ScaleTransform(1, -1));
            }
            else
            {
                defenseTransform.Children.Add(new ScaleTransform(-1, 1));
            }

            // Players whose Side differs from OffenseSide, including any with no side, all count
            // as defense.
            var offensePlayers = playCard.Players.Where(x => x.Side == playCard.OffenseSide).ToList();
            var defensePlayers = playCard.Players.Where(x => x.Side != playCard.OffenseSide).ToList();

            string qbStance = CalcQBStance(offensePlayers);

            Formation offense = new Formation()
            {
                Name = "Offense - " + playName,
                PlayerList = Export(offensePlayers, defenseTransform, qbStance),
                UnitType = "Offense",
            };

            Formation defense = new Formation()
            {
                Name = "Defense - " + playName,
                PlayerList = Export(defensePlayers, offenseTransform),
                UnitType = "Defense",
            };

            // Routes get scale and flip only. ExportRoutes adds the shift to each player's own
            // center, so route points come out relative to the player.
            TransformGroup routeTransforms = new TransformGroup();
            routeTransforms.Children.Add(scaleTransform);
            if (playCard.OffenseSide == TeamSide.Bottom)
            {
                routeTransforms.Children.Add(new ScaleTransform(1, -1));
            }
            else
            {
                routeTransforms.Children.Add(new ScaleTransform(-1, 1));
            }

            var offenseExport = ExportRoutes(offensePlayers, routeTransforms, playCard.OffenseSide);
            // The exclude flag is passed only for the defense, so offensive dashed post-snap
            // segments are always exported.
            var defenseExport = ExportRoutes(defensePlayers, routeTransforms, playCard.DefenseSide, settings.ExcludeDefenseDottedLines);

            // Only the pre-snap lists from the two route exports feed PrePlayData.
            PrePlayData prePlayData = ExportPrePlayData(offenseExport.Item2, defenseExport.Item2);

            // Runs after the formation is built, because it edits the already transformed QB
            // position.
            AdjustQBUnderCenter(offense.PlayerList);

            // YardLine moves the card's yard line so that 50 becomes 0, e.g. 35 gives -15.
            // HashPosition is reverseShift rounded to 4 decimals.
            Play result = new Play()
            {
                Name = playName,
                OFormation = offense,
                DFormation = defense,
                OPathData = offenseExport.Item1,
                DPathData = defenseExport.Item1,
                PrePlayData = prePlayData,
                HashPosition = RoundPosition(reverseShift),
                YardLine = playCard.Yardline - 50,
            };
            return result;
        }

        /// <summary>
        /// Same placement as ExportAsPlay, but it returns up to two formations (offense and
        /// defense) and no routes. A side with no players is left out of the list.
        /// </summary>
        private static List<Formation> ExportFormation(PlayCard playCard, string playNo, GAESettings settings)
        {
            List<Formation> result = new List<Formation>();
            string playName = settings.NumberPlayNames ? playNo + "-" + playCard.Name : playCard.Name;
            // A failed card gives one empty offensive formation whose name marks the failure.
            if (playCard.HasError)
            {
                result.Add(new Formation()
                {
                    Guid = Guid.NewGuid().ToString(),
                    Name = "00 CONVERSION FAILED " + playName,
                    PlayerList = new List<PlayerList>(),
                    UnitType = "Offense",
                });

                return result;
            }

            foreach (Player player in playCard.Players)
            {
                if (settings.TryGetPositionForLabel(player.Text, player.Side != playCard.DefenseSide, out PlayerPositionType foundPosition))
                {
                    player.PlayerPosition = foundPosition;
                }
            }

            Point scaleFactors = CalculateScale(playCard.Players, settings.ScaleTo, playCard.Bounds);
            Player center = playCard.Players.Where(x => x.Position == "Center").FirstOrDefault();

            Point playCenter = new Point((playCard.Bounds.Left + playCard.Bounds.Right) / 2, (playCard.Bounds.Top + playCard.Bounds.Bottom) / 2);
            ScaleTransform scaleTransform = new ScaleTransform(scaleFactors.X, scaleFactors.Y);
            Point scaledPlayCenter = scaleTransform.Transform(playCenter);
            // Unlike ExportAsPlay, a card without a Center falls back to the middle of the card as
            // the anchor.
            Point scaledShiftCenter = center != null ? scaleTransform.Transform(center.Center) : scaledPlayCenter;

            int scrimmagePlus1 = 1;
            Player topLeftDefensePlayer = playCard.Players
                .Where(x => x.Type == PlayType.Defense)
                .OrderByDescending(x => x.Center.Y)
                .FirstOrDefault();
            if (playCard.OffenseSide == TeamSide.Top)
            {
                scrimmagePlus1 = -1;
                topLeftDefensePlayer = playCard.Players
                    .Where(x => x.Type == PlayType.Defense)
                    .OrderBy(x => x.Center.Y)
                    .FirstOrDefault();
            }

            TranslateTransform scrimmagePlusOneTransform;
            if (topLeftDefensePlayer != null)
            {
                Point scaledScrimmagePlus1 = scaleTransform.Transform(topLeftDefensePlayer.Center);
                scrimmagePlusOneTransform = new TranslateTransform(-scaledShiftCenter.X, -scaledScrimmagePlus1.Y - scrimmagePlus1);
            }
            else
            {
                scrimmagePlusOneTransform = new TranslateTransform(0, 0);
            }

            TranslateTransform yardLineTransform = new TranslateTransform(-scaledShiftCenter.X, -scaledShiftCenter.Y + scrimmagePlus1);

            TransformGroup offenseTransform = new TransformGroup();
            offenseTransform.Children.Add(scaleTransform);
            offenseTransform.Children.Add(scrimmagePlusOneTransform);
            if (playCard.OffenseSide == TeamSide.Bottom)
            {
                offenseTransform.Children.Add(new ScaleTransform(1, -1));
            }
            else
            {
                offenseTransform.Children.Add(new ScaleTransform(-1, 1));
            }

            TransformGroup defenseTransform = new TransformGroup();
            defenseTransform.Children.Add(scaleTransform);
            defenseTransform.Children.Add(yardLineTransform);
            if (playCard.OffenseSide == TeamSide.Bottom)
            {
                defenseTransform.Children.Add(new ScaleTransform(1, -1));
            }
            else
            {
                defenseTransform.Children.Add(new ScaleTransform(-1, 1));
            }

            var splits = playCard.GetPlayerSplits();
            var offensePlayers = playCard.Players.Where(x => x.Side == playCard.OffenseSide).ToList();
            var defensePlayers = playCard.Players.Where(x => x.Side != playCard.OffenseSide).ToList();

            string qbStance = CalcQBStance(offensePlayers);

            // The offense is exported only if it has players, so AdjustQBUnderCenter never runs on
            // an empty list.
            if (offensePlayers.Count > 0)
            {
                Formation offense = new Formation()
                {
                    Name = "Offense - " + playName,
                    PlayerList = Export(offensePlayers, defenseTransform, qbStance),
                    UnitType = "Offense",
                };

                AdjustQBUnderCenter(offense.PlayerList);

                result.Add(offense);
            }

            if (defensePlayers.Count > 0)
            {
                Formation defense = new Formation()
                {
                    Name = "Defense - " + playName,
                    PlayerList = Export(defensePlayers, offenseTransform),
                    UnitType = "Defense",
                };

                result.Add(defense);
            }

            return result;
        }

        /// <summary>
        /// Finds the first entry whose Type is "QB", which is the PlayerPositionType name written
        /// by Export, and sets its stance from its exported depth.
        /// </summary>
        private static void AdjustQBUnderCenter(List<PlayerList> playerList)
        {
            var qbPlayer = playerList.Where(x => x.Type == "QB").FirstOrDefault();
            if (qbPlayer != null)
            {
                // Since the Center sits at y = -1, a QB above -2.5 (e.g. -2.2) counts as under
                // center and is snapped to (0, -1.9). A deeper QB keeps its position and is marked
                // Shotgun.
                if (qbPlayer.Position.Y > -2.5)
                {
                    qbPlayer.StanceName = "UnderCenter";
                    qbPlayer.Position = new Position { X = 0, Y = -1.9 };
                }
                else
                {
                    qbPlayer.StanceName = "Shotgun";
                }
            }
        }

        /// <summary>
        /// Only the first offensive pre-snap entry is kept, while every defensive entry is listed.
        /// When both lists are empty, a default PrePlayData is returned with nothing set.
        /// </summary>
        private static PrePlayData ExportPrePlayData(List<PreSnap> offense, List<PreSnap> defense)
        {
            PrePlayData result = new PrePlayData();
            if (offense.Count > 0 || defense.Count > 0)
            {
                var offenseFirst = offense.FirstOrDefault();
                if (offenseFirst != null)
                {
                    result.OffensePreplayIndex = offenseFirst.Index;
                    result.OffensePreplaySegmentEnd = offenseFirst.EndSegment;
                }

                result.DefensePreplayData = defense.Select(x => new DefensePreplayData()
                {
                    DefenseIndex = x.Index,
                    DefenseSegementEnd = x.EndSegment,
                }).ToList();
            }

            return result;
        }

        /// <summary>
        /// Compares the QB's depth behind the Center with 1.2 times the Center-to-guard gap, both
        /// in card units. Returns null when any of the three players is missing.
        /// </summary>
        private static string CalcQBStance(List<Player> offensePlayers)
        {
            Player QB = offensePlayers.Where(x => x.PlayerPosition == PlayerPositionType.QB).FirstOrDefault();
            Player center = offensePlayers.Where(x => x.Position == "Center").FirstOrDefault();
            // The player in the "RightGuard" position supplies the Center–guard split used as the
            // reference; a missing QB, Center or guard gives no stance.
            Player leftFoul = offensePlayers.Where(x => x.Position == "RightGuard").FirstOrDefault();
            if (QB == null || center == null || leftFoul == null)
            {
                return null;
            }

            double splitX = Math.Abs(center.Center.X - leftFoul.Center.X) * 1.2;
            double splitY = Math.Abs(center.Center.Y - QB.Center.Y);

            // Example: a Center-guard gap of 20 gives splitX 24, so a QB 15 units behind is
            // UnderCenter and one 30 units behind is Shotgun.
            return splitY < splitX ? "UnderCenter" : "Shotgun";
        }

        /// <summary>
        /// Returns one PathData per player, in input order, even for players without routes, so
        /// path indexes line up with formation indexes. The second item lists pre-snap markers. The
        /// transform passed in must already hold scale and flip; the per-player shift is added
        /// here.
        /// </summary>
        private static Tuple<List<PathData>, List<PreSnap>> ExportRoutes(List<Player> players, Transform scaleTransform, TeamSide side, bool excludeDefenseDottedLines = false)
        {
            List<PathData> result = new List<PathData>();
            List<PreSnap> prepModes = new List<PreSnap>();
            // playerIndex starts at -1 and is incremented first, so the first player gets index 0.
            int playerIndex = -1;
            foreach (Player player in players)
            {
                List<SegmentList> segments = new List<SegmentList>();
                PreSnap preSnap = null;
                playerIndex++;
                if (player.Routes.Count() > 0)
                {
                    // Moves the player's own center to the origin, so every route point is
                    // exported relative to the player.
                    TranslateTransform centerTransform = new TranslateTransform(-player.Center.X, -player.Center.Y);

                    TransformGroup transformGroup = new TransformGroup();
                    int segmentIdx = -1;
                    var firstRoute = player.Routes.First();
                    var firstSegment = firstRoute.Segments.FirstOrDefault();
                    // If the first route's drawn path does not begin at its Start point, a leading
                    // translate of Start minus head is added, shifting the whole path to start
                    // there. The group is still empty at this point, so both Transform calls
                    // return the points unchanged.
                    if (firstSegment != null)
                    {
                        Point head = firstSegment.PathPoints.FirstOrDefault();
                        if (firstRoute.Start != head)
                        {
                            Point scaledRouteStart = transformGroup.Transform(firstRoute.Start);
                            Point scaledHead = transformGroup.Transform(head);
                            TranslateTransform firstSegmentHeadTranslate = new TranslateTransform(scaledRouteStart.X - scaledHead.X, scaledRouteStart.Y - scaledHead.Y);
                            transformGroup.Children.Add(firstSegmentHeadTranslate);
                        }
                    }
                    // Order matters: align to the route start, then centre on the player, then
                    // scale and flip.
                    transformGroup.Children.Add(centerTransform);
                    transformGroup.Children.Add(scaleTransform);
                    foreach (Route route in player.Routes)
                    {
                        // offsetIndex restarts at 0 for each route and becomes the Decorator
                        // SegmentIndex. segmentIdx keeps counting across all of the player's
                        // routes.
                        int offsetIndex = 0;
                        bool firstSegmentInRoute = true;

                        foreach (RouteSegment routeSegment in route.Segments)
                        {
                            // A PostSnapOption segment that is not the first in its route is
                            // treated as a hand-over and is not drawn.
                            bool isHandOverRoute = !firstSegmentInRoute && routeSegment.RouteType == RouteType.PostSnapOption;
                            firstSegmentInRoute = false;
                            // Because && binds tighter than ||, a segment is skipped when it is a
                            // dashed PostSnap segment with the exclude flag set, or when it is a
                            // hand-over. Skipped segments still take part in the pre-snap check
                            // below.
                            bool useDashedLine = (routeSegment.IsDashed && routeSegment.RouteType == RouteType.PostSnap) && excludeDefenseDottedLines || isHandOverRoute;

                            if (!useDashedLine)
                            {
                                // One movement decision is made per route segment and copied onto
                                // each SegmentList it produces.
                                Decorator decorator = CalculateDecorator(player, routeSegment, side);

                                foreach (PathSegment pathSegment in routeSegment.PathSegments)
                                {
                                    // The points are evaluated lazily, so every Count, Skip and
                                    // Take below runs the transforms again.
                                    var transformedPoints = pathSegment.Points.Select(p => transformGroup.Transform(p));

                                    // Long paths are cut into pieces of up to 100 points that
                                    // share one end point each. For 250 points the pieces are
                                    // 0–99, 99–198 and 198–249 (52 points).
                                    if (transformedPoints.Count() > SEGMENT_POSITION_COUNT)
                                    {
                                        decorator = CloneDecorator(decorator, offsetIndex);
                                        segments.Add(new SegmentList()
                                        {
                                            PositionList = transformedPoints.Take(SEGMENT_POSITION_COUNT).Select(p => new PositionList { X = RoundPosition(p.X), Y = RoundPosition(p.Y) }).ToList(),
                                            Decorator = decorator,
                                        });
                                        offsetIndex++;
                                        segmentIdx++;

                                        decorator = CloneDecorator(decorator, offsetIndex);
                                        segments.Add(new SegmentList()
                                        {
                                            PositionList = transformedPoints.Skip(SEGMENT_POSITION_COUNT - 1).Take(SEGMENT_POSITION_COUNT).Select(p => new PositionList { X = RoundPosition(p.X), Y = RoundPosition(p.Y) }).ToList(),
                                            Decorator = decorator,
                                        });
                                        offsetIndex++;
                                        segmentIdx++;

                                        // The third piece starts at point 198, the last point of
                                        // the second piece, and holds up to 100 points.
                                        List<PositionList> skipped = transformedPoints.Skip(SEGMENT_POSITION_COUNT * 2 - 2).Take(SEGMENT_POSITION_COUNT).Select(p => new PositionList { X = RoundPosition(p.X), Y = RoundPosition(p.Y) }).ToList();
                                        if (skipped.Count() > 0)
                                        {
                                            decorator = CloneDecorator(decorator, offsetIndex);
                                            segments.Add(new SegmentList()
                                            {
                                                PositionList = skipped,
                                                Decorator = decorator,
                                            });
                                            offsetIndex++;
                                            segmentIdx++;
                                        }
                                    }
                                    else
                                    {
                                        // A path of 100 points or fewer is exported as one
                                        // SegmentList.
                                        decorator = CloneDecorator(decorator, offsetIndex);
                                        segments.Add(new SegmentList()
                                        {
                                            PositionList = transformedPoints.Select(p => new PositionList { X = RoundPosition(p.X), Y = RoundPosition(p.Y) }).ToList(),
                                            Decorator = decorator,
                                        });
                                        offsetIndex++;
                                        segmentIdx++;
                                    }
                                }
                            }

                            // A marker is added for each PreSnap segment, and EndSegment holds the
                            // index of the player's last emitted segment. If nothing has been
                            // emitted yet, it is -1.
                            if (routeSegment.RouteType == RouteType.PreSnap)
                            {
                                preSnap = new PreSnap { Index = playerIndex };
                                preSnap.EndSegment = segmentIdx;
                                prepModes.Add(preSnap);
                            }
                        }
                    }
                }

                // Added even when segments is empty, so PathData stays aligned with player order.
                result.Add(new PathData()
                {
                    SegmentList = segments,
                });
            }

            return new Tuple<List<PathData>, List<PreSnap>>(result, prepModes);
        }

        /// <summary>
        /// Rounds to 4 decimals with Math.Round's default midpoint-to-even rule, e.g. 1.23456
        /// becomes 1.2346.
        /// </summary>
        private static double RoundPosition(double position)
        {
            return Math.Round(position, 4);
        }

        /// <summary>
        /// Returns a new Decorator that keeps the movement and speed but takes the given segment
        /// index, so the pieces of one route segment do not share an object.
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
        /// Picks a movement type and speed from the player's position type and the shape of the
        /// segment in card coordinates. When the segment has no bounds, or the position type is not
        /// listed, a default Decorator is returned.
        /// </summary>
        private static Decorator CalculateDecorator(Player player, RouteSegment routeSegment, TeamSide side)
        {
            Decorator result = new Decorator();
            var bounds = routeSegment.Bounds;
            if (bounds.HasValue)
            {
                FieldMovement fieldMovement = CalculateFieldMovement(routeSegment.PathPoints[0], bounds.Value, side);
                SlidelineMovement slidelineMovement = CalculateSidelineMovement(routeSegment.PathPoints[0], bounds.Value, side);
                double angle = CalculateRouteAngle(routeSegment.PathPoints[0], routeSegment.PathPoints.LastOrDefault());

                // The start-to-end angle is 0 for level and 90 for straight up or down the field.
                // Example: a start at (0,0) and an end at (1,3) gives about 71.6 degrees.
                switch (player.PlayerPosition)
                {
                    case PlayerPositionType.QB:
                        result.MovementType = fieldMovement == FieldMovement.Back ? MovementTypes.PassDrop : MovementTypes.DownPath;
                        result.Speed = Speeds.ThreeQuarters;
                        break;
                    case PlayerPositionType.OL:
                        // Above 65 degrees the segment is mostly vertical: a backward move becomes
                        // PassBlock, a forward one DriveBlock, and shallower angles become
                        // DownPath.
                        if (angle > 65) result.MovementType = fieldMovement == FieldMovement.Back ? MovementTypes.PassBlock : MovementTypes.DriveBlock;
                        else result.MovementType = MovementTypes.DownPath;
                        result.Speed = Speeds.Full;
                        break;
                    case PlayerPositionType.RB:
                    case PlayerPositionType.TE:
                    case PlayerPositionType.WR:
                        if (routeSegment.EndType == LineEndType.Block)
                        {
                            result.MovementType = MovementTypes.DriveBlock;
                        }
                        else
                        {
                            result.MovementType = MovementTypes.DownPath;
                        }

                        result.Speed = Speeds.Full;
                        break;
                    case PlayerPositionType.DL:
                    case PlayerPositionType.LB:
                    case PlayerPositionType.DB:
                        if (fieldMovement == FieldMovement.Back)
                        {
                            if (angle > 65)
                            {
                                result.MovementType = MovementTypes.Backpedal;
                            }
                            else
                            {
                                // A defender moving back at a shallow angle strafes. The side
                                // flips for the top side because the card's left and right are
                                // mirrored from that team's view.
                                if (side == TeamSide.Bottom)
                                {
                                    result.MovementType = slidelineMovement == SlidelineMovement.Left ? MovementTypes.StrafeLeft : MovementTypes.StrafeRight;
                                }
                                else
                                {
                                    result.MovementType = slidelineMovement == SlidelineMovement.Left ? MovementTypes.StrafeRight : MovementTypes.StrafeLeft;
                                }
                            }
                        }
                        else
                        {
                            result.MovementType = MovementTypes.DownPath;
                        }

                        result.Speed = Speeds.Full;
                        break;
                }

            }

            return result;
        }

        /// <summary>
        /// Uses absolute deltas, so the result always lies from 0 to 90 degrees and the direction
        /// of travel is lost.
        /// </summary>
        private static double CalculateRouteAngle(Point point1, Point point2)
        {
            double deltaX = Math.Abs(point1.X - point2.X);
            double deltaY = Math.Abs(point1.Y - point2.Y);

            // Atan2 of (0, 0) is 0, so a segment whose start and end coincide counts as level.
            double angleInRadians = Math.Atan2(deltaY, deltaX);
            double angleInDegrees = angleInRadians * (180 / Math.PI);

            return angleInDegrees;
        }

        /// <summary>
        /// Compares the start point's vertical distance to each edge of the segment's bounds. The
        /// route extends toward the farther edge, and whether that edge is Back depends on the
        /// team's side.
        /// </summary>
        private static FieldMovement CalculateFieldMovement(Point start, Rect routeBounds, TeamSide side)
        {
            FieldMovement result = FieldMovement.Forward;
            double distTop = Math.Abs(start.Y - routeBounds.Top);
            double distBottom = Math.Abs(start.Y - routeBounds.Bottom);
            // When both distances are similar within 1 according to IsSimilar, for example a start
            // at the vertical middle, the segment is treated as Back.
            if (distTop.IsSimilar(distBottom, 1))
            {
                result = FieldMovement.Back;
            }
            else
            {
                switch (side)
                {
                    case TeamSide.Bottom:
                        // Example for the bottom side: bounds Top 0 and Bottom 10 with the start
                        // at y = 1 give distTop 1 and distBottom 9. The route runs down the card,
                        // so it counts as Back.
                        if (distBottom > distTop)
                        {
                            result = FieldMovement.Back;
                        }
                        break;
                    case TeamSide.Top:
                        if (distBottom < distTop)
                        {
                            result = FieldMovement.Back;
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Works like CalculateFieldMovement on X, but the side parameter is not used; the
        /// left/right swap for the top team is done in CalculateDecorator.
        /// </summary>
        private static SlidelineMovement CalculateSidelineMovement(Point start, Rect routeBounds, TeamSide side)
        {
            SlidelineMovement result = SlidelineMovement.None;
            double distLeft = Math.Abs(start.X - routeBounds.Left);
            double distRight = Math.Abs(start.X - routeBounds.Right);
            if (!distLeft.IsSimilar(distRight, 1))
            {
                // A start near the right edge (distLeft larger) means the route extends left.
                // Example: bounds 0 to 10 with the start at x = 9 give Left.
                if (distLeft > distRight)
                {
                    result = SlidelineMovement.Left;
                }
                else
                {
                    result = SlidelineMovement.Right;
                }
            }

            return result;
        }

        /// <summary>
        /// Index follows list order, which is the same order ExportRoutes uses, so pre-snap indexes
        /// point at the right players. Each position is the transformed player center rounded to 4
        /// decimals.
        /// </summary>
        private static List<PlayerList> Export(List<Player> players, Transform transform, string qbStance = null)
        {
            List<PlayerList> playerList = new List<PlayerList>();
            for (int i = 0; i < players.Count; i++)
            {
                Player player = players[i];
                string stance = null;
                // Only DL players get an explicit stance here; the QB stance is set later by
                // AdjustQBUnderCenter.
                if (player.PlayerPosition == PlayerPositionType.DL)
                    stance = "ThreePoint_LeftFoot_RightHand";
                playerList.Add(new PlayerList()
                {
                    Index = i,
                    Label = CleanLabel(player.Text),
                    Type = player.PlayerPosition.ToString(),
                    Position = Export(transform.Transform(player.Center)),
                    StanceName = stance,
                });
            }

            return playerList;
        }

        /// <summary>
        /// Shortens labels to two characters, e.g. "WR1" becomes "WR". Null or empty text is
        /// returned as given.
        /// </summary>
        private static string CleanLabel(string text)
        {
            string result = text;
            if (!string.IsNullOrEmpty(text))
            {
                // The pattern also matches labels of two characters or fewer, which are kept
                // whole.
                if (Regex.IsMatch(text, "^[a-zA-Z0-9]*$"))
                {
                    if (text.Length > 2)
                    {
                        result = text.Substring(0, 2);
                    }
                }
                else
                {
                    // Any label with a non-alphanumeric character is replaced by a fixed code:
                    // four single symbols have their own code, and everything else, e.g. "X*",
                    // becomes "NS".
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
        /// Converts a transformed point into the serialized Position, rounding both coordinates.
        /// </summary>
        private static Position Export(Point position)
        {
            return new Position()
            {
                X = RoundPosition(position.X),
                Y = RoundPosition(position.Y),
            };
        }

        /// <summary>
        /// Makes one drill item per note in the card, all sharing a group Guid created for this
        /// card. Note entries carry their text, and the other entries point to the play by the id
        /// passed in. A card without notes adds nothing.
        /// </summary>
        private static List<DrillItem> ExportAsDrill(PlayCard playCard, string playId)
        {
            List<DrillItem> result = new List<DrillItem>();
            if (playCard.GAEDrillNotes != null)
            {
                string guid = Guid.NewGuid().ToString();
                foreach (GAEDrillNote note in playCard.GAEDrillNotes)
                {
                    if (note.IsNote)
                    {
                        result.Add(new DrillItem()
                        {
                            GroupGuid = guid,
                            Note = note.Note,
                        });
                    }
                    else
                    {
                        result.Add(new DrillItem()
                        {
                            GroupGuid = guid,
                            Guid = playId,
                        });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fixed huddle spots in the exported coordinates, assigned by index to the first offensive
        /// players of each play. The array's length (11) caps the number of huddle players.
        /// </summary>
        private static readonly Position[] defaultHuddlePosition = new Position[]
        {
            new Position{ X= 0.830829918384552,Y= -8.18073558807373    },
            new Position{ X= -0.2846299111843109,Y= -8.020357131958008    },
            new Position{ X= 1.682507038116455,Y= -8.918718338012695     },
            new Position{ X= -1.3097217082977295,Y= -8.488500595092773     },
            new Position{ X= 2,Y= -10               },
            new Position{ X= -1.9189860820770264,Y= -9.436534881591797    },
            new Position{ X= -1.9189858436584473,Y= -10.563465118408203    },
            new Position{ X= -1.3097211122512817,Y= -11.511499404907227    },
            new Position{ X= -0.28462907671928406,Y= -11.979642868041992    },
            new Position{ X= 0.8308302164077759,Y= -11.819263458251953    },
            new Position{ X= 1.6825075149536133,Y= -11.081280708312988     },
        };
    }
}
