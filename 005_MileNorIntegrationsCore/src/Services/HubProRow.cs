using MileNor.Integrations.Core.Models.Catapult;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    /// One row to drop into the coaching list while sending sources to Hub Pro.
    /// </summary>
    /// <remarks>
    ///     <para>
    ///     A request carries any number of rows, in order. Each is either an image, a play, or a
    ///     PowerPoint deck.
    ///     </para>
    /// </remarks>
    public class HubProRow
    {
        /// <summary>
        /// A play row carries only PlayId; FilePath and Step stay null.
        /// </summary>
        public bool IsPlay { get; set; }
        public string PlayId { get; set; }

        /// <summary>
        /// The file behind an image or deck row. Unused for a play, which has no file at all —
        /// only a play id.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// When set, the file comes up as its own Hub Pro step instead of a coached image.
        /// </summary>
        public HubProStep Step { get; set; }

        public static HubProRow Image(string path) => new HubProRow { FilePath = path };
        public static HubProRow Play(string playId) => new HubProRow { IsPlay = true, PlayId = playId };

        /// <summary>
        /// The deck row keeps the path both here and inside its step, so the step can be read
        /// without the row.
        /// </summary>
        public static HubProRow Deck(string path, string format, string slides, string name)
            => new HubProRow { FilePath = path, Step = HubProStep.ForDeck(path, format, slides, name) };
    }
}
