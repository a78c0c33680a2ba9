using System.Runtime.InteropServices;
using MileNor.Core.Interfaces;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Writes caught Office errors to the add-in log.
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// A warning naming where the COM call failed, its HRESULT and message; nothing when no
        /// log is registered.
        /// </summary>
        public static void LogCOMException(string source, COMException exception)
        {
            if (!ServiceRegistry.TryGet(out IAddInLoggingService logging)) return;
            logging.AddWarning($"{source}: COM error 0x{exception.ErrorCode:X8}: {exception.Message}");
        }
    }
}
