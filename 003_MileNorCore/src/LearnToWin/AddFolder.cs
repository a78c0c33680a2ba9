/*
 * Json.NET request body for creating a folder: a title plus a list of user group ids.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MileNor.Core.LearnToWin
{
    public class AddFolder
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("user_groups")]
        public List<int> UserGroups { get; set; }
    }
}
