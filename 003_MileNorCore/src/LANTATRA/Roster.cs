/*
 * Deserializes one roster entry from JSON, using Newtonsoft attributes to map snake_case keys to
 * properties, and derives a team side from the position string. Keys whose values vary in shape
 * are typed object, so they hold whatever token the serializer produces for them. TeamType reads
 * only Position; GroupPosition and SeasonPosition play no part in it.
 */
using MileNor.Core.PlayEditing;
using System.Collections.Generic;

namespace MileNor.Core.LANTATRA
{
    public class Roster
    {
        [Newtonsoft.Json.JsonProperty("alt_id")]
        public object AltId { get; set; }

        [Newtonsoft.Json.JsonProperty("college_gsis_id")]
        public string CollegeGsisId { get; set; }

        [Newtonsoft.Json.JsonProperty("current_class")]
        public string CurrentClass { get; set; }

        /// <summary>
        /// CurrentEligibleYear, FranchiseId, Height, Id and Weight are non-nullable ints, so a key
        /// missing from the JSON leaves the value at 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("current_eligible_year")]
        public int CurrentEligibleYear { get; set; }

        [Newtonsoft.Json.JsonProperty("dob")]
        public object Dob { get; set; }

        [Newtonsoft.Json.JsonProperty("drafts")]
        public List<object> Drafts { get; set; }

        [Newtonsoft.Json.JsonProperty("first_name")]
        public string FirstName { get; set; }

        [Newtonsoft.Json.JsonProperty("franchise_id")]
        public int FranchiseId { get; set; }

        [Newtonsoft.Json.JsonProperty("group_position")]
        public string GroupPosition { get; set; }

        [Newtonsoft.Json.JsonProperty("gsis_alt_id")]
        public object GsisAltId { get; set; }

        [Newtonsoft.Json.JsonProperty("gsis_id")]
        public object GsisId { get; set; }

        [Newtonsoft.Json.JsonProperty("height")]
        public int Height { get; set; }

        [Newtonsoft.Json.JsonProperty("hometown")]
        public Hometown Hometown { get; set; }

        [Newtonsoft.Json.JsonProperty("id")]
        public int Id { get; set; }

        [Newtonsoft.Json.JsonProperty("jersey_number")]
        public string JerseyNumber { get; set; }

        [Newtonsoft.Json.JsonProperty("last_name")]
        public string LastName { get; set; }

        [Newtonsoft.Json.JsonProperty("nfl_id")]
        public object NflId { get; set; }

        [Newtonsoft.Json.JsonProperty("phonetic_first_name")]
        public object PhoneticFirstName { get; set; }

        [Newtonsoft.Json.JsonProperty("phonetic_last_name")]
        public object PhoneticLastName { get; set; }

        [Newtonsoft.Json.JsonProperty("position")]
        public string Position { get; set; }

        [Newtonsoft.Json.JsonProperty("season_position")]
        public string SeasonPosition { get; set; }

        [Newtonsoft.Json.JsonProperty("season_secondary_position")]
        public object SeasonSecondaryPosition { get; set; }

        [Newtonsoft.Json.JsonProperty("slug")]
        public string Slug { get; set; }

        [Newtonsoft.Json.JsonProperty("speed")]
        public object Speed { get; set; }

        [Newtonsoft.Json.JsonProperty("sportradar_id")]
        public object SportradarId { get; set; }

        [Newtonsoft.Json.JsonProperty("status")]
        public string Status { get; set; }

        [Newtonsoft.Json.JsonProperty("statuses")]
        public List<Status> Statuses { get; set; }

        [Newtonsoft.Json.JsonProperty("weight")]
        public int Weight { get; set; }

        /// <summary>
        /// Recomputed from Position on every read; it has no setter, so deserialization never
        /// assigns it.
        /// </summary>
        public RosterTeamType TeamType
        {
            get
            {

                // Matching is exact and case-sensitive: "QB" gives Offense, but "qb", an unlisted
                // code or a null Position falls to default and gives Defense.
                switch (Position)
                {
                    case "RWR":
                    case "SLWR":
                    case "LWR":
                    case "TE-L":
                    case "C":
                    case "RG":
                    case "LG":
                    case "RT":
                    case "LT":
                    case "QB":
                    case "HB":
                    case "TE-R":
                    case "SRWR":
                    case "FB":
                    case "G":
                    case "T":
                        return RosterTeamType.Offense;
                    // These four codes are the only ones mapped to SpecialTeams, and the whole
                    // string must match, so a longer value that starts with one of them does not
                    // count.
                    case "K":
                    case "LS":
                    case "P":
                    case "ST":
                        return RosterTeamType.SpecialTeams;
                    // Defense is the fallback, not a positive match, so a new offensive or
                    // special-teams code must be added to the cases above or it will be classed as
                    // Defense.
                    default:
                        return RosterTeamType.Defense;
                }
            }
        }
    }

}
