namespace MileNor.Integrations.Core.Models.GoRout
{
    /// <summary>
    /// What the export form chose: the practice and block to upload to, the pages to send, and
    /// whether the plays are first put into another template.
    /// </summary>
    public class GoRoutUploadOptions
    {
        public string Name { get; set; }
        public int PracticeId { get; set; }
        public string BlockId { get; set; }

        /// <summary>
        /// Pages of the active file to send; null sends them all.
        /// </summary>
        public int[] Range { get; set; }

        public bool Transform { get; set; }
        public string Template { get; set; }
        public bool FlipLOS { get; set; }
    }
}
