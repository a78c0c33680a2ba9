/*
 * Describes one parsed play card: its players, text, sides, splits and display settings, plus
 * values derived from them. OLineBox and DefenseSide are computed on each read. The split lookups
 * match defensive players through the nearest offensive player, and Summary turns an error, the
 * player counts and orphan lines into messages.
 */
using MileNor.Core.GoArmyEdge;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;

namespace MileNor.Core.PlayParser {
	public class PlayCard {
		public string Name { get; set; }
		public Image Thumbnail { get; set; }
		public Image TitleAsImage { get; set; }
		public SourceType SourceType { get; set; }
		public double LineOfScrimmage { get; set; }
		public double Center { get; set; }
		public PlayType Type { get; set; }
		public GAESettings GAESettings { get; set; }
		public List<GAEDrillNote> GAEDrillNotes { get; set; }
		public int Yardline { get; set; }
		public Alignment Hash { get; set; }
		public double ScaleToFeet { get; set; }
		public Rect Bounds { get; set; }
		/// <summary>
		/// The first OL player's bounds seed the box and later ones are unioned into it. Rect is a
		/// struct, so the union is done on a local copy and written back. Returns Rect.Empty when
		/// there are no OL players.
		/// </summary>
		public Rect OLineBox {
			get {
				Rect? FOlineBox = null;
				foreach(var item in this.Players.Where(x => x.PlayerPosition == PlayerPositionType.OL)) {
					if(FOlineBox != null) {
						var FBox = (FOlineBox ?? Rect.Empty);
						FBox.Union(item.Geometry.Bounds);
						FOlineBox = FBox;
					} else {
						FOlineBox = item.Geometry.Bounds;
					}
				}
				return FOlineBox ?? Rect.Empty;
			}
		}

		public IEnumerable<Player> Players { get; set; }
		public IEnumerable<PlayText> PlayText { get; set; }
		public TeamSide OffenseSide { get; set; }
		/// <summary>
		/// Any OffenseSide other than Bottom maps to Bottom.
		/// </summary>
		public TeamSide DefenseSide {
			get {
				return this.OffenseSide == TeamSide.Bottom ? TeamSide.Top : TeamSide.Bottom;
			}
		}

		public IEnumerable<RecieverSplit> Splits { get; set; }
		public double RouteDepth { get; set; }
		public TitleDisplay TitleDisplay { get; set; }
		public bool ShowPlayText { get; set; }

		/// <summary>
		/// Returns one entry per player, defaulting to no split, the card's RouteDepth and the
		/// player's own center. It returns an empty dictionary when Players is null, and
		/// Dictionary.Add throws if the same player appears twice.
		/// </summary>
		public Dictionary<Player, CalculateSplit> GetPlayerSplits() {
			Dictionary<Player, CalculateSplit> FPlayerSplits = new Dictionary<Player, CalculateSplit>();
			if(Players != null) {
				foreach(var item in Players) {
					var FItem = new CalculateSplit() {
						Split = SplitType.None,
						RouteDepth = this.RouteDepth,
						ScaleCenter = item.Center
					};
					string FPlayerText = item.Text;
					// When a defensive player has a matched offensive player, both the text used
					// for the split lookup and the scale center come from that offensive player.
					if(item.Side == this.DefenseSide) { //For defense its the wr/db covering the player because splits will be based off measurement to the wide redeiver
						var FDefensePlayer = GetDefendingPlayer(item);
						if(FDefensePlayer != null) {
							FPlayerText = FDefensePlayer.Text;
							FItem.ScaleCenter = FDefensePlayer.Center;
						}
					}

					if(Splits != null) {
						// The first split whose GetSplit on the text is not None wins, so the
						// order of Splits matters. Its RouteDepth, when set, overrides the card's.
						var FSplitPlayer = Splits.FirstOrDefault(x => x.GetSplit(FPlayerText) != SplitType.None);
						if(FSplitPlayer != null) {
							FItem.Split = FSplitPlayer.Split;

							if(FSplitPlayer.RouteDepth.HasValue) {
								FItem.RouteDepth = FSplitPlayer.RouteDepth.Value;
							}
						}
					}
					FPlayerSplits.Add(item, FItem);
				}
			}
			return FPlayerSplits;
		}

