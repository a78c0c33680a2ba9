using System;
using System.Threading;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Waits for typing to pause: each TextChanged restarts the wait, and Idled is raised (on a
    /// timer thread) once no TextChanged has come for the given number of milliseconds.
    /// </summary>
    public class TypeAssistant
    {
        public event EventHandler Idled = delegate { };

        private readonly int waitingMilliSeconds;
        private readonly Timer waitingTimer;

        public TypeAssistant(int waitingMilliSeconds = 600)
        {
            this.waitingMilliSeconds = waitingMilliSeconds;
            waitingTimer = new Timer(p => Idled(this, EventArgs.Empty));
        }

        public void TextChanged()
        {
            waitingTimer.Change(waitingMilliSeconds, Timeout.Infinite);
        }
    }
}
