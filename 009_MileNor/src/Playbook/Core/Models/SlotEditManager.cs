using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core;

namespace MileNor.Playbook.Core.Models
{
    /// <summary>
    /// Polls the windows of editors opened for slots and raises FileClosed when a watched file no
    /// longer appears in any window title of the owning process. FileClosed is raised through
    /// ProgressChanged, so BackgroundWorker delivers it on the context captured when Start was
    /// called.
    /// </summary>
    public class SlotEditManager
    {
        private class SlotToEdit 
        {
            public IntPtr Handle { get; private set; }
            public EditSlot Slot { get; private set; }
            public SlotToEdit(IntPtr handle, EditSlot slot)
            {
                Handle = handle;
                Slot = slot;
            }
        }

        private class SlotToRefresh
        {
            public string OfficeApp { get; private set; }
            public string Filename { get; private set; }
            public EditSlot Slot { get; private set; }

            public SlotToRefresh(string officeApp, string filename, EditSlot slot) 
            {
                OfficeApp = officeApp;
                Filename = filename;
                Slot = slot;
            }
        }
        
        /// <summary>
        /// Guards slotsOpenForEdit and slotsToReportAgain, which are used both by callers and by
        /// the worker thread.
        /// </summary>
        private readonly object slotsLock = new object();
        private readonly BackgroundWorker processWatcher = new BackgroundWorker();
        /// <summary>
        /// Keyed by item type, then by local file path, both ignoring case. Editing the same file
        /// again replaces the earlier entry and its window handle.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, SlotToEdit>> slotsOpenForEdit = new Dictionary<string, Dictionary<string, SlotToEdit>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<EditSlot> slotsToReportAgain = new List<EditSlot>();
        
        public SlotEditManager()
        {
            processWatcher.WorkerReportsProgress = true;
            processWatcher.WorkerSupportsCancellation = true;
            processWatcher.DoWork += new DoWorkEventHandler(ProcessWatcher_DoWork);
            processWatcher.ProgressChanged += new ProgressChangedEventHandler(ProcessWatcher_ProgressChanged);
            processWatcher.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ProcessWatcher_RunWorkerCompleted);
        }
        
        /// <summary>
        /// Does nothing while the worker runs. After Stop, IsBusy stays true until the loop sees
        /// cancellation, which can take up to one 500 ms sleep, and a Start in that time is
        /// ignored.
        /// </summary>
        public void Start()
        {
            if (!processWatcher.IsBusy)
                processWatcher.RunWorkerAsync();
        }
        
        /// <summary>
        /// Only requests cancellation. The loop exits at its next check, after it finishes the
        /// current pass and sleep.
        /// </summary>
        public void Stop()
        {
            processWatcher.CancelAsync();
        }
        
        public event EventHandler<OnSlotEditFileClosedEventArgs> FileClosed;

        /// <summary>
        /// The slot is raised through FileClosed on the next pass, with no window check.
        /// </summary>
        public void ReportAgain(EditSlot slot)
        {
            lock (slotsLock)
            {
                slotsToReportAgain.Add(slot);
            }
        }

        /// <summary>
        /// item.Edit() runs while slotsLock is held, so a watcher pass waits until the editor call
        /// returns.
        /// </summary>
        public void EditSlotItem(ILibraryItem item, EditSlot slot)
        {
            lock (slotsLock)
            {
                if (!slotsOpenForEdit.ContainsKey(item.ItemType))
                {
                    slotsOpenForEdit[item.ItemType] = new Dictionary<string, SlotToEdit>(StringComparer.OrdinalIgnoreCase);
                }

                // Time the file-open so it can be correlated with the editor window's 
                // creation timestamp when diagnosing intermittent package-refresh misses.
                var openTimer = Stopwatch.StartNew();
                IntPtr hwnd = item.Edit();

                // Only start watching if we actually got a window back,
                // otherwise there's nothing for us to watch for "closed".
                if (hwnd != IntPtr.Zero)
                {
                    // The dictionary key is also what ProcessIdExists matches window titles against,
                    // so it must resolve to the local file.
                    var key = OneDriveHelper.ToLocalPath(item.FilePath);
                    slotsOpenForEdit[item.ItemType][key] = new SlotToEdit(hwnd, slot);

                    LogDebug($"Edit watcher: Edit of '{item.FilePath}' took {openTimer.ElapsedMilliseconds} ms; watching windows for '{Path.GetFileName(key)}' (window 0x{hwnd.ToInt64():X}).");
                }
                else
                {
                    LogDebug($"Edit watcher: Edit of '{item.FilePath}' returned no window after {openTimer.ElapsedMilliseconds} ms, so no refresh will follow.");
                }
            }
        }

