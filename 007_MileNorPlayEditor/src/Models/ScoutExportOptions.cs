/*
 * Settable holder for scout export choices: whether to export a template and an Excel template,
 * their file names and template items, an export type, an optional library path, and four content
 * flags.
 */
using MileNor.Playbook.Core.Interfaces;

namespace MileNor.PlayEditor.Models
{
    public class ScoutExportOptions
    {
        public bool ExportTemplate { get; set; }

        public bool ExportExcelTemplate { get; set; }

        public string ExportTemplateFileName { get; set; }

        public string ExportExcelTemplateFileName { get; set; }

        public string ExportType { get; set; }

        public ITemplateItem TemplateItem { get; set; }

        public ITemplateItem ExcelTemplateItem { get; set; }

        public bool ExportToLibrary { get; set; }

        public string LibraryPath { get; set; }

        public bool UseNotes { get; set; }

        public bool UseNumber { get; set; }

        public bool FlipLos { get; set; }

        public bool TabForPeriod { get; set; }
    }
}
