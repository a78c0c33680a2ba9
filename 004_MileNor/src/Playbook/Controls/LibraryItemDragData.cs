namespace MileNor.Playbook.Controls
{
    /// <summary>
    /// Carries selected library items during a drag-and-drop operation.
    /// </summary>
    public class LibraryItemDragData
    {
        public LibraryItemDragData(System.Collections.Generic.IReadOnlyList<MileNor.Playbook.Core.Interfaces.ILibraryItem> items)
        {
            // The list is stored as given, not copied or checked for null, so receivers must
            // handle a null Items.
            Items = items;
        }

        public System.Collections.Generic.IReadOnlyList<MileNor.Playbook.Core.Interfaces.ILibraryItem> Items { get; }
    }
}
