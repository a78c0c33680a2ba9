/*
 * Writes a value onto the first slide of a PowerPoint file through an injected PowerPoint
 * application, then saves and closes the presentation. SetJsonTagForPage opens the file, steps
 * from presentation to slides to slide 1, stores the value as a JSON string and saves. Its finally
 * block releases each COM object in reverse order, closing the presentation before releasing it.
 */
using System;

using System.Text.Json;

using MileNor.Core.Extensions;
using Microsoft.Office.Interop.PowerPoint;
using System.Net.Http;
using System.Runtime.InteropServices;

namespace MileNor.Core.Services
{
    public class PowerPointOfficeFileService : OfficeFileService
    {
        private readonly _Application _app;

        public PowerPointOfficeFileService(_Application app)
        {
            _app = app ?? throw new ArgumentNullException(nameof(app), "PowerPoint application instance cannot be null.");
        }

        protected override void SetJsonTagForPage(string filename, string tagName, object value)
        {
            Presentation ppt = null;
            Slides slides = null;
            Slide slide = null;

            try
            {

                ppt = _app.OpenHiddenPresentation(filename, false);
                slides = ppt.Slides;
                // COM collections start at 1, so this is the first slide; if this or any later
                // step throws, Save is skipped but the finally block still closes and releases
                // what was obtained.
                slide = slides[1];
                var jsonValue = JsonSerializer.Serialize(value);
                slide.SetJsonTag(tagName, jsonValue);

                ppt.Save();
            }
            finally
            {

                if (slide != null) Marshal.ReleaseComObject(slide);
                if (slides != null) Marshal.ReleaseComObject(slides);
                if (ppt != null)
                {
                    ppt.Close();
                    Marshal.ReleaseComObject(ppt);
                }
            }
        }
    }

}
