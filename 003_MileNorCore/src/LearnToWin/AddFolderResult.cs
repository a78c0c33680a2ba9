/*
 * Json.NET shapes for the reply to a folder creation: message and code strings, with a data object
 * holding the new folder's integer id.
 */
using Newtonsoft.Json;

namespace MileNor.Core.LearnToWin
{
    public class AddFolderResult
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public AddFolderResultData Data { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }

    public class AddFolderResultData
    {
        [JsonProperty("folder_id")]
        public int FolderId { get; set; }
    }
}
