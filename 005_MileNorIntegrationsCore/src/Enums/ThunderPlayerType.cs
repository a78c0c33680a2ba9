/*
 * Distinguishes three Thunder player modes: HTTP, HTTPS and cloud.
 */
namespace MileNor.Integrations.Core.Enums
{
    public enum ThunderPlayerType
    {
        ThunderHttp,
        ThunderHttps,
        ThunderCloud
    }
}
