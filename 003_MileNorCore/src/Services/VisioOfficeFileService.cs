/*
 * Stores a value as a user property on the first page of a Visio document through an injected
 * Visio application, then saves the document. SetJsonTagForPage opens the file, takes its pages
 * and page 1, sets the property and saves. Its finally block releases page, pages and document in
 * reverse order, closing the document before releasing it.
 */
using System;
using MileNor.Core.Extensions;
using Microsoft.Office.Interop.Visio;
using System.Runtime.InteropServices;
using IVApplication = Microsoft.Office.Interop.Visio.IVApplication;

namespace MileNor.Core.Services
{
    using Pages = Microsoft.Office.Interop.Visio.Pages;
    public class VisioOfficeFileService : OfficeFileService
    {
        private readonly IVApplication _app;

        public VisioOfficeFileService(IVApplication application)
        {
            _app = application ?? throw new ArgumentNullException(nameof(application));
        }

        protected override void SetJsonTagForPage(string filename, string tagName, object value)
        {
            Document doc = null;
            Pages pages = null;
            Page page = null;

            try
            {
                doc = _app.OpenDocument(filename, false, false);
                pages = doc.Pages;
                page = pages[1];
                // Unlike the PowerPoint service, the value is passed through as-is rather than
                // serialized to JSON first.
                page.SetUserProperty(tagName, value);

                doc.Save();
            }
            finally
            {
                if(page !=null)Marshal.ReleaseComObject(page);
                if (pages != null) Marshal.ReleaseComObject(pages);
                // A null document means opening failed, so there is nothing to close; otherwise it
                // is closed even when Save was skipped by an exception.
                if (doc != null)
                {
                    doc.Close();
                    Marshal.ReleaseComObject(doc);
                }
            }
        }
    }
}
