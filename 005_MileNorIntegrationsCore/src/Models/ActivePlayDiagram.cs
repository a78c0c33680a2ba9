using System.Collections.Generic;

namespace MileNor.Integrations.Core.Models
{
    /// <summary>
    /// A play diagram found in the active document: its 1-based slide or page number, its note,
    /// and the play data tagged on it, if any.
    /// </summary>
    public class ActivePlayDiagram
    {
        public ActivePlayDiagram(int position, string note)
        {
            Position = position;
            Note = note;
        }

        public int Position { get; }
        public string Note { get; }
        public Dictionary<string, object> PlayData { get; private set; }

        public void SetPlayData(Dictionary<string, object> playData)
        {
            PlayData = playData;
        }
    }
}
