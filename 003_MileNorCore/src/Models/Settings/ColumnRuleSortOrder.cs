namespace MileNor.Core.Models.Settings
{
    public enum ColumnRuleSortOrder
    {
        Ascending,       // "Sort A → Z"
        Descending,      // "Sort Z → A"
        MostFrequent,    // "Sort Most Frequent → Least Frequent" (the Filter tab's)
        LeastFrequent    // "Sort Least Frequent → Most Frequent"
    }
}
