namespace MileNor.Playbook.Core.Models
{
    /// <summary>
    /// Title options kept per play library, in place of the global ones of the same names.
    /// </summary>
    public class PlayLibrarySettings
    {
        public bool UseFileNameForTitle { get; set; }
        public bool ExcludeFileNamePlayIdFromTitle { get; set; }
        public bool UseNotesForTitle { get; set; }
        public bool UsePlayTitleStyle { get; set; }
    }
}
