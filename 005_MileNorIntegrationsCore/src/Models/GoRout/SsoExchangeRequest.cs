/*
 * Request body carrying a token and a refresh token under the keys "token" and "refreshToken".
 */
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.GoRout
{
    public class SsoExchangeRequest
    {
        [JsonPropertyName("token")]
        public string Token { get; set; }

        [JsonPropertyName("refreshToken")]
        public string RefreshToken { get; set; }
    }
}
