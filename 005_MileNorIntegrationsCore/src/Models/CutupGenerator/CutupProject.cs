/*
 * Data holder for a named project with a partner, a filter string and its selected games; ToString
 * shows the name or empty.
 */
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    public class CutupProject
    {
        public string Name { get; set; }
        public string Partner { get; set; }
        public string FilterString { get; set; }
        public List<GameSelection> Games { get; set; } = new List<GameSelection>();

        public override string ToString() => Name ?? string.Empty;
    }
}
