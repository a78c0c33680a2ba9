/*
 * Writes a named JSON tag onto a page of a PowerPoint or Visio file by handing the work to the
 * running Office application chosen by the file's extension, then reports the file as changed to
 * PlayIndexChanges. Only .pptx and .vsdx are accepted, compared without regard to case, so
 * "Deck.PPTX" goes to PowerPoint; any other extension throws NotSupportedException.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Extensions;
using MileNor.Core.Indexing;
using MileNor.Core.Interfaces;
using System;
using System.IO;

namespace MileNor.Core.Services
{
    public class OfficeFileService : IOfficeFileService
    {
        /// <summary>
        /// Explicit interface entry point that forwards to the protected virtual method, which
        /// subclasses can override.
        /// </summary>
        void IOfficeFileService.SetJsonTagForPage(string filename, string tagName, object value) => SetJsonTagForPage(filename, tagName, value);

        protected virtual void SetJsonTagForPage(string filename, string tagName, object value)
        {
            var fileExtension = Path.GetExtension(filename);

            if (".pptx".Equals(fileExtension, StringComparison.OrdinalIgnoreCase))
            {
                // Both the service lookup and the PowerPoint lookup must succeed; if either fails,
                // the method throws instead of going on to the update.
                if (!ServiceRegistry.TryGet<IOfficeApplicationService>(out var officeApplicationService)
                    || !officeApplicationService.TryGetPowerPointApp(out _Application app))
                {
                    throw new InvalidOperationException($"PowerPoint is not available to update '{filename}'.");
                }

                app.SetJsonTagForPage(filename, tagName, value);
                // Runs only after the tag update returns without throwing, so a failed update is
                // never reported as a file change.
                PlayIndexChanges.FileChanged(filename);
            }
            else if (".vsdx".Equals(fileExtension, StringComparison.OrdinalIgnoreCase))
            {
                if (!ServiceRegistry.TryGet<IOfficeApplicationService>(out var officeApplicationService)
                    || !officeApplicationService.TryGetVisioInvisibleApp(out InvisibleApp app))
                {
                    throw new InvalidOperationException($"Visio is not available to update '{filename}'.");
                }

                app.SetJsonTagForPage(filename, tagName, value);
                PlayIndexChanges.FileChanged(filename);
            }
            else
            {
                throw new NotSupportedException($"Cannot set page data on '{filename}', that file type is not supported.");
            }
        }
    }
}