        private void ProcessWatcher_DoWork(object sender, DoWorkEventArgs e)
        {
            // Each pass takes pending re-reports and checks every watched window under the lock,
            // then raises events outside it. Entries removed here are never checked again.
            while (!processWatcher.CancellationPending)
            {
                // Collect closed entries first, then mutate the dictionary separately
                var toRemove = new List<(string officeApp, string filename)>();
                var toReport = new List<EditSlot>();
                lock (slotsLock)
                {
                    // Re-raise any requests left over from earlier ticks so they aren't lost
                    toReport.AddRange(slotsToReportAgain);
                    slotsToReportAgain.Clear();

                    foreach (var app in slotsOpenForEdit)
                    {
                        foreach (var kv in app.Value)
                        {
                            // While the handle still maps to a process, the entry counts as closed
                            // only when no window of that process has a title naming the file.
                            if (User32.TryGetProcessIdByHWnd(kv.Value.Handle, out var pid))
                            {
                                if (!ProcessIdExists(pid, kv.Key))
                                {
                                    LogWindowTitles(pid, kv.Key);
                                    // queue removal for after enumeration
                                    toRemove.Add((app.Key, kv.Key));
                                    toReport.Add(kv.Value.Slot);
                                }
                            }
                            else
                            {
                                // If we can't get the process id, assume the window is gone and queue removal
                                toRemove.Add((app.Key, kv.Key));
                                toReport.Add(kv.Value.Slot);
                            }
                        }
                    }

                    // remove closed entries now that we've finished enumerating
                    foreach (var (officeApp, filename) in toRemove)
                    {
                        // RemoveEditSlot takes slotsLock again, but Monitor locks are reentrant on
                        // the same thread, so this does not block.
                        RemoveEditSlot(officeApp, filename);
                    }
                }

                // Report after releasing lock to avoid holding it during event handling
                foreach (var slot in toReport)
                {
                    // The percentage is unused; only the slot in UserState matters.
                    processWatcher.ReportProgress(0, slot);
                }

                // Closing is noticed up to 500 ms late, plus the time the pass itself takes.
                Thread.Sleep(500);
            }
            // Marks the run as cancelled for RunWorkerCompleted.
            e.Cancel = true;
        }

