using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Core.Playbook.TemplateItem;
using MileNor.Playbook.Core.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Playbook.Core.Template
{
    /// <summary>
    /// Serves .vsdx files from a library's top folder as template items (the Visio side of
    /// PowerPointTemplateService).
    /// </summary>
    public class VisioTemplateService : ITemplateService
    {
        IEnumerable<ITemplateItem> ITemplateService.GetLibraryTemplateItems(JALRITECLibrary library)
        {
            return GetLibraryTemplateItems(library);
        }

        public static IEnumerable<ITemplateItem> GetLibraryTemplateItems(JALRITECLibrary library)
        {
            return FileHelper.GetFiles(library.Path, ".vsdx", SearchOption.TopDirectoryOnly).Select(x => new VisioTemplateItem(x));
        }
    }
}
