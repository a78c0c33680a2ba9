/*
 * Lists alignments; StringEnumConverter writes them to JSON as names, not numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MileNor.Core.PlayParser
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum Alignment
    {
        Left,
        Right,
        Middle
    }
}
