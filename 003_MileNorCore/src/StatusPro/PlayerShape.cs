/*
 * Lists StatusPro player shapes, written to JSON by name; this is separate from the Models
 * PlayerShape.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MileNor.Core.StatusPro
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PlayerShape
    {
        Oval,
        Circle,
        Quad,
        Text
    }
}
