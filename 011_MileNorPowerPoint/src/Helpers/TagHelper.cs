/*
 * Reads and writes PowerPoint tags, the name-to-string pairs stored on shapes and slides. The
 * Shape and Slide overloads fetch the Tags collection, delegate to the matching Tags overload and
 * release it. Typed values are stored as text, with bool and int written through ToString and
 * lists joined with ':', and are read back through TryParse or Split. Writing always deletes the
 * tag first, so a null or empty value leaves the tag removed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MileNor.PowerPoint.Helpers
{
    internal static class TagHelper
    {
        /// <summary>
        /// Extension method; when the shape is null or its Tags cannot be read, nothing is written.
        /// </summary>
        public static void SetTag(this Microsoft.Office.Interop.PowerPoint.Shape shape, string name, string value)
        {
            Microsoft.Office.Interop.PowerPoint.Tags tags;

            if (TryGetTags(shape, out tags))
            {
                SetTag(tags, name, value);

                Marshal.ReleaseComObject(tags);
            }
        }

        public static void SetTag(Microsoft.Office.Interop.PowerPoint.Slide slide, string name, string value)
        {
            Microsoft.Office.Interop.PowerPoint.Tags tags;

            if (TryGetTags(slide, out tags))
            {
                SetTag(tags, name, value);

                Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// Delete runs unconditionally, so writing null or empty only removes the tag; for example
        /// SetTag(tags, "X", "") leaves no X. Any other value is then added fresh.
        /// </summary>
        public static void SetTag(Microsoft.Office.Interop.PowerPoint.Tags tags, string name, string value)
        {
            if (tags != null)
            {
                tags.Delete(name);

                if (!string.IsNullOrEmpty(value))
                {
                    tags.Add(name, value);
                }
            }
        }

        public static void SetTag(this Microsoft.Office.Interop.PowerPoint.Shape shape, string name, bool? value)
        {
            Microsoft.Office.Interop.PowerPoint.Tags tags;

            if (TryGetTags(shape, out tags))
            {
                SetTag(tags, name, value);

                Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// true is stored as "True" and null removes the tag; GetTagBool reads it back through
        /// bool.TryParse, which accepts that casing.
        /// </summary>
        public static void SetTag(Microsoft.Office.Interop.PowerPoint.Tags tags, string name, bool? value)
        {
            string text = null;

            if (value != null)
            {
                text = value.ToString();
            }
            
            SetTag(tags, name, text);
        }

        /// <summary>
        /// Unlike the other Shape overloads, this one reads shape.Tags directly instead of through
        /// TryGetTags, so an exception from it reaches the caller.
        /// </summary>
        public static void SetTag(this Microsoft.Office.Interop.PowerPoint.Shape shape, string name, int? value)
        {
            if (shape != null)
            {
                Microsoft.Office.Interop.PowerPoint.Tags tags = shape.Tags;

                SetTag(tags, name, value);

                Marshal.ReleaseComObject(tags);
            }
        }

        /// <summary>
        /// 5 is stored as "5"; null removes the tag.
        /// </summary>
        public static void SetTag(Microsoft.Office.Interop.PowerPoint.Tags tags, string name, int? value)
        {
            string text = null;

            if (value != null)
            {
                text = value.ToString();
            }

            SetTag(tags, name, text);
        }

        /// <summary>
        /// Each non-null slot contributes its ToTag() text and the parts are joined with ':',
        /// giving "a:b" for two slots. If no slot remains, SetTag is not called and the tag keeps
        /// its previous value.
        /// </summary>
        public static void SetTag(Microsoft.Office.Interop.PowerPoint.Slide slide, string name, IEnumerable<Models.Slot> slots)
        {
            Microsoft.Office.Interop.PowerPoint.Tags tags = slide.Tags;

            List<string> updated = new List<string>();

            foreach (Models.Slot value in slots)
            {
                if (value != null)
                {
                    updated.Add(value.ToTag());
                }
            }

            if (updated.Count > 0)
            {
                SetTag(tags, name, string.Join(":", updated));
            }

            Marshal.ReleaseComObject(tags);
        }

        /// <summary>
        /// Stores the names of the non-null shapes joined with ':', to be read back by
        /// GetTagStringList. An empty result leaves the existing tag unchanged.
        /// </summary>
        public static void SetTag(Microsoft.Office.Interop.PowerPoint.Tags tags, string name, IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> shapes)
        {
            List<string> updated = new List<string>();

            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
            {
                if (shape != null)
                {
                    updated.Add(shape.Name);
                }
            }

            if (updated.Count > 0)
            {
                SetTag(tags, name, string.Join(":", updated));
            }
        }

        /// <summary>
        /// Returns null only when the shape or its Tags are unavailable; otherwise it returns
        /// whatever the Tags indexer gives for name.
        /// </summary>
        public static string GetTagString(this Microsoft.Office.Interop.PowerPoint.Shape shape, string name)
        {
            Microsoft.Office.Interop.PowerPoint.Tags tags;

            if (TryGetTags(shape, out tags))
            {
                string value = GetTagString(tags, name);

                Marshal.ReleaseComObject(tags);

                return value;
            }

            return null;
        }

        public static string GetTagString(Microsoft.Office.Interop.PowerPoint.Slide slide, string name)
        {
            Microsoft.Office.Interop.PowerPoint.Tags tags;

            if (TryGetTags(slide, out tags))
            {
                string value = GetTagString(tags, name);

                Marshal.ReleaseComObject(tags);

                return value;
            }

            return null;
        }

        public static string GetTagString(Microsoft.Office.Interop.PowerPoint.Tags tags, string name)
        {
            if (tags != null)
            {
                return tags[name];
            }

            return null;
        }

        /// <summary>
        /// False covers an unavailable Tags collection as well as a stored false, so the caller
        /// cannot tell the two apart.
        /// </summary>
        public static bool GetTagBool(this Microsoft.Office.Interop.PowerPoint.Shape shape, string name)
        {
            Microsoft.Office.Interop.PowerPoint.Tags tags;

            if (TryGetTags(shape, out tags))
            {
                bool value = GetTagBool(tags, name);

                Marshal.ReleaseComObject(tags);

                return value;
            }

            return false;
        }

        /// <summary>
        /// Empty or unparsable text yields false; "True" and "true" both yield true.
        /// </summary>
        public static bool GetTagBool(Microsoft.Office.Interop.PowerPoint.Tags tags, string name)
        {
            string value = GetTagString(tags, name);

            if (!string.IsNullOrEmpty(value))
            {
                bool b;

                if (bool.TryParse(value, out b))
                {
                    return b;
                }
            }

            return false;
        }

        public static int? GetTagInt(Microsoft.Office.Interop.PowerPoint.Shape shape, string name)
        {
            Microsoft.Office.Interop.PowerPoint.Tags tags;

            if (TryGetTags(shape, out tags))
            {
                int? value = GetTagInt(tags, name);

                Marshal.ReleaseComObject(tags);

                return value;
            }

            return null;
        }

        /// <summary>
        /// Returns null rather than 0 for empty or non-numeric text: "12" gives 12, but "1.5" gives
        /// null.
        /// </summary>
        public static int? GetTagInt(Microsoft.Office.Interop.PowerPoint.Tags tags, string name)
        {
            string value = GetTagString(tags, name);

            if (!string.IsNullOrEmpty(value))
            {
                int i;

                if (int.TryParse(value, out i))
                {
                    return i;
                }
            }

            return null;
        }

        /// <summary>
        /// Inverse of the list SetTag overloads: "A:B" gives ["A", "B"]. Empty text gives null
        /// rather than an empty sequence.
        /// </summary>
        public static IEnumerable<string> GetTagStringList(Microsoft.Office.Interop.PowerPoint.Tags tags, string name)
        {
            string value = GetTagString(tags, name);

            if (!string.IsNullOrEmpty(value))
            {
                return value.Split(':');
            }

            return null;
        }

        /// <summary>
        /// Copies each tag by its 1-based position using Name and Value.
        /// </summary>
        public static Dictionary<string, string> ToDictionary(Microsoft.Office.Interop.PowerPoint.Tags tags)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            for (int tagIndex = 1; tagIndex <= tags.Count; tagIndex++)
            {
                dictionary.Add(tags.Name(tagIndex), tags.Value(tagIndex));
            }

            return dictionary;
        }

        /// <summary>
        /// Goes through SetTag, so entries with null or empty values delete that tag; tags not in
        /// the dictionary are left as they are.
        /// </summary>
        public static void ToTags(Microsoft.Office.Interop.PowerPoint.Tags tags, Dictionary<string, string> dictionary)
        {
            foreach (KeyValuePair<string,string> pair in dictionary)
            {
                SetTag(tags, pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Any exception while reading Tags is swallowed and reported as false, so callers skip the
        /// write or return their default.
        /// </summary>
        private static bool TryGetTags(Microsoft.Office.Interop.PowerPoint.Shape shape, out Microsoft.Office.Interop.PowerPoint.Tags tags)
        {
            tags = null;

            try
            {
                if (shape != null)
                {
                    tags = shape.Tags;
                }
            }
            catch
            {
            }

            return tags != null;
        }

        private static bool TryGetTags(Microsoft.Office.Interop.PowerPoint.Slide slide, out Microsoft.Office.Interop.PowerPoint.Tags tags)
        {
            tags = null;

            try
            {
                if (slide != null)
                {
                    tags = slide.Tags;
                }
            }
            catch
            {
            }

            return tags != null;
        }
    }
}
