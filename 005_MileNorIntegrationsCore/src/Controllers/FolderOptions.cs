namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Where media added from a partner's playlist goes: the folder path and playlist name, and
    /// whether diagrams are also sent to the play editor or saved to the library.
    /// </summary>
    public class FolderOptions
    {
        public FolderOptions(string folderPath, string name)
        {
            FolderPath = folderPath;
            Name = name;
        }

        public string FolderPath { get; }
        public string Name { get; }
        public bool AddToPlayEditor { get; set; }
        public bool SaveToLibrary { get; set; }
    }
}
