/*
 * Presents a drawings library file as a list of items, one for each page. On the first call to
 * Items or LoadLibrary, the file is copied to a temporary folder under a random name. That copy is
 * then opened read-only and hidden in the running Visio application, so the library file itself is
 * never opened. Items keep a reference back to the library and call MarkAsSaved after adding
 * content. CloseLibrary releases every item, closes and releases the document and deletes the
 * temporary copy, and ReloadLibrary closes and swaps settings so the next access loads the new
 * file.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.PlayEditor.Interfaces;
using MileNor.PlayEditor.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using MileNor.Core;

namespace MileNor.PlayEditor.Office.Visio
{
    internal class PlayEditorDrawingsLibrary : IPlayEditorLibrary
    {
        private readonly Microsoft.Office.Interop.Visio.Application _application;
        private string _libraryFilename;
        private string _libraryFilenameCopy;
        private string _name;
        private int _zOrder;
        private string _alignment;
        /// <summary>
        /// Null until loading succeeds. If loading stops before the document opens, the next access
        /// tries again; if the opened document has no pages, the list stays null.
        /// </summary>
        private IEnumerable<PlayEditorDrawingsItem> _items;
        private Document _library;

        internal PlayEditorDrawingsLibrary(Microsoft.Office.Interop.Visio.Application application, PlayEditorLibrarySettings library)
        {
            _application = application;
            _name = library.Name;
            _libraryFilename = library.FileName;
            _zOrder = library.ZOrder;
            _alignment = library.Alignment;
        }
        
        string IPlayEditorLibrary.Filename => _libraryFilename;
        public string Name => _name;
        int IPlayEditorLibrary.ZOrder => _zOrder;
        public string Alignment => _alignment;
        string IPlayEditorLibrary.LibraryType => "DrawingLibrary";
        void IPlayEditorLibrary.SetZOrder(int zOrder)
        {
            _zOrder = zOrder;
        }

        /// <summary>
        /// Called by items at the end of Add so the copy-and-paste changes do not leave the hidden
        /// document marked as modified.
        /// </summary>
        internal void MarkAsSaved()
        {
            if (_library != null)
            {
                _library.Saved = true;
            }
        }

        IEnumerable<IPlayEditorItem> IPlayEditorLibrary.Items
        {
            get
            {
                LoadLibraryInternal();
                return _items;
            }
        }

        void IPlayEditorLibrary.LoadLibrary()
        {
            LoadLibraryInternal();
        }

        private void LoadLibraryInternal()
        {
            if (_items == null)
            {
                initializePages();
            }
        }

        /// <summary>
        /// Loading is not done here; the next call to Items or LoadLibrary opens the file named in
        /// the new settings.
        /// </summary>
        void IPlayEditorLibrary.ReloadLibrary(PlayEditorLibrarySettings settings)
        {
            CloseLibrary();
            _name = settings.Name;
            _libraryFilename = settings.FileName;
            _zOrder = settings.ZOrder;
            _alignment = settings.Alignment;
        }

        void IPlayEditorLibrary.CloseLibrary()
        {
            CloseLibrary();
        }

        /// <summary>
        /// Only the settings are copied, so the clone opens its own temporary copy when first
        /// loaded.
        /// </summary>
        IPlayEditorLibrary IPlayEditorLibrary.Clone()
        {
            return new PlayEditorDrawingsLibrary(_application, new PlayEditorLibrarySettings { Name = _name, FileName = _libraryFilename, ZOrder = _zOrder, Alignment = _alignment });
        }

        /// <summary>
        /// Items are released before the document is closed. Saved is forced to true before Close,
        /// and the temporary copy is deleted only after the document is released.
        /// </summary>
        private void CloseLibrary()
        {
            if (_items != null)
            {
                foreach (IPlayEditorItem item in _items)
                {
                    item.Release();
                }
                _items = null;
            }

            if (_library != null)
            {
                if (_library.Saved == false) _library.Saved = true;
                _library.Close();
                Marshal.ReleaseComObject(_library);
                _library = null;
                if (File.Exists(_libraryFilenameCopy)) File.Delete(_libraryFilenameCopy);
            }
        }

        private void initializePages()
        {
            try
            {
                // Visio COM calls here must run on a single-threaded apartment, so any other
                // thread fails at once and the message service reports it.
                ApartmentState apt = Thread.CurrentThread.GetApartmentState();
                if (apt != ApartmentState.STA)
                {
                    throw new InvalidOperationException(
                        $"initializePages must run on an STA thread. Current: {apt} (ThreadId={Thread.CurrentThread.ManagedThreadId})");
                }

                Microsoft.Office.Interop.Visio.Pages? pages = null;

                if (_library == null)
                {
                    // make a copy of the library and open as read-only
                    string tempPath = Path.Combine(Path.GetTempPath(), "JALRITECPlayEditorDrawingsLibrary");
                    if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);

                    // When the file cannot be made ready, the helper's reason is shown as a
                    // warning and _library stays null, so a later access retries.
                    if (!OneDriveHelper.TryEnsureLibraryFileReady(_libraryFilename, out string resolvedLibraryFilename, out string readinessFailureReason))
                    {
                        ServiceRegistry.MessageService.HandleWarning(readinessFailureReason, null, false);
                        return;
                    }

                    string extension = Path.GetExtension(resolvedLibraryFilename);

                    // Example: "Plays.vsdx" becomes "Plays_" plus the first 8 hex characters of a
                    // new GUID plus ".vsdx", which keeps concurrent copies from clashing.
                    string randomName = Path.GetFileNameWithoutExtension(resolvedLibraryFilename)
                                        + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) 
                                        + extension;
                    _libraryFilenameCopy = Path.Combine(tempPath, randomName);

                    if (!OneDriveHelper.TryCopyLocalFile(
                        resolvedLibraryFilename,
                        _libraryFilenameCopy,
                        out string copyFailureReason))
                    {
                        ServiceRegistry.MessageService.HandleWarning(copyFailureReason, null, false);
                        return;
                    }

                    _library = _application.OpenDocument(_libraryFilenameCopy, readOnly: true, visible: false);

                    try
                    {
                        pages = _library.Pages;
                        if (pages.Count > 0)
                        {
                            List<Page> pageList = pages.Cast<Page>().ToList();
                            // ToList builds the items once, each with its page's size, so repeated
                            // Items calls return the same objects.
                            _items = pageList.Select(x => new PlayEditorDrawingsItem(this, _application, x, x.GetSize())).ToList();
                        }
                    }
                    finally
                    {
                        if (pages != null) Marshal.ReleaseComObject(pages);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"Error loading Visio Drawings Library {_libraryFilename}.", ex);
            }
        }

        float IPlayEditorLibrary.ToInches(double asPoints)
        {
            throw new NotImplementedException();
        }
    }
}
