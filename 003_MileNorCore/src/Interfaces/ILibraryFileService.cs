/*
 * Declares file and folder existence checks that return a changed flag and the found path, plus
 * registering original-to-new path mappings.
 */
namespace MileNor.Core.Interfaces
{
    public interface ILibraryFileService
    {
        bool TryFileExists(string fileName, out bool changed, out string existsFileName);

        bool TryFolderExists(string folderPath, out bool changed, out string existsFolderPath);

        void AddPathMapping(string originalFilePath, string newFilePath);
    }
}
