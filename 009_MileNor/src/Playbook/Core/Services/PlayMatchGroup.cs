using System;
using System.Collections.Generic;
using MileNor.Core.Models.AI.Library;
using MileNor.Playbook.Core.Models;

namespace MileNor.Playbook.Core.Services
{
    /// <summary>
    /// One Playbook tag group, linked to the library. Matching happens at
    /// this level so a two-layer play (CAPTION + BAR) becomes one query,
    /// not two slots fighting over the same five matches.
    /// </summary>
    public sealed class PlayMatchGroup
    {
        /// <summary>Tag name, or a synthetic key when the tag is untagged.</summary>
        public string Key { get; set; }

        /// <summary>The row that names the artwork, when the group has one.</summary>
        public PlayMatchRow Lead { get; set; }

        /// <summary>Every row in the group, the lead included, placement order.</summary>
        public List<PlayMatchRow> Rows { get; } = new List<PlayMatchRow>();

        /// <summary>Id this group carried in the request.</summary>
        public string QueryId { get; set; }
    }

    /// <summary>Everything the loader produced, plus the id-to-path index.</summary>
    public sealed class PlayMatchBatch
    {
        /// <summary>
        /// Groups in the order the loader produced them.
        /// </summary>
        public List<PlayMatchGroup> Groups { get; set; } = new List<PlayMatchGroup>();

        public LibraryMatchRequest Request { get; set; }

        // The index exists so the apply step never reparses tag names. The ids
        // are synthetic; the paths the app already resolved are the truth.
        public Dictionary<string, string> PathById { get; } =
            new Dictionary<string, string>(StringComparer.Ordinal);
        /// <summary>
        /// Path lookup ignores case, while ids match exactly.
        /// </summary>
        public Dictionary<string, string> IdByPath { get; } =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>What the apply step did, so the caller can tell the user.</summary>
    public sealed class PlayMatchApplyResult
    {
        /// <summary>
        /// Count of rows the apply step wrote.
        /// </summary>
        public int Applied { get; set; }
        /// <summary>
        /// Count of rows whose match could not be used.
        /// </summary>
        public int Unavailable { get; set; }
        /// <summary>
        /// Count of rows left with their local content.
        /// </summary>
        public int KeptLocal { get; set; }
        /// <summary>
        /// True when the apply step stopped on an error.
        /// </summary>
        public bool Failed { get; set; }

        // Shadow mode: visual layout that already exists on this run's pages.
        // Never written into the template here; that is Build's job. The lines
        // go to the log so the host can diagram them.
        public bool Shadow { get; set; }
        /// <summary>
        /// Filled only in shadow mode; each entry is a layout line for the log.
        /// </summary>
        public List<string> ShadowLines { get; } = new List<string>();
    }
}
