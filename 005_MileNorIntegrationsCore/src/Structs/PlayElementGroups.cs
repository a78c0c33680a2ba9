/*
 * Two static lookup tables for play elements: ElementCaptions gives a display caption for each
 * element, and List groups elements by the diagram setting codes OD, KO, PT and FG. Each list
 * holds exactly ten Element entries in a fixed order, padded at the end with PlayElement.None when
 * a setting has fewer real elements, so OD and FG have two placeholders and KO has four. Labels in
 * List repeat the caption text by hand, so a caption change needs the same edit in both tables.
 */
using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Models;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Structs
{
	/// <summary>
	/// Holds no instance data; both tables are static readonly fields, so the references cannot be
	/// replaced, though entries can still be added or removed.
	/// </summary>
	internal struct PlayElementGroups
	{
		#region Public Fields

		/// <summary>
		/// Captions are not unique: Returner, Kicker, Long Snapper, Guard/Tackle, Wing, Defensive
		/// Line and Linebacker each appear under two elements, so a caption cannot be turned back
		/// into one element. PlayElement.None has no entry, so indexing with it throws
		/// KeyNotFoundException; TryGetValue avoids that.
		/// </summary>
		public static readonly Dictionary<PlayElement, string> ElementCaptions = new Dictionary<PlayElement, string>()
		{
			{PlayElement.OLine, "Offensive Line"},
			{PlayElement.Quarterback, "Quarterback"},
			{PlayElement.RunningBack, "Running Back"},
			{PlayElement.TightEnd, "Tight End"},
			{PlayElement.WideReciever, "Wide Receiver"},
			{PlayElement.DLine, "Defensive Line"},
			{PlayElement.Linebacker, "Linebacker"},
			{PlayElement.DBack, "Defensive Back"},
			{PlayElement.PlaceKicker, "Kicker"},
			{PlayElement.OutsideCoverage, "Outside Coverage"},
			{PlayElement.KickOffCoverage, "Coverage"},
			{PlayElement.KickOffRtnr, "Returner"},
			{PlayElement.KickOffBlk, "Blocker"},
			{PlayElement.KickOffTeam, "Return Team"},
			{PlayElement.PuntLongSnapper, "Long Snapper"},
			{PlayElement.PuntGuardTackle, "Guard/Tackle"},
			{PlayElement.PuntWing, "Wing"},
			{PlayElement.PuntGunner, "Gunner"},
			{PlayElement.PuntProt, "Pers Protector"},
			{PlayElement.Punter, "Punter"},
			{PlayElement.PuntRtnDef, "Punt Coverage"},
			{PlayElement.PuntRtnVice, "Vice"},
			{PlayElement.PuntRtnBlk, "Return Blocker"},
			{PlayElement.PuntRtnr, "Returner"},
			{PlayElement.FGLongSnapper, "Long Snapper"},
			{PlayElement.FGGuardTackle, "Guard/Tackle"},
			{PlayElement.FGWing, "Wing"},
			{PlayElement.FGEnd, "End"},
			{PlayElement.Holder, "Holder"},
			{PlayElement.FGKicker, "Kicker"},
			{PlayElement.FGDLos, "Defensive Line"},
			{PlayElement.FGDBlk, "Linebacker"}
		};

		/// <summary>
		/// Keys match the codes in DiagramSettingTypes; any other key throws KeyNotFoundException
		/// on indexing. Position within a list is the order the entries appear, e.g. List["KO"][5]
		/// is KickOffTeam and indexes 6 to 9 are None placeholders with no Label. Only the OLine
		/// entry sets IsRouteVisible and IsSplitVisible to false; every other entry keeps the
		/// Element defaults for those properties.
		/// </summary>
		public static readonly Dictionary<string, List<Element>> List = new Dictionary<string, List<Element>>{
			{ "OD", new List<Element>() {
					new Element(){PlayElement = PlayElement.OLine, Label = "Offensive Line", IsRouteVisible = false, IsSplitVisible = false},
					new Element(){PlayElement = PlayElement.Quarterback, Label = "Quarterback"},
					new Element(){PlayElement = PlayElement.RunningBack, Label = "Running Back"},
					new Element(){PlayElement = PlayElement.TightEnd, Label = "Tight End"},
					new Element(){PlayElement = PlayElement.WideReciever, Label = "Wide Receiver"},
					new Element(){PlayElement = PlayElement.DLine, Label = "Defensive Line"},
					new Element(){PlayElement = PlayElement.Linebacker, Label = "Linebacker"},
					new Element(){PlayElement = PlayElement.DBack, Label = "Defensive Back"},
					new Element(){PlayElement = PlayElement.None},
					new Element(){PlayElement = PlayElement.None},
				}
			},
			{ "KO", new List<Element>() {
					new Element(){PlayElement = PlayElement.PlaceKicker, Label = "Kicker"},
					new Element(){PlayElement = PlayElement.OutsideCoverage, Label = "Outside Coverage"},
					new Element(){PlayElement = PlayElement.KickOffCoverage, Label = "Coverage"},
					new Element(){PlayElement = PlayElement.KickOffRtnr, Label = "Returner"},
					new Element(){PlayElement = PlayElement.KickOffBlk, Label = "Blocker"},
					new Element(){PlayElement = PlayElement.KickOffTeam, Label = "Return Team"},
					new Element(){PlayElement = PlayElement.None},
					new Element(){PlayElement = PlayElement.None},
					new Element(){PlayElement = PlayElement.None},
					new Element(){PlayElement = PlayElement.None},
				}
			},	
			{ "PT", new List<Element>() {
					new Element(){PlayElement = PlayElement.PuntLongSnapper, Label = "Long Snapper"},
					new Element(){PlayElement = PlayElement.PuntGuardTackle, Label = "Guard/Tackle"},
					new Element(){PlayElement = PlayElement.PuntWing, Label = "Wing"},
					new Element(){PlayElement = PlayElement.PuntGunner, Label = "Gunner"},
					new Element(){PlayElement = PlayElement.PuntProt, Label = "Pers Protector"},
					new Element(){PlayElement = PlayElement.Punter, Label = "Punter"},
					new Element(){PlayElement = PlayElement.PuntRtnDef, Label = "Punt Coverage"},
					new Element(){PlayElement = PlayElement.PuntRtnVice, Label = "Vice"},
					new Element(){PlayElement = PlayElement.PuntRtnBlk, Label = "Return Blocker"},
					new Element(){PlayElement = PlayElement.PuntRtnr, Label = "Returner"},
				}
			},	
			{ "FG", new List<Element>() {
					new Element(){PlayElement = PlayElement.FGLongSnapper, Label = "Long Snapper"},
					new Element(){PlayElement = PlayElement.FGGuardTackle, Label = "Guard/Tackle"},
					new Element(){PlayElement = PlayElement.FGWing, Label = "Wing"},
					new Element(){PlayElement = PlayElement.FGEnd, Label = "End"},
					new Element(){PlayElement = PlayElement.Holder, Label = "Holder"},
					new Element(){PlayElement = PlayElement.FGKicker, Label = "Kicker"},
					new Element(){PlayElement = PlayElement.FGDLos, Label = "Defensive Line"},
					new Element(){PlayElement = PlayElement.FGDBlk, Label = "Linebacker"},
					new Element(){PlayElement = PlayElement.None},
					new Element(){PlayElement = PlayElement.None},
				}
			},
		};

		#endregion Public Fields
	}
}
