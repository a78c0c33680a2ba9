/*
 * Bundles a background worker, a name and a window handle into one argument object.
 */
using System.ComponentModel;

namespace MileNor.Core.Helpers
{
    public class PresentationWatcherArgs
    {
        public BackgroundWorker BackgroundWorker { get; set; }
        public string Name { get; set; }
        public nint Hwnd { get; set; }
    }
}
