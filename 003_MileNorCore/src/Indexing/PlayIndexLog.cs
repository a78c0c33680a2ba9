using System;
using System.Runtime.CompilerServices;

using MileNor.Core.Interfaces;

namespace MileNor.Core.Indexing
{
    /// <summary>
    /// Logging for the play library index and the Play Filter, routed through the
    /// add-in's Log service.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Only <see cref="AddIn"/> writes anything. <see cref="None"/> is the explicit
    /// "no logging" choice for a caller that wants to be deliberate about it.
    /// </para>
    /// <para>
    /// Writes happen only once <c>ServiceRegistry</c> is initialized, and any exception
    /// thrown by a write is swallowed — indexing must not fail because a log write failed.
    /// </para>
    /// </remarks>
    public sealed class PlayIndexLog : IPlayIndexLog
    {
        /// <summary>Logging writes through <c>ServiceRegistry.AddInLogService</c>.</summary>
        public static readonly IPlayIndexLog AddIn = new PlayIndexLog();

        /// <summary>Logging is disabled.</summary>
        public static readonly IPlayIndexLog None = new NoLog();

        /// <summary>
        /// Private so the two static instances are the only ones.
        /// </summary>
        private PlayIndexLog()
        {
        }

        /// <summary>Informational (<c>AddInformation</c>).</summary>
        public void Information(string message)
        {
            Write(log => log.AddInformation(message));
        }

        /// <summary>Warning (<c>AddWarning</c>).</summary>
        public void Warning(string message)
        {
            Write(log => log.AddWarning(message));
        }

        /// <summary>
        /// Verbose detail, gated on <c>IAddInLoggingService.IsDebugEnabled</c>.
        /// </summary>
        public void Debug(string message, object info = null)
        {
            // The debug gate is checked inside the write, so a message costs nothing beyond the
            // closure when debug logging is off.
            Write(log =>
            {
                if (log.IsDebugEnabled)
                    log.AddDebug(message, info);
            });
        }

        /// <summary>
        /// Hands the log service to <paramref name="write"/> when the registry is initialized.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Write(System.Action<IAddInLoggingService> write)
        {
            // The registry check is inside the try too, so a failure while reading registry state
            // is swallowed like a failed write.
            try
            {
                if (ServiceRegistry.IsInitialized)
                    write(ServiceRegistry.AddInLogService);
            }
            catch
            {
                // Logging must never fail indexing.
            }
        }

        /// <summary>
        /// Every member is empty, so callers can log unconditionally without null checks on the log
        /// reference.
        /// </summary>
        private sealed class NoLog : IPlayIndexLog
        {
            public void Information(string message)
            {
            }

            public void Warning(string message)
            {
            }

            public void Debug(string message, object info = null)
            {
            }
        }
    }
}
