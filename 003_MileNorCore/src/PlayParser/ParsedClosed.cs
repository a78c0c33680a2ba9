/*
 * Collects the parsed offensive positions of one formation and ties the drawn geometry to them.
 * LinkRoutes makes each line that starts on a position the root of that position's route tree. It
 * then follows lines whose starts meet a route's end, attaches arrowheads or block ends, and hangs
 * leftover lines that start on an existing route as option branches. LinkMotionRoutes builds
 * dashed pre-snap chains that end on a player and moves the player to their start, and
 * IdentifyPreSnapRoutes reclassifies dashed branches that stay behind the line of scrimmage. Every
 * linking step removes the lines and ends it uses from the shared lists, so each is attached once,
 * and every method returns the geometry no position claimed.
 */
using MileNor.Core.DataStructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MileNor.Core;

using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
namespace MileNor.Core.PlayParser
{
    public class ParsedClosed
    {
        public ParsedClosed()
        {
            this.Skilled = new List<ParsedClosedPosition>();
        }

        public TeamSide Side
        {
            get
            {
                // Y grows downward, so a quarterback drawn below the center means the offense sits
                // at the bottom; this reads the Player shape of both QuarterBack and Center.
                if (QuarterBack.Player.Center.Y > Center.Player.Center.Y)
                    return TeamSide.Bottom;
                else
                    return TeamSide.Top;
            }
        }

        public ParsedClosedPosition Center { get; set; }

        public ParsedClosedPosition LeftGuard { get; set; }

        public ParsedClosedPosition RightGuard { get; set; }

        public ParsedClosedPosition LeftTackle { get; set; }

        public ParsedClosedPosition RightTackle { get; set; }

        public ParsedClosedPosition QuarterBack { get; set; }

        public List<ParsedClosedPosition> RunningBacks { get; set; }

        public List<ParsedClosedPosition> TightEnds { get; set; }

        public List<ParsedClosedPosition> WideReceivers { get; set; }

        public List<ParsedClosedPosition> Skilled { get; set; }

        public Rect OLineBounds { get; set; }

        public double PlayerSpacing { get; set; }

        /// <summary>
        /// A new list on every call, ordered center, guards, tackles, quarterback, then Skilled;
        /// empty slots are skipped, and only Skilled contributes beyond the six named slots.
        /// </summary>
        public List<ParsedClosedPosition> Offense
        {
            get
            {
                var offense = new List<ParsedClosedPosition>();
                if (Center != null)
                    offense.Add(Center);
                if (LeftGuard != null)
                    offense.Add(LeftGuard);
                if (RightGuard != null)
                    offense.Add(RightGuard);
                if (LeftTackle != null)
                    offense.Add(LeftTackle);
                if (RightTackle != null)
                    offense.Add(RightTackle);
                if (QuarterBack != null)
                    offense.Add(QuarterBack);
                if (Skilled != null)
                    offense.AddRange(Skilled);

                return offense;
            }
        }

        /// <summary>
        /// Divides 20.5 by the width of the union of both tackles' bounds, e.g. a width of 41 gives
        /// 0.5; a zero width keeps the default 0.4. Both tackles must be set.
        /// </summary>
        public double Scale
        {
            get
            {
                var scale = 0.4;
                var offenseBounds = Rect.Union(LeftTackle.Bounds, RightTackle.Bounds);
                if (offenseBounds.Width > 0)
                {
                    scale = scaleFactor / offenseBounds.Width;
                }
                return scale;
            }
        }

        static readonly double scaleFactor = 20.5;

        /// <summary>
        /// Returns a zero-sized Rect at the origin when the array is null or empty, otherwise the
        /// union of every element's bounds.
        /// </summary>
        private static Rect UnionBounds(XamlGeometry[] geometry)
        {
            var bounds = new Rect();

            if (geometry != null && geometry.Length > 0)
            {
                bounds = geometry[0].Bounds;
                for (int i = 1; i < geometry.Length; i++)
                {
                    bounds = Rect.Union(bounds, geometry[i].Bounds);
                }
            }

            return bounds;
        }

