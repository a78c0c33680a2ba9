namespace MileNor.Core.Models
{
    /// <summary>
    /// How one player is drawn: the render settings of the player's play element together with the
    /// import's line widths, as ImportOptions.GetPlayerOptions gives them to the play cards.
    /// </summary>
    public class PlayerRenderOptions
    {
        public bool Display { get; set; } = true;
        public bool DisplayJersey { get; set; } = true;
        public bool DisplayRoute { get; set; } = true;
        public bool DisplaySplit { get; set; } = true;
        public bool DisplayTargeted { get; set; }
        public PlayerShape Shape { get; set; }
        public System.Windows.Media.Color Color { get; set; }
        public System.Windows.Media.Color Text { get; set; }
        public System.Windows.Media.Color Route { get; set; }
        public System.Drawing.Font Font { get; set; }
        public float LineWidth { get; set; }
        public float PlayerLineWidth { get; set; }
    }
}
