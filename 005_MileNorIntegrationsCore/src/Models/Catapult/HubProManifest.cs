/*
 * Shapes a JSON manifest with lowercase property names: an optional list string, optional new-list
 * and temporary-list objects, a list of steps, and a few optional values.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.Catapult
{
    public class HubProNewList
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("folderId")]
        public string FolderId { get; set; }
    }

    public class HubProNewTempList
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Every member except Steps is left out of the output when it is null, so unset options do not
    /// appear in the JSON at all. Steps is always written and is [] when nothing has been added. At
    /// and DeleteWhenRead are nullable so that zero and false can still be written explicitly.
    /// </summary>
    public class HubProManifest
    {        
        [JsonPropertyName("list")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string List { get; set; }

        [JsonPropertyName("newList")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public HubProNewList NewList { get; set; }

        [JsonPropertyName("newTempList")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public HubProNewTempList NewTempList { get; set; }

        [JsonPropertyName("steps")]
        public List<HubProStep> Steps { get; set; } = new List<HubProStep>();

        [JsonPropertyName("at")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? At { get; set; }

        [JsonPropertyName("source")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Source { get; set; }

        [JsonPropertyName("deleteWhenRead")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public bool? DeleteWhenRead { get; set; }
    }
}
