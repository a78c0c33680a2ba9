using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using System;
using System.Runtime.InteropServices;
using MileNor.Core;

namespace MileNor.Playbook.Core.LibraryItems
{
    /// <summary>
    /// Owns the Visio insert-session resources (host application, active document,
    /// a scratch page that receives master drops, screen updating and undo).
    /// Ambient scopes nest on a thread: the newest one is current and restores its
    /// predecessor on dispose; item scopes attach to the ambient scope when present.
    /// </summary>
    public sealed class VisioFlipScope : IDisposable
    {
        // The ambient scope for the current thread; nesting is the _previous chain.
        [ThreadStatic]
        private static VisioFlipScope _current;

        /// <summary>
        /// Not thread-static, so the environment line is written once per process, not once per
        /// thread.
        /// </summary>
        private static bool _environmentLogged;

        private readonly VisioFlipScope _previous;
        private readonly bool _isAmbient;

        private bool _ownsApplication;
        private bool _ownsDocument;
        private bool _hostResolved;

        private Microsoft.Office.Interop.Visio.Application _application;
        private Microsoft.Office.Interop.Visio.Document _activeDocument;
        private Microsoft.Office.Interop.Visio.Pages _pages;
        private Microsoft.Office.Interop.Visio.Page _tempPage;
        private Microsoft.Office.Interop.Visio.Window _window;
        private Microsoft.Office.Interop.Visio.Page _restorePage;

        /// <summary>
        /// -1 means "not captured"; Dispose only writes ScreenUpdating back when a value was
        /// actually read.
        /// </summary>
        private short _screenUpdating = -1;
        private bool _undoEnabled = true;
        private bool _disposed;

        /// <summary>
        /// Scope covering one item insert. Attaches to the ambient scope when one
        /// exists; otherwise a standalone scope is created that the caller owns.
        /// </summary>
        internal static VisioFlipScope BeginItem(out bool ownsScope)
        {
            // Attaching to an ambient scope hands back the shared session, so the caller must not
            // dispose it; ownsScope tells it which case applies.
            var ambient = _current;
            if (ambient != null)
            {
                ownsScope = false;
                return ambient;
            }

            ownsScope = true;
            // A standalone scope does not become current, so nested item scopes on this thread
            // will not attach to it.
            return new VisioFlipScope(isAmbient: false, application: null);
        }

        public static VisioFlipScope Current => _current;

        /// <summary>
        /// Bind an explicit host application. The caller keeps owning the application
        /// and document lifetimes; the scope only adds the scratch page and its cleanup.
        /// </summary>
        public static VisioFlipScope Begin(Microsoft.Office.Interop.Visio.Application application)
        {
            return new VisioFlipScope(isAmbient: true, application: application);
        }

        /// <summary>
        /// Host-agnostic scope — the application is resolved lazily, on first use,
        /// through IOfficeApplicationService.
        /// </summary>
        public static VisioFlipScope Begin()
        {
            return new VisioFlipScope(isAmbient: true, application: null);
        }

        /// <summary>
        /// One line of environment context per process, at the first scope.
        /// </summary>
        private static void LogEnvironmentOnce()
        {
            // The flag is set before logging and failures are swallowed, so a failing summary is
            // never retried.
            if (_environmentLogged) return;
            _environmentLogged = true;
            try
            {
                var summary = DisplayEnvironmentHelper.GetSummary();
                if (DisplayEnvironmentHelper.HasIndirectDisplayRisk())
                    ServiceRegistry.AddInLogService?.AddWarning($"flip:environment (indirect display driver present outside a Remote Desktop session — Office keeps hardware rendering enabled here, a known Visio crash configuration) {summary}");
                else
                    ServiceRegistry.AddInLogService?.AddInformation($"flip:environment {summary}");
            }
            catch { }
        }

        /// <summary>True when the scope holds (or, host-agnostic, can resolve) an open Visio document.</summary>
        public bool IsActive => !_hostResolved || _activeDocument != null;

        /// <summary>Masters that fell back to the unflipped path during this scope (diagnostics).</summary>
        public int UnflippedFallbackCount { get; private set; }

        private VisioFlipScope(bool isAmbient, Microsoft.Office.Interop.Visio.Application application)
        {
            _isAmbient = isAmbient;

            LogEnvironmentOnce();

            if (application != null)
            {
                _application = application;
                _ownsApplication = false;
                _hostResolved = true;

                // A passed-in application with no active document leaves the scope inactive; it
                // never opens a document for a caller-owned host.
                if (!VisioDocumentExtensions.TryGetActiveDocument(application, out _activeDocument))
                    _activeDocument = null;

                CaptureApplicationState();
            }

            if (isAmbient)
            {
                // Pushing onto the thread's chain: Dispose restores _previous only if this scope
                // is still current, so scopes must be disposed in reverse order.
                _previous = _current;
                _current = this;
            }
        }

        /// <summary>
        /// Resolve the Visio host on first use through the office application service,
        /// opening a new document when none is active.
        /// </summary>
        private bool EnsureHost()
        {
            // Resolution is attempted once; a failed first attempt makes every later call return
            // false without retrying.
            if (_hostResolved) return _activeDocument != null;
            _hostResolved = true;

            var officeApp = ServiceRegistry.Get<IOfficeApplicationService>();
            if (officeApp == null) return false;

            if (!officeApp.TryGetVisioApp(out _application))
            {
                _application = null;
                return false;
            }
            _ownsApplication = true;

            if (!_application.TryGetActiveDocument(out _activeDocument))
            {
                // A document opened here is owned and is closed unsaved on Dispose.
                if (officeApp.TryOpenNewDocument(false, true, out _activeDocument))
                    _ownsDocument = true;
                else
                    _activeDocument = null;
            }

            CaptureApplicationState();
            return _activeDocument != null;
        }

