/*
 * Carries indexing progress for an event: a Current count against Total, and the file now being
 * handled.
 */
namespace MileNor.Core.Interfaces
{
    public sealed class PlayIndexProgressEventArgs : System.EventArgs
    {
        public int Current
        {
            get;
            set;
        }

        public int Total
        {
            get;
            set;
        }

        public string CurrentFile
        {
            get;
            set;
        }
    }
}
