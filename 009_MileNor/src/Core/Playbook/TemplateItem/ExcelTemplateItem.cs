using MileNor.Core.Helpers;
using MileNor.Core.Models;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace MileNor.Core.Playbook.TemplateItem
{
    /// <summary>
    /// An Excel workbook used as a script template by the scout export. It has no rendered
    /// thumbnail.
    /// </summary>
    public class ExcelTemplateItem : LocalTemplateItem
    {
        public override int ImageIndex => 1;

        public ExcelTemplateItem(string filePath) : base(filePath)
        {
        }

        /// <summary>
        /// The .xlsx files in the library's top folder, read again on every enumeration.
        /// </summary>
        public static IEnumerable<ExcelTemplateItem> LoadTemplates(JALRITECLibrary library)
        {
            return FileHelper.GetFiles(library.Path, ".xlsx", SearchOption.TopDirectoryOnly).Select(x => new ExcelTemplateItem(x));
        }

        protected override Image GetThumbnail()
        {
            return _thumbnail;
        }
    }
}
