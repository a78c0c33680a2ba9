/*
 * Json.NET shapes for a group listing reply. The envelope's data holds the groups plus a
 * total_count, and each Group records its owner id, name, timestamps, default flag and user count.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MileNor.Core.LearnToWin
{
    public class Groups
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public GroupData Data { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }

    public class Group
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("coach_id")]
        public int CoachId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("created_at")]
        public string CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        public string UpdatedAt { get; set; }

        [JsonProperty("deleted_at")]
        public object DeletedAt { get; set; }

        /// <summary>
        /// Stored as an integer flag; nothing here turns it into a bool.
        /// </summary>
        [JsonProperty("is_default")]
        public int IsDefault { get; set; }

        [JsonProperty("users_count")]
        public int UsersCount { get; set; }

        /// <summary>
        /// Returns Name so a Group shows as its name wherever it is turned into a string.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }        
    }

    public class GroupData
    {
        [JsonProperty("groups")]
        public List<Group> Groups { get; set; }

        /// <summary>
        /// Read from the reply, not computed from Groups, so the two counts are independent values.
        /// </summary>
        [JsonProperty("total_count")]
        public int TotalCount { get; set; }
    }
}
