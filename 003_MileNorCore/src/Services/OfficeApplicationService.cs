namespace MileNor.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using MileNor.Core.Extensions;
    using MileNor.Core.Helpers;
    using MileNor.Core.Indexing;
    using MileNor.Core.Interfaces;
    using MileNor.Core.Models;
    using MileNor.Core.Structs;
    using Microsoft.Win32;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

    using PowerPoint = Microsoft.Office.Interop.PowerPoint;
    using Visio = Microsoft.Office.Interop.Visio;

    /// <summary>
    /// Provides a centralized, lazy-initializing service for managing Visio and PowerPoint automation
    /// using Add-In-based Office applications. This service ensures that only one instance of each
    /// Office application is created and properly reused across the entire MileNor session,
    /// reducing overhead and preventing premature resource disposal.
    /// </summary>
    public class OfficeApplicationService : IOfficeApplicationService, IDisposable
    {
        private PowerPoint._Application? _powerPointApp;
        private bool? _powerPointAvailable; // null = unchecked, true = installed, false = not available
        private bool _disposePowerPoint = true; // Default true unless injected

        private Visio.Application? _visioApp;
        private bool? _visioAvailable; // null = unchecked, true = installed, false = not available
        private bool _disposeVisio = true; // Default true unless injected

        private Visio.InvisibleApp? _visioInvisibleApp;
        private bool _disposeVisioInvisible = true;

        // A hidden WinForms control bound to the UI thread (the one running the message loop).
        // COM calls into Office must run on the thread that created the Office object; Invoke()
        // on this control dispatches work through the WinForms message loop so those calls are
        // made on that thread.
        private readonly Control? _uiInvoker;

        public OfficeApplicationService()
        {
            // Capture a marshaling target on the UI thread at construction time.
            // If construction happens to be off the UI thread, fall back to null.
            try
            {
                if (Application.MessageLoop)
                {
                    _uiInvoker = new Control();
                    // Reading Handle creates the window on this thread, which binds InvokeRequired
                    // to it. While no handle exists InvokeRequired returns false on every thread,
                    // so Invoke would never marshal.
                    var _ = _uiInvoker.Handle; // force creation of the handle on the message-loop thread
                }
                else
                {
                    _uiInvoker = null;
                }
            }
            catch
            {
                _uiInvoker = null;
            }
        }

        /// <summary>
        /// Optional alternate constructor for injecting a custom or already-tracked
        /// OfficeApplicationService instance (used for testing or manual lifetime control).
        /// </summary>
        /// <param name="powerPointApp">Existing PowerPoint Application instance to inject.</param>
        public OfficeApplicationService(PowerPoint._Application powerPointApp) : this()
        {
            // Chaining to this() still captures the UI invoker. The injected instance is treated
            // as available without probing installation.
            _powerPointApp = powerPointApp ?? throw new ArgumentNullException(nameof(powerPointApp), "PowerPoint application instance cannot be null.");
            _powerPointAvailable = true; // If injected, assume it is available
            _disposePowerPoint = false;  // Do NOT call Marshal.ReleaseComObject or Quit() on dispose
        }

        /// <summary>
        /// Optional alternate constructor for injecting a custom or already-tracked
        /// OfficeApplicationService instance (used for testing or manual lifetime control).
        /// </summary>
        public OfficeApplicationService(Visio.Application visioApp) : this()
        {
            _visioApp = visioApp ?? throw new ArgumentNullException(nameof(visioApp), "Visio application instance cannot be null.");
            _visioAvailable = true; // If injected, assume it is available
            _disposeVisio = false; // Do NOT call Marshal.ReleaseComObject or Quit() on dispose
        }

        /// <summary>
        /// Runs the supplied action on the UI thread when one is available, otherwise runs it inline.
        /// Off-thread callers must marshal calls onto the UI thread for reasons related to reentrancy and COM.
        /// Any exception thrown by the action is re-thrown to the caller.
        /// </summary>
        bool IOfficeApplicationService.TryInvokeOnUiThread(Action action, int timeoutMilliseconds)
        {
            if (action is null)
                return false;

            // A disposed invoker counts as absent, so after Dispose this falls back to the first
            // open form, or to inline execution.
            var invoker = (_uiInvoker is not null && !_uiInvoker.IsDisposed) ? _uiInvoker : null;
            if (invoker is null)
            {
                // _uiInvoker is only created when construction happens on the UI thread.
                // Marshal through the open form instead, and only fall back to inline
                // execution when there is no message loop to reach.
                var forms = Application.OpenForms;
                if (forms is not null && forms.Count > 0)
                {
                    var form = forms[0];
                    if (form is not null && !form.IsDisposed)
                        invoker = form;
                }
            }

            try
            {
                // Runs inline when no invoker is reachable or the caller is already on the
                // invoker's thread. An exception from the action then propagates directly,
                // unwrapped.
                if (invoker is null || !invoker.InvokeRequired)
                {
                    action();
                    return true;
                }

                // Capture any exception on the UI thread and rethrow it on the caller thread, so
                // an exception out of the action is not mistaken for a marshaling problem.
                Exception? actionError = null;
                // Any exception from the action is stored here rather than thrown inside Invoke or
                // EndInvoke. Only marshaling failures surface from those calls, and the action's
                // own error is rethrown afterwards with its stack trace intact.
                Action wrapped = () =>
                {
                    try { action(); }
                    catch (Exception ex) { actionError = ex; }
                };

                // A timeout of zero or less blocks in Invoke until the UI thread has run the
                // action, however long that takes.
                if (timeoutMilliseconds <= 0)
                {
                    invoker.Invoke(wrapped);
                    RethrowActionError(actionError);
                    return true;
                }

                // With a positive timeout the work is queued and waited on. When the wait runs out
                // this returns false, but the queued action still runs later on the UI thread.
                // Callers must not assume it was abandoned.
                var asyncResult = invoker.BeginInvoke(wrapped);
                if (asyncResult.AsyncWaitHandle.WaitOne(timeoutMilliseconds))
                {
                    invoker.EndInvoke(asyncResult);
                    RethrowActionError(actionError);
                    return true;
                }
                return false;
            }
            catch (ObjectDisposedException)
            {
                // The invoker or form was disposed between the check above and the call. An
                // ObjectDisposedException thrown by the action itself also arrives here, so it too
                // ends as false.
                return false;
            }
        }

        /// <summary>Preserves the stack trace of an exception captured on the UI thread.</summary>
        private static void RethrowActionError(Exception? actionError)
        {
            if (actionError is not null)
                ExceptionDispatchInfo.Capture(actionError).Throw();
        }

        /// <summary>
        /// Opens a SaveFileDialog to allow the user to duplicate an existing Office file
        /// under a new name and location, using the same extension if none is provided.
        /// </summary>
        /// <param name="filePath">The original file path used as a suggestion.</param>
        /// <param name="newFile">Outputs the new file path the user selected.</param>
        /// <returns>True if the file was successfully copied; otherwise false.</returns>
        public static bool TryCopyOfficeFile(string filePath, out string newFile)
        {
            // newFile stays null on every false return: a cancelled dialog, a refused extension, a
            // path that is too long, or a failed copy.
            newFile = null;
            var result = false;

            using (var dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = Path.GetExtension(filePath);
                dlg.Filter =  OfficeSettingTypes.GetFilterByExtension(dlg.DefaultExt);
                dlg.FileName = Path.GetFileName(filePath);
                dlg.InitialDirectory = Path.GetDirectoryName(filePath);
                dlg.Title = "Enter new Filename";
                dlg.OverwritePrompt = true;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // If TryKeepExtension refuses the name, nothing is copied and newFile stays
                    // null.
                    if (!FileHelper.TryKeepExtension(dlg.FileName, Path.GetExtension(filePath), dlg.Title, out string keepResult))
                        return false;

                    dlg.FileName = keepResult;

                    // Checked before any copy is tried, so an overlong target never leaves a
                    // partial file behind.
                    if (PathLimits.IsFileTooLong(dlg.FileName))
                    {
                        ServiceRegistry.AlertService.ShowWarning($"The copy was not saved because its full path would be {dlg.FileName.Length} characters long. {PathLimits.Explanation}", "File path too long");
                        return false;
                    }
                    var attempts = 3;
                    var delay = 500;
                    // The loop runs attempts + 1 = 4 times. Between tries it sleeps 500, 1000 and
                    // 1500 ms, 3000 ms in all. On the last pass the first filter no longer
                    // matches, so only a sharing or lock violation reaches the shared-read
                    // fallback. Any other IOException, and PathTooLongException on any pass,
                    // propagates to the caller.
                    for (int i = 0; i <= attempts; i++)
                    {
                        try
                        {
                            File.Copy(filePath, dlg.FileName, true);
                            // Runs after every successful copy, whether the plain copy or the
                            // shared-read one succeeded.
                            OneDriveHelper.StripCloudMetadata(dlg.FileName);
                            newFile = dlg.FileName;
                            result = true;
                            break;
                        }
                        catch (IOException ex) when (i < attempts && ex is not PathTooLongException)
                        {
                            // A transient share violation (the source or destination momentarily
                            // held open by a cloud client or antivirus scanner) retries clean.
                            System.Threading.Thread.Sleep(delay * (i + 1));
                        }
                        catch (IOException ex) when (IsSharingViolation(ex))
                        {
                            // The file is still held open elsewhere: try a copy that shares read,
                            // write and delete access before giving up and naming the holder.
                            if (TryCopySharedRead(filePath, dlg.FileName, out string lockedPath))
                            {
                                OneDriveHelper.StripCloudMetadata(dlg.FileName);
                                newFile = dlg.FileName;
                                result = true;
                                break;
                            }

                            var message = $"The copy was not saved. {DescribeFileInUse(lockedPath ?? filePath)}";
                            ServiceRegistry.MessageService.HandleException(message, ex);
                            ServiceRegistry.AlertService.ShowWarning(message, "File in use");
                            return false;
                        }
                    }
                }
            }
            // The index is notified only after the dialog is closed and only for a copy that
            // succeeded.
            if (result)
                PlayIndexChanges.FileChanged(newFile);

            return result;
        }

        /// <summary>
        /// True when the OS refused the open because another handle holds the file
        /// incompatibly: ERROR_SHARING_VIOLATION or ERROR_LOCK_VIOLATION.
        /// </summary>
        private static bool IsSharingViolation(IOException ex)
        {
            // An IOException from a Win32 failure carries an HRESULT of the form 0x8007xxxx. For
            // example 0x80070020 masks to 0x20 = 32, and 0x80070021 masks to 33.
            var win32 = ex.HResult & 0xFFFF; // low 16 bits hold the Win32 error
            return win32 == 32 || win32 == 33;
        }

        /// <summary>
        /// Attempts to write <paramref name="destination"/> from the source's content using an open
        /// that accepts every concurrent accessor - read, write and delete sharing. Returns false and
        /// names the file that still holds a conflicting claim when the file cannot be shared.
        /// </summary>
        private static bool TryCopySharedRead(string source, string destination, out string lockedPath)
        {
            // lockedPath follows the open that is in progress: the source until it opens, then the
            // destination until it opens, then null. A failure during the copy itself leaves it
            // null, so the caller names the source instead.
            lockedPath = source;
            var createdDestination = false;
            try
            {
                using (var input = new FileStream(source, FileMode.Open, FileAccess.Read,
                           FileShare.Read | FileShare.Write | FileShare.Delete))
                {
                    lockedPath = destination;
                    using (var output = new FileStream(destination, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        createdDestination = true;
                        lockedPath = null;
                        input.CopyTo(output);
                    }
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                // Set only after this call created the destination. A destination that could not
                // be opened belongs to someone else and is not deleted here.
                if (createdDestination)
                    FileHelper.SafeDeleteFile(destination); // don't leave a half-written copy behind
                ServiceRegistry.MessageService.HandleException($"Shared-read copy of '{source}' to '{destination}' failed.", ex);
                return false;
            }
        }

        /// <summary>
        /// Names the program holding <paramref name="path"/> when that can be determined: a Visio
        /// file (.vs*) is described from its owner file; a PowerPoint file (.pp*) names the user
        /// holding it; anything else falls back to a general hint that includes cloud-storage apps.
        /// </summary>
        private static string DescribeFileInUse(string path)
        {
            var fileName = Path.GetFileName(path);
            var extension = Path.GetExtension(path) ?? string.Empty;

            // The lock description is used only when the owner file can actually be read.
            // Otherwise a Visio file falls through to the general hint below.
            if (extension.StartsWith(".vs", StringComparison.OrdinalIgnoreCase)
                && VisioOwnerFile.TryRead(path, out _, out _))
            {
                return VisioOwnerFile.DescribeLock(path);
            }

            if (extension.StartsWith(".pp", StringComparison.OrdinalIgnoreCase)
                && PowerPointOwnerFile.TryRead(path, out var owner))
            {
                // A readable owner file with an empty name still counts as locked; it is reported
                // as "another user".
                var who = string.IsNullOrEmpty(owner) ? "another user" : owner;
                return $"'{fileName}' is open in PowerPoint by {who}. Close it there and try again.";
            }

            return $"'{fileName}' is in use by another program, such as Visio, PowerPoint or a cloud "
                 + "drive app (Google Drive, OneDrive) that is still syncing it. Close it, or wait for "
                 + "syncing to finish, and try again.";
        }

        /// <summary>
        /// Creates a new, minimal Office file (PowerPoint or Visio) at the specified path and name.
        /// The active application type determines which format is saved.
        /// Designed to support fallback creation flows for file-based ribbon callbacks.
        /// </summary>
        /// <param name="path">The directory in which to save the new file.</param>
        /// <param name="name">The filename (without path) for the new file. Extension will be added if missing.</param>
        /// <returns>The full path to the newly created file.</returns>
        /// <exception cref="NotSupportedException">Thrown when the application type is not PowerPoint or Visio.</exception>
        /// <remarks>
        /// This method does not open the file—it only writes an empty scaffold to disk.
        /// </remarks>
        public static string CreateOfficeFile(string path, string name)
        {
            // The match is exact and case-sensitive, so only "ppt" and "vis" are accepted.
            switch (AddInSettings.OfficeType)
            {
                case "ppt":
                    using (var pres = new Aspose.Slides.Presentation())
                    {
                        // The extension is appended only when it is missing. For example, "Deck"
                        // becomes "Deck.pptx" and "Deck.PPTX" is kept. "Deck.ppt" becomes
                        // "Deck.ppt.pptx", because only the .pptx suffix is checked.
                        if (!name.EndsWith(".pptx", StringComparison.OrdinalIgnoreCase))
                        {
                            name += ".pptx";
                        }
                        var filePath = Path.Combine(path, name);
                        pres.Save(filePath, Aspose.Slides.Export.SaveFormat.Pptx);
                        return filePath;
                    }

                case "vis":
                    using (var diag = new Aspose.Diagram.Diagram())
                    {
                        if (!name.EndsWith(".vsdx", StringComparison.OrdinalIgnoreCase))
                        {
                            name += ".vsdx";
                        }
                        var filePath = Path.Combine(path, name);
                        diag.Save(filePath, Aspose.Diagram.SaveFileFormat.Vsdx);
                        return filePath;
                    }

                default:
                    throw new NotSupportedException($"Creating files for application '{AddInSettings.OfficeType}' is not supported.");
            }
        }

        #region Public Properties

        /// <summary>
        /// Gets the file path to the currently active Visio application executable.
        /// Returns null if Visio is unavailable or inaccessible.
        /// </summary>
        string IOfficeApplicationService.VisioAppPath
        {
            get
            {
                // TryGetVisioApp creates a Visio instance when none is cached, so reading this
                // property can start Visio.
                if (TryGetVisioApp(out var visioApp))
                {
                    return visioApp!.Path;
                }
                return null;
            }
        }

        /// <summary>
        /// Attempts to retrieve the currently active Visio document from the lazy-initialized Visio COM object.
        /// This method does not create a new Visio instance or new document.
        /// </summary>
        /// <param name="document">When this method returns true, contains the active Visio document.</param>
        /// <returns>True if Visio is running and has an active document; otherwise false.</returns>
        /// <remarks>
        /// This method does not expose the Visio application itself—only the currently active document.
        /// </remarks>
        bool IOfficeApplicationService.TryGetActiveDocument(out Visio.Document document)
        {
            document = null;
            // Obtaining the application here can start Visio when no instance is cached. The
            // document itself is only looked up, never created.
            if (TryGetVisioApp(out var visioApp))
            {
                visioApp!.TryGetActiveDocument(out var visioDoc);
                if (visioDoc is not null)
                {
                    document = visioDoc;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates a fresh PowerPoint presentation using the lazily initialized Add-In Application object.
        /// </summary>
        /// <param name="visible">If true, makes PowerPoint visible to the user.</param>
        /// <param name="presentation">The created Presentation object, if successful.</param>
        /// <returns>True if the presentation was created successfully; otherwise false.</returns>
        bool IOfficeApplicationService.TryOpenNewPresentation(bool visible, out PowerPoint.Presentation presentation)
        {
            presentation = null;
            if (!TryGetPowerPointApp(out var app))
                return false;

            PowerPoint.Presentation? result = null;
            Action work = () =>
            {
                result = app!.NewPresentation(visible);
            };

            bool Attempt(int attempt)
            {
                try
                {
                    RunOnUiThread(work);
                    return true;
                }
                catch (COMException) when (attempt == 0)
                {
                    return false;
                }
            }

            try
            {
                // Only a COMException on the first attempt triggers the 150 ms backoff and a
                // single retry. Any exception from the retry, or a non-COM exception from the
                // first attempt, ends in the catch below as false.
                if (!Attempt(0))
                {
                    // PowerPoint was busy - brief backoff and retry once.
                    Thread.Sleep(150);
                    Attempt(1);
                }
            }
            catch
            {
                presentation = null;
                return false;
            }

            presentation = result;

            // A call that throws nothing but yields no presentation still reports false.
            return presentation != null;
        }

        /// <summary>
        /// Opens an existing PowerPoint file using the lazily initialized Add-In Application object.
        /// </summary>
        /// <param name="filename">The full path to the PowerPoint file to open.</param>
        /// <param name="visible">If true, makes PowerPoint visible to the user (not recommended for most automation).</param>
        /// <param name="readOnly">If true, opens the file in read-only mode to prevent accidental changes.</param>
        /// <param name="presentation">When successful, contains the opened Presentation object.</param>
        /// <returns>True if the file was opened successfully; otherwise false.</returns>
        bool IOfficeApplicationService.TryOpenPowerPointFile(string filename, bool visible, bool readOnly, out PowerPoint.Presentation presentation)
        {
            return ((IOfficeApplicationService)this).TryOpenPowerPointFile(filename, visible, readOnly, null, out presentation);
        }

        bool IOfficeApplicationService.TryOpenPowerPointFile(string filename, bool visible, bool readOnly, string displayPath, out PowerPoint.Presentation presentation)
        {
            // The label is what users see in warnings. The open itself and the damage check always
            // use the real filename.
            var label = string.IsNullOrEmpty(displayPath) ? OneDriveHelper.ToLocalPath(filename) : displayPath;
            presentation = null;
            if (!TryGetPowerPointApp(out var app))
                return false;

            PowerPoint.Presentation? result = null;
            Action work = () => {
                if (visible)
                {
                    // Visible: open normally (ReadOnly true/false per caller)
                    result = app!.OpenPresentation(filename, readOnly);
                }
                else
                {
                    // Hidden: open without a window.
                    result = app!.OpenHiddenPresentation(filename, readOnly);
                }
            };

            bool Attempt(int attempt)
            {
                try
                {
                    RunOnUiThread(work);
                    return true;
                }
                catch (COMException) when (attempt == 0)
                {
                    return false;
                }
            }

            // The catch filters are evaluated in order. For any failure that is not a
            // cloud-availability error, IsDamagedPackage inspects the file before a PowerPoint
            // refusal is considered, and only unmatched failures reach the generic log.
            try
            {
                if (!Attempt(0))
                {
                    // PowerPoint was busy - brief backoff and retry once.
                    Thread.Sleep(150);
                    Attempt(1);
                }
            }
            catch (CloudFileUnavailableException cloudEx)
            {
                // The cloud file cannot be made available locally; explain that to the user.
                OfficeFileCheck.WarnCloudUnavailable(label, cloudEx);
                presentation = null;
                return false;
            }
            catch (Exception ex) when (OfficeFileCheck.IsDamagedPackage(OneDriveHelper.ToLocalPath(filename)))
            {
                // Unreadable package parts and missing content types mean the file is
                // structurally broken.
                OfficeFileCheck.WarnDamaged(label, ex, false);
                presentation = null;
                return false;
            }
            catch (Exception comEx) when (OfficeFileCheck.TryGetPowerPointRefusal(comEx, out var hresult))
            {
                // PowerPoint refused the file (e.g. protected view or access denied):
                // explain the refusal rather than showing PowerPoint's raw error.
                OfficeFileCheck.WarnRefused(label, comEx, hresult);
                presentation = null;
                return false;
            }
            catch (Exception ex)
            {
                // Logged without a dialog. The earlier catches are the ones that explain the
                // failure to the user.
                ServiceRegistry.MessageService.HandleException($"Failed to open PowerPoint document '{filename}'.", ex, logOnly: true);
                presentation = null;
                return false;
            }

            presentation = result;

            return presentation != null;
        }

        bool IOfficeApplicationService.TryOpenVisioFile(string filename, bool readOnly, out Visio.Document document)
        {
            // The three-argument overload opens the document visible.
            return TryOpenVisioFile(filename, readOnly, true, out document);
        }

        bool IOfficeApplicationService.TryOpenVisioFile(string filename, bool readOnly, bool visible, out Visio.Document document)
        {
            return TryOpenVisioFile(filename, readOnly, visible, out document);
        }

        /// <summary>
        /// Creates a fresh, unsaved Visio document using the lazily initialized Visio application instance.
        /// </summary>
        /// <param name="readOnly">If true, opens the document in read-only mode.</param>
        /// <param name="visible">If true, makes Visio visible to the user.</param>
        /// <param name="document">When successful, contains the newly created Visio document.</param>
        /// <returns>True if a new document was created successfully; otherwise false.</returns>
        bool IOfficeApplicationService.TryOpenNewDocument(bool readOnly, bool visible, out Visio.Document document)
        {
            document = null;
            if (!TryGetVisioApp(out var app))
                return false;

            Visio.Document? result = null;
            Action work = () =>
            {
                result = app!.NewDocument(readOnly, visible);
            };

            bool Attempt(int attempt)
            {
                try
                {
                    RunOnUiThread(work);
                    return true;
                }
                catch (COMException) when (attempt == 0)
                {
                    return false;
                }
            }

            try
            {
                if (!Attempt(0))
                {
                    Thread.Sleep(150);
                    Attempt(1);
                }
            }
            catch
            {
                document = null;
                return false;
            }

            document = result;
            return document != null;
        }

        /// <summary>
        /// Opens an existing Visio file using the lazily initialized Visio application instance.
        /// </summary>
        private bool TryOpenVisioFile(string filename, bool readOnly, bool visible, out Visio.Document document)
        {
            document = null;
            if (!TryGetVisioApp(out var app))
                return false;

            // The already-open shortcut applies only to writable, visible opens. Read-only or
            // hidden requests always open the file again.
            var openTimer = Stopwatch.StartNew();

            // Visio can already have this document open; activate the existing window
            // instead of opening the file a second time.
            if (!readOnly && visible && app!.TryGetOpenDocument(filename, out var alreadyOpen))
            {
                if (alreadyOpen!.TryActivateWindow())
                {
                    ServiceRegistry.MessageService.HandleDebug(
                        $"'{filename}' is already open in Visio; its window was activated instead of opening the file again ({openTimer.ElapsedMilliseconds} ms).");
                    document = alreadyOpen;
                    return true;
                }
                // Activation failed, so the handle to the existing document is released and the
                // file is opened normally below.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(alreadyOpen);
            }

            Visio.Document? result = null;
            var attempts = new List<string>();

            // A hidden read-only open of a synced file goes through a temp copy; the retry
            // below falls back to opening the file itself.
            string? tempCopy = null;
            string? pathToOpen = filename;
            // Only hidden read-only opens use a temp copy. A writable or visible open always works
            // on the file itself.
            if (readOnly && !visible)
            {
                tempCopy = TryCopyForHiddenOpen(filename);
                if (tempCopy is not null)
                    pathToOpen = tempCopy;
            }

            Action work = () =>
            {
                result = app!.OpenDocument(pathToOpen!, readOnly, visible);
            };

            bool Attempt(int attempt)
            {
                var attemptTimer = Stopwatch.StartNew();
                try
                {
                    RunOnUiThread(work);
                    ServiceRegistry.MessageService.HandleDebug(
                        $"Visio open attempt {attempt + 1} of '{pathToOpen}' (readOnly={readOnly}, visible={visible}) took {attemptTimer.ElapsedMilliseconds} ms; {openTimer.ElapsedMilliseconds} ms since the open began.");
                    return true;
                }
                catch (COMException ex)
                {
                    // Each failed attempt is recorded with its HRESULT and duration, and passed to
                    // the diagnostics snapshot when both attempts fail.
                    attempts.Add($"attempt {attempt + 1}: 0x{ex.ErrorCode:X8} after {attemptTimer.ElapsedMilliseconds} ms");
                    if (attempt == 0)
                        return false;
                    throw;
                }
            }

            try
            {
                if (!Attempt(0))
                {
                    // For a hidden read-only open, retry with the file itself when the temp copy
                    // was refused, or make a copy now if none was made yet.
                    if (readOnly && !visible)
                    {
                        // The retry swaps strategy. If the first try used a copy, the file itself
                        // is opened; if it used the file, a copy is tried, falling back to the
                        // file when no copy can be made.
                        if (tempCopy is null)
                        {
                            tempCopy = TryCopyForHiddenOpen(filename);
                            pathToOpen = tempCopy ?? filename;
                        }
                        else
                        {
                            pathToOpen = filename;
                        }
                    }
                    Thread.Sleep(150);
                    Attempt(1);
                }
            }
            catch (COMException ex) when (ex.ErrorCode == unchecked((int)0x86DB05DC)
                || (ex.ErrorCode == unchecked((int)0x86DB097E) && VisioOwnerFile.TryRead(OneDriveHelper.ToLocalPath(filename), out _, out _)))
            {
                // Visio reports the file as in use; say who holds it instead of surfacing Visio's terse dialog.
                var localName = OneDriveHelper.ToLocalPath(filename);
                var reason = VisioOwnerFile.DescribeLock(localName);
                ServiceRegistry.MessageService.HandleException($"Failed to open Visio document '{filename}'. {reason}", ex);
                ServiceRegistry.MessageService.HandleWarning(reason, "File open elsewhere", false);
                document = null;
                return false;
            }
            catch (Exception ex)
            {
                // Diagnostics are gathered before the finally block deletes the temp copy.
                // usedTempCopy reflects whether any copy was made during either attempt.
                ServiceRegistry.MessageService.HandleException($"Failed to open Visio document '{filename}'.", ex, logOnly: true, info: DescribeVisioOpenFailure(app, filename, readOnly, visible, tempCopy is not null, attempts));
                document = null;
                return false;
            }
            finally
            {
                // The copy is consumed by the open; keeping it would strand a full document copy on disk.
                if (tempCopy is not null)
                    FileHelper.SafeDeleteFile(tempCopy);
            }

            document = result;

            return document != null;
        }

        #region diagnostics

        /// <summary>
        /// Copies a synced file to a temp location so a hidden read-only open does not go through
        /// Visio's cloud open. Returns null when no copy is needed (the file sits outside the sync
        /// root) or the copy could not be made (callers fall back to the plain path).
        /// </summary>
        private static string? TryCopyForHiddenOpen(string filename)
        {
            string? tempPath = null;
            try
            {
                // The sync-root test and the existence check use the local form of the path. Files
                // outside the sync root are opened directly with no copy.
                var localPath = OneDriveHelper.ToLocalPath(filename);
                if (!OneDriveHelper.IsUnderSyncRoot(localPath) || !File.Exists(localPath))
                    return null; // only synced files need the copy

                tempPath = FileHelper.GetRandomFilePathForExtension("JALRITECVisioCopies", Path.GetExtension(localPath));
                if (OneDriveHelper.TryCopyLocalFile(localPath, tempPath, 3, 500))
                {
                    ServiceRegistry.MessageService.HandleDebug(
                        $"Opening a temp copy of the synced file '{localPath}' so Visio skips its cloud open.");
                    return tempPath;
                }
                ServiceRegistry.MessageService.HandleWarning(
                    $"The synced file '{localPath}' could not be copied for a hidden open; opening the file itself.", null, true);
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException(
                    $"The synced file '{filename}' could not be copied for a hidden open; opening the file itself.", ex);
            }

            // Reached after a failed copy or an exception, so a partly written temp file is
            // removed before the caller falls back to the original path.
            FileHelper.SafeDeleteFile(tempPath);
            return null;
        }

        /// <summary>
        /// Snapshot of a failed Visio open for the debug log: this service's retry attempts,
        /// the file's state as the filesystem sees it, the local availability check
        /// (<see cref="OneDriveHelper.EnsureCloudFileReady"/>), Visio's state, and the process
        /// and apartment state. Collected only when debug logging is enabled.
        /// </summary>
        private object? DescribeVisioOpenFailure(
            Visio.Application app,
            string filename,
            bool readOnly,
            bool visible,
            bool openedTempCopy,
            List<string> attempts)
        {
            // When debug logging is off, nothing is probed and no diagnostics are attached.
            if (!ServiceRegistry.AddInLogService.IsDebugEnabled)
                return null;

            try
            {
                var localPath = OneDriveHelper.ToLocalPath(filename);
                var lastWrite = "?";
                try
                {
                    var writeTime = File.GetLastWriteTime(localPath);
                    // Example: a file last written at 10:15:02.123 and a failure 1.5 s later
                    // yields "10:15:02.123 (1500 ms before the failure)".
                    lastWrite = $"{writeTime:HH:mm:ss.fff} ({(long)(DateTime.Now - writeTime).TotalMilliseconds} ms before the failure)";
                }
                catch (Exception) { /* diagnostics must never break error handling */ }

                var readyState = OneDriveHelper.EnsureCloudFileReady(localPath, false, out var readyNote, 0, 500);
                // onUiThread reports true whenever no usable invoker exists, so it separates
                // threads only when the invoker was created.
                return new
                {
                    Attempts = string.Join("; ", attempts),
                    Flags = $"readOnly={readOnly}, visible={visible}, usedTempCopy={openedTempCopy}",
                    FileState = $"lastWrite={lastWrite}, readProbe={readyState}{(string.IsNullOrEmpty(readyNote) ? string.Empty : $" ({readyNote})")}, {OneDriveHelper.GetDiagnosticSnapshot(localPath)}",
                    VisioState = app.GetDiagnosticSnapshot(),
                    Process = ProcessResourceProbe.Describe(),
                    Apartment = $"apartment={Thread.CurrentThread.GetApartmentState()}, onUiThread={_uiInvoker is null || _uiInvoker.IsDisposed || !_uiInvoker.InvokeRequired}"
                };
            }
            catch (Exception ex)
            {
                // Any failure while collecting is reduced to this string, so the error path that
                // called in still logs the original exception.
                return $"open failure diagnostics failed: {ex.Message}";
            }
        }

        #endregion

        /// <summary>
        /// Opens an existing Visio file using the lazily created hidden Visio.InvisibleApp instance.
        /// Safe for background and automated processing — never creates a visible Visio process.
        /// </summary>
        bool IOfficeApplicationService.TryOpenVisioInvisibleFile(string filename, bool readOnly, out Visio.Document document)
        {
            document = null;
            // This call is outside the try below, so an InvalidOperationException from starting
            // the hidden instance reaches the caller instead of becoming false.
            if (!EnsureVisioInvisibleApp())
                return false;

            Visio.Document? result = null;
            string? pathToOpen = filename;
            string? tempCopy = null;    // see TryOpenVisioFile: the temp-copy side-step
            // The hidden instance uses the temp copy for every read-only open; there is no
            // visibility condition here.
            if (readOnly)
            {
                tempCopy = TryCopyForHiddenOpen(filename);
                if (tempCopy is not null)
                    pathToOpen = tempCopy;
            }

            Action work = () =>
            {
                result = _visioInvisibleApp!.OpenDocumentHidden(pathToOpen!, readOnly);
            };

            bool Attempt(int attempt)
            {
                try
                {
                    RunOnUiThread(work);
                    return true;
                }
                catch (COMException) when (attempt == 0)
                {
                    return false;
                }
            }

            try
            {
                if (!Attempt(0))
                {
                    Thread.Sleep(150);
                    // The hidden instance is probed again before the retry, and re-created if it
                    // died. An InvalidOperationException here is caught below as false. The early
                    // return still runs the finally block, so the copy is deleted.
                    if (!EnsureVisioInvisibleApp())
                        return false;
                    // On retry open the original path, not the copy.
                    if (tempCopy is not null)
                        pathToOpen = filename;
                    Attempt(1);
                }
            }
            catch
            {
                document = null;
                return false;
            }
            finally
            {
                // The copy is deleted on success, on failure and on the early return above.
                if (tempCopy is not null)
                    FileHelper.SafeDeleteFile(tempCopy);
            }

            document = result;
            return document != null;
        }

        bool IOfficeApplicationService.TryDescribeHiddenVisio(out string description)
        {
            description = null;
            if (_visioInvisibleApp == null)
                return false;
            try
            {
                // The PID Visio reports. It is listed beside the windowless VISIO processes so the
                // two can be compared.
                int pid = _visioInvisibleApp.ProcessID;
                string documents;
                Visio.Documents? docs = null;
                try
                {
                    docs = _visioInvisibleApp.Documents;
                    documents = docs.Count.ToString();
                }
                catch (COMException)
                {
                    documents = "?";
                }
                finally
                {
                    if (docs != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(docs);
                }
                // List Visio.exe processes without a main window, with their private memory.
                string windowlessVisio = "?";
                try
                {
                    var stragglers = new List<string>();
                    foreach (var process in Process.GetProcessesByName("VISIO"))
                    {
                        // Every Process object from GetProcessesByName is disposed, including
                        // those that are skipped.
                        using (process)
                        {
                            // Integer division truncates the size. For example, 262,144,000 bytes
                            // / 1,048,576 gives 250 MB.
                            if (process.MainWindowHandle == IntPtr.Zero)
                                stragglers.Add($"{process.Id}:{process.PrivateMemorySize64 / (1024 * 1024):N0} MB");
                        }
                    }
                    if (stragglers.Count > 0)
                        windowlessVisio = string.Join(" ", stragglers);
                }
                catch (Exception)
                {
                    // diagnostics are best effort
                }
                description = $"reportedPid={pid}, documents={documents}, windowlessVisio={windowlessVisio}";
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        bool IOfficeApplicationService.TryNewVisioInvisibleFile(bool readOnly, out Visio.Document document)
        {
            document = null;
            if (!EnsureVisioInvisibleApp())
                return false;

            Visio.Document? result = null;
            Exception? lastError = null;

            Action work = () =>
            {
                result = _visioInvisibleApp!.NewHiddenDocument(readOnly);
            };

            bool Attempt(int attempt)
            {
                try
                {
                    RunOnUiThread(work);
                    return true;
                }
                catch (COMException ex)
                {
                    // Every exception is recorded, so the wrapper thrown below carries the failure
                    // of the last attempt that ran.
                    lastError = ex;
                    if (attempt == 0)
                        return false;
                    throw;
                }
                catch (Exception ex)
                {
                    lastError = ex;
                    throw;
                }
            }

            try
            {
                if (!Attempt(0))
                {
                    Thread.Sleep(150);
                    Attempt(1);
                }
            }
            catch (Exception ex)
            {
                document = null;
                // Unlike the other open methods, a failure here throws instead of returning false.
                // False means only that no exception occurred and no document came back.
                throw new InvalidOperationException(
                    "Failed to create a new hidden Visio document (InvisibleApp.NewHiddenDocument). "
                    + "Check that Visio is not blocked by a modal dialog and that the add-in process "
                    + "is running at the same elevation as Visio.",
                    lastError ?? ex);
            }

            document = result;
            return document != null;
        }

        void IOfficeApplicationService.VisioBeginUpdate()
        {
            // Runs on the calling thread without marshaling, and may start Visio because the
            // lookup creates an instance when none is cached.
            if (TryGetVisioApp(out var visioApp))
            {
                visioApp!.BeginUpdate();
            }
        }

        void IOfficeApplicationService.VisioEndUpdate()
        {
            if (TryGetVisioApp(out var visioApp))
            {
                visioApp!.EndUpdate();
            }
        }

        #endregion

        #region Private 4 Me

        /// <summary>
        /// Runs the work on the UI thread through the invoker control or the first open form,
        /// or inline when neither needs marshaling.
        /// </summary>
        private void RunOnUiThread(Action work)
        {
            // Unlike TryInvokeOnUiThread, the work is not wrapped. A COMException from Office
            // keeps its type when Invoke rethrows it, and the callers' Attempt filters rely on
            // that type to decide whether to retry.
            if (_uiInvoker != null && !_uiInvoker.IsDisposed)
            {
                if (_uiInvoker.InvokeRequired)
                    _uiInvoker.Invoke(work);
                else
                    work();
                return;
            }

            var forms = Application.OpenForms;
            if (forms != null && forms.Count > 0)
            {
                var form = forms[0];
                if (form != null && !form.IsDisposed && form.InvokeRequired)
                {
                    form.Invoke(work);
                    return;
                }
            }

            // Reached when nothing needs marshaling, including when no form is open. Work then
            // runs on the calling thread.
            work();
        }

        /// <summary>
        /// Lazily initializes and returns the PowerPoint add-in application object.
        /// Retains an instance for reuse within the process.
        /// </summary>
        /// <param name="app">The PowerPoint application instance, or null if unavailable.</param>
        /// <returns>True if the application is available; otherwise false.</returns>
        private bool TryGetPowerPointApp(out PowerPoint._Application? app)
        {
            // If we already have the instance, verify it's still alive
            if (_powerPointApp != null)
            {
                try
                {
                    // Cheap call just to ensure the COM server is still connected
                    var _ = _powerPointApp.Version;
                    app = _powerPointApp;
                    return true;
                }
                catch (COMException)
                {
                    // Lost connection, clear cached flag so we re-init
                    _powerPointApp = null;
                    // Resetting the flag to null lets InitializeApp probe and create again. It
                    // does nothing while the flag holds a value.
                    _powerPointAvailable = null;
                }
                catch (InvalidComObjectException)
                {
                    _powerPointApp = null;
                    _powerPointAvailable = null;
                }
            }

            // Try lazy init
            InitializeApp(
                ref _powerPointApp,
                ref _powerPointAvailable,
                ref _disposePowerPoint,
                "PowerPoint.Application",
                () => (PowerPoint.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B")))
            );

            // A false availability result is never reset, because the reset above needs a live
            // cached instance. Once PowerPoint is found missing, it stays unavailable for the life
            // of this service.
            if (_powerPointAvailable == true)
            {
                app = _powerPointApp;
                return true;
            }

            app = null;
            return false;
        }


        /// <summary>
        /// Lazily initializes a hidden Visio application instance via InvisibleApp.
        /// </summary>
        private bool EnsureVisioInvisibleApp()
        {
            if (_visioInvisibleApp != null)
            {
                try
                {
                    var _ = _visioInvisibleApp.Version;
                    return true;
                }
                catch (COMException) { ResetVisioInvisibleApp(); }
                catch (InvalidComObjectException) { ResetVisioInvisibleApp(); }
            }

            // The hidden instance has no cached availability flag. Installation is probed again
            // every time no instance is held.
            if (!TryInitializeApp(
                "Visio.InvisibleApp",
                () => (Visio.InvisibleApp)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("000D0A26-0000-0000-C000-000000000046"))),
                out _visioInvisibleApp))
            {
                return false;
            }

            // Add a hidden scratch document to the fresh instance and mark it saved,
            // so it never asks to save changes.
            Visio.Documents? bootDocs = null;
            Visio.Document? bootDoc = null;
            try
            {
                bootDocs = _visioInvisibleApp.Documents;
                // The scratch document is opened read-only, unlisted, hidden and without a
                // workspace.
                bootDoc = bootDocs.AddEx(string.Empty, Visio.VisMeasurementSystem.visMSDefault,
                    (int)(Visio.VisOpenSaveArgs.visOpenRO | Visio.VisOpenSaveArgs.visOpenDontList | Visio.VisOpenSaveArgs.visOpenHidden | Visio.VisOpenSaveArgs.visOpenNoWorkspace), 0);
                bootDoc.Saved = true; // nothing to save in a scratch document
            }
            catch (Exception ex)
            {
                // Treat a failed scratch document as a failed start: reset so the next call retries.
                ResetVisioInvisibleApp();
                // Unlike the first creation step, a failed scratch document throws instead of
                // returning false. Callers that do not catch see the exception.
                throw new InvalidOperationException(
                    "Failed to initialize the hidden Visio instance (Documents.AddEx). "
                    + "This usually means Visio is unavailable, blocked by a running modal dialog, "
                    + "or running under a different elevation level than this process.",
                    ex);
            }
            finally
            {
                if (bootDoc != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(bootDoc);
                if (bootDocs != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(bootDocs);
            }

            // Log the process id of the new hidden instance when debug logging is on.
            if (ServiceRegistry.IsInitialized && ServiceRegistry.AddInLogService.IsDebugEnabled)
            {
                // The ServiceRegistry check comes first so the log service is never read before
                // registration.
                int pid = 0;
                try { pid = _visioInvisibleApp.ProcessID; } catch (COMException) { /* diagnostic only */ }
                DisplayEnvironmentHelper.LogScalingIfChanged();
                ServiceRegistry.AddInLogService.AddDebug($"Hidden Visio instance started (process {pid}).");
            }
            return true;
        }

        /// <summary>
        /// Releases a faulted hidden Visio instance so the next call re-creates one.
        /// </summary>
        private void ResetVisioInvisibleApp()
        {
            // Releases the instance only when this service owns it; a dead instance is expected to
            // throw here.
            if (_disposeVisioInvisible && _visioInvisibleApp != null)
            {
                try { System.Runtime.InteropServices.Marshal.ReleaseComObject(_visioInvisibleApp); }
                catch { /* already dying; releasing again is expected to fail */ }
            }
            _visioInvisibleApp = null;
        }

        /// <summary>
        /// Lazily initializes and returns the Visio add-in application instance.
        /// Retains an instance for reuse within the process.
        /// </summary>
        /// <param name="app">The Visio application instance, or null if unavailable.</param>
        /// <returns>True if the application is available; otherwise false.</returns>
        private bool TryGetVisioApp(out Visio.Application? app)
        {
            // If we already have the instance, verify it's still alive
            if (_visioApp != null)
            {
                try
                {
                    var _ = _visioApp.Version;
                    app = _visioApp;
                    return true;
                }
                catch (COMException)
                {
                    _visioApp = null;
                    _visioAvailable = null;
                }
                catch (InvalidComObjectException)
                {
                    _visioApp = null;
                    _visioAvailable = null;
                }
            }

            // Try lazy init
            InitializeApp(
                ref _visioApp,
                ref _visioAvailable,
                ref _disposeVisio,
                "Visio.Application",
                () => (Visio.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00021A20-0000-0000-C000-000000000046")))
            );

            if (_visioAvailable == true)
            {
                app = _visioApp;
                return true;
            }

            app = null;
            return false;
        }

        /// <summary>
        /// Quits the Visio instance if we own it and it has no open windows,
        /// and drops the reference so the next caller creates a fresh one.
        /// </summary>
        void IOfficeApplicationService.QuitVisioAppIfIdle()
        {
            // An injected instance is never quit or released here.
            if (_visioApp == null || !_disposeVisio)
                return; // nothing to quit, or the instance was injected and is not ours

            bool idle = false;
            try
            {
                Visio.Windows? windows = null;
                try
                {
                    windows = _visioApp.Windows;
                    idle = windows.Count == 0;
                }
                finally
                {
                    if (windows != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(windows);
                }

                if (idle)
                {
                    _visioApp.Quit();
                }
            }
            catch (COMException)
            {
                // A COM failure counts as an instance that is already gone, so the reference is
                // dropped without calling Quit.
                idle = true; // instance already gone; just drop the reference
            }
            catch (InvalidComObjectException)
            {
                idle = true;
            }

            if (idle)
            {
                try { System.Runtime.InteropServices.Marshal.ReleaseComObject(_visioApp); } catch { /* ignore */ }
                _visioApp = null;
                // Unlike the dead-instance path in TryGetVisioApp, this also releases the RCW
                // before clearing the fields.
                _visioAvailable = null; // re-check for a fresh install before re-creating
            }
        }

        /// <summary>
        /// Generic method to check for known installation paths and optionally create COM objects.
        /// </summary>
        private static bool TryInitializeApp<T>(string progId, Func<T> creator, out T? app) where T : class
        {
            var success = false;
            app = default;

            try
            {
                if(IsOfficeAppInstalledByProgId(progId))
                {
                    // A creator that throws leaves app null and returns false. The exception is
                    // swallowed.
                    app = creator();
                    success = true;
                }

                return success;
            }
            catch
            {
              return success;
            }
        }

        /// <summary>
        /// Initializes a Office application generically.
        /// </summary>
        private static void InitializeApp<T>(ref T? app, ref bool? available, ref bool dispose, string progId, Func<T> creator) where T : class
        {
            // Runs only while the availability flag is null. A cached true or false skips probing
            // entirely.
            if (!available.HasValue)
            {
                try
                {
                    if (IsOfficeAppInstalledByProgId(progId))
                    {
                        app = creator();
                        available = true;
                        // Any instance this method creates is owned and quit on dispose. That
                        // includes a replacement for an injected instance that has died.
                        dispose = true;
                    }
                    else
                    {
                        available = false;
                    }
                }
                catch
                {
                    available = false;
                }
            }
        }

        /// <summary>
        /// Checks if an Office application is installed by its ProgID registration,
        /// the Click-to-Run configuration, or the registry and known install paths.
        /// </summary>
        private static bool IsOfficeAppInstalledByProgId(string progId)
        {
            // The hidden Visio instance is also accepted when only Visio.Application is registered.
            var apartmentType = Type.GetTypeFromProgID(progId);
            // The checks run from cheapest to broadest: ProgID registration, then the Click-to-Run
            // configuration, then the 16.0 registry keys, then the known executable paths.
            if (apartmentType != null)
                return true;
            if (progId == "Visio.InvisibleApp")
            {
                apartmentType = Type.GetTypeFromProgID("Visio.Application");
                if (apartmentType != null)
                    return true;
            }

            // Check the Click-to-Run configuration first.
            if (IsClickToRunOfficeInstalled(progId))
            {
                return true;
            }

            // Check the PowerPoint 16.0 registry keys and known install paths.
            if (progId == "PowerPoint.Application")
            {
                return IsPowerPointInstalledViaRegistry();
            }

            // Check the Visio 16.0 registry keys and known install paths.
            if (progId == "Visio.Application" || progId == "Visio.InvisibleApp")
            {
                return IsVisioInstalledViaRegistry();
            }

            return false;
        }

        /// <summary>
        /// Detects a Click-to-Run Office install for the relevant app by inspecting
        /// the C2R configuration keys directly.
        /// </summary>
        private static bool IsClickToRunOfficeInstalled(string progId)
        {
            // Returns on the first configuration key that has both a reported version and release
            // ids; later keys are not read.
            progId = progId.ToLower();
            var c2rKeys = new[]
            {
                @"SOFTWARE\Microsoft\Office\ClickToRun\Configuration",
                @"SOFTWARE\Wow6432Node\Microsoft\Office\ClickToRun\Configuration",
            };
            foreach (var path in c2rKeys)
            {
                try
                {
                    using var key = Registry.LocalMachine.OpenSubKey(path);
                    if (key == null) continue;

                    var versionReport = key.GetValue("VersionToReport") as string;
                    if (string.IsNullOrEmpty(versionReport)) continue;

                    var releaseIds = key.GetValue("ProductReleaseIds") as string;
                    if (string.IsNullOrEmpty(releaseIds)) continue;
                    releaseIds = releaseIds.ToLower();

                    if (progId.Contains("powerpoint"))
                    {
                        // A release-id string containing "o365" or "microsoft365" counts as
                        // PowerPoint, because only the suite is named there. For example,
                        // "o365proplusretail,visioproretail" passes both the PowerPoint and the
                        // Visio test.
                        return releaseIds.Contains("o365") || releaseIds.Contains("microsoft365") || releaseIds.Contains("powerpoint");
                    }
                    if (progId.Contains("visio"))
                    {
                        return releaseIds.Contains("visio");
                    }
                    // A ProgID naming neither PowerPoint nor Visio counts as installed once any
                    // Click-to-Run configuration exists.
                    return true;
                }
                catch
                {
                    // ignore and try next path
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if PowerPoint is installed using registry keys and fallback paths.
        /// </summary>
        private static bool IsPowerPointInstalledViaRegistry()
        {
            var powerPointKeys = new[]
            {
                @"SOFTWARE\Microsoft\Office\16.0\PowerPoint\InstallRoot",
                @"SOFTWARE\Wow6432Node\Microsoft\Office\16.0\PowerPoint\InstallRoot",
                @"SOFTWARE\Microsoft\Office\ClickToRun\Configuration"
            };

            foreach (var path in powerPointKeys)
            {
                try
                {
                    using var key = Registry.LocalMachine.OpenSubKey(path);
                    if (key == null) continue;

                    // Only a Path value that names an existing directory counts. A key with no
                    // Path value falls through to the next key.
                    var pptxPath = key.GetValue("Path") as string;
                    if (!string.IsNullOrEmpty(pptxPath) && Directory.Exists(pptxPath))
                        return true;
                }
                catch
                {
                    // ignore and try next path
                }
            }

            // See the matching comment in IsVisioInstalledViaRegistry.
            return PowerPointExecutableExists();
        }

        /// <summary>
        /// Checks if Visio is installed using registry keys and fallback paths.
        /// </summary>
        private static bool IsVisioInstalledViaRegistry()
        {
            var visioKeys = new[]
            {
                @"SOFTWARE\Microsoft\Office\16.0\Visio\InstallRoot",
                @"SOFTWARE\Wow6432Node\Microsoft\Office\16.0\Visio\InstallRoot",
                @"SOFTWARE\Microsoft\Office\ClickToRun\Configuration"
            };

            foreach (var path in visioKeys)
            {
                try
                {
                    using var key = Registry.LocalMachine.OpenSubKey(path);
                    if (key == null) continue;

                    var visioPath = key.GetValue("Path") as string;
                    if (!string.IsNullOrEmpty(visioPath) && Directory.Exists(visioPath))
                        return true;
                }
                catch
                {
                    // ignore and try next path
                }
            }

            //If we got this far and still nothing found so far return if the known location of the exe file can be found.
            return VisioExecutableExists();
        }

        /// <summary>
        /// Checks common fallback paths for PowerPoint executable.
        /// </summary>
        private static bool PowerPointExecutableExists()
        {
            var paths = new[]
            {
                @"%ProgramFiles%\Microsoft Office\root\Office16\POWERPNT.EXE",
                @"%ProgramFiles(x86)%\Microsoft Office\root\Office16\POWERPNT.EXE",
                @"%ProgramFiles%\Microsoft Office\Office16\POWERPNT.EXE",
                @"%ProgramFiles(x86)%\Microsoft Office\Office16\POWERPNT.EXE"
            };

            // A variable that is not set is left unexpanded. On a system without
            // %ProgramFiles(x86)%, that path simply fails File.Exists.
            return paths
                .Select(Environment.ExpandEnvironmentVariables)
                .Any(File.Exists);
        }

        /// <summary>
        /// Checks common fallback paths for Visio executable.
        /// </summary>
        private static bool VisioExecutableExists()
        {
            var paths = new[]
            {
                @"%ProgramFiles%\Microsoft Office\root\Office16\VISIO.EXE",
                @"%ProgramFiles(x86)%\Microsoft Office\root\Office16\VISIO.EXE",
                @"%ProgramFiles%\Microsoft Office\Office16\VISIO.EXE",
                @"%ProgramFiles(x86)%\Microsoft Office\Office16\VISIO.EXE"
            };

            return paths
                .Select(Environment.ExpandEnvironmentVariables)
                .Any(File.Exists);
        }

        private struct OfficeProgIds
        {
            public const string PowerPoint = "PowerPoint.Application";
            public const string Visio = "Visio.Application";
            public const string VisioInvisible = "Visio.InvisibleApp";
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases both the PowerPoint and Visio application instances, if they were initialized.
        /// Ensures proper cleanup of COM objects by calling <see cref="Marshal.ReleaseComObject"/>
        /// and setting the respective fields to null. This should be called when the
        /// <see cref="OfficeApplicationService"/> is no longer needed (e.g., when a file is closed).
        /// Safe to call multiple times.
        /// </summary>
        /// <remarks>
        /// Instances created by this service are quit and released; injected instances are
        /// left untouched because their lifetime belongs to the caller.
        /// </remarks>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Owned instances are quit and released in this order. Each field is nulled, so a
                // second Dispose skips them.
                DisposeApp(ref _powerPointApp, _disposePowerPoint, app => app.Quit());
                DisposeApp(ref _visioApp, _disposeVisio, app => app.Quit());
                DisposeApp(ref _visioInvisibleApp, _disposeVisioInvisible, app => app.Quit());

                // Release the WinForms control we created on the UI thread.
                if (_uiInvoker != null)
                {
                    try
                    {
                        if (!_uiInvoker.IsDisposed)
                        {
                            // After this, RunOnUiThread and TryInvokeOnUiThread fall back to the
                            // first open form or to inline execution.
                            _uiInvoker.Dispose();
                        }
                    }
                    catch
                    {
                        // ignore disposal race
                    }
                }
            }
        }

        /// <summary>
        /// Quits and releases an Office application instance when this service owns it;
        /// otherwise leaves it untouched.
        /// </summary>
        private static void DisposeApp<T>(ref T? app, bool shouldDispose, Action<T> quitter) where T : class
        {
            // Errors from Quit are ignored so the COM reference is still released.
            if (shouldDispose && app != null)
            {
                try { quitter(app); } catch { /* ignore */ }
                Marshal.ReleaseComObject(app);
                app = null;
            }
        }

        #endregion

        bool IOfficeApplicationService.TryGetPowerPointApp(out PowerPoint._Application? application)
        {
            return TryGetPowerPointApp(out application);
        }

        bool IOfficeApplicationService.TryGetVisioApp(out Visio.Application? application)
        {
            return TryGetVisioApp(out application);
        }

        bool IOfficeApplicationService.TryGetVisioInvisibleApp(out Visio.InvisibleApp? application)
        {
            // EnsureVisioInvisibleApp can throw InvalidOperationException, and that propagates
            // from here rather than becoming false.
            application = EnsureVisioInvisibleApp() ? _visioInvisibleApp : null;
            return application != null;
        }
    }
}
