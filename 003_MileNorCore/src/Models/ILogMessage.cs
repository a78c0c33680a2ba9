using System;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Sends the add-in's log, or an error with its payload, to support.
    /// </summary>
    public interface ILogMessage
    {
        void SendLog();

        void SendException(Exception ex, string payload);
    }
}
