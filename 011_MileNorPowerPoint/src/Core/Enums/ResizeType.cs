namespace MileNor.Core.Enums
{
    /// <summary>
    /// How a play drawing is fitted into its slot's container: read from the container shape's
    /// name in a template (Drawing BestFit, Drawing Stretch, Drawing Text); Exact leaves the
    /// drawing at its own size.
    /// </summary>
    public enum ResizeType
    {
        BestFit,
        Stretch,
        Text,
        Exact
    }
}
