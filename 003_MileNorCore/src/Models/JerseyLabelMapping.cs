namespace MileNor.Core.Models
{
    /// <summary>
    /// A label drawn on the players whose jersey numbers are listed in Jerseys.
    /// </summary>
    public class JerseyLabelMapping
    {
        public string Label { get; set; }
        public string Jerseys { get; set; }

        public JerseyLabelMapping Clone() => new JerseyLabelMapping { Label = Label, Jerseys = Jerseys };
    }
}
