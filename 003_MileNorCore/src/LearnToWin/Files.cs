/*
 * Json.NET shapes for a file listing reply. The envelope holds message, code and data, and data's
 * result list holds one File per item with its ids, title, tags, media fields and timestamps.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MileNor.Core.LearnToWin
{
    public class Files
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public FileData Data { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }

    public class File
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("coach_id")]
        public int CoachId { get; set; }

        [JsonProperty("content_bank_folder_id")]
        public int ContentBankFolderId { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("tags")]
        public string Tags { get; set; }

        [JsonProperty("video_id")]
        public string VideoId { get; set; }

        /// <summary>
        /// Typed as object so any JSON value, including null, deserializes without a fixed type;
        /// callers must check or cast before use.
        /// </summary>
        [JsonProperty("video_thumb_url")]
        public object VideoThumbUrl { get; set; }

        [JsonProperty("video_link")]
        public object VideoLink { get; set; }

        [JsonProperty("img_name")]
        public string ImgName { get; set; }

        [JsonProperty("media_type")]
        public string MediaType { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("order")]
        public int Order { get; set; }

        /// <summary>
        /// Timestamps stay as the raw strings from the reply; nothing here parses them into dates.
        /// </summary>
        [JsonProperty("created_at")]
        public string CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        public string UpdatedAt { get; set; }

        /// <summary>
        /// Left untyped like the video fields, so a null or any other JSON value is accepted as is.
        /// </summary>
        [JsonProperty("deleted_at")]
        public object DeletedAt { get; set; }

        [JsonProperty("content_img_full_path")]
        public string ContentImgFullPath { get; set; }

        [JsonProperty("video_url")]
        public string VideoUrl { get; set; }
    }

    public class FileData
    {
        /// <summary>
        /// Null when the reply has no result key, since Json.NET leaves unmatched properties at
        /// their default.
        /// </summary>
        [JsonProperty("result")]
        public List<File> Result { get; set; }
    }
}
