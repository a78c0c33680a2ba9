using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using MileNor.Core.Forms;
using MileNor.Core.Interfaces;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;

namespace MileNor.Core.Services
{
    /// <summary>
    /// Once ShuttingDown is called, nothing more is shown, Confirm returns false and warnings and
    /// information are dropped. HandleDebug and a handled exception are still logged.
    /// </summary>
    public class MessageService : IMessageService
    {
        bool shuttingDown = false;

        /// <summary>
        /// Before the registry is initialized, or when handling itself throws, the exception goes
        /// to the fallback file and a message box instead, unless shutting down. Only a Yes from
        /// the memory or generic error dialog raises a ticket, because the path-too-long dialog's
        /// result is not kept.
        /// </summary>
        void IMessageService.HandleException(string message, Exception exception, string caption, bool logOnly, object info)
        {
            try {
				if (ServiceRegistry.IsInitialized) {
					// Hide the waiting cursor
					ServiceRegistry.WaitingService.Hide();

					DialogResult dr = DialogResult.None;

					// Display message and log to database
					if (!shuttingDown && !logOnly) {
						// Checked before the memory test, so a path error always gets the path
						// guidance.
						if (PathLimits.IsPathTooLongError(exception)) {
                            // Path too long (MAX_PATH exceeded)

							string exceptionCaption = string.IsNullOrWhiteSpace(caption) ? "File path too long" : caption;
							MessageViewForm.Show(BuildCaption(exceptionCaption), $"{message}{Environment.NewLine}{Environment.NewLine}{PathLimits.Explanation}", NotificationTypes.Warning);
						}
						else if (ProcessResourceProbe.IsOutOfMemoryError(exception)) {
                            // Memory related exceptions need distinct guidance rather than the generic
                            // internal error message so users hit with OutOfMemoryException, StackOverflowException
                            // or managed COMException E_OUTOFMEMORY see where the memory has gone.

                            string outOfMemoryCaption = string.IsNullOrWhiteSpace(caption) ? "Out of memory" : caption;

							dr = MessageViewForm.Show(BuildCaption(outOfMemoryCaption), $"{message}{Environment.NewLine}{Environment.NewLine}{ProcessResourceProbe.Explanation}", NotificationTypes.Error, exception);
						}
                        else {
                            // Other exceptions
							dr = MessageViewForm.Show(BuildCaption(caption), BuildErrorDisplayMessage(message, exception), NotificationTypes.Error, exception);
						}
					}

                    // Out of memory exceptions get a process resource report logged alognside the exception so
                    // that the Add In log has the commited bytes, virtual address space and object/handle counts at the point of failure.
                    //
                    // Only when debug logging is enabled becasue the probe is not free at the scale of the event where this matters.
                    //
                    // An explicitly supplied info object wins, as with any other error.
					if (info == null && ProcessResourceProbe.IsOutOfMemoryError(exception) && ServiceRegistry.AddInLogService.IsDebugEnabled) {
						info = ProcessResourceProbe.Describe();
					}

					// Log exception to database
					ServiceRegistry.AddInLogService.AddError(BuildErrorLogMessage(message, exception), exception, info);

					if (dr == DialogResult.Yes) {
						// Create ticket
						ServiceRegistry.TicketService.CreateTicket(exception);
					}
				}
				else {
					if (!shuttingDown) {
						// Without the registry there is no log service, so the fallback file is
						// the only record.
						LogMessageHandlingFailure(exception);
					}
				}
			}
            catch (Exception ex) {
                if (!shuttingDown) {
                    LogMessageHandlingFailure(exception, ex);
				}
			}
        }

