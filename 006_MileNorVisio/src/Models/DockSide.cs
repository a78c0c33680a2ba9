namespace MileNor.Visio.Models
{
    /// <summary>
    /// The side of a slot's container that a selection is docked to.
    /// </summary>
    public enum DockSide
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