        /// <summary>
        /// Consumes the lists it is given: every linked line and line end is removed, so what the
        /// caller gets back is the unclaimed lines followed by the unclaimed ends.
        /// </summary>
        public List<XamlGeometry> LinkRoutes(List<XamlGeometryLine> lines, List<XamlGeometryLineEnd> lineEnds, bool matchColor)
        {
            var outputList = new List<XamlGeometry>();
            var players = Offense;
            foreach (var player in players)
            {
                var otherPlayers = players.Where(x => x != player).ToList();
                // A snapshot taken before any linking, which is why the loop below has to check
                // that each line is still present in the list.
                var intersectingLines = lines.Where(x => player.Bounds.IntersectsWith(x.StartRect)).ToList();
                foreach (var line in intersectingLines)
                {
                    // The line must not have been linked already by an earlier recursion, and both
                    // tests must pass. This player must be the nearest player to the line start,
                    // and the start must not be read as the continuation of another line.
                    if (lines.Contains(line) && IsClosestPlayer(player, line, otherPlayers) && LineIsClosestPlayer(line, player, lines))
                    {
                        // A dashed line starts an option branch, a solid one a plain post-snap
                        // route; the route is anchored at the player's center rather than at the
                        // drawn line start.
                        var node = player.RouteTree.Children.Add(new TreeNode<TreeRoute>(new TreeRoute(line, line.IsDashed ? RouteType.PostSnapOption : RouteType.PostSnap)));
                        node.Value.StartPoint = player.Center;
                        lines.Remove(line);

                        // Removing the line before recursing keeps deeper calls from linking it a
                        // second time.
                        LinkLine(node, ref lines, ref lineEnds, matchColor);
                    }
                }

            }

            // anything left over should be an option route
            if (lines.Count > 0)
            {
                foreach (var player in players)
                {
                    foreach (var childNode in player.RouteTree.Children)
                    {
                        // The second pass accepts lines that start anywhere along an existing
                        // route, not only at its end.
                        LinkOptionLine(childNode, ref lines, ref lineEnds, matchColor);
                    }
                }
            }

            outputList.AddRange(lines);
            outputList.AddRange(lineEnds);
            return outputList;
        }

        /// <summary>
        /// Only dashed lines whose end touches a player are candidates, and only the lines left
        /// unlinked are returned.
        /// </summary>
        public List<XamlGeometry> LinkMotionRoutes(List<XamlGeometryLine> lines)
        {
            var outputList = new List<XamlGeometry>();
            var players = Offense;
            foreach (var player in players)
            {
                var otherPlayers = players.Where(x => x != player).ToList();
                var intersectingLines = lines.Where(x => x.IsDashed && player.Bounds.IntersectsWith(x.EndRect)).ToList();
                foreach (var line in intersectingLines)
                {
                    if (IsClosestPlayerEnd(player, line, otherPlayers))
                    {
                        var node = new TreeNode<TreeRoute>(new TreeRoute(line, RouteType.PreSnap));
                        // Inserted at index 0 so the motion comes before any route the player
                        // already has.
                        player.RouteTree.Children.Insert(0, node);
                        lines.Remove(line);

                        LinkMotionLine(node, ref lines);
                    }

                    // Runs after each candidate line, so the player ends up moved to the start of
                    // its first route and that route's StartPoint follows the moved center.
                    if (player.RouteTree.Children.Count > 0)
                    {
                        var node = player.RouteTree.Children[0];
                        player.Move(node.Value.Start);
                        node.Value.StartPoint = player.Center;
                    }
                }
            }

            outputList.AddRange(lines);
            return outputList;
        }

        /// <summary>
        /// Only rivals whose bounds also touch the line start compete, and the test is strict, so a
        /// tie goes against this player; e.g. rival 9 and player 4 in squared distance returns
        /// true.
        /// </summary>
        private bool IsClosestPlayer(ParsedClosedPosition player, XamlGeometryLine line, List<ParsedClosedPosition> otherPlayers)
        {
            var otherPlayerDistances = otherPlayers.Where(x => player != x && x.Bounds.IntersectsWith(line.StartRect))
                                                   .Select(x => (x.Center - line.Start).LengthSquared); // use squared to avoid sqrt

            if (otherPlayerDistances.Count() > 0)
            {
                var minDist = otherPlayerDistances.Min();

                return minDist > (player.Center - line.Start).LengthSquared;
            }

            return true;
        }

        /// <summary>
        /// The same test as IsClosestPlayer, measured at the line's end, for motion lines that
        /// finish on a player.
        /// </summary>
        private bool IsClosestPlayerEnd(ParsedClosedPosition player, XamlGeometryLine line, List<ParsedClosedPosition> otherPlayers)
        {
            var otherPlayerDistances = otherPlayers.Where(x => player != x && x.Bounds.IntersectsWith(line.EndRect))
                                                   .Select(x => (x.Center - line.End).LengthSquared); // use squared to avoid sqrt

            if (otherPlayerDistances.Count() > 0)
            {
                var minDist = otherPlayerDistances.Min();

                return minDist > (player.Center - line.End).LengthSquared;
            }

            return true;
        }

