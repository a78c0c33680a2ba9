/*
 * Lists the PowerPoint template files in a library's folder and wraps each one in a
 * PowerPointTemplateItem; the interface member forwards to a static method, so callers can use
 * either.
 */
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Playbook.TemplateItem;
using MileNor.Playbook.Core.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Playbook.Core.Template
{
    public class PowerPointTemplateService: ITemplateService
    {
        IEnumerable<ITemplateItem> ITemplateService.GetLibraryTemplateItems(JALRITECLibrary library)
        {
            return GetLibraryTemplateItems(library);
        }

        public static IEnumerable<ITemplateItem> GetLibraryTemplateItems(JALRITECLibrary library)
        {
            // Select is deferred, so new items are built every time the result is enumerated.
            // TopDirectoryOnly leaves files in subfolders out.
            var templateList = FileHelper.GetFiles(library.Path, ".pptx", SearchOption.TopDirectoryOnly).Select(x => new PowerPointTemplateItem(x));
            return templateList;
        }
    }
}
