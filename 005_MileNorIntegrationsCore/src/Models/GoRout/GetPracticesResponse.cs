/*
 * JSON shape of a practices reply: an organization id and its Practice entries, bound by
 * camel-case keys.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.GoRout
{
    internal class GetPracticesResponse
    {
        [JsonPropertyName("orgId")]
        public string OrgId { get; set; }

        [JsonPropertyName("practices")]
        public List<Practice> Practices { get; set; }
    }
}
