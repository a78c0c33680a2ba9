/*
 * Pairs a summary message with its SummaryType.
 */
namespace MileNor.Core.PlayParser
{
    public class PlaySummary
    {
        public SummaryType Type { get; set; }

        public string Message { get; set; }
    }
}
