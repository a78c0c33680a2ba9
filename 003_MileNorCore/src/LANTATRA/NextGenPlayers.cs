using Newtonsoft.Json;

namespace MileNor.Core.LANTATRA
{
    /// <summary>
    /// A player's movement in a play of the NextGenStats feed, tied to the player and team by their ids.
    /// </summary>
    public class PlayerMovement
    {
        [JsonProperty(PropertyName = "player_id")]
        public int PlayerId { get; set; }

        [JsonProperty(PropertyName = "team_id")]
        public int TeamId { get; set; }

        [JsonProperty(PropertyName = "distance")]
        public double Distance { get; set; }
    }

    /// <summary>
    /// A player who took part in a play of the NextGenStats feed, with the position played.
    /// </summary>
    public class PlayerParticipation
    {
        [JsonProperty(PropertyName = "player_id")]
        public int PlayerId { get; set; }

        [JsonProperty(PropertyName = "team_id")]
        public int TeamId { get; set; }

        [JsonProperty(PropertyName = "position")]
        public string Position { get; set; }
    }
}
