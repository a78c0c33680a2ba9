/*
 * Route timing kinds; PreSnap is the zero default and Unknown comes last.
 */
namespace MileNor.Integrations.Core.Models.PlayParser
{
    public enum RouteType
    {
        PreSnap,
        PostSnap,
        PostSnapOption,
        Unknown
    }
}
