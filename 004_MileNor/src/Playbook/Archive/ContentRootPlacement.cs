namespace MileNor.Playbook.Archive
{
    /// <summary>
    /// Where one content root's files should land. Consumed by
    /// <see cref="ContentArchiver.ExtractContent"/>, keyed by the archived original path.
    /// </summary>
    internal class ContentRootPlacement
    {
        /// <summary>Final on-disk folder (folder roots); null = the planned default path.</summary>
        public string DestinationFolder { get; set; }

        /// <summary>True when <see cref="DestinationFolder"/> is an existing folder to merge into.</summary>
        public bool MergeIntoExisting { get; set; }

        /// <summary>True when the root is skipped — it receives nothing.</summary>
        public bool Skip { get; set; }
    }
}
