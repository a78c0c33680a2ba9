namespace MileNor.Core.RenlaNo
{
    /// <summary>
    /// What an exported play is scaled to: the offensive line's width, or the whole field.
    /// </summary>
    public enum ExportScaleType
    {
        ByOLine,
        ByField,
    }
}
