using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.Hudl
{
    /// <summary>
    /// Hudl authentication token containing session cookies.
    /// </summary>
    public class HudlToken
    {
        /// <summary>
        /// Ident cookie value required for downloading play images.
        /// </summary>
        [JsonPropertyName("identCookie")]
        public string IdentCookie { get; set; }
        
        /// <summary>
        /// Team ID for the authenticated Hudl organization.
        /// </summary>
        [JsonPropertyName("teamId")]
        public string TeamId { get; set; }
        
        /// <summary>
        /// Username that was used for authentication.
        /// </summary>
        [JsonPropertyName("username")]
        public string Username { get; set; }

        /// <summary>
        /// Whether the authentication was successful.
        /// </summary>
        [JsonPropertyName("success")]
        public bool Success { get; set; }

        /// <summary>
        /// Status message from the authentication process.
        /// </summary>
        [JsonPropertyName("message")]
        public string Message { get; set; }

        /// <summary>
        /// Whether this login requires a 2FA code.
        /// </summary>
        [JsonPropertyName("requiresCode")]
        public bool RequiresCode { get; set; }

        /// <summary>
        /// The most recently assigned email or text login code.
        /// </summary>
        [JsonPropertyName("loginCode")]
        public string LoginCode { get; set; }

        /// <summary>
        /// The secure cookies needed to generate a code.
        /// </summary>
        [JsonPropertyName("codeCookies")]
        public IList<CodeCookie> CodeCookies { get; set; }

        /// <summary>
        /// The state value required when submitting 2FA code.
        /// </summary>
        [JsonPropertyName("mfaState")]
        public string MfaState { get; set; }

        /// <summary>
        /// The challenge type used for 2FA.
        /// </summary>
        [JsonPropertyName("mfaChallengeType")]
        public string MfaChallengeType { get; set; }

        /// <summary>
        /// Cookies returned by the server for a MFA identity.
        /// </summary>
        [JsonPropertyName("identityCookies")]
        public List<IdentityCookie> IdentityCookies { get; set; }
    }
}