        private void ProcessWatcher_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState values that are not an EditSlot are ignored.
            if (e.UserState is EditSlot slot)
            {
                FileClosed?.Invoke(this, new OnSlotEditFileClosedEventArgs(slot));
            }
        }

        private void ProcessWatcher_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
          
        }

        /// <summary>
        /// Checks if a top-level window for the process indicates this file is still being edited.
        /// Uses a more robust matching strategy:
        /// 1) Exact match of the file name or the file name without extension
        /// 2) Title begins with one of those names followed by a common separator (space, dash, pipe, colon)
        /// 3) Boundary-aware regex search for the file name without extension
        /// 4) Contains the full file name or the short path name (8.3) as fallbacks
        /// </summary>
        /// <param name="pid">Process id to check</param>
        /// <param name="fileName">Full path of the file being edited (may include short path name)</param>
        /// <returns>True if a window title appears to indicate the file is still open</returns>
        private bool ProcessIdExists(uint pid, string fileName)
        {
            // A process with no windows, or one that has already exited, counts as the file being
            // closed.
            var windows = User32.GetOpenWindowsFromPID((int)pid);
            if (windows == null || windows.Count == 0) return false;

            var fileNameOnly = System.IO.Path.GetFileName(fileName) ?? string.Empty;
            var fileWithoutExt = System.IO.Path.GetFileNameWithoutExtension(fileName) ?? string.Empty;

            // Build a boundary-aware regex to find the file name (without extension) surrounded by common separators.
            // Use escaped match of the non-extension file name; treat underscores and dots as separators/word-chars.
            var escaped = Regex.Escape(fileWithoutExt);
            // Boundary: start of string or one of these separators before the name, and end of string or one of these after
            var pattern = @"(^|[\s\-\|:()\[\]\""'\\/])" + escaped + @"($|[\s\-\|:()\[\]\""'\\/])";
            // The name is escaped, so dots or brackets in it match literally. For "Trips
            // Right.vsdx", the title "Drawing (Trips Right)" matches, but "Trips Rights" does not.
            var boundaryRegex = new Regex(pattern, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

            foreach (var kvp in windows)
            {
                if (kvp.Value == null) continue;
                // Titles are trimmed before comparison, and null or blank titles are skipped.
                var title = kvp.Value.Trim();
                if (string.IsNullOrEmpty(title)) continue;

                // 1) Exact matches (case-insensitive)
                if (string.Equals(title, fileNameOnly, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(title, fileWithoutExt, StringComparison.OrdinalIgnoreCase))
                    return true;

                // 2) Title begins with the name followed by a common separator (case-insensitive)
                if (title.StartsWith(fileNameOnly + " ", StringComparison.OrdinalIgnoreCase) ||
                    title.StartsWith(fileWithoutExt + " ", StringComparison.OrdinalIgnoreCase) ||
                    title.StartsWith(fileNameOnly + " -", StringComparison.OrdinalIgnoreCase) ||
                    title.StartsWith(fileWithoutExt + " -", StringComparison.OrdinalIgnoreCase) ||
                    title.StartsWith(fileNameOnly + "—", StringComparison.OrdinalIgnoreCase) ||
                    title.StartsWith(fileWithoutExt + "—", StringComparison.OrdinalIgnoreCase))
                    return true;

                // 3) Boundary-aware regex search for the non-extension file name (helps avoid underscore/dot edge cases)
                try
                {
                    // An empty name, as with ".vsdx", would let the pattern match on separator
                    // characters alone, so it is not tried.
                    if (!string.IsNullOrEmpty(fileWithoutExt) && boundaryRegex.IsMatch(title))
                        return true;
                }
                catch
                {
                    // Swallow regex errors and continue to other checks
                }

                // 4) Fallbacks: contains the full file name, contains the base file name, or contains the short path name
                if (!string.IsNullOrEmpty(fileName) && title.IndexOf(fileName, StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;
                // This test is looser than the regex: "Play.vsdx" also matches a title that shows
                // "MyPlay.vsdx", and that window keeps the entry open.
                if (!string.IsNullOrEmpty(fileNameOnly) && title.IndexOf(fileNameOnly, StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;
                try
                {
                    // The 8.3 name is looked up again for every title. Any failure is ignored, and
                    // the title then counts as not matching.
                    var shortName = User32.GetShortPathName(fileName);
                    var shortBase = System.IO.Path.GetFileName(shortName);
                    if (!string.IsNullOrEmpty(shortBase) && title.IndexOf(shortBase, StringComparison.OrdinalIgnoreCase) >= 0)
                        return true;
                }
                catch
                {
                    // Swallow and continue
                }
            }

            return false;
        }
        
        /// <summary>
        /// Writes the window titles the edit watcher just compared against, once a process 
        /// has reported its file as closed. 
        /// </summary>
        /// <param name="pid">Process that owns the window the file should have been edited in</param>
        /// <param name="fileName">File whose window could not be found</param>
        private static void LogWindowTitles(uint pid, string fileName)
        {
            // Window titles are read a second time only when debug logging is on. A failure while
            // reading them is logged rather than thrown, so the watcher pass goes on.
            if (!ServiceRegistry.TryGet<IAddInLoggingService>(out var logger) || !logger.IsDebugEnabled)
                return;

            try
            {
                var windows = User32.GetOpenWindowsFromPID((int)pid);
                var titles = windows is { Count: > 0 }
                    ? string.Join(" | ", windows.Values.Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => "'" + t.Trim() + "'"))
                    : "none";

                logger.AddDebug($"Edit watcher: '{Path.GetFileName(fileName)}' is in no window title of process {pid}, reporting it closed. Titles: {titles}");
            }
            catch (Exception ex)
            {
                logger.AddDebug($"Edit watcher: '{Path.GetFileName(fileName)}' reported closed; reading window titles failed: {ex.Message}");
            }
        }
        
        /// <summary>
        /// Logs nothing when no logging service is registered.
        /// </summary>
        private static void LogDebug(string message)
        {
            if (ServiceRegistry.TryGet<IAddInLoggingService>(out var logger))
            {
                logger.AddDebug(message);
            }
        }

        /// <summary>
        /// Missing keys are ignored. An inner dictionary left empty stays in place.
        /// </summary>
        private void RemoveEditSlot(string key1, string key2)
        {
            lock (slotsLock)
            {
                if (slotsOpenForEdit.ContainsKey(key1) && slotsOpenForEdit[key1].ContainsKey(key2))
                { slotsOpenForEdit[key1].Remove(key2); }
            }
        }
        
        
    }

    public class OnSlotEditFileClosedEventArgs : EventArgs
    {
        public EditSlot Slot { get; private set; }
        public OnSlotEditFileClosedEventArgs(EditSlot slot)
        {
            Slot = slot;
        }
    }
}
