using System;

namespace MileNor.PlayEditor.Controllers
{
    /// <summary>
    /// A scout file (the active presentation or drawing) was opened.
    /// </summary>
    public class ScoutFileOpenedEventArgs : EventArgs
    {
        public ScoutFileOpenedEventArgs(string filename) { Filename = filename; }
        public string Filename { get; }
    }

    /// <summary>
    /// A scout file was closed.
    /// </summary>
    public class ScoutFileClosedEventArgs : EventArgs
    {
        public ScoutFileClosedEventArgs(string filename) { Filename = filename; }
        public string Filename { get; }
    }

    /// <summary>
    /// A scout file is about to be saved.
    /// </summary>
    public class ScoutFileBeforeSaveEventArgs : EventArgs
    {
        public ScoutFileBeforeSaveEventArgs(string filename) { Filename = filename; }
        public string Filename { get; }
    }
}
