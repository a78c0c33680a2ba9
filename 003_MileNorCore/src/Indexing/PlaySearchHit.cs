namespace MileNor.Core.Indexing
{
    /// <summary>
    /// A play file matched by a search, with its score and whether its name
    /// matched exactly.
    /// </summary>
    public sealed class PlaySearchHit
    {
        public string FilePath { get; set; }

        public double Score { get; set; }

        /// <summary>
        /// The indexed file behind the hit, alongside its path.
        /// </summary>
        public PlayFileIndex File { get; set; }

        /// <summary>
        /// True when the query matched the file name exactly, not just its contents.
        /// </summary>
        public bool ExactName { get; set; }
    }
}
