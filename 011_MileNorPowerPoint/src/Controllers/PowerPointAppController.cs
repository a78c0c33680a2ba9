/*
 * Exposes a PowerPoint application and an optional Visio application through IAppController, with
 * every member implemented explicitly so callers reach them only through the interface. The Visio
 * object is kept untyped, and its active document and document collection are read by testing on
 * each call whether it is an invisible Visio instance or a visible Visio application. Disposal
 * only records that it happened and releases neither application object.
 */
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Models;
using MileNor.PowerPoint.Models;

namespace MileNor.PowerPoint.Controllers
{
    using Visio = Microsoft.Office.Interop.Visio;
    internal class PowerPointAppController : IAppController, System.IDisposable
    {
        private bool disposedValue;

        /// <summary>
        /// Typed as object so it can hold either Visio interface; it stays null when the
        /// constructor's optional argument is omitted.
        /// </summary>
        private object visApp;
        private _Application pptApp;

        internal PowerPointAppController(_Application powerPointApp, object visioApp = null)
        {
            pptApp = powerPointApp;
            visApp = visioApp;
        }

        Visio.Document IAppController.ActiveDocument
        {
            get
            {
                Visio.Document documents = null;

                // The invisible interface is tested first; when visApp is null or matches neither
                // interface, the property returns null.
                if (visApp is Visio.IVInvisibleApp)
                {
                    Visio.IVInvisibleApp visioApp = visApp as Visio.IVInvisibleApp;
                    documents = visioApp.ActiveDocument;
                }
                else if (visApp is Visio.IVApplication)
                {
                    Visio.IVApplication visioApp = visApp as Visio.IVApplication;
                    documents = visioApp.ActiveDocument;
                }

                return documents;
            }
        }

        Visio.Documents IAppController.Documents
        {
            get
            {
                Visio.Documents documents = null;

                // Uses the same two-way test as ActiveDocument, so an unrecognized or missing
                // Visio object also gives null here.
                if (visApp is Visio.IVInvisibleApp)
                {
                    Visio.IVInvisibleApp visioApp = visApp as Visio.IVInvisibleApp;
                    documents = visioApp.Documents;
                }
                else if (visApp is Visio.IVApplication)
                {
                    Visio.IVApplication visioApp = visApp as Visio.IVApplication;
                    documents = visioApp.Documents;
                }

                return documents;
            }
        }

        _Application IAppController.PowerPointApp
        {
            get { return pptApp; }
        }

        object IAppController.VisioApp
        {
            get { return visApp; }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag turns every call after the first into a no-op.
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }

        void System.IDisposable.Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
