/*
 * Node kinds of a playbook tree: Root, Page, Slot (0 to 2).
 */
namespace MileNor.Playbook.Models
{
    public enum PlaybookTreeNodeType
    {
        Root,
        Page,
        Slot
    }
}
