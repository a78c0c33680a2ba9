/*
 * Names the three kinds of roster team: offense, defense and special teams.
 */
namespace MileNor.Core.LANTATRA
{
    public enum RosterTeamType
    {
        Offense,
        Defense,
        SpecialTeams
    }
}
