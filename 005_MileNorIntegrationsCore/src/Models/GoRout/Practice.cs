/*
 * Maps one practice from JSON, including its blocks. Each property binds to the exact key given in
 * its attribute.
 */
using MileNor.Integrations.Core.Services;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.GoRout
{
    public class Practice
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("created")]
        public string Created { get; set; }

        /// <summary>
        /// Date is parsed as a DateTime, so the JSON value must be a date string that
        /// System.Text.Json accepts. Created and Time are kept as raw strings.
        /// </summary>
        [JsonPropertyName("date")]
        public DateTime Date { get; set; }

        [JsonPropertyName("time")]
        public string Time { get; set; }

        [JsonPropertyName("equipment")]
        public string Equipment { get; set; }

        [JsonPropertyName("notes")]
        public string Notes { get; set; }

        [JsonPropertyName("messaging")]
        public int Messaging { get; set; }

        [JsonPropertyName("status")]
        public int Status { get; set; }

        [JsonPropertyName("opponentName")]
        public string OpponentName { get; set; }

        [JsonPropertyName("opponent")]
        public int Opponent { get; set; }

        [JsonPropertyName("hasBlocks")]
        public string HasBlocks { get; set; }

        /// <summary>
        /// No default list is assigned, so Blocks stays null when the JSON has no "blocks" key.
        /// </summary>
        [JsonPropertyName("blocks")]
        public List<Block> Blocks { get; set; }
    }
}
