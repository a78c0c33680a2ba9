using MileNor.Playbook.Core.Models;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.GoRout
{
    /// <summary>
    /// Upload reply with a success flag, a list of returned file strings, and the resulting Play
    /// objects, each bound by its JSON key.
    /// </summary>
    public class UploadPlayResponse
    {
        [JsonPropertyName("success")]
        public bool Success { get; set; }

        [JsonPropertyName("files")]
        public List<string> Files { get; set; }

        [JsonPropertyName("plays")]
        public List<Play> Plays { get; set; }
    }
}
