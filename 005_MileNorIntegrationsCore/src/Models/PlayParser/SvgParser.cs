/*
 * Turns one exported SVG page into a PlayCard describing players, routes, leftover text and
 * unprocessed shapes. Process reads the drawing into a WPF canvas and wraps each canvas child as
 * XamlGeometry. It then clusters the visible closed shapes into rows and size classes, and
 * IdentifyOffense picks the class that holds the offense. ProcessNormalPlay builds the offensive
 * line, backs and receivers from that class and takes short text labels beyond the center as
 * defenders. It hands lines to each side's LinkRoutes in turn, so the second side only sees what
 * the first left. If that path records an error, ProcessSpecialTeamsPlay reparses the same
 * geometry from text labels alone as kickoff and return teams.
 */
using MileNor.Core;
using Cyvivia;
using Cyvivia.Licensing.ReaderSvg;
using MileNor.Core.Interfaces;
using MileNor.Core.DataStructure;
using MileNor.Core.PlayParser;
using MileNor.Integrations.Core.Models.PlayParser.DataStructure;
using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace MileNor.Integrations.Core.Models.PlayParser
{
    using Enums = MileNor.Core.PlayParser; // PlayerPositionType stands in 003's PlayParser
    /// <summary>
    /// All state is local to each call; the only shared work is the license registration in the
    /// static constructor.
    /// </summary>
    public static class SvgParser
    {
        static SvgParser()
        {
            // Runs once before the first use of the class, so the SVG reader is licensed before
            // any ReaderSvg is created in Process.
            LicenseHelper.SetLicense("Example Licensee", "SingleDeveloperLicense", "YOUR-READERSVG-LICENSE-KEY");
        }
        public static PlayCard Process(SVGExportItem svgPage, IParserSettings parserSettings)
        {
            PlayCard playCard = null;
            // The loop below only walks canvas.Children, so these reader options decide which
            // shapes reach it as direct children.
            var readerSvg = new ReaderSvg()
            {
                OptimizeObjectGroups = true,
                FlattenHierarchies = true,
                UseSimpleText = true
            };
            var viewBox = readerSvg.Read(svgPage.Drawing);
            // Read returns a Viewbox whose child is cast to Canvas; a child of any other type
            // gives null here.
            var canvas = viewBox.Child as Canvas;
            // The exported SVG file is removed as soon as it has been read; a failed delete is
            // swallowed so parsing continues.
            try { File.Delete(svgPage.Drawing); } catch { }


            var geometry = new List<XamlGeometry.XamlGeometry>();
            XamlGeometry.XamlGeometry canvasGeo = null;
            // The first geometry produced for the canvas itself supplies the drawing bounds used
            // for the card and for the row scan in GroupByYPos.
            canvasGeo = XamlGeometry.XamlGeometry.GeometryFactory(canvas).FirstOrDefault();

            foreach (UIElement child in canvas.Children)
            {
                geometry.AddRange(XamlGeometry.XamlGeometry.GeometryFactory(child));
            }
            // This is a deferred query that is re-run by every later filter, so hidden shapes
            // never reach any parsing step.
            var visible = geometry.Where(x => x.IsVisible);

            // Fields known from the export are set before parsing so they survive even if both
            // parsing paths fail. Hash "L" maps to Left, "R" to Right, and any other value, null
            // included, to Middle.
            playCard = new PlayCard()
            {
                Name = svgPage.Title,
                SourceType = svgPage.SourceType,
                Yardline = svgPage.LineOfScrimmage,
                Hash =
                svgPage.Hash switch
                {
                    "L" => Alignment.Left,
                    "R" => Alignment.Right,
                    _ => Alignment.Middle
                },
                Bounds = canvasGeo.Bounds
            };
            try
            {
                // Order matters: fills are merged onto stroked outlines first, then shapes are
                // bucketed into horizontal rows, then into size groups within each row, and
                // finally into size classes across rows, which is the input both play parsers use.
                var closedShapes = MatchFillToStroke(visible.Where(x => x is XamlGeometryClosed).Select(x => x as XamlGeometryClosed));
                var yrow = GroupByYPos(closedShapes, canvasGeo.Bounds);
                var sizeYRow = GroupByYPosAvgSize(yrow, parserSettings.PlayerComparisonPercentage);
                var allSizes = GroupBySize(sizeYRow, parserSettings.PlayerComparisonPercentage);

                playCard = ProcessNormalPlay(playCard, visible, allSizes, parserSettings);
                // A failed normal parse is retried as a special teams play; the first error is
                // kept aside and the card is cleared so the retry starts without an error.
                if (playCard.HasError)
                {
                    var error = playCard.Error;
                    playCard.Error = null;
                    playCard = ProcessSpecialTeamsPlay(playCard, visible, allSizes, parserSettings.MatchRouteColor);
                    if (playCard.HasError)
                    {
                        // When both paths fail, the card reports the normal-play error, although
                        // each path has already sent its own exception to the message service.
                        playCard.Error = error;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the grouping steps throw, for example GroupByYPos with no closed
                // shapes; neither play parser runs then.
                playCard.Error = ex;
                ServiceRegistry.MessageService.HandleException(ex.Message, ex);
            }
            return playCard;
        }

        /// <summary>
        /// Parses kickoff diagrams in which players are text labels rather than shapes; avgSizes is
        /// not used. Single digits or "K" form the kicking team, short all-letter labels form the
        /// return team, and any other text becomes play text.
        /// </summary>
        private static PlayCard ProcessSpecialTeamsPlay(PlayCard playCard, IEnumerable<XamlGeometry.XamlGeometry> geometry, Dictionary<System.Windows.Size, List<SizeGroup>> avgSizes, bool matchColor)
        {

            try
            {
                var textBlocks = geometry.Where(x => x is XamlGeometryTextBlock).Select(x => x as XamlGeometryTextBlock); ;
                // Everything that is not text is a candidate route line, line end or orphan.
                var lines = geometry.Where(x => !textBlocks.Contains(x)).ToList();

                var kickoffTeam = FindKickOff(textBlocks);

                var rest = textBlocks.Where(x => !kickoffTeam.Contains(x)).ToList();
                var kickoffReturnTeam = FindKickOffReturn(rest);
                rest = rest.Where(x => !kickoffReturnTeam.Contains(x)).ToList();

                // With no "K" label, kicker is null and the next access to it throws, which the
                // catch below turns into the card's error.
                var kicker = kickoffTeam.Where(x => x.Text == "K").FirstOrDefault();
                // The mean label height splits the field, and screen Y grows downward. Example:
                // labels at Y 100, 100 and 100 with the kicker at 130 average 107.5; 130 > 107.5,
                // so the kicking team is Bottom and the line is the topmost label top edge.
                var los = kickoffTeam.Average(x => x.Center.Y);

                var off = TeamSide.Top;
                var def = TeamSide.Bottom;
                var losVert = 0.0;
                if (kicker.Center.Y > los)
                {
                    off = TeamSide.Bottom;
                    def = TeamSide.Top;
                    losVert = kickoffTeam.Min(x => x.Bounds.Top);
                }
                else
                {
                    off = TeamSide.Top;
                    def = TeamSide.Bottom;
                    // When the kicking team faces down, the line of scrimmage is the lowest bottom
                    // edge among its labels.
                    losVert = kickoffTeam.Max(x => x.Bounds.Bottom);
                }

                var kickoff = new ParsedTextBlock(off);

                kickoff.Players.AddRange(kickoffTeam.Select(x => new ParsedTextBlockPosition(x)));

                var lns = lines.Where(x => x is XamlGeometryLine).Select(x => x as XamlGeometryLine).ToList();
                var les = lines.Where(x => x is XamlGeometryLineEnd).Select(x => x as XamlGeometryLineEnd).ToList();
                // LinkRoutes returns the lines and line ends it did not attach, so the kicking
                // team gets first claim and the return team only sees the remainder.
                var connectedLines = kickoff.LinkRoutes(lns, les, matchColor);

                var kickoffReturn = new ParsedTextBlock(def);
                kickoffReturn.Players.AddRange(kickoffReturnTeam.Select(x => new ParsedTextBlockPosition(x)));

                lns = connectedLines.Where(x => x is XamlGeometryLine).Select(x => x as XamlGeometryLine).ToList();
                les = connectedLines.Where(x => x is XamlGeometryLineEnd).Select(x => x as XamlGeometryLineEnd).ToList();
                connectedLines = kickoffReturn.LinkRoutes(lns, les, matchColor);

                // Only lines left by both passes join the non-line geometry among the orphans, and
                // Union removes duplicates.
                lines = connectedLines.Union(lines.Where(x => !(x is XamlGeometryLine) && !(x is XamlGeometryLineEnd))).ToList();

                var players = new List<Player>();

                foreach (var pos in kickoff.Players)
                {
                    players.Add(CreatePlayer("Kickoff", Enums.PlayerPositionType.Unknown, off, pos, PlayType.Kickoff));
                }
                foreach (var pos in kickoffReturn.Players)
                {
                    players.Add(CreatePlayer("KickoffReturn", Enums.PlayerPositionType.Unknown, def, pos, PlayType.KickoffReturn));
                }

                // A fixed scale is used here, while the normal path takes its scale from the
                // parsed offense.
                playCard.ScaleToFeet = 0.20;
                playCard.OffenseSide = kickoff.Side;
                playCard.LineOfScrimmage = losVert;
                // The kicker's X is used as the card's center position.
                playCard.Center = kicker.Center.X;
                playCard.Players = players;
                playCard.PlayText = (from x in rest
                                     select new PlayText
                                     {
                                         TextBlock = x,
                                     }).ToList();
                playCard.Orphans = lines.Select(x => new NotProcessed()
                {
                    Element = x,
                }).ToList();
            }
            catch (Exception ex)
            {
                playCard.Error = ex;
                ServiceRegistry.MessageService.HandleException(ex.Message, ex);
            }
            return playCard;
        }
        /// <summary>
        /// Parses a scrimmage play: the offense comes from closed shapes of one size class and the
        /// defense from short text labels. Card fields are written only after every step succeeds;
        /// any exception becomes playCard.Error and is reported, and Process then tries the special
        /// teams parser.
        /// </summary>
        private static PlayCard ProcessNormalPlay(PlayCard playCard, IEnumerable<XamlGeometry.XamlGeometry> geometry, Dictionary<System.Windows.Size, List<SizeGroup>> avgSizes, IParserSettings parserSettings)
        {
            try
            {
                var offense = IdentifyOffense(avgSizes);
                // ExtractOffense throws when no group has a single rectangle or no quarterback is
                // found; those exceptions drive the special teams fallback.
                var parsedClosed = ExtractOffense(avgSizes[offense]);
                var defense = new List<XamlGeometryClosed>();

                //get defense positions
                foreach (var sizeEntry in avgSizes)
                {
                    if (sizeEntry.Key != offense)
                    {
                        defense.AddRange(sizeEntry.Value.SelectMany(x => x.Geometries));
                    }
                }

                var textBlocks = geometry.Where(x => x is XamlGeometryTextBlock).Select(x => x as XamlGeometryTextBlock);
                // AssignText attaches labels to offensive shapes and returns the ones it left,
                // which form the pool for defenders and play text.
                var orphansTextBlocks = parsedClosed.AssignText(textBlocks);
                var lns = geometry.Where(x => x is XamlGeometryLine).Select(x => x as XamlGeometryLine).ToList();
                var les = geometry.Where(x => x is XamlGeometryLineEnd).Select(x => x as XamlGeometryLineEnd).ToList();
                // Only when some offensive position has Found false are the defense shapes and
                // lines passed through FillMissing, whose returned lists replace them.
                if (parsedClosed.Offense.Any(x => !x.Found))
                {
                    defense = parsedClosed.FillMissing(defense);
                    lns = parsedClosed.FillMissing(lns);
                }

                var shadeShapes = geometry.Where(x => x is XamlGeometryShade);
                // Defense shapes, shade shapes and lines are offered together to FillShading. Its
                // whole result is kept for the orphans, and its lines replace lns for route
                // linking.
                var all = defense.Union(shadeShapes).Union(lns).ToList();

                var shading = parsedClosed.FillShading(all);
                lns = shading.Where(x => x is XamlGeometryLine).Select(x => x as XamlGeometryLine).ToList();

                //Extract defense /////////////////////
                var defenseTextBlocks = FindDefense(orphansTextBlocks, parsedClosed.Center.Player, parsedClosed.Side, parserSettings.UseJerseyForDefense);
                orphansTextBlocks = orphansTextBlocks.Where(x => !defenseTextBlocks.Contains(x)).ToList();

                var defensiveSide = TeamSide.Top;
                // The normalizer flips comparisons so that behind the line means a larger Y for a
                // bottom offense and a smaller Y for a top offense.
                var normalizer = 1;
                if (parsedClosed.Side == TeamSide.Top)
                {
                    defensiveSide = TeamSide.Bottom;
                    normalizer = -1;
                }
                // The line of scrimmage is needed before IdentifyPreSnapRoutes and the skill
                // position filter below, which both compare against it.
                var los = FindLos(parsedClosed.Center.Player, defenseTextBlocks, parsedClosed.Side);
                var parsedShapes = new ParsedTextBlock(defensiveSide);
                // Defensive roles are split using the offensive line bounds and player spacing
                // that ExtractOffense measured.
                parsedShapes.IdentifyDefense(defenseTextBlocks.Select(x => new ParsedTextBlockPosition(x)), parsedClosed.OLineBounds, parsedClosed.PlayerSpacing);

                List<XamlGeometry.XamlGeometry> connectedLines = null;

                // Whichever side links first gets first claim on every line. The second pass only
                // receives the lines and ends the first pass left, and what the second leaves
                // becomes orphans.
                if (parserSettings.ProcessDefenseFirst)
                {
                    connectedLines = parsedShapes.LinkRoutes(lns, les, parserSettings.MatchRouteColor);
                    lns = connectedLines.Where(x => x is XamlGeometryLine).Select(x => x as XamlGeometryLine).ToList();
                    les = connectedLines.Where(x => x is XamlGeometryLineEnd).Select(x => x as XamlGeometryLineEnd).ToList();
                    connectedLines = parsedClosed.LinkRoutes(lns, les, parserSettings.MatchRouteColor);
                }
                else
                {
                    connectedLines = parsedClosed.LinkRoutes(lns, les, parserSettings.MatchRouteColor);
                    lns = connectedLines.Where(x => x is XamlGeometryLine).Select(x => x as XamlGeometryLine).ToList();
                    les = connectedLines.Where(x => x is XamlGeometryLineEnd).Select(x => x as XamlGeometryLineEnd).ToList();
                    connectedLines = parsedShapes.LinkRoutes(lns, les, parserSettings.MatchRouteColor);
                }

                parsedClosed.LinkMotionRoutes(lns);
                parsedClosed.IdentifyPreSnapRoutes(los);
                parsedShapes.IdentifyPreSnapRoutes();

                // Union drops duplicates, so a shape present in more than one of these lists is
                // listed once.
                var orphans = connectedLines.Union(defense).Union(shading);

                var playerList = new List<Player>();


                // Players are listed defense first, then the five linemen and the quarterback,
                // then backs, tight ends and receivers.
                foreach (var pos in parsedShapes.DefensiveLine)
                {
                    playerList.Add(CreatePlayer("Defense", Enums.PlayerPositionType.DL, defensiveSide, pos, PlayType.Defense));
                }
                foreach (var pos in parsedShapes.LineBackers)
                {
                    playerList.Add(CreatePlayer("Defense", Enums.PlayerPositionType.LB, defensiveSide, pos, PlayType.Defense));
                }
                foreach (var pos in parsedShapes.DefensiveBacks)
                {
                    playerList.Add(CreatePlayer("Defense", Enums.PlayerPositionType.DB, defensiveSide, pos, PlayType.Defense));
                }
                playerList.Add(CreatePlayer("Center", Enums.PlayerPositionType.OL, parsedClosed.Side, parsedClosed.Center, PlayType.Offense));
                playerList.Add(CreatePlayer("RightGuard", Enums.PlayerPositionType.OL, parsedClosed.Side, parsedClosed.RightGuard, PlayType.Offense));
                playerList.Add(CreatePlayer("LeftGuard", Enums.PlayerPositionType.OL, parsedClosed.Side, parsedClosed.LeftGuard, PlayType.Offense));
                playerList.Add(CreatePlayer("RightTackle", Enums.PlayerPositionType.OL, parsedClosed.Side, parsedClosed.RightTackle, PlayType.Offense));
                playerList.Add(CreatePlayer("LeftTackle", Enums.PlayerPositionType.OL, parsedClosed.Side, parsedClosed.LeftTackle, PlayType.Offense));
                playerList.Add(CreatePlayer("QuarterBack", Enums.PlayerPositionType.QB, parsedClosed.Side, parsedClosed.QuarterBack, PlayType.Offense));

                // Skill players are kept only if they are on the offense's own side of the line.
                // Example with offense Bottom and los 200: a back at Y 240 gives 240 > 200 and is
                // added, while one at Y 180 is left out. With offense Top both sides are negated,
                // so Y 180 gives -180 > -200 and is kept.
                foreach (var p in parsedClosed.RunningBacks)
                {
                    if (p.Center.Y * normalizer > los * normalizer)
                    {
                        playerList.Add(CreatePlayer("SkilledPos", Enums.PlayerPositionType.RB, parsedClosed.Side, p, PlayType.Offense));
                    }
                }
                foreach (var p in parsedClosed.TightEnds)
                {
                    if (p.Center.Y * normalizer > los * normalizer)
                    {
                        playerList.Add(CreatePlayer("SkilledPos", Enums.PlayerPositionType.TE, parsedClosed.Side, p, PlayType.Offense));
                    }
                }
                foreach (var p in parsedClosed.WideReceivers)
                {
                    if (p.Center.Y * normalizer > los * normalizer)
                    {
                        playerList.Add(CreatePlayer("SkilledPos", Enums.PlayerPositionType.WR, parsedClosed.Side, p, PlayType.Offense));
                    }
                }
                playCard.ScaleToFeet = parsedClosed.Scale;
                playCard.OffenseSide = parsedClosed.Side;
                playCard.LineOfScrimmage = los;
                // The card center is the center shape's X less its width, so a center at X 500
                // with width 20 gives 480.
                playCard.Center = parsedClosed.Center.Center.X - parsedClosed.Center.Bounds.Width;
                playCard.Players = playerList;
                playCard.PlayText = (from x in orphansTextBlocks
                                     select new PlayText
                                     {
                                         TextBlock = x,
                                     }).ToList();
                playCard.Orphans = orphans.Select(x => new NotProcessed()
                {
                    Element = x,
                }).ToList();

            }
            catch (Exception ex)
            {
                playCard.Error = ex;
                ServiceRegistry.MessageService.HandleException(ex.Message, ex);
            }
            return playCard;
        }

        /// <summary>
        /// Pairs a fill-only shape with the stroked outline drawn over it. Each stroked shape takes
        /// the fill of the first remaining fill-only shape with the same type, a near center and a
        /// similar area. That fill shape is then removed, so it pairs at most once. The result is
        /// all stroked shapes plus the unpaired fill-only shapes; shapes neither stroked nor filled
        /// are left out.
        /// </summary>
        private static IEnumerable<XamlGeometryClosed> MatchFillToStroke(IEnumerable<XamlGeometryClosed> closedShapes)
        {
            var stroked = closedShapes.Where(x => x.IsStroked).ToList();
            var filled = closedShapes.Where(x => x.IsFilled && !x.IsStroked).ToList();
            foreach (var shape in stroked)
            {
                var match = filled.Where(x => x.ShapeType == shape.ShapeType && x.Center.IsNear(shape.Center) && x.Area.IsSimilar(shape.Area)).FirstOrDefault();
                if (match != null)
                {
                    shape.SetFill(match.FillBrush);
                    filled.Remove(match);
                }
            }
            var allShapes = stroked.Union(filled);
            return allShapes;
        }
        /// <summary>
        /// Classes are tried from most shapes to fewest, and the first one with a row group holding
        /// exactly one rectangle among more than four shapes wins. Example: an 11-shape class whose
        /// group has 1 rectangle and 6 other shapes is chosen over a 14-shape class with no
        /// rectangle. With no match the largest class is returned. With no classes at all the
        /// default Size comes back and the lookup in ProcessNormalPlay throws.
        /// </summary>
        private static System.Windows.Size IdentifyOffense(Dictionary<System.Windows.Size, List<SizeGroup>> avgSizes)
        {
            //order allSizes by total shapes
            var allSizes = avgSizes.ToDictionary(k => k.Key, v => v.Value.Sum(x => x.Geometries.Count))
                .OrderByDescending(x => x.Value);
            foreach (var sizeEntry in allSizes)
            {
                var sizeGroups = avgSizes[sizeEntry.Key];
                foreach (var group in sizeGroups)
                {
                    var rxShapes = group.Geometries.Where(x => x is XamlGeometryRectangle || x is XamlGeometryRectanglePath);
                    if (rxShapes.Count() == 1 && group.Geometries.Count > 4)
                    {
                        return sizeEntry.Key;
                    }
                }
            }
            return allSizes.FirstOrDefault().Key;
        }
        /// <summary>
        /// Builds the offensive formation from one size class. The group with a single rectangle
        /// and the most shapes is the line row and its rectangle is the center. Other groups feed
        /// the pool used for the quarterback, the linemen fallback and the skill positions.
        /// </summary>
        private static ParsedClosed ExtractOffense(List<SizeGroup> sizeGroups)
        {
            SizeGroup losShapes = null;
            var others = new List<XamlGeometryClosed>();
            var ct = 0;
            foreach (var size in sizeGroups)
            {
                var rxShapes = size.Geometries.Where(x => x is XamlGeometryRectangle || x is XamlGeometryRectanglePath);
                // The strict comparison keeps the first of two equally large qualifying groups; a
                // single-rectangle group that is not larger goes to the pool.
                if (rxShapes.Count() == 1 && ct < size.Geometries.Count())
                {
                    losShapes = size;
                    ct = size.Geometries.Count();
                }
                else
                {
                    others.AddRange(size.Geometries);
                }
            }
            if (losShapes == null)
            {
                throw new Exception("Could not find offense line of scrimmage.  Cannot process play.");
            }

            var parsedClosed = new ParsedClosed();

            //identify center
            var rx = new List<XamlGeometryClosed>(losShapes.Geometries);
            var center = rx.FirstOrDefault(x => x is XamlGeometryRectangle || x is XamlGeometryRectanglePath);
            if (center == null)
            {
                throw new Exception("Could not find the Center position.  Cannot process play.");
            }
            parsedClosed.Center = new ParsedClosedPosition(center);
            var found = rx.Remove(center);

            //identify quarterback
            XamlGeometryClosed qb = null;
            // Quarterback candidates are solid shapes whose center X lies within the center's
            // horizontal span, ordered by vertical and then horizontal distance from the center.
            var bySpatial = others.Where(x => !x.IsDashed && center.Bounds.Left < x.Center.X && center.Bounds.Right > x.Center.X)
                .OrderBy(y => Math.Abs(y.Center.Y - center.Center.Y))
                .ThenBy(x => Math.Abs(x.Center.X - center.Center.X));

            var bestQB = bySpatial.FirstOrDefault();
            if (bestQB != null)
            {
                // The nearest candidate only decides the direction. The quarterback is the nearest
                // candidate whose center lies past the center shape's edge on that side, so a
                // shape overlapping the center's row is skipped.
                if (bestQB.Center.Y > center.Center.Y)
                {
                    qb = bySpatial.Where(x => x.Center.Y > center.Bounds.Bottom).FirstOrDefault();
                }
                else
                {
                    qb = bySpatial.Where(x => x.Center.Y < center.Bounds.Top).FirstOrDefault();
                }
            }
            if (qb == null)
            {
                throw new Exception("Could not find Quarterback position.  Cannot process play.");
            }


            parsedClosed.QuarterBack = new ParsedClosedPosition(qb);
            others.Remove(qb);

            //identify guards
            int normalizer = 1;
            // For a top offense the normalizer mirrors left and right, so Right and Left are named
            // from the offense's own view.
            if (parsedClosed.Side == TeamSide.Top)
            {
                normalizer = -1;
            }
            // Gaps are first assumed to be a quarter of the center's width. Example: width 20
            // gives ySpace 5 and PlayerSpacing 25, and the guard mask is the center's rectangle
            // made 1.75 times as tall and widened by 25 on each side to 70 wide.
            double ySpace = center.Bounds.Width / 4;
            parsedClosed.PlayerSpacing = center.Bounds.Width + ySpace;
            double totalWidth;
            var playerBounds = new Rect(parsedClosed.Center.Bounds.Location, parsedClosed.Center.Bounds.Size);
            var guardMaskSize = new System.Windows.Size(center.Bounds.Size.Width, center.Bounds.Size.Height * 1.75);
            var guardMask = new Rect(center.Bounds.Location, guardMaskSize);
            guardMask.Inflate(center.Bounds.Width + ySpace, 0);

            // Guards are looked for in the line row first, and in the pool only if none lie in the
            // mask; with more than one guard on a side, the last one overwrites the earlier.
            var guards = rx.Where(x => guardMask.Contains(x.Center)).ToList();
            if (guards.Count == 0)
            {
                guards = others.Where(x => guardMask.Contains(x.Center)).ToList();
            }
            foreach (var g in guards)
            {
                if ((g.Center.X - center.Center.X) * normalizer > 0)
                {
                    parsedClosed.RightGuard = new ParsedClosedPosition(g);
                }
                else
                {
                    parsedClosed.LeftGuard = new ParsedClosedPosition(g);
                }
                if (rx.Contains(g))
                    rx.Remove(g);
                else if (others.Contains(g))
                    others.Remove(g);
            }
            // A missing guard is placed one spacing away as a rectangle of the center's size, so
            // playerBounds and the gap measurement always include two guards.
            if (parsedClosed.LeftGuard == null)
            {
                totalWidth = (center.Bounds.Width + ySpace) * normalizer;
                var rec = new Rect(center.Bounds.Location, center.Bounds.Size);
                rec.Offset(-totalWidth, 0);
                parsedClosed.LeftGuard = new ParsedClosedPosition(rec);
            }
            playerBounds.Union(parsedClosed.LeftGuard.Bounds);
            if (parsedClosed.RightGuard == null)
            {
                totalWidth = (center.Bounds.Width + ySpace) * normalizer;
                var rec = new Rect(center.Bounds.Location, center.Bounds.Size);
                rec.Offset(totalWidth, 0);
                parsedClosed.RightGuard = new ParsedClosedPosition(rec);
            }
            playerBounds.Union(parsedClosed.RightGuard.Bounds);
            // The gap is re-measured from the actual guard positions. Example: a center from 100
            // to 120 and guards from 75 to 95 and 125 to 145 give a playerBounds width of 70, so
            // (70 - 60) / 2 = 5.
            ySpace = (playerBounds.Width - center.Bounds.Width - parsedClosed.LeftGuard.Bounds.Width - parsedClosed.RightGuard.Bounds.Width) / 2;
            //identify tackles
            var tackleMask = new Rect(center.Bounds.Location, guardMaskSize);
            // The tackle mask reaches two spacings on each side; centers inside the guard mask are
            // excluded, so only the outer band counts.
            tackleMask.Inflate((center.Bounds.Width + ySpace) * 2, 0);
            var tackles = rx.Where(x => tackleMask.Contains(x.Center) && !guardMask.Contains(x.Center)).ToList();
            if (tackles.Count == 0)
            {
                tackles = others.Where(x => tackleMask.Contains(x.Center) && !guardMask.Contains(x.Center)).ToList();
            }
            foreach (var t in tackles)
            {
                if ((t.Center.X - center.Center.X) * normalizer > 0)
                {
                    parsedClosed.RightTackle = new ParsedClosedPosition(t);
                }
                else
                {
                    parsedClosed.LeftTackle = new ParsedClosedPosition(t);
                }
                if (rx.Contains(t))
                    rx.Remove(t);
                else if (others.Contains(t))
                    others.Remove(t);
            }
            // Missing tackles are built two spacings out, the same way as missing guards.
            if (parsedClosed.LeftTackle == null)
            {
                totalWidth = (center.Bounds.Width + ySpace) * 2 * normalizer;
                var rec = new Rect(center.Bounds.Location, center.Bounds.Size);
                rec.Offset(-totalWidth, 0);
                parsedClosed.LeftTackle = new ParsedClosedPosition(rec);
            }
            playerBounds.Union(parsedClosed.LeftTackle.Bounds);
            if (parsedClosed.RightTackle == null)
            {
                totalWidth = (center.Bounds.Width + ySpace) * 2 * normalizer;
                var rec = new Rect(center.Bounds.Location, center.Bounds.Size);
                rec.Offset(totalWidth, 0);
                parsedClosed.RightTackle = new ParsedClosedPosition(rec);
            }
            playerBounds.Union(parsedClosed.RightTackle.Bounds);
            // Everything still unassigned, row shapes first, becomes a skill position and is then
            // split by distance from the line.
            parsedClosed.Skilled.AddRange(rx.Select(x => new ParsedClosedPosition(x)));
            parsedClosed.Skilled.AddRange(others.Select(x => new ParsedClosedPosition(x)));
            var all = new List<ParsedClosedPosition>(parsedClosed.Skilled);
            // Tight ends lie within one spacing beside the five linemen and within half a center
            // height above or below them.
            var teBounds = Rect.Inflate(playerBounds, center.Bounds.Width + ySpace, center.Bounds.Height / 2d);
            parsedClosed.TightEnds = all.Where(x => teBounds.Contains(x.Center)).ToList();
            foreach (var te in parsedClosed.TightEnds)
            {
                all.Remove(te);
            }
            // Without tight ends, the zone for backs narrows to the line's own width.
            if (parsedClosed.TightEnds.Count == 0)//add backs then
            {
                teBounds = playerBounds;
            }
            // Backs are the remaining players whose X falls strictly inside the zone, at any
            // depth. Everyone left is a receiver, and the zone is kept as OLineBounds for defense
            // identification.
            parsedClosed.RunningBacks = all.Where(x => x.Center.X > teBounds.Left && x.Center.X < teBounds.Right).ToList();
            foreach (var rb in parsedClosed.RunningBacks)
            {
                all.Remove(rb);
            }
            parsedClosed.WideReceivers = all;
            parsedClosed.OLineBounds = teBounds;
            return parsedClosed;
        }
        /// <summary>
        /// Merges the row size groups from all rows into size classes. For each group, every group
        /// within the percentage by IsSimilarPct is gathered, and their mean size becomes the key;
        /// a key already present is skipped. Because similarity is judged per group, one group can
        /// sit in more than one class. Keys are exact doubles, so close averages still form
        /// separate classes.
        /// </summary>
        private static Dictionary<System.Windows.Size, List<SizeGroup>> GroupBySize(Dictionary<int, List<SizeGroup>> yRowAvgSize, double percentage)
        {
            var similarRx = new Dictionary<System.Windows.Size, List<SizeGroup>>();
            var allSizeGroups = yRowAvgSize.SelectMany(x => x.Value);
            foreach (var rec in allSizeGroups)
            {
                var sim = allSizeGroups.Where(x => x.AvgSize.IsSimilarPct(rec.AvgSize, percentage));
                var avgH = sim.Average(x => x.AvgSize.Height);
                var avgW = sim.Average(x => x.AvgSize.Width);
                var key = new System.Windows.Size(avgW, avgH);
                if (!similarRx.ContainsKey(key))
                {

                    similarRx.Add(key, sim.ToList());
                }
            }
            return similarRx;
        }
        /// <summary>
        /// Within each row, each shape gathers every shape of similar size, and the mean width,
        /// height and center Y of that set form a SizeGroup. A set whose mean size IsSame as an
        /// existing group's is not added again, so each row keeps one group per distinct size.
        /// </summary>
        private static Dictionary<int, List<SizeGroup>> GroupByYPosAvgSize(Dictionary<int, List<XamlGeometryClosed>> yRows, double percentage)
        {
            var dict = new Dictionary<int, List<SizeGroup>>();
            foreach (var row in yRows)
            {
                var ls = new List<SizeGroup>();
                foreach (var shape in row.Value)
                {
                    var similar = row.Value.Where(x => shape.Bounds.Size.IsSimilarPct(x.Bounds.Size, percentage)).ToList();
                    var avgH = similar.Average(x => x.Bounds.Height);
                    var avgW = similar.Average(x => x.Bounds.Width);
                    var avgY = similar.Average(x => x.Center.Y);
                    var s = new System.Windows.Size(avgW, avgH);
                    if (!ls.Any(x => x.AvgSize.IsSame(s)))
                    {
                        var sz = new SizeGroup()
                        {
                            AvgSize = s,
                            AvgYPos = avgY,
                            Geometries = new List<XamlGeometryClosed>(similar)
                        };
                        ls.Add(sz);
                    }
                }
                dict.Add(row.Key, ls);
            }
            return dict;
        }
        /// <summary>
        /// Buckets closed shapes into horizontal rows. A strip one unit high and as wide as the
        /// canvas steps down from the floor of the top edge to the ceiling of the bottom edge. Each
        /// shape goes to the first strip containing its center and then leaves the pool, so it is
        /// counted once. Shapes whose centers fall outside the canvas bounds are never assigned.
        /// </summary>
        private static Dictionary<int, List<XamlGeometryClosed>> GroupByYPos(IEnumerable<XamlGeometryClosed> closedShapes, Rect canvasBounds)
        {
            var scanRect = new Rect(canvasBounds.TopLeft, new System.Windows.Size(canvasBounds.Width, 1));
            var allShapes = new List<XamlGeometryClosed>(closedShapes);
            var rowShapes = new Dictionary<int, List<XamlGeometryClosed>>();
            var lb = (int)Math.Floor(canvasBounds.Top);
            var ub = (int)Math.Ceiling(canvasBounds.Bottom);

            for (int y = lb; y < ub; y++)
            {
                scanRect.Y = y;
                var rx = allShapes.Where(x => scanRect.Contains(x.Center)).ToList();
                if (rx.Count > 0)
                {
                    rowShapes.Add(y, rx);
                    foreach (var shape in rx)
                    {
                        allShapes.Remove(shape);
                    }
                }
            }
            var arr = rowShapes.ToArray();
            var similarYRows = new Dictionary<int, List<XamlGeometryClosed>>();
            // Neighbouring strips are then merged: each key is compared with the first key of the
            // current run, using a tolerance of 2, so a run cannot creep downward one strip at a
            // time.
            var lat = 2;

            // With no shapes in any strip, arr is empty and this index throws, which Process
            // reports as the card's error.
            var currentRow = arr[0].Key;
            similarYRows.Add(currentRow, arr[0].Value);
            for (int x = 1; x < arr.Length; x++)
            {
                if (arr[x].Key.IsSimilar(currentRow, lat))
                {
                    similarYRows[currentRow].AddRange(arr[x].Value);
                    continue;
                }
                else
                {
                    currentRow = arr[x].Key;
                    similarYRows.Add(currentRow, arr[x].Value);
                }
            }
            return similarYRows;
        }
        /// <summary>
        /// Puts the line of scrimmage halfway between the center and the vertically nearest
        /// defender when that midpoint is within 20 units of the center. Example: a center at Y 300
        /// and a defender at 270 give 285, which is 15 away and used. A defender at 240 gives 270,
        /// which is 30 away, so the center's edge facing the defense is used instead.
        /// </summary>
        private static double FindLos(XamlGeometryClosed center, List<XamlGeometryTextBlock> defense, TeamSide offenseSide)
        {
            var closest = defense.OrderBy(x => Math.Abs(center.Center.Y - x.Center.Y)).FirstOrDefault();
            if (closest != null)
            {
                var los = (center.Center.Y + closest.Center.Y) / 2;
                if (Math.Abs(los - center.Center.Y) < 20)
                {
                    return los;
                }
            }
            if (offenseSide == TeamSide.Bottom)
            {
                return center.Bounds.Top;
            }
            else
            {
                return center.Bounds.Bottom;
            }
        }
        /// <summary>
        /// Shape-based players carry the shape, the first attached label, the secondary shapes and
        /// the shading along with the route tree.
        /// </summary>
        private static Player CreatePlayer(string position, Enums.PlayerPositionType positionType, TeamSide side, ParsedClosedPosition player, PlayType type)
        {
            var pl = new Player(player.RouteTree)
            {
                Side = side,
                Position = position,
                PlayerPosition = positionType,
                Type = type,
                Geometry = player.Player,
                TextBlock = player.TextBlocks.FirstOrDefault(),
                OtherGeometry = player.SecondaryShapes,
                Shade = new PlayerShade()
                {
                    Position = player.Shade,
                    Fill = player.ShadeFill
                }
            };
            return pl;
        }
        /// <summary>
        /// Label-based players have only a text block besides the route tree; no geometry or shade
        /// is set.
        /// </summary>
        private static Player CreatePlayer(string position, Enums.PlayerPositionType positionType, TeamSide side, ParsedTextBlockPosition player, PlayType type)
        {
            var pl = new Player(player.RouteTree)
            {
                Side = side,
                Position = position,
                Type = type,
                TextBlock = player.Player,
                PlayerPosition = positionType
            };
            return pl;
        }
        /// <summary>
        /// Keeps labels shorter than three characters, digits only for jerseys or letters and
        /// symbols otherwise, whose center lies past the center shape's edge away from the offense.
        /// </summary>
        private static List<XamlGeometryTextBlock> FindDefense(IEnumerable<XamlGeometryTextBlock> textBlocks, XamlGeometry.XamlGeometry center, TeamSide offenseSide, bool searchJersey)
        {
            var original = Enumerable.Empty<XamlGeometryTextBlock>();
            if (searchJersey)
            {
                original = textBlocks.Where(x => x.Text.Length < 3 && x.Text.All(y => char.IsDigit(y)));
            }
            else
            {
                original = textBlocks.Where(x => x.Text.Length < 3 && x.Text.All(y => char.IsLetter(y) || char.IsSymbol(y)));
            }
            if (offenseSide == TeamSide.Top)
            {
                return original.Where(x => x.Center.Y > center.Bounds.Bottom).ToList();
            }
            else
            {
                return original.Where(x => x.Center.Y < center.Bounds.Top).ToList();
            }
        }
        /// <summary>
        /// Keeps labels shorter than two characters that are all digits or exactly "K".
        /// </summary>
        private static List<XamlGeometryTextBlock> FindKickOff(IEnumerable<XamlGeometryTextBlock> textBlocks)
        {
            return textBlocks.Where(x => x.Text.Length < 2 && (x.Text.All(y => char.IsDigit(y)) || x.Text == "K")).ToList();
        }
        /// <summary>
        /// Keeps labels shorter than three characters made only of letters.
        /// </summary>
        private static List<XamlGeometryTextBlock> FindKickOffReturn(IEnumerable<XamlGeometryTextBlock> textBlocks)
        {
            return textBlocks.Where(x => x.Text.Length < 3 && x.Text.All(y => char.IsLetter(y))).ToList();
        }
        /// <summary>
        /// Walks down the first child while the node's EndType is None, stopping at the first node
        /// with an end type or at a leaf.
        /// </summary>
        private static ITreeNode<TreeRoute> FindFirstEndNode(ITreeNode<TreeRoute> node)
        {
            if (node.Value.EndType == LineEndType.None || node.Value.EndType == LineEndType.None)
            {
                if (node.Children == null || node.Children.Count == 0)
                {
                    return node;
                }
                else
                {
                    return FindFirstEndNode(node.Children.FirstOrDefault());
                }
            }
            return node;
        }
    }
}
