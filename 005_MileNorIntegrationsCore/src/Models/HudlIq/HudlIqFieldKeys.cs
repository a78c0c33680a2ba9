/*
 * Hudl IQ field key strings, prefixed jalritec.scout or, for GameSource, jalritec.cutup, and the
 * two style names schematic and tracked; both structs hold only constants, so no instance carries
 * data.
 */
namespace MileNor.Integrations.Core.Models.HudlIq
{
    public struct HudlIqFieldKeys
    {
        public const string PlayId = "jalritec.scout.play_id";

        public const string GameSource = "jalritec.cutup.gamesource";

        public const string Odk = "jalritec.scout.odk";

        public const string NoPlay = "jalritec.scout.no_play";

        public const string Season = "jalritec.scout.season";

        public const string Week = "jalritec.scout.week";
    }

    public struct HudlIqStyles
    {
        public const string Schematic = "schematic";

        public const string Tracked = "tracked";
    }
}
