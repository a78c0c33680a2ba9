/*
 * Gathers what is known about one play card: game info, drawing size, scrimmage line and field
 * center, players, offensive line box, and error details. The player list and both data maps start
 * empty rather than null, so they can be enumerated without a null check.
 */
using MileNor.Core.Helpers;
using System;
using System.Collections.Generic;

using DevExpress.Data.Filtering;
using System.Text.Json.Serialization;
using MileNor.Core.PlayParser;
using MileNor.Integrations.Core.Models.PlayParser;

namespace MileNor.Integrations.Core.Models.LANTATRA
{
    public class PlayCardSvg
    {
        [JsonPropertyName("info")]
        public PlayInfo Info { get; set; }

        [JsonPropertyName("size")]
        public System.Drawing.SizeF Size { get; set; }

        /// <summary>
        /// The setter is internal. System.Text.Json skips non-public setters unless the property is
        /// marked JsonInclude, so PlayType is written to JSON but never read back from it.
        /// </summary>
        [JsonPropertyName("playType")]
        public PlayType PlayType { get; internal set; }

        [JsonPropertyName("lineOfScrimmage")]
        public float LineOfScrimmage { get; set; }

        [JsonPropertyName("scaledLineOfScrimmage")]
        public float ScaledLineOfScrimmage { get; set; }

        [JsonPropertyName("centerOfField")]
        public float CenterOfField { get; set; }

        [JsonPropertyName("hash")]
        public Alignment Hash { get; set; }

        [JsonPropertyName("players")]
        public IEnumerable<PlayerSvg> Players { get; set; } = new List<PlayerSvg>();

        /// <summary>
        /// HasError is not derived from ErrorMsg or Error. Each of the three is set on its own.
        /// </summary>
        [JsonPropertyName("hasError")]
        public bool HasError { get; set; } = false;
        [JsonPropertyName("errorMsg")]
        public string ErrorMsg { get; set; }

        [JsonPropertyName("error")]
        public Exception Error { get; set; }

        [JsonPropertyName("filename")]
        public string Filename { get; set; }

        // O-Line formation box
        [JsonPropertyName("oLineBox")]
        public System.Drawing.RectangleF OLineBox { get; set; }

        [JsonPropertyName("oLinePlayerWidth")]
        public float OLinePlayerWidth { get; set; }

        [JsonPropertyName("oLineSeperation")]
        public float OLineSeperation { get; set; }

        [JsonPropertyName("data")]
        public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// The values are object, so entries read from JSON arrive as JsonElement instances rather
        /// than strings or numbers.
        /// </summary>
        [JsonPropertyName("lantatraData")]
        public Dictionary<string, object> LantatraData { get; set; } = new Dictionary<string, object>();
    }
}
