namespace MileNor.Core.Models.Settings
{
    /// <summary>
    /// Members take the values 0 to 7 in order, so inserting one shifts the numbers of all members
    /// after it.
    /// </summary>
    public enum FolderRuleType
    {
        Games,
        DownDistance,
        FieldPosition,
        Column,
        Filter,   // compiled PlayDataFilter
        AdHoc,
        SortRule,  // a folder per value of its sort rule's first column
        SortGroup  // one playlist in its sort rule's order, with a heading per value of the first column
    }
}
