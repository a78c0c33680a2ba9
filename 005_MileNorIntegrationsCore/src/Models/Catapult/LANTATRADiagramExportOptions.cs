/*
 * Holds the diagram export settings as stored, and the options handed to an export run. The
 * settings keep the template as library and name strings and the range as text with an ExportAll
 * flag. The options instead carry a template object and an int array range.
 */
using MileNor.Core.Models.Settings;
using MileNor.Playbook.Core.Interfaces;

namespace MileNor.Integrations.Core.Models.Catapult
{
    public class LANTATRADiagramExportOptions
    {
        public string ExportFolder { get; set; }
        public string FileName { get; set; }
        public ITemplateItem TemplateItem { get; set; }
        public bool FlipLos { get; set; }
        public string FileType { get; set; }
        public string PageFile { get; set; }
        public int[] Range { get; set; }
        /// <summary>
        /// Any PageFile other than "single", including null or the settings default "slide", counts
        /// as per page.
        /// </summary>
        public bool IsPerPage => PageFile != "single";
        public string NameSource { get; set; }
        public string NameColumn { get; set; }
        public bool NumberPrefix { get; set; }
        public JALRITECColumnSet ColumnSet { get; set; }
        public string LantatraPlayIdKey { get; set; }
    }

    public class LANTATRADiagramExportSettings
    {
        /// <summary>
        /// Allowed NameSource values; the settings default "column" equals NameSourceColumn.
        /// </summary>
        public const string NameSourceAutoName = "autoname";
        public const string NameSourceColumn = "column";
        public const string NameSourceNotes = "notes";
        public string ExportFolder { get; set; }
        public string TemplateLibrary { get; set; }
        public string SelectedTemplate { get; set; }
        public bool FlipLos { get; set; } = false;
        public string FileType { get; set; } = "svg";
        public string PageFile { get; set; } = "slide";
        public string NameSource { get; set; } = "column";
        public string NameColumn { get; set; }
        public bool NumberPrefix { get; set; } = false;
        public bool ExportAll { get; set; } = true;
        public string RangeText { get; set; }
    }
}
