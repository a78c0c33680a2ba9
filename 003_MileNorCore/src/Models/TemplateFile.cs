using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Core.Models
{
    /// <summary>
    /// A page template file in the template folder; GetPageTemplates lists those that match the
    /// host's search filter (the template controller's TemplateSearchFilter, e.g. "*.vsd*").
    /// </summary>
    public class TemplateFile
    {
        public TemplateFile(string filename)
        {
            Filename = filename;
        }

        public string Filename { get; }

        public static IEnumerable<TemplateFile> GetPageTemplates(string templatePath, string searchFilter)
        {
            return Directory.GetFiles(templatePath, searchFilter)
                .OrderBy(x => x)
                .Select(x => new TemplateFile(x))
                .ToList();
        }
    }
}
