/*
 * Enumerates player slots and unit groupings for offense, defense, kickoff, punt and field-goal
 * formations, with a sentinel for an unmatched position.
 */
namespace MileNor.Integrations.Core.Enums
{
    public enum PositionType
    {
        /// <summary>
        /// The explicit -1 keeps the sentinel out of the counted range, so Quarterback is 0 and
        /// each later member is one more than the member before it.
        /// </summary>
        NotFound = -1,
        Quarterback,
        Runningback,
        TightEnd,
        WideReciever,
        Center,
        LeftGuard,
        RightGuard,
        LeftTackle,
        RightTackle,
        /// <summary>
        /// Offense and Defense sit among the single positions in the same sequence, so inserting or
        /// reordering any member shifts the numeric value of everything after it.
        /// </summary>
        Offense,
        Defense,
        DefensiveLine,
        Linebacker,
        DefensiveBack,
        PlaceKicker,
        KickOffOutSideLeft,
        KickOffOutSideRight,
        KickOffCovLeft,
        KickOffCovRight,
        KickOffRtnr,
        KickOffBlk,
        KickOffTeam,
        PuntLongSnapper,
        Punter,
        PuntProt,
        PuntLeftGaurd,
        PuntRightGaurd,
        PuntLeftTackle,
        PuntRightTackle,
        PuntLeftWing,
        PuntRightWing,
        PuntGunner,
        PuntRtnr,
        PuntRtnBlk,
        PuntRtnLos,
        PuntRtnLB,
        PuntRtnVice,
        FGLongSnapper,
        FGKicker,
        Holder,
        FGLeftGaurd,
        FGRightGaurd,
        FGLeftTackle,
        FGRightTackle,
        FGLeftWing,
        FGRightWing,
        FGLeftEnd,
        FGRightEnd,
        FGDLeftLos,
        FGDRightLos,
        FGDBlk
    }
}
