namespace MileNor.Integrations.Core.Structs
{
    /// <summary>
    /// Default column keys for LANTATRA data, all under the lantatra prefix.
    /// </summary>
    public struct DefaultLANTATRAColumnNames
    {
        // LANTATRA Tally Sheet Required Fields
        public const string PlayId = "lantatra.lantatra_playid";

        public const string Season = "lantatra.lantatra_gameseason";

        public const string Week = "lantatra.lantatra_week";

        // API Response Only Required Fields
        public const string OffPlayers = "lantatra.lantatra_offplayers";

        public const string DefPlayers = "lantatra.lantatra_defplayers";
    }
}
