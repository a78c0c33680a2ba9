/*
 * Input for uploading a play to one practice block. It holds a name, the target ids, a base64
 * image, and extra files as byte-array and string pairs.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MileNor.Integrations.Core.Models.GoRout
{
    public class UploadPlayRequest
    {
        public string Name { get; set; }

        public int PracticeId { get; set; }

        public string BlockId { get; set; }

        public string ImageBase64 { get; set; }
        public IEnumerable<(byte[], string)> Files { get; set; }
}
}
