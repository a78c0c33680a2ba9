namespace MileNor.Core.Models.Export
{
    /// <summary>
    /// What the Export to Excel dialog hands its caller: the file read, the workbook written, the
    /// page numbers (null for all) and the columns to write.
    /// </summary>
    public class ExportToExcelOptions
    {
        public string SourceFile { get; set; }
        public string OutputFile { get; set; }
        public int[] Range { get; set; }
        public bool IncludeName { get; set; }
        public bool IncludeTitle { get; set; }
        public bool IncludeFileName { get; set; }
        public bool IncludeFullPath { get; set; }
    }
}
