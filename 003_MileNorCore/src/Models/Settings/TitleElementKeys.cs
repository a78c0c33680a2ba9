namespace MileNor.Core.Models.Settings
{
    /// <summary>
    /// Keys of a title page's elements that are built from a number: the name of the folder at
    /// each level above the play list (level 1 is the top folder).
    /// </summary>
    public static class TitleElementKeys
    {
        public static string FolderLevel(int level)
        {
            return "FolderLevel" + level;
        }
    }
}
