/*
 * Json.NET shapes for a folder listing reply, nested as envelope, data, result and folders. Each
 * Folder carries its id, title, file count and the Group objects declared with the group listing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MileNor.Core.LearnToWin
{
    public class Folders
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public FolderData Data { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }

    public class Folder
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("files_count")]
        public int FilesCount { get; set; }

        [JsonProperty("groups")]
        public List<Group> Groups { get; set; }

        /// <summary>
        /// Returns Title so a Folder shows as its name wherever it is turned into a string; a null
        /// title gives null.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }

    public class FolderResult
    {
        [JsonProperty("folders")]
        public List<Folder> Folders { get; set; }
    }

    public class FolderData
    {
        [JsonProperty("result")]
        public FolderResult Result { get; set; }
    }
}
