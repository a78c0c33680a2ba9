using RestSharp.Serializers;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Defines a mapping between a source root folder (as exported from another server environment)
    /// and a corresponding new root on the current JALRITEC server.
    /// </summary>
    public class RootPathMapping
    {
        /// <summary>
        /// Both roots are stored as given. Nothing here normalises separators or case.
        /// </summary>
        public string SourceRoot { get; set; }
        public string NewRoot { get; set; }
    }
}
