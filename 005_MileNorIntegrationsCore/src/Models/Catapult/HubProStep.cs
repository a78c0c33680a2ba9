/*
 * Describes one step of an export upload as a JSON object, plus the options for that upload. Each
 * factory fills only the properties of its step kind and leaves the rest null. Every property is
 * skipped on write when null, so a step serializes with just its own keys. IsMedia is true for
 * image and deck steps and is left out of the JSON.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.Catapult
{
    public class HubProStep
    {
        [JsonPropertyName("powerpoint")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string PowerPoint { get; set; }

        [JsonPropertyName("format")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Format { get; set; }

        [JsonPropertyName("slides")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Slides { get; set; }

        [JsonPropertyName("name")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Name { get; set; }

        [JsonPropertyName("image")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Image { get; set; }

        [JsonPropertyName("plays")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public List<string> Plays { get; set; }

        public static HubProStep ForImage(string path)
            => new() { Image = path };

        /// <summary>
        /// Copies the ids into a new list, so later changes to the source sequence do not alter the
        /// step; a null argument throws from the List constructor.
        /// </summary>
        public static HubProStep ForPlays(IEnumerable<string> playIds)
            => new() { Plays = new List<string>(playIds) };

        public static HubProStep ForDeck(string path, string format, string slides, string name)
            => new() { PowerPoint = path, Format = format, Slides = slides, Name = name };

        [JsonIgnore]
        public bool IsMedia => Image != null || PowerPoint != null;
    }

    public class HubProUploadOptions
    {
        public string ListName { get; set; }
        public string FolderId { get; set; }
        public string FolderName { get; set; }
        /// <summary>
        /// UsePageNames and PrefixNumber default to true, matching the defaults of the
        /// corresponding options in CatapultSettings.
        /// </summary>
        public bool UsePageNames { get; set; } = true;
        public bool PrefixNumber { get; set; } = true;
        public string PlaysToUpload { get; set; } = "all";
        public string EditName { get; set; }
        public bool TransformTemplate { get; set; }
        public string TransformTemplateFilepath { get; set; }
        public bool FlipDrawing { get; set; }
        public int[] ExportRange { get; set; }
    }
}
