#nullable enable
using System.Collections.Generic;

namespace MileNor.Playbook.Core.Models
{
    /// <summary>
    /// One entry in the "find a similar play" candidate pool: a play saved in the asset
    /// library, with the field values the user's selected column set cares about.
    /// </summary>
    public sealed class PlayMatchCandidate
    {
        /// <summary>Full path of the play file (.vsdx). This is the play's identity.</summary>
        public string? FilePath { get; set; }

        /// <summary>
        /// The play's name.
        /// </summary>
        public string? Name { get; set; }

        /// <summary>Display folder - "AMERICAN FOOTBALL/INSIDE ZONE/EAST VS. WEST" - shown in the panel so the user sees where the match lives.</summary>
        public string? Folder { get; set; }

        /// <summary>
        /// Field values keyed by custom-field name.
        /// </summary>
        public IReadOnlyDictionary<string, string?>? Fields { get; set; }

        /// <summary>
        /// The match likelihood, 0..1.
        /// </summary>
        public double Probability { get; set; }

        /// <summary>
        /// Same candidate, new probability.
        /// </summary>
        public PlayMatchCandidate WithProbability(double probability) => new PlayMatchCandidate
        {
            FilePath = FilePath,
            Name = Name,
            Folder = Folder,
            Fields = Fields,
            Probability = probability,
        };

        /// <summary>
        /// Probability is shown as a whole percent in the current culture, so 0.876 shows as 88%. A
        /// null Name or Folder shows as empty.
        /// </summary>
        public override string ToString() => $"{Name}   ({Folder})   {Probability:P0}";
    }
}
