/*
 * Lists play components by group, plus route depth and split entries.
 */
namespace MileNor.Core.LANTATRA
{
    public enum PlayElement
    {
        OLine,
        Quarterback,
        RunningBack,
        TightEnd,
        WideReciever,
        DLine,
        Linebacker,
        DBack,
        RouteDepth,
        Split
    }
}
