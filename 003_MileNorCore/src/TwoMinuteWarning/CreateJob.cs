using System.Collections.Generic;
using Newtonsoft.Json;

namespace MileNor.Core.TwoMinuteWarning
{
    /// <summary>
    /// A Two Minute Warning analysis job that the Hudl and QwikCut panels post
    /// (TwoMinuteWarningAPIService.CreateJob): the partner's folder, how it is to be analysed and
    /// reported, and the plays with their video.
    /// </summary>
    public class CreateJob
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "league")]
        public string League { get; set; }

        [JsonProperty(PropertyName = "analysisFor")]
        public string AnalysisFor { get; set; }

        [JsonProperty(PropertyName = "createReports")]
        public bool CreateReports { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "isFullGame")]
        public bool IsFullGame { get; set; }

        [JsonProperty(PropertyName = "isVideoSplit")]
        public bool IsVideoSplit { get; set; }

        [JsonProperty(PropertyName = "plays")]
        public List<JobPlay> Plays { get; set; }
    }

    /// <summary>
    /// One play of a job: the partner's play id, its name and where its video is.
    /// </summary>
    public class JobPlay
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "urlToVideo")]
        public string UrlToVideo { get; set; }
    }
}
