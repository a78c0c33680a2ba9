/*
 * Describes one playbook page: its id, ordinal, name and whether it is empty.
 */
namespace MileNor.Playbook.Core.Models
{
    public class PlaybookPageInfo
    {
        public long PageId { get; set; }
        public int Ordinal { get; set; }
        public string Name { get; set; }
        public bool IsEmpty { get; set; }
    }
}
