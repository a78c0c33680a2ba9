using System;
using System.Text;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Stores JSON in Office tags and Visio user cells, whose values must not carry the quotes and
    /// braces of JSON: the tag form is the JSON's UTF-8 bytes in Base64. TagToJson reads both
    /// forms, so a tag written as plain JSON is returned as it is.
    /// </summary>
    public static class JsonTagHelper
    {
        public static string JsonToTag(string json)
        {
            if (string.IsNullOrEmpty(json)) return json;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        public static string TagToJson(string tag)
        {
            if (string.IsNullOrEmpty(tag)) return tag;
            var trimmed = tag.TrimStart();
            if (trimmed.StartsWith("{") || trimmed.StartsWith("[")) return tag;
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(tag.Trim()));
            }
            catch (FormatException)
            {
                return tag;
            }
        }
    }
}
