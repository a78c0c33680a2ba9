/*
 * Lists parser summary severities, written to JSON by name, not number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MileNor.Core.PlayParser
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SummaryType
    {
        Error,
        Warning,
        Info
    }
}
