/*
 * Token pair and expiry time, read from and written to JSON under the keys shown.
 */
using System;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.GoRout
{
    public class GoRoutToken
    {
        [JsonPropertyName("token")]
        public string Token { get; set; }

        [JsonPropertyName("refreshToken")]
        public string RefreshToken { get; set; }

        [JsonPropertyName("expires")]
        public DateTime Expires { get; set; }

        /// <summary>
        /// Compares with UtcNow, so Expires must be UTC. A token whose expiry equals the current
        /// instant already counts as expired.
        /// </summary>
        public bool IsExpired => DateTime.UtcNow >= Expires;
    }
}
