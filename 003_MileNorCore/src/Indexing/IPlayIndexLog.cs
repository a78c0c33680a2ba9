namespace MileNor.Core.Indexing
{
    /// <summary>
    /// Logging sink used while indexing play files.
    /// </summary>
    public interface IPlayIndexLog
    {
        void Information(string message);
        void Warning(string message);
        /// <summary>
        /// Callers may omit info, which then defaults to null.
        /// </summary>
        void Debug(string message, object info = null);
    }
}
