/*
 * Declares one import call that takes play tracking data, play data, a file name, options and
 * extra fields and returns a string.
 */
using System.Collections.Generic;
using MileNor.Core.TwoMinuteWarning;

namespace MileNor.Core.Models
{
    public interface ITwoMWImportController
    {
        string ImportPlay(IEnumerable<PlayTrackingData> playTrackingData, PlayData playData, string filename, ImportOptions options, Dictionary<string, string> data);
    }
}
