/*
 * Enum with Before and After members, Before being the default value.
 */
namespace MileNor.Core.Models.Settings
{
    public enum AllGamesPosition
    {
        Before,
        After
    }
}
