using System.Collections.Generic;

namespace MileNor.Core.Models
{
    /// <summary>
    /// One play to download again from LANTATRA: its LANTATRA play id and the play data the new
    /// drawing carries.
    /// </summary>
    public class PlayToDownload
    {
        public string LantatraPlayId { get; set; }
        public Dictionary<string, string> PlayFieldValues { get; set; }
    }
}
