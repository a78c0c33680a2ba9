/*
 * Json.NET shape for an error reply with message and code strings and an untyped data payload,
 * visible only inside this assembly.
 */
using Newtonsoft.Json;

namespace MileNor.Core.LearnToWin
{
    internal class Error
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public object Data { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