        /// <summary>
        /// Marks the node and each ancestor as pre-snap, stopping at the tree root, whose node
        /// carries no value.
        /// </summary>
        private static void MakeRoutePreSnap(ITreeNode<TreeRoute> node)
        {
            node.Value.RouteType = RouteType.PreSnap;

            if (node.Parent != null && node.Parent.Value != null)
                MakeRoutePreSnap(node.Parent);
        }

        /// <summary>
        /// True only when this node's path and every ancestor's path all lie behind the line of
        /// scrimmage.
        /// </summary>
        private static bool IsBehindLOS(TeamSide offenseSide, double los, ITreeNode<TreeRoute> node)
        {
            if (IsBehindLOS(offenseSide, los, node.Value.RoutePath.Bounds))
            {
                if (node.Parent != null && node.Parent.Value != null)
                    return IsBehindLOS(offenseSide, los, node.Parent); // check the parent
                else
                    return true;
            }
            else
            {
                return false;
            }
        }

        public void IdentifyPreSnapRoutes(double los)
        {
            // try to identify pre-snap routes that are incorrectly classified as post snap routes
            foreach (var player in Offense)
            {
                // Only the first dashed child that lies fully behind the line is used per player.
                ITreeNode<TreeRoute> preSnapNode = null;
                foreach (var childNode in player.RouteTree.Children)
                {
                    if (childNode.Value.RouteType == RouteType.PostSnapOption && IsBehindLOS(Side, los, childNode))
                    {
                        preSnapNode = FindLastPreSnapNode(childNode, los);
                        break;
                    }
                }

                if (preSnapNode != null)
                {
                    // The whole chain from the deepest qualifying node up to the root becomes
                    // pre-snap.
                    MakeRoutePreSnap(preSnapNode);

                    if (preSnapNode.Children != null)
                    {
                        // SetParent changes preSnapNode.Children, so the loop enumerates a copy;
                        // each branch is re-hung under the root and starts where the motion ends.
                        foreach (var snapNode in preSnapNode.Children.ToArray()) // create a copy of the array to enumerate
                        {
                            snapNode.SetParent(player.RouteTree, true);
                            snapNode.Value.StartPoint = preSnapNode.Value.End;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows only the first option child at each level and stops at the deepest node whose
        /// option child is not behind the line.
        /// </summary>
        private ITreeNode<TreeRoute> FindLastPreSnapNode(ITreeNode<TreeRoute> node, double los)
        {
            var postSnapNode = node.Children.Where(x => x.Value.RouteType == RouteType.PostSnapOption).FirstOrDefault();
            if (postSnapNode != null && IsBehindLOS(Side, los, postSnapNode))
            {
                return FindLastPreSnapNode(postSnapNode, los);
            }

            return node;
        }

        /// <summary>
        /// For a bottom offense, behind means a larger Y: with los 100, a route whose top is 120 is
        /// behind; for a top offense, the route's bottom must be above los.
        /// </summary>
        private static bool IsBehindLOS(TeamSide offenseSide, double los, Rect bounds)
        {
            if (offenseSide == TeamSide.Bottom)
                return bounds.Top > los;
            else
                return bounds.Bottom < los;
        }

        /// <summary>
        /// Other lines of the same dash style that end inside this line's start rectangle compete
        /// as its predecessor. The player wins if any point of its outline is strictly nearer to
        /// the start than the nearest such end; e.g. an end at squared distance 25 loses to an
        /// outline point at 16.
        /// </summary>
        private bool LineIsClosestPlayer(XamlGeometryLine line, ParsedClosedPosition player, List<XamlGeometryLine> otherLines)
        {
            var otherLineDistances = otherLines.Where(x => line != x && line.IsDashed == x.IsDashed && line.StartRect.Contains(x.End))
                                               .Select(x => (line.Start - x.End).LengthSquared); // use squared to avoid sqrt

            if (otherLineDistances.Count() > 0)
            {
                double minDist = otherLineDistances.Min();

                foreach (var p in player.Player.GetPathPoints())
                {
                    if ((p - line.Start).LengthSquared < minDist)
                        return true;
                }

                return false;
            }

            return true;
        }

        private void LinkLine(ITreeNode<TreeRoute> node, ref List<XamlGeometryLine> lines, ref List<XamlGeometryLineEnd> lineEnds, bool matchColor)
        {
            // The nearest same-colored arrowhead touching the route end is taken; this color test
            // applies whatever matchColor says.
            var intersectLineEnds = lineEnds.Where(x => x.Bounds.IntersectsWith(node.Value.RouteEndRect) && x.Color == node.Value.Color).OrderBy(x => (x.Center - node.Value.End).LengthSquared).ToList();
            var lineEnd = intersectLineEnds.FirstOrDefault();
            if (lineEnd != null)
            {
                lineEnds.Remove(lineEnd);
                node.Value.RouteEnd = lineEnd;
                node.Value.EndType = lineEnd.EndType;
            }
            else
            {
                // see if the end of the route is hitting a line - if so convert to block
                var intersectLine = lines.Where(x => x.CanBeBlock && x.CenterRect.IntersectsWith(node.Value.RouteEndRect) && x.Color == node.Value.Color).OrderBy(x => x.Length).FirstOrDefault(); // Match block size
                // Accepted only when the route end lands nearer the line's midpoint than either
                // endpoint, so a route meeting the tip of a line is not read as a block.
                if (intersectLine != null && IsClosestToLineCenter(intersectLine, node.Value.End))
                {
                    lines.Remove(intersectLine);
                    node.Value.RouteEnd = intersectLine.ConvertToBlock(intersectLine.Start, intersectLine.End);
                    node.Value.EndType = LineEndType.Block;
                }
            }

            // now try to find the same route
            var endNodes = lines.Where(x => x.StartRect.IntersectsWith(node.Value.RouteEndRect) && (!matchColor || x.Color == node.Value.Color)).ToList();
            // The fallback searches the attached end's bounds, which can reach further than the
            // route's own end rectangle.
            if (endNodes.Count <= 0 && node.Value.RouteEnd != null) // if there are no lines based on route end - try to use line end
            {
                endNodes = lines.Where(x => x.StartRect.IntersectsWith(node.Value.RouteEnd.Bounds) && (!matchColor || x.Color == node.Value.Color)).ToList();
            }

            // Every line starting at this end becomes a child, so one route can fork into several
            // continuations, each linked recursively in turn.
            foreach (var endNode in endNodes)
            {
                lines.Remove(endNode);
                var newNode = node.Children.Add(new TreeNode<TreeRoute>(new TreeRoute(endNode, endNode.IsDashed ? RouteType.PostSnapOption : RouteType.PostSnap)));

                LinkLine(newNode, ref lines, ref lineEnds, matchColor);
            }
        }

        /// <summary>
        /// Lines whose end touches this node's start are earlier motion segments of the same color.
        /// </summary>
        private void LinkMotionLine(ITreeNode<TreeRoute> node, ref List<XamlGeometryLine> lines)
        {
            var endLines = lines.Where(x => x.EndRect.IntersectsWith(node.Value.RouteStartRect) && x.Color == node.Value.Color).ToList();

            foreach (var line in endLines)
            {
                // A line may already have been consumed by the recursive call made for an earlier
                // line, so it is skipped here.
                if (!lines.Remove(line))
                    continue;
                node.Children.Insert(0, new TreeNode<TreeRoute>(new TreeRoute(line, RouteType.PreSnap)));

                // Recurses on the same node rather than on the new child, so further segments are
                // searched at this node's start and also go to the front of its children.
                LinkMotionLine(node, ref lines);
            }
        }

        /// <summary>
        /// For a line (0,0)-(10,0) and point (5,1) the squared distances are 1 to the center and 26
        /// to each end, so the result is true; a null point gives false.
        /// </summary>
        private bool IsClosestToLineCenter(XamlGeometryLine line, Point? point)
        {
            if (point != null)
            {
                var lenC = (line.Center - point.Value).LengthSquared;
                var lenS = (line.Start - point.Value).LengthSquared;
                var lenE = (line.End - point.Value).LengthSquared;
                return (lenC < lenS && lenC < lenE);
            }
            return false;
        }

        private void LinkOptionLine(ITreeNode<TreeRoute> node, ref List<XamlGeometryLine> lines, ref List<XamlGeometryLineEnd> lineEnds, bool matchColor)
        {
            // Matches against the whole route path, not just its end, so an option can branch from
            // mid-route.
            var snapLines = lines.Where(x => node.Value.RoutePath.IntersectsWith(x.StartRect) && (!matchColor || x.Color == node.Value.Color)).ToList();

            foreach (var line in snapLines)
            {
                lines.Remove(line);
                var newNode = node.Children.Add(new TreeNode<TreeRoute>(new TreeRoute(line, RouteType.PostSnapOption)));

                LinkLine(newNode, ref lines, ref lineEnds, matchColor);
            }

            // Also descends into the children added just above, so options can hang off other
            // options.
            foreach (var childNode in node.Children)
            {
                LinkOptionLine(childNode, ref lines, ref lineEnds, matchColor);
            }
        }

        /// <summary>
        /// Each position's bounds are widened by 3 on every side, and the first shape fully inside
        /// becomes its shading. Shade shapes and matching vertical lines are removed from the
        /// result, while rectangle shapes are converted but stay in it.
        /// </summary>
        public List<XamlGeometry> FillShading(List<XamlGeometry> shapes)
        {
            var outputList = new List<XamlGeometry>(shapes);
            var players = Offense.ToDictionary(x => x, x => new Rect(x.Bounds.X - 3, x.Bounds.Y - 3, x.Bounds.Width + 6, x.Bounds.Height + 6));

            foreach (var player in players)
            {
                var match = shapes.Where(x => player.Value.Contains(x.Bounds)).FirstOrDefault();
                if (match != null)
                {
                    if (match is XamlGeometryShade)
                    {
                        var result = match as XamlGeometryShade;
                        result.Initialize(player.Key.Player);
                        player.Key.ShadeShape = result;
                        outputList.Remove(match);
                    }
                    else if (match is XamlGeometryRectangle)
                    {
                        var result = match as XamlGeometryRectangle;
                        player.Key.ShadeShape = result.AsShadeShape(player.Key.Player);
                    }
                    else if (match is XamlGeometryRectanglePath)
                    {
                        var result = match as XamlGeometryRectanglePath;
                        player.Key.ShadeShape = result.AsShadeShape(player.Key.Player);
                    }
                    else if (match is XamlGeometryLine)
                    {
                        var result = match as XamlGeometryLine;
                        // A vertical line counts only when its length is within 1 of the
                        // position's height.
                        if (result.IsVertical && result.Length.IsSimilar(player.Key.Bounds.Height, 1))
                        {
                            player.Key.ShadeShape = result.AsShadeShape();
                            outputList.Remove(match);
                        }
                    }
                }
            }

            return outputList;
        }

        /// <summary>
        /// Only positions that no shape was found for take part; the input list is left unchanged,
        /// and the returned copy lacks the shapes that were attached.
        /// </summary>
        public List<XamlGeometryClosed> FillMissing(List<XamlGeometryClosed> shapes)
        {
            var outputList = new List<XamlGeometryClosed>(shapes);
            var missingPlayers = Offense.Where(x => !x.Found);
            foreach (var missing in missingPlayers)
            {
                // Find circles in this location
                var matchShapes = shapes.Where(x => missing.Bounds.Contains(x.Bounds)).ToList();
                // Assign them to this player
                missing.SecondaryShapes.AddRange(matchShapes);
                // Remove them from the collection
                foreach (var shape in matchShapes)
                {
                    outputList.Remove(shape);
                }
            }
            return outputList;
        }

        /// <summary>
        /// The same as the overload for closed shapes, applied to lines.
        /// </summary>
        public List<XamlGeometryLine> FillMissing(List<XamlGeometryLine> lines)
        {
            var outputList = new List<XamlGeometryLine>(lines);
            var missingPlayers = Offense.Where(x => !x.Found);
            foreach (var missing in missingPlayers)
            {
                // Find lines in this location
                var matchShapes = lines.Where(x => missing.Bounds.Contains(x.Bounds)).ToList();
                // Assign them to this player
                missing.SecondaryShapes.AddRange(matchShapes);
                // Remove them from the collection
                foreach (var shape in matchShapes)
                {
                    outputList.Remove(shape);
                }
            }
            return outputList;
        }

        public List<XamlGeometryTextBlock> AssignText(IEnumerable<XamlGeometryTextBlock> textBlocks)
        {
            List<XamlGeometryTextBlock> toNotReturn = new List<XamlGeometryTextBlock>();

            List<XamlGeometryTextBlock> validTextBlocks = null;

            // Text beyond the center, on the defense's side, is never assigned; for a top offense
            // a text is kept only if its center is at or above the center's bottom edge.
            if (Side == TeamSide.Top)
                validTextBlocks = textBlocks.Where(x => x.Center.Y <= Center.Bounds.Bottom).ToList();
            else
                validTextBlocks = textBlocks.Where(x => x.Center.Y >= Center.Bounds.Top).ToList();

            foreach (var player in Offense)
            {
                // Each text whose center is within the tolerance of 2 passed to IsNear is
                // attached.
                var matchTexts = validTextBlocks.Where(x => player.Center.IsNear(x.Center, 2));

                foreach (var matchText in matchTexts)
                {
                    player.TextBlocks.Add(matchText);
                    toNotReturn.Add(matchText);
                }
            }

            // Unassigned texts are returned in their original order.
            var returnTexts = textBlocks.Where(x => !toNotReturn.Contains(x)).ToList();

            return returnTexts;
        }
    }
}
