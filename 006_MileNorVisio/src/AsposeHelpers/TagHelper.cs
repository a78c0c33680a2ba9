/*
 * Reads and writes string tags on Aspose.Slides slides and shapes, and stores play info and play
 * data as JSON in slide tags. Stored JSON has its double quotes replaced by pipes. Play data also
 * escapes its own pipes first, so a round trip restores them. GetPlayData returns lower-cased
 * keys, which Slot.FillPlayInfo allows for with its lower-case key fallback.
 */
using Aspose.Slides;
using Newtonsoft.Json;
using MileNor.Core;
using MileNor.Core.Models;
using MileNor.Core.LANTATRA;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Visio.AsposeHelpers
{
    internal static class TagHelper
    {
        #region Slide Tag Helpers

        /// <summary>
        /// A missing tag or a null slide gives false, with value set to an empty string and never
        /// to null.
        /// </summary>
        public static bool TryGetTag(ISlide slide, string key, out string value)
        {
            bool results = false;
            value = string.Empty;
            if (slide != null)
            {
                if (slide.CustomData.Tags.Contains(key))
                {
                    value = slide.CustomData.Tags[key];
                    results = true;
                }
            }
            return results;
        }

        /// <summary>
        /// Upserts the slide tag; unlike the shape overload, a null or empty value is written
        /// instead of removing the tag.
        /// </summary>
        public static void SetTag(ISlide slide, string key, string value)
        {
            if (slide != null)
            {
                if (slide.CustomData.Tags.Contains(key))
                {
                    slide.CustomData.Tags[key] = value;
                }
                else
                {
                    slide.CustomData.Tags.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Turns the empty-string miss of TryGetTag into null, so an absent tag can be told apart
        /// from one that holds an empty value.
        /// </summary>
        public static string GetTagString(ISlide slide, string key)
        {
            string result = null;
            if (TryGetTag(slide, key, out var value))
            {
                result = value;
            }
            return result;
        }
        #endregion

        #region Shape Tag Helpers

        public static bool TryGetTag(IShape shape, string key, out string value)
        {
            bool results = false;
            value = string.Empty;
            if (shape != null)
            {
                if (shape.CustomData.Tags.Contains(key))
                {
                    value = shape.CustomData.Tags[key];
                    results = true;
                }
            }
            return results;
        }

        /// <summary>
        /// A null or empty value removes an existing key and never adds one, so clearing a shape
        /// tag leaves no entry; SetTitleStyle relies on this when passed null.
        /// </summary>
        public static void SetTag(IShape shape, string key, string value)
        {
            if (shape != null)
            {
                if (shape.CustomData.Tags.Contains(key))
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        shape.CustomData.Tags.Remove(key);
                    }
                    else
                    {
                        shape.CustomData.Tags[key] = value;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        shape.CustomData.Tags.Add(key, value);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the flag as "True" or "False", the form GetTagBool parses back.
        /// </summary>
        public static void SetTag(IShape shape, string key, bool value)
        {
            SetTag(shape, key, value.ToString());
        }

        public static string GetTagString(IShape shape, string key)
        {
            string result = null;
            if (TryGetTag(shape, key, out var value))
            {
                result = value;
            }
            return result;
        }

        /// <summary>
        /// Absent or unparseable values read as false; bool.TryParse ignores case, so "true" and
        /// "True" both give true.
        /// </summary>
        public static bool GetTagBool(IShape shape, string key)
        {
            bool result = false;
            if (TryGetTag(shape, key, out var value))
            {
                if (bool.TryParse(value, out bool omitContent))
                {
                    result = omitContent;
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Copies each pair into the collection and overwrites existing keys; tags not named in
        /// shapeTags are kept.
        /// </summary>
        internal static void ToTags(ITagCollection tags, Dictionary<string, string> shapeTags)
        {
            foreach (var pair in shapeTags)
            {
                if (tags.Contains(pair.Key))
                {
                    tags[pair.Key] = pair.Value;
                }
                else
                {
                    tags.Add(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// A null info writes a null value into the PlayInfo tag instead of removing it.
        /// </summary>
        internal static void SetPlayInfo(ISlide slide, IPlayInfo info)
        {
            if (slide != null)
            {
                string value = null;
                if (info != null)
                {
                    value = JsonConvert.SerializeObject(info);
                    value = value.Replace("\"", "|");
                }
                SetTag(slide, "PlayInfo", value);
            }
        }

        /// <summary>
        /// Turns the pipes back into quotes and deserializes into PlayInfoSvg; a missing or empty
        /// tag yields null.
        /// </summary>
        internal static IPlayInfo GetPlayInfo(ISlide slide)
        {
            string json = GetTagString(slide, "PlayInfo");
            if (!string.IsNullOrEmpty(json))
            {
                json = json.Replace("|", "\"");
                return JsonConvert.DeserializeObject<PlayInfoSvg>(json);
            }
            return null;
        }

        /// <summary>
        /// Order matters: existing pipes become !$! before quotes become pipes, so {"a":"x|y"} is
        /// stored as {|a|:|x!$!y|}.
        /// </summary>
        internal static void SetPlayData(ISlide slide, Dictionary<string, string> data)
        {
            if (slide != null)
            {
                string value = null;
                if (data != null)
                {
                    value = JsonConvert.SerializeObject(data);
                    value = value.Replace("|", "!$!");
                    value = value.Replace("\"", "|");
                }
                SetTag(slide, "PlayData", value);
            }
        }

        /// <summary>
        /// Undoes SetPlayData in the reverse order, pipes to quotes first and then !$! back to
        /// pipes. Keys come back lower-cased, so two stored keys that differ only by case make
        /// ToDictionary throw.
        /// </summary>
        internal static Dictionary<string, string> GetPlayData(ISlide slide)
        {
            string json = GetTagString(slide, "PlayData");
            if (!string.IsNullOrEmpty(json))
            {
                json = json.Replace("|", "\"");
                json = json.Replace("!$!", "|");
                var result = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                return result.ToDictionary(k => k.Key.ToLower(), v => v.Value);
            }
            return null;
        }
    }
}
