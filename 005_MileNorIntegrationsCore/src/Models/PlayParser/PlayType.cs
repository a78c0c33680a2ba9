/*
 * Play categories for offense, defense and kicking units; Unknown, value zero, is the default.
 */
namespace MileNor.Integrations.Core.Models.PlayParser
{
    public enum PlayType
    {
        Unknown,
        Offense,
        OffensePass,
        OffenseRush,
        Defense,
        Kickoff,
        KickoffReturn,
        PuntReturn,
        FieldGoal,
        FieldGoalBlock,
    }
}
