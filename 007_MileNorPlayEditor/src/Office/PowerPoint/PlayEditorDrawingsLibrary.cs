/*
 * Exposes the slides of a PowerPoint presentation as play-editor drawing items, loading them
 * lazily on the first call to Items or LoadLibrary. A load copies the source file to a uniquely
 * named temporary file, opens that copy without a window, and wraps each slide in a
 * PlayEditorDrawingsItem that shares the library's slide size. CloseLibrary releases the items,
 * closes and releases the presentation, and deletes the copy. ReloadLibrary closes first and then
 * swaps in new settings, which take effect on the next load. Loading must run on an STA thread,
 * and failures are reported through the message service rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.PlayEditor.Interfaces;
using MileNor.Core;

namespace MileNor.PlayEditor.Office.PowerPoint
{
    internal class PlayEditorDrawingsLibrary : IPlayEditorLibrary
    {
        private readonly _Application _application;

        /// <summary>
        /// Path of the user's source file; the presentation is never opened from this path
        /// directly.
        /// </summary>
        private string _libraryFilename;
        /// <summary>
        /// Path of the temporary copy that is actually opened; set during a load and deleted by
        /// CloseLibrary.
        /// </summary>
        private string _libraryFilenameCopy;

        private string _name;
        private int _zOrder;
        private string _alignment;

        /// <summary>
        /// A null value means "not loaded", and LoadLibraryInternal tests it to decide whether to
        /// load.
        /// </summary>
        private IEnumerable<PlayEditorDrawingsItem> _items;
        /// <summary>
        /// The open presentation of the temporary copy; while it is non-null, initializeSlides
        /// skips opening again.
        /// </summary>
        private Presentation _library;

        internal PlayEditorDrawingsLibrary(_Application application, Models.PlayEditorLibrarySettings library)
        {
            _application = application;

            _name = library.Name;
            _libraryFilename = library.FileName;
            _zOrder = library.ZOrder;
            _alignment = library.Alignment;
        }

        #region IPlayEditorLibrary Members

        string IPlayEditorLibrary.Filename => _libraryFilename;

        public string Name => _name;

        int IPlayEditorLibrary.ZOrder => _zOrder;

        string IPlayEditorLibrary.LibraryType => "DrawingLibrary";
        public string Alignment => _alignment;

        void IPlayEditorLibrary.SetZOrder(int zOrder)
        {
            _zOrder = zOrder;
        }

        /// <summary>
        /// Reading Items can trigger the whole copy-and-open sequence, so it must happen on an STA
        /// thread.
        /// </summary>
        IEnumerable<IPlayEditorItem> IPlayEditorLibrary.Items
        {
            get
            {
                this.LoadLibraryInternal();
                return _items;
            } 
        }

        void IPlayEditorLibrary.LoadLibrary()
        {
            this.LoadLibraryInternal();
        }

        private void LoadLibraryInternal()
        {
            // With zero slides, _items stays null while _library is set, so later calls skip the
            // open and Items returns null.
            if (_items == null)
            {
                initializeSlides();
            }
        }

        /// <summary>
        /// Nothing is reloaded here; the new file is opened on the next Items or LoadLibrary call.
        /// </summary>
        void IPlayEditorLibrary.ReloadLibrary(Models.PlayEditorLibrarySettings settings)
        {
            // Closing before the fields are replaced deletes the old copy and releases the old
            // slides while their paths are still known.
            CloseLibrary();
            _name = settings.Name;
            _libraryFilename = settings.FileName;
            _zOrder = settings.ZOrder;
            _alignment = settings.Alignment;
        }

        void IPlayEditorLibrary.CloseLibrary()
        {
            this.CloseLibrary();
        }

        /// <summary>
        /// The clone gets only the settings and starts unloaded, so it opens its own temporary copy
        /// rather than sharing _library.
        /// </summary>
        IPlayEditorLibrary IPlayEditorLibrary.Clone()
        {
            return new PlayEditorDrawingsLibrary(_application, 
                new Models.PlayEditorLibrarySettings { Name = _name, FileName = _libraryFilename, ZOrder = _zOrder, Alignment = _alignment });
        }

        /// <summary>
        /// Records what the library came back as once it is open.
        /// </summary>
        /// <remarks>
        /// The only way to tell whether an "invalid file name" open failure is a read-only or protected
        /// presentation rather than a plain sharing/lock problem is what Open actually returned.
        /// </remarks>
        private void LogLibraryOpenDiagnostics()
        {
            if (_library == null) return;

            // Each value stays "?" when reading it throws, so one failing COM property does not
            // hide the others.
            string readOnly = "?", final = "?", readOnlyRecommended = "?", fileAttrs = "?";

            try { readOnly = _library.ReadOnly.ToString(); } catch { }
            try { final = _library.Final.ToString(); } catch { }
            // ReadOnlyRecommended is read through dynamic late binding, so a missing member fails
            // inside the try instead of at compile time.
            try { readOnlyRecommended = ((bool)((dynamic)_library).ReadOnlyRecommended).ToString(); } catch { }
            try { fileAttrs = File.GetAttributes(_libraryFilenameCopy).ToString(); } catch { }

            ServiceRegistry.MessageService.HandleInformation(
                $"Drawings library '{_name}' opened. ReadOnly={readOnly}, Final={final}, ReadOnlyRecommended={readOnlyRecommended}, CopyAttrs={fileAttrs}", null, true);
        }

        /// <summary>
        /// Clears read-only flags from the opened library document where possible.
        /// </summary>
        private void ClearDocumentReadOnly()
        {
            if (_library == null) return;

            try
            {
                // Only the in-memory document is changed; the copy is not saved, so the user's
                // file keeps its Final mark.
                if (_library.Final) _library.Final = false;
            }
            catch
            {
            }

            try
            {
                ((dynamic)_library).ReadOnlyRecommended = false;
            }
            catch
            {
            }

            try
            {
                // When the document still reports read-only after the flags are cleared, the user
                // is warned but loading carries on.
                if (_library.IsReadonly())
                {
                    ServiceRegistry.MessageService.HandleWarning(
                        $"The drawings library '{_name}' is read-only or protected, so it may not load correctly. Open the library file in PowerPoint and clear Protect Presentation → Mark as Final (or save a local editable copy), then try again.", null, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the library.
        /// </summary>
        private void CloseLibrary()
        {
            // release our items
            if (_items != null)
            {
                // Each item is released before the list is dropped, so the COM slide references
                // they hold are freed ahead of closing the presentation.
                foreach (IPlayEditorItem item in _items)
                {
                    item.Release();
                }

                _items = null;
            }

            // release our library
            if (_library != null)
            {
                // The presentation is closed before its COM reference is released; the temporary
                // copy is deleted only afterwards.
                _library.Close();
                Marshal.ReleaseComObject(_library);
                _library = null;

                // remove the temporary file
                if (File.Exists(_libraryFilenameCopy)) File.Delete(_libraryFilenameCopy);
            }
        }

        /// <summary>
        /// Initializes the slides.
        /// </summary>
        private void initializeSlides()
        {
            string copyError = null;

            try
            {
                // Thrown here and caught by the outer handler, so the caller sees a reported error
                // and _items stays null.
                if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
                {
                    throw new InvalidOperationException(
                        $"initializeSlides must run on an STA thread. Current: {Thread.CurrentThread.GetApartmentState()} (ThreadId={Thread.CurrentThread.ManagedThreadId})");
                }

                if (_library == null)
                {
                    // create a temporary folder for the library copy
                    var temporaryFilename = Path.Combine(Path.GetTempPath(), "JALRITECPlayEditorDrawingsLibrary");

                    if (!Directory.Exists(temporaryFilename)) Directory.CreateDirectory(temporaryFilename);

                    // OneDrive/SharePoint: make sure the source is available as a local file
                    // before the copy
                    if (!OneDriveHelper.TryEnsureLibraryFileReady(
                            _libraryFilename, out var sourceFilename, out var readyMessage))
                    {
                        // Returning leaves _library and _items null, so the next access tries the
                        // whole load again.
                        ServiceRegistry.MessageService.HandleWarning(readyMessage, null, false);
                        return;
                    }

                    // a valid-looking but corrupt package cannot be opened by PowerPoint
                    if (OfficeFileCheck.IsDamagedPackage(sourceFilename))
                    {
                        OfficeFileCheck.WarnDamaged(sourceFilename, null, true);
                        return;
                    }

                    var extension = Path.GetExtension(sourceFilename);
                    // The first 8 hex digits of a new GUID are appended, for example "Plays.pptx"
                    // becomes "Plays_1a2b3c4d.pptx", so repeated loads of the same source get
                    // different copies.
                    var libraryFilename = Path.GetFileNameWithoutExtension(sourceFilename)+"_"+Guid.NewGuid().ToString("N").Substring(0,8)+extension;

                    _libraryFilenameCopy = Path.Combine(temporaryFilename, libraryFilename);

                    if (!OneDriveHelper.TryCopyLocalFile(
                            sourceFilename, _libraryFilenameCopy, ref copyError, 3, 500))
                    {
                        ServiceRegistry.MessageService.HandleWarning(copyError, null, false);
                        return;
                    }

                    // open the temporary file copy without a window, retrying on
                    // transient cloud-sync/file errors
                    bool opened = false;

                    // There are up to three attempts: the first two COMException failures wait 300
                    // ms and then 600 ms, and the third deletes the copy and reports the error.
                    for (int attempt = 0; attempt < 3; attempt++)
                    {
                        Presentations presentations = null;
                        try
                        {
                            presentations = _application.Presentations;
                            // The arguments are ReadOnly false, Untitled true and WithWindow
                            // false, so the copy opens as an editable, untitled, hidden
                            // presentation.
                            _library = presentations.Open(_libraryFilenameCopy, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                            opened = true;
                            break;
                        }
                        catch (COMException) when (attempt < 2)
                        {
                            System.Threading.Thread.Sleep(300 * (attempt + 1)); // brief backoff before retry
                        }
                        catch (COMException comEx)
                        {
                            // remove the unusable copy ourselves before surfacing the error
                            if (File.Exists(_libraryFilenameCopy))
                            {
                                // A failing delete is ignored so that the open error below is
                                // still reported.
                                try { File.Delete(_libraryFilenameCopy); } catch { }
                            }
                            ServiceRegistry.MessageService.HandleException(
                                $"PowerPoint could not open the drawings library '{Path.GetFileName(_libraryFilename)}'. " +
                                "This can occur when the file is on a cloud drive (Google Drive, OneDrive or SharePoint) and hasn't fully synced, " +
                                "or when PowerPoint is busy with another operation. Please ensure the file is available offline and try again. " +
                                $"(0x{comEx.HResult:X8})", comEx, null, false, null);
                            return;
                        }
                        finally
                        {
                            // The Presentations collection is released after every attempt,
                            // whether or not the open succeeded.
                            if (presentations != null) Marshal.ReleaseComObject(presentations);
                        }
                    }

                    if (!opened) return;

                    // record what the library actually opened as - the only way to tell
                    // a read-only/protected file apart from a plain sharing problem
                    LogLibraryOpenDiagnostics();

                    // clear any read-only flag on the (non-persisted) in-memory document so
                    // CopyFromSlide/paste work; the on-disk file is untouched
                    ClearDocumentReadOnly();

                    // grab all the slides
                    var slides = _library.Slides;
                    
                    // With no slides, no items are created and _items stays null.
                    if (slides.Count > 0)
                    {
                        // create a list of slides
                        var slidesList = slides.Cast<Slide>().ToList();

                        // get the page setup
                        var pageSetup = _library.PageSetup;
                        // The size is read once and passed to every item, because all slides in
                        // one presentation share the same page setup.
                        var slideSize = new SizeF(pageSetup.SlideWidth, pageSetup.SlideHeight);
                        Marshal.ReleaseComObject(pageSetup);

                        // for each slide
                        _items = slidesList.Select(x => new PlayEditorDrawingsItem(this, _application, x, slideSize)).ToList();
                    }

                    // Only the collection wrapper is released; the Slide objects in slidesList
                    // stay referenced by their items.
                    Marshal.ReleaseComObject(slides);
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including the STA check, ends up here and leaves _items null.
                ServiceRegistry.MessageService.HandleException("Error loading PowerPoint Drawings Library " + _libraryFilename + ".", ex, null, false, null);
            }
        }

        /// <summary>
        /// Callers get NotSupportedException, because this library offers no point-to-inch
        /// conversion.
        /// </summary>
        float IPlayEditorLibrary.ToInches(double asPoints)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
