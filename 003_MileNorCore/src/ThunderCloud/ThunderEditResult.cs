using Newtonsoft.Json;

namespace MileNor.Core.ThunderCloud
{
    /// <summary>
    /// The Hub's sign-on for one playlist upload: the edit (playlist) it creates, the Hub server
    /// and the single sign-on token that Hublisher is started with.
    /// </summary>
    public class ThunderEditResult
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("server")]
        public string Server { get; set; }
        [JsonProperty("token")]
        public string Token { get; set; }
    }
}
