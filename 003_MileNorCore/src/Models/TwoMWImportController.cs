/*
 * ImportPlay has a subclass build the play card through CreatePlayCard, then calls the card's
 * CreateDrawing with options.OverwriteFile and null and returns the string it gives back. hostType
 * is left for subclasses to set and read.
 */
using MileNor.Core.Helpers;
using MileNor.Core.TwoMinuteWarning;
using System.Collections.Generic;

namespace MileNor.Core.Models
{
    public abstract class TwoMWImportController : ITwoMWImportController
    {
        protected string hostType;
        protected abstract IPlayCard CreatePlayCard(IEnumerable<PlayTrackingData> playTrackingData, PlayData playData, string filename, ImportOptions options, Dictionary<string, string> data);

        public string ImportPlay(IEnumerable<PlayTrackingData> playTrackingData, PlayData playData, string filename, ImportOptions options, Dictionary<string, string> data)
        {
            var playCard = CreatePlayCard(playTrackingData, playData, filename, options, data);
            return playCard.CreateDrawing(options.OverwriteFile, null);
        }
    }
}
