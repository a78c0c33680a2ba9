/*
 * Defines the JSON request bodies for cutup and play requests, plus a named folder entry. Each
 * request property has its wire name fixed by a JsonPropertyName attribute in camel case, so
 * renaming a C# property does not change the JSON. PlayRequest carries the same angle, column-key
 * and key-list fields as CutupsRequest but no folder.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.Catapult
{
    public class CutupsRequest
    {
        [JsonPropertyName("folder")]
        public MileNor.Core.Models.PlayVideoData.FolderDataCatapult Folder { get; set; }

        [JsonPropertyName("angles")]
        public Dictionary<string, string> Angles { get; set; }

        [JsonPropertyName("columnKeys")]
        public IEnumerable<string> ColumnKeys { get; set; }

        /// <summary>
        /// Usually filled from CatapultSettings.LantatraKeys, in its order.
        /// </summary>
        [JsonPropertyName("lantatraKeys")]
        public IEnumerable<string> LantatraKeys { get; set; }
    }

    public class PlayRequest
    {
        [JsonPropertyName("angles")]
        public Dictionary<string, string> Angles { get; set; }

        [JsonPropertyName("columnKeys")]
        public IEnumerable<string> ColumnKeys { get; set; }

        [JsonPropertyName("lantatraKeys")]
        public IEnumerable<string> LantatraKeys { get; set; }
    }

    /// <summary>
    /// Has no JsonPropertyName attributes, unlike the request types above, and CatapultSettings
    /// keeps a list of these as user folder locations.
    /// </summary>
    public class MyJALRITECFolder
    {
        public string Name { get; set; }
        public MileNor.Core.Models.PlayVideoData.FolderDataCatapult Folder { get; set; }
    }
}
