namespace MileNor.Core.Models.Export
{
    /// <summary>
    /// Saved choices of the export dialogs: what is exported (page or file), its type and slide
    /// size, the folder and the template of a transposed export.
    /// </summary>
    public class ExportSettings
    {
        public string ExportFolder { get; set; }
        public string PageFile { get; set; } = "slide";
        public string FileType { get; set; } = "pptx";
        public string SlideSize { get; set; } = "standard";
        public bool ExportTemplate { get; set; }
        public string SelectedTemplate { get; set; }
        public bool FlipLos { get; set; }
        public bool UseNotes { get; set; }
        public bool NumberPrefix { get; set; }
    }

    /// <summary>
    /// Saved choices of the Export to Excel dialog: which columns are written and the last folder.
    /// </summary>
    public class ExportToExcelSettings
    {
        public bool IncludeName { get; set; }
        public bool IncludeTitle { get; set; }
        public bool IncludeFileName { get; set; }
        public bool IncludeFullPath { get; set; }
        public string LastFolder { get; set; }
    }
}
