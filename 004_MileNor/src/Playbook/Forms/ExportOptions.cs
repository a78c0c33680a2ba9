using MileNor.Core.Models.Export;

namespace MileNor.Playbook.Forms
{
    /// <summary>
    /// What the Export dialog hands its caller: the saved export choices, the file to write and
    /// the page numbers to export (null for all pages).
    /// </summary>
    public class ExportOptions
    {
        public ExportOptions(ExportSettings exportSettings)
        {
            ExportSettings = exportSettings;
        }

        public ExportSettings ExportSettings { get; }
        public string Filename { get; set; }
        public int[] Range { get; set; }
    }
}
