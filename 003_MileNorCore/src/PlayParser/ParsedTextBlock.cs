/*
 * Sorts one side's player text blocks into defensive groups and attaches drawn route lines and
 * line ends to each player as a tree of route segments. IdentifyDefense copies the given players
 * into Players and splits them into line, backs and linebackers around the offensive line box.
 * LinkRoutes starts every route at a player and chains further lines through LinkLine. Every
 * claimed geometry is removed from the shared lists, so nothing is linked twice, and whatever is
 * left is returned unlinked. IdentifyPreSnapRoutes works on the trees LinkRoutes built and
 * relabels their leading segments as pre-snap motion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using MileNor.Integrations.Core.Models.PlayParser.XamlGeometry;
namespace MileNor.Core.PlayParser {
	public class ParsedTextBlock {
		public ParsedTextBlock(TeamSide side) {
			this.Side = side;
			this.Players = new List<ParsedTextBlockPosition>();
		}

		public List<ParsedTextBlockPosition> Players { get; private set; }
		/// <summary>
		/// DefensiveLine, LineBackers and DefensiveBacks stay null until IdentifyDefense assigns
		/// them.
		/// </summary>
		public List<ParsedTextBlockPosition> DefensiveLine { get; private set; }
		public List<ParsedTextBlockPosition> LineBackers { get; private set; }
		public List<ParsedTextBlockPosition> DefensiveBacks { get; private set; }
		public TeamSide Side { get; private set; }

		/// <summary>
		/// Appends the given players to Players, so calling it twice adds them twice. Groups are
		/// picked in a fixed order from a shrinking working copy, so each player lands in exactly
		/// one group.
		/// </summary>
		public void IdentifyDefense(IEnumerable<ParsedTextBlockPosition> defensePlayers, Rect oLineBounds, double playerSpacing) {
			var FOtherPlayers = new List<ParsedTextBlockPosition>(defensePlayers);
			this.Players.AddRange(FOtherPlayers);
			// Inflating by playerSpacing on every side widens the box, for example a 100-wide box
			// with spacing 10 becomes 120 wide. Any player whose center falls inside it counts as
			// a defensive lineman.
			var FDLineBounds = Rect.Inflate(oLineBounds, playerSpacing, playerSpacing);
			this.DefensiveLine = FOtherPlayers.Where(x => FDLineBounds.Contains(x.Center)).ToList();

			foreach(var player in this.DefensiveLine) {
				FOtherPlayers.Remove(player);
			}

			this.DefensiveBacks = new List<ParsedTextBlockPosition>();
			// The player with the smallest left edge becomes a back, then the one with the largest
			// right edge. With a single player left, only this first step finds one.
			var FPlayer = FOtherPlayers.OrderBy(x => x.Bounds.Left).FirstOrDefault();
			if(FPlayer != null) {
				this.DefensiveBacks.Add(FPlayer);
				FOtherPlayers.Remove(FPlayer);
			}

			FPlayer = FOtherPlayers.OrderByDescending(x => x.Bounds.Right).FirstOrDefault();
			if(FPlayer != null) {
				this.DefensiveBacks.Add(FPlayer);
				FOtherPlayers.Remove(FPlayer);
			}

			// The two remaining players with the smallest Top, the highest on screen, also become
			// backs, so there are at most four backs.
			var FPlayers = FOtherPlayers.OrderBy(x => x.Bounds.Top).Take(2);
			foreach(var item in FPlayers) {
				this.DefensiveBacks.Add(item);
				FOtherPlayers.Remove(item);
			}

			// Whatever is left becomes the linebackers, and this list may be empty.
			this.LineBackers = FOtherPlayers;
		}

		/// <summary>
		/// Mutates the caller's lines and lineEnds lists. A line starting on a player is attached
		/// only if this player is nearer its start than any other overlapping player and the line
		/// is not better explained as continuing another line.
		/// </summary>
		public List<XamlGeometry> LinkRoutes(List<XamlGeometryLine> lines, List<XamlGeometryLineEnd> lineEnds, bool matchColor) {
			List<XamlGeometry> geometries = new List<XamlGeometry>();

			foreach(var player in this.Players) {
				var FLines = lines.Where(x => player.Bounds.IntersectsWith(x.StartRect)).ToList();
				foreach(var line in FLines) {
					// FLines was taken before the recursion, so the Contains check skips lines
					// that an earlier LinkLine call has already claimed.
					if(lines.Contains(line) && IsClosestPlayer(player, line, this.Players) && LineIsClosestPlayer(line, player, lines)) {
						var FRouteItem = player.RouteTree.Children.Add(new DataStructure.TreeNode<TreeRoute>(new TreeRoute(line, RouteType.PostSnap)));
						FRouteItem.Value.StartPoint = player.Center;
						lines.Remove(line);
						LinkLine(FRouteItem, ref lines, ref lineEnds, matchColor);
					}
				}
			}

			// Only the geometries that no player claimed are returned.
			geometries.AddRange(lines);
			geometries.AddRange(lineEnds);
			return geometries;
		}

		/// <summary>
		/// Compares squared distances to the line start, which avoids square roots and keeps the
		/// same order. The comparison is strict, so when another player is exactly as close, this
		/// player is not treated as closest.
		/// </summary>
		private bool IsClosestPlayer(ParsedTextBlockPosition player, XamlGeometryLine line, List<ParsedTextBlockPosition> otherPlayers) {
			var FDist = otherPlayers.Where(x => player != x && x.Bounds.IntersectsWith(line.StartRect)).Select(x => (x.Center - line.Start).LengthSquared);
			if(FDist.Count() > 0) {
				double FLowestDist = FDist.Min();
				return FLowestDist > (player.Center - line.Start).LengthSquared;
			}
			return true;
		}

		/// <summary>
		/// Other lines whose end lies in this line's start area could be what the line continues
		/// from. If any exist, the line stays with the player only when some sampled outline point
		/// of the player is nearer its start than the nearest such end. For example, with the
		/// nearest end 3 away (squared 9), an outline point 2 away (squared 4) keeps it.
		/// </summary>
		private bool LineIsClosestPlayer(XamlGeometryLine line, ParsedTextBlockPosition player, List<XamlGeometryLine> otherLines) {
			var FDist = otherLines.Where(x => line != x && line.StartRect.Contains(x.End)).Select(x => (line.Start - x.End).LengthSquared);
			if(FDist.Count() > 0) {
				double FLowestDist = FDist.Min();
				foreach(var pathPoint in player.GetPathPoints()) {
					if((pathPoint - line.Start).LengthSquared < FLowestDist) return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// First caps the segment with the nearest same-colour line end at its route end. Failing
		/// that, it uses the shortest same-colour line that CanBeBlock, turned into a block. It
		/// then recurses into every line starting at the route end, removing each one first so no
		/// deeper call can take it again. Line ends always need a colour match; matchColor applies
		/// only to continuation lines.
		/// </summary>
		private void LinkLine(DataStructure.ITreeNode<TreeRoute> node, ref List<XamlGeometryLine> lines, ref List<XamlGeometryLineEnd> lineEnds, bool matchColor) {
			var FLineEnd = lineEnds
				.Where(x => x.Bounds.IntersectsWith(node.Value.RouteEndRect) && x.Color == node.Value.Color)
				.OrderBy(x => (x.Center - node.Value.End).LengthSquared).FirstOrDefault();
			if(FLineEnd != null) {
				lineEnds.Remove(FLineEnd);
				node.Value.RouteEnd = FLineEnd;
				node.Value.EndType = FLineEnd.EndType;
			} else {
				var FCanBeBlock = lines.Where(x => x.CanBeBlock && x.CenterRect.IntersectsWith(node.Value.RouteEndRect) && x.Color == node.Value.Color).OrderBy(x => x.Length).FirstOrDefault();
				if(FCanBeBlock != null) {
					lines.Remove(FCanBeBlock);
					node.Value.RouteEnd = FCanBeBlock.ConvertToBlock(FCanBeBlock.Start, FCanBeBlock.End);
					node.Value.EndType = LineEndType.Block;
				}
			}

			var FLines = lines.Where(x => x.StartRect.IntersectsWith(node.Value.RouteEndRect) && (!matchColor || x.Color == node.Value.Color))
				.OrderBy(x => (x.Center - node.Value.RoutePath.Center).LengthSquared).ToList();
			// All is true on an empty list, and Take(1) of an empty list stays empty, so this only
			// trims when every candidate is under 5 by 5.
			if(FLines.All(x => x.Bounds.Height < 5 && x.Bounds.Width < 5)) { //the route is trash skip the rest
				FLines = FLines.Take(1).ToList();
			}
			// The fallback search uses the matched end's own bounds and applies no distance
			// ordering.
			if(FLines.Count <= 0 && node.Value.RouteEnd != null) {
				//Lets try this again with the room increased for the route end as some teams have small arrowheads on routes.
				FLines = lines.Where(x => x.StartRect.IntersectsWith(node.Value.RouteEnd.Bounds) && (!matchColor || x.Color == node.Value.Color)).ToList();
			}
			foreach(var line in FLines) {
				lines.Remove(line);
				var FRouteItem = node.Children.Add(new DataStructure.TreeNode<TreeRoute>(new TreeRoute(line, RouteType.PostSnap)));
				LinkLine(FRouteItem, ref lines, ref lineEnds, matchColor);
			}
		}

		/// <summary>
		/// For a single-segment route, SplitPrePostSnap may split the path. The first part becomes
		/// a new pre-snap node inserted at index 0, starting at the old start point, and the
		/// post-snap part then starts where the pre-snap part ends.
		/// </summary>
		public void IdentifyPreSnapRoutes() {
			foreach(var player in this.Players) {
				DataStructure.ITreeNode<TreeRoute> FLastPostSnapNode = player.RouteTree.Children.FirstOrDefault();
				if(FLastPostSnapNode != null) {
					var FRouteLines = FLastPostSnapNode.Descendants.ToList();
					if(FRouteLines.Count == 0) {
						var FSplits = FLastPostSnapNode.Value.RoutePath.SplitPrePostSnap();
						if(FSplits != null) {
							FLastPostSnapNode.Value.RoutePath = FSplits.Last();
							var FNode = new TreeRoute(FSplits.FirstOrDefault(), RouteType.PreSnap);
							FNode.StartPoint = new Point(FLastPostSnapNode.Value.StartPoint.X, FLastPostSnapNode.Value.StartPoint.Y);
							FLastPostSnapNode.Value.StartPoint = new Point(FNode.RoutePath.End.X, FNode.RoutePath.End.Y);
							player.RouteTree.Children.Insert(0, new DataStructure.TreeNode<TreeRoute>(FNode));
						}
					} else {
						DataStructure.ITreeNode<TreeRoute> FNode;
						// Routes with four or more descendant segments use the length-based
						// search; shorter ones follow dashed children.
						if(FRouteLines.Count >= 4) {
							FNode = FindLastPreSnapNodeByTree(FLastPostSnapNode, FRouteLines);
						} else {
							FNode = FindLastPreSnapNode(FLastPostSnapNode);
						}
						if(FNode != null) {
							MakeRoutePreSnap(FNode);
							// The found node's children are moved to the root, so the post-snap
							// route begins at the top level from the end of the pre-snap part.
							// ToArray iterates a snapshot while reparenting.
							if(FNode.Children != null) { //Add the post snap route to the top level
								foreach(var child in FNode.Children.ToArray()) {
									child.SetParent(player.RouteTree, true);
									child.Value.StartPoint = FNode.Value.End;
								}
							}
							// Leaves the player loop, so no later player is examined once one
							// multi-segment route has a pre-snap node.
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Follows the first dashed child down as far as it goes. With no dashed child it returns
		/// the node itself, so the result is never null.
		/// </summary>
		private DataStructure.ITreeNode<TreeRoute> FindLastPreSnapNode(DataStructure.ITreeNode<TreeRoute> node) {
			var FNode = node.Children.Where(x => x.Value.IsDashed).FirstOrDefault();
			if(FNode != null) {
				return FindLastPreSnapNode(FNode);
			}
			return node;
		}

		/// <summary>
		/// Walks the descendants in the order Descendants yields and casts each to
		/// ITreeNode&lt;TreeRoute&gt;. It returns null unless either pass accepts more than two
		/// segments in a row.
		/// </summary>
		private DataStructure.ITreeNode<TreeRoute> FindLastPreSnapNodeByTree(DataStructure.ITreeNode<TreeRoute> node, List<DataStructure.ITreeNode> routeLines) {
			DataStructure.ITreeNode<TreeRoute> FNode = null;

			DataStructure.ITreeNode<TreeRoute> FSubNode = null;
			int FCount = 0;
			foreach(DataStructure.ITreeNode lineNode in routeLines) {
				DataStructure.ITreeNode<TreeRoute> FItem = lineNode as DataStructure.ITreeNode<TreeRoute>;
				// The first pass accepts segments while their length IsSimilar to the first
				// segment's with tolerance 1, and stops at the first mismatch.
				if(node.Value.RoutePath.Length.IsSimilar(FItem.Value.RoutePath.Length, 1)) {
					FSubNode = FItem;
					FCount++;
				} else {
					break;
				}
			}
			if(FSubNode != null && FCount > 2) {
				FNode = FSubNode;
			} else {
				FSubNode = null;
				FCount = 0;
				DataStructure.ITreeNode<TreeRoute> FEndLineItem = routeLines.Last() as DataStructure.ITreeNode<TreeRoute>;
				double FDesLength = FEndLineItem.Value.RoutePath.Length;
				double FLength = node.Value.RoutePath.Length;
				foreach(DataStructure.ITreeNode lineNode in routeLines) {
					DataStructure.ITreeNode<TreeRoute> FItem = lineNode as DataStructure.ITreeNode<TreeRoute>;
					var FCLength = FItem.Value.RoutePath.Length;
					// The second pass accepts a segment while its length is nearer the last
					// accepted length than the final segment's length. For example, with a first
					// length of 10 and a last of 40, 11 and 12 pass, then 35 stops the walk (23
					// against 5). That count of 2 gives null.
					if(Math.Abs(FCLength - FLength) < Math.Abs(FDesLength - FCLength)) {
						FSubNode = FItem;
						FLength = FSubNode.Value.RoutePath.Length;
						FCount++;
					} else {
						break;
					}
				}
				if(FSubNode != null && FCount > 2) {
					FNode = FSubNode;
				}
			}

			return FNode;
		}

		/// <summary>
		/// Climbs parents until one has no value, marking the whole chain above the node as
		/// pre-snap.
		/// </summary>
		private static void MakeRoutePreSnap(DataStructure.ITreeNode<TreeRoute> node) {
			node.Value.RouteType = RouteType.PreSnap;
			if(node.Parent != null && node.Parent.Value != null) {
				MakeRoutePreSnap(node.Parent);
			}
		}
	}
}
