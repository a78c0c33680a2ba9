using System;
using System.Collections.Generic;

namespace MileNor.Core.Indexing
{
    /// <summary>
    /// A typed column: its key, display name, type and the values it accepts.
    /// </summary>
    public sealed class ColumnVocabulary
    {
        public string Key { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Held as a plain string, not an enum.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Starts as an empty list, so it is not null unless set to null.
        /// </summary>
        public IReadOnlyList<string> Values { get; set; } = new List<string>();
    }
}
