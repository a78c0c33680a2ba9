using System.Collections.Generic;

namespace MileNor.Core.Models.Export
{
    /// <summary>
    /// One page or slide read for an Excel export: its number in the file, its name and the plays
    /// filled on it.
    /// </summary>
    public class ExcelExportPage
    {
        public int Number { get; set; }
        public string Name { get; set; }
        public List<ExcelExportPlay> Plays { get; } = new List<ExcelExportPlay>();
    }

    /// <summary>
    /// One filled slot of an exported page: the play file drawn in it and its title text.
    /// </summary>
    public class ExcelExportPlay
    {
        public string FilePath { get; set; }
        public string Title { get; set; }
    }
}
