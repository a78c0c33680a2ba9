namespace MileNor.Core.Models
{
    /// <summary>
    /// Shape to draw the player in the play diagram
    /// </summary>
    public enum PlayerShape
    {
        None,
        Circle,
        Oval,
        Square,
        Rectangle,
        Triangle,
        Star
    }
}
