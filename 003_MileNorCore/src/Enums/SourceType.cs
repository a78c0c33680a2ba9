namespace MileNor.Core.Enums
{
    /// <summary>
    /// Stores information about the source file of view capture.
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// Values are implicit, with Visio = 0, so reordering changes every number.
        /// </summary>
        Visio,
        PowerPoint,
        LANTATRA
    }
}
