/*
 * Extension methods over PowerPoint COM interop that open, save, create and inspect presentations
 * and slides, identify presentations by a GUID kept in a presentation tag, and read the active
 * window, view and selection. The open paths first resolve a cloud-synced path to a local one and
 * wait for OneDrive content, showing a wait panel when a download is needed. They then retry the
 * COM Open with growing delays, and on final failure they log diagnostics and throw an exception
 * with a user-facing message. The save helpers delete an existing target with retries before the
 * COM write, then strip cloud metadata from the written file. Intermediate COM objects are
 * released in finally blocks, while presentations, slides and shapes that a method returns or
 * hands out through an out parameter are left for the caller to release.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;

namespace MileNor.Core.Extensions
{
    public static class PowerPointPresentationExtensions
    {
        #region Constants

        /// <summary>
        /// Holds the tag names stored on presentations; PresentationId is the single key under
        /// which GetPresentationId stores the generated GUID and under which EqualsId,
        /// GetPresentationById and ClearPresentationId look it up.
        /// </summary>
        private struct PresentationTags
        {
            // https://learn.microsoft.com/en-us/office/vba/api/powerpoint.tags
            private const string User = "User.";

            /// <summary>
            /// The key is the "User." prefix joined to a fixed name, so every presentation's id
            /// lives under the same tag name.
            /// </summary>
            public const string PresentationId = User + "JALRITECPresentationId";
        }

        private const MsoTriState msoUntitled = MsoTriState.msoFalse;						//Specifies whether the file has an associated file name.
        private const MsoTriState msoNoWindow = MsoTriState.msoFalse;						//Specifies whether the file has an associated window.

        #endregion

        #region Open/existing Presentation

        /// <summary>
        /// Opens a presentation without a document window after making sure cloud content is
        /// available locally and that the file is not already open in this PowerPoint instance;
        /// readOnly defaults to true here. The returned Presentation belongs to the caller, who
        /// must close and release it. It throws CloudFileUnavailableException when OneDrive content
        /// is unavailable, and InvalidOperationException when the file is already open or
        /// PowerPoint refuses it.
        /// </summary>
        public static Presentation OpenHiddenPresentation(this _Application application, string filename, bool readOnly = true)
        {
            // Resolve OneDrive paths to their local file system location.
            string localPath = OneDriveHelper.ToLocalPath(filename);

            // Ensure a OneDrive / SharePoint source file is available locally before PowerPoint's COM Open is attempted.
            if (OneDriveHelper.IsSyncing(localPath) || OneDriveHelper.IsCloudOnly(localPath))
            {
                // Left null when nothing is downloading on demand or no waiting service is registered.
                IWaitingService waitService = null;
                // Set only when this call itself shows the panel; a panel that was already showing
                // belongs to an outer operation and is left up for it to hide.
                bool hideWaitOnReturn = false;

                // ---- DOWNLOAD WAITING WINDOW ----
                if (OneDriveHelper.NeedsDownload(localPath) && ServiceRegistry.TryGet(out waitService))
                {
                    hideWaitOnReturn = !waitService.IsShowing;
                    waitService.ShowPanelWait("Downloading '" + Path.GetFileName(localPath) + "' from OneDrive...");
                }

                try
                {
                    // The readiness check receives !readOnly, so a writable open and a read-only
                    // open are passed differently. The reason it reports is reused both in the log
                    // line and in the user message below.
                    OneDriveHelper.CloudFileReadiness readiness = OneDriveHelper.EnsureCloudFileReady(localPath, !readOnly, out string reason, 10000, 500);

                    // Only unavailable cloud content is escalated; a file that is still syncing is left to PowerPoint's open.
                    if (readiness == OneDriveHelper.CloudFileReadiness.CloudUnavailable)
                    {
                        ServiceRegistry.MessageService.HandleInformation("[OneDrive] Content unavailable for '" + localPath + "'. " + reason + " | " + OneDriveHelper.GetDiagnosticSnapshot(localPath), null, true);

                        // The exception carries the local path and a message built from the same
                        // reason, so the caller can show it without rereading OneDrive state.
                        throw new CloudFileUnavailableException(localPath, OneDriveHelper.GetCloudUnavailableUserMessage(localPath, reason));
                    }
                }
                finally
                {
                    // Clear the wait panel before the file is handed to PowerPoint (also when the check above throws).
                    if (hideWaitOnReturn)
                    {
                        waitService.Hide();
                    }
                }
            }

            // Passed as Open's ReadOnly argument: readOnly true gives msoTrue, false gives
            // msoFalse.
            MsoTriState visible_mode = readOnly ? MsoTriState.msoTrue : MsoTriState.msoFalse;

            // ---- FILE ALREADY OPEN GUARD ----
            // Opening a presentation that is already open in this PowerPoint instance is a COM error, so verify
            // before the COM call rather than relying on the HRESULT.
            if (IsPresentationAlreadyOpen(application, localPath))
            {
                throw new InvalidOperationException("'" + Path.GetFileName(localPath) + "' is already open in PowerPoint. Close it, then try again.");
            }

            // Up to three Open attempts. A COMException on attempt 0 sleeps 300 ms and one on
            // attempt 1 sleeps 600 ms. On attempt 2 the filter attempt < 2 fails, so the next
            // catch logs and throws, after 900 ms of waiting in total.
            for (int attempt = 0; attempt < 3; attempt++)
            {
                Presentations presentations = null;

                try
                {
                    // The Presentations collection is fetched fresh on each attempt and released
                    // in finally, on the successful return as well, so no collection reference
                    // outlives the attempt.
                    presentations = application.Presentations;

                    // The three tri-states are ReadOnly, Untitled (false) and WithWindow (false).
                    return presentations.Open(localPath, visible_mode, MsoTriState.msoFalse, MsoTriState.msoFalse); //opened without a window
                }
                catch (COMException) when (attempt < 2)
                {
                    System.Threading.Thread.Sleep(300 * (attempt + 1));

                    continue;
                }
                catch (Exception ex2) when (ex2 is COMException || OfficeFileCheck.TryGetPowerPointRefusal(ex2, out _))
                {
                    // ---- ERROR INFORMATION ----
                    // The diagnostic snapshot and package description are logged; the user sees BuildOpenFailureMessage.
                    ServiceRegistry.MessageService.HandleInformation("[OneDrive] Presentations.Open failed for '" + localPath + "'. " + OneDriveHelper.GetDiagnosticSnapshot(localPath) + " | " + OfficeFileCheck.DescribePackage(localPath), null, true);
                                    
                    // Non-COM exceptions accepted by TryGetPowerPointRefusal reach this catch on
                    // any attempt, while other exceptions propagate unchanged. The original
                    // exception is kept as InnerException so its HRESULT stays available behind
                    // the friendly message.
                    throw new InvalidOperationException(BuildOpenFailureMessage(localPath), ex2);
                }
                finally
                {
                    if (presentations != null)
                    {
                        Marshal.ReleaseComObject(presentations);
                    }
                }
            }

            return null;
        }

        // Returns true when a presentation whose full path matches localPath is already open in this PowerPoint
        // instance. A failed lookup (or an open presentation that momentarily refuses to report its FullName) is
        // treated as "not open" so callers always fall through to Presentations.Open, which carries its own retry
        // loop and reports the definitive COM error when the file really is busy.
        private static bool IsPresentationAlreadyOpen(_Application application, string localPath)
        {
            Presentations presentations = null;

            try
            {
                presentations = application.Presentations;

                foreach (Presentation candidate in presentations)
                {
                    try
                    {
                        // The candidate's FullName goes through ToLocalPath as well, so both sides
                        // are compared in the same resolved form, ignoring case as Windows paths
                        // do.
                        string candidatePath = OneDriveHelper.ToLocalPath(candidate.FullName);

                        if (string.Equals(candidatePath, localPath, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                    catch (COMException)
                    {
                    }
                    finally
                    {
                        // Each enumerated presentation is released, including the matching one
                        // just before true is returned, so the check leaves no references behind.
                        Marshal.ReleaseComObject((Presentation)candidate);
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (presentations != null)
                {
                    // The release itself is guarded so a failing release cannot replace the result
                    // already chosen.
                    try { Marshal.ReleaseComObject(presentations); } catch { }
                }
            }
        }

        /// <summary>
        /// Chooses the user message by checking causes in a fixed order: the mark of the web first,
        /// then a cloud-only file, then a generic message. A file that is both flagged and
        /// cloud-only therefore gets the Unblock advice.
        /// </summary>
        private static string BuildOpenFailureMessage(string localPath)
        {
            string fileLabel = Path.GetFileName(localPath);

            if (OneDriveHelper.HasMarkOfTheWeb(localPath))
            {
                return "PowerPoint could not open '" + fileLabel + "' because Windows has flagged it as originating from the internet, which forces Protected View. Right-click the file in File Explorer → Properties → check 'Unblock' → OK, then try again.";
            }

            if (OneDriveHelper.IsCloudOnly(localPath))
            {
                return "PowerPoint could not open '" + fileLabel + "'. Verify the file is fully downloaded from OneDrive (right-click → Always keep on this device), then try again.";
            }

            string provider = OneDriveHelper.DescribeCloudProvider(localPath);
            // DescribeCloudProvider returning null leaves the note empty, so a plain local file
            // gets only the generic sentence.
            string providerNote = provider == null ? string.Empty : " The file is on " + provider + ": make sure it is available offline and has finished syncing.";

            return "PowerPoint could not open '" + fileLabel + "'. Verify the file is not open in another program and is not corrupt, then try again." + providerNote;
        }

        /// <summary>
        /// Opens a presentation, assigns a custom JSON tag to its first slide, and saves the presentation.
        /// </summary>
        public static void SetJsonTagForPage(this _Application application, string filename, string tagName, object value)
        {
            Presentation presentation = null;
            Slides slides = null;
            Slide slide = null;

            try
            {
                // The file is opened writable because the tag is saved back. The cloud checks and
                // already-open guard of OpenHiddenPresentation apply, so a file already open in
                // this instance throws here before anything is changed.
                presentation = application.OpenHiddenPresentation(filename, readOnly: false);
                slides = presentation.Slides;
                // Slides is 1-based, so this is the first slide; a presentation with no slides
                // throws here before any save.
                slide = slides[1];
                slide.SetTag(tagName, value);
                presentation.Save(); //using .Save instead of .TrySave intentionally as failures should result in exceptions for the caller to handle
            }
            finally
            {
                // Objects are released in reverse order of acquisition, and the presentation is
                // closed even when SetTag or Save throws, so no hidden presentation is left open
                // in the instance.
                if (slide != null)
                {
                    Marshal.ReleaseComObject((object)slide);
                }

                if (slides != null)
                {
                    Marshal.ReleaseComObject((object)slides);
                }

                if (presentation != null)
                {
                    presentation.Close();
                    Marshal.ReleaseComObject((object)presentation);
                }
            }
        }

        /// <summary>
        /// Opens <paramref name="filePath"/> from a writable local temp copy. Falls back to a read-only open of the
        /// original path when the local copy fails.
        /// </summary>
        /// <returns>The opened presentation. Caller must close and release, then delete <paramref name="tempCopyPath"/> if non-null.</returns>
        public static Presentation OpenWritablePresentationCopy(this _Application application, string filePath, out string tempCopyPath)
        {
            // Stays null when the copy fails, which tells the caller there is no temp file to
            // delete.
            tempCopyPath = null;

            string localPath = OneDriveHelper.ToLocalPath(filePath);
            // A fresh random path with the .pptx extension, so each call writes its own copy and
            // never reuses another call's file.
            string tempPath = FileHelper.GetRandomFilePathForExtension("JALRITECPlaybookTemplates", ".pptx");

            if (OneDriveHelper.TryCopyLocalFile(localPath, tempPath, 3, 500))
            {
                tempCopyPath = tempPath;

                // Opening the copy writable means edits and saves touch only the temp file, never
                // the original.
                return application.OpenHiddenPresentation(tempPath, readOnly: false);
            }

            // The fallback passes the unresolved filePath; OpenHiddenPresentation resolves it
            // itself, and the original is opened read-only so it cannot be changed through this
            // path.
            return application.OpenHiddenPresentation(filePath, readOnly: true);
        }

        /// <summary>
        /// Uses the same cloud readiness checks and retry loop as OpenHiddenPresentation, but opens
        /// with a window and defaults to writable. It has no already-open guard, so reopening a
        /// file that is already open is left to PowerPoint's Open, whose COM error goes through the
        /// retries and then the logged InvalidOperationException.
        /// </summary>
        public static Presentation OpenPresentation(this _Application application, string filename, bool readOnly = false)
        {
            // Resolve OneDrive paths to their local file system location.
            string localPath = OneDriveHelper.ToLocalPath(filename);

            // Ensure a OneDrive / SharePoint source file is available locally before PowerPoint's COM Open is attempted.
            if (OneDriveHelper.IsSyncing(localPath) || OneDriveHelper.IsCloudOnly(localPath))
            {
                // Left null when nothing is downloading on demand or no waiting service is registered.
                IWaitingService waitService = null;
                bool hideWaitOnReturn = false;

                // ---- DOWNLOAD WAITING WINDOW ----
                if (OneDriveHelper.NeedsDownload(localPath) && ServiceRegistry.TryGet(out waitService))
                {
                    hideWaitOnReturn = !waitService.IsShowing;
                    waitService.ShowPanelWait("Downloading '" + Path.GetFileName(localPath) + "' from OneDrive...");
                }

                try
                {
                    // As in OpenHiddenPresentation, !readOnly is passed to the readiness check and
                    // the reason feeds both the log line and the user message.
                    OneDriveHelper.CloudFileReadiness readiness = OneDriveHelper.EnsureCloudFileReady(localPath, !readOnly, out string reason, 10000, 500);

                    // Only unavailable cloud content is escalated; a file that is still syncing is left to PowerPoint's open.
                    if (readiness == OneDriveHelper.CloudFileReadiness.CloudUnavailable)
                    {
                        ServiceRegistry.MessageService.HandleInformation("[OneDrive] Content unavailable for '" + localPath + "'. " + reason + " | " + OneDriveHelper.GetDiagnosticSnapshot(localPath), null, true);

                        throw new CloudFileUnavailableException(localPath, OneDriveHelper.GetCloudUnavailableUserMessage(localPath, reason));
                    }
                }
                finally
                {
                    // Clear the wait panel before the file is handed to PowerPoint (also when the check above throws).
                    if (hideWaitOnReturn)
                    {
                        waitService.Hide();
                    }
                }
            }

            // Same retry schedule as OpenHiddenPresentation: 300 ms after the first COM failure,
            // 600 ms after the second, then logging and a throw on the third.
            for (int attempt = 0; attempt < 3; attempt++)
            {
                Presentations presentations = null;

                try
                {
                    presentations = application.Presentations;

                    return presentations.Open(localPath, readOnly ? MsoTriState.msoTrue : MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue); //opened with a window
                }
                catch (COMException) when (attempt < 2)
                {
                    System.Threading.Thread.Sleep(300 * (attempt + 1));

                    continue;
                }
                catch (Exception ex2) when (ex2 is COMException || OfficeFileCheck.TryGetPowerPointRefusal(ex2, out _))
                {
                    // ---- ERROR INFORMATION ----
                    // The diagnostic snapshot and package description are logged; the user sees BuildOpenFailureMessage.
                    ServiceRegistry.MessageService.HandleInformation("[OneDrive] Presentations.Open failed for '" + localPath + "'. " + OneDriveHelper.GetDiagnosticSnapshot(localPath) + " | " + OfficeFileCheck.DescribePackage(localPath), null, true);
                                    
                    throw new InvalidOperationException(BuildOpenFailureMessage(localPath), ex2);
                }
                finally
                {
                    if (presentations != null)
                    {
                        Marshal.ReleaseComObject(presentations);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Writes a copy of the presentation to filename while the presentation stays bound to its
        /// current path. It returns false for a null presentation or a blank name, and otherwise
        /// returns whether the file exists after the write.
        /// </summary>
        public static bool TrySaveCopyAs(this Presentation presentation, string filename, PpSaveAsFileType fileType = PpSaveAsFileType.ppSaveAsDefault)
        {
            if (presentation == null || string.IsNullOrWhiteSpace(filename))
            {
                return false;
            }

            // Resolve OneDrive paths to their local file system location.
            string localPath = OneDriveHelper.ToLocalPath(filename);

            try
            {
                string localDirectory = Path.GetDirectoryName(localPath);

                // Creating the directory is best effort: any error is swallowed, and an unusable
                // directory shows up later as a save failure.
                if (!string.IsNullOrEmpty(localDirectory) && !Directory.Exists(localDirectory))
                {
                    Directory.CreateDirectory(localDirectory);
                }
            }
            catch
            {
            }

            // ---- PRE-SAVE CLOUD SETTLE ----
            // When overwriting an existing OneDrive file that is still syncing, wait for it before deleting it.
            if (File.Exists(localPath) && OneDriveHelper.IsSyncing(localPath))
            {
                // Only an existing target that OneDrive reports as syncing is waited on; a new
                // file or a settled one goes straight to deletion.
                OneDriveHelper.WaitForFileReady(localPath, 10000, 500);
            }

            if (File.Exists(localPath))
            {
                // Up to three deletes. An IOException or UnauthorizedAccessException sleeps 200,
                // 400, then 600 ms. After the third failure the loop ends and the save is still
                // attempted over the old file.
                for (int removeAttempt = 0; removeAttempt < 3; removeAttempt++)
                {
                    try
                    {
                        File.Delete(localPath);
                        break;
                    }
                    catch (IOException)
                    {
                        Thread.Sleep(200 * (removeAttempt + 1));
                    }
                    catch (UnauthorizedAccessException)
                    {
                        Thread.Sleep(200 * (removeAttempt + 1));
                    }
                }
            }

            // COM failures on the first two attempts sleep 300 and 600 ms. A COMException on the
            // third attempt fails the filter and reaches the caller, and non-COM exceptions are
            // never caught here.
            for (int attempt = 0; attempt < 3; attempt++)
            {
                try
                {
                    presentation.SaveCopyAs(localPath, fileType);

                    OneDriveHelper.StripCloudMetadata(localPath); //normalize so cloud-only reparse tags do not survive the COM binary write

                    // Success is judged by the file existing after the metadata strip, not by the
                    // COM call alone.
                    return File.Exists(localPath);
                }
                catch (COMException) when (attempt < 2)
                {
                    Thread.Sleep(300 * (attempt + 1));
                }
            }

            return false;
        }

        /// <summary>
        /// Same steps as TrySaveCopyAs, but SaveAs rebinds the presentation to the new path, so
        /// later Save calls write there.
        /// </summary>
        public static bool TrySaveAs(this Presentation presentation, string filename, PpSaveAsFileType fileType = PpSaveAsFileType.ppSaveAsDefault)
        {
            if (presentation == null || string.IsNullOrWhiteSpace(filename))
            {
                return false;
            }

            // Resolve OneDrive paths to their local file system location.
            string localPath = OneDriveHelper.ToLocalPath(filename);

            try
            {
                string localDirectory = Path.GetDirectoryName(localPath);

                if (!string.IsNullOrEmpty(localDirectory) && !Directory.Exists(localDirectory))
                {
                    Directory.CreateDirectory(localDirectory);
                }
            }
            catch
            {
            }

            // ---- PRE-SAVE CLOUD SETTLE ----
            // See TrySaveCopyAs: wait for a syncing target before the File.Delete + COM SaveAs.
            if (File.Exists(localPath) && OneDriveHelper.IsSyncing(localPath))
            {
                OneDriveHelper.WaitForFileReady(localPath, 10000, 500);
            }

            if (File.Exists(localPath))
            {
                // Same delete schedule as TrySaveCopyAs: 200, 400 and 600 ms between tries, then
                // the save goes ahead either way.
                for (int removeAttempt = 0; removeAttempt < 3; removeAttempt++)
                {
                    try
                    {
                        File.Delete(localPath);
                        break;
                    }
                    catch (IOException)
                    {
                        Thread.Sleep(200 * (removeAttempt + 1));
                    }
                    catch (UnauthorizedAccessException)
                    {
                        Thread.Sleep(200 * (removeAttempt + 1));
                    }
                }
            }

            // As in TrySaveCopyAs, only the first two COM failures are retried; a third propagates
            // to the caller.
            for (int attempt = 0; attempt < 3; attempt++)
            {
                try
                {
                    presentation.SaveAs(localPath, fileType);

                    OneDriveHelper.StripCloudMetadata(localPath); //normalize so cloud-only reparse tags do not survive the COM binary write

                    return File.Exists(localPath);
                }
                catch (COMException) when (attempt < 2)
                {
                    Thread.Sleep(300 * (attempt + 1));
                }
            }

            return false;
        }

        /// <summary>
        /// Saves to the presentation's current path with up to three attempts, 300 ms and then 600
        /// ms apart. It returns false only for a null presentation, and a COMException on the third
        /// attempt propagates.
        /// </summary>
        public static bool TrySave(this Presentation presentation)
        {
            if (presentation == null)
            {
                return false;
            }

            for (int attempt = 0; attempt < 3; attempt++)
            {
                try
                {
                    presentation.Save();

                    return true;
                }
                catch (COMException) when (attempt < 2)
                {
                    Thread.Sleep(300 * (attempt + 1));
                }
            }

            return false;
        }

        /// <summary>
        /// visible is passed as Add's WithWindow, so the default false creates a windowless
        /// presentation; the caller owns the result.
        /// </summary>
        public static Presentation NewPresentation(this _Application application, bool visible = false)
        {
            Presentations presentations = null;

            try
            {
                presentations = application.Presentations;

                //MsoTriState is 0 == false, and -1 == true
                return presentations.Add(visible ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            }
            finally
            {
                if (presentations != null)
                {
                    Marshal.ReleaseComObject(presentations);
                }
            }
        }

        /// <summary>
        /// Does nothing when there is no active window. Otherwise it makes the desktop window the
        /// foreground window and then the active document window, so the second call is always a
        /// change of foreground.
        /// </summary>
        public static void RefocusSlide(this _Application application)
        {
            DocumentWindow window = null;

            try
            {
                window = application.ActiveWindow;

                if (window == null)
                    return;

                // HWND is read as an int and widened to IntPtr for the window calls.
                int hwnd = window.HWND;

                User32.SetForegroundWindow(User32.GetDesktopWindow());
                User32.SetForegroundWindow(new IntPtr(hwnd));
            }
            finally
            {
                if (window != null) Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Copies orientation, height and width from 'from' onto 'to'. Orientation is set first, so
        /// the explicit height and width written after it are the values that remain.
        /// </summary>
        public static void ApplyPageSetup(this Presentation to, Presentation from)
        {
            PageSetup to_pageSetup = null;
            PageSetup from_pageSetup = null;

            try
            {
                from_pageSetup = from.PageSetup;
                to_pageSetup = to.PageSetup;

                to_pageSetup.SlideOrientation = from_pageSetup.SlideOrientation;
                to_pageSetup.SlideHeight = from_pageSetup.SlideHeight;
                to_pageSetup.SlideWidth = from_pageSetup.SlideWidth;
            }
            finally
            {
                if (to_pageSetup != null)
                {
                    Marshal.ReleaseComObject(to_pageSetup);
                }

                if (from_pageSetup != null)
                {
                    Marshal.ReleaseComObject(from_pageSetup);
                }
            }
        }

        /// <summary>
        /// Scans the open presentations from 1 to Count and returns the first whose id tag equals
        /// presentationId, or null when none does. Non-matching presentations are released in the
        /// loop, and the returned one becomes the caller's to release.
        /// </summary>
        public static Presentation GetPresentationById(this _Application application, string presentationId)
        {
            Presentations presentations = null;

            try
            {
                presentations = application.Presentations;

                Presentation result = null;

                for (int i = 1; i <= presentations.Count; i++)
                {
                    Presentation p = null;
                    try
                    {
                        p = presentations[i];
                        if (EqualsId(p, presentationId))
                        {
                            result = p;
                            p = null; //ownership transferred to result
                            break;
                        }
                    }
                    finally
                    {
                        if (p != null) Marshal.ReleaseComObject(p);
                    }
                }

                return result;
            }
            finally
            {
                if (presentations != null) Marshal.ReleaseComObject(presentations);
            }
        }

        /// <summary>
        /// Reads ActivePresentation only when at least one document window exists, and swallows any
        /// exception it throws, so a windowless presentation is never reported as active. When true
        /// is returned the caller must release the presentation.
        /// </summary>
        public static bool TryGetActivePresentation(this _Application application, out Presentation presentation)
        {
            DocumentWindows windows = null;

            presentation = null;

            try
            {
                windows = application.Windows;

                if (windows.Count > 0)
                {
                    try
                    {
                        presentation = application.ActivePresentation;
                    }
                    catch { }
                }

                return presentation != null;
            }
            finally
            {
                if (windows != null) Marshal.ReleaseComObject(windows);
            }
        }

        /// <summary>
        /// Creates a presentation with a window and appends one blank slide. Setting Saved to
        /// msoTrue makes the new presentation count as unchanged, so closing it does not ask to
        /// save. It returns true or throws; when Add throws, the out parameter is never set.
        /// </summary>
        public static bool TryAddNewPresentation(this _Application application, out Presentation presentation)
        {
            Presentations presentations = null;

            try
            {
                presentations = application.Presentations;
                presentation = presentations.Add(MsoTriState.msoTrue);

                AddSlide(presentation);
                presentation.Saved = MsoTriState.msoTrue;

                return true;
            }
            finally
            {
                if (presentations != null) Marshal.ReleaseComObject(presentations);
            }
        }

        /// <summary>
        /// Windowless counterpart of TryAddNewPresentation; it adds no slide, so the presentation
        /// starts empty, and it is likewise marked as saved.
        /// </summary>
        public static bool TryAddNewHiddenPresentation(this _Application application, out Presentation presentation)
        {
            Presentations presentations = null;

            try
            {
                presentations = application.Presentations;
                presentation = presentations.Add(MsoTriState.msoFalse);
                presentation.Saved = MsoTriState.msoTrue;

                return true;
            }
            finally
            {
                if (presentations != null) Marshal.ReleaseComObject(presentations);
            }
        }

        /// <summary>
        /// Gives the 1-based SlideIndex of the slide shown in the active window, or -1 and false
        /// when there is no windowed active presentation, no active window or no shown slide. Every
        /// fetched object, the slide included, is released because only the number leaves the
        /// method.
        /// </summary>
        public static bool TryGetActiveSlideIndex(this _Application application, out int index)
        {
            Presentation presentation = null;
            DocumentWindow documentWindow = null;
            View view = null;
            Slide slide = null;

            try
            {
                if (application.TryGetActivePresentation(out presentation))
                {
                    documentWindow = application.ActiveWindow;

                    if (documentWindow != null)
                    {
                        view = documentWindow.View;

                        //attempt to get current slide. Slide getter can throw when no slide is shown
                        try
                        {
                            slide = view.Slide; //only exists for Normal and SlideShow
                        }
                        catch (COMException)
                        {
                            slide = null;
                        }

                        if (slide != null)
                        {
                            index = slide.SlideIndex;

                            return true;
                        }
                    }
                }

                index = -1;

                return false;
            }
            finally
            {
                if (slide != null) Marshal.ReleaseComObject(slide);
                if (view != null) Marshal.ReleaseComObject(view);
                if (documentWindow != null) Marshal.ReleaseComObject(documentWindow);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        /// <summary>
        /// Finds a slide of the active presentation by its SlideID, which stays the same when
        /// slides are reordered, unlike SlideIndex. It requires an active window; the slide found
        /// is caller-owned, and the presentation, window and Slides collection are released.
        /// </summary>
        public static bool TryGetSlideById(this _Application application, int slideId, out Slide slide)
        {
            Presentation presentation = null;
            DocumentWindow documentWindow = null;
            Slides slides = null;

            try
            {
                if (application.TryGetActivePresentation(out presentation))
                {
                    documentWindow = application.ActiveWindow;

                    if (documentWindow != null)
                    {
                        slides = presentation.Slides;

                        //attempt to find the slide. FindBySlideID throws when the id is not found
                        try
                        {
                            // An unknown id surfaces as a COMException and becomes a false result
                            // instead of an error.
                            slide = slides.FindBySlideID(slideId);
                        }
                        catch (COMException)
                        {
                            slide = null;
                        }

                        return slide != null;
                    }
                }

                slide = null;

                return false;
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (documentWindow != null) Marshal.ReleaseComObject(documentWindow);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        /// <summary>
        /// Same lookup as TryGetActiveSlideIndex, but the Slide itself is handed out and is not
        /// released here; the caller owns it when true is returned.
        /// </summary>
        public static bool TryGetActiveSlide(this _Application application, out Slide slide)
        {
            Presentation presentation = null;
            DocumentWindow documentWindow = null;
            View view = null;

            try
            {
                if (application.TryGetActivePresentation(out presentation))
                {
                    documentWindow = application.ActiveWindow;

                    if (documentWindow != null)
                    {
                        view = documentWindow.View;

                        //attempt to get current slide. Slide getter can throw when no slide is shown
                        try
                        {
                            slide = view.Slide; //only exists for Normal and SlideShow
                        }
                        catch (COMException)
                        {
                            slide = null;
                        }

                        return slide != null;
                    }
                }

                slide = null;

                return false;
            }
            finally
            {
                if (view != null) Marshal.ReleaseComObject(view);
                if (documentWindow != null) Marshal.ReleaseComObject(documentWindow);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        /// <summary>
        /// Moves the active window to the slide at a 1-based index. It returns false without
        /// touching the view when there is no window, the index is outside 1..Count or the view is
        /// neither Normal nor Slide; with five slides, an index of 0 or 6 returns false.
        /// </summary>
        public static bool TrySelectActivePresentationSlide(this _Application application, int index)
        {
            bool result = false;

            DocumentWindows windows = null;
            DocumentWindow window = null;
            Presentation presentation = null;
            View view = null;
            Slides slides = null;

            try
            {
                windows = application.Windows;

                if (windows != null && windows.Count > 0)
                {
                    presentation = application.ActivePresentation; //if not visible then ActivePresentation will throw 

                    if (presentation != null)
                    {
                        slides = presentation.Slides;

                        if (index > 0 && index <= slides.Count)
                        {
                            window = application.ActiveWindow;
                            view = window.View;

                            if (view.Type == PpViewType.ppViewNormal || view.Type == PpViewType.ppViewSlide) //ppViewSlideMaster can cause errors
                            {
                                view.GotoSlide(index);

                                result = true;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (view != null) Marshal.ReleaseComObject(view);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
                if (window != null) Marshal.ReleaseComObject(window);
                if (windows != null) Marshal.ReleaseComObject(windows);
            }

            return result;
        }


        /// <summary>
        /// Finds the presentation by its id tag, then the slide by SlideID within it. The
        /// presentation is released before returning, and the slide is caller-owned; the result is
        /// null when either lookup finds nothing.
        /// </summary>
        public static Slide GetSlideById(this _Application application, string presentationId, int slideId)
        {
            Presentations presentations = null;

            try
            {
                presentations = application.Presentations;

                Presentation presentation = application.GetPresentationById(presentationId);

                try
                {
                    if (presentation != null)
                    {
                        return presentation.GetSlideById(slideId);
                    }
                }
                finally
                {
                    if (presentation != null) Marshal.ReleaseComObject(presentation);
                }

                return null;
            }
            finally
            {
                if (presentations != null) Marshal.ReleaseComObject(presentations);
            }
        }

        /// <summary>
        /// In Normal view, pane 2 (the slide pane) is activated before GotoSlide, so the jump lands
        /// in the slide editing pane rather than a side pane. In other views GotoSlide is called
        /// directly, and there is no effect without an active window.
        /// </summary>
        public static void SetActiveSlide(this _Application application, int slideIdx)
        {
            DocumentWindow dw = null;
            Panes panes = null;
            View view = null;

            try
            {
                dw = application.ActiveWindow;

                if (dw != null)
                {
                    if (dw.ViewType == PpViewType.ppViewNormal)
                    {
                        panes = dw.Panes;
                        panes[2].Activate();// Slide pane
                    }

                    view = dw.View;
                    view.GotoSlide(slideIdx);
                }
            }
            finally
            {
                if (view != null) Marshal.ReleaseComObject(view);
                if (panes != null) Marshal.ReleaseComObject(panes);
                if (dw != null) Marshal.ReleaseComObject(dw);
            }
        }

       
        #region Slide 

        /// <summary>
        /// Linear scan from 1 to Count comparing SlideID. Each non-matching slide is released, and
        /// the match is returned caller-owned, or null when no slide has that id.
        /// </summary>
        public static Slide GetSlideById(this Presentation presentation, int slideID)
        {
            Slides slides = null;

            try
            {
                slides = presentation.Slides;

                for (int i = 1; i <= slides.Count; i++)
                {
                    Slide slide = slides[i];

                    if (slide.SlideID == slideID)
                    {
                        return slide;
                    }

                    Marshal.ReleaseComObject(slide);
                }

                return null;
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
            }
        }

        /// <summary>
        /// True only when the presentation has at least one tag and its id tag equals
        /// presentationId by ordinal string equality. Any COM error counts as no match, so
        /// GetPresentationById moves on to the next presentation.
        /// </summary>
        public static bool EqualsId(this Presentation presentation, string presentationId)
        {
            Tags tags = null;
            try
            {
                tags = presentation.Tags;
                return tags.Count > 0 && tags[PresentationTags.PresentationId] == presentationId;
            }
            catch (COMException)
            {
                return false;
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// Removes the id tag and ignores COM failures. After this, GetPresentationId on a writable
        /// presentation generates a new GUID.
        /// </summary>
        public static void ClearPresentationId(this Presentation presentation)
        {
            Tags tags = null;
            try
            {
                tags = presentation.Tags;
                try
                {
                    tags.Delete(PresentationTags.PresentationId);
                }
                catch (COMException)
                {
                    // Tag didn't exist / not supported in this context
                }
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// True when the presentation is marked final, was opened read-only, or is read-only
        /// recommended. ReadOnlyRecommended is read through dynamic late binding, and if that read
        /// throws, only the other two flags decide.
        /// </summary>
        public static bool IsReadonly(this Presentation presentation)
        {
            bool final = presentation.Final;
            bool readOnly = presentation.ReadOnly == MsoTriState.msoTrue;
            bool readOnlyRec;
            dynamic pres = presentation;

            try
            {
                readOnlyRec = pres.ReadOnlyRecommended;
            }
            catch
            {
                return (final || readOnly);
            }

            return (final || readOnly || readOnlyRec);
        }

        /// <summary>
        /// Returns the GUID stored in the id tag, creating and storing one on the first call for a
        /// writable presentation. The sentinel "NoIdReadonly" is returned for read-only
        /// presentations and when the tag cannot be added; it is not written as a tag here.
        /// </summary>
        public static string GetPresentationId(this Presentation presentation)
        {
            //Read-only presentations can't persist metadata.
            if (IsReadonly(presentation))
            {
                return "NoIdReadonly";
            }

            Tags tags = null;

            try
            {
                tags = presentation.Tags;

                string presentationId;

                try
                {
                    presentationId = tags[PresentationTags.PresentationId];
                }
                catch (COMException)
                {
                    //Key doesn't exist on fresh presentations in many COM hosts.
                    presentationId = null;
                }

                // A missing tag (COM error) and an empty value are handled the same way, so both
                // lead to a new id.
                if (string.IsNullOrEmpty(presentationId))
                {
                    //Adding the tag marks the presentation as changed; preserve the original Saved state.
                    MsoTriState priorSaved = presentation.Saved;

                    // Guid.ToString() gives the 36-character hyphenated form, which is the value
                    // EqualsId later compares against.
                    presentationId = Guid.NewGuid().ToString();

                    try
                    {
                        tags.Add(PresentationTags.PresentationId, presentationId);

                        //Restore prior state (don't mutate recovery semantics)
                        presentation.Saved = priorSaved;
                    }
                    catch (COMException)
                    {
                        //If tags are not writable in this state, don't throw, just bail out safely.
                        return "NoIdReadonly";
                    }
                }

                // On later calls the stored value is returned as is, so repeated calls on one
                // presentation give the same id.
                return presentationId;
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
            }
        }


        /// <summary>
        /// ActivePresentation is read directly, so the absence of a windowed presentation surfaces
        /// as an exception from PowerPoint. The result can be the read-only sentinel from
        /// GetPresentationId.
        /// </summary>
        public static string GetActivePresentationId(this _Application application)
        {
            Presentation presentation = null;

            try
            {
                presentation = application.ActivePresentation;

                return presentation != null ? presentation.GetPresentationId() : null;
            }
            finally
            {
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        /// <summary>
        /// Passes slideNo to the active window's GotoSlide as a 1-based index, and does nothing
        /// when there is no active window.
        /// </summary>
        public static void GoToSlide(this _Application application, int slideNo)
        {
            DocumentWindow dw = null;
            View view = null;

            try
            {
                dw = application.ActiveWindow;

                if (dw != null)
                {
                    view = dw.View;
                    view.GotoSlide(slideNo);
                }
            }
            finally
            {
                if (view != null)
                {
                    Marshal.ReleaseComObject(view);
                }

                if (dw != null)
                {
                    Marshal.ReleaseComObject(dw);
                }
            }
        }

        #endregion //Slide

        #region Presentation

        /// <summary>
        /// A null or empty value deletes the tag, and any other value is added under the name.
        /// Exceptions from Delete or Add are not caught here, unlike in ClearPresentationId.
        /// </summary>
        public static void SetPresentationTag(this Presentation presentation, string tag, string value)
        {
            Tags tags = null;

            try
            {
                tags = presentation.Tags;

                if (string.IsNullOrEmpty(value))
                {
                    tags.Delete(tag);
                }
                else
                {
                    tags.Add(tag, value);
                }
            }
            finally
            {
                if (tags != null)
                {
                    Marshal.ReleaseComObject(tags);
                }
            }
        }

        /// <summary>
        /// Returns false when there is no windowed active presentation; otherwise it writes through
        /// SetPresentationTag and returns true, letting that method's exceptions propagate.
        /// </summary>
        public static bool TrySetActivePresentationTag(this _Application application, string tag, string value)
        {
            Presentation presentation = null;

            try
            {
                if (application.TryGetActivePresentation(out presentation))
                {
                    presentation.SetPresentationTag(tag, value);

                    return true;
                }

                return false;
            }
            finally
            {
                if (presentation != null)
                {
                    Marshal.ReleaseComObject(presentation);
                }
            }
        }

        /// <summary>
        /// Returns the tag's value, or null when the COM lookup fails.
        /// </summary>
        public static string GetPresentationTag(this Presentation presentation, string tag)
        {
            Tags tags = null;

            try
            {
                tags = presentation.Tags;

                return tags[tag];
            }
            catch (COMException) //fails when tag is not found
            {
                return null;
            }
            finally
            {
                if (tags != null) Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// Returns null when there is no windowed active presentation or when a COM error occurs
        /// while reading the tag.
        /// </summary>
        public static string GetActivePresentationTag(this _Application application, string tag)
        {
            string result = null;

            Presentation presentation = null;

            try
            {
                if (application.TryGetActivePresentation(out presentation))
                {
                    presentation = application.ActivePresentation;
                    result = presentation.GetPresentationTag(tag);
                }
            }
            catch (COMException)
            {

            }
            finally
            {
                if (presentation != null)
                {
                    Marshal.ReleaseComObject(presentation);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the shapes selected in the slide editing pane of Normal view, and an empty array
        /// in any other state. Each returned Shape is caller-owned, and GetSelectedShapeNames
        /// releases them after reading their names.
        /// </summary>
        public static Shape[] GetSelectedShapes(this _Application application)
        {
            List<Shape> results = new List<Shape>();

            Presentations presentations = null;
            DocumentWindow active_window = null;
            Selection selection = null;
            ShapeRange sr = null;

            try
            {
                try
                {
                    active_window = application.ActiveWindow;
                }
                catch (COMException)
                {
                    return results.ToArray();
                }

                presentations = application.Presentations;

                if (active_window == null || presentations.Count == 0)
                {
                    return results.ToArray();
                }

                // Both the window's view and its active pane must be slide views, so a selection
                // made in any other pane yields no shapes.
                if (!(active_window.ViewType == PpViewType.ppViewNormal))
                {
                    return results.ToArray();
                }

                if (!(active_window.ActivePane.ViewType == PpViewType.ppViewSlide))
                {
                    return results.ToArray();
                }

                selection = active_window.Selection;

                if (selection.Type == PpSelectionType.ppSelectionShapes)
                {
                    try
                    {
                        sr = selection.ShapeRange;
                    }
                    catch (COMException)
                    {
                        return results.ToArray();
                    }

                    // ShapeRange is 1-based; the shapes are collected in range order.
                    for (int idx = 1; idx <= sr.Count; idx++)
                    {
                        Shape n = null;

                        n = sr[idx];
                        results.Add(n);
                    }
                }
            }
            finally
            {
                if (sr != null) Marshal.ReleaseComObject(sr);
                if (selection != null) Marshal.ReleaseComObject(selection);
                if (active_window != null) Marshal.ReleaseComObject(active_window);
                if (presentations != null) Marshal.ReleaseComObject(presentations);
            }

            return results.ToArray();
        }

        /// <summary>
        /// Returns names in selection order and releases every shape. A shape whose Name cannot be
        /// read is skipped, so the list can be shorter than the selection.
        /// </summary>
        public static List<string> GetSelectedShapeNames(this _Application application)
        {
            List<string> results = new List<string>();

            Shape[] shapes = application.GetSelectedShapes();

            foreach (Shape shape in shapes)
            {
                try
                {
                    try
                    {
                        results.Add(shape.Name);
                    }
                    catch (COMException)
                    {
                        // deleted shape or malformed placeholder
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(shape);
                }
            }

            return results;
        }

        /// <summary>
        /// True only when exactly one top-level shape is selected. If shapes inside that group are
        /// selected (HasChildShapeRange), the child range is returned instead of the group. Any
        /// COMException gives false with a null range, and the caller releases a returned range.
        /// </summary>
        public static bool TryGetSelectionAsShapeRange(this _Application application, out ShapeRange range)
        {
            DocumentWindow window = null;
            Selection selection = null;
            bool result = false;

            try
            {
                window = application.ActiveWindow;
                selection = window.Selection;
                range = null;

                if (selection.Type == PpSelectionType.ppSelectionShapes && selection.ShapeRange.Count == 1)
                {
                    if (selection.HasChildShapeRange)
                    {
                        range = selection.ChildShapeRange;
                    }
                    else
                    {
                        range = selection.ShapeRange;
                    }

                    result = true;
                }

                return result;
            }
            catch (COMException)
            {
                range = null;

                return false;
            }
            finally
            {
                if (selection != null) Marshal.ReleaseComObject(selection);
                if (window != null) Marshal.ReleaseComObject(window);
            }
        }

        /// <summary>
        /// Builds a windowless presentation with one blank slide covered by a fully transparent
        /// rectangle, then exports that slide as an EMF to placeholderFilePath. The presentation is
        /// closed in finally, before its release, even when the export fails.
        /// </summary>
        public static void CreatePlaceholder(this _Application application, string placeholderFilePath)
        {
            Presentations presentations = null;
            Presentation presentation = null;
            Slides slides = null;
            Slide slide = null;
            Master master = null;
            Shapes shapes = null;
            Shape rectangle = null;
            FillFormat fill = null;
            LineFormat line = null;

            try
            {
                presentations = application.Presentations;
                presentation = presentations.Add(MsoTriState.msoFalse);
                slides = presentation.Slides;
                slide = slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank);
                master = presentation.SlideMaster;
                shapes = slide.Shapes;
                // Placed at 0,0 with the master's width and height in points, the rectangle covers
                // the whole slide.
                rectangle = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, master.Width, master.Height);
                fill = rectangle.Fill;
                line = rectangle.Line;

                // Transparency runs from 0 to 1, so 1 makes both fill and outline fully
                // see-through.
                fill.Transparency = 1; //Transparent
                line.Transparency = 1; //Transparent

                slide.Export(placeholderFilePath, "EMF"); //Placeholder (EMF - native Metafile -- best lossless quality)
            }
            finally
            {
                if (presentation != null)
                {
                    presentation.Close();
                }

                if (line != null) Marshal.ReleaseComObject(line);
                if (fill != null) Marshal.ReleaseComObject(fill);
                if (rectangle != null) Marshal.ReleaseComObject(rectangle);
                if (shapes != null) Marshal.ReleaseComObject(shapes);
                if (master != null) Marshal.ReleaseComObject(master);
                if (slide != null) Marshal.ReleaseComObject(slide);
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
                if (presentations != null) Marshal.ReleaseComObject(presentations);
            }
        }

        /// <summary>
        /// Opens fileToExport read-only, untitled and windowless straight through
        /// Presentations.Open, without the cloud checks or retries of OpenHiddenPresentation. It
        /// exports the first slide to a fresh random EMF path and returns that path, and the caller
        /// owns the file.
        /// </summary>
        public static string ExportToEmf(this _Application application, string fileToExport)
        {
            Presentations presentations = null;
            Presentation presentation = null;
            Slides slides = null;
            Slide slide = null;

            try
            {
                presentations = application.Presentations;
                presentation = presentations.Open(fileToExport, MsoTriState.msoTrue, MsoTriState.msoTrue, MsoTriState.msoFalse);
                slides = presentation.Slides;
                slide = slides[1];
                string fullPath = FileHelper.GetRandomFilePathForExtension("EMF");

                slide.Export(fullPath, "EMF"); //Placeholder (EMF - native Metafile -- best lossless quality)

                return fullPath;
            }
            finally
            {
                if (presentation != null)
                {
                    // The presentation is closed here on success and on failure, so an export
                    // error leaves no hidden presentation open.
                    presentation.Close();
                }

                if (slide != null) Marshal.ReleaseComObject(slide);
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
                if (presentations != null) Marshal.ReleaseComObject(presentations);
            }
        }

        /// <summary>
        /// Returns every slide of the active presentation as an array, each slide caller-owned, or
        /// an empty array when ActivePresentation is null.
        /// </summary>
        public static Slide[] GetActivePresentationSlides(this _Application application)
        {
            Presentation presentation = null;
            Slides slides = null;

            try
            {
                presentation = application.ActivePresentation;

                if (presentation == null)
                {
                    return new Slide[0];
                }

                return  presentation.Slides.Cast<Slide>().ToArray();
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        /// <summary>
        /// Returns 0 when there is no windowed active presentation; otherwise it returns the slide
        /// count.
        /// </summary>
        public static int GetActiveSlideCount(this _Application application)
        {
            Presentation presentation = null;
            Slides slides = null;

            try
            {
                if (!application.TryGetActivePresentation(out presentation))
                {
                    return 0;
                }

                slides = presentation.Slides;

                return slides.Count;
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }


        /// <summary>
        /// Returns all slides of the presentation whose id tag matches, each caller-owned, or an
        /// empty array when no presentation matches.
        /// </summary>
        public static Slide[] GetPresentationSlides(this _Application application, string presentationId)
        {
            Presentation presentation = null;
            Slides slides = null;

            try
            {
                presentation = application.GetPresentationById(presentationId);

                if (presentation == null)
                {
                    return new Slide[0];
                }

                slides = presentation.Slides;

                return slides.Cast<Slide>().ToArray();
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        /// <summary>
        /// Returns the slide at index Count, or null when there are no slides. ActivePresentation
        /// is read directly, so a state without a window throws.
        /// </summary>
        public static Slide GetLastSlide(this _Application application)
        {
            Presentation presentation = null;
            Slides slides = null;

            try
            {
                presentation = application.ActivePresentation;
                slides = presentation.Slides;

                if (slides.Count > 0)
                {
                    return slides[slides.Count]; //older versions of PowerPoint interop do not have .Last
                }

                return null;
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        /// <summary>
        /// Appends a blank-layout slide at Count + 1, after the last one; with four slides the new
        /// slide has index 5. The caller owns it.
        /// </summary>
        public static Slide AddSlide(this _Application application)
        {
            Presentation presentation = null;
            Slides slides = null;

            try
            {
                presentation = application.ActivePresentation;
                slides = presentation.Slides;

                return slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank); //seems like ppLayoutText was causing issues
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (presentation != null) Marshal.ReleaseComObject(presentation);
            }
        }

        /// <summary>
        /// Same as the application overload, but for a given presentation, which may be windowless.
        /// </summary>
        public static Slide AddSlide(this Presentation presentation)
        {
            Slides slides = null;

            try
            {
                slides = presentation.Slides;

                return slides.Add(slides.Count + 1, PpSlideLayout.ppLayoutBlank); //seems like ppLayoutText was causing issues
            }
            finally
            {
                if (slides != null) Marshal.ReleaseComObject(slides);
            }
        }

        /// <summary>
        /// Returns the PowerPoint application's main window handle, not a document window of this
        /// presentation, so all presentations in one instance give the same handle.
        /// </summary>
        public static IntPtr GetWindowHandle(this Presentation presentation)
        {
            Application application = null;

            try
            {
                application = presentation.Application;

                return new IntPtr(application.HWND);
            }
            finally
            {
                if (application != null)
                {
                    Marshal.ReleaseComObject(application);
                }
            }
        }

        /// <summary>
        /// The JSON is encoded with JsonTagHelper.JsonToTag before it is stored, so it must be read
        /// back through GetActivePresentationJsonTag, which applies TagToJson. Exceptions propagate
        /// to the caller.
        /// </summary>
        public static void SetActivePresentationJsonTag(this _Application application, string tag, string json)
        {
            Presentation presentation = null;
            Microsoft.Office.Interop.PowerPoint.Tags tags = null;

            try
            {
                presentation = application.ActivePresentation;
                tags = presentation.Tags;

                json = JsonTagHelper.JsonToTag(json);

                tags.Add(tag, json);
            }
            finally
            {
                if (tags != null)
                {
                    Marshal.ReleaseComObject(tags);
                }

                if (presentation != null)
                {
                    Marshal.ReleaseComObject(presentation);
                }
            }
        }

        /// <summary>
        /// Returns the decoded JSON of the tag, or null when the COM lookup fails.
        /// </summary>
        public static string GetActivePresentationJsonTag(this _Application application, string tag)
        {
            Presentation presentation = null;
            Microsoft.Office.Interop.PowerPoint.Tags tags = null;

            try
            {
                presentation = application.ActivePresentation;
                tags = presentation.Tags;

                string json = tags[tag];

                json = JsonTagHelper.TagToJson(json);

                return json;
            }
            catch (COMException) //fails when tag is not found
            {
                return null;
            }
            finally
            {
                if (tags != null)
                {
                    Marshal.ReleaseComObject(tags);
                }

                if (presentation != null)
                {
                    Marshal.ReleaseComObject(presentation);
                }
            }
        }

        /// <summary>
        /// Renders the first slide's background alone to a PNG: it duplicates the slide, deletes
        /// all shapes from the copy, exports it and then deletes the copy. It returns true with a
        /// caller-owned file path; on a COM failure it returns false with a null path, after
        /// deleting any partial file.
        /// </summary>
        public static bool TryExtractBackgroundImage(this Presentation presentation, out string backgroundFile)
        {
            bool result = false;

            backgroundFile = null;

            Slide lane = null;
            Master master = null;
            ShapeRange backgroundMaster = null;
            ShapeRange backgroundCustom = null;
            FillFormat fill = null;
            SlideRange slideRange = null;
            Slide currentSlide = null;
            Shapes CurrentSlideShapes = null;
            Master outputMaster = null;

            try
            {
                lane = presentation.Slides[1];

                master = lane.Master;
                backgroundMaster = master.Background;
                backgroundCustom = lane.Background;
                // FollowMasterBackground decides whether the master's or the slide's own
                // background applies. Both ranges are fetched up front, so both are released in
                // the outer finally.
                ShapeRange background = (lane.FollowMasterBackground == MsoTriState.msoTrue) ? backgroundMaster : backgroundCustom;
                fill = background.Fill;

                try
                {
                    //Create new tempSlides.
                    slideRange = lane.Duplicate();
                    // Duplicate returns a SlideRange holding the new copy, which is inserted right
                    // after the original; its item 1 is that copy.
                    currentSlide = slideRange[1];

                    CurrentSlideShapes = currentSlide.Shapes;

                    // Deletes from last to first because each delete shifts later shapes down.
                    // With three shapes a forward loop would delete shape 1, then the original
                    // shape 3 at index 2, then stop, leaving the original shape 2 behind.
                    for (int i = CurrentSlideShapes.Count; i >= 1; i--)
                    {
                        Shape s = null;

                        try
                        {
                            s = CurrentSlideShapes[i];
                            s.Delete();
                        }
                        finally
                        {
                            if (s != null) Marshal.ReleaseComObject(s);
                        }
                    }

                    backgroundFile = FileHelper.GetRandomFilePathForExtension(".png");

                    outputMaster = presentation.SlideMaster;

                    // The master's size in points, truncated to int, is used as the export size in
                    // pixels, so a 960×540-point master gives a 960×540-pixel PNG.
                    currentSlide.Export(backgroundFile, "PNG", (int)outputMaster.Width, (int)outputMaster.Height);

                    result = true;
                }
                catch (COMException)
                {
                    //COM failures are not thrown; the caller gets false.

                    if (!string.IsNullOrEmpty(backgroundFile)) FileHelper.SafeDeleteFile(backgroundFile);

                    backgroundFile = null;
                    result = false;
                }
                finally
                {
                    //Remove the temporary slide best-effort instead of failing.
                    try
                    {
                        // The copy is deleted whether or not the export succeeded. Non-COM
                        // exceptions still propagate after this cleanup.
                        if (currentSlide != null) currentSlide.Delete();
                    }
                    catch
                    {
                    }
                }

                return result;
            }
            finally
            {
                if (lane != null) Marshal.ReleaseComObject(lane);
                if (master != null) Marshal.ReleaseComObject(master);
                if (backgroundMaster != null) Marshal.ReleaseComObject(backgroundMaster);
                if (backgroundCustom != null) Marshal.ReleaseComObject(backgroundCustom);
                if (fill != null) Marshal.ReleaseComObject(fill);
                if (slideRange != null) Marshal.ReleaseComObject(slideRange);
                if (currentSlide != null) Marshal.ReleaseComObject(currentSlide);
                if (CurrentSlideShapes != null) Marshal.ReleaseComObject(CurrentSlideShapes);
                if (outputMaster != null) Marshal.ReleaseComObject(outputMaster);
            }
        }

        /// <summary>
        /// Extracts the background as above, then also writes a flipped image through
        /// ImageHelper.FlipImage. Both out paths are null when extraction fails, and the caller
        /// owns both files.
        /// </summary>
        public static bool TryExtractBackgroundImage(this Presentation presentation, out string backgroundFile, out string flippedBackgroundFile)
        {
            bool result = false;

            flippedBackgroundFile = null; //reset out param

            if (presentation.TryExtractBackgroundImage(out backgroundFile))
            {
                flippedBackgroundFile = ImageHelper.FlipImage(backgroundFile);

                result = true;
            }

            return result;
        }

        /// <summary>
        /// True when the presentation has at least one document window. Presentations opened by
        /// OpenHiddenPresentation or added with WithWindow false have none, so they report false.
        /// </summary>
        public static bool IsVisible(this Presentation presentation)
        {
            DocumentWindows windows = null;

            try
            {
                windows = presentation.Windows;

                return windows.Count > 0;
            }
            finally
            {
                if (windows != null) Marshal.ReleaseComObject(windows);
            }
        }

        #endregion
        #endregion

    }
}