		/// <summary>
		/// Returns null when Splits or the player is null or the player has no Position. The match
		/// itself goes by Text, the same way GetPlayerSplits does.
		/// </summary>
		public RecieverSplit GetSplitForPlayer(Player player) {
			RecieverSplit FSplit = null;
			if(Splits != null && player != null && !string.IsNullOrEmpty(player.Position)) {
				string FPlayerText = player.Text;
				if(player.Side == this.DefenseSide) { //For defense its the wr/db covering the player because splits will be based off measurement to the wide redeiver
					var FDefensePlayer = GetDefendingPlayer(player);
					if(FDefensePlayer != null) {
						FPlayerText = FDefensePlayer.Text;
					}
				}
				FSplit = Splits.FirstOrDefault(x => x.GetSplit(FPlayerText) != SplitType.None);
			}
			return FSplit;
		}

		/// <summary>
		/// Picks the offensive player whose center is horizontally nearest and accepts it only
		/// within twice the given player's width. For example, with a width of 20, a gap of 35 is
		/// accepted and a gap of 45 returns null.
		/// </summary>
		private Player GetDefendingPlayer(Player player) {
			var FClosest = this.Players.Where(x => x.Side == this.OffenseSide).OrderBy(x => Math.Abs(x.Center.X - player.Center.X));
			var FDefensiveMW = FClosest.FirstOrDefault();
			if(FDefensiveMW != null && Math.Abs(FDefensiveMW.Center.X - player.Center.X) < player.Width * 2) return FDefensiveMW;
			return null;
		}

		public bool DirectPlacement { get; set; } = false;

		public IEnumerable<NotProcessed> Orphans { get; set; }
		public AnimationSettings AnimationSettings { get; set; }
		public Exception Error { get; set; }
		public bool HasError {
			get {
				return this.Error != null;
			}
		}

		/// <summary>
		/// Rebuilt on every read. With Error set, it holds only the error message. Otherwise it
		/// warns when either side has other than 11 players (10 defenders gives "Only found 10"),
		/// and when any orphan is a line. Players and Orphans must be non-null here.
		/// </summary>
		public IEnumerable<PlaySummary> Summary {
			get {
				List<PlaySummary> FSummary = new List<PlaySummary>();
				if(this.HasError) {
					FSummary.Add(new PlaySummary() {
						Type = SummaryType.Error,
						Message = Error.Message
					});
				} else {
					var FDefensivePlayers = this.Players.Count(x => x.Side == this.DefenseSide);
					if(FDefensivePlayers == 0) {
						FSummary.Add(new PlaySummary() {
							Type = SummaryType.Warning,
							Message = "No defensive players where found."
						});
					} else if(FDefensivePlayers < 11) {
						FSummary.Add(new PlaySummary() {
							Type = SummaryType.Warning,
							Message = string.Format("Only found {0} defensive players where found.", FDefensivePlayers)
						});
					} else if(FDefensivePlayers > 11) {
						FSummary.Add(new PlaySummary() {
							Type = SummaryType.Warning,
							Message = string.Format("Identified too many defensive players: {0}.", FDefensivePlayers)
						});
					}
					var FOffensivePlayers = this.Players.Count(x => x.Side == this.OffenseSide);
					if(FOffensivePlayers == 0) {
						FSummary.Add(new PlaySummary() {
							Type = SummaryType.Warning,
							Message = "No offensive players where found."
						});
					} else if(FOffensivePlayers < 11) {
						FSummary.Add(new PlaySummary() {
							Type = SummaryType.Warning,
							Message = string.Format("Only found {0} offensive players where found.", FOffensivePlayers)
						});
					} else if(FOffensivePlayers > 11) {
						FSummary.Add(new PlaySummary() {
							Type = SummaryType.Warning,
							Message = string.Format("Identified too many offensive players: {0}.", FOffensivePlayers)
						});
					}
					var FOrphans = this.Orphans.Count(x => x.IsLine);
					if(FOrphans > 0) {
						FSummary.Add(new PlaySummary() {
							Type = SummaryType.Warning,
							Message = string.Format("{0} were not associated with a player.", FOrphans)
						});
					}
				}
				return FSummary;
			}
		}

		/// <summary>
		/// Averages only players that have a geometry. Enumerable.Average throws when no such
		/// player exists.
		/// </summary>
		public System.Windows.Size GetAvgSize() {
			var FAvgWidth = this.Players.Where(x => x.Geometry != null).Average(x => x.Geometry.Bounds.Width);
			var FAvgHeight = this.Players.Where(x => x.Geometry != null).Average(x => x.Geometry.Bounds.Height);
			return new System.Windows.Size(FAvgWidth, FAvgHeight);
		}
	}
}
