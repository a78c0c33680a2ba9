/*
 * Central handler for user-facing messages and the log. Dialogs are owned by the host window:
 * PowerPoint's when PowerPointApp is set, otherwise Visio's, so one of these must be assigned
 * before anything is shown. Every Handle method ends in AppendMessage, which writes one
 * tab-separated line to the current day's file. If that write hits an IOException, it moves on to
 * numbered files. HandleException can also pass the exception to LogMessage when the user agrees.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Forms;
using MileNor.Core.Models;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Shows messages to the user and appends every message to a daily log file under
    /// Documents\MileNor4\Log.
    /// </summary>
    public static class MessageHandler
    {
        /// <summary>
        /// Set by the static constructor; AppendMessage combines it with the day's file name.
        /// </summary>
        public static string LogPath;

        public static IWin32Window Owner
        {
            get 
            {
                if (PowerPointApp != null) return new WindowWrapper(PowerPointApp.HWND);
                else return new WindowWrapper(VisioApp.WindowHandle32);
            }
        }

        public static _Application PowerPointApp { get; set; }
        public static IVApplication VisioApp { get; set; }
        public static ILogMessage LogMessage { get; set; } = null;

        /// <summary>
        /// Built once from the executing assembly's file version, then reused as the title of every
        /// error dialog.
        /// </summary>
        private static string caption = null;
        private static string Caption
        {
            get
            {
                if (caption == null)
                {
                    var asmPath = Assembly.GetExecutingAssembly().Location;
                    caption = "MileNor Error " + FileVersionInfo.GetVersionInfo(asmPath).FileVersion;
                }
                return caption;
            }
        }

        /// <summary>
        /// Runs before the first use of any member, so the log folder exists before anything is
        /// written.
        /// </summary>
        static MessageHandler()
        {
            LogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                                "MileNor4", "Log");
            if (!Directory.Exists(LogPath))
            {
                Directory.CreateDirectory(LogPath);
            }
        }

        public static void HandleException(string hostType, string message, Exception ex = null, 
                                           bool logOnly = false, string payload = null)
        {
            try
            {
                // With logOnly true, no dialog appears and nothing is sent; only the log line is
                // written.
                if (!logOnly)
                {
                    using (var form = new MessageViewForm(Caption, BuildErrorDisplayMessage(message, ex), ex))
                    {
                        // Details are sent only when the user answers Yes to the question added by
                        // BuildErrorDisplayMessage; the exception and payload go to
                        // LogMessage.SendException.
                        if (form.ShowDialog(Owner) == DialogResult.Yes)
                        {
                            LogMessage.SendException(ex, payload);
                        }
                    }
                }
            }
            finally
            {
                // The finally block writes the log entry even when the dialog or the send throws.
                // That exception still propagates, but the entry is already on disk. A payload is
                // written after a "Payload:" line.
                var sb = new StringBuilder(message);
                if (!string.IsNullOrEmpty(payload))
                {
                    sb.AppendLine();
                    sb.Append("Payload:");
                    sb.AppendLine();
                    sb.Append(payload);
                }
                AppendMessage(hostType, sb.ToString(), "ERRU", ex);
            }
        }

        public static void HandleWarning(string hostType, string message)
        {
            // Warnings always show a dialog; there is no log-only option.
            System.Windows.Forms.MessageBox.Show(Owner, message, "MileNor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            AppendMessage(hostType, message, "WARN");
        }

        public static void HandleInformation(string hostType, string message, bool logOnly = false)
        {
            if (!logOnly)
            {
                System.Windows.Forms.MessageBox.Show(Owner, message, "MileNor", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            AppendMessage(hostType, message, "INFO");
        }

        private static void AppendMessage(string hostType, string message, string messageType, Exception ex = null)
        {
            // Each line holds the type tag, a timestamp to the millisecond, the host and the
            // message, each followed by a tab. When there is an exception, one more tab and the
            // exception's ToString text follow.
            var sb = new StringBuilder(messageType);
            sb.Append("\t");
            sb.Append(DateTime.Now.ToString("yyyyMMdd HHmmss.fff"));
            sb.Append("\t");
            sb.Append(hostType);
            sb.Append("\t");
            sb.Append(message);
            sb.Append("\t");

            if (ex != null)
            {
                sb.Append("\t");
                sb.Append(ex);
            }

            sb.AppendLine();

            var dt = DateTime.Now;
            var increment = 0;

            var written = false;
            // Files are named yyyyMMdd_Log.txt. After an IOException the next attempt uses the _1
            // suffix, then _2, and so on. The base name and _1 through _9 are tried, ten files in
            // all, and the failure on _9 rethrows.
            var filename = string.Format("{0}{1:D2}{2:D2}_Log.txt", dt.Year, dt.Month, dt.Day);
            while (!written)
            {
                try
                {
                    File.AppendAllText(Path.Combine(LogPath, filename), sb.ToString());
                    written = true;
                }
                catch (IOException exc)
                {
                    increment++;
                    filename = string.Format("{0}{1:D2}{2:D2}_{3}_Log.txt", dt.Year, dt.Month, dt.Day, increment);
                    if (increment > 9) throw exc;
                }
            }
        }

        private static string BuildErrorDisplayMessage(string message, Exception ex)
        {
            var sb = new StringBuilder();
            sb.Append("An error has occurred:");
            sb.AppendLine();
            sb.AppendLine();
            sb.Append(message);
            // Only the inner exception's message is added, in parentheses after the caller's
            // message.
            if(ex != null && ex.InnerException != null)
            {
                sb.Append(" (");
                sb.Append(ex.InnerException.Message);
                sb.Append(")");
            }
            sb.AppendLine();
            sb.AppendLine();
            sb.Append("Would you like to send the error details to MileNor support?");
            return sb.ToString();
        }

        private static string BuildLicensingErrorDisplayMessage(string message)
        {
            var sb = new StringBuilder();
            sb.Append(message);
            sb.AppendLine();
            sb.AppendLine();
            sb.Append("Would you like to send the error details to MileNor support?");
            return sb.ToString();
        }
    }
}
