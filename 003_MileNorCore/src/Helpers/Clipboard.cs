/*
 * Wraps Windows Forms clipboard access for the add-in and reports failures through
 * ServiceRegistry.MessageService instead of throwing. Most calls run their clipboard work on a new
 * single-threaded apartment thread and join it before returning, because the clipboard API needs
 * an STA thread. Store and Restore share one static snapshot: Store captures the formats, and
 * Restore writes them back and drops the snapshot, so Store must come first.
 * TryGetClipboardProcessInfo builds a user-facing message about which process holds the clipboard
 * open. HasImage, GetImage and SetDataObject run on the caller's thread instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace MileNor.Core.Helpers
{
    public static class Clipboard
    {
        // ReSharper disable InconsistentNaming
        public const int ClipboardRetryCount = 10;
        public const int ClipboardRetryDelayMs = 100;
        public const int ClipboardLockErrorCode = -2032465522;
        public const int PresentationReadOnlyErrorCode = -2147188160;

        // Windows system processes. When one of these holds the clipboard open, no user
        // program can be named as the holder, so the message explains the lock instead and
        // lists any running remote access programs that may have left it open.
        private static readonly HashSet<string> SystemProcessNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "csrss", "wininit", "winlogon", "services", "lsass", "dwm", "smss" };
        /// <summary>
        /// Names are matched by Process.GetProcessesByName, which takes a process name without the
        /// ".exe" extension. Running ones are listed in this order.
        /// </summary>
        private static readonly string[] RemoteAccessProcessNames = { "rdpclip", "parsecd", "TeamViewer", "AnyDesk", "LogMeIn", "ScreenConnect.WindowsClient", "wfica32", "vmware-view", "msrdc", "CDViewer" };

        /// <summary>
        /// Returns one sentence about the session type and one about running remote access
        /// programs. For a remote session with only rdpclip running, that gives "This Windows
        /// session is a remote session. Remote access programs running: rdpclip." Any failure
        /// yields an empty string, so the caller's message ends with blank lines.
        /// </summary>
        private static string DescribeRemoteAccess()
        {
            try
            {
                string session = SystemInformation.TerminalServerSession ? "This Windows session is a remote session." : "This Windows session is not a remote session.";
                // Each name is queried separately and counts as running when at least one process
                // of that name exists.
                var running = RemoteAccessProcessNames.Where(name => Process.GetProcessesByName(name).Length > 0).ToList();
                string software = running.Count > 0 ? "Remote access programs running: " + string.Join(", ", running) + "." : "No known remote access program is running.";
                return session + " " + software;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Finds the window that currently has the clipboard open and maps it to its process.
        /// Returns false when User32.TryGetProcessIdByHWnd resolves no process id or that process
        /// is gone. Otherwise it returns true with a message: a sign-out or restart hint for
        /// Windows system processes, or a product and process description for any other program.
        /// </summary>
        public static bool TryGetClipboardProcessInfo(out string processInfo)
        {
            processInfo = null;

            var hWnd = User32.GetOpenClipboardWindow();
            if (User32.TryGetProcessIdByHWnd(hWnd, out var processId))
            {
                Process process;
                try
                {
                    // GetProcessById throws ArgumentException when no process with that id is
                    // running, for example when the holder exited between the two lookups.
                    process = Process.GetProcessById((int)processId);
                }
                catch (ArgumentException)
                {
                     return false;
                }

                // The set uses an ordinal ignore-case comparer, so "Csrss" and "csrss" both match.
                if (SystemProcessNames.Contains(process.ProcessName))
                {
                    processInfo = "The clipboard is held open by Windows itself (" + process.ProcessName + ", process " + process.Id + "), which happens when a program closed or crashed while it was copying, or a remote desktop session left it open. MileNor and Visio cannot release it." + Environment.NewLine + Environment.NewLine + "Sign out of Windows and back in, or restart the computer, then try again." + Environment.NewLine + Environment.NewLine + DescribeRemoteAccess();
                    return true;
                }

                var sb = new StringBuilder("The clipboard is currently locked by another program, cannot continue current action.  The Following program has the Clipboard locked:"); sb.AppendLine();
                sb.AppendLine();
                
                // Reading MainModule can fail. Any failure other than Win32Exception only adds the
                // error text, and the title, name and id lines below are still written.
                try
                {
                    sb.Append("  Product Name: "); sb.Append(process.MainModule.FileVersionInfo.ProductName); sb.AppendLine();
                    sb.Append("  File Description: "); sb.Append(process.MainModule.FileVersionInfo.FileDescription); sb.AppendLine();
                }
                catch (Win32Exception)
                {
                    // Protected or elevated processes block MainModule access (ACCESS_DENIED), so fall
                    // back to querying the image path directly.
                    if (User32.TryGetProcessImagePath((uint)process.Id, out var imagePath))
                    {
                        // This reads version data from the file on disk, so it works even when the
                        // process itself cannot be opened for module access.
                        var versionInfo = FileVersionInfo.GetVersionInfo(imagePath);
                        sb.Append("  Product Name: "); sb.Append(versionInfo.ProductName); sb.AppendLine();
                        sb.Append("  File Description: "); sb.Append(versionInfo.FileDescription); sb.AppendLine();
                    }
                    else
                    {
                        sb.Append("  Product Name: <unavailable>"); sb.AppendLine();
                        sb.Append("  File Description: <unavailable>"); sb.AppendLine();
                    }
                }
                catch (Exception ex)
                {
                    sb.Append("  Error retrieving process info: " + ex.Message);
                    sb.AppendLine();
                }

                // MainWindowTitle is an empty string for a process without a main window, which
                // leaves this line blank after the label.
                sb.Append("  Title: "); sb.Append(process.MainWindowTitle); sb.AppendLine();
                sb.Append("  Process Name: "); sb.Append(process.ProcessName); sb.AppendLine();
                sb.Append("  Process ID: "); sb.Append(process.Id);
                processInfo = sb.ToString();
            }


            return !string.IsNullOrEmpty(processInfo);
        }

        /// <summary>
        /// Reads one format from the clipboard. The worker thread writes the captured local
        /// threadData, and the value is copied out only after Join. Returns false when the
        /// clipboard is empty, the format is absent, the stored value is null, or an error was
        /// reported.
        /// </summary>
        public static bool TryGetDataByFormat(string format, out object data)
        {
            data = null;
            object threadData = null;
            
            try
            {
                var thread = new Thread(() =>                                             
                {
                    IDataObject dataObject = null;
                    try
                    {
                        dataObject = System.Windows.Forms.Clipboard.GetDataObject();
                    }
                    catch (Exception err)
                    {
                        ServiceRegistry.MessageService.HandleException("Error occurred attempting to Get Clipboard Data, Key: " + format, err);
                    }
                    if (dataObject != null)
                    {
                        try 
                        {                                         
                            // With autoConvert false, only data stored in exactly this format
                            // counts; no conversion from another format is attempted.
                            if (dataObject.GetDataPresent(format, false))
                            {
                                threadData = dataObject.GetData(format, false);
                            }
                        }
                        catch(Exception err)
                        {
                            ServiceRegistry.MessageService.HandleException("Error occurred attempting to Get Clipboard Data, Key: " + format, err);
                        }
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                thread.Join();
                data = threadData;
                return data != null;
            }
            catch (Exception err)
            {
                ServiceRegistry.MessageService.HandleException("Error occurred attempting to Get Clipboard Data, Key: " + format, err);
                return false;
            }
        }

        /// <summary>
        /// Snapshot shared by Store and Restore; null means nothing is stored. There is only one
        /// static slot, so a second Store replaces the first snapshot.
        /// </summary>
        private static Dictionary<string, object> dataObjectFormats = null;

        public static void Store()
        {
            var thread = new Thread(() =>
            {
                try
                {
                // Cleared first so that a failed read leaves no stale snapshot. A later Restore
                // then clears the clipboard instead of restoring old data.
                dataObjectFormats = null;
                var dataObject = System.Windows.Forms.Clipboard.GetDataObject();
                if (dataObject != null)
                {
                    dataObjectFormats = new Dictionary<string, object>();
                    foreach (string format in dataObject.GetFormats(false))
                    {
                        // EnhancedMetafile is never captured, so Restore never puts it back.
                        if (!string.IsNullOrEmpty(format) && format != "EnhancedMetafile")
                        {
                            try
                            {
                                if (dataObject.GetDataPresent(format, false))
                                {
                                    object data = dataObject.GetData(format, false);
                                    // A repeated format name would make Add throw. The catch below
                                    // reports it, and the first value is kept.
                                    dataObjectFormats.Add(format, data);
                                }
                            }
                            catch (Exception err)
                            {
                                ServiceRegistry.MessageService.HandleException("Error occurred attempting to Get Clipboard Format, Key: " + format, err);
                            }
                        }
                    }
                }
                }
                catch (Exception err)
                {
                    ServiceRegistry.MessageService.HandleException("Error occurred attempting to Store Clipboard.", err);
                }

            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
        }

        /// <summary>
        /// Rebuilds one DataObject from every stored non-null value and places it on the clipboard
        /// with copy set to true. That keeps the data available after the application exits. A
        /// value that cannot be set is reported and skipped, and the rest are still restored.
        /// </summary>
        public static void Restore()
        {
            var thread = new Thread(() =>
                                    {
                                        if (dataObjectFormats != null)
                                        {
                                            var restored = new DataObject();
                                            foreach (var formatItem in dataObjectFormats)
                                            {
                                                if (formatItem.Value != null)
                                                {
                                                    try
                                                    {
                                                        restored.SetData(formatItem.Key, formatItem.Value);
                                                    }
                                                    catch(Exception err)
                                                    {
                                                        ServiceRegistry.MessageService.HandleException(string.Format("Error occurred attempting to Restore Clipboard, Key: {0} Value: {1}", formatItem.Key, formatItem.Value), err);
                                                    }
                                                }
                                            }
                                            try
                                            {
                                                System.Windows.Forms.Clipboard.SetDataObject(restored, true);
                                            }
                                            catch (Exception err)
                                            {
                                                ServiceRegistry.MessageService.HandleException("Error occurred attempting to Restore Clipboard.", err);
                                            }
                                            // Dropping the snapshot means that a second Restore
                                            // with no Store in between takes the else branch and
                                            // clears the clipboard.
                                            dataObjectFormats = null;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                System.Windows.Forms.Clipboard.Clear();
                                            }
                                            catch (Exception err)
                                            {
                                                ServiceRegistry.MessageService.HandleException("Error occurred attempting to Clear Clipboard.", err);
                                            }
                                        }
                                    });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
        }

        /// <summary>
        /// Clipboard.SetText throws ArgumentNullException for null or empty text. Here that
        /// exception is caught and reported rather than passed to the caller.
        /// </summary>
        public static void SetText(string text)
        {
            var thread = new Thread(() =>
            {
                try
                {
                    System.Windows.Forms.Clipboard.SetText(text);
                }
                catch (Exception err)
                {
                    ServiceRegistry.MessageService.HandleException("Error occurred setting text to Restore Clipboard, Text: " + text, err);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();  
        }

        /// <summary>
        /// Whitespace-only text is still returned through text, but the result is false. A
        /// clipboard without text leaves text null.
        /// </summary>
        public static bool TryGetText(out string text)
        {
            string captured = null;
            var thread = new Thread(() =>
            {
                try 
                {
                    if (System.Windows.Forms.Clipboard.ContainsText())
                    {
                        captured = System.Windows.Forms.Clipboard.GetText();
                    }
                }
                catch (Exception err)
                {
                    ServiceRegistry.MessageService.HandleException("Error occurred reading text from the clipboard.", err);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            text = captured;
            return !string.IsNullOrWhiteSpace(text);
        }

        /// <summary>
        /// Runs on the caller's thread, so an exception from a non-STA caller is caught here and
        /// reported as "no image".
        /// </summary>
        public static bool HasImage()
        {
            try
            {
                return System.Windows.Forms.Clipboard.ContainsImage();
            }
            catch (Exception err)
            {
                ServiceRegistry.MessageService.HandleException("Error occurred attempting to see if clipboard contains and image.", err);
                return false;
            }
        }

        /// <summary>
        /// Returns null both when the clipboard holds no image and when the read fails; only the
        /// failure is reported.
        /// </summary>
        public static Image GetImage()
        {
            try
            {
                return System.Windows.Forms.Clipboard.GetImage();
            }
            catch (Exception err)
            {
                ServiceRegistry.MessageService.HandleException("An Error Occurred while getting image from clipboard", err);
                return null;
            }
        }

        /// <summary>
        /// No thread switch and no error handling: exceptions reach the caller, and copy has the
        /// same meaning as in Restore.
        /// </summary>
        internal static void SetDataObject(DataObject dataObject, bool copy)
        {
            System.Windows.Forms.Clipboard.SetDataObject(dataObject, copy);
        }

    }
}
