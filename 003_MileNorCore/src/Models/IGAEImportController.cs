namespace MileNor.Core.Models
{
    /// <summary>
    /// Contract for the Go Army Edge import controller: draws each play of a Go Army Edge file.
    /// </summary>
    public interface IGAEImportController
    {
        void ImportPlays(string filename, ImportOptions options);
    }
}
