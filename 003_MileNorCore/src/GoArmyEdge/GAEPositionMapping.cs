/*
 * Pairs one player position type with a comma-separated label list and splits that list into
 * single labels when asked.
 */
using System.Collections.Generic;
using System.Linq;
using PlayerPositionType = MileNor.Core.PlayParser.PlayerPositionType;

namespace MileNor.Integrations.Core.Models.GoArmyEdge
{
    public class GAEPositionMapping
    {
        public PlayerPositionType PositionType { get; set; }
        public string Mappings { get; set; }
        /// <summary>
        /// Rebuilt on every read by splitting on commas and trimming each piece, so "X1, X2" gives
        /// ["X1","X2"]; a null or empty Mappings gives an empty array, and "A,,B" keeps an empty
        /// string between A and B.
        /// </summary>
        public string[] MappingsAsArray
        {
            get 
            {
                List<string> words = new List<string>();
                if (!string.IsNullOrEmpty(Mappings))
                {
                    string[] cleaned = Mappings.Split(',');
                    foreach (string m in cleaned.Select(x => x.Trim()))
                    {
                        words.Add(m);
                    }
                }
                return words.ToArray();
            }
        }
    }
}