        /// <summary>
        /// Capture the active page for restoration and silence the session (screen
        /// updating off, undo disabled); both are restored on dispose.
        /// </summary>
        private void CaptureApplicationState()
        {
            if (_activeDocument == null || _application == null) return;

            // A freshly opened document has no user page worth returning to, so window capture is
            // skipped for it.
            if (!_ownsDocument)
            {
                try
                {
                    _window = _application.ActiveWindow;
                    if (_window != null) _restorePage = _window.Page as Page;
                }
                catch { _window = null; _restorePage = null; }
            }

            try
            {
                // The originals are read before being overwritten; if a read throws, later
                // settings are skipped and the defaults (-1, true) are what Dispose restores.
                _screenUpdating = _application.ScreenUpdating;
                _application.ScreenUpdating = 0;
                _undoEnabled = _application.UndoEnabled;
                _application.UndoEnabled = false;
            }
            catch { }
        }

        public void RecordUnflippedFallback() => UnflippedFallbackCount++;

        /// <summary>Return the captured window to the page that was active when the scope began.</summary>
        internal void RestoreWindowPage()
        {
            if (_window == null || _restorePage == null) return;
            try { _window.Page = _restorePage; } catch { }
        }

        /// <summary>
        /// Empty the shared scratch page, creating it on first use. If the scratch
        /// cannot be cleared it is deleted and recreated instead.
        /// </summary>
        internal bool TryGetEmptyTempPage(out Page page)
        {
            page = null;
            if (!EnsureHost()) return false;

            try
            {
                // The scratch page is created lazily and reused across inserts, so each insert
                // starts from an emptied page rather than a new one.
                if (_pages == null) _pages = _activeDocument.Pages;

                if (_tempPage == null)
                {
                    _tempPage = _pages.Add();
                }
                else if (!TryClearTempPage())
                {
                    DeleteTempPage();
                    // A page that cannot be cleared is replaced, so callers never receive a
                    // scratch page with leftovers.
                    _tempPage = _pages.Add();
                }

                page = _tempPage;
                // Any COM failure yields false with page null rather than an exception.
                return page != null;
            }
            catch
            {
                page = null;
                return false;
            }
        }

        /// <summary>
        /// Delete everything on the scratch. Returns false when the selection fails —
        /// the caller falls back to delete-and-recreate.
        /// </summary>
        private bool TryClearTempPage()
        {
            Selection selection = null;
            try
            {
                selection = _tempPage.CreateSelection(
                    VisSelectionTypes.visSelTypeAll,
                    VisSelectMode.visSelModeSkipSuper,
                    Type.Missing);

                // Deleting an empty selection is skipped, avoiding a call on nothing.
                if (selection.Count > 0)
                {
                    selection.Delete();
                }

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // The selection is released even when Delete throws, so no COM reference lingers.
                if (selection != null) Marshal.ReleaseComObject(selection);
            }
        }

        private void DeleteTempPage()
        {
            if (_tempPage == null) return;
            try { _tempPage.Delete(1); } catch { }
            // Release runs even when Delete fails, and the field is cleared so a later call is a
            // no-op.
            Marshal.ReleaseComObject(_tempPage);
            _tempPage = null;
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;

            // Only restore the predecessor when this scope is the current one; a scope disposed
            // out of order leaves the chain untouched.
            if (_isAmbient && ReferenceEquals(_current, this))
            {
                _current = _previous;
            }

            DeleteTempPage();

            if (_pages != null)
            {
                Marshal.ReleaseComObject(_pages);
                _pages = null;
            }

            if (_activeDocument != null)
            {
                // A document the scope opened itself is closed without saving.
                if (_ownsDocument)
                {
                    // Marking the document saved before Close stops Visio from prompting to save
                    // the scratch work.
                    try { _activeDocument.Saved = true; } catch { }
                    try { _activeDocument.Close(); } catch { }
                }
                try { Marshal.ReleaseComObject(_activeDocument); } catch { }
                _activeDocument = null;
            }

            if (_window != null)
            {
                if (_restorePage != null)
                {
                    // The window is returned to the user's page before state is restored, since
                    // the scratch page may have become active.
                    try { _window.Page = _restorePage; } catch { }
                    Marshal.ReleaseComObject(_restorePage);
                    _restorePage = null;
                }
                Marshal.ReleaseComObject(_window);
                _window = null;
            }

            if (_application != null)
            {
                // Restore the application's session state captured at the start.
                try
                {
                    _application.UndoEnabled = _undoEnabled;
                    if (_screenUpdating >= 0) _application.ScreenUpdating = _screenUpdating;
                }
                catch { }

                // An application the scope resolved itself is released when idle;
                // a host passed in by the caller is left alone.
                if (_ownsApplication)
                {
                    // Only an application this scope resolved is offered for quitting, and only if
                    // it is idle; a caller's host is never quit.
                    try { ServiceRegistry.Get<IOfficeApplicationService>()?.QuitVisioAppIfIdle(); }
                    catch { }
                }

                _application = null;
            }
        }
    }
}
