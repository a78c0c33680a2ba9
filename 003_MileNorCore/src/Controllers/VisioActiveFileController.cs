/*
 * Reports the active Visio document's path, name and page count, and the active page's size,
 * through IActiveFileController. Each member obtains the COM object it needs, reads one value and
 * releases that object in a finally block, so nothing is held between calls. Without an active
 * document the path, name and count are null; without an active page the size falls back to a
 * fixed default.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;

namespace MileNor.Core.Controllers
{
    using Pages = Microsoft.Office.Interop.Visio.Pages;
    public class VisioActiveFileController : IActiveFileController
    {
        private readonly IVApplication _app;

        public VisioActiveFileController(IVApplication application)
        {
            // A null application is rejected here, so later members never test it.
            _app = application ?? throw new ArgumentNullException(nameof(application));
        }

        // Explicit version
        string IActiveFileController.FullName => FullName;
        /// <summary>
        /// Built on the private FullName below; a null path yields a null name.
        /// </summary>
        string IActiveFileController.Name => Path.GetFileNameWithoutExtension(FullName);
        int? IActiveFileController.Count
        {
            get
            {
                Document doc = null;
                Pages pages = null;

                try
                {
                    if (_app.TryGetActiveDocument(out doc))
                    {
                        pages = doc.Pages;
                        if (pages != null)
                        {
                            return pages.Count;
                        }
                    }
                    return null;
                }
                finally
                {
                    // The pages collection is released before its owning document.
                    if (pages != null) Marshal.ReleaseComObject(pages);
                    if (doc != null) Marshal.ReleaseComObject(doc);
                }
            }
        }
        SizeF IActiveFileController.Size
        {
            get
            {
                Page page;
                if (_app.TryGetActivePage(out page))
                {
                    try
                    {
                        // Size is taken from the active page, not the document, so it reflects
                        // that page alone.
                        return page.GetPointSizeF();
                    }
                    finally
                    {
                        if (page != null)
                            Marshal.ReleaseComObject(page);
                    }
                }
                else
                {
                    // Default size used when no page is active.
                    return new SizeF(940, 540);
                }
            }
        }

        private string FullName
        {
            get
            {
                Document doc = null;
                try
                {
                    if (_app.TryGetActiveDocument(out doc))
                    {
                        return doc.FullName;
                    }
                    return null;
                }
                finally
                {
                    if (doc != null) Marshal.ReleaseComObject(doc);
                }
            }
        }
    }
}
