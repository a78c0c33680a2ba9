namespace MileNor.Core.Models
{
    /// <summary>
    /// A label drawn on the players whose jersey numbers are listed in Jerseys.
    /// </summary>
    public class JerseyLabelMapping
    {
        public string Label { get; set; }
        public string Jerseys { get; set; }

        /// <summary>
        /// Jerseys as a list of numbers: "1, 12 80" gives "1", "12", "80"; null gives none.
        /// </summary>
        public string[] JerseyNumbersAsArray => (Jerseys ?? "").Split(new[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

        public JerseyLabelMapping Clone() => new JerseyLabelMapping { Label = Label, Jerseys = Jerseys };
    }
}
