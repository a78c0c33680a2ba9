namespace MileNor.Integrations.Core.Enums
{
    /// <summary>
    /// How saved LANTATRA diagrams are placed in subfolders under the chosen folder. The first five
    /// follow the order of the settings forms' folder choices; WeekFolder and AllPlaysAllWeeks are
    /// the older ThunderCloud folder types that the settings migration carries over.
    /// </summary>
    public enum LANTATRASubFolderType
    {
        None,
        SeasonWeek,
        Custom,
        CutupName,
        Catapult,
        WeekFolder,
        AllPlaysAllWeeks
    }
}