        /// <summary>
        /// Public and static so it works without the registry. It appends to a daily
        /// yyyyMMdd_Log.txt under LocalApplicationData\Temp\JALRITEC and then always shows a blocking
        /// message box, even when the write fails.
        /// </summary>
        public static void LogMessageHandlingFailure(Exception original, Exception failure = null)
        {
            try {
                    DateTime now = DateTime.Now;
                    // Uses local time, so every entry from one local day shares a file.
                    string fileName = $"{now.Year}{now.Month:D2}{now.Day:D2}_Log.txt";
                    // Write directly to the user local AppData temp folder because this is the last resort path for
                    // reporting a failure.  It is used when the application is shutting down or has failed badly
                    // enough that the standard logging service is no longer available, so the normal JALRITEC temp
                    // folder may not be reachable or writable at this point.
                    string folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp", "JALRITEC");

                    if (!Directory.Exists(folderPath)) {
                        Directory.CreateDirectory(folderPath);
                    }

                    string filePath = Path.Combine(folderPath, fileName);

                    var sb = new System.Text.StringBuilder();
					// Indicate if this is an exception raised during exception handling
					if (original.InnerException != null) {
						sb.AppendLine("An error occurred while trying to handle another error:");
					}
                    else {
						sb.AppendLine("An unhandled error occurred:");
					}
					sb.AppendLine();
					sb.AppendLine($"Original Exception: {original.Message}");
					sb.AppendLine();
					sb.AppendLine(original.ToString());

					if (failure != null) {
						sb.AppendLine($"Handling Failure: {failure.Message}");
						sb.AppendLine();
						sb.AppendLine(failure.ToString());
					}
                    FileHelper.AppendAllTextWithRetry(filePath, sb.ToString(), 5, 200);

                    // Prepare the message for the dialog
                    string dialogMessage = $"An error occurred: {original.Message}.  Please see the log file {filePath} for details.";
                    MessageBox.Show(dialogMessage, "Critical Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception logEx) {
                // Handle potential errors in logging itself
                string replacementMessage = $"An error occurred: {original} ({logEx.Message}). Logging failed!";
                MessageBox.Show(replacementMessage, "Critical Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void IMessageService.HandleWarning(string message, string caption, bool logOnly)
        {
			if (!shuttingDown) {
				if (!logOnly) {
					MessageViewForm.Show(BuildCaption(caption), message, NotificationTypes.Warning);
				}

				ServiceRegistry.AddInLogService.AddWarning(message);
			}
		}

        void IMessageService.HandleInformation(string message, string caption, bool logOnly)
        {
			if (!shuttingDown) {
				if (!logOnly) {
					MessageViewForm.Show(BuildCaption(caption), message, NotificationTypes.Information);
				}

				ServiceRegistry.AddInLogService.AddInformation(message);
			}
		}

        bool IMessageService.Confirm(string message, string caption, string confirmText, string cancelText)
        {
            if (shuttingDown)
                return false;

            // The chosen button's text is logged with the message, so the log records the answer.
            bool userConfirmed = MessageViewForm.Confirm(BuildCaption(caption), message, NotificationTypes.Warning, confirmText, cancelText);
            ServiceRegistry.AddInLogService.AddInformation($"{message} [{(userConfirmed ? confirmText : cancelText)}]");
            return userConfirmed;
		}

        void IMessageService.HandleDebug(string message, object info) => ServiceRegistry.AddInLogService.AddDebug(message, info);

        void IMessageService.IgnoreException(Exception exception) => ServiceRegistry.AddInLogService.AddDebug($"Ignored error: {exception?.Message}", exception);

        void IMessageService.ShuttingDown() => shuttingDown = true;

        /// <summary>
        /// A blank caption becomes the app name. In both cases the version is appended.
        /// </summary>
        private string BuildCaption(string caption)
        {
            if (string.IsNullOrWhiteSpace(caption)) {
                return $"{ServiceRegistry.AddInEnvironment.AppName} {ServiceRegistry.AddInEnvironment.AppVersion}";
            }
            else {
                return $"{caption} {ServiceRegistry.AddInEnvironment.AppVersion}";
            }
		}

		private string BuildErrorDisplayMessage(string message, Exception ex)
        {
            var sb = new System.Text.StringBuilder(message);
            sb.Append(" (");
			sb.Append(ex.Message);
			sb.Append(")");

			return sb.ToString();
		}

        /// <summary>
        /// Only the inner exception messages are added here, joined with " -&gt; ". For "Save
        /// failed" with inner chain A then B the result ends "Save failed (A -&gt; B)". The outer
        /// exception is passed to AddError separately.
        /// </summary>
        private string BuildErrorLogMessage(string message, Exception ex)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append("An error has occurred:");
            sb.AppendLine();
            sb.AppendLine();
            sb.Append(message);
            if (ex != null && ex.InnerException != null) {
                sb.Append(" (");
                AppendInnerMessages(sb, ex.InnerException);
                sb.Append(")");
            }

            return sb.ToString();
        }

		private void AppendInnerMessages(System.Text.StringBuilder sb, Exception innerEx)
		{
			if (innerEx == null) return;

			sb.Append(innerEx.Message);
			if (innerEx.InnerException != null) {
				sb.Append(" -> ");
				AppendInnerMessages(sb, innerEx.InnerException);
			}
		}
	}
}
