namespace MileNor.Core.Models.Settings
{
    /// <summary>
    /// How play data is exported: with field names as the header, every record or only the
    /// selected ones, every column or only the shown ones.
    /// </summary>
    public class ExportPlayDataSettings
    {
        public bool ExportFieldName { get; set; } = true;
        public bool ExportAllRecords { get; set; } = true;
        public bool ExportAllColumns { get; set; } = false;
        public string PlaylistsRootFolder { get; set; }
        public CutupBatchNamingStrategy NamingStrategy { get; set; }
        public string NameSeparator { get; set; }
        public bool CombinePlaylistsIntoWorkbook { get; set; }
    }
}
