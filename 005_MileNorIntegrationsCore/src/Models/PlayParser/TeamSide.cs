/*
 * Which edge a team occupies, Top as the zero default or Bottom.
 */
namespace MileNor.Integrations.Core.Models.PlayParser
{
    public enum TeamSide
    {
        Top,
        Bottom
    }
}
