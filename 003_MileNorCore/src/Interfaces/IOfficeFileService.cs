/*
 * Contract for writing a value under a named JSON tag for a page in the given file.
 */
namespace MileNor.Core.Interfaces
{
    public interface IOfficeFileService
    {
        void SetJsonTagForPage(string filename, string tagName, object value);
    }
}
