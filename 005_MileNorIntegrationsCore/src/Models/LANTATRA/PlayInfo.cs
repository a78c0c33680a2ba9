/*
 * Describes one play's game context: teams and scores, clock, down and distance, field position,
 * date parts, and play and game ids from two id sets. Offense and Defense are not stored. Each is
 * derived from HomeTeamSide and returns either HomeTeam or AwayTeam. Most numeric fields are
 * nullable, so a value missing from JSON reads as null instead of zero.
 */
using MileNor.Core.Helpers;
using System.Dynamic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    public class PlayInfo
    {
        [JsonPropertyName("awayTeam")]
        public string AwayTeam { get; set; }

        [JsonPropertyName("awayTeamScore")]
        public int? AwayTeamScore { get; set; }

        [JsonPropertyName("awayTeamSide")]
        public string AwayTeamSide { get; set; }

        [JsonPropertyName("clock")]
        public string Clock { get; set; }

        [JsonPropertyName("day")]
        public int? Day { get; set; }

        /// <summary>
        /// Get-only, so System.Text.Json writes it out but ignores it on read. It always reflects
        /// the current HomeTeamSide.
        /// </summary>
        [JsonPropertyName("defense")]
        public string Defense
        {
            get
            {
                // Home side codes D, KR, PR and FGB return HomeTeam. Any other value, including
                // null or a lowercase code, returns AwayTeam. For example, "KR" gives HomeTeam and
                // "O" gives AwayTeam.
                if (
                    (this.HomeTeamSide == "D") 
                    || (this.HomeTeamSide == "KR") 
                    || (this.HomeTeamSide == "PR")
                    || (this.HomeTeamSide == "FGB")
                )
                {
                    return this.HomeTeam;
                }
                else
                {
                    return this.AwayTeam;
                }
            }
        }

        /// <summary>
        /// Nullable, so a play with no distance or down in the JSON keeps null, which stays
        /// distinct from 0.
        /// </summary>
        [JsonPropertyName("distance")]
        public int? Distance { get; set; } // this is the DTG

        [JsonPropertyName("down")]
        public int? Down { get; set; }

        [JsonPropertyName("fieldPosition")]
        public string FieldPosition { get; set; } // This is the location on the field ("NYG 41")

        // GSIS IDs
        [JsonPropertyName("gsisGameKey")]
        public int? GSISGameKey { get; set; }

        /// <summary>
        /// The GSIS pair and the LANTATRA pair further down are independent nullable ids. Neither
        /// is derived from the other.
        /// </summary>
        [JsonPropertyName("gsisPlayId")]
        public int? GSISPlayId { get; set; }

        [JsonPropertyName("hash")]
        public string Hash { get; set; }

        [JsonPropertyName("homeTeam")]
        public string HomeTeam { get; set; }

        [JsonPropertyName("homeTeamScore")]
        public int? HomeTeamScore { get; set; }

        [JsonPropertyName("homeTeamSide")]
        public string HomeTeamSide { get; set; }

        [JsonPropertyName("month")]
        public int? Month { get; set; }

        [JsonPropertyName("offense")]
        public string Offense
        {
            get
            {
                var ht = this.HomeTeamSide;
                // Home side codes O, KO, P and FG return HomeTeam, and anything else returns
                // AwayTeam. This list is checked apart from Defense's list. An unlisted code such
                // as "X", or null, makes AwayTeam both offense and defense.
                if ((ht == "O") || (ht == "KO") || (ht == "P") || (ht == "FG"))
                {
                    return this.HomeTeam;
                }
                else
                {
                    return this.AwayTeam;
                }
            }
        }

        // LANTATRA IDs
        [JsonPropertyName("lantatraGameKey")]
        public int? LANTATRAGameKey { get; set; }

        [JsonPropertyName("lantatraPlayId")]
        public int? LANTATRAPlayId { get; set; }

        [JsonPropertyName("playName")]
        public string PlayName { get; set; }

        [JsonPropertyName("playNo")]
        public int? PlayNo { get; set; }

        [JsonPropertyName("quarter")]
        public int? Quarter { get; set; }

        [JsonPropertyName("season")]
        public int? Season { get; set; }

        [JsonPropertyName("week")]
        public int? Week { get; set; }
    }
}
