/*
 * Lists the three Thunder player types, with ThunderHttp as the default zero.
 */
namespace MileNor.Core.ThunderCloud
{
    public enum ThunderPlayerType
    {
        ThunderHttp,
        ThunderHttps,
        ThunderCloud
    }
}
