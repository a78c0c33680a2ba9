/*
 * Defines the parser's player position groups and play types. Only PlayType carries
 * StringEnumConverter, so only it is written to JSON by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MileNor.Core.PlayParser
{
    public enum PlayerPositionType
    {
        Unknown,
        OL,
        QB,
        RB,
        TE,
        WR,
        DL,
        LB,
        DB
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum PlayType
    {
        /// <summary>
        /// Explicit numbers fix each value, so reordering members does not change the numbers
        /// behind them.
        /// </summary>
        Unknown = 0,
        Offense = 1,
        OffensePass = 2,
        OffenseRush = 3,
        Defense = 4,
        Kickoff = 5,
        KickoffReturn = 6,
        PuntReturn = 7,
        FieldGoal = 8,
        FieldGoalBlock = 9
    }
}
