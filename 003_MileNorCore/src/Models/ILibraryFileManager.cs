namespace MileNor.Core.Models
{
    /// <summary>
    /// Finds a library file whose stored path may point into another user's profile.
    /// </summary>
    public interface ILibraryFileManager
    {
        bool TryFileExists(string fileName, out bool changed, out string existsFileName);
    }
}
