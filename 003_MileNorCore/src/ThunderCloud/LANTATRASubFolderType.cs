namespace MileNor.Core.ThunderCloud
{
    /// <summary>
    /// How LANTATRA subfolders are arranged.
    /// </summary>
    public enum LANTATRASubFolderType
    {
        SeasonWeek,
        Catapult
    }

}
