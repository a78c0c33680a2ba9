/*
 * Converts an SVG play diagram into a PlayCard of players, routes, play text and leftover shapes.
 * Process reads the SVG into WPF elements, turns them into XamlGeometry, then buckets the visible
 * closed shapes by vertical row and by similar size. It then tries ProcessNormalPlay, which finds
 * an offensive line around a single rectangle (the center) and defense labels from text. If that
 * records an error, it tries ProcessSpecialTeamsPlay, which builds kickoff and return teams from
 * text labels. Both paths link lines to players, once per team, with each pass taking the lines
 * left over from the one before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using MileNor.Core.DataStructure;
using System.Windows.Media;
using System.Windows.Controls;

using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
namespace MileNor.Core.PlayParser
{
    public static class SvgParser
    {
        /// <summary>
        /// Returns a card whose Error holds svgPage.Error when the page already failed; otherwise
        /// it returns a parsed card, or one whose Error is set if parsing threw or both layouts
        /// failed.
        /// </summary>
        public static PlayCard Process(SVGPage svgPage)
        {
            PlayCard playCard = null;

            if (svgPage.Error == null)
            {
                // Hierarchies are flattened and groups optimized so the canvas children can be
                // walked as a flat list of shapes.
                var reader = new Cyvivia.ReaderSvg() { OptimizeObjectGroups = true, FlattenHierarchies = true, UseSimpleText = true };
                var drawingPanel = reader.Read(svgPage.Filename);

                var canvas = drawingPanel.Child as Canvas;
                // The source file is removed once it has been read, and a failed delete is ignored
                // so parsing still goes on.
                try { File.Delete(svgPage.Filename); } catch { }

                var geometry = new List<XamlGeometry>();
                XamlGeometry boundry = null;
                // The first geometry built from the canvas itself gives the drawing bounds that
                // row scanning and the card's Bounds use.
                boundry = XamlGeometry.GeometryFactory(canvas).FirstOrDefault();
                foreach (UIElement child in canvas.Children)
                {
                    geometry.AddRange(XamlGeometry.GeometryFactory(child));
                }

                // Deferred query: invisible elements are filtered out each time a later step
                // enumerates it, so hidden shapes never become players, routes or orphans.
                var visibleGeom = geometry.Where(x => x.IsVisible);

                var hashAlignment = svgPage.PlaySettings.HashAlignment;
                // Only the letters L, M and R override the configured hash; any other value, or no
                // PlayInfo, keeps svgPage.PlaySettings.HashAlignment.
                if (svgPage.PlayInfo != null && svgPage.PlaySettings.HashAlignmentUseLANTATRA)
                {
                    switch (svgPage.PlayInfo.Hash)
                    {
                        case "L":
                            hashAlignment = Alignment.Left;
                            break;
                        case "M":
                            hashAlignment = Alignment.Middle;
                            break;
                        case "R":
                            hashAlignment = Alignment.Right;
                            break;
                    }
                }

                var yardline = svgPage.PlaySettings.Yardline;
                if (svgPage.PlayInfo != null && svgPage.PlaySettings.YardlineUseLANTATRA)                
                    if(int.TryParse(svgPage.PlayInfo.FieldPosition, out int yfToSearch))
                    {
                        // Worked mapping: -30 gives 30, 50 stays 50, 20 gives 80, and 0 gives 100.
                        // Values from 51 up leave the configured yardline unchanged, as does text
                        // that is not an integer.
                        if (yfToSearch < 0)
                            yardline = Math.Abs(yfToSearch);
                        else if (yfToSearch == 50)
                            yardline = 50;
                        else if (yfToSearch < 50)
                            yardline = 100 - yfToSearch;
                    }

                    // The card is filled from page settings before parsing so both play paths only
                    // add the parsed players, text and scale to it.
                    playCard = new PlayCard()
                {
                    Name = svgPage.Title,
                    SourceType = svgPage.SourceType,                    
                    Thumbnail = svgPage.Thumbnail,
                    Type = svgPage.PlaySettings.Type,                    
                    GAESettings = svgPage.GAESettings,
                    GAEDrillNotes = svgPage.GAEDrillNotes,
                    Yardline = yardline,
                    Hash = hashAlignment,
                    Bounds = boundry.Bounds,
                    DirectPlacement = svgPage.PlaySettings.DirectPlacement,
                    Splits = svgPage.WRSettings.Splits,
                    RouteDepth = svgPage.WRSettings.RouteDepth,
                    AnimationSettings = new AnimationSettings(svgPage.PlaySettings),
                    TitleAsImage = svgPage.TitleAsImage,
                    TitleDisplay = svgPage.PlaySettings.TitleDisplay,
                    ShowPlayText = svgPage.PlaySettings.ShowPlayText
                };
                try
                {
                    // Only closed shapes take part in the row and size grouping; lines, line ends
                    // and text are read later from visibleGeom.
                    var closedShapes = visibleGeom
                .Where(x => x is XamlGeometryClosed)
                .Select(x => x as XamlGeometryClosed);
                    closedShapes = MatchFillToStroke(closedShapes);

                    // The pipeline order matters: shapes are first split into horizontal rows,
                    // then into size groups within each row, then those groups are merged across
                    // rows by similar average size.
                    var closedShapesByRow = GroupByYPos(closedShapes, boundry.Bounds);

                    var closedShapesByRowSizedAvg = GroupByYPosAvgSize(closedShapesByRow, svgPage.ParserSettings.PlayerComparisonPercentage);

                    var avgSizes = GroupBySize(closedShapesByRowSizedAvg, svgPage.ParserSettings.PlayerComparisonPercentage);

                    playCard = ProcessNormalPlay(playCard, visibleGeom, avgSizes, svgPage.ParserSettings);

                    // The same card is reused for the special teams attempt, so the normal-play
                    // error is cleared first and restored if the second attempt also fails. The
                    // caller then sees the more likely cause.
                    if (playCard.HasError)
                    {
                        var normalError = playCard.Error;
                        playCard.Error = null;   // try the other way
                        playCard = ProcessSpecialTeamsPlay(playCard, visibleGeom, avgSizes, svgPage.ParserSettings.MatchRouteColor);
                        if (playCard.HasError)
                        {
                            playCard.Error = normalError;
                        }
                    }
                }
                catch (Exception ex)
                {
                    playCard.Error = ex;
                    Helpers.MessageHandler.HandleException("PARSING", ex.Message, ex);
                }
            }
            else
            {
                playCard = new PlayCard() { Error = svgPage.Error };
            }

            return playCard;
        }

        /// <summary>
        /// Used when no standard offense is found. Kickoff players are one-character digit or K
        /// labels, and return players are letter labels of up to two characters. The side holding
        /// the kicker decides orientation.
        /// </summary>
        private static PlayCard ProcessSpecialTeamsPlay(PlayCard playCard, IEnumerable<XamlGeometry> geometry, 
            Dictionary<Size, List<SizeGroup>> avgSizes, bool matchColor)
        {
            try
            {
                var textBlocks = geometry
                .Where(x => x is XamlGeometryTextBlock)
                .Select(x => x as XamlGeometryTextBlock);

                // Everything that is not text stays available as routes or orphans.
                var extraGeometry = geometry
                    .Where(x => !textBlocks.Contains(x))
                    .ToList();

                var kickoffTeam = FindKickOff(textBlocks);
                // Removing the kickoff labels first keeps K out of the return team, since K also
                // passes the letter-only test.
                var otherText = textBlocks
                    .Where(x => !kickoffTeam.Contains(x))
                    .ToList();

                var kickoffReturnTeam = FindKickOffReturn(otherText);
                otherText = otherText
                    .Where(x => !kickoffReturnTeam.Contains(x))
                    .ToList();

                // With no K label, kickoffKicker is null and reading its Center throws, which the
                // catch below turns into the card's error. An empty kickoff team makes Average
                // throw in the same way.
                var kickoffKicker = kickoffTeam.FirstOrDefault(x => x.Text == "K");
                var avgKickoffY = kickoffTeam.Average(x => x.Center.Y);

                TeamSide offenseSide;
                TeamSide defenseSide;
                double yardlinePlusY = 0;

                // Canvas Y grows downward. A kicker whose Y is below the team average (for example
                // 140 against an average of 105) sits behind the team, so the kicking team faces
                // up from the bottom. The line of scrimmage is then the kicking team's top edge,
                // or its bottom edge in the mirrored case.
                if (kickoffKicker.Center.Y > avgKickoffY)
                {
                    offenseSide = TeamSide.Bottom;
                    defenseSide = TeamSide.Top;
                    yardlinePlusY = kickoffTeam.Min(x => x.Bounds.Top);
                }
                else
                {
                    offenseSide = TeamSide.Top;
                    defenseSide = TeamSide.Bottom;
                    yardlinePlusY = kickoffTeam.Max(x => x.Bounds.Bottom);
                }
                var ppkOffense = new ParsedTextBlock(offenseSide);
                ppkOffense.Players.AddRange(kickoffTeam.Select(x => new ParsedTextBlockPosition(x)));

                var lines = extraGeometry.Where(x => x is XamlGeometryLine).Select(x => x as XamlGeometryLine).ToList();
                var lineEnds = extraGeometry.Where(x => x is XamlGeometryLineEnd).Select(x => x as XamlGeometryLineEnd).ToList();

                // The kicking team links routes first, and only the lines and line ends it leaves
                // unused are offered to the return team.
                var otherUsedLines = ppkOffense.LinkRoutes(lines, lineEnds, matchColor);

                var ppkDefense = new ParsedTextBlock(defenseSide);
                ppkDefense.Players.AddRange(kickoffReturnTeam.Select(x => new ParsedTextBlockPosition(x)));


                lines = otherUsedLines.Where(x => x is XamlGeometryLine).Select(x => x as XamlGeometryLine).ToList();
                lineEnds = otherUsedLines.Where(x => x is XamlGeometryLineEnd).Select(x => x as XamlGeometryLineEnd).ToList();

                otherUsedLines = ppkDefense.LinkRoutes(lines, lineEnds, matchColor);

                // The orphans are the lines still unused after both teams link, plus every
                // non-text element that is not a line or line end.
                otherUsedLines = otherUsedLines.Union(extraGeometry.Where(x => !(x is XamlGeometryLine) && !(x is XamlGeometryLineEnd))).ToList();



                var players = new List<Player>();

                foreach (var player in ppkOffense.Players)
                {
                    players.Add(CreatePlayer("Kickoff", PlayerPositionType.Unknown, offenseSide, player, PlayType.Kickoff));
                }
                foreach (var player in ppkDefense.Players)
                {
                    players.Add(CreatePlayer("KickoffReturn", PlayerPositionType.Unknown, defenseSide, player, PlayType.KickoffReturn));
                }

                // The scale is fixed for kickoffs because no line shape exists to measure it from.
                playCard.ScaleToFeet = 0.2;
                playCard.OffenseSide = ppkOffense.Side;
                playCard.LineOfScrimmage = yardlinePlusY;
                // The kicker's X stands in for the center column.
                playCard.Center = kickoffKicker.Center.X;

                playCard.Players = players;

                // Text that matched neither team is kept as play text.
                playCard.PlayText = otherText.Select(x => new PlayText() { TextBlock = x }).ToList();
                playCard.Orphans = otherUsedLines.Select(x => new NotProcessed() { Element = x }).ToList();
            }
            catch (Exception ex)
            {
                playCard.Error = ex;
                Helpers.MessageHandler.HandleException("PARSING", ex.Message, ex);
            }

            return playCard;
        }
        /// <summary>
        /// Finds the offense from the largest qualifying size group, attaches text, fills gaps and
        /// shading, and picks defense labels beyond the center. It then links routes for both teams
        /// and emits players. Offensive skill players on the defense's side of the line are not
        /// added.
        /// </summary>
        private static  PlayCard ProcessNormalPlay(PlayCard playCard, IEnumerable<XamlGeometry> geometry, 
            Dictionary<Size, List<SizeGroup>> avgSizes, ParserSettings parserSettings)
        {
            try
            {
                // If avgSizes is empty, the fallback returns a default Size key, and the lookup
                // below throws KeyNotFoundException into the catch.
                var maxSize = IdentifyOffense(avgSizes);

                var offense = ExtractOffense(avgSizes[maxSize]);

                // Shapes from every other size bucket can still be guards, fillers or orphans.
                var otherShapes = new List<XamlGeometryClosed>();
                foreach (var size in avgSizes)
                {
                    if (size.Key != maxSize)
                    {
                        otherShapes.AddRange(size.Value.SelectMany(x => x.Geometries));
                    }
                }

                var textBlocks = geometry
                    .Where(x => x is XamlGeometryTextBlock)
                    .Select(x => x as XamlGeometryTextBlock);

                // The text blocks returned here are later split into defense labels and the
                // remaining play text.
                var offenseTextBlocks = offense.AssignText(textBlocks);

                var lines = geometry
                    .Where(x => x is XamlGeometryLine)
                    .Select(x => x as XamlGeometryLine).ToList();
                var lineEnds = geometry
                    .Where(x => x is XamlGeometryLineEnd)
                    .Select(x => x as XamlGeometryLineEnd).ToList();

                // FillMissing runs only when a position was not found. Its results replace both
                // candidate lists, so later steps see only what it returns.
                if (offense.Offense.Any(x => !x.Found))
                {
                    otherShapes = offense.FillMissing(otherShapes);
                    lines = offense.FillMissing(lines);
                }
                var shadeBoxes = geometry
                    .Where(x => (x is XamlGeometryShade));
                var otherUsedShapes = otherShapes.Union(shadeBoxes).Union(lines).ToList();
                // The lines used for routing are the lines in the collection FillShading returns,
                // not the original line list.
                var offenseUsedShapes = offense.FillShading(otherUsedShapes);

                lines = offenseUsedShapes
                    .Where(x => x is XamlGeometryLine)
                    .Select(x => x as XamlGeometryLine).ToList();

                var defenseTextBlocks = FindDefense(offenseTextBlocks, offense.Center.Player, offense.Side, parserSettings.UseJerseyForDefense);
                // Labels taken as defenders are removed so they are not shown again as play text.
                offenseTextBlocks = offenseTextBlocks.Where(x => !defenseTextBlocks.Contains(x)).ToList();

                var defenseSide = TeamSide.Top;
                // The multiplier mirrors the Y comparisons, so "behind the line" is a single
                // greater-than test for either offense side.
                var losMultiplier = 1;
                if (offense.Side == TeamSide.Top)
                {
                    defenseSide = TeamSide.Bottom;
                    losMultiplier = -1;
                }

                var defenseLine = FindLos(offense.Center.Player, defenseTextBlocks, offense.Side);

                var singleRowDefense = new ParsedTextBlock(defenseSide);
                // The offensive line bounds and player spacing give the defense its reference for
                // sorting defenders into rows.
                singleRowDefense.IdentifyDefense(defenseTextBlocks.Select(x => new ParsedTextBlockPosition(x)), offense.OLineBounds, offense.PlayerSpacing);

                List<XamlGeometry> otherUsedLines = null;

                // Each branch runs the same two linking passes in opposite order. The second team
                // gets only what the first left unused, and the final leftovers become orphans.
                if(parserSettings.ProcessDefenseFirst)
                {
                    // Run the other team first.  If it is running backwards this might prevent conflicts
                    otherUsedLines = singleRowDefense.LinkRoutes(lines, lineEnds, parserSettings.MatchRouteColor);

                    lines = otherUsedLines
                        .Where(x => x is XamlGeometryLine)
                        .Select(x => x as XamlGeometryLine).ToList();
                    lineEnds = otherUsedLines
                        .Where(x => x is XamlGeometryLineEnd)
                        .Select(x => x as XamlGeometryLineEnd).ToList();

                    otherUsedLines = offense.LinkRoutes(lines, lineEnds, parserSettings.MatchRouteColor);
                }
                else
                {
                    otherUsedLines = offense.LinkRoutes(lines, lineEnds, parserSettings.MatchRouteColor);

                    lines = otherUsedLines
                        .Where(x => x is XamlGeometryLine)
                        .Select(x => x as XamlGeometryLine).ToList();
                    lineEnds = otherUsedLines
                        .Where(x => x is XamlGeometryLineEnd)
                        .Select(x => x as XamlGeometryLineEnd).ToList();

                    otherUsedLines = singleRowDefense.LinkRoutes(lines, lineEnds, parserSettings.MatchRouteColor);
                }

                // Motion is on the other end
                offense.LinkMotionRoutes(lines);

                // Pre-snap routes for the offense are judged against the line of scrimmage from
                // FindLos.
                offense.IdentifyPreSnapRoutes(defenseLine);

                singleRowDefense.IdentifyPreSnapRoutes();

                // The orphans are the leftover lines plus the shapes from other size buckets and
                // whatever FillShading returned.
                var orphans = otherUsedLines.
                                            Union(otherShapes).Union(offenseUsedShapes);

                var players = new List<Player>();

                // Defenders are emitted in the order line, linebackers, backs, each tagged with
                // the defense's side.
                foreach(var def in singleRowDefense.DefensiveLine)
                {
                    players.Add(CreatePlayer("Defense", PlayerPositionType.DL, defenseSide, def, PlayType.Defense));
                }
                foreach (var def in singleRowDefense.LineBackers)
                {
                    players.Add(CreatePlayer("Defense", PlayerPositionType.LB, defenseSide, def, PlayType.Defense));
                }
                foreach (var def in singleRowDefense.DefensiveBacks)
                {
                    players.Add(CreatePlayer("Defense", PlayerPositionType.DB, defenseSide, def, PlayType.Defense));
                }

                // All six core offensive positions are always added, since ExtractOffense either
                // finds or synthesizes each of them.
                players.Add(CreatePlayer("Center", PlayerPositionType.OL, offense.Side, offense.Center, PlayType.Offense));
                players.Add(CreatePlayer("RightGuard", PlayerPositionType.OL, offense.Side, offense.RightGuard, PlayType.Offense));
                players.Add(CreatePlayer("LeftGuard", PlayerPositionType.OL, offense.Side, offense.LeftGuard, PlayType.Offense));
                players.Add(CreatePlayer("RightTackle", PlayerPositionType.OL, offense.Side, offense.RightTackle, PlayType.Offense));
                players.Add(CreatePlayer("LeftTackle", PlayerPositionType.OL, offense.Side, offense.LeftTackle, PlayType.Offense));
                players.Add(CreatePlayer("QuarterBack", PlayerPositionType.QB, offense.Side, offense.QuarterBack, PlayType.Offense));

                foreach (var skill in offense.RunningBacks)
                {
                    // Example with the offense at the bottom, where the multiplier is 1 and the
                    // line is at 200: a back at Y 240 passes (240 > 200), while one at 180 is
                    // dropped. With the offense at the top, where the multiplier is -1, Y 150
                    // gives -150 > -200 and passes.
                    if (skill.Center.Y * losMultiplier > defenseLine * losMultiplier)
                    {
                        players.Add(CreatePlayer("SkilledPos", PlayerPositionType.RB, offense.Side, skill, PlayType.Offense));
                    }
                }
                // Don't add players past the LOS
                foreach (var skill in offense.TightEnds)
                {
                    if (skill.Center.Y * losMultiplier > defenseLine * losMultiplier)
                    {
                        players.Add(CreatePlayer("SkilledPos", PlayerPositionType.TE, offense.Side, skill, PlayType.Offense));
                    }
                }
                // Don't add players past the LOS
                foreach (var skill in offense.WideReceivers)
                {
                    if (skill.Center.Y * losMultiplier > defenseLine * losMultiplier)
                    {
                        players.Add(CreatePlayer("SkilledPos", PlayerPositionType.WR, offense.Side, skill, PlayType.Offense));
                    }
                }

                // Scale comes from the parsed offense, while the line of scrimmage uses the value
                // FindLos found.
                playCard.ScaleToFeet = offense.Scale;
                playCard.OffenseSide = offense.Side;
                playCard.LineOfScrimmage = defenseLine;
                // The center column is recorded one shape width to the left of the center shape's
                // midpoint.
                playCard.Center = offense.Center.Center.X - offense.Center.Bounds.Width;

                playCard.Players = players;

                playCard.PlayText = offenseTextBlocks.Select(x => new PlayText() { TextBlock = x }).ToList();
                playCard.Orphans = orphans.Select(x => new NotProcessed() { Element = x }).ToList();
            }
            catch (Exception ex)
            {
                playCard.Error = ex;
                Helpers.MessageHandler.HandleException("PARSING", ex.Message, ex);
            }

            return playCard;
        }

        /// <summary>
        /// Pairs each stroked shape with one fill-only shape of the same type that IsNear and
        /// IsSimilar accept, and copies that fill onto the stroked shape. Each fill is used at most
        /// once and is dropped once used. Unmatched fills are returned alongside all stroked
        /// shapes, and shapes that are neither stroked nor filled are left out.
        /// </summary>
        private static IEnumerable<XamlGeometryClosed> MatchFillToStroke(IEnumerable<XamlGeometryClosed> closedShapes)
        {
            var stroked = closedShapes.Where(x => x.IsStroked).ToList();
            var filled = closedShapes.Where(x => x.IsFilled && !x.IsStroked).ToList();

            foreach (var shape in stroked)
            {
                var matchingFill = filled.Where(x => x.ShapeType == shape.ShapeType && x.Center.IsNear(shape.Center, 1) && x.Area.IsSimilar(shape.Area, 1)).FirstOrDefault();
                if (matchingFill != null)
                {
                    shape.SetFill(matchingFill.FillBrush);
                    filled.Remove(matchingFill);
                }
            }

            return stroked.Union(filled);
        }

        /// <summary>
        /// Visits size buckets from most shapes to fewest, and returns the first bucket holding a
        /// row group with exactly one rectangle and more than four shapes. For example, a center
        /// square with four circles has five shapes and qualifies. If no bucket qualifies, the
        /// bucket with the most shapes is used.
        /// </summary>
        private static Size IdentifyOffense(Dictionary<Size, List<SizeGroup>> avgSizes)
        {
            var sorted = avgSizes
                .ToDictionary(k => k.Key, v => v.Value.Sum(x => x.Geometries.Count))
                .OrderByDescending(x => x.Value);

            foreach (var shapes in sorted)
            {
                var currentRow = avgSizes[shapes.Key];
                foreach (var group in currentRow)
                {
                    var shapesByYPos = group.Geometries.Where(x => x is XamlGeometryRectangle || x is XamlGeometryRectanglePath);
                    if (shapesByYPos.Count() == 1 && group.Geometries.Count > 4)
                        return shapes.Key;
                }
            }

            return sorted.FirstOrDefault().Key;
        }
        /// <summary>
        /// Builds the offense from one size bucket. The line row is the row with exactly one
        /// rectangle (the center) and the most shapes. Guards and tackles come from rectangular
        /// masks around the center, and positions that are not found are synthesized at even
        /// spacing. Leftover shapes are sorted into tight ends, backs and receivers by their
        /// horizontal position relative to the line.
        /// </summary>
        private static ParsedClosed ExtractOffense(List<SizeGroup> sizeGroups)
        {
            SizeGroup offenseLine = null;
            List<XamlGeometryClosed> otherGeom = new List<XamlGeometryClosed>();

            int maxCount = 0;
            foreach (var yRow in sizeGroups)
            {
                var offensesOnRow = yRow.Geometries.Where(x => x is XamlGeometryRectangle || x is XamlGeometryRectanglePath);
                // A row that fails the test when it is visited goes to otherGeom, where it remains
                // a candidate for the QB, guards, tackles or skill players.
                if (offensesOnRow.Count() == 1 && maxCount < yRow.Geometries.Count())
                {
                    offenseLine = yRow;
                    maxCount = yRow.Geometries.Count();
                }
                else
                {
                    otherGeom.AddRange(yRow.Geometries);
                }
            }

            if (offenseLine == null)
                throw new Exception("Could not find offense line of scrimmage.  Cannot process play.");


            var parsedClosed = new ParsedClosed();

            var remainingLine = new List<XamlGeometryClosed>(offenseLine.Geometries);

            // The first single instance is the center
            var centerShape = remainingLine.FirstOrDefault(x => x is XamlGeometryRectangle || x is XamlGeometryRectanglePath);
            if (centerShape == null)
                throw new Exception("Could not find the Center position.  Cannot process play.");

            parsedClosed.Center = new ParsedClosedPosition(centerShape);
            remainingLine.Remove(centerShape);

            // QB
            var resultMax = otherGeom.Where(x => 
                !x.IsDashed &&
                centerShape.Bounds.Left < x.Center.X && 
                centerShape.Bounds.Right > x.Center.X)
                .OrderBy(y => Math.Abs(y.Center.Y -  centerShape.Center.Y))
                .ThenBy(x => Math.Abs(x.Center.X - centerShape.Center.X));

            XamlGeometryClosed qbShape = null;
            var maxItem = resultMax.FirstOrDefault();


            if (maxItem != null)
            {
                // The nearest candidate only chooses the side. The QB is the nearest candidate
                // lying fully past the center's far edge on that side, so an overlapping shape is
                // skipped.
                if (maxItem.Center.Y > centerShape.Center.Y)
                {
                    qbShape = resultMax.FirstOrDefault(x => x.Center.Y > centerShape.Bounds.Bottom);
                }
                else
                {
                    qbShape = resultMax.FirstOrDefault(x => x.Center.Y < centerShape.Bounds.Top);
                }
            }
            if (qbShape == null)
                throw new Exception("Could not find Quarterback position.  Cannot process play.");

            parsedClosed.QuarterBack = new ParsedClosedPosition(qbShape);
            otherGeom.Remove(qbShape);

            var multiplier = 1;
            // The multiplier mirrors left and right for an offense at the top, so "right" always
            // means the offense's own right.
            if (parsedClosed.Side == TeamSide.Top)
                multiplier = -1;

            // For example, a center width of 20 gives an adjustment of 5 and a player spacing of
            // 25.
            var adjustment = centerShape.Bounds.Width / 4;


            parsedClosed.PlayerSpacing = centerShape.Bounds.Width + adjustment;

            var bounds = new Rect(parsedClosed.Center.Bounds.Location, parsedClosed.Center.Bounds.Size);

            var halfSize = new Size(centerShape.Bounds.Size.Width, centerShape.Bounds.Size.Height * 1.75);
            // The guard mask starts at the center's top-left corner and is 1.75 center heights
            // tall. It is widened by one spacing on each side, so a 20-wide center at X 100 covers
            // X 75 to 145.
            var guardMask = new Rect(centerShape.Bounds.Location, halfSize);
            guardMask.Inflate(centerShape.Bounds.Width + adjustment, 0);
            var guards = remainingLine.Where(x => guardMask.Contains(x.Center)).ToList();
            // Guards are searched in the line row first; other rows are searched only when the
            // line row has none.
            if (guards.Count == 0)
            {
                guards = otherGeom.Where(x => guardMask.Contains(x.Center)).ToList();
            }

            // A later guard on the same side replaces an earlier one. Used shapes are taken out of
            // their source list so they are not reused as skill players.
            foreach (var geom in guards)
            {
                if (((geom.Center.X - centerShape.Center.X) * multiplier) > 0)
                {
                    parsedClosed.RightGuard = new ParsedClosedPosition(geom);
                }
                else
                {
                    parsedClosed.LeftGuard = new ParsedClosedPosition(geom);
                }

                if (remainingLine.Contains(geom))
                {
                    remainingLine.Remove(geom);
                }
                else if(otherGeom.Contains(geom))
                {
                    otherGeom.Remove(geom);
                }
            }
            // A missing guard is synthesized as a copy of the center's rectangle, moved one
            // spacing toward that side.
            if (parsedClosed.LeftGuard == null)
            {
                var guardSpacing = (centerShape.Bounds.Width + adjustment) * multiplier;
                var geom = new Rect(centerShape.Bounds.Location, centerShape.Bounds.Size);
                geom.Offset(-guardSpacing, 0);
                parsedClosed.LeftGuard = new ParsedClosedPosition(geom);
            }
            bounds.Union(parsedClosed.LeftGuard.Bounds);

            if (parsedClosed.RightGuard == null)
            {
                var guardSpacing = (centerShape.Bounds.Width + adjustment) * multiplier;
                var geom = new Rect(centerShape.Bounds.Location, centerShape.Bounds.Size);
                geom.Offset(guardSpacing, 0);
                parsedClosed.RightGuard = new ParsedClosedPosition(geom);
            }
            bounds.Union(parsedClosed.RightGuard.Bounds);

            // The adjustment becomes the average gap between interior linemen. For example, lines
            // spanning 75 to 145 with three 20-wide shapes give (70 - 60) / 2 = 5.
            adjustment = (bounds.Width - centerShape.Bounds.Width - parsedClosed.LeftGuard.Bounds.Width - parsedClosed.RightGuard.Bounds.Width) / 2;

            var tackleGeom = new Rect(centerShape.Bounds.Location, halfSize);
            // The tackle mask reaches two spacings out on each side, and shapes already inside the
            // guard mask are excluded from it.
            tackleGeom.Inflate((centerShape.Bounds.Width + adjustment) * 2, 0);
            var tackles = remainingLine.Where(x => tackleGeom.Contains(x.Center) && !guardMask.Contains(x.Center)).ToList();
            if (tackles.Count == 0)
            {
                tackles = otherGeom.Where(x => tackleGeom.Contains(x.Center) && !guardMask.Contains(x.Center)).ToList();
            }

            foreach (var geom in tackles)
            {
                if (((geom.Center.X - centerShape.Center.X) * multiplier) > 0)
                {
                    parsedClosed.RightTackle = new ParsedClosedPosition(geom);
                }
                else
                {
                    parsedClosed.LeftTackle = new ParsedClosedPosition(geom);
                }

                if (remainingLine.Contains(geom))
                {
                    remainingLine.Remove(geom);
                }
                else if (otherGeom.Contains(geom))
                {
                    otherGeom.Remove(geom);
                }
            }
            // A missing tackle is placed two spacings from the center, the same way missing guards
            // are placed.
            if (parsedClosed.LeftTackle == null)
            {
                var guardSpacing = (centerShape.Bounds.Width + adjustment) * 2 * multiplier;
                var geom = new Rect(centerShape.Bounds.Location, centerShape.Bounds.Size);
                geom.Offset(-guardSpacing, 0);
                parsedClosed.LeftTackle = new ParsedClosedPosition(geom);
            }
            bounds.Union(parsedClosed.LeftTackle.Bounds);

            if (parsedClosed.RightTackle == null)
            {
                var guardSpacing = (centerShape.Bounds.Width + adjustment) * 2 * multiplier;
                var geom = new Rect(centerShape.Bounds.Location, centerShape.Bounds.Size);
                geom.Offset(guardSpacing, 0);
                parsedClosed.RightTackle = new ParsedClosedPosition(geom);
            }
            bounds.Union(parsedClosed.RightTackle.Bounds);

            parsedClosed.Skilled.AddRange(remainingLine.Select(x => new ParsedClosedPosition(x)));
            parsedClosed.Skilled.AddRange(otherGeom.Select(x => new ParsedClosedPosition(x)));

            var skilled = new List<ParsedClosedPosition>(parsedClosed.Skilled);

            // The tight end zone is the line's bounds widened by one spacing horizontally and half
            // a center height vertically.
            var teBounds = Rect.Inflate(bounds, centerShape.Bounds.Width + adjustment, centerShape.Bounds.Height / 2);
            parsedClosed.TightEnds = skilled.Where(x => teBounds.Contains(x.Center)).ToList();
            foreach (var te in parsedClosed.TightEnds)
                skilled.Remove(te);

            // With no tight ends, backs are judged against the bare line bounds, and those bounds
            // are also stored as OLineBounds.
            if (parsedClosed.TightEnds.Count == 0)
                teBounds = bounds;

            // Backs are skill shapes whose center lies horizontally within the zone, at any depth.
            // Whatever remains becomes wide receivers.
            parsedClosed.RunningBacks = skilled.Where(x => x.Center.X > teBounds.Left  & x.Center.X < teBounds.Right).ToList();
            foreach (var rb in parsedClosed.RunningBacks)
                skilled.Remove(rb);

            parsedClosed.WideReceivers = skilled;
            parsedClosed.OLineBounds = teBounds;
            return parsedClosed;
        }

        /// <summary>
        /// Merges row-level size groups across the whole drawing. For each group, every group whose
        /// average size IsSimilarPct accepts is averaged into a new Size key. A key is stored only
        /// the first time that exact Size appears, so one group can appear under more than one key.
        /// </summary>
        private static Dictionary<Size, List<SizeGroup>> GroupBySize(Dictionary<int, List<SizeGroup>> yRowAvgSize, double percentage)
        {
            var setByShapeSizeTemp = new Dictionary<Size, List<SizeGroup>>();

            var slimmedDownList = yRowAvgSize.SelectMany(x => x.Value);
            foreach (var allSizeGroup in slimmedDownList)
            {
                var inSizePercent = slimmedDownList.Where(x =>
                    x.AvgSize.IsSimilarPct(allSizeGroup.AvgSize, percentage));

                var avgY = inSizePercent.Average(x => x.AvgSize.Height);
                var avgX = inSizePercent.Average(x => x.AvgSize.Width);
                var finalSize = new Size(avgX, avgY);

                if (!setByShapeSizeTemp.ContainsKey(finalSize))
                {
                    setByShapeSizeTemp.Add(finalSize, inSizePercent.ToList());
                }
            }


            return setByShapeSizeTemp;
        }
        /// <summary>
        /// Within each row, every shape gathers the shapes of similar size, including itself, and
        /// averages them into a group. A group is kept only if no existing group's size IsSame
        /// accepts it within 1, which prevents each member of a cluster from adding its own copy.
        /// </summary>
        private static Dictionary<int, List<SizeGroup>> GroupByYPosAvgSize(Dictionary<int, List<XamlGeometryClosed>> yRows, double percentage)
        {
            var setByShapeYRowTemp = new Dictionary<int, List<SizeGroup>>();

            foreach (var yRow in yRows)
            {
                var avgSizes = new List<SizeGroup>();
                foreach (var shape in yRow.Value)
                {
                    var shapes = yRow.Value.Where(x => shape.Bounds.Size.IsSimilarPct(x.Bounds.Size, percentage)).ToList();
                    var avgHeight = shapes.Average(x => x.Bounds.Height);
                    var avgWidth = shapes.Average(x => x.Bounds.Width);
                    var avgYPos = shapes.Average(x => x.Center.Y);
                    var avgSize = new Size(avgWidth, avgHeight);
                    
                    if (!avgSizes.Any(x => x.AvgSize.IsSame(avgSize, 1)))
                    {
                        var addNew = new SizeGroup() { AvgSize = avgSize, AvgYPos = avgYPos, Geometries = new List<XamlGeometryClosed>(shapes) };
                        avgSizes.Add(addNew);
                    }
                }

                setByShapeYRowTemp.Add(yRow.Key, avgSizes);
            }

            return setByShapeYRowTemp;
        }
        /// <summary>
        /// Sweeps a strip one unit high and as wide as the canvas down the canvas one unit at a
        /// time. Each shape goes to the first strip containing its center and is then removed from
        /// the pool, so it lands in exactly one row keyed by that strip's Y.
        /// </summary>
        private static Dictionary<int, List<XamlGeometryClosed>> GroupByYPos(IEnumerable<XamlGeometryClosed> closedShapes, Rect canvasBounds)
        {

            var scanRect = new Rect(canvasBounds.TopLeft, new Size(canvasBounds.Width, 1));
            var remainingGeom = new List<XamlGeometryClosed>(closedShapes);

            var itemsByY = new Dictionary<int, List<XamlGeometryClosed>>();

            for (int scanY = (int)Math.Floor(canvasBounds.Top); scanY < Math.Ceiling(canvasBounds.Bottom); scanY++)
            {
                scanRect.Y = scanY;
                var found = remainingGeom.Where(x => scanRect.Contains(x.Center)).ToList();
                if (found.Count > 0)
                {
                    itemsByY.Add(scanY, found);
                    foreach (var f in found)
                    {
                        remainingGeom.Remove(f);
                    }
                }
            }

            // Combine rows that are really close
            var beforeCombine = itemsByY.ToArray();
            var combined = new Dictionary<int, List<XamlGeometryClosed>>();

            var tolerance = 2;
            // An empty result makes this index throw, which the caller's catch records as the
            // card's error.
            var currentKey = beforeCombine[0].Key;
            combined.Add(currentKey, beforeCombine[0].Value);

            for (int i = 1; i < beforeCombine.Length; i++)
            {
                // Each key is compared with the first key of the current merged row, not the
                // previous key. A run of rows drifting downward therefore starts a new row once it
                // is no longer similar to that first key.
                if (beforeCombine[i].Key.IsSimilar(currentKey, tolerance))
                {
                    combined[currentKey].AddRange(beforeCombine[i].Value);
                }
                else
                {
                    currentKey = beforeCombine[i].Key;
                    combined.Add(currentKey, beforeCombine[i].Value);
                }
            }

            return combined;
        }

        /// <summary>
        /// Places the line of scrimmage midway between the center and the vertically nearest
        /// defense label, when that midpoint is within 20 units of the center. For example, center
        /// Y 300 and defender 270 give 285. A defender at 250 would give 275, which is 25 away, so
        /// the fallback is used: the center's edge facing the defense.
        /// </summary>
        private static double FindLos(XamlGeometryClosed center, List<XamlGeometryTextBlock> defense, TeamSide offenseSide)
        {
            var maxDefense = defense.OrderBy(x => Math.Abs(center.Center.Y - x.Center.Y)).FirstOrDefault();
            if (maxDefense != null)
            {
                var average = (center.Center.Y + maxDefense.Center.Y) / 2;
                if (Math.Abs(average - center.Center.Y) < 20)
                {
                    return average;
                }
            }

            if (offenseSide == TeamSide.Bottom)
                return center.Bounds.Top;
            else
                return center.Bounds.Bottom;

        }

        /// <summary>
        /// Builds a player from a shape-based position, taking only the first attached text block
        /// as its label and carrying the secondary shapes and shading.
        /// </summary>
        private static Player CreatePlayer(string position, PlayerPositionType positionType, TeamSide side, ParsedClosedPosition player, PlayType type)
        {
            var ret = new Player(player.RouteTree)
            {
                Side = side,
                Position = position,
                PlayerPosition = positionType,
                Type = type,
                Geometry = player.Player,
                TextBlock = player.TextBlocks.FirstOrDefault(),
                OtherGeometry = player.SecondaryShapes,
                Shade = new PlayerShade() { Position = player.Shade, Fill = player.ShadeFill }
            };


            return ret;
        }
        /// <summary>
        /// Builds a text-only player used for defenders and kickoff teams; it has no shape,
        /// secondary shapes or shading.
        /// </summary>
        private static Player CreatePlayer(string position, PlayerPositionType positionType, TeamSide side, 
            ParsedTextBlockPosition player, PlayType type)
        {
            var ret = new Player(player.RouteTree)
            {
                Side = side,
                Position = position,
                Type = type,
                TextBlock = player.Player,
                PlayerPosition = positionType
            };

            return ret;
        }

        /// <summary>
        /// Defense labels are one or two characters: digits when jersey numbers are used, or
        /// letters and symbols otherwise. Only labels lying fully past the center's edge on the far
        /// side from the offense are returned.
        /// </summary>
        private static List<XamlGeometryTextBlock> FindDefense(IEnumerable<XamlGeometryTextBlock> textBlocks, XamlGeometry center, TeamSide offenseSide, bool searchJersey)
        {
            IEnumerable<XamlGeometryTextBlock> defensePositions;
            if (searchJersey)
            {
                defensePositions = textBlocks.Where(x => 
                                x.Text.Length < 3 && 
                                x.Text.All(y => char.IsDigit(y)));
            }
            else
            {
                defensePositions = textBlocks.Where(x => 
                                    x.Text.Length < 3 &&
                                    x.Text.All(y => char.IsLetter(y) || char.IsSymbol(y)));
            }

            if (offenseSide == TeamSide.Top)
            {
                return defensePositions
                    .Where(x => x.Center.Y > center.Bounds.Bottom)
                    .ToList();
            }
            else
            {
                return defensePositions
                    .Where(x => x.Center.Y < center.Bounds.Top)
                    .ToList();
            }
        }

        /// <summary>
        /// Kickoff labels are single digits or K, so two-digit jerseys are not picked up.
        /// </summary>
        private static List<XamlGeometryTextBlock> FindKickOff(IEnumerable<XamlGeometryTextBlock> textBlocks)
        {
            return textBlocks
                .Where(x => x.Text.Length < 2 && 
                        (x.Text.All(y => char.IsDigit(y)) || x.Text == "K"))
                .ToList();
        }
        /// <summary>
        /// Return team labels are one or two letters; a single symbol or any digit excludes a
        /// label.
        /// </summary>
        private static List<XamlGeometryTextBlock> FindKickOffReturn(IEnumerable<XamlGeometryTextBlock> textBlocks)
        {
            return textBlocks
                .Where(x => x.Text.Length < 3 &&
                        x.Text.All(y => char.IsLetter(y)))
                .ToList();
        }

        private static ITreeNode<TreeRoute> FindFirstEndNode(ITreeNode<TreeRoute> node)
        {
            if (node.Value.EndType == LineEndType.None || node.Value.EndType == LineEndType.None)
            {
                if(node.Children == null || node.Children.Count == 0)
                {
                    return node;
                }
                else
                    return FindFirstEndNode(node.Children.FirstOrDefault());
            }
            return node;
        }




    }
}
