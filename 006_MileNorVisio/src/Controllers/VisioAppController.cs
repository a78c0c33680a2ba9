/*
 * Wraps a Visio application object for the IAppController interface and, when the PowerPoint
 * ProgId is reported installed, also starts a PowerPoint instance through COM. The document
 * getters read from whichever Visio interface the stored object implements. Dispose is the only
 * place that touches the PowerPoint instance again: it hands its window handle to
 * ApplicationHelper.CloseApplicationByHwnd and releases the COM reference. The Visio object is
 * never released here, so its lifetime stays with whoever passed it in.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using System;
using System.Runtime.InteropServices;

namespace MileNor.Visio.Controllers
{
    public class VisioAppController : IDisposable, IAppController
    {
        bool disposedValue;
        readonly IVApplication visApp = null;
        Microsoft.Office.Interop.PowerPoint.Application pptApp = null;

        internal VisioAppController(IVApplication application)
        {
            this.visApp = application;
            // When this check fails, pptApp is never created and PowerPointApp returns null, so
            // callers must handle a missing PowerPoint.
            if(ApplicationHelper.IsOfficeAppInstalledByProgId("Powerpoint.Application"))
            {
                IntializePPTApp();
            }
        }

        private void IntializePPTApp()
        {
            // Creates the COM object from a fixed CLSID rather than a ProgId and casts it to the
            // PowerPoint Application interface.
            this.pptApp = (Microsoft.Office.Interop.PowerPoint.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B")));
        }

        Document IAppController.ActiveDocument
        {
            get
            {
                Document visDoc = null;
                // The invisible-app interface is tested first. A null visApp fails both tests, so
                // the getter returns null.
                if (this.visApp is IVInvisibleApp)
                {
                    var visAppInv = this.visApp as IVInvisibleApp;
                    visDoc = visAppInv.ActiveDocument;
                }
                else if (this.visApp != null)
                {
                    var visAppVisible = this.visApp as IVApplication;
                    visDoc = visAppVisible.ActiveDocument;
                }
                return visDoc;
            }
        }
        Documents IAppController.Documents
        {
            get
            {
                Documents visDocs = null;
                if (this.visApp is IVInvisibleApp)
                {
                    var visAppInv = this.visApp as IVInvisibleApp;
                    visDocs = visAppInv.Documents;
                }
                else if (this.visApp != null)
                {
                    var visAppVisible = this.visApp as IVApplication;
                    visDocs = visAppVisible.Documents;
                }
                return visDocs;
            }
        }
        Microsoft.Office.Interop.PowerPoint._Application IAppController.PowerPointApp
        {
            get
            {
                return this.pptApp;
            }
        }
        object IAppController.VisioApp
        {
            get
            {
                return this.visApp;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }
                // PowerPoint is closed by window handle before its proxy is released, and the
                // field is cleared so a second pass skips it. disposedValue makes repeated Dispose
                // calls do nothing.
                if(pptApp != null)
                {
                    IntPtr hwnd = new IntPtr(pptApp.HWND);
                    ApplicationHelper.CloseApplicationByHwnd(hwnd);
                    Marshal.ReleaseComObject(pptApp);
                    pptApp = null;
                }
                disposedValue = true;
            }
        }

        void IDisposable.Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
