/*
 * Pairs a string id with a display name, and exposes a fixed list of four practice block types
 * through BlockTypes.
 */
using MileNor.Integrations.Core.Services;
using System.Collections.Generic;
using System.Windows;

namespace MileNor.Integrations.Core.Models.GoRout
{
    public class BlockType
    {
        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Each read builds a new list with new items, ids "1" to "4". Changing a returned item
        /// does not affect later reads, and two reads never share instances.
        /// </summary>
        public static IEnumerable<BlockType> BlockTypes
        {
            get
            {
                return new List<BlockType> {
                    new BlockType()
                    {
                        Id = "1",
                        Name = "Offensive Practice Plays"
                    },
                    new BlockType()
                    {
                        Id = "2",
                        Name = "Defensive Practice Plays"
                    },
                    new BlockType()
                    {
                        Id = "3",
                        Name = "Scout Practice (Offense)"
                    },
                    new BlockType()
                    {
                        Id = "4",
                        Name = "Scout Practice (Defense)"
                    }
                };
            }
        }

        public override string ToString()
        {
            // Returns Name, which can be null for an instance created outside BlockTypes.
            return Name;
        }
    }
}
