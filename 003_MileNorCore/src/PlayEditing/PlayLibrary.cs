/*
 * Describes one library: its file, ordering, route defaults, per-shape route overrides and an
 * optional linked default shape library.
 */
using System.Collections.Generic;

namespace MileNor.Core.PlayEditing
{

    public class PlayLibrary
    {
        public string Name { get; set; }

        /// <summary>
        /// Appends the linked library's name in parentheses: Name "Offense" with a linked library
        /// named "Base" gives "Offense (Base)".
        /// </summary>
        public string DisplayName => DefaultShapeLibrary == null ? Name : Name + " (" + DefaultShapeLibrary.Name + ")";
        public string RouteDirection { get; set; } = "up";

        public string RouteStart { get; set; } = "center";
        public string NavOrder { get; set; } = "lefttoright";

        public string FileName { get; set; }

        public int Order { get; set; }

        public int ZOrder { get; set; }

        public Dictionary<string, ShapeItem> ShapeSettings { get; set; } = new Dictionary<string, ShapeItem>();

        public PlayLibrary DefaultShapeLibrary { get; set; }

        public PlayLibrary Clone()
        {
            // Copies Name, FileName, Order and ZOrder, and clones the linked default library
            // recursively, so the copy shares no linked PlayLibrary object with the source.
            return new PlayLibrary()
                    { Name = Name, FileName = FileName, Order = Order, ZOrder = ZOrder, DefaultShapeLibrary = DefaultShapeLibrary != null ? DefaultShapeLibrary.Clone() : null };
        }

        public override string ToString()
        {
            return  Name;
        }
    }
}
