/*
 * Switches a Visio application into a rendering-optimized mode, caches the Basic Shapes stencil
 * masters and point-to-unit conversion factors, and puts the application settings back on
 * disposal. ApplyAppState stores the original settings only on its first call, then turns off
 * undo, screen updating, change display and events, and defers recalculation. OnDispose writes
 * those stored values back to the last application passed in. BeforeSave and AfterSave bracket a
 * save by lifting and then restoring deferred recalculation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;

namespace MileNor.Integrations.Core.Controllers
{
    public class VisioDrawingBatch : DrawingBatch
    {
        private IVApplication _app;
        private bool _stateCaptured;
        private bool _undoEnabled;
        private short _screenUpdating;
        private bool _showChanges;
        private short _deferRecalc;
        private short _eventsEnabled;

        /// <summary>Caches the Basic Shapes stencil so subsequent shape additions reuse the same master set.</summary>
        private Document _basicStencil;
        /// <summary>
        /// Set together with _basicStencil; ReleaseStencil clears both.
        /// </summary>
        private Masters _basicMasters;

        /// <summary>Captures the application's current state and applies temporary rendering-optimized settings.</summary>
        public void ApplyAppState(IVApplication app)
        {
            if (app == null) return;

            // Capturing only once keeps a repeated call from recording the already-optimized
            // values, which OnDispose would otherwise restore instead of the originals.
            if (!_stateCaptured)
            {
                _undoEnabled = app.UndoEnabled;
                _screenUpdating = app.ScreenUpdating;
                _showChanges = app.ShowChanges;
                _deferRecalc = app.DeferRecalc;
                _eventsEnabled = app.EventsEnabled;
                _stateCaptured = true;
            }

            // Only the latest application is kept, so OnDispose restores the stored values onto
            // this instance even if an earlier call supplied a different one.
            _app = app;
            app.UndoEnabled = false;
            app.ScreenUpdating = 0;       // False
            app.ShowChanges = false;
            app.DeferRecalc = 1;          // visTrue
            app.EventsEnabled = 0;        // visFalse
        }

        public void BeforeSave(IVApplication app)
        {
            try { app.DeferRecalc = 0; } catch { /* Application may not support this property */ } // Allow recalc before saving
        }

        public void AfterSave(IVApplication app)
        {
            try { app.DeferRecalc = 1; } catch { /* Application may not support this property */ } // Restore deferred recalc for render performance
        }

        /// <summary>Returns the cached 'Basic Shapes' master set, loading the stencil on first access.</summary>
        public Masters GetBasicMasters(Document drawingDocument)
        {
            if (_basicMasters != null)
            {
                try
                {
                    // Touch a property to verify the masters are still live (cheap probe).
                    _ = _basicStencil.Title;
                    return _basicMasters;
                }
                catch (COMException)
                {
                    ReleaseStencil();
                }
            }

            IVApplication app = null;
            try
            {
                app = drawingDocument.Application;
                // The stencil and its masters stay cached until ReleaseStencil closes and releases
                // them; the finally block releases only the application reference.
                _basicStencil = app.OpenDocument("Basic Shapes.vss", false, false);
                _basicMasters = _basicStencil.Masters;
                return _basicMasters;
            }
            finally
            {
                if (app != null) Marshal.ReleaseComObject(app);
            }
        }

        /// <summary>Returns the cached pt→unit conversion factor for the given document's application.</summary>
        public double GetPtFactor(Document document, string unit)
        {
            // Keys ignore case, so "MM" and "mm" share one entry. On a miss, ConvertResult
            // converts 1 pt into the unit once, and later calls skip that COM call. If the
            // conversion throws, nothing is cached.
            if (!_ptFactors.TryGetValue(unit, out var factor))
            {
                IVApplication app = null;
                try
                {
                    app = document.Application;
                    factor = (double)app.ConvertResult(1d, "pt", unit);
                }
                finally
                {
                    if (app != null) Marshal.ReleaseComObject(app);
                }
                _ptFactors[unit] = factor;
            }
            return factor;
        }

        private readonly Dictionary<string, double> _ptFactors
            = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);

        protected override void OnDispose()
        {
            ReleaseStencil();

            // Restores only after ApplyAppState has captured state. Each setter has its own try,
            // so one failure doesn't stop the remaining properties from being restored.
            if (_app != null && _stateCaptured)
            {
                try { _app.UndoEnabled = _undoEnabled; } catch { }
                try { _app.ScreenUpdating = _screenUpdating; } catch { }
                try { _app.ShowChanges = _showChanges; } catch { }
                try { _app.DeferRecalc = _deferRecalc; } catch { }
                try { _app.EventsEnabled = _eventsEnabled; } catch { }
            }
            _app = null;
        }

        private void ReleaseStencil()
        {
            if (_basicMasters != null)
            {
                // The masters collection is released before the stencil document that owns it is
                // closed.
                try { Marshal.ReleaseComObject(_basicMasters); } catch { }
                _basicMasters = null;
            }

            if (_basicStencil != null)
            {
                try { _basicStencil.Close(); } catch { }
                try { Marshal.ReleaseComObject(_basicStencil); } catch { }
                _basicStencil = null;
            }
        }
    }
}
