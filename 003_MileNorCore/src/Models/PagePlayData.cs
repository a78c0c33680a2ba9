using System.Collections.Generic;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Represents a single page play item, containing a title, the image bytes and a list of item texts.
    /// </summary>
    public class PagePlayData
    {
        /// <summary>
        /// ListItems has no initialiser, so it stays null until it is assigned.
        /// </summary>
        public string Title { get; set; }
        public byte[] ImageBytes { get; set; }
        public List<string> ListItems { get; set; }
    }
}
