namespace MileNor.Core.Models.Settings
{
    /// <summary>
    /// Members take the values 0 to 5 in order, so inserting one shifts the numbers of all members
    /// after it.
    /// </summary>
    public enum FolderRuleType
    {
        Games,
        DownDistance,
        FieldPosition,
        Column,
        Filter,   // compiled PlayDataFilter
        AdHoc
    }
}
