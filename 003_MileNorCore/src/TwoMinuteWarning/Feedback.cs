using Newtonsoft.Json;

namespace MileNor.Core.TwoMinuteWarning
{
    /// <summary>
    /// Feedback on one analysed play (TwoMinuteWarningAPIService.SubmitFeedback): the job and play
    /// it is about, who sends it and what it says.
    /// </summary>
    public class Feedback
    {
        [JsonProperty(PropertyName = "jobId")]
        public string JobId { get; set; }

        [JsonProperty(PropertyName = "playId")]
        public string PlayId { get; set; }

        [JsonProperty(PropertyName = "submittedBy")]
        public string SubmittedBy { get; set; }

        [JsonProperty(PropertyName = "comments")]
        public string Comments { get; set; }
    }
}
