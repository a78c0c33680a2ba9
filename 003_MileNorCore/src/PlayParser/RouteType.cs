/*
 * Lists route timing kinds; Unknown comes last, so it is 3 and not the default zero.
 */
namespace MileNor.Core.PlayParser
{
    public enum RouteType
    {
        PreSnap,
        PostSnap,
        PostSnapOption,
        Unknown
    }
}
