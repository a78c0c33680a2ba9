/*
 * Record of one selected game: partner, ID, name, opponent and date text; ToString shows the name
 * or empty.
 */
namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    public class GameSelection
    {
        public string Partner { get; set; }
        public string GameId { get; set; }
        public string Name { get; set; }
        public string Opponent { get; set; }
        public string Date { get; set; }

        public override string ToString() => Name ?? string.Empty;
    }
}
