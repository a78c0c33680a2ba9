/*
 * Lowercase string tags naming play card sources (lantatra, hudliq) and file formats (pptx, vsdx).
 */
namespace MileNor.Integrations.Core.Models.PlayCards
{
    public struct PlayCardSources
    {
        public const string Lantatra = "lantatra";
        public const string HudlIq = "hudliq";
    }

    public struct PlayCardFormats
    {
        public const string Pptx = "pptx";

        public const string Vsdx = "vsdx";
    }
}
