/*
 * Maps the JSON fields success, token, userid and message of a token response to properties
 * through Newtonsoft attribute names.
 */
using Newtonsoft.Json;

namespace MileNor.Core.QwikCut
{
    public class JwtToken
    {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }
        
        [JsonProperty("userid")]
        public string Userid { get; set; }
        
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
