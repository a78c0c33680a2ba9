/*
 * Declares folder operations: list a parent's child folders, add, rename, and remove folders by
 * integer id.
 */
using MileNor.Shared.Models.Folder;
using System.Collections.Generic;

namespace MileNor.Shared.ClientAPIs
{
    public interface IFolderAPI
    {
        IEnumerable<FolderItem> GetFoldersForParentId(int parentId);
        FolderItem AddFolder(int parentId, string name);
        FolderItem RenameFolder(int folderId, string name);
        void RemoveFolder(int folderId);
    }
}
