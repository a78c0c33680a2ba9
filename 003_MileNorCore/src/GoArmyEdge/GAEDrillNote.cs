/*
 * Holds a title and note text, with a flag saying whether the entry is a note.
 */
namespace MileNor.Integrations.Core.Models.GoArmyEdge
{
    public class GAEDrillNote
    {
        public bool IsNote { get; set; }
        public string Title { get; set; }
        public string Note { get; set; }
    }
}
