/*
 * Enumerates positions with explicit values; Quarterback, being zero, is the default.
 */
namespace MileNor.Core.LANTATRA
{
    public enum PositionType
    {
        Quarterback = 0,
        Runningback = 1,
        TightEnd = 2,
        WideReciever = 3,
        /// <summary>
        /// The five offensive-line spots each get their own value.
        /// </summary>
        Center = 4,
        LeftGuard = 5,
        RightGuard = 6,
        LeftTackle = 7,
        RightTackle = 8,
        /// <summary>
        /// Offense and Defense name whole sides rather than single positions.
        /// </summary>
        Offense = 9,
        Defense = 10,
        DefensiveLine = 11,
        Linebacker = 12,
        DefensiveBack = 13
    }
}
