namespace MileNor.Core.Indexing
{
    /// <summary>
    /// Single point of entry for reading a Hudl play file (.hudlxml) on disk.
    /// </summary>
    public interface IPlayFileReader
    {
        /// <summary>
        /// Read a play file from disk and return the minimal index.
        /// </summary>
        PlayFileIndex Read(string path);
    }
}
