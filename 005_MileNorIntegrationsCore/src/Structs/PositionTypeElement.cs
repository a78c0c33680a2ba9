/*
 * Collapses detailed PositionType values into the coarser PlayElement groups. The map is
 * many-to-one: Center, both guards and both tackles become OLine, left and right kickoff, punt and
 * field-goal positions share one element each, and PuntRtnLos and PuntRtnLB both become
 * PuntRtnDef. PlayElement here is the MileNor.Core.Models type, through the using alias.
 */
using MileNor.Integrations.Core.Enums;
using System.Collections.Generic;
using PlayElement = MileNor.Core.Models.PlayElement;

namespace MileNor.Integrations.Core.Structs
{
	internal readonly struct PositionTypeElement
	{
		#region Public Fields

		/// <summary>
		/// PositionType.NotFound resolves to OLine, so an unrecognised position still yields an
		/// element; a PositionType absent from the table throws KeyNotFoundException on indexing.
		/// The field is static but not readonly, so code in the assembly can replace the dictionary
		/// or edit its entries, and every later lookup sees the change. Example:
		/// Mappings[PositionType.FGRightWing] returns FGWing, the same as FGLeftWing.
		/// </summary>
		public static Dictionary<PositionType, PlayElement> Mappings = new Dictionary<PositionType, PlayElement>()
		{
			{PositionType.Quarterback, PlayElement.Quarterback},
			{PositionType.Runningback, PlayElement.RunningBack},
			{PositionType.TightEnd, PlayElement.TightEnd},
			{PositionType.WideReciever, PlayElement.WideReciever},
			{PositionType.Center, PlayElement.OLine},
			{PositionType.LeftGuard, PlayElement.OLine},
			{PositionType.RightGuard, PlayElement.OLine},
			{PositionType.LeftTackle, PlayElement.OLine},
			{PositionType.RightTackle, PlayElement.OLine},
			{PositionType.DefensiveLine, PlayElement.DLine},
			{PositionType.Linebacker, PlayElement.Linebacker},
			{PositionType.DefensiveBack, PlayElement.DBack},
			{PositionType.PlaceKicker, PlayElement.PlaceKicker},
			{PositionType.KickOffOutSideLeft, PlayElement.OutsideCoverage},
			{PositionType.KickOffOutSideRight, PlayElement.OutsideCoverage},
			{PositionType.KickOffCovLeft, PlayElement.KickOffCoverage},
			{PositionType.KickOffCovRight, PlayElement.KickOffCoverage},
			{PositionType.KickOffRtnr, PlayElement.KickOffRtnr},
			{PositionType.KickOffBlk, PlayElement.KickOffBlk},
			{PositionType.KickOffTeam, PlayElement.KickOffTeam},
			{PositionType.PuntLongSnapper, PlayElement.PuntLongSnapper},
			{PositionType.PuntLeftGaurd, PlayElement.PuntGuardTackle},
			{PositionType.PuntRightGaurd, PlayElement.PuntGuardTackle},
			{PositionType.PuntLeftTackle, PlayElement.PuntGuardTackle},
			{PositionType.PuntRightTackle, PlayElement.PuntGuardTackle},
			{PositionType.Punter, PlayElement.Punter},
			{PositionType.PuntProt, PlayElement.PuntProt},
			{PositionType.PuntLeftWing, PlayElement.PuntWing},
			{PositionType.PuntRightWing, PlayElement.PuntWing},
			{PositionType.PuntGunner, PlayElement.PuntGunner},
			{PositionType.PuntRtnr, PlayElement.PuntRtnr},
			{PositionType.PuntRtnBlk, PlayElement.PuntRtnBlk},
			{PositionType.PuntRtnLos, PlayElement.PuntRtnDef},
			{PositionType.PuntRtnLB, PlayElement.PuntRtnDef},
			{PositionType.PuntRtnVice, PlayElement.PuntRtnVice},
			{PositionType.FGLongSnapper, PlayElement.FGLongSnapper},
			{PositionType.FGLeftGaurd, PlayElement.FGGuardTackle},
			{PositionType.FGRightGaurd, PlayElement.FGGuardTackle},
			{PositionType.FGLeftTackle, PlayElement.FGGuardTackle},
			{PositionType.FGRightTackle, PlayElement.FGGuardTackle},
			{PositionType.FGKicker, PlayElement.FGKicker},
			{PositionType.Holder, PlayElement.Holder},
			{PositionType.FGLeftWing, PlayElement.FGWing},
			{PositionType.FGRightWing, PlayElement.FGWing},
			{PositionType.FGLeftEnd, PlayElement.FGEnd},
			{PositionType.FGRightEnd, PlayElement.FGEnd},
			{PositionType.FGDLeftLos, PlayElement.FGDLos},
			{PositionType.FGDRightLos, PlayElement.FGDLos},
			{PositionType.FGDBlk, PlayElement.FGDBlk},
			{PositionType.NotFound, PlayElement.OLine},
		};

		#endregion Public Fields
	}
}
