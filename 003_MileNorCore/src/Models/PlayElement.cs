/*
 * Lists diagram element categories, from player groups to route depth, split and kicking-game
 * units.
 */
namespace MileNor.Core.Models
{
    public enum PlayElement
    {
        /// <summary>
        /// None is -1, so OLine is 0 and the rest count up by one; Split, for example, is 9.
        /// </summary>
        None = -1,
        OLine,
        Quarterback,
        RunningBack,
        TightEnd,
        WideReciever,
        DLine,
        Linebacker,
        DBack,
        RouteDepth,
        Split,
        PlaceKicker,
        OutsideCoverage,
        KickOffCoverage,
        KickOffRtnr,
        KickOffBlk,
        KickOffTeam,
        PuntLongSnapper,
        PuntGuardTackle,
        PuntWing,
        PuntGunner,
        PuntProt,
        Punter,
        PuntRtnr,
        PuntRtnBlk,
        PuntRtnDef,
        PuntRtnVice,
        FGLongSnapper,
        FGGuardTackle,
        FGWing,
        FGEnd,
        Holder,
        FGKicker,
        FGDLos,
        FGDBlk,
    }
}
