/*
 * Names one play by game and play id, plus a string data map that starts empty.
 */
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Models.PlayCards
{
    public class PlayCardPlayRef
    {
        public string? GameId { get; set; }
        public string? PlayId { get; set; }
        public string? Name { get; set; }
        public Dictionary<string, string> Data { get; set; } = new();
    }
}
