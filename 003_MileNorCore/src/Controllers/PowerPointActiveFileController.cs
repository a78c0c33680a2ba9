/*
 * Reports the active PowerPoint presentation's path, name, slide count and slide size through
 * IActiveFileController. Each member looks up the active presentation afresh, reads one value and
 * releases the COM objects it obtained, so no presentation reference is kept between calls. When
 * no presentation is active, the path, name and count come back null and the size falls back to a
 * fixed default.
 */
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;

namespace MileNor.Core.Controllers
{
    public class PowerPointActiveFileController : IActiveFileController
    {
        private readonly _Application _app;

        /// <summary>
        /// Rejects a null application at construction, so the members below can use it without
        /// checks.
        /// </summary>
        public PowerPointActiveFileController(_Application app)
        {
            _app = app ?? throw new ArgumentNullException(
                nameof(app),
                "PowerPoint application instance cannot be null.");
        }

        private string FullName
        {
            get
            {
                Presentation pres = null;
                try
                {
                    if (_app.TryGetActivePresentation(out pres))
                    {
                        return pres.FullName;
                    }
                    return null;
                }
                finally
                {
                    // Releasing in finally frees the presentation reference even if reading
                    // FullName throws.
                    if (pres != null) Marshal.ReleaseComObject(pres);
                }
            }
        }

        // Explicit version
        string IActiveFileController.FullName => FullName;
        /// <summary>
        /// Strips folder and extension from the full path, e.g. C:\Decks\Plan.pptx gives Plan; a
        /// null path gives a null name.
        /// </summary>
        string IActiveFileController.Name => Path.GetFileNameWithoutExtension(FullName);
        int? IActiveFileController.Count
        {
            get
            {
                Presentation pres = null;
                Slides slides = null;
                try
                {
                    if (_app.TryGetActivePresentation(out pres))
                    {
                        slides = pres.Slides;
                        if (slides != null)
                        {
                            return slides.Count;
                        }
                    }
                    return null;
                }
                finally
                {
                    // Slides is released before the presentation it came from.
                    if (slides != null) Marshal.ReleaseComObject(slides);
                    if (pres != null) Marshal.ReleaseComObject(pres);
                }
            }
        }
        SizeF IActiveFileController.Size
        {
            get
            {
                Presentation pres;
                if (_app.TryGetActivePresentation(out pres))
                {
                    try
                    {
                        var setup = pres.PageSetup;
                        // Slide width and height are returned as read from page setup, without
                        // conversion.
                        return new SizeF(setup.SlideWidth, setup.SlideHeight);
                    }
                    finally
                    {
                        // release just this presentation
                        Marshal.ReleaseComObject(pres);
                    }
                }

                // fallback default
                return new SizeF(960, 540);
            }
        }

    }
}
