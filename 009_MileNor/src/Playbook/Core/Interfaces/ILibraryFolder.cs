/*
 * Contract for a folder in a library tree that reports its name and state, lists child folders,
 * and returns items filtered by a search string and sorted by an order string.
 */
using System.Collections.Generic;

namespace MileNor.Playbook.Core.Interfaces
{
    public interface ILibraryFolder
    {
        string FullName { get; }
        string Name { get; }
        bool HasFolders { get; }
        bool Exists { get; }

        IEnumerable<ILibraryFolder> GetFolders();
        /// <summary>
        /// This overload defaults includeBlank to true, and the next one also takes allowed
        /// extensions.
        /// </summary>
        IEnumerable<ILibraryItem> GetItems(string searchFilter, string sortOrder, bool includeBlank = true);
        IEnumerable<ILibraryItem> GetItems(string searchFilter, string sortOrder, bool includeBlank, IReadOnlyCollection<string> allowedExtensions);
        void ViewFolder();
        void WarnAboutSkippedItems();
    }
}
