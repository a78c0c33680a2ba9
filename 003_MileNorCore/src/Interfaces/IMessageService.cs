using System;

namespace MileNor.Core.Interfaces
{
    public interface IMessageService
    {
        /// <summary>
        /// logOnly defaults to false on all three Handle methods that take it.
        /// </summary>
        void HandleInformation(string message, string caption = null, bool logOnly = false);

        void HandleWarning(string message, string caption = null, bool logOnly = false);

        void HandleException(string message, Exception exception, string caption = null, bool logOnly = false, object info = null);

        /// <summary>
        /// Default button texts are Yes and No; the bool result reports the choice to the caller.
        /// </summary>
        bool Confirm(string message, string caption = null, string confirmText = "Yes", string cancelText = "No");

        void HandleDebug(string message, object info = null);

        /// <summary>
        /// For an error the caller skips on purpose: nothing is shown, it is only written to the debug log.
        /// </summary>
        void IgnoreException(Exception exception);

        void ShuttingDown();
    }
}
