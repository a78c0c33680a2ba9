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
        Star,
        // the older add-in's play cards name these: Visio draws CircleBlock as a circle and Text as
        // the jersey alone; PowerPoint draws the Solid/Outline shapes and JerseyOnly.
        CircleBlock,
        Text,
        SolidCircle,
        OutlineCircle,
        SolidSquare,
        OutlineSquare,
        JerseyOnly
    }
}
